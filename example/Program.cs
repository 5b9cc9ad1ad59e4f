using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. Loads the Menu, then reads standard input, one line a step: how
/// many frames (default 1), the keys (KeyCode names) and axes (Name=value) held in them, and last,
/// optionally, click:ObjectName to click a button first. After each line it prints what the screen
/// shows. It ends at the end of input or when the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Host.Start("Menu");
        Console.WriteLine(Screen());
        string line;
        while (!Host.Quitted && (line = Console.ReadLine()) != null)
        {
            int frames = 1;
            var axes = new Dictionary<string, float>();
            var keys = new List<KeyCode>();
            int click = line.IndexOf("click:", StringComparison.Ordinal);
            foreach (var word in (click < 0 ? line : line.Substring(0, click)).Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var axis = word.Split('=');
                if (int.TryParse(word, out var count)) frames = count;
                else if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) axes[axis[0]] = value;
                else if (Enum.TryParse(word, true, out KeyCode key)) keys.Add(key);
                else Console.WriteLine("unknown input: " + word);
            }
            if (click >= 0) Click(line.Substring(click + 6).Trim());
            Host.Hold(axes, keys.ToArray());
            Host.Frames(frames);
            Console.WriteLine(Screen());
        }
    }

    static void Click(string name)
    {
        var button = Host.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("no button: " + name);
        else button.onClick.Invoke();
    }

    /// <summary>One line of what the screen shows.</summary>
    public static string Screen()
    {
        string Player(string name, Component player, FloatVariable health) =>
            player == null ? $" {name}=-" : $" {name}=({player.transform.position.x:F2}, {player.transform.position.y:F2}) hp={health.Value:0.#}";
        var camera = Object.FindObjectOfType<Camera>();
        var music = Object.FindObjectOfType<AudioSource>();
        var enemies = Object.FindObjectsOfType<EnemyAI>();
        var aries = Object.FindObjectOfType<Aries>();
        return SceneManager.GetActiveScene().name + " timeScale=" + Time.timeScale
            + Player("legs", Object.FindObjectOfType<LegsController>(), Scenes.LegsHealth)
            + Player("body", Object.FindObjectOfType<BodyController>(), Scenes.BodyHealth)
            + (camera == null ? "" : $" camera.x={camera.transform.position.x:F2}")
            + (SceneManager.GetActiveScene().name == "Level" ? $" score={Scenes.Score.Value}" : "")
            + $" enemies={enemies.Length}" + string.Concat(enemies.Select(e => $"({e.GetComponent<Animator>().stateName} x={e.transform.position.x:F2})"))
            + (aries == null ? "" : $" aries.x={aries.transform.position.x:F2}")
            + $" bullets={Object.FindObjectsOfType<BulletBehaviour>().Length}"
            + (music != null && music.isPlaying ? " music=on" : " music=off");
    }
}
