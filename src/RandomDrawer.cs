using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Draws values at random, each with probability weight / total weight.
/// </summary>
public class RandomDrawer<T>
{
    private readonly List<RandomChoice<T>> _choices;
    private readonly float _totalWeight;
    private readonly System.Random _random = new System.Random();

    public RandomDrawer(IEnumerable<RandomChoice<T>> choices)
    {
        _choices = choices.ToList();
        _totalWeight = _choices.Sum(choice => choice.Weight);
    }

    public T Draw()
    {
        // A weight of 0 never wins, because subtracting it cannot make draw negative for the first
        // time.
        double draw = _random.NextDouble() * _totalWeight;
        foreach (RandomChoice<T> choice in _choices)
        {
            draw -= choice.Weight;
            if (draw < 0)
            {
                return choice.Value;
            }
        }
        // Reached only when rounding leaves draw at or above 0; if no weight is positive, Last
        // throws, as it does on an empty list.
        return _choices.Last(choice => choice.Weight > 0).Value;
    }
}
