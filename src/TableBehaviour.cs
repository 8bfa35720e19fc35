using System.Linq;
using UnityEngine;

/// <summary>
/// The table the pots stand on: its shape and how many pots each line holds.
/// </summary>
public class TableBehaviour : MonoBehaviour
{
    /// <summary>
    /// Width of one pot, and the spacing between two lines (see Variables.ComputeMinDepth).
    /// </summary>
    private const float PotSize = 0.16f;

    /// <summary>
    /// Angle of the table, in radians.
    /// </summary>
    public float Angle { get; set; }

    /// <summary>
    /// Distance from the player to the first line, in meters.
    /// </summary>
    public float RadiusMin { get; set; }

    public float Depth { get; set; }

    public float Height { get; set; }

    /// <summary>
    /// Each hand has its own set of pots on every line.
    /// </summary>
    public bool SeparatedHands { get; set; }

    /// <summary>
    /// Left hand offset, as a fraction.
    /// </summary>
    public float LeftSpawnAnglePercentage { get; set; }

    /// <summary>
    /// Right hand offset, as a fraction.
    /// </summary>
    public float RightSpawnAnglePercentage { get; set; }

    public int SpawnerLines { get; set; }

    /// <summary>
    /// Pots on each of the three lines.
    /// </summary>
    public int[] PotsPerLine { get; set; } = new int[3];

    /// <summary>
    /// For each line, whether its pots fit on its arc. A line that is not used is respected.
    /// </summary>
    public bool[] SpawnerNumberRespect
    {
        get
        {
            return PotsPerLine.Select((pots, line) => line >= SpawnerLines
                || pots * (SeparatedHands ? 2 : 1) * PotSize <= (RadiusMin + line * PotSize) * Angle).ToArray();
        }
    }
}
