using System.Linq;
using UnityEngine;

/// <summary>
/// Thin forwarding layer from menu controls to the table; each setter converts units where the menu
/// and table differ.
/// </summary>
public class TableSetter : MonoBehaviour
{
    [SerializeField] private TableBehaviour _table;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Sets the angle of the table. Value must be in Radian.
    /// </summary>
    public void SetTableAngle(float value)
    {
        _table.Angle = value;
    }
    
    /// <summary>
    /// Sets the distance from the table. Value must be in meters.
    /// </summary>
    public void SetDistanceFromTheTable(float value)
    {
        // The distance from the player is stored as the table's minimum radius.
        _table.RadiusMin = value;
    }

    /// <summary>
    /// Sets the depth of the table setter. Value must be in centimeters.
    /// </summary>
    public void SetTableDepth(float value)
    {
        _table.Depth = value;
    }

    public void SetTableHeight(float value)
    {
        _table.Height = value;
    }

    /// <summary>
    /// Sets the separated hands mode. Value must be a boolean.
    /// </summary>
    public void SetSeparatedHands(bool value)
    {
        _table.SeparatedHands = value;
    }

    /// <summary>
    /// Sets the left hand offset. Value must be in percentage.
    /// </summary>
    public void SetOffsetLeftHand(float value)
    {
        // The menu works in percent while the table takes a fraction, so 75 becomes 0.75.
        _table.LeftSpawnAnglePercentage = value / 100;
    }

    /// <summary>
    /// Sets the right hand offset. Value must be in percentage.
    /// </summary>
    public void SetOffsetRightHand(float value)
    {
        // Same percent-to-fraction conversion as the left hand: 100 becomes 1.
        _table.RightSpawnAnglePercentage = value / 100;
    }

    /// <summary>
    /// Sets the number of lines for the table setter. Value must be an integer.
    /// </summary>
    public void SetLinesNumber(int value)
    {
        _table.SpawnerLines = value;
    }

    /// <summary>
    /// Sets the number of pots per line for the table setter. Values must be an integer.
    /// </summary>
    /// <param name="line1">Pots on line 1.</param>
    /// <param name="line2">Pots on line 2.</param>
    /// <param name="line3">Pots on line 3.</param>
    public void SetPotNumberPerLine(int line1, int line2, int line3)
    {
        // The whole array is replaced in one assignment so the table sees all three counts
        // together, and the reply sent back is true only when every line can hold its requested
        // pots.
        _table.PotsPerLine = new[] { line1, line2, line3 };

        Javascript.Return("SetPotNumberPerLine", _table.SpawnerNumberRespect.All(respect => respect));
    }

    /// <summary>
    /// Sets the number of pots per line for the line 1 of the table setter. Value must be an integer.
    /// </summary>
    /// <param name="value">Pots on line 1.</param>
    public void SetPotNumberForLine1(int value)
    {
        SetPotNumberForLine(0, value);
    }

    /// <summary>
    /// Sets the number of pots per line for the line 2 of the table setter. Value must be an integer.
    /// </summary>
    /// <param name="value">Pots on line 2.</param>
    public void SetPotNumberForLine2(int value)
    {
        SetPotNumberForLine(1, value);
    }
    
    /// <summary>
    /// Sets the number of pots per line for the line 3 of the table setter. Value must be an integer.
    /// </summary>
    /// <param name="value">Pots on line 3.</param>
    public void SetPotNumberForLine3(int value)
    {
        SetPotNumberForLine(2, value);
    }

    /// <summary>
    /// Sets the number of pots per line to the specified line of the table setter. Value must be an integer.
    /// Returns true if the number of pots is coherent, false if otherwise.
    /// </summary>
    /// <param name="lineIndex">Index of the line to modify.</param>
    /// <param name="value">Pots on the line.</param>
    public bool SetPotNumberForLine(int lineIndex, int value)
    {
        // The array is read, edited and assigned back so that the PotsPerLine setter runs again;
        // editing the returned array in place alone would skip that setter.
        var potsPerLine = _table.PotsPerLine;
        potsPerLine[lineIndex] = value;
        _table.PotsPerLine = potsPerLine;

        // The result is both sent back through Javascript and returned, so callers inside Unity
        // can act on it without the Javascript bridge.
        Javascript.Return("SetPotNumberForLine", _table.SpawnerNumberRespect[lineIndex]);
        return _table.SpawnerNumberRespect[lineIndex];
    }
}
