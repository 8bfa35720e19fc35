/// <summary>
/// Session difficulty; Custom means the settings were set one by one.
/// </summary>
public enum Difficulty
{
    Custom,
    Peaceful,
    Light,
    Active,
    VeryActive,
    Sporty
}
