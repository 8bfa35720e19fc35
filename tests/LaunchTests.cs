/*
 * Runs Example.dll as a child process through dotnet and checks its standard output. One output is
 * cached per argument string, so tests that share flags launch the program once. InOrder searches
 * for each expected line from where the previous one was found, so the log must hold them in the
 * listed order. One test instead builds the older menu in a Host scene and activates its button
 * only after the first frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The auto-start scripts read the process command line: the example is launched with flags and its log read.
/// </summary>
public class LaunchTests
{
    /// <summary>
    /// Keyed by the exact argument string. Parallelization is disabled for the assembly, so tests
    /// run one at a time over this shared dictionary.
    /// </summary>
    private static readonly Dictionary<string, string> _runs = new Dictionary<string, string>();

    private static string Run(string args)
    {
        if (!_runs.TryGetValue(args, out string output))
        {
            // Only standard output is redirected, and it is read to the end before WaitForExit, so
            // the child cannot stall on a full pipe.
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            // Empty entries are dropped, so "" launches with no arguments at all, and no single
            // argument can hold a space.
            foreach (string arg in args.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                start.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(start);
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            _runs[args] = output;
        }
        return output;
    }

    private static void InOrder(string log, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            // The search starts at the previous match's start, not its end. For lines a then b, it
            // passes when b begins at or after the index where a was found.
            at = log.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(at >= 0, "missing, or out of order: " + line + "\n" + log);
        }
    }

    [Fact]
    public void FlagsAreReadAndLogged()
    {
        // "--autostart 2000" is logged as timer 2, so the value is read as milliseconds and shown
        // in seconds. The newline keeps "2" from matching a longer number such as 20.
        InOrder(Run("--gpv3 --autostart 2000"), "[AutoStart] GPV3 : True", "[AutoStart] autoStartExercice : True", "[AutoStart] autoStartTimer : 2\n");
    }

    [Fact]
    public void OlderMenuClicksStartAfterItsFramesAndKeepsTheCover()
    {
        InOrder(Run("--gpv3 --autostart 2000"), "Skip menu required.", "[GPV3] Menu : AutoStart triggered", "[Scene] Older menu start button clicked", "Older menu cover image: shown");
    }

    [Fact]
    public void OlderMenuClicksAListButtonActivatedAfterAwakeOnce()
    {
        using Host host = new Host();
        PatientManager_AutoStart_Menu menu = SceneFile.Add<Image>(host.Root, "Cover").gameObject.AddComponent<PatientManager_AutoStart_Menu>();
        menu.debug_simulateGPv3Args = true;
        Button late = SceneFile.Add<Button>(host.Root, "LateStartButton");
        // Inactive through the first frame, so the menu must still find and click the button once
        // it becomes active later.
        late.gameObject.SetActive(false);
        menu.startButtonList.Add(late);
        int clicks = 0;
        late.onClick.AddListener(() => clicks++);
        host.Run();

        late.gameObject.SetActive(true);
        // WaitFrameCount plus 3 frames goes past the menu's wait. A count of exactly 1 shows that
        // later frames do not click again.
        host.Run(menu.WaitFrameCount + 3);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void OlderExerciseReadsSecondsWhereTheNewerReadsMilliseconds()
    {
        // With "--autostart 1" the newer menu waits 0.001 s, while the older exercise logs a timer
        // of 1, reading the same value as seconds. The older countdown canvas stays hidden with 1
        // and shows with 2000.
        string log = Run("--gpv3 --autostart 1");
        InOrder(log, "Autostart timer set to 1", "[AutoStart/Menu] Autostart triggered after 0.001s", "Autostart triggered !", "[Scene] Older exercise start button clicked", "Older exercise countdown canvas: hidden");
        InOrder(Run("--gpv3 --autostart 2000"), "Older exercise countdown canvas: shown");
    }

    [Fact]
    public void MenuAutoStartClicksStartBehindABlackScreen()
    {
        InOrder(Run("--gpv3 --autostart 2000"), "[AutoStart/Menu] Autostart triggered after 0.1s", "[Scene] Menu start button clicked", "Menu black screen: shown");
    }

    [Fact]
    public void ExerciseAutoStartCountsDownThenStartsOnce()
    {
        string log = Run("--gpv3 --autostart 2000");
        // Only the prefix of the timer text is matched, so any reading from 09m50 to 09m59 passes.
        InOrder(log, "[Screen] wait screen ", "[AutoStart/Menu] Autostart triggered after 2s", "[Scene] Exercise start button clicked", "timer 09m5", "Exercise wait screen: hidden");
        // Splitting gives one more piece than there are occurrences, so 2 pieces means the
        // exercise start button was clicked exactly once.
        Assert.Equal(2, log.Split("[Scene] Exercise start button clicked").Length);
    }

    [Fact]
    public void WithoutFlagsNothingStartsAndTheScreensAreHidden()
    {
        string log = Run("");
        // Without flags the log shows GPV3 False and timer -1, every screen is hidden, and no
        // [Scene] line means no start button was clicked.
        InOrder(log, "[AutoStart] GPV3 : False", "[AutoStart] autoStartTimer : -1", "Menu black screen: hidden", "Exercise wait screen: hidden", "Older menu cover image: hidden", "Older exercise countdown canvas: hidden");
        Assert.DoesNotContain("[Scene]", log);
    }

    [Fact]
    public void AutostartWithoutANumber()
    {
        // "--autostart" with no number leaves autoStartExercice False and the timer at -1. Even
        // so, the older exercise starts, while the newer exercise button is never clicked.
        string log = Run("--gpv3 --autostart");
        InOrder(log, "[AutoStart] autoStartExercice : False", "[AutoStart] autoStartTimer : -1", "Autostart triggered !", "[Scene] Older exercise start button clicked", "Exercise wait screen: hidden");
        Assert.DoesNotContain("[Scene] Exercise start button clicked", log);
    }
}
