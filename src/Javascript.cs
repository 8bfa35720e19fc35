using UnityEngine;

/// <summary>
/// Replies to the page that called into the game.
/// </summary>
public static class Javascript
{
    /// <summary>
    /// Hands value to the page's function named functionName.
    /// </summary>
    public static void Return(string functionName, object value)
    {
        Application.ExternalCall(functionName, value);
    }
}
