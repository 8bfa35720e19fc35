/// <summary>
/// A value and its weight in a RandomDrawer.
/// </summary>
public class RandomChoice<T>
{
    public RandomChoice(T value, float weight)
    {
        Value = value;
        Weight = weight;
    }

    public T Value { get; }

    public float Weight { get; }
}
