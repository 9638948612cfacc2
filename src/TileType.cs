/// <summary>
/// The two kinds of layout cell that Board reads.
/// </summary>
public enum TileKind
{
    Breakable,
    Blank
}

/// <summary>
/// One entry of Board.boardLayout: the cell at x, y and what it holds.
/// </summary>
[System.Serializable]
public class TileType
{
    public int x;
    public int y;
    public TileKind tileKind;
}
