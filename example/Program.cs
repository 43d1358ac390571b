/*
 * Runs the game as a console program. It seeds Unity's random numbers, registers the scene
 * builders, loads scene 0 (home) and runs one frame, so that home's scripts start before any
 * command. It then reads standard input a line at a time. Run matches the first word to a command
 * that advances frames, changes held keys or the mouse, calls a public script method or prints the
 * live objects. A line that no command accepts prints an error, and reading goes on. Frames pass
 * only when a command runs them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part. It registers the scenes, loads home and runs the commands
/// read from standard input, one a line, until input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // A fixed seed, so that the same commands play the same round.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, and a blank line gives none at all, so it is
            // skipped without an error.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Run(words))
                Console.WriteLine("error: no such command, or no such method in this scene: " + line);
        }
    }

    static bool Run(string[] words)
    {
        KeyCode key = default;
        // Enum.TryParse is case-sensitive and also accepts numbers, so "press 2" presses
        // DownArrow, the third KeyCode.
        bool isKey = words.Length == 2 && Enum.TryParse(words[1], out key);
        switch (words[0])
        {
            case "wait" when words.Length == 2 && Number(words[1], out var seconds):
                // Engine.Run turns seconds into whole 0.02-second frames, so "wait 0.3" runs 15
                // frames.
                Engine.Run(seconds);
                return true;
            case "press" when isKey:
                // Gives one frame with the key down. Hold marks the key fresh, and Step turns that
                // into GetKeyDown for this frame. Releasing afterwards makes GetKey false from the
                // next frame on.
                Input.Hold(key);
                Engine.Step();
                Input.Release(key);
                return true;
            case "hold" when isKey:
                Input.Hold(key);
                return true;
            case "release" when isKey:
                Input.Release(key);
                return true;
            case "mouse" when words.Length == 3 && Number(words[1], out var x) && Number(words[2], out var y):
                Input.mousePosition = new Vector3(x, y);
                return true;
            case "call" when words.Length >= 2 && words.Skip(2).All(w => int.TryParse(w, out _)):
                return Call(words[1].Split('.'), words.Skip(2).Select(int.Parse).Cast<object>().ToArray());
            case "show" when words.Length == 1:
                Show();
                return true;
        }
        return false;
    }

    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // What a UI button does: a public method of the active scene's script, in a frame of its own.
    static bool Call(string[] target, object[] args)
    {
        // Searches every object in the scene, inactive ones included. It takes the first script
        // whose class name, without namespace, matches.
        var script = Engine.objects.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).FirstOrDefault(s => s.GetType().Name == target[0]);
        // Only a Type.Method pair is accepted. A missing script or public method gives null and so
        // false.
        var method = target.Length == 2 ? script?.GetType().GetMethod(target[1]) : null;
        if (method == null || method.GetParameters().Length != args.Length)
            return false;
        // DoNotWrapExceptions lets an exception from the method escape as itself. That ends Main,
        // since nothing here catches it.
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        // One frame follows the call, so that objects it created start and every script updates
        // once before the next command.
        Engine.Step();
        return true;
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.timeSinceLevelLoad:F2}");
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var line = $"  {g.name} [{g.tag}] {g.transform.position}";
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            var animator = g.GetComponent<Animator>();
            var audio = g.GetComponent<AudioSource>();
            // A component that is absent or destroyed tests false and adds nothing.
            if (text)
                line += $" text \"{text.text}\"";
            if (image)
                line += $" fill {image.fillAmount:F2} alpha {image.color.a:F2}";
            if (animator)
                line += string.Concat(animator.integers.Select(i => $" {i.Key}={i.Value}"));
            if (audio)
                line += audio.isPlaying ? " playing" : " silent";
            Console.WriteLine(line);
        }
    }
}
