using UnityEngine;

namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Moves and rotates an on-screen arrow toward the current target asteroid whenever that
    /// asteroid is off-screen or behind the camera, and fades it out otherwise.
    /// </summary>
    public class TargetPointerScript : MonoBehaviour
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
            // Falls back to the main camera when none is assigned in the inspector.
            if (cam == null)
            {
                cam = Camera.main;
            }

            // The arrow starts at screen center, so its first slide toward an edge begins from
            // there.
            currentScreenPos = new Vector2(Screen.width * 0.5f,
                                          Screen.height * 0.5f);
        }

        void Update()
        {
            // With no target the arrow keeps fading toward zero alpha every frame, and none of the
            // position or rotation work runs.
            if (GlobalLogic.Instance.Game.TargetAsteroid == null)
            {
                FadeTo(0f); // Always fade out if target is null.

                return; // Nothing to do if there is no target.
            }

            Vector3 targetWorldPos = GlobalLogic.Instance.Game.TargetAsteroid.Location;
            Vector3 viewportPoint = cam.WorldToViewportPoint(targetWorldPos);

            // A negative viewport z means the point is behind the camera, where the x and y values
            // come out mirrored.
            bool isBehind = viewportPoint.z < 0f;
            // Only a point in front of the camera and inside the 0..1 viewport square counts as
            // visible.
            bool isInFrontAndInView = !isBehind &&
                                      viewportPoint.x >= 0f &&
                                      viewportPoint.x <= 1f &&
                                      viewportPoint.y >= 0f &&
                                      viewportPoint.y <= 1f;

            // Fade based on whether they are in view or not.

            float targetAlpha = isInFrontAndInView ? 0f : 1f;

            // The fade runs before the early return, so the arrow keeps fading out while the
            // target is visible.
            FadeTo(targetAlpha);

            if (isInFrontAndInView)
            {
                return; // Nothing to do if the target is in view.
            }

            // --- Get the Direction and Clamp to Edge ---

            // If object is behind, flip viewport coordinates.
            if (isBehind)
            {
                // Mirroring about the center undoes the inversion of points behind the camera, so
                // the arrow points to the correct side.
                viewportPoint.x = 1f - viewportPoint.x;
                viewportPoint.y = 1f - viewportPoint.y;
            }

            // Get direction from center (0.5, 0.5)

            Vector2 directionVector = new Vector2(viewportPoint.x - 0.5f,
                                                  viewportPoint.y - 0.5f);

            // Normalize direction to find the edge.

            Vector2 edgePos = viewportPoint;

            // The larger axis offset chooses the edge. For example, (0.9, 1.4) gives offsets (0.4,
            // 0.9), so the arrow sits on the top edge at x 0.9.
            if (Mathf.Abs(directionVector.y) > Mathf.Abs(directionVector.x))
            {
                // Stuck on top or bottom edge.
                edgePos.y = directionVector.y > 0 ? 1f : 0f;
                // The other coordinate is clamped so the arrow slides along the chosen edge and
                // never leaves the screen.
                edgePos.x = Mathf.Clamp(viewportPoint.x, 0f, 1f);
            }
            else
            {
                // Stuck on left or right edge.
                edgePos.x = directionVector.x > 0f ? 1f : 0f;
                // Same as the top and bottom case, but for the left and right edges.
                edgePos.y = Mathf.Clamp(viewportPoint.y, 0f, 1f);
            }

            // Convert viewport (0-1) to screen pixels.

            Vector2 targetScreenPos = new Vector2(edgePos.x * Screen.width,
                                                  edgePos.y * Screen.height);

            // Apply pading so it doesn't touch the very edge of window.

            targetScreenPos.x = Mathf.Clamp(targetScreenPos.x,
                                            edgePadding,
                                            Screen.width - edgePadding);
            // For example, with a 1080-pixel height and 40 padding, y stays between 40 and 1040.
            targetScreenPos.y = Mathf.Clamp(targetScreenPos.y,
                                            edgePadding,
                                            Screen.height - edgePadding);

            // --- Interpolate and Apply Position ---

            currentScreenPos = Vector2.Lerp(currentScreenPos,
                                            targetScreenPos,
                                            Time.deltaTime * slideSpeed);

            // The eased position, not the raw edge position, is applied, so the arrow glides when
            // the target jumps sides.
            arrowUI.position = currentScreenPos;

            // --- Rotate the Arrow ---

            Vector2 toTargetScreen = isBehind ? new Vector2(directionVector.x * Screen.width, directionVector.y * Screen.height) : (Vector2)cam.WorldToScreenPoint(targetWorldPos) - currentScreenPos;
            // The angle is measured from the arrow's eased position to the target's true screen
            // point, so it follows the arrow while it slides. A target behind has only a mirrored
            // screen point, so the arrow points from the center along the flipped direction.
            float angle = Mathf.Atan2(toTargetScreen.y, toTargetScreen.x) * Mathf.Rad2Deg;
            // The extra 180 degrees suggests the arrow sprite's tip faces left in its own frame.
            arrowUI.rotation = Quaternion.Euler(0f, 0f, angle + 180f);
        }

        /// <summary>
        /// This is an exponential ease toward the alpha. At fadeSpeed 5 and 60 fps, each frame
        /// closes about 8% of the gap, so alpha approaches the target but never lands on it
        /// exactly.
        /// </summary>
        private void FadeTo(float targetAlpha)
        {
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha,
                                           targetAlpha,
                                           Time.deltaTime * fadeSpeed);
        }
    }
}
