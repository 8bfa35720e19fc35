using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and the console for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine in tests: a new scene under an inactive root, frames, and the log.
/// </summary>
public sealed class Host : IDisposable
{
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;

    public Host()
    {
        Engine.Unload();
        Root = new GameObject("Scene");
        Root.SetActive(false);
        Console.SetOut(_log);
    }

    public GameObject Root { get; }

    public string Log => _log.ToString();

    /// <summary>
    /// Activates the root, then runs count frames of deltaTime seconds.
    /// </summary>
    public void Run(int count = 1, float deltaTime = 1 / 60f)
    {
        Root.SetActive(true);
        for (int frame = 0; frame < count; frame++)
        {
            Engine.Frame(deltaTime);
        }
    }

    /// <summary>
    /// A private serialized field, such as an event that the scene would give a listener.
    /// </summary>
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }
}
