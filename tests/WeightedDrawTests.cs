/*
 * Runs the Test behaviour under a Host. It draws a million weighted samples and logs each
 * outcome's share, and the test then checks its text helpers.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Xunit;
using static SceneFile;

public class WeightedDrawTests
{
    [Fact]
    public void MillionDrawsAreLoggedNearTheirWeightsAndTextIsDisplayed()
    {
        using Host host = new Host();
        Test test = Add<Test>(host.Root, "Test");
        test.Text = Add<Text>(host.Root, "Text");
        host.Run();

        // The shares are parsed with the invariant culture so the decimal point reads the same in
        // any locale.
        double[] shares = Regex.Matches(host.Log, @"(\d) drawned ([\d.]+)%").Select(match => double.Parse(match.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(4, shares.Length);
        // Each logged share must be within half a point of its weight.
        Assert.All(shares.Zip(new[] { 10.0, 25, 30, 35 }), share => Assert.InRange(share.First, share.Second - 0.5, share.Second + 0.5));

        test.DisplayText("ready");
        Assert.Equal("ready", test.Text.text);
        test.DisplayTextAndFloat(2.5f);
        // The new text is a comma and a space before the number, and the earlier text is not kept.
        Assert.Equal(", 2.5", test.Text.text);
    }
}
