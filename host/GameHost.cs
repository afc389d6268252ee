// The host: it does here what Unity and the game's scene would do. It builds the scene as GamePlay's inspector
// holds it, runs the frames, hands on the clicks and button presses that it reads, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The HUD is the first window built, so it is the only one that starts shown; Completed, Failed,
/// Paused and Game Over start hidden.
/// </summary>
public class GameHost
{
    // Game time that each command takes, as a person's would, before the screen is printed.
    private const float CommandTime = 0.25f;
    public readonly GamePlay gamePlay;
    private readonly List<GameObject> windows = new List<GameObject>();
    private readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    // Where the drawn items put cell (0, 0) and how large a cell is: the path's points are shown by cell.
    private Vector3 cellOrigin;
    private Vector3 cellSize;

    public GameHost()
    {
        // This runs before any object is built, because each new GameObject adds itself to
        // EngineLoop.objects.
        EngineLoop.Reset();
        GameObject root = new GameObject("GamePlay");
        GamePlay game = root.AddComponent<GamePlay>();
        this.gamePlay = game;
        GameObject hud = this.Window(root, "HUD");
        game.hudGame = new HUDGame
        {
            hudWindow = hud,
            txtlevel = GameHost.Label(hud, "Level"),
            txtscore = GameHost.Label(hud, "Score"),
            txtsearch = GameHost.Label(hud, "Search"),
            txtswap = GameHost.Label(hud, "Swap"),
            timeLine = GameHost.Child(hud, "TimeLine").AddComponent<UISlider>(),
            search = 3,
            swap = 3
        };
        // Buttons are found later by name, and Home is in four windows, so Execute tells them
        // apart by which window is shown.
        this.Button(hud, "Pause", game.BtnClickPause);
        this.Button(hud, "Search", game.ButtonClickSearch);
        this.Button(hud, "Swap", game.ButtonClickSwap);
        GameObject completed = this.Window(root, "Completed");
        game.completedGame = new CompletedGame
        {
            completedWindow = completed,
            txtTitle = GameHost.Label(completed, "Title"),
            txtScore = GameHost.Label(completed, "Score"),
            txtDescription = GameHost.Label(completed, "Description"),
            btnNext = this.Button(completed, "Next", game.BtnClickNextLevel)
        };
        this.Button(completed, "Home", game.BtnClickHome);
        GameObject failed = this.Window(root, "Failed");
        game.failedGame = new FailedGame
        {
            failedWindow = failed,
            txtTitle = GameHost.Label(failed, "Title"),
            txtScore = GameHost.Label(failed, "Score"),
            txtDescription = GameHost.Label(failed, "Description")
        };
        this.Button(failed, "Replay", game.BtnClickReplay);
        this.Button(failed, "Home", game.BtnClickHome);
        GameObject paused = this.Window(root, "Paused");
        game.pausedGame = new PauseGame
        {
            pausedWindow = paused,
            txtlevel = GameHost.Label(paused, "Level"),
            txtScore = GameHost.Label(paused, "Score")
        };
        this.Button(paused, "Continue", game.BtnClickContinuePause);
        this.Button(paused, "Home", game.BtnClickHome);
        GameObject over = this.Window(root, "Game Over");
        game.overGame = new GameOver
        {
            gameOverWindow = over,
            txtlevel = GameHost.Label(over, "Level"),
            txtScore = GameHost.Label(over, "Score")
        };
        this.Button(over, "Home", game.BtnClickHome);
        // The click command and DrawBoard look for items and path points only under this object.
        game.listItems = GameHost.Child(root, "ListItems").transform;
        // The prefabs have no parent, so they sit outside every window and outside ListItems.
        // Copies carry the UISprite, from which DrawBoard reads each item's size and alpha.
        GameObject itemPrefab = new GameObject("Item");
        itemPrefab.AddComponent<UISprite>();
        itemPrefab.AddComponent<ItemScript>();
        game.items = new ItemDetail { itemPrefab = itemPrefab };
        // DrawBoard finds path points by the name Point(Clone), which Instantiate gives to copies
        // of this object; renaming it would leave the Path line empty.
        game.pathPrefab = new GameObject("Path");
        game.pathPrefab.AddComponent<UISprite>();
        game.pointPrefab = new GameObject("Point");
        game.pointPrefab.AddComponent<UISprite>();
        // The UILabel sits on the same object as ScoreText, whose ShowEffect writes the text there
        // and DrawBoard reads it back.
        GameObject scoreText = GameHost.Child(root, "ScoreText");
        scoreText.AddComponent<UILabel>();
        game.scoreText = scoreText.AddComponent<ScoreText>();
        game.soundGame = new SoundGame
        {
            actionSound = GameHost.Child(root, "ActionSound").AddComponent<AudioSource>(),
            levelSound = GameHost.Child(root, "LevelSound").AddComponent<AudioSource>(),
            clipLevelLoaded = new AudioClip { name = "clipLevelLoaded" },
            clipSelection = new AudioClip { name = "clipSelection" },
            clipWrong = new AudioClip { name = "clipWrong" },
            clipCorrect = new AudioClip { name = "clipCorrect" },
            clipLevelSwap = new AudioClip { name = "clipLevelSwap" }
        };
        // Screen uses the HUD level label minus one as the index, so label 1 means the entry with
        // level 0; a label above 3 has no entry.
        game.listLevel = new LevelDetail[]
        {
            new LevelDetail { level = 0, row = 4, col = 4, unlockItem = 4, maxTime = 2f },
            new LevelDetail { level = 1, row = 4, col = 6, unlockItem = 5, maxTime = 2f, directionType = LevelDetail.DirectionMove.BotToTop },
            new LevelDetail { level = 2, row = 6, col = 6, unlockItem = 7, maxTime = 3f, directionType = LevelDetail.DirectionMove.LeftRightToMid }
        };
    }

