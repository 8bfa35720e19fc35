/*
 * Checks the static Utilities helpers: angle wrapping and shortest angle differences, linear
 * mapping, array filling, distance and duration strings, removal of a vertex range from a mesh, a
 * SteamVR haptic pulse, and reading a pose from a matrix. The helpers are called directly, and
 * only the haptic fact needs a Host, whose Log records the pulse that was sent.
 */
using System.Collections.Generic;
using LIV.SDK.Unity;
using UnityEngine;
using Valve.VR;
using Xunit;

public class UtilitiesTests
{
    [Fact]
    public void AnglesWrapAndDifferTheShortWay()
    {
        Assert.Equal(2 * Mathf.PI - 1, Utilities.GetPositiveAngleRad(-1), 5);
        // 0.1 and 6.2 rad are 6.1 apart one way but only 2π − 6.1 ≈ 0.18 the other way, and the
        // smaller gap is the one expected.
        Assert.Equal(2 * Mathf.PI - 6.1f, Utilities.GetAngleDiffRad(0.1f, 6.2f), 5);
        Assert.Equal(1.5f, Utilities.GetAngleDiffRad(2, 0.5f), 5);
        // -360 is expected to give 360 rather than 0, so the wrap keeps the upper bound of the
        // range.
        Assert.Equal(new[] { 330f, 360f, 10f }, new[] { Utilities.GetPositiveAngle(-30), Utilities.GetPositiveAngle(-360), Utilities.GetPositiveAngle(370) });
        // 5 sits halfway along 0..10, so it maps to halfway along 100..200.
        Assert.Equal(150, Utilities.Map(5, 0, 10, 100, 200));
        int[] values = new int[3];
        values.Fill(7);
        Assert.Equal(new[] { 7, 7, 7 }, values);
    }

    [Fact]
    public void MeterAndTimeStrings()
    {
        Assert.Equal(new[] { "1.05m", "2m" }, new[] { Utilities.GetMeterString(1.05f), Utilities.GetMeterString(1.999f) });
        // With no hours, minutes still print padded to two digits, and a zero duration prints as
        // seconds alone.
        Assert.Equal(new[] { "1h02m05s", "01m00s", "0s" }, new[] { Utilities.GetTimeString(3725), Utilities.GetTimeString(60), Utilities.GetTimeString(0) });
        Assert.Equal("0:01:05", Utilities.GetTimeString2(65));
    }

    [Fact]
    public void DeletingAVertexRangeDropsItsTrianglesAndShiftsTheOthers()
    {
        List<Vector3> vertices = new List<Vector3>(new Vector3[6]);
        List<Vector3> normals = new List<Vector3>(new Vector3[6]);
        List<Vector2> uvs = new List<Vector2>(new Vector2[6]);
        List<int> triangles = new List<int> { 0, 1, 5, 1, 2, 3, 0, 4, 5 };

        // The arguments 2 and 3 remove vertices 2 through 3 inclusive, which leaves 4. Triangle
        // (1,2,3) uses them and is dropped, and indices above 3 drop by 2, so (0,1,5) becomes
        // (0,1,3) and (0,4,5) becomes (0,2,3).
        Utilities.DeleteVerticesRange(ref vertices, ref normals, ref uvs, ref triangles, 2, 3);

        Assert.Equal((4, 4, 4), (vertices.Count, normals.Count, uvs.Count));
        Assert.Equal(new[] { 0, 1, 3, 0, 2, 3 }, triangles);
    }

    [Fact]
    public void HapticPulseLastsItsMicrosecondsAtOneCycle()
    {
        using Host host = new Host();
        // 500 microseconds is 0.0005 s, and one cycle over that span is 1/0.0005 = 2000 Hz, which
        // float arithmetic logs as 1999.9999.
        Utilities.TriggerHapticPulse(new SteamVR_Action_Vibration(), SteamVR_Input_Sources.LeftHand, 500);

        Assert.Contains("LeftHand: in 0 s for 0.0005 s at 1999.9999 Hz, amplitude 1", host.Log);
    }

    [Fact]
    public void PoseFromAMatrix()
    {
        // m01 = -1 and m10 = 1 turn x onto y, which is a quarter turn about z, and m03, m13 and
        // m23 hold the translation.
        Matrix4x4 quarterTurnAboutZ = new Matrix4x4 { m01 = -1, m10 = 1, m22 = 1, m33 = 1, m03 = 1, m13 = 2, m23 = 3 };

        Quaternion rotation = quarterTurnAboutZ.GetRotation();
        // A 90° turn about z gives the quaternion (0, 0, sin 45°, cos 45°), about 0.70711 for both
        // of the last two parts.
        Assert.Equal((0, 0, 0.70711f, 0.70711f), (rotation.x, rotation.y, (float)System.Math.Round(rotation.z, 5), (float)System.Math.Round(rotation.w, 5)));
        Assert.Equal(new Vector3(1, 2, 3), quarterTurnAboutZ.GetPosition());
    }
}
