/*
 * Builds the table panel through Program.BuildTablePanel and checks that TableSetter passes menu
 * settings to TableBehaviour. The settings arrive either through direct setter calls or through
 * the panel's sliders, toggle and input fields, whose change events reach the setter.
 * SetPotNumberForLine returns whether a line's pots fit on its arc and logs that answer as an
 * ExternalCall line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneFile;

public class TableTests
{
    /// <summary>
    /// Returns the setter and hands back the table it drives, both found by name under the bindings
    /// object.
    /// </summary>
    private static TableSetter Build(Host host, out TableBehaviour table)
    {
        TableSetterTestBindings bindings = Program.BuildTablePanel(host.Root);
        table = Find<TableBehaviour>(bindings, "Table");
        return Find<TableSetter>(bindings, "TableSetter");
    }

    [Fact]
    public void MenuSettingsReachTheTableAndThePageHearsWhetherThePotsFit()
    {
        using Host host = new Host();
        TableSetter setter = Build(host, out TableBehaviour table);
        host.Run();

        setter.SetTableAngle(Mathf.PI / 2);
        setter.SetDistanceFromTheTable(0.5f);
        setter.SetTableDepth(0.3f);
        setter.SetTableHeight(0.8f);
        setter.SetSeparatedHands(false);
        // Hand offsets are percentages: 75 and 100 reach the table as 0.75 and 1.
        setter.SetOffsetLeftHand(75);
        setter.SetOffsetRightHand(100);
        setter.SetLinesNumber(2);
        // Takes one count per line; all three counts are stored even though only two lines were
        // set, and the overall fit result is logged.
        setter.SetPotNumberPerLine(4, 5, 9);

        Assert.Equal((Mathf.PI / 2, 0.5f, 0.3f, 0.8f, false, 0.75f, 1f, 2), (table.Angle, table.RadiusMin, table.Depth, table.Height, table.SeparatedHands, table.LeftSpawnAnglePercentage, table.RightSpawnAnglePercentage, table.SpawnerLines));
        Assert.Equal(new[] { 4, 5, 9 }, table.PotsPerLine);
        Assert.Contains("ExternalCall SetPotNumberPerLine(True)", host.Log);
        Assert.False(setter.SetPotNumberForLine(0, 5));
        Assert.Contains("ExternalCall SetPotNumberForLine(False)", host.Log);
    }

    /// <summary>
    /// Each row gives a line index, a pot count, whether the hands are separated and the expected
    /// fit, on a quarter-turn table at distance 0.5 with two lines set.
    /// </summary>
    [Theory]
    [InlineData(0, 3, true, false)]
    [InlineData(1, 6, false, true)]
    [InlineData(2, 20, true, true)]
    public void PotsFitOnTheirLinesArc(int line, int pots, bool separatedHands, bool fit)
    {
        using Host host = new Host();
        TableSetter setter = Build(host, out _);
        host.Run();
        setter.SetTableAngle(Mathf.PI / 2);
        setter.SetDistanceFromTheTable(0.5f);
        setter.SetSeparatedHands(separatedHands);
        setter.SetLinesNumber(2);

        Assert.Equal(fit, setter.SetPotNumberForLine(line, pots));
    }

    [Fact]
    public void PanelControlsDriveTheTableAndWarnWhileTheEditedLineDoesNotFit()
    {
        using Host host = new Host();
        TableSetterTestBindings bindings = Program.BuildTablePanel(host.Root);
        TableBehaviour table = Find<TableBehaviour>(bindings, "Table");
        GameObject warning = Find<Image>(bindings, "PotsWarning").gameObject;
        host.Run();

        Find<Slider>(bindings, "tableAngle").value = Mathf.PI / 2;
        Find<Slider>(bindings, "distanceFromTheTable").value = 0.5f;
        Find<Slider>(bindings, "offsetLeftHand").value = 50;
        // 2.7 reaches the table as 2, so the slider value is cut to an integer rather than
        // rounded, which would give 3.
        Find<Slider>(bindings, "linesNumber").value = 2.7f;
        Find<Toggle>(bindings, "separatedHands").isOn = true;
        Assert.Equal((Mathf.PI / 2, 0.5f, 0.5f, 2, true), (table.Angle, table.RadiusMin, table.LeftSpawnAnglePercentage, table.SpawnerLines, table.SeparatedHands));

        // potsLine1 edits index 0. With these settings 3 pots there do not fit, so the warning
        // shows.
        Find<InputField>(bindings, "potsLine1").text = "3";
        Assert.True(warning.activeSelf);
        // Text that does not parse sets the line to 0 pots and hides the warning.
        Find<InputField>(bindings, "potsLine1").text = "three";
        Assert.Equal(0, table.PotsPerLine[0]);
        Assert.False(warning.activeSelf);
    }
}
