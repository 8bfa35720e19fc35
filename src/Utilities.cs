using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

/// <summary>
/// A utilities class providing useful methods to manipulate and update data.
/// </summary>
public static class Utilities
{

    /// Keep consistent between C# and Pythonic types
    public struct SplittedRanges
    {
        public float[] a;
        public float[] b;
        public float[] c;
    }

    /// <summary>
    /// Returns the distance in radian between two direction (in radian)
    /// </summary>
    /// <param name="angle1"></param>
    /// <param name="angle2"></param>
    /// <returns></returns>
    public static float GetAngleDiffRad(float angle1, float angle2)
    {
        // The shorter way round: angles 0.1 and 6.2 give about 0.18, not 6.1.
        float diff = Mathf.Abs(GetPositiveAngleRad(angle1) - GetPositiveAngleRad(angle2));
        return diff > Mathf.PI ? 2 * Mathf.PI - diff : diff;
    }

    /// <summary>
    /// Clamps an angle (in radian) to the interval [0; 2pi].
    /// </summary>
    public static float GetPositiveAngleRad(float angle)
    {
        // The C# remainder keeps the sign, so -1 rad becomes -1 and is then shifted to about 5.28.
        angle %= 2 * Mathf.PI;
        if (angle < 0)
        {
            angle += 2 * Mathf.PI;
        }
        return angle;
    }

    /// <summary>
    /// Clamps an angle (in degree) to the interval [0; 360].
    /// </summary>
    public static float GetPositiveAngle(float angle)
    {
        if (angle < 0)
        {
            // -30 gives 330; exactly -360 gives 360, the one input that reaches the upper end.
            return (angle % 360) + 360;
        }

        return angle % 360;
    }

    /// <summary>
    /// Extension of an array to fill it with the same value.
    /// </summary>
    /// <typeparam name="T">Array item type.</typeparam>
    /// <param name="value">Value.</param>
    public static void Fill<T>(this T[] array, T value)
    {
        for (int k = 0; k < array.Length; k++)
        {
            array[k] = value;
        }
    }

    /// <summary>
    /// Returns a string with a format depending on the distance that will be displayed.
    /// </summary>
    /// <param name="meters">The distance in meters.</param>
    /// <returns>A string used to display the given distance.</returns>
    public static string GetMeterString(float meters)
    {
        // Rounding to whole centimetres first: 1.999 m becomes 200 cm and prints "2m", not
        // "1.99m".
        int centimeters = Mathf.RoundToInt(meters * 100); // Avoid errors from floating point computations

        int m = centimeters / 100;
        int cs = centimeters % 100;

        if (cs != 0)
        {
            // Centimetres are padded to two digits, so 1.05 m prints "1.05m", not "1.5m".
            return m + "." + cs.ToString("00") + "m";
        }

        return m + "m";
    }

    /// <summary>
    /// Delete a part of the mesh given the boundaries of the indices and shifts the values so that the indices are still valid.
    /// </summary>
    /// <param name="vertices">The array of vertices of the mesh.</param>
    /// <param name="normals">The array of normals of the mesh.</param>
    /// <param name="uvs">The array of UVs of the mesh.</param>
    /// <param name="triangles">The array of triangles (first concatenation of triplet is all the first triangle index of the 3n vertices, second the 3n+1 vertices and so one).</param>
    /// <param name="minIdx">From which vertices we want to delete the triangles.</param>
    /// <param name="maxIdx">To which vertices we want to delete the triangles.</param>
    public static void DeleteVerticesRange(ref List<Vector3> vertices, ref List<Vector3> normals, ref List<Vector2> uvs, ref List<int> triangles, int minIdx, int maxIdx)
    {
        // Delete indices in vertices, normals and uvs
        int deleteCount = maxIdx - minIdx + 1;
        // Removing the same range from all three lists keeps vertices, normals and UVs aligned by
        // index.
        vertices.RemoveRange(minIdx, deleteCount);
        normals.RemoveRange(minIdx, deleteCount);
        uvs.RemoveRange(minIdx, deleteCount);

        // Delete indices in triangles
        List<int> truncTriangles = new List<int>();
        for (int k = 0; k < triangles.Count; k += 3)
        {
            bool delete = false;

            List<int> truncTriplet = new List<int>();
            for (int t = k; t < k + 3; t++)
            {
                int vertIndex = triangles[t];

                // Any triangle that uses a removed vertex is dropped whole.
                if (minIdx <= vertIndex && vertIndex <= maxIdx)
                {
                    // Triplet that we will delete
                    delete = true;
                    break;
                }
                // Kept indices above the range shift down by the removed count: removing 10..14
                // turns 20 into 15.
                if (vertIndex > maxIdx)
                {
                    truncTriplet.Add(vertIndex - deleteCount);
                }
                else
                {
                    truncTriplet.Add(vertIndex);
                }
            }

            if (!delete)
            {
                truncTriangles.AddRange(truncTriplet);
            }
        }

        triangles = truncTriangles;
    }

    /// <summary>
    /// Returns a string with a specific format, given the elapsed seconds in parameters.
    /// </summary>
    public static string GetTimeString(float seconds)
    {
        string output = "";

        float s = seconds;

        int hours = (int)s / 3600;
        bool hassHours = hours > 0;

        if (hours > 0)
        {
            // Example: 3725 s gives "1h02m05s"; 65 s gives "01m05s"; 0 s gives "0s".
            output += string.Format("{0:D}h", hours);
        }

        s -= hours * 3600;

        int minutes = (int)s / 60;
        bool hassMinutes = hassHours || minutes > 0;

        if (hassMinutes)
        {
            output += string.Format("{0:D2}m", minutes);
        }

        s -= minutes * 60;

        int sec = (int)s;
        // Once minutes are shown, seconds are always shown with two digits, even when zero.
        if (hassMinutes || sec > 0)
        {
            output += string.Format("{0:D2}s", sec);
        }
        else
        {
            output += "0s";
        }

        return output;
    }

    /// <summary>
    /// Returns a string with a xx:xx:xx specific format, given the elapsed seconds in parameters.
    /// </summary>
    public static string GetTimeString2(float seconds)
    {
        string output = "";

        float s = seconds;

        int hours = (int)s / 3600;

        // Hours are not padded and always present: 65 s gives "0:01:05".
        output += string.Format("{0:D}:", hours);

        s -= hours * 3600;

        int minutes = (int)s / 60;

        output += string.Format("{0:D2}:", minutes);

        s -= minutes * 60;

        int sec = (int)s;

        output += string.Format("{0:D2}", sec);

        return output;
    }

    /// <summary>
    /// Maps a value in [a, b] to a value in [c, d] (line to line).
    /// </summary>
    public static float Map(float value, float a, float b, float c, float d)
    {
        // Example: Map(5, 0, 10, 100, 200) gives 150; when a equals b the result is not a number.
        return (value - a) / (b - a) * (d - c) + c;
    }

    public static void TriggerHapticPulse(SteamVR_Action_Vibration hapticAction, SteamVR_Input_Sources handType, ushort microSecondsDuration)
    {
        // Microseconds to seconds: 500 gives 0.0005 s, and the frequency of 1/duration gives 2000
        // Hz, one cycle per pulse. A duration of zero gives an infinite frequency.
        float duration = microSecondsDuration / 1000000.0f;

        hapticAction.Execute(0f, duration, 1.0f / duration, 1f, handType);
    }

    public static void TriggerHapticPulse(SteamVR_Action_Vibration hapticAction, SteamVR_Input_Sources handType, float duration, float frequency, float amplitude)
    {
        hapticAction.Execute(0f, duration, frequency, amplitude, handType);
    }

}
