/*
 * Turns the object to face the main camera every frame. This is done in LateUpdate, so it follows
 * camera movement made in Update; the camera is looked up once at Start.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class LookAtCameraScript : MonoBehaviour
    {
        private Camera _Cam;

        private void Start()
        {
            _Cam = Camera.main;
        }

        private void LateUpdate()
        {
            transform.LookAt(_Cam.transform);
        }

        private void Update()
        {

        }
    }
}
