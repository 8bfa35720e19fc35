// Plays the engine for one scene: builds its objects under an inactive root, sets their serialized
// fields as the scene file would, installs a simulated SteamVR runtime with one tracker, then runs
// the frames in real time. The components read the process command line themselves.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Solvira.Device.Tracker;
using Solvira.Tools;
using SolviraDevelopment.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using static SceneFile;

public static class Program
{
    private const int FramesPerSecond = 60;
    /// <summary>
    /// 240 frames, about 4 s of real time; the launch tests read the log of this span.
    /// </summary>
    private const int Frames = 4 * FramesPerSecond;
    /// <summary>
    /// The tracker connects at frame 10, about 0.17 s in, so the scene starts with no tracker
    /// connected.
    /// </summary>
    private const int TrackerConnectionFrame = 10;

    public static void Main()
    {
        GameObject root = new GameObject("Scene");
        // Stays inactive until every serialized field is set, because a component added under an
        // active object wakes at once, before the fields below exist.
        root.SetActive(false);

        Add<AutoStart>(root, "AutoStart");

        Button menuStart = Add<Button>(root, "MenuStartButton");
        menuStart.onClick.AddListener(() => Debug.Log("[Scene] Menu start button clicked"));
        AutoStartMenu menu = Add<AutoStartMenu>(root, "AutoStartMenu");
        menu.GameObject_blackScreen = Make(root, "BlackScreen");
        menu.Button_startExerciceScene = menuStart;
        menu.Buttons_additionnalCalls = new Button[0];

        Timer timer = BuildTimer(root);
        Text remainingTime = Find<Text>(timer, "RemainingTime");

        Button exerciseStart = Add<Button>(root, "ExerciseStartButton");
        exerciseStart.onClick.AddListener(() => Debug.Log("[Scene] Exercise start button clicked"));
        // The exercise start button also launches the session timer, so the timer counts from that
        // click.
        exerciseStart.onClick.AddListener(timer.Launch);
        AutoStartExercise exercise = Add<AutoStartExercise>(root, "AutoStartExercise");
        exercise.GameObject_waitScreen = Make(root, "WaitScreen");
        exercise.Text_waitScreenTimerText = Add<Text>(exercise.GameObject_waitScreen, "Countdown");
        exercise.Image_waitScreenTimerClock = Add<Image>(exercise.GameObject_waitScreen, "Clock");
        exercise.Button_startExerciceScene = exerciseStart;
        exercise.Buttons_additionnalCalls = new Button[0];

        // The older menu sits on an Image so that the end log can report whether its cover image
        // stays enabled.
        PatientManager_AutoStart_Menu olderMenu = Add<Image>(root, "OlderMenuCover").gameObject.AddComponent<PatientManager_AutoStart_Menu>();
        olderMenu.startButton = Add<Button>(root, "OlderMenuStartButton");
        olderMenu.startButton.onClick.AddListener(() => Debug.Log("[Scene] Older menu start button clicked"));

        PatientManager_AutoStart_Exercice olderExercise = Add<PatientManager_AutoStart_Exercice>(root, "OlderExercise");
        olderExercise.AutoStartEnabled = true;
        olderExercise.startButton = Add<Button>(root, "OlderExerciseStartButton");
        olderExercise.startButton.onClick.AddListener(() => Debug.Log("[Scene] Older exercise start button clicked"));
        olderExercise.canvas = Make(root, "OlderWaitCanvas");
        olderExercise.timeBeforeStartText = Add<Text>(olderExercise.canvas, "Countdown");
        olderExercise.timerClockwise = Add<Image>(olderExercise.canvas, "Clock");

        // The warning starts hidden, and the end log shows whether anything turned it on.
        Image potsWarning = Find<Image>(BuildTablePanel(root), "PotsWarning");
        BuildToggleGroup(root);

        Tooltip tooltip = Add<Tooltip>(root, "TooltipArea");
        Set(tooltip, "_tooltip", Make(tooltip.gameObject, "Tooltip"));

        SoftwareInformations informations = ScriptableObject.CreateInstance<SoftwareInformations>();
        informations.productID = "PRODUCT-ID";
        informations.softwareVersion = "1.0.0";
        UIDVersionSetter versionSetter = Add<UIDVersionSetter>(root, "Version");
        Text versionLabel = versionSetter.gameObject.AddComponent<Text>();
        Set(versionSetter, "_softwareInformations", informations);
        Set(versionSetter, "_UIDAndVersion", versionLabel);

        Add<Test>(root, "Test").Text = Add<Text>(root, "TestText");

        // Kept outside root and inactive, so the prefab's own components never wake.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject trackerPrefab = Make(prefabs, "TrackerPrefab");
        Make(trackerPrefab, "Model");
        TrackerManager trackerManager = Add<TrackerManager>(root, "TrackerManager");
        Set(trackerManager, "_trackerPrefab", trackerPrefab);
        trackerManager.trackersRequired = 1;
        GameObject playArea = Add<SteamVR_PlayArea>(root, "PlayArea").gameObject;
        Tracker tracker = Add<Tracker>(playArea, "Tracker");

        CVRSystem runtime = new CVRSystem();
        // Device 3 is added disconnected and connects at TrackerConnectionFrame, so the tracker
        // arrives while the scene runs.
        runtime.AddDevice(3, ETrackedDeviceClass.GenericTracker, false, new Dictionary<ETrackedDeviceProperty, string>
        {
            [ETrackedDeviceProperty.Prop_SerialNumber_String] = "LHR-0A1B2C3D",
            [ETrackedDeviceProperty.Prop_RenderModelName_String] = "generic_tracker",
            [ETrackedDeviceProperty.Prop_HardwareRevision_String] = "product 144 rev 2.1.0"
        });
        // Installed before activation, so components see the runtime when they wake.
        OpenVR.System = runtime;

        root.SetActive(true);
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        // The first frame's delta covers all the time since the stopwatch started.
        double last = 0;
        for (int frame = 1; frame <= Frames; frame++)
        {
            if (frame == TrackerConnectionFrame)
            {
                runtime.SetConnected(3, true);
            }
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            if (frame % FramesPerSecond == 0)
            {
                // Rich-text tags are stripped so the log shows only the countdown value.
                Debug.Log("[Screen] " + (exercise.GameObject_waitScreen.activeSelf ? "wait screen " + Regex.Replace(exercise.Text_waitScreenTimerText.text, "<[^>]+>", "") + " s, " : "")
                    + "timer " + remainingTime.text + " left");
            }
            // Sleeps to an absolute schedule in which frame n ends at n × 1000 / 60 ms (frame 60
            // at 1000 ms), so one late frame doesn't push back the later ones; when behind
            // schedule it doesn't sleep.
            int sleep = (int)(frame * 1000.0 / FramesPerSecond - clock.Elapsed.TotalMilliseconds);
            Thread.Sleep(sleep > 0 ? sleep : 0);
        }

        Debug.Log("--- After " + Frames + " frames (" + clock.Elapsed.TotalSeconds.ToString("F1") + " s) ---");
        Debug.Log("Timer: remaining \"" + remainingTime.text + "\", elapsed \"" + Find<Text>(timer, "ElapsedTime").text + "\", session \"" + Find<Text>(timer, "SessionTime").text + "\"");
        Debug.Log("Menu black screen: " + Shown(menu.GameObject_blackScreen.activeSelf));
        Debug.Log("Exercise wait screen: " + Shown(exercise.GameObject_waitScreen.activeSelf));
        Debug.Log("Older menu cover image: " + Shown(olderMenu.GetComponent<Image>().enabled));
        Debug.Log("Older exercise countdown canvas: " + Shown(olderExercise.canvas.activeSelf));
        Debug.Log("Table pots warning: " + Shown(potsWarning.gameObject.activeSelf));
        Debug.Log("Version label: " + versionLabel.text);
        Debug.Log("Tracker: " + Path(tracker.transform) + " (" + (tracker.gameObject.activeInHierarchy ? "active" : "inactive") + ")");
    }

