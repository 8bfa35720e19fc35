/// <summary>
/// Which hand a result counts.
/// </summary>
public enum HitMethod
{
    AnyHand,
    LeftHand,
    RightHand
}
