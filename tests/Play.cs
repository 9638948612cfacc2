using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through the start as a player does: a fresh install opens home, then `play` opens the game
/// with a seeded board, which a test may repaint.
/// </summary>
static class Play
{
    static readonly string[] TAGS = { "DarkGreenDot", "GreenDot", "IndiegoDot", "OrangeDot", "RedDot", "TealDot" };

    public static Board Board => Object.FindObjectOfType<Board>();
    public static GameController Game => Object.FindObjectOfType<GameController>();

    public static string Home()
    {
        PlayerPrefs.DeleteAll();
        return Program.Open();
    }

    public static string Start(int seed = 1)
    {
        Home();
        Random.InitState(seed);
        return Program.Run("play");
    }

    public static GameObject At(int column, int row)
    {
        return Board._AllDots[column, row];
    }

    /// <summary>
    /// Repaints every piece as colour (column + 2 row) % 6, a board with no line and no move, then
    /// the given cells, each "column row letter".
    /// </summary>
    public static void Paint(params string[] cells)
    {
        for (int column = 0; column < Board.m_Width; column++)
        {
            for (int row = 0; row < Board.m_Height; row++)
            {
                if (At(column, row) != null)
                {
                    At(column, row).tag = TAGS[(column + 2 * row) % 6];
                }
            }
        }
        foreach (string[] cell in cells.Select(c => c.Split(' ')))
        {
            At(int.Parse(cell[0]), int.Parse(cell[1])).tag = TAGS.First(tag => tag[0] == cell[2][0]);
        }
    }

    public static bool Shows(string panel)
    {
        return Program.Screen().Split('\n').Any(line => line.StartsWith("showing: ") && line.Substring(9).Split(", ").Contains(panel));
    }

    public static string Time => Program.Screen().Split("time ")[1].Split('\n')[0];
}
