// What every test starts from: the game booted as the host boots it, on a fresh data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Directory.CreateDirectory(dataPath);
        Console.SetOut(output);
    }

    // The game's static fields as a new process has them, restored before each start.
    static readonly List<KeyValuePair<FieldInfo, object>> freshStatics = new List<KeyValuePair<FieldInfo, object>>();

    static Play()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    freshStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                }
            }
        }
    }

    // Boots the game as the host does, as a new process; lite starts the lite build; model and
    // screen pick another device.
    protected void Start(bool lite = false, string model = "Android Phone", int width = 800, int height = 480)
    {
        foreach (KeyValuePair<FieldInfo, object> fresh in freshStatics)
        {
            fresh.Key.SetValue(null, fresh.Value);
        }
        Device.Start(lite, dataPath, 7, model, width, height);
    }

    // Runs host commands, one a line, failing on a command the device refuses.
    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            string error = Device.Run(command);
            Assert.True(error == null, command + ": " + error);
        }
    }

    // What the device printed since the last call.
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        try
        {
            Directory.Delete(dataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
