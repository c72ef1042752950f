using System.Linq;
using UnityEngine;


namespace ZentaVia.Games.Belter
{
	public class AsteroidScript : MonoBehaviour
	{
		public BoxCollider Box;
		public SpriteRenderer TargetRenderer;
		
		private AsteroidModel _Model;

		/// <summary>
		/// The target marker starts fully transparent until the model is targeted.
		/// </summary>
		public void Initialize(AsteroidModel model)
		{
			_Model = model;
			TargetRenderer.color = new Color(0f, 0f, 0f, 0f);
		}
		
		// Start is called once before the first execution of Update after the MonoBehaviour is created
		private void Start()
		{
			
		}

		// Update is called once per frame
		private void Update()
		{
			if (_Model.IsTargetted)
			{

				TargetRenderer.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{

				TargetRenderer.color = new Color(0f, 0f, 0f, 0f);
			}

			// Destroy runs at the end of the frame, so the rest of this Update still runs.
			if (_Model.MineIsEmpty)
			{
				Destroy(gameObject);
				_Model.IsActive = false;
			}

			// When no material is left, the asteroid is also removed from the game model, while an
			// empty mine above is only set inactive.
			if (_Model.Materials.Sum(m => m.Amount) == 0)
			{
				GlobalLogic.Instance.Game.RemoveAsteroidById(_Model.Id);
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Half of the collider's size in world space, used as half-extents for Physics.CheckBox.
		/// </summary>
		public Vector3 GetWorldHalfExtents()
		{
			return Vector3.Scale(Box.size, Box.transform.lossyScale) * 0.5f;
		}

		private void OnMouseDown()
		{
			GlobalLogic.Instance.Game.SetTarget(_Model);
		}
	}
}
