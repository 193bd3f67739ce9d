// Plays the engine's part: builds the scene, runs its frames and takes keys from standard input.
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // An optional first argument seeds Random so a run can be repeated; a non-number makes
        // int.Parse throw.
        if (args.Length > 0) Random.InitState(int.Parse(args[0]));
        GameScene.Build();
        // One frame first, so every behaviour is woken and started before the first report.
        GameScene.Run(1);
        Show();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            // The second word is the frame count; if it is missing or not a number, the count is
            // 1.
            int n = words.Length > 1 && int.TryParse(words[1], out var count) ? count : 1;
            switch (words.FirstOrDefault())
            {
                case "play": MainMenu.instance.PlaySelected(); break;
                case "wait": GameScene.Run(n); break;
                case "left": GameScene.Run(n, -1); break;
                case "right": GameScene.Run(n, 1); break;
                // The key counts as pressed for one frame only, as RunFrame clears pressed keys;
                // Run(1) also sets the Horizontal axis back to 0.
                case "space": Input.Press(KeyCode.Space); GameScene.Run(1); break;
                case "s": Input.Press(KeyCode.S); GameScene.Run(1); break;
                // An empty line gives null here; continue skips the report for anything that is
                // not a command.
                default: System.Console.WriteLine($"'{line}' is not a command"); continue;
            }
            Show();
        }
    }

    // One line of what is on screen, then a line for each part in play.
    static void Show()
    {
        var ship = Object.FindObjectOfType<ShipRepairProgress>();
        var popup = Object.FindObjectOfType<DynamicText>().text;
        var sound = SoundManager.instance;
        // Names of the enabled ship sprites, or - when none is enabled.
        string pieces = string.Join(",", new[] { ship.left, ship.middle1, ship.middle2, ship.right }.Where(s => s.enabled).Select(s => s.gameObject.name));
        string songs = string.Join(",", new[] { sound.menuSong, sound.daySong, sound.nightSong }.Where(s => s.isPlaying).Select(s => s.gameObject.name));
        System.Console.WriteLine($"frame {PlayerLoop.frame} | score {ScoreManager.instance.totalScore.text} | popup {(popup.enabled ? popup.text : "-")}"
            + $" | ship {(pieces == "" ? "-" : pieces)} | won {(TimeManager.instance.youWin ? "yes" : "no")} | song {(songs == "" ? "-" : songs)}"
            + $" | stars {Object.FindObjectsOfType<Star>().Length} | meteors {Object.FindObjectsOfType<Meteor>().Length}");
        // One line per part in the spawner's list, with its position to two decimals and its body
        // type.
        foreach (var part in PartSpawner.instance.parts)
            System.Console.WriteLine($"  {part.gameObject.name} at ({part.transform.position.x:F2}, {part.transform.position.y:F2}) {part.GetComponent<Rigidbody2D>().bodyType}");
    }
}
