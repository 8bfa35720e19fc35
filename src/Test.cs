/*
 * Tests a weighted random drawer by drawing a million times from four int choices and logging each
 * value's share as a percentage. The other methods write to an optional UI text and do nothing
 * when none is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{

    public Text Text;

    private void Start()
    {
        List<RandomChoice<int>> choices = new()
        {
            new RandomChoice<int>(0, 10),
            new RandomChoice<int>(1, 25),
            new RandomChoice<int>(2, 30),
            new RandomChoice<int>(3, 35)
        };

        RandomDrawer<int> drawer = new(choices);

        // Every possible draw is seeded at zero because incrementing a missing dictionary key
        // would throw.
        Dictionary<int, int> result = new()
        {
            { 0, 0 },
            { 1, 0 },
            { 2, 0 },
            { 3, 0 }
        };

        for (int k = 0; k < 1000000; ++k)
        {
            result[drawer.Draw()]++;
        }

        foreach (KeyValuePair<int, int> pair in result)
        {
            Debug.Log(pair.Key + " drawned " + (pair.Value / 1000000.0f) * 100 + "%");
        }
    }

    private void Update()
    {
    }

    public void DisplayText(string text)
    {
        if (Text == null)
        {
            return;
        }
        Text.text = text;
    }

    public void DisplayTextAndFloat(float val)
    {
        if (Text == null)
        {
            return;
        }
        Text.text = ", " + val;
    }
}
