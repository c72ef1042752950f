using UnityEngine;

namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Shows an arrow at the screen edge that points toward the world origin. The arrow fades out
    /// while the origin is on screen.
    /// </summary>
    public class HomePointerScript : MonoBehaviour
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
            currentScreenPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        }

        void Update()
        {
            Vector3 target = Vector3.zero;
            // Viewport coordinates run from 0 to 1 on screen. A negative z means the point is
            // behind the camera.
            Vector3 screenPos = cam.WorldToViewportPoint(target);

            bool isBehind = screenPos.z < 0;
            bool isOnScreen = !isBehind && screenPos.x >= 0 && screenPos.x <= 1 &&
                              screenPos.y >= 0 && screenPos.y <= 1;

            // Fade arrow based on visibility
            float targetAlpha = isOnScreen ? 0f : 1f;
            FadeTo(targetAlpha);

            // If on screen, we don't need to update position
            if (isOnScreen) return;

            // Flip if behind camera
            if (isBehind)
            {
                // For a point behind the camera the projected x and y come out mirrored, so they
                // are flipped back.
                screenPos.x = 1 - screenPos.x;
                screenPos.y = 1 - screenPos.y;
            }

            // Clamp to screen edge logic
            Vector2 dir = new Vector2(screenPos.x - 0.5f, screenPos.y - 0.5f);
            Vector2 clampedViewport = screenPos;

            // Project to the closest edge
            if (Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
            {
                clampedViewport.y = dir.y > 0 ? 1f : 0f;
                clampedViewport.x = Mathf.Clamp(screenPos.x, 0f, 1f);
            }
            else
            {
                clampedViewport.x = dir.x > 0 ? 1f : 0f;
                clampedViewport.y = Mathf.Clamp(screenPos.y, 0f, 1f);
            }

            // Convert back to UI screen space
            Vector2 finalScreenPos = new Vector2(
                clampedViewport.x * Screen.width,
                clampedViewport.y * Screen.height
            );

            // Apply padding
            finalScreenPos.x = Mathf.Clamp(finalScreenPos.x, edgePadding, Screen.width - edgePadding);
            finalScreenPos.y = Mathf.Clamp(finalScreenPos.y, edgePadding, Screen.height - edgePadding);

            // Smoothly slide the arrow
            currentScreenPos = Vector2.Lerp(currentScreenPos, finalScreenPos, Time.deltaTime * slideSpeed);
            arrowUI.position = currentScreenPos;

            // Rotate arrow to face the object; behind the camera along the flipped direction from
            // the center, as the mirrored screen point would turn it the wrong way
            Vector2 handleDir = isBehind ? new Vector2(dir.x * Screen.width, dir.y * Screen.height) : (Vector2)(cam.WorldToScreenPoint(target) - (Vector3)currentScreenPos);
            float angle = Mathf.Atan2(handleDir.y, handleDir.x) * Mathf.Rad2Deg;
            // The extra 180 degrees assumes the arrow graphic points away from its facing
            // direction.
            arrowUI.rotation = Quaternion.Euler(0, 0, angle + 180);
        }

        void FadeTo(float targetAlpha)
        {
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, Time.deltaTime * fadeSpeed);
        }
    }
}
