/*
 * Runs the timer built by Program.BuildTimer with one-second frames. It checks the remaining,
 * elapsed and session texts, the fill and colour of the timer image, and the end event. TotalTime
 * is set after the first frame and before Launch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static SceneFile;

public class TimerTests
{
    [Fact]
    public void RunsDownWithItsTextFillAndColourAndPausesStopsAndRelaunches()
    {
        using Host host = new Host();
        Timer timer = Program.BuildTimer(host.Root);
        Text remaining = Find<Text>(timer, "RemainingTime");
        Image image = Find<Image>(timer, "TimerImage");
        host.Run();
        timer.TotalTime = 60;

        timer.Launch();
        host.Run(15, 1);
        // Worked colours: 75% left gives (0.5, 1, 0), 25% left gives (1, 0.5, 0), and zero gives
        // red.
        Assert.Equal(("45s", 0.75f, new Color(0.5f, 1, 0)), (remaining.text, image.fillAmount, image.color));
        timer.Pause();
        host.Run(5, 1);
        // Paused frames change nothing: the text still reads 45s after 5 more frames.
        Assert.Equal("45s", remaining.text);
        timer.Launch();
        host.Run(30, 1);
        Assert.Equal(("15s", new Color(1, 0.5f, 0)), (remaining.text, image.color));
        // Elapsed and session time count only the 45 running seconds, not the 5 paused ones.
        Assert.Equal(("45s", "0:00:45"), (Find<Text>(timer, "ElapsedTime").text, Find<Text>(timer, "SessionTime").text));

        timer.Stop();
        // Stop shows the full 60 s again, written as 01m00s, and Relaunch then counts down from
        // there.
        Assert.Equal("01m00s", remaining.text);
        timer.Relaunch();
        host.Run(1, 1);
        Assert.Equal("59s", remaining.text);
    }

    [Fact]
    public void EndEventFiresOnceAtZero()
    {
        using Host host = new Host();
        Timer timer = Program.BuildTimer(host.Root);
        int ends = 0;
        Host.Field<UnityEvent>(timer, "_onTimerEnd").AddListener(() => ends++);
        host.Run();
        timer.TotalTime = 2;

        timer.Launch();
        host.Run(5, 1);
        // Five seconds run on a 2 s timer, yet the end event fires once and the display stays at
        // 0s.
        Assert.Equal(1, ends);
        Assert.Equal(("0s", Color.red), (Find<Text>(timer, "RemainingTime").text, Find<Image>(timer, "TimerImage").color));
    }

    [Fact]
    public void InfiniteModeShowsElapsedTimeOnly()
    {
        using Host host = new Host();
        Timer timer = Program.BuildTimer(host.Root);
        host.Run();

        timer.InfiniteTime = true;
        timer.Launch();
        // 3725 s is 1 h 2 min 5 s. Only the elapsed text stays active, and the hidden remaining
        // text still reads 10m00s.
        host.Run(3725, 1);
        Assert.Equal(new[] { false, false, true }, new[] { "RemainingTime", "TimerImage", "ElapsedTime" }.Select(name => Find<Component>(timer, name).gameObject.activeSelf));
        Assert.Equal(("10m00s", "1h02m05s", "1:02:05"), (Find<Text>(timer, "RemainingTime").text, Find<Text>(timer, "ElapsedTime").text, Find<Text>(timer, "SessionTime").text));
    }
}
