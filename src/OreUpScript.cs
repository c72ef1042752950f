/*
 * Shows a short-lived ore pickup popup: an ore sprite and a "+amount" label that fade out while
 * drifting along negative z, then destroy themselves. Initialize must be called after Instantiate
 * to set the sprite, text and position and to make the popup fully opaque. LateUpdate turns it to
 * face the main camera each frame.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class OreUpScript : MonoBehaviour
    {
        public List<Sprite> Sprites;
        public SpriteRenderer Renderer;
        public TMP_Text PlusText;

        private float _Alpha;
        private bool _Closing;
        private Camera _Camera;

        void Start()
        {
            _Camera = Camera.main;
        }

        public void Initialize(OreTypes type, int amount, Vector3 location)
        {
            _Closing = false;
            // Indexes Sprites by the OreTypes integer value, so the list order must follow the
            // enum.
            Renderer.sprite = Sprites[(int)type];
            PlusText.text = string.Format("+{0}", amount);
            transform.position = location;
            _Alpha = 1.0f;
        }


        void Update()
        {
            if (_Closing) return;
            if (_Alpha > 0.0f)
            {
                // Alpha drops 0.01 per frame, so the fade lasts about 100 frames, roughly 1.7 s at
                // 60 fps.
                _Alpha -= 0.01f;
                if (_Alpha < 0.0f) _Alpha = 0.0f;
                Renderer.color = new Color(1, 1, 1, _Alpha);
                PlusText.color = new Color(1, 1, 1, _Alpha);
                var x = transform.position.x;
                var y = transform.position.y;
                var z = transform.position.z;
                z -= 0.01f;
                transform.position = new Vector3(x, y, z);
                return;
            }
            // _Closing stops further Update work after Destroy, which takes effect only at the end
            // of the frame.
            _Closing = true;
            Destroy(gameObject);
        }
        void LateUpdate()
        {
            this.transform.rotation = Quaternion.LookRotation(_Camera.transform.forward, _Camera.transform.up);
        }
    }
}
