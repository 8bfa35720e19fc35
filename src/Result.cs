/// <summary>
/// Hits, misses and errors of a session.
/// </summary>
public struct Result
{
    public int HitNumber;
    public int MissedNumber;
    public int ErrorNumber;
}
