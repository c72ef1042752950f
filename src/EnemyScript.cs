/*
 * Runs one enemy's behaviour each frame from its EnemyModel status. Initialize must be called
 * before the first Update, which reads the model and the three timers Initialize seeds. Inactive
 * enemies wait 1 to 3 seconds, then head for the base. Moving enemies either fire at a friendly in
 * range or close on the origin until they are within weapon range of it, then attack the base
 * every FireRate seconds. Dying removes the model and the object. Carriers also spawn a minion
 * every 5 to 10 seconds, whatever their status.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZentaVia.Games.Belter
{
	public class EnemyScript : MonoBehaviour
	{
		public EnemyScript MinionPrefab;
		
		private EnemyModel _Model;
		/// <summary>
		/// Shared by base attacks and friendly attacks, so both follow one FireRate cadence.
		/// </summary>
		private float _NextFire;
		private float _NextThink;
		private float _NextSpawn;

		public void Initialize(EnemyModel model)
		{
			_Model = model;
			_NextFire = Time.time + _Model.FireRate;
			_NextThink = Time.time + Random.Range(1f, 3f);
			_NextSpawn = Time.time + Random.Range(5f, 10f);
		}
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			
		}

		private void AttackBaseLogic()
		{
			if (Time.time > _NextFire)
			{
				_NextFire = Time.time + _Model.FireRate;
				GlobalLogic.Instance.Game.StarBase.TakeDamage(_Model.WeaponDamage);
			}
		}

		private void DeathLogic()
		{
			GlobalLogic.Instance.Game.RemoveEnemyById(_Model.Id);
			Destroy(gameObject);
		}

		private void ActivateWeapon(FriendlyUnitModel friendly)
		{
			// Scheduled before the lookups, so it runs even when the target is missing or is an
			// aggressor, which takes no damage here.
			Invoke(nameof(DeactivateWeapon), .125f);

			switch (friendly.Type)
			{
				case FriendlyUnitTypes.Miner:
				{
					var m = GlobalLogic.Instance.Game.MinerById(friendly.Id);
					if (m == null) return;
					m.TakeDamage(_Model.WeaponDamage);
					break;
				}
				case FriendlyUnitTypes.Aggressor:
					break;
				case FriendlyUnitTypes.Defender:
				{
					var d = GlobalLogic.Instance.Game.DefenderById(friendly.Id);
					if (d == null) return;
					d.TakeDamage(_Model.WeaponDamage);
					break;
				}
				case FriendlyUnitTypes.Freighter:
				{
					var f = GlobalLogic.Instance.Game.FreighterById(friendly.Id);
					if (f == null) return;
					f.TakeDamage(_Model.WeaponDamage);
					break;
				}
			}
		}
		
		private void DeactivateWeapon()
		{
			
		}
		
		/// <summary>
		/// Attacks the base once within weapon range of it. Stops and fires when any friendly is
		/// within weapon range. Otherwise it steers toward the world origin, not toward the
		/// friendly, moving only on x and y.
		/// </summary>
		private void MovementLogic()
		{
			if (_Model.DistanceFromCenter <= _Model.WeaponRange)
			{
				_Model.Status = EnemyStatuses.AttackingBase;
				return;
			}

			var target = GlobalLogic.Instance.Game.ClosestFriendly(_Model.Location);
			if (target != null)
			{
				if (Vector3.Distance(target.Location,_Model.Location) <= _Model.WeaponRange)
				{
					if (Time.time > _NextFire)
					{
						_NextFire = Time.time + _Model.FireRate;
						ActivateWeapon(target);
					}
					return;
				}

				// Steers toward the world origin. For example, at (10, 0) the direction is (-10,
				// 0), the angle is 180 degrees, and transform.right then points along negative x
				// toward the origin.
				var direction = (Vector3.zero - _Model.Location);
				var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.Euler(0, 0, angle);

				var change = transform.right * _Model.MoveSpeed * Time.deltaTime;
				transform.position += new Vector3(change.x, change.y, 0f);
				// Keeps the model in step so that the next frame's DistanceFromCenter and
				// ClosestFriendly checks use the new position.
				_Model.SetLocation(transform.position);
			}
			else if (_Model.DistanceFromCenter > _Model.WeaponRange)
			{
				var direction = (Vector3.zero - _Model.Location);
				var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.Euler(0, 0, angle);

				var change = transform.right * _Model.MoveSpeed * Time.deltaTime;
				transform.position += new Vector3(change.x, change.y, 0f);
				_Model.SetLocation(transform.position);
			}
		}
		
		private void InactiveLogic()
		{
			if (Time.time > _NextThink)
			{
				_Model.Status = EnemyStatuses.HeadingTowardsBase;
			}
		}
		
		// Update is called once per frame
		private void Update()
		{
			switch (_Model.Status)
			{
				case EnemyStatuses.AttackingBase:
					AttackBaseLogic();
					break;
				case EnemyStatuses.Dying:
					DeathLogic();
					break;
				case EnemyStatuses.HeadingTowardsBase:
					MovementLogic();
					break;
				case EnemyStatuses.Inactive:
					InactiveLogic();
					break;
			}

			if (_Model.Type == EnemyTypes.Carrier)
			{
				SpawnMinion();
			}
		}

		private void SpawnMinion()
		{
			if (Time.time > _NextSpawn)
			{
				_NextSpawn = Time.time + Random.Range(5f, 10f);
				// Minion level rises by one with each stardate year.
				var level = GlobalLogic.Instance.Game.Stardate.Year - 3288;
				var model = new EnemyModel(EnemyTypes.Minion, transform.position, level);
				Instantiate(MinionPrefab, transform.position, Quaternion.identity).Initialize(model);
				// Registers the minion's model in the game's Enemies list as well as handing it to
				// the new script.
				GlobalLogic.Instance.Game.Enemies.Add(model);
			}
		}
	}
}
