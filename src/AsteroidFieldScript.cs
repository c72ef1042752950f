/*
 * Spawns the asteroids in the game's asteroid field data, one per timer tick. Start hides the
 * cursor and repeats BuildField every 0.01 seconds. Each tick places the asteroid at the current
 * field and asteroid index, or moves to the next field once a field is done. The repeat cancels
 * after the last field. Both PlaceAsteroid overloads spawn only where no collider on
 * AsteroidFieldMask overlaps the asteroid's box and no other asteroid in its field lies within one
 * unit, then mark the model active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class AsteroidFieldScript : MonoBehaviour
	{
		/// <summary>
		/// Indexed by AsteroidModel.Type, so every Type value in the field data must be a valid
		/// index into this list.
		/// </summary>
		public List<AsteroidScript> AsteroidPrefabs;

		private List<AsteroidScript> _Asteroids;
		public LayerMask AsteroidFieldMask;

		private int _AsteroidFieldIndex;
		private int _AsteroidIndex;

		/// <summary>
		/// Guard shared by BuildField and RespawnAsteroid so that a new placement does not start
		/// while one is in progress.
		/// </summary>
		private bool _PlacingAsteroid;
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			Cursor.visible = false;

			_AsteroidFieldIndex = 0;
			_AsteroidIndex = 0;

			_PlacingAsteroid = false;
			
			InvokeRepeating(nameof(BuildField), .01f, .01f);
		}

		// Update is called once per frame
		private void Update()
		{
			
		}

		private void BuildField()
		{
			if (_AsteroidFieldIndex < GlobalLogic.Instance.Game.AsteroidFields.Count)
			{
				if (_AsteroidIndex < GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].AsteroidCount)
				{
					if (!_PlacingAsteroid)
					{
						_PlacingAsteroid = true;
						PlaceAsteroid();
					}
				}
				else
				{
					_AsteroidIndex = 0;
					// This tick places nothing; the next tick starts the new field at asteroid
					// index 0.
					_AsteroidFieldIndex += 1;
				}
			}
			else
			{
				CancelInvoke(nameof(BuildField));
			}
		}

		private void RespawnAsteroid()
		{
			if (_PlacingAsteroid) return;
			
			// Picks the first field holding an inactive asteroid and that field's first inactive
			// asteroid; a blocked spot leaves it inactive, so the same asteroid is tried again on
			// the next call.
			if (GlobalLogic.Instance.Game.AsteroidFields.Any(af => af.Asteroids.Count(a => !a.IsActive) > 0))
			{
				_PlacingAsteroid = true;
				var field = GlobalLogic.Instance.Game.AsteroidFields.First(af => af.Asteroids.Count(a => !a.IsActive) > 0);
				var roid = field.Asteroids.First(a => !a.IsActive);
				PlaceAsteroid(field, roid);
			}
		}
		
		private void PlaceAsteroid()
		{
			// Reads the asteroid at the current indices, so each field's Asteroids list must hold
			// at least AsteroidCount entries.
			var midPoint = GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Location;
			var size = AsteroidPrefabs[GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Type].GetWorldHalfExtents();
			var rotation = GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Rotation;
			var layerMask = (int)AsteroidFieldMask;
			var queryInteraction = QueryTriggerInteraction.Ignore;
			
			if (!Physics.CheckBox(midPoint, size, rotation, layerMask, queryInteraction) &&
			    !GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids.Where(a => a != GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex])
				    .Any(a => Vector3.Distance(a.Location, GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Location) < 1))
			{
				Instantiate<AsteroidScript>(AsteroidPrefabs[GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Type], 
					GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Location, 
					GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].Rotation).Initialize(GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex]);
				GlobalLogic.Instance.Game.AsteroidFields[_AsteroidFieldIndex].Asteroids[_AsteroidIndex].IsActive = true;
			}
			// Advances even when the spot was blocked, so a blocked asteroid is skipped during the
			// build and stays inactive.
			_AsteroidIndex += 1;
			
			_PlacingAsteroid = false;
		}
		
		private void PlaceAsteroid(AsteroidFieldModel aField, AsteroidModel aRoid)
		{
			var midPoint = aRoid.Location;
			var size = AsteroidPrefabs[aRoid.Type].GetWorldHalfExtents();
			var rotation = aRoid.Rotation;
			var layerMask = (int)AsteroidFieldMask;
			var queryInteraction = QueryTriggerInteraction.Ignore;
			
			if (!Physics.CheckBox(midPoint, size, rotation, layerMask, queryInteraction) &&
			    !aField.Asteroids.Where(a => a != aRoid).Any(a => Vector3.Distance(a.Location, aRoid.Location) < 1))
			{
				Instantiate<AsteroidScript>(AsteroidPrefabs[aRoid.Type], aRoid.Location, aRoid.Rotation).Initialize(aRoid);
				aRoid.IsActive = true;
			}
			
			_PlacingAsteroid = false;
		}
	}
}
