/*
 * Checks the static session settings in Variables and the VariablesUpdater that writes results and
 * reaction time into them. Every fact that changes shared static state sets it back before it
 * ends, so later tests still see the defaults. The timer facts set Variables first, build a timer
 * under a Host, run it, and then read its text objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneFile;

public class VariablesTests
{
    [Fact]
    public void SessionSettingsGiveObjectsScoreAndMinimumDepth()
    {
        Assert.Equal(Difficulty.Custom, Variables.Difficulty);
        Assert.Equal(new[] { 2, 3, 4 }, Variables.DifficultyBaseValues[Difficulty.Sporty].PotsPerLine);
        Assert.Equal(2, Variables.SimultaneousObjects);
        Assert.Equal(0.32f, Variables.ComputeMinDepth(3), 5);

        // Before any result is stored, the score is NaN rather than zero.
        Assert.Equal(float.NaN, Variables.GetPractitionerScore(HitMethod.RightHand));
        Variables.Results[HitMethod.RightHand] = new Result { HitNumber = 6, MissedNumber = 2, ErrorNumber = 2 };
        // 0.6 matches 6 hits over the 10 hits, misses and errors together.
        Assert.Equal(0.6f, Variables.GetPractitionerScore(HitMethod.RightHand), 5);
        // The empty result is put back so other tests start from no score.
        Variables.Results[HitMethod.RightHand] = new Result();
    }

    [Theory]
    [InlineData(5, 2)]
    [InlineData(0, 1)]
    public void SimultaneousObjectsRoundHalvesToEvenAndKeepOne(int pots, int objects)
    {
        (int[] potsPerLine, int lines) = (Variables.PotsPerLine, Variables.LinesNumber);
        Variables.PotsPerLine = new[] { pots, 9, 9 };
        Variables.LinesNumber = 1;

        // With one line, only the first entry counts: 5 pots gives 2.5, which rounds to the even
        // 2, and 0 pots still keeps one object.
        Assert.Equal(objects, Variables.SimultaneousObjects);
        (Variables.PotsPerLine, Variables.LinesNumber) = (potsPerLine, lines);
    }

    [Fact]
    public void ResultsAndReactionTimeRaiseAnEventOnEachRealChange()
    {
        using Host host = new Host();
        // TotalTime must be set before the timer is built and run, and 90 s then shows as 01m30s.
        Variables.TotalTime = 90;
        Timer timer = Program.BuildTimer(host.Root);
        host.Run();
        Variables.TotalTime = 600;
        Assert.Equal("01m30s", Find<Text>(timer, "RemainingTime").text);

        VariablesUpdater updater = VariablesUpdater.Instance;
        List<float> changes = new List<float>();
        updater.GetEvents(HitMethod.LeftHand).HitNumberChanged.AddListener(value => changes.Add(value));
        Host.Field<UnityEventFloat>(updater, "OnReactionTimeChanged").AddListener(changes.Add);
        updater.HitNumberLeft = 3;
        // Assigning the same value again raises no event, so each property adds only one entry to
        // changes.
        updater.HitNumberLeft = 3;
        updater.ReactionTime = 0.4f;
        updater.ReactionTime = 0.4f;

        Assert.Equal(new[] { 3, 0.4f }, changes);
        Assert.Equal((3, 0.4f), (Variables.Results[HitMethod.LeftHand].HitNumber, Variables.ReactionTime));
        // Hand values outside the registered ones have no entry in the events table.
        Assert.Throws<KeyNotFoundException>(() => updater.GetEvents((HitMethod)3));
        updater.HitNumberLeft = 0;
        updater.ReactionTime = 0;
    }

    [Fact]
    public void WithoutATimeLimitTheTimerWakesInInfiniteMode()
    {
        using Host host = new Host();
        // The flag is read while the host runs, so it is restored only after Run.
        Variables.TimeLimit = false;
        Timer timer = Program.BuildTimer(host.Root);
        host.Run();
        Variables.TimeLimit = true;

        Assert.True(timer.InfiniteTime);
        Assert.True(Find<Text>(timer, "ElapsedTime").gameObject.activeSelf);
    }
}
