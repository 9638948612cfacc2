/*
 * Drives the game from a console. Main prints the first screen from Open, then passes each typed
 * line to Run and prints what it returns until input ends. Run turns a command into a simulated
 * swipe or tap, a key press, a timed wait, a scene load or a BUTTONS action. It then calls Settle,
 * which runs frames until the board is still, and Screen, which renders the loaded scene as text.
 * Objects are looked up with FindObjectOfType each time, so nothing is kept between commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part for the game's scripts. It opens the home scene, then takes
/// typed commands, one a line, runs the game on and prints the screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returned for any line Run cannot match, including a swipe with an unknown direction or the
    /// wrong number of words.
    /// </summary>
    const string USAGE = "commands: swipe C R left|right|up|down, tap C R, esc, wait S, play, hint, closebuy, "
        + "buy5, buy10, buy25, buy60, buy125, pause, resume, home, levels, retry, next, sound, ok, removeads, "
        + "share, rate, highscore, video";

    /// <summary>
    /// Unit vectors that Swipe scales by 1.5, so "swipe 3 4 right" presses world point 3 4 and
    /// releases at 4.5 4.
    /// </summary>
    static readonly Dictionary<string, Vector2> DIRECTIONS = new Dictionary<string, Vector2>
    {
        { "left", Vector2.left }, { "right", Vector2.right }, { "up", Vector2.up }, { "down", Vector2.down },
    };

    /// <summary>
    /// Each button of the scenes, calling what that button calls.
    /// </summary>
    static readonly Dictionary<string, Action> BUTTONS = new Dictionary<string, Action>
    {
        { "hint", () => Find<GameController>().HintClick() },
        { "closebuy", () => Find<GameController>().DisableBuyHintPanel() },
        { "buy5", () => Find<GameController>().Buy5Hints() },
        { "buy10", () => Find<GameController>().Buy10Hints() },
        { "buy25", () => Find<GameController>().Buy25Hints() },
        { "buy60", () => Find<GameController>().Buy60Hints() },
        { "buy125", () => Find<GameController>().Buy125Hints() },
        { "pause", () => Find<GameController>().PauseClick() },
        { "resume", () => Find<GameController>().ResumeClick() },
        { "home", () => Find<GameController>().HomeClick() },
        { "levels", () => Find<GameController>().LevelSceneLoad() },
        { "retry", () => Find<GameController>().RetryClick() },
        { "next", () => Find<GameController>().LoadNextLevel() },
        { "ok", () => Find<GoalPanel>().OkBtnClick() },
        { "removeads", () => Find<BottomBarController>().RemoveAdClicked() },
        { "share", () => Find<BottomBarController>().share() },
        { "rate", () => Find<BottomBarController>().Rateus() },
        { "highscore", () => Find<BottomBarController>().ShowHighScore() },
        { "video", () => AdManager.Instanse.ShowAdmobRewardedAd() },
        { "sound", () =>
            {
                // The game scene and the home scene each have a sound toggle. The game's toggle is
                // used when a GameController exists. Otherwise Find throws if there is no
                // BottomBarController either, as on level select.
                if (UnityEngine.Object.FindObjectOfType<GameController>() != null)
                {
                    Find<GameController>().SoundClicked();
                }
                else
                {
                    Find<BottomBarController>().SoundClicked();
                }
            }
        },
    };

    /// <summary>
    /// ReadLine gives null at the end of input, so piping a file of commands runs it as a script
    /// and then stops.
    /// </summary>
    public static void Main()
    {
        Console.Write(Open());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>
    /// A new start: registers the scenes and opens scene 0. Returns the screen.
    /// </summary>
    public static string Open()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Frames run after the load, so the screen is read only after the board, if any, has stood
        // still or 500 frames have passed.
        Settle();
        return Screen();
    }

    /// <summary>
    /// Runs one typed command, then the game until the board is back to GameState.move. Returns
    /// the screen.
    /// </summary>
    public static string Run(string command)
    {
        // RemoveEmptyEntries ignores repeated spaces, so "tap  3 4" still counts as three words.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The direction is checked before parsing, so an unknown direction falls through to
            // USAGE. A non-numeric column or row makes int.Parse throw FormatException, which the
            // catch below reports.
            if (words.Length == 4 && words[0] == "swipe" && DIRECTIONS.ContainsKey(words[3]))
            {
                Swipe(int.Parse(words[1]), int.Parse(words[2]), DIRECTIONS[words[3]]);
            }
            else if (words.Length == 3 && words[0] == "tap")
            {
                // A tap reuses Swipe with a zero vector, so press and release fall on the same
                // screen point.
                Swipe(int.Parse(words[1]), int.Parse(words[2]), new Vector2(0, 0));
            }
            else if (words.Length == 2 && words[0] == "wait")
            {
                // InvariantCulture parses "0.5" the same in every locale. Wait returns without
                // Settle, so the screen shows the state right after the given seconds, even
                // mid-cascade.
                Host.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
                return Screen();
            }
            else if (words.Length == 1 && words[0] == "esc")
            {
                Host.PressKey(KeyCode.Escape);
            }
            else if (words.Length == 1 && words[0] == "play")
            {
                // Loads the game scene directly, without any button.
                SceneManager.LoadScene(2);
            }
            else if (words.Length == 1 && BUTTONS.ContainsKey(words[0]))
            {
                BUTTONS[words[0]]();
            }
            else
            {
                return USAGE + "\n";
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException)
        {
            // Only bad numbers and missing objects become a message line, and then neither Settle
            // nor Screen runs. Any other exception leaves Run.
            return ex.Message + "\n";
        }
        // Reached for every command except wait, usage and the caught errors.
        Settle();
        return Screen();
    }

    /// <summary>
    /// Throws instead of returning null, so every BUTTONS entry and Swipe fail with the "not on
    /// this screen" message that Run catches.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (found == null)
        {
            throw new InvalidOperationException("not on this screen");
        }
        return found;
    }

    /// <summary>
    /// Presses on the cell's piece and releases a cell and a half away (no distance for a tap).
    /// </summary>
    static void Swipe(int column, int row, Vector2 direction)
    {
        // Called only for its check: outside the game scene it throws before any pointer event is
        // sent.
        Find<Board>();
        // Still expects a settled piece at world x = column and y = row, so the cell's world point
        // is turned into the screen point to press.
        Host.PressPointer(Camera.main.WorldToScreenPoint(new Vector3(column, row, 0)));
        // One frame between each pointer change, so the press, the drag and the release fall in
        // separate frames.
        Host.Frame();
        Vector3 end = Camera.main.WorldToScreenPoint(new Vector3(column + 1.5f * direction.x, row + 1.5f * direction.y, 0));
        Host.MovePointer(end);
        Host.Frame();
        Host.ReleasePointer(end);
    }

    /// <summary>
    /// Runs frames until the board has stood still in GameState.move, full and with no match
    /// pending, for 0.6 s of game time (10 s at most).
    /// </summary>
    static void Settle()
    {
        // still adds up game seconds of consecutive still frames. The 500-frame cap ends the loop
        // even if the board never settles.
        double still = 0;
        for (int frame = 0; frame < 500 && still < .6; frame++)
        {
            Host.Frame();
            // One busy frame resets the count, so 0.6 s must pass without a single busy frame.
            still = Still() ? still + Host.Step : 0;
        }
    }

    static bool Still()
    {
        Board board = UnityEngine.Object.FindObjectOfType<Board>();
        // With no board, as on the home and level-select scenes, every frame counts as still, so
        // Settle runs just long enough to reach 0.6 s.
        if (board == null)
        {
            return true;
        }
        if (board.currentsate != GameState.move)
        {
            return false;
        }
        for (int column = 0; column < board.m_Width; column++)
        {
            for (int row = 0; row < board.m_Height; row++)
            {
                GameObject dot = board._AllDots[column, row];
                DotsController piece = dot != null ? dot.GetComponent<DotsController>() : null;
                // An empty cell is still only where the layout marks it Blank; an empty playable
                // cell is still waiting for a piece. A piece is busy if it is flagged as matched,
                // or if it is enabled and away from its cell, for example at y 4.3 while in row 4.
                if (piece == null ? !board.boardLayout.Any(t => t.tileKind == TileKind.Blank && t.x == column && t.y == row)
                    : piece._IsMatch || (piece.enabled && (dot.transform.position.x != column || dot.transform.position.y != row)))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// In the game, the grid from the top row down: a letter a colour, then '-' a row bomb, '|' a
    /// column bomb, '+' an adjacent bomb, '*' a colour bomb, '.' an empty cell.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        Board board = UnityEngine.Object.FindObjectOfType<Board>();
        GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
        // The game view needs both Board and GameController. Otherwise a BottomBarController marks
        // the home scene, and anything else is shown as level select.
        if (board != null && game != null)
        {
            screen.AppendLine("level " + (Helper.GetLevelNumber() + 1));
            // Rows print from m_Height - 1 down, so row 0 is at the bottom. Each row starts with
            // its number padded to two characters.
            for (int row = board.m_Height - 1; row >= 0; row--)
            {
                screen.Append(row.ToString().PadLeft(2) + "  ");
                for (int column = 0; column < board.m_Width; column++)
                {
                    screen.Append(Cell(board._AllDots[column, row]));
                }
                screen.AppendLine();
            }
            // Column numbers padded to three characters line up under Cell's three-character
            // cells.
            screen.AppendLine("    " + string.Concat(Enumerable.Range(0, board.m_Width).Select(c => c.ToString().PadRight(3))));
            screen.AppendLine("score " + game.m_ScoreText.text + "  target " + game.m_TargetText.text + "  hints "
                + game.TotalHintText.text + "  time " + Scenes.TimeText.text);
            BackGroundTile[] tiles = UnityEngine.Object.FindObjectsOfType<BackGroundTile>();
            if (tiles.Length > 0)
            {
                screen.AppendLine("breakable tiles at " + string.Join(", ", tiles.Select(t => t.transform.position.x + " " + t.transform.position.y
                    + " (" + t.hitPoints + " hit points, alpha " + t.GetComponent<SpriteRenderer>().color.a + ")")));
            }
            GameObject hint = board.GetComponent<HintManager>().currentHint;
            if (hint != null)
            {
                screen.AppendLine("hint at " + hint.transform.position.x + " " + hint.transform.position.y);
            }
        }
        else if (UnityEngine.Object.FindObjectOfType<BottomBarController>() != null)
        {
            // Reads the first Image and Button found, which on the home scene built by Scenes are
            // the sound icon and the remove-ads button.
            screen.AppendLine("home  sound " + UnityEngine.Object.FindObjectOfType<Image>().sprite.name + "  remove ads "
                + (UnityEngine.Object.FindObjectOfType<Button>().interactable ? "enabled" : "disabled"));
        }
        else
        {
            screen.AppendLine("level select  level " + (Helper.GetLevelNumber() + 1) + "  unlocked up to " + Helper.GetButtonNumber());
        }
        // A panel is listed only when active with a positive x scale. NoMatch and Reload are built
        // at scale 0, so they appear only once scaled up.
        string[] shown = Scenes.Panels.Where(p => p != null && p.activeSelf && p.transform.localScale.x > 0).Select(p => p.name).ToArray();
        if (shown.Length > 0)
        {
            screen.AppendLine("showing: " + string.Join(", ", shown));
        }
        return screen.ToString();
    }

    /// <summary>
    /// Each cell is three characters: the first letter of the piece's tag, a bomb mark or a space,
    /// then a space. An empty cell is "." and two spaces.
    /// </summary>
    static string Cell(GameObject dot)
    {
        if (dot == null)
        {
            return ".  ";
        }
        DotsController piece = dot.GetComponent<DotsController>();
        // The colour bomb is checked first, so a piece with several bomb flags shows "*".
        string mark = piece.isColorBomb ? "*" : piece.isRowBomb ? "-" : piece.isColumnBomb ? "|" : piece.isAdjacentBomb ? "+" : " ";
        // With the tags from Scenes.COLOURS this gives D, G, I, O, R or T, so DarkGreenDot prints
        // as D and GreenDot as G.
        return dot.tag[0] + mark + " ";
    }
}
