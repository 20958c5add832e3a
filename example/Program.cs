using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the host's part: builds the scene named by the first argument (level, splash or exit),
/// reads "click X Y" and "wait SECONDS" lines and prints what the screen would show after each.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60f;

    public static int Main(string[] args)
    {
        // Invariant culture makes "0.5" parse and numbers print with a dot on any system locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string name = args.Length > 0 ? args[0] : "level";
        if (name != "level" && name != "splash" && name != "exit")
        {
            Console.WriteLine("usage: example [level|splash|exit]");
            return 2;
        }
        Scene scene = Scene.Build(name);
        string line;
        // The quit check comes first, so after Application.Quit the loop ends without reading
        // another line.
        while (!Application.QuitAsked && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
            {
                Engine.Step(Frame, new Vector3(x, y, 0f));
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds) && seconds >= 0f)
            {
                // Example: "wait 0.5" gives 0.5 / (1/60) = 30 frames, while "wait 0" runs none but
                // still prints a report.
                for (int i = Mathf.RoundToInt(seconds / Frame); i > 0; i--)
                {
                    Engine.Step(Frame);
                }
            }
            else
            {
                Console.WriteLine("usage: click X Y | wait SECONDS");
                // A bad line skips Print, so it produces no report.
                continue;
            }
            Print(scene);
        }
        return 0;
    }

    static void Print(Scene scene)
    {
        Console.WriteLine($"== {Time.time:0.00} s | points {setup.Points} ammo {setup.ammo} paused {setup.GameStatusPaused} started {setup.GameStarted} mop time {setup.MopppedTime} | speed {EnemySpawner.GlobalSpeed:0.000}");
        if (scene.Thrower != null)
        {
            Console.WriteLine($"thrower {scene.Thrower.transform.position} sprite {Show(scene.Thrower)}");
            foreach (Enemy kid in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                Console.WriteLine($"kid {kid.name} {kid.transform.position} scale {kid.transform.localScale.x:0.00} sprite {Show(kid)}");
            }
            foreach (proyectiles_script thrown in UnityEngine.Object.FindObjectsOfType<proyectiles_script>())
            {
                Console.WriteLine($"thrown {thrown.name} {thrown.transform.position} scale {thrown.transform.localScale.x:0.00} sprite {Show(thrown)}");
            }
        }
        else
        {
            Console.WriteLine($"fade alpha {scene.Fade.color.a:0.00} | load asked {SceneManager.LoadAsked ?? "none"} | quit asked {Application.QuitAsked}");
        }
        Console.WriteLine("sounds: " + string.Join(", ", AudioSource.Played.GroupBy(s => s).Select(g => $"{g.Key} x{g.Count()}")));
        // Cleared so the next report lists only the sounds from its own frames.
        AudioSource.Played.Clear();
    }

    static string Show(Component obj)
    {
        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();
        // The alpha shown is the renderer's times its material's, e.g. 0.5 × 0.4 = 0.20. The
        // object needs a SpriteRenderer with a sprite, which every object built in Scene gets.
        return $"{rend.sprite.name} alpha {rend.color.a * rend.material.color.a:0.00}";
    }
}