    private static string Shown(bool shown)
    {
        return shown ? "shown" : "hidden";
    }

    /// <summary>
    /// The session timer, with its texts and image, set up by a VariablesUpdater.
    /// </summary>
    public static Timer BuildTimer(GameObject root)
    {
        Timer timer = Add<Timer>(root, "Timer");
        // Main and the tests find these texts by the object names given here.
        Set(timer, "_remainingTimeText", Add<Text>(timer.gameObject, "RemainingTime"));
        Set(timer, "_elapsedTimeText", Add<Text>(timer.gameObject, "ElapsedTime"));
        Set(timer, "_elapsedTimeTextGP", Add<Text>(timer.gameObject, "SessionTime"));
        Set(timer, "_timerImage", Add<Image>(timer.gameObject, "TimerImage"));
        // The VariablesUpdater sits beside the timer, not on it, and reaches it through _timer.
        Set(Add<VariablesUpdater>(root, "VariablesUpdater"), "_timer", timer);
        return timer;
    }

    /// <summary>
    /// The table settings panel: its sliders, toggle and pot fields bound to a TableSetter.
    /// </summary>
    public static TableSetterTestBindings BuildTablePanel(GameObject root)
    {
        GameObject panel = Make(root, "TablePanel");
        TableSetter tableSetter = Add<TableSetter>(panel, "TableSetter");
        Set(tableSetter, "_table", Add<TableBehaviour>(panel, "Table"));
        TableSetterTestBindings bindings = panel.AddComponent<TableSetterTestBindings>();
        Set(bindings, "_tableSetter", tableSetter);
        // Each slider block is named after its field without the underscore, the name the tests
        // find it by: _tableAngle becomes tableAngle.
        foreach (string slider in new[] { "_tableAngle", "_distanceFromTheTable", "_tableDepth", "_tableHeight", "_offsetLeftHand", "_offsetRightHand", "_linesNumber" })
        {
            SliderBlock block = Add<SliderBlock>(panel, slider.TrimStart('_'));
            Set(block, "_slider", block.gameObject.AddComponent<Slider>());
            Set(bindings, slider, block);
        }
        Set(bindings, "_separatedHands", Add<Toggle>(panel, "separatedHands"));
        foreach (string field in new[] { "_potsLine1", "_potsLine2", "_potsLine3" })
        {
            Set(bindings, field, Add<InputField>(panel, field.TrimStart('_')));
        }
        Image potsWarning = Add<Image>(panel, "PotsWarning");
        potsWarning.gameObject.SetActive(false);
        Set(bindings, "_potsWarning", potsWarning);
        return bindings;
    }

    /// <summary>
    /// Two toggle buttons, Left and Right, in a group that preselects Left.
    /// </summary>
    public static ToggleGroup BuildToggleGroup(GameObject root)
    {
        ToggleGroup toggleGroup = Add<ToggleGroup>(root, "ToggleGroup");
        List<ToggleButton> buttons = new List<ToggleButton>();
        foreach (string name in new[] { "Left", "Right" })
        {
            ToggleButton button = Add<ToggleButton>(toggleGroup.gameObject, name);
            Set(button, "_text", Add<Text>(button.gameObject, "Label"));
            Set(button, "_background", button.gameObject.AddComponent<Image>());
            buttons.Add(button);
        }
        Set(toggleGroup, "_buttons", buttons);
        // Left, the first one built, is the preselected button.
        Set(toggleGroup, "_preselectedButton", buttons[0]);
        return toggleGroup;
    }
}
