using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the program in a fresh folder, driven by the start's own commands.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "pharmacy-test-" + Guid.NewGuid().ToString("N"));
    public readonly List<Exception> Errors = new List<Exception>();
    public Player Player { get; private set; }

    /// <summary>prepare runs after the folders exist and before the first scene: the test's own starting state.</summary>
    public Session(Action prepare = null) => Restart(prepare);

    /// <summary>Ends this run and starts the program again on the same folder.</summary>
    public void Restart(Action prepare = null)
    {
        Player = new Player(Dir);
        Engine.ExceptionHandler = Errors.Add;
        prepare?.Invoke();
        Player.Start();
    }

    /// <summary>A device whose trial began today under that name, with that view stored.</summary>
    public static Action RegisteredDevice(string deviceName, string view) => () =>
    {
        PlayerPrefs.SetInt("IntitialVal", 1);
        PlayerPrefs.SetString("Trial", "Active");
        PlayerPrefs.SetString("TrialDate", DateTime.Now.ToString());
        PlayerPrefs.SetString("DeviceName", "Added");
        PlayerPrefs.SetString("DeviceNameActivation", deviceName);
        PlayerPrefs.SetString("View", view);
    };

    /// <summary>The login button: scene 1, the main scene.</summary>
    public Session Login()
    {
        Do("click login.loginBut");
        return this;
    }

    public string Data => Application.dataPath;
    public string Log => File.ReadAllText(Path.Combine(Persistent, "Player.log"));
    public string Persistent => Application.persistentDataPath;

    public string Do(string command) => Player.Execute(command);

    public string[] Rows(string target) =>
        (Do("rows " + target) ?? "").Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    public void Dispose()
    {
        Engine.ExceptionHandler = null;
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
