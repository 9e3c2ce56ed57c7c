using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's own start on a fresh data folder, plays typed commands
/// and reads what the stand-ins print. The game's statics live for the whole run, so each start
/// sets them as a new run of the program finds them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>The game's statics as the program finds them when it starts.</summary>
    static Dictionary<FieldInfo, object> initialStatics;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataFolder);
        RewardedVideo.SetReady(false);
        Console.SetOut(printed);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dataFolder, true);
    }

    /// <summary>Quits (saving PlayerPrefs) and starts the program again.</summary>
    protected void Restart(string bundleAddress = "file:///no/bundle")
    {
        PlayerPrefs.Save();
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            Type[] types = typeof(SpriteGenerator).Assembly.GetTypes();
            foreach (Type type in types)
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (Type type in types)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsInitOnly && !field.IsLiteral)
                        initialStatics[field] = field.GetValue(null);
        }
        foreach (var initial in initialStatics)
            initial.Key.SetValue(null, initial.Value);
        Program.Start(bundleAddress);
    }

    /// <summary>Plays the commands and returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        printed.GetStringBuilder().Clear();
        foreach (string command in commands)
            Program.Run(command);
        return printed.ToString();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static DragScript[] Pieces()
    {
        Transform grid = Find("PuzzleGrid").transform;
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<DragScript>()).ToArray();
    }

    protected static int Turn(DragScript piece) => (int)Math.Round(piece.transform.eulerAngles.z) % 360;

    protected static bool Placed(DragScript piece) => !piece.GetComponent<BoxCollider2D>().enabled;

    /// <summary>Picks Nature's fourth picture and starts a new puzzle of that slider value.</summary>
    protected string StartPuzzle(float slider, bool rotation) =>
        Play(new[] { "click Nature", "click Picture3", FormattableString.Invariant($"slide {slider}") }
            .Concat(rotation ? new[] { "click Rotation" } : new string[0]).Append("click NewPuzzle").ToArray());

    /// <summary>Taps the piece upright if it is turned, then drags it onto its solved place.</summary>
    protected string Place(int index)
    {
        DragScript piece = Pieces()[index];
        string sounds = "";
        while (Turn(piece) != 0)
            sounds += Play("tap " + index);
        return sounds + Play(FormattableString.Invariant($"drag {index} {piece.targetPos.x} {piece.targetPos.y}"));
    }
}
