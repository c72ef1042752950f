using UnityEngine;

namespace ZentaVia.Games.Belter
{
	public class EnemyPointerScript : MonoBehaviour
	{
		[Header("References")] 
		public Camera cam;
		public RectTransform arrowUI;
		public CanvasGroup canvasGroup;
		
		[Header("Settings")]
		public float fadeSpeed = 5f;
		public float slideSpeed = 10f;
		public float edgePadding = 40f;

		private Vector2 currentScreenPos;

		void Start()
		{
			if (cam == null) cam = Camera.main;
			// Start at center screen (hidden)
			currentScreenPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		}

		/// <summary>
		/// Each frame shows an arrow on the screen edge toward the closest enemy, fading it out
		/// when the enemy is on screen or when there are none.
		/// </summary>
		private void Update()
		{
			var closest = GlobalLogic.Instance.Game.ClosestEnemy();
			if (closest == System.Guid.Empty)
			{
				FadeTo(0f);
				return;
			}
			
			var target = GlobalLogic.Instance.Game.EnemyById(closest).Location;
			
			// 1. Convert world position to camera space (Viewport)
			Vector3 viewportPos = cam.WorldToViewportPoint(target);

			// 2. Determine visibility and fading
			// We check if the target is within the 0-1 range on both axes
			bool isBehind = viewportPos.z < 0;
			// A point behind the camera projects mirrored, so it counts as off screen even when x
			// and y fall inside 0 to 1.
			bool isOffScreen = isBehind || viewportPos.x < 0 || viewportPos.x > 1 || viewportPos.y < 0 || viewportPos.y > 1;
            
			// Target alpha is 1 if off screen, 0 if on screen
			float targetAlpha = isOffScreen ? 1f : 0f;
			FadeTo(targetAlpha);

			// Optimization: If we can see it, we don't need to calculate positions
			if (!isOffScreen) return;

			// 3. Handle targets behind the camera
			if (isBehind)
			{
				// Flip the viewport to handle objects behind the player
				viewportPos.x = 1 - viewportPos.x;
				viewportPos.y = 1 - viewportPos.y;
			}

			// 4. Clamping and Edge Projection
			// We calculate the direction from the center of the screen
			Vector2 direction = new Vector2(viewportPos.x - 0.5f, viewportPos.y - 0.5f);
			
			// This moves the viewport coordinate so that at least one axis hits 0 or 1 (the edge)
			Vector2 limit = viewportPos;
			// The axis farther from the centre picks the edge. For example a viewport of (1.4,
			// 0.7) gives a direction of (0.9, 0.2), so x is pinned to 1 and y is clamped to 0.7.
			if (Mathf.Abs(direction.y) > Mathf.Abs(direction.x))
			{
				// Vertical edge
				limit.y = direction.y > 0 ? 1f : 0f;
				limit.x = Mathf.Clamp(viewportPos.x, 0f, 1f);
			}
			else
			{
				// Horizontal edge
				limit.x = direction.x > 0 ? 1f : 0f;
				limit.y = Mathf.Clamp(viewportPos.y, 0f, 1f);
			}

			// 5. Convert edge point back to Screen Pixels
			Vector2 screenPos = new Vector2(limit.x * Screen.width, limit.y * Screen.height);
			// Padding keeps the arrow fully visible; the screen must be wider and taller than
			// twice edgePadding.
			screenPos.x = Mathf.Clamp(screenPos.x, edgePadding, Screen.width - edgePadding);
			screenPos.y = Mathf.Clamp(screenPos.y, edgePadding, Screen.height - edgePadding);

			// 6. Apply movement and rotation
			currentScreenPos = Vector2.Lerp(currentScreenPos, screenPos, Time.deltaTime * slideSpeed);
			arrowUI.position = currentScreenPos;

			// Point the arrow toward the actual world target
			Vector2 lookDir = (Vector2)cam.WorldToScreenPoint(target) - currentScreenPos;
			float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
			// The extra 180 degrees assumes the arrow sprite points along negative x.
			arrowUI.rotation = Quaternion.Euler(0, 0, angle + 180f);
		}

		private void FadeTo(float targetAlpha)
		{
			// Eases toward the target alpha and never reaches it exactly.
			canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, Time.deltaTime * fadeSpeed);
		}
	}
}
