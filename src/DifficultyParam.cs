/// <summary>
/// The settings that a difficulty preset gives.
/// </summary>
public class DifficultyParam
{
    public float DisappearTime;
    public int TrapChance;
    public int Angle;
    public int LinesNumber;
    public int[] PotsPerLine;
    public bool SeparatedHandsMode;
    public float[] HandsOffsets;
}
