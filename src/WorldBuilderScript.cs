/*
 * Builds a new game behind a loading screen. Start clears the fade panel and progress text, and
 * 0.1 seconds later CreateGame makes a fresh GameModel and starts CreateAsteroidField repeating.
 * Each tick either adds the next asteroid field or starts one CreateAsteroid coroutine, and
 * _PlacingAsteroid keeps that to one asteroid per tick. When every field is filled, Update fades
 * the panel to black, saves the game, and loads GameScene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter
{
    public class WorldBuilderScript : MonoBehaviour
    {
        private int _AsteroidFieldIndex;
        private bool _PlacingAsteroid;
        /// <summary>
        /// This is the denominator of the progress bar; _CurrItem counts the asteroids started.
        /// </summary>
        private float _MaxItems {  get { return 20000f; } }
        private float _CurrItem;
        private string _CurrentStep;
        private bool _DoneWithAsteroids;
        /// <summary>
        /// For example, 5000 asteroids started give 5000 / 20000 = 0.25.
        /// </summary>
        private float _CurrentProgress { get { return this._CurrItem / this._MaxItems; } }

        public Slider ProgressBar;
        public TMP_Text ProgressText;
        public Image FadePanel;
        private bool _FadingOut;
        private float _Alpha;

        void Start()
        {
            // The panel starts as fully transparent black, and Update raises its alpha during the
            // fade.
            this.FadePanel.color = new Color(0, 0, 0, 0);
            this._Alpha = 0f;
            this._FadingOut = false;

            this.ProgressBar.value = 0f;
            this._DoneWithAsteroids = false;

            _CurrentStep = "Generating Universe...";
            this.ProgressText.text = this._CurrentStep;

            // CreateGame runs 0.1 seconds after Start, so Update has frames to show the starting
            // text first.
            this.Invoke("CreateGame", .1f);
        }

        void Update()
        {
            this.ProgressBar.value = this._CurrentProgress;
            this.ProgressText.text = this._CurrentStep;

            if (this._FadingOut)
            {
                // Alpha rises by 0.01 per frame, so the fade takes about 100 frames, roughly 1.7
                // seconds at 60 frames per second.
                if (this._Alpha < 1f)
                {
                    this._Alpha += .01f;

                    if (this._Alpha > 1f)
                    {
                        this._Alpha = 1f;
                    }

                    this.FadePanel.color = new Color(0, 0, 0, this._Alpha);
                }
                else
                {
                    // Clearing the flag first means the save and the scene load happen once, not
                    // on every later frame.
                    this._FadingOut = false;

                    GlobalLogic.Instance.Game.Save(true);

                    this.Invoke("LaunchGameScene", .1f);
                }
            }
        }

        private void LaunchGameScene()
        {
            SceneManager.LoadSceneAsync("GameScene");
        }

        private void CreateGame()
        {
            // This replaces any game already held in GlobalLogic.
            GlobalLogic.Instance.Game = GameModel.CreateNew();
            this._AsteroidFieldIndex = 0;
            this._PlacingAsteroid = false;
            this.InvokeRepeating("CreateAsteroidField", 0.001f, .001f);
        }

        private void CreateEasterEggs()
        {
        }

        private void CreateAsteroidField()
        {
            // Once done, the repeating invoke stops and the fade-out in Update begins.
            if (this._DoneWithAsteroids)
            {
                Debug.Log("Done.");
                this.CancelInvoke("CreateAsteroidField");
                this._FadingOut = true;

                return;
            }

            // A tick that adds a field places no asteroid; the field is created with index times
            // 10, for example 30 for field 3, and its asteroids start on the next tick.
            if (GlobalLogic.Instance.Game.AsteroidFields.Count <= this._AsteroidFieldIndex)
            {
                GlobalLogic.Instance.Game.AsteroidFields.Add(AsteroidFieldModel.CreateNew(this._AsteroidFieldIndex * 10));
            }
            else if (!this._PlacingAsteroid)
            {
                this._CurrItem++;
                this._PlacingAsteroid = true;
                this.StartCoroutine(this.CreateAsteroid());
            }
        }

        private IEnumerator CreateAsteroid()
        {
            Debug.Log($"Creating Asteroid in field #{this._AsteroidFieldIndex}");

            AsteroidModel asteroid = new AsteroidModel();

            float minRadius = GlobalLogic.Instance.Game.AsteroidFields[this._AsteroidFieldIndex].InnerRadius;
            float maxRadius = GlobalLogic.Instance.Game.AsteroidFields[this._AsteroidFieldIndex].OuterRadius;

            // The angle is drawn uniformly over a full circle in radians.
            float angle = Random.Range(0, 2 * Mathf.PI);

            // Use Sqrt for area-uniform distribution (prevents clumping)

            float radius = Mathf.Sqrt(UnityEngine.Random.Range(minRadius * minRadius, maxRadius * maxRadius));

            // Calculate X and Y using fixed Z

            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;

            // The integer overload of Random.Range excludes its upper bound, so SizeType is 0 to
            // 4.
            asteroid.SizeType = UnityEngine.Random.Range(0, 5);
            // Every asteroid sits at z 0.75; MinerScript drops z when it measures distances to
            // asteroids.
            asteroid.SetLocation(new Vector3(x, y, .75f));
            asteroid.SetRotation(UnityEngine.Random.rotation);
            asteroid.SetOres(this._AsteroidFieldIndex);

            GlobalLogic.Instance.Game.AsteroidFields[this._AsteroidFieldIndex].Asteroids.Add(asteroid);

            // Field i is filled at 100 × i asteroids, for example 300 for field 3. Field 0 has a
            // threshold of 0, so it gets exactly one asteroid.
            if (GlobalLogic.Instance.Game.AsteroidFields[this._AsteroidFieldIndex].Asteroids.Count >= (50 * (2 * this._AsteroidFieldIndex)))
            {
                this._AsteroidFieldIndex++;

                // Fields 0 through 20 are filled, 21 in all; the next CreateAsteroidField tick
                // sees the done flag.
                if (this._AsteroidFieldIndex > 20)
                {
                    this._DoneWithAsteroids = true;
                }
            }

            this._PlacingAsteroid = false;

            yield return null;
        }
    }
}
