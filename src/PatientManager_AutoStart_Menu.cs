using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <value>Gère l'autostart dans le menu.</value>
public class PatientManager_AutoStart_Menu : MonoBehaviour
{

    public bool debug_simulateGPv3Args;
    public bool SkipMenuEnabled = true;
    public int WaitFrameCount = 3;
    public Button startButton;
    public List<Button> startButtonList = new List<Button>();

    private Image _autoStartImage;
    private static bool arg_gpv3;
    private bool _startTriggered;
    private int _frameCount = 0;

    /// <summary>
    /// Setup autostart image
    /// </summary>
    private void Awake()
    {

        // The image stays visible from the first frame so the menu is hidden until Start decides
        // whether it is skipped.
        _autoStartImage = GetComponent<Image>();
        if (_autoStartImage != null)
        {
            _autoStartImage.enabled = true;
        }

        //Ajout listener au bouton de start
        if (startButton)
        {
            startButton.onClick.AddListener(() => _startTriggered = true);
        }

        foreach (Button button in startButtonList)
        {
            // Inactive buttons get a listener too, so one clicked once it is active stops the loop.
            if (button != null)
                button.onClick.AddListener(() => _startTriggered = true);
        }
    }

    /// <summary>
    /// Use GPv3 command line args to detect GP. If detected and skipMenu is true we keep the autostart image, otherwise we hide it
    /// </summary>
    void Start()
    {
        // Exact "--gpv3" match on the process arguments only; run-time options are ignored.
        arg_gpv3 = debug_simulateGPv3Args || Environment.GetCommandLineArgs().ToList().Contains("--gpv3");

        if (arg_gpv3 && SkipMenuEnabled)
        {
            Debug.Log("Skip menu required.");
            return;
        }

        if (_autoStartImage != null)
        {
            _autoStartImage.enabled = false;
        }
    }

    /// <summary>
    /// Use GPv3 command line args to detect GP. If detected we simulate click on button.
    /// </summary>
    void Update()
    {
        if (!_startTriggered && arg_gpv3 && SkipMenuEnabled)
        {
            // Waits WaitFrameCount frames so other components finish setting up before the click;
            // with the default 3, the click happens on the fourth Update.
            if (_frameCount >= WaitFrameCount)
            {
                Debug.Log("[GPV3] Menu : AutoStart triggered");

                // Every active start button is clicked, not only the first.
                if (startButton != null && startButton.gameObject.activeInHierarchy)
                    startButton.onClick.Invoke();

                foreach (Button button in startButtonList)
                {
                    if (button != null && button.gameObject.activeInHierarchy)
                        button.onClick.Invoke();
                }
            }
            else
            {
                _frameCount += 1;
            }
        }
    }
}
