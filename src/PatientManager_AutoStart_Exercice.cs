/*
 * Counts down to an automatic press of the start button when the process is launched with
 * --autostart and AutoStartEnabled is set. Start reads an optional whole number of seconds
 * following the flag, and shows the wait canvas only for a positive delay. Update then advances
 * the elapsed time each frame and draws the remaining time and a fill gauge. It fires once when
 * the delay runs out. A manual click ends the countdown the same way through the shared trigger
 * flag.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <value>Gère l'auto start pour l'exercice en fonction des arguments passées assurant une configuration automatique.</value>
public class PatientManager_AutoStart_Exercice : MonoBehaviour
{

    public bool AutoStartEnabled;
    public bool simulateGPV3;
    public Button startButton;

    [Header("Wait canvas")]
    public GameObject canvas;
    public UnityEngine.UI.Text timeBeforeStartText;
    public UnityEngine.UI.Image timerClockwise;
    private static bool arg_autostart;
    private static float arg_autostartTimer; //Temps en seconde

    private bool _startTriggered;
    private float _elapsedTime;

    /// <summary>
    /// Initially hid the autostart canvas
    /// </summary>
    void Start()
    {
        canvas.SetActive(false);
        arg_autostart = Environment.GetCommandLineArgs().ToList().Contains("--autostart");
        //Ajout listener au bouton de start
        if (startButton != null)
        {
            startButton.onClick.AddListener(() => { _startTriggered = true; canvas.SetActive(false); });
        }

        if (arg_autostart && AutoStartEnabled)
        {
            int iArgAutostart = Environment.GetCommandLineArgs().ToList().IndexOf("--autostart");

            if (iArgAutostart >= 0 && iArgAutostart + 1 < Environment.GetCommandLineArgs().Length)
            {
                // A missing or non-integer value keeps the previous static timer, initially 0, so
                // the start fires on the first Update.
                if (int.TryParse(Environment.GetCommandLineArgs()[iArgAutostart + 1], out int timer))
                {
                    arg_autostartTimer = timer;
                }
                Debug.Log("Autostart timer set to " + arg_autostartTimer);
            }

            canvas.SetActive(arg_autostartTimer > 0);
        }
    }

    void Update()
    {
        if (arg_autostart && AutoStartEnabled)
        {
            if (!_startTriggered)
            {
                if (_elapsedTime >= arg_autostartTimer)
                {
                    Debug.Log("Autostart triggered !");
                    // Set here too, so this fires once even without a start button; the button's
                    // listener also hides the canvas.
                    _startTriggered = true;
                    if (startButton != null)
                        startButton.onClick.Invoke();
                }

                var waitTime = Mathf.Max(arg_autostartTimer - _elapsedTime, 0);

                // Example: 3.47 s remaining shows a large 3 followed by a small ",4"; the tenth is
                // truncated, not rounded.
                timeBeforeStartText.text = "<size=200>" + ((int)Mathf.Floor(waitTime)).ToString("F0")
                    + "</size><size=50>,"
                    + ((int)((waitTime - Mathf.Floor(waitTime)) * 10)).ToString("D1") + "</size>";

                if (arg_autostartTimer != 0)
                {
                    // The fill grows from 0 to 1 as elapsed time reaches the delay; it is skipped
                    // for a zero delay to avoid dividing by zero.
                    timerClockwise.fillAmount = _elapsedTime / arg_autostartTimer;
                }

                // Time is added after drawing, so the first frame shows the full delay.
                _elapsedTime += Time.deltaTime;
            }
        }
    }
}
