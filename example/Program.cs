/*
 * Runs the game from typed commands: each line of standard input becomes a simulated tap, swipe,
 * key press, stretch of engine time, random seed or printout of the current state. Main first sets
 * the engine's verbose flag and prefs file, then opens a GameServer whose file name comes from the
 * prefs file. It passes that server's Url to Scenes.Start and reads lines until a quit. Tap and
 * swipe are followed by 0.05 s of engine time and a key by one frame, so their effects have
 * happened before the next command is read. Show lists the rendered text and sprites, and Board
 * draws the game grid as letters.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Starts the gateway server stand-in, loads level 0 and reads typed commands
/// (tap X Y, swipe X1 Y1 X2 Y2, key NAME, wait S, seed N, show, board, quit) until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Verbose is on only when some argument is exactly "-v".
        Engine.Verbose = args.Contains("-v");
        // With PLAYERPREFS_FILE unset, prefs go to playerprefs.txt and the server below gets
        // "playerprefs.txt.server".
        Engine.PrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        // The using block disposes the server however Main leaves, including the return on "quit".
        using (GameServer server = new GameServer(Engine.PrefsFile + ".server"))
        {
            Scenes.Start(server.Url);
            string line;
            // QuitRequested is checked before each read, so a quit raised by the previous command
            // ends the loop without waiting for another line; a null from ReadLine means input has
            // ended.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Dropping empty entries lets words be split by any run of spaces; a blank line
                // gives no words and is skipped.
                string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                switch (w[0])
                {
                    case "tap":
                        Engine.Tap(Num(w[1]), Num(w[2]));
                        Engine.Run(0.05f);
                        break;
                    case "swipe":
                        Engine.Swipe(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4]));
                        Engine.Run(0.05f);
                        break;
                    case "key":
                        // The name must spell a KeyCode member exactly, for example "Escape".
                        Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                        Engine.Frame();
                        break;
                    case "wait":
                        Engine.Run(Num(w[1]));
                        break;
                    case "seed":
                        // Seeding Unity's generator makes later random choices repeat from run to
                        // run.
                        UnityEngine.Random.seed = int.Parse(w[1]);
                        break;
                    case "show":
                        Show();
                        break;
                    case "board":
                        Board();
                        break;
                    case "quit":
                        // Returning here skips the "quit" printout below; it is printed only when
                        // the engine itself asked to quit.
                        return;
                    default:
                        Console.WriteLine("commands: tap X Y, swipe X1 Y1 X2 Y2, key NAME, wait S, seed N, show, board, quit");
                        break;
                }
            }
            if (Engine.QuitRequested)
            {
                Console.WriteLine("quit");
            }
        }
    }

    static float Num(string s)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the system's locale is.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevel + " " + Application.loadedLevelName + "  timeScale " + Time.timeScale);
        // Only active objects whose renderer exists and is enabled are listed.
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && o.renderer != null && o.renderer.enabled))
        {
            exSpriteFont font = go.GetComponent<exSpriteFont>();
            Vector3 p = go.transform.position;
            // A font with empty text is skipped, and an object with a font is never listed as a
            // sprite.
            if (font != null && font.text != "")
            {
                Console.WriteLine("  text   " + go.name + " \"" + font.text + "\"");
            }
            else if (font == null && go.GetComponent<exSprite>() != null)
            {
                Console.WriteLine("  sprite " + go.name + " " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture));
            }
        }
        foreach (string label in Engine.Labels)
        {
            Console.WriteLine("  label  " + label);
        }
        Console.WriteLine("cubes " + GlobalConfigObject.GetNumCubes() + "  best " + GlobalConfigObject.GetBestScore());
    }

    static void Board()
    {
        for (int y = 0; y < BasicGameLogic.NUM_OF_ROW; y++)
        {
            char[] row = new char[BasicGameLogic.NUM_OF_COL];
            for (int x = 0; x < row.Length; x++)
            {
                // Outside RocketQubeGame every cell is null, so the grid prints as dots.
                QubeObject q = Application.loadedLevelName == "RocketQubeGame" ? BasicGameLogic.GetQubeByIndex(x, y) : null;
                // The cube ID indexes the letter string, so ID 0 gives 'R' and ID 1 gives 'B'; a
                // negative ID prints '.'.
                char c = q == null || q.GetQubeID() < 0 ? '.' : "RBYGPPDHWUXFT"[q.GetQubeID()];
                // A cube that is not IDLE is shown in lower case; a moving ID 1 cube prints 'b'.
                row[x] = q != null && q.m_qubeStatus != QubeObject.QubeStatus.IDLE ? char.ToLower(c) : c;
            }
            Console.WriteLine(new string(row));
        }
    }
}