    public static void Main()
    {
        GameHost host = new GameHost();
        Console.Write(host.Begin());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // When input comes from a file the command is echoed, so the output reads as a
            // transcript.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            Console.Write(host.Execute(line));
            // Application.LoadLevel only records the name, so the host checks it after each
            // command and stops once the game asks for the menu scene.
            if (Application.loadedLevelName == "1.Menu")
            {
                Console.WriteLine("The game loads the scene 1.Menu, the menu, which is not part of this project. The host ends.");
                return;
            }
        }
    }

    public string Begin()
    {
        // One command's worth of frames runs first, so the first screen shows the game after its
        // first frames and not the bare scene built above.
        EngineLoop.Run(GameHost.CommandTime);
        return this.Screen();
    }

    public string Execute(string line)
    {
        // Extra spaces are dropped, so "click  2   3" still gives three words; an empty line gives
        // no command and falls through to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        // Row is matched against GetPos().x and column against GetPos().y, the same axes DrawBoard
        // uses for cells; e.g. click 2 3 finds the item at pos (2, 3).
        if (command == "click" && words.Length == 3 && int.TryParse(words[1], out int row) && int.TryParse(words[2], out int col))
        {
            if (!this.gamePlay.hudGame.hudWindow.activeSelf)
            {
                return "The board is not shown.\n";
            }
            // GetComponentsInChildren skips inactive children, so a hidden item cannot be clicked.
            ItemScript item = this.gamePlay.listItems.GetComponentsInChildren<ItemScript>().FirstOrDefault(found => found.GetPos().x == row && found.GetPos().y == col);
            if (item == null)
            {
                return "No item at row " + row + ", column " + col + ".\n";
            }
            // OnClick is private on ItemScript, so it is reached by name through SendMessage.
            item.gameObject.SendMessage("OnClick");
            EngineLoop.Run(GameHost.CommandTime);
        }
        else if (command == "press" && words.Length == 2)
        {
            // A button counts only while both it and its window are active, which picks out the
            // one Home that is on screen.
            GameObject button = this.buttons.Keys.FirstOrDefault(found => found.name == words[1] && found.activeSelf && found.transform.parent.gameObject.activeSelf);
            if (button == null)
            {
                return "No button " + words[1] + " is shown.\n";
            }
            this.buttons[button]();
            EngineLoop.Run(GameHost.CommandTime);
        }
        else if (command == "escape" && words.Length == 1)
        {
            EngineLoop.ReleaseKey(KeyCode.Escape);
            EngineLoop.Run(GameHost.CommandTime);
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            EngineLoop.Run(seconds);
        }
        else
        {
            // Unknown or malformed commands run no frames and print no screen.
            return "Commands: click ROW COL, press NAME, escape, wait SECONDS, quit.\n";
        }
        return this.Screen();
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Windows print in the order they were built (HUD, Completed, Failed, Paused, Game Over),
        // and hidden ones are left out.
        foreach (GameObject window in this.windows.Where(shown => shown.activeSelf))
        {
            screen.AppendLine("[" + window.name + "]");
            UILabel[] labels = window.GetComponentsInChildren<UILabel>();
            if (window == this.gamePlay.hudGame.hudWindow)
            {
                screen.AppendLine("  " + string.Join("   ", labels.Select(label => label.name + " " + label.text)));
                // The slider value fills a 20-character bar; e.g. 0.63 gives Round(12.6) = 13 '#'
                // and 7 '-' with 63%, and Math.Round rounds halves to even, so 0.625 gives 12.
                int filled = (int)Math.Round(this.gamePlay.hudGame.timeLine.value * 20f);
                screen.AppendLine("  Time [" + new string('#', filled) + new string('-', 20 - filled) + "] " + Math.Round(this.gamePlay.hudGame.timeLine.value * 100f) + "%");
                // The HUD's level label picks the board size; e.g. text 2 gives listLevel[1], a 4
                // by 6 board.
                this.DrawBoard(screen, this.gamePlay.listLevel[int.Parse(this.gamePlay.hudGame.txtlevel.text) - 1]);
            }
            else
            {
                foreach (UILabel label in labels)
                {
                    screen.AppendLine("  " + label.text.Replace("\n", "\n  "));
                }
            }
            // A button is listed under the window that is its direct parent.
            screen.AppendLine("  Buttons: " + string.Join(", ", this.buttons.Keys.Where(button => button.activeSelf && button.transform.parent.gameObject == window).Select(button => button.name)));
        }
        return screen.ToString();
    }

    private void DrawBoard(StringBuilder screen, LevelDetail level)
    {
        // The board prints rows and columns from 1, so the array is one larger each way and index
        // 0 is never printed.
        string[,] cells = new string[level.row + 1, level.col + 1];
        foreach (ItemScript item in this.gamePlay.listItems.GetComponentsInChildren<ItemScript>())
        {
            Vector2 pos = item.GetPos();
            UISprite sprite = item.GetComponent<UISprite>();
            // A scale above 1 marks an item that ToggleSelected enlarged, shown as [name]; an
            // alpha below 1 marks one still fading in or blinking, shown as (name).
            string mark = item.transform.localScale.x > 1f ? "[]" : (sprite.alpha < 1f ? "()" : "  ");
            cells[(int)pos.x, (int)pos.y] = mark[0] + item.name + mark[1];
            // Size and origin are taken from each item in turn and the last one wins; the fields
            // keep them for later calls that find no item.
            this.cellSize = new Vector3(sprite.width, sprite.height);
            // Column runs along x and row along y; e.g. a 100 by 100 item at row 2, column 3,
            // placed at (250, 150), gives origin (-50, -50).
            this.cellOrigin = new Vector3(item.transform.localPosition.x - pos.y * sprite.width, item.transform.localPosition.y - pos.x * sprite.height);
        }
        screen.Append("     ");
        for (int col = 1; col <= level.col; col++)
        {
            screen.Append(" " + col + " ");
        }
        screen.AppendLine();
        // Rows print from the top number down, so row 1 is at the bottom, matching y growing with
        // the row.
        for (int row = level.row; row >= 1; row--)
        {
            screen.Append(row.ToString().PadLeft(4) + " ");
            for (int col = 1; col <= level.col; col++)
            {
                screen.Append(cells[row, col] ?? " . ");
            }
            screen.AppendLine();
        }
        string score = this.gamePlay.scoreText.GetComponent<UILabel>().text;
        // ScoreText.Hide clears the label one second after it is shown, so this line appears only
        // briefly.
        if (score.Length > 0)
        {
            screen.AppendLine("  Score text: " + score);
        }
        List<string> path = new List<string>();
        foreach (UISprite point in this.gamePlay.listItems.GetComponentsInChildren<UISprite>().Where(piece => piece.name == "Point(Clone)"))
        {
            Vector3 at = point.transform.localPosition;
            // This inverts the origin formula: with origin (-50, -50) and 100 by 100 cells, a
            // point at (250, 150) is cell (2,3), printed row first.
            string cell = "(" + Math.Round((at.y - this.cellOrigin.y) / this.cellSize.y) + "," + Math.Round((at.x - this.cellOrigin.x) / this.cellSize.x) + ")";
            // Only back-to-back repeats collapse, so (2,3) (2,3) (2,4) becomes (2,3) (2,4).
            if (path.Count == 0 || path[path.Count - 1] != cell)
            {
                path.Add(cell);
            }
        }
        if (path.Count > 0)
        {
            screen.AppendLine("  Path: " + string.Join(" ", path));
        }
    }

    private GameObject Window(GameObject root, string name)
    {
        GameObject window = GameHost.Child(root, name);
        window.SetActive(this.windows.Count == 0);
        this.windows.Add(window);
        return window;
    }

    private GameObject Button(GameObject window, string name, Action click)
    {
        GameObject button = GameHost.Child(window, name);
        // Buttons are keyed by their own object, so equal names in different windows stay separate
        // entries.
        this.buttons[button] = click;
        return button;
    }

    private static UILabel Label(GameObject window, string name)
    {
        return GameHost.Child(window, name).AddComponent<UILabel>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Setting parent also adds the child to the parent's children list, which
        // GetComponentsInChildren walks.
        child.transform.parent = parent.transform;
        return child;
    }
}
