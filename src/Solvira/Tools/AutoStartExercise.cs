/*
 * Shows a countdown screen when launched with --gpv3 and a valid --autostart delay. When the delay
 * runs out, it clicks the start button and any active additional buttons. A stopwatch started in
 * Start measures the time, and Update redraws the seconds, tenths and clock fill each frame. A
 * user click on the start button stops the countdown and hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvira.Tools
{
    public class AutoStartExercise : AutoStart
    {
        [Header("Set by the prefab")]
        public GameObject GameObject_waitScreen;
        public Image Image_waitScreenTimerClock;
        public Text Text_waitScreenTimerText;

        [Header("To edit")]
        public Button Button_startExerciceScene;
        public Button[] Buttons_additionnalCalls;

        private System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

        private bool _started = false;
        /// <summary>
        /// Set whenever the start button's onClick fires, whether by the user or by the automatic
        /// Invoke. Either way Update stops counting.
        /// </summary>
        private bool _externallyStarted = false;

        void Start()
        {
            if (AutoStart.arg_gpv3 && AutoStart.arg_autoStart)
            {
                _stopwatch.Start();

                if (GameObject_waitScreen)
                    GameObject_waitScreen.SetActive(true);

                if (Button_startExerciceScene)
                {
                    Button_startExerciceScene.onClick.AddListener(delegate { _externallyStarted = true; });
                }
            }
            else
            {
                if (GameObject_waitScreen)
                    GameObject_waitScreen.SetActive(false);
            }
        }

        void Update()
        {
            if (!_started && !_externallyStarted && AutoStart.arg_gpv3 && AutoStart.arg_autoStart)
            {
                float autoStartDelay = AutoStart.arg_autoStartTimer >= 0 ? AutoStart.arg_autoStartTimer : 10;
                float timer = (float)_stopwatch.Elapsed.TotalSeconds;

                if (GameObject_waitScreen)
                    GameObject_waitScreen.SetActive(timer < autoStartDelay);

                float rest = autoStartDelay - timer;
                // With a delay of 3 s and 0.74 s elapsed, rest is 2.26, giving 2 seconds and 2
                // tenths, shown as "2,2". Past the deadline both values clamp to 0.
                int seconds = Mathf.Max(Mathf.FloorToInt(rest), 0);
                int deciseconds = Mathf.Max(Mathf.FloorToInt((rest - seconds) * 10), 0);

                if (Text_waitScreenTimerText)
                {
                    Text_waitScreenTimerText.text = string.Format("<size=200>{0}</size><size=50>,{1}</size>", seconds, deciseconds);
                }

                if (Image_waitScreenTimerClock)
                {
                    Image_waitScreenTimerClock.fillClockwise = true;
                    // The fill grows from 0 to 1 as time passes. The zero check avoids dividing by
                    // a zero delay.
                    Image_waitScreenTimerClock.fillAmount = autoStartDelay > 0 ? timer / autoStartDelay : 1.0f;
                }

                if (timer >= autoStartDelay)
                {
                    Debug.Log("[AutoStart/Menu] Autostart triggered after " + autoStartDelay + "s");

                    _started = true;
                    if (Button_startExerciceScene)
                        Button_startExerciceScene.onClick.Invoke();

                    // Each extra button is clicked only if it exists and is active in the
                    // hierarchy, and always after the start button.
                    foreach (Button button in Buttons_additionnalCalls)
                    {
                        if (button && button.gameObject.activeInHierarchy)
                        {
                            button.onClick.Invoke();
                        }
                    }
                }
            }
            else
            {
                if (GameObject_waitScreen)
                    GameObject_waitScreen.SetActive(false);
            }
        }
    }
}
