/*
 * With --gpv3 alone, shows a black screen. Once the stopwatch passes delay seconds, it clicks the
 * start button and any active additional buttons a single time. If the user clicked the start
 * button first, the automatic click is skipped. The black screen is switched off only in Start,
 * when --gpv3 is absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvira.Tools
{
    public class AutoStartMenu : AutoStart
    {
        [Header("Set by the prefab")]
        public GameObject GameObject_blackScreen;

        [Header("To edit")]
        public Button Button_startExerciceScene;
        public Button[] Buttons_additionnalCalls;
        /// <summary>
        /// Seconds to wait after Start, compared with the stopwatch's elapsed seconds.
        /// </summary>
        public float delay = 0.1f;

        private System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

        private bool _started = false;
        private bool _externallyStarted = false;

        void Start()
        {
            if (AutoStart.arg_gpv3)
            {
                _stopwatch.Start();

                if (GameObject_blackScreen)
                    GameObject_blackScreen.SetActive(true);

                if (Button_startExerciceScene)
                {
                    Button_startExerciceScene.onClick.AddListener(delegate { _externallyStarted = true; });
                }
            }
            else
            {
                if (GameObject_blackScreen)
                    GameObject_blackScreen.SetActive(false);
            }
        }

        void Update()
        {
            if (!_started && AutoStart.arg_gpv3)
            {
                if (_stopwatch.Elapsed.TotalSeconds >= delay)
                {
                    if (_externallyStarted)
                    {
                        Debug.Log("[AutoStart/Menu] Autostart already triggered by user -> Skip");
                    }
                    else if (Button_startExerciceScene)
                    {
                        // If the button is still inactive, _started stays false. Because the
                        // stopwatch stops below, later frames retry at once and log the wait
                        // message each time.
                        if (Button_startExerciceScene.gameObject.activeInHierarchy)
                        {
                            Debug.Log("[AutoStart/Menu] Autostart triggered after " + delay + "s");

                            _started = true;
                            Button_startExerciceScene.onClick.Invoke();

                            foreach (Button button in Buttons_additionnalCalls)
                            {
                                if (button && button.gameObject.activeInHierarchy)
                                {
                                    button.onClick.Invoke();
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("[AutoStart/Menu] Waiting for the button's activation.");
                        }
                    }
                    else
                    {
                        Debug.LogError("[AutoStart/Menu] Invalid start button!");
                    }

                    // Stopping freezes Elapsed above delay, so later frames enter this branch
                    // immediately. After a user click, _started stays false and the skip message
                    // repeats every frame.
                    _stopwatch.Stop();
                }
            }
        }
    }
}
