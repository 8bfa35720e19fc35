using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Variables wrapper, used in the editor
/// </summary>
public static class Variables
{
    /// <summary>
    /// Basic difficulty parameter combination.
    /// </summary>
    public static readonly Dictionary<Difficulty, DifficultyParam> DifficultyBaseValues = new()
    {
        [Difficulty.Peaceful] = new DifficultyParam
        {
            DisappearTime = 5,
            TrapChance = 0,
            Angle = 100,
            LinesNumber = 1,
            PotsPerLine = new[] { 3, 0, 0 },
            SeparatedHandsMode = false,
            HandsOffsets = new[] { 50.0f, 50.0f }
        },

        [Difficulty.Light] = new DifficultyParam
        {
            DisappearTime = 4,
            TrapChance = 5,
            Angle = 120,
            LinesNumber = 2,
            PotsPerLine = new[] { 3, 2, 0 },
            SeparatedHandsMode = false,
            HandsOffsets = new[] { 50.0f, 50.0f }
        },

        [Difficulty.Active] = new DifficultyParam
        {
            DisappearTime = 3,
            TrapChance = 10,
            Angle = 140,
            LinesNumber = 2,
            PotsPerLine = new[] { 2, 4, 0 },
            SeparatedHandsMode = true,
            HandsOffsets = new[] { 50.0f, 50.0f }
        },

        [Difficulty.VeryActive] = new DifficultyParam
        {
            DisappearTime = 2,
            TrapChance = 15,
            Angle = 140,
            LinesNumber = 2,
            PotsPerLine = new[] { 3, 5, 0 },
            SeparatedHandsMode = true,
            HandsOffsets = new[] { 75.0f, 75.0f }
        },

        [Difficulty.Sporty] = new DifficultyParam
        {
            DisappearTime = 1.8f,
            TrapChance = 20,
            Angle = 140,
            LinesNumber = 3,
            PotsPerLine = new[] { 2, 3, 4 },
            SeparatedHandsMode = true,
            HandsOffsets = new[] { 100.0f, 100.0f }
        }
    };

    /// <summary>
    /// Current depth of the table.
    /// </summary>
    public static float Depth;

    /// <summary>
    /// Current height of the table.
    /// </summary>
    public static float Height;

    /// <summary>
    /// Current appear frequency.
    /// </summary>
    public static float AppearFrequency;

    /// <summary>
    /// Current trap chance
    /// </summary>
    public static int TrapChance;

    /// <summary>
    /// Current angle of the table.
    /// </summary>
    public static int TableAngle;

    /// <summary>
    /// Current number of objects that can be on the table in the same time.
    /// </summary>
    public static int SimultaneousObjects => Mathf.Max(1, Mathf.RoundToInt(PotsPerLine.Take(LinesNumber).Sum() * SimultaneousObjectsPercentage));

    /// <summary>
    /// The depth of the table, where the table is reset.
    /// </summary>
    public static float DepthOnReset { get => _DepthOnReset; }

    /// <summary>
    /// Score is hits over all attempts: 6 hits, 2 misses and 2 errors give 0.6. With no attempts it
    /// is NaN, which the caller must handle.
    /// </summary>
    public static float GetPractitionerScore(HitMethod hitMethod)
    {
        Result result = Results[hitMethod];

        int total = result.HitNumber + result.MissedNumber + result.ErrorNumber;
        if(total == 0)
        {
            return float.NaN;
        }

        return result.HitNumber / (float) total;
    }

    /// <summary>
    /// Computes the minimum possible depth of the table depending on the number of lines used.
    /// </summary>
    public static float ComputeMinDepth(int spawnLines)
    {
        // Each extra line needs 0.16 m: one line allows depth 0, three lines need 0.32 m.
        return (spawnLines - 1) * 0.16f;
    }

    /// <summary>
    /// Current difficulty. Default is custom.
    /// </summary>
    public static Difficulty Difficulty;

    /// <summary>
    /// Current results.
    /// </summary>
    public static Dictionary<HitMethod, Result> Results = new() {
        { HitMethod.AnyHand, new Result() },
        { HitMethod.LeftHand, new Result() },
        { HitMethod.RightHand, new Result() }
    };

    /// <summary>
    /// Current reaction time.
    /// </summary>
    public static float ReactionTime = 0;

    /// <summary>
    /// Do the session must be user or time limited ?
    /// </summary>
    public static bool TimeLimit = true;

    /// <summary>
    /// Total time of training.
    /// </summary>
    public static float TotalTime = 60 * 10;

    /// <summary>
    /// Did the user toggle advanced settings ?
    /// </summary>
    public static bool AdvancedSettingsToggled = false;

    /// <summary>
    /// Did we set variables by hand or did we use the main-menu/home interface ?
    /// </summary>
    public static bool SetByMenu = false;

    /// <summary>
    /// The minimum distance of the table from the player.
    /// </summary>
    public static float RadiusMin = 0.35f;

    /// <summary>
    /// The percentage of the real number of simultaneous objects displayed after applying the difficulty.
    /// </summary>
    public static float SimultaneousObjectsPercentage = 0.5f;

    /// <summary>
    /// The time elapsed before an object puts down.
    /// </summary>
    public static float DisappearTime = 1;

    /// <summary>
    /// Is haptic feedback (vibrations) enabled ?
    /// </summary>
    public static bool Vibrations = true;

    /// <summary>
    /// Allows to launch the exercising on the left with an offset.
    /// </summary>
    public static float LeftHandOffset = 90f;

    /// <summary>
    /// Allows to launch the exercising on the right with an offset.
    /// </summary>
    public static float RightHandOffset = 90f;

    /// <summary>
    /// Allows to have a separated line for each hand on a same grid.
    /// </summary>
    public static bool SeparatedHands = true;

    /// <summary>
    /// Allows to have more than one line and then increase the depth of the pots area.
    /// </summary>
    public static int LinesNumber = 2;

    /// <summary>
    /// The number of pots contained on each line for each line and for each hand (if the separated hands parameter is activated), if the current number of lines allows to use them.
    /// </summary>
    public static int[] PotsPerLine = new int[] { 3, 1, 1 };

    /// <summary>
    /// The length of the left mallet.
    /// </summary>
    public static float MalletStickLength = 1f;

    /// <summary>
    /// The tilt of the left mallet.
    /// </summary>
    public static float MalletTilt = 0f;

    /// <summary>
    /// The rotation of the left mallet.
    /// </summary>
    public static float MalletRotation = 0f;

    /// <summary>
    /// Depth the table returns to on reset.
    /// </summary>
    private static float _DepthOnReset = 0.2f;
}
