/*
 * Builds and runs a match-three grid. Awake allocates the arrays, reads boardLayout to mark blank
 * cells and place breakable tiles, then fills every other cell with a random piece that is
 * rerolled to avoid a run of three. DestroyMatches removes flagged pieces, scores them and damages
 * breakable tiles, then starts a coroutine chain: DecreaseRowCR2 drops pieces down, FillBoardCR
 * refills the gaps, repeats destruction while any piece is still flagged, and reshuffles through
 * ShuffleBoard when no swap can make a match before setting the state back to move. The _AllDots
 * grid, indexed [column, row], is the state all of these share, and each piece's Row and Column
 * are set to match its cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Within Board, currentsate is only ever set to move, both as its start value and when FillBoardCR
/// finishes.
/// </summary>
public enum GameState
{
    move,
    wait,
    win,
    lose,
    pause
};

public class Board : MonoBehaviour
{
    public GameState currentsate = GameState.move;
    /// <summary>
    /// Size of every grid array; the arrays are allocated in Awake, so both values must be set
    /// before Awake runs and must not change afterwards.
    /// </summary>
    public int m_Width, m_Height;
    /// <summary>
    /// Rows above its cell at which Setup spawns each starting piece: the piece appears at y = j +
    /// offset while its Row is already j.
    /// </summary>
    public int offset;

    [SerializeField]
    private GameObject m_TilePrefab;
    public GameObject BreakabaleTilePreafab;
    /// <summary>
    /// True marks a cell that holds no piece and no background tile; the setup, fill and shuffle
    /// loops skip these cells.
    /// </summary>
    private bool[,] blankSpaces;
    /// <summary>
    /// Null where a cell has no breakable tile, or once that tile's hitPoints have dropped to zero
    /// or below.
    /// </summary>
    private BackGroundTile[,] breakableTiles;
    [SerializeField]
    private GameObject[] m_Dots;
    /// <summary>
    /// A null entry means an empty cell waiting for a refill, or a blank cell.
    /// </summary>
    public GameObject[,] _AllDots;
    /// <summary>
    /// CheckToMakeBombs turns this piece, or its OtherDot, into a bomb; FillBoardCR resets it to
    /// null once a cascade has settled.
    /// </summary>
    public DotsController currentDot;
    public GameObject m_DestroyEffect;
    /// <summary>
    /// Entries whose x or y fall outside the grid throw inside the generate loops, and the catch
    /// there skips them.
    /// </summary>
    public TileType[] boardLayout;

    public FindMatches findMatches;
    public GameObject m_AnimationText;

    /// <summary>
    /// Holds every piece made by RefillBoard, so that ClearList can destroy them; pieces made by
    /// Setup are not added.
    /// </summary>
    List<GameObject> DOTSLIST;

    GameController gameontroller;

    private GameObject MainCamera;
    private HintManager hintmanager;
    /// <summary>
    /// Indexed by piece tag in DestroyMatchesAt, so it needs at least six entries to cover all six
    /// tags.
    /// </summary>
    public Color[] color;

    // Use this for initialization
    void Awake()
    {
        hintmanager = GetComponent<HintManager>();

        MainCamera = GameObject.FindWithTag("MainCamera");
        // All three grids must exist before Setup runs, because GenerateBlankSpaces,
        // GenerateBreakableTiles and the fill loop write into them.
        breakableTiles = new BackGroundTile[m_Width, m_Height];
        Helper.ResetScore();
        DOTSLIST = new List<GameObject>();
        GameObject fmObj = GameObject.FindWithTag("FindMatches");
         findMatches = fmObj.GetComponent<FindMatches>();
        blankSpaces = new bool[m_Width, m_Height];
        _AllDots = new GameObject[m_Width, m_Height];
        Setup();
        GameObject go = GameObject.FindWithTag("GameController");
        gameontroller = go.GetComponent<GameController>();
        // FindDeadlock returns true when some adjacent swap would make a run of three, so false
        // here means the new board has no move and must be reshuffled.
        if (FindDeadlock() == false)
        {
            StartCoroutine(ShuffleBoard());
        }
    }


    private void Start()
    {
        // This runs in Start, after Awake has built the board, because the camera size is worked
        // out from m_Width and m_Height.
        MainCamera.GetComponent<CameraScaler>().ResizeCamera();
    }

    public void GenerateBlankSpaces()
    {
        for (int k = 0; k < boardLayout.Length; k++)
        {
            try
            {
                // Cells listed as Blank are marked here; Setup has to call this before its fill
                // loop so that those cells are skipped.
                if (boardLayout[k].tileKind == TileKind.Blank)
                {
                    blankSpaces[boardLayout[k].x, boardLayout[k].y] = true;
                }
            }
            catch (Exception ex)
            {

            }
        }
    }


  
    public void GenerateBreakableTiles()
    {
        for (int k = 0; k < boardLayout.Length; k++)
        {
            try
            {
                if (boardLayout[k].tileKind == TileKind.Breakable)
                {
                    // The tile is placed at world position (x, y), the same as its grid cell, and
                    // is kept so that DestroyMatchesAt can damage it.
                    Vector2 tempPostion = new Vector2(boardLayout[k].x, boardLayout[k].y);
                    GameObject tile = Instantiate(BreakabaleTilePreafab, tempPostion, Quaternion.identity);
                    breakableTiles[boardLayout[k].x, boardLayout[k].y] = tile.GetComponent<BackGroundTile>();
                }
            }
            catch (Exception ex)
            {

            }
        }
    }



    private void Setup()
    {
        // Blank cells and breakable tiles are set up first, because the loop below reads
        // blankSpaces to decide which cells get a piece.
        GenerateBlankSpaces();
        GenerateBreakableTiles();
        // Columns are filled left to right and each column bottom to top, so the two cells to the
        // left and the two below are already filled when MatchesAt checks a cell.
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                if (blankSpaces[i, j] == false)
                {
                    
                    
                    
                    // The piece spawns offset rows above its cell, while the background tile goes
                    // at the cell itself.
                    Vector2 tempPostion = new Vector2(i, j + offset);
                    Vector2 tilePosition = new Vector2(i, j);

                    GameObject backgrondTile = Instantiate(m_TilePrefab, tilePosition, Quaternion.identity);
                    backgrondTile.transform.parent = this.transform;
                    backgrondTile.name = "( " + i + ", " + j + " )";
                    int dotToUse = UnityEngine.Random.Range(0, m_Dots.Length);

                    // Rerolls up to 100 times while the prefab would complete a run. For example,
                    // at (2,0) with RedDot pieces at (0,0) and (1,0), a RedDot roll is drawn
                    // again. After 100 tries the last roll is used even if it matches.
                    int maxiteraties = 0;
                    while (MatchesAt(i, j, m_Dots[dotToUse]) && maxiteraties < 100)
                    {
                        dotToUse = UnityEngine.Random.Range(0, m_Dots.Length);
                        maxiteraties++;
                    }
                    maxiteraties = 0;
                    GameObject dot = Instantiate(m_Dots[dotToUse], tempPostion, Quaternion.identity);
                    
                    dot.GetComponent<DotsController>().Row = j;
                    dot.GetComponent<DotsController>().Column = i;
                    dot.transform.parent = this.transform;
                    dot.name = "( " + i + ", " + j + " )";
                    _AllDots[i, j] = dot;
                }
            }

        }
    }



    /// <summary>
    /// Tells whether placing a piece with go's tag at (column, row) would complete a run of three
    /// with the two cells to its left or the two below. Cells to the right and above are not
    /// checked because the fill loops reach them later. When column or row is 1 or less, only the
    /// direction that has room for two neighbours is tested.
    /// </summary>
    bool MatchesAt(int column, int row, GameObject go)
    {
        if (column > 1 & row > 1)
        {
            try
            {
                if (_AllDots[column - 1, row] != null && _AllDots[column - 2, row] != null)
                {
                    if (_AllDots[column - 1, row].tag == go.tag && _AllDots[column - 2, row].tag == go.tag)
                        return true;
                }
            }
            catch (Exception ex)
            {

            }

            try
            {
                if (_AllDots[column, row - 1] != null && _AllDots[column, row - 2] != null)
                {
                    if (_AllDots[column, row - 1].tag == go.tag && _AllDots[column, row - 2].tag == go.tag)
                        return true;
                }
            }
            catch (Exception ex)
            {

            }
        }


        else
        {
            // The first branch covers column > 1 and row > 1, so this else branch always has
            // column <= 1 or row <= 1, and the checks below test each direction only where its
            // index allows it.
            if (column <= 1 || row <= 1)
            {
                if (row > 1)
                {
                    try
                    {
                        if (_AllDots[column, row - 1] != null && _AllDots[column, row - 2] != null)
                        {
                            if (_AllDots[column, row - 1].tag == go.tag && _AllDots[column, row - 2].tag == go.tag)
                                return true;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                if (column > 1)
                {
                    try
                    {
                        if (_AllDots[column - 1, row] != null && _AllDots[column - 2, row] != null)
                        {
                            if (_AllDots[column - 1, row].tag == go.tag && _AllDots[column - 2, row].tag == go.tag)
                                return true;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }


        return false;
    }


    /// <summary>
    /// For each matched piece in list order, this counts the other pieces in currentmatches that
    /// have the same tag and share its column or its row, and returns for the first piece that
    /// qualifies. Four others in a line gives 1, two in each of its column and row gives 2, and
    /// three in a line gives 3. Five RedDot pieces across one row give the first piece countRow 4,
    /// so the result is 1. The counts do not check that the pieces are next to each other.
    /// </summary>
    private int ColumnOrRow()
    {

        List<GameObject> matches = findMatches.currentmatches;
        for (int k = 0; k < matches.Count; k++)
        {
            DotsController dot = matches[k].GetComponent<DotsController>();
            int column = dot.Column;
            int row = dot.Row;

            int countColumn = 0;
            int countRow = 0;

            for (int j = 0; j < matches.Count; j++)
            {
                DotsController nextDot = matches[j].GetComponent<DotsController>();
                if (nextDot == dot)
                {
                    continue;
                }

                if (nextDot.Column == dot.Column && nextDot.CompareTag(dot.tag))
                {
                    countColumn ++;
                }
                if (nextDot.Row == dot.Row && nextDot.CompareTag(dot.tag))
                {
                    countRow ++;
                }

                

            }
            // The tests run in this order, so a piece with four in its row and two in its column
            // still returns 1.
            if (countColumn == 4 || countRow == 4)
            {
                return 1; // Chormo Stone
            }
            else if (countColumn == 2 && countRow == 2)
            {
                return 2; // Explosive
            }
            else if(countColumn == 3 || countRow == 3)
            {
                return 3; // Striped
            }
        }
        return 0;
    }


    private void CheckToMakeBombs()
    {
        // Runs once per cell while the list is still full. The isColorBomb and
        // isAdjacentBomb checks keep a piece from being converted twice.
        if (findMatches.currentmatches.Count > 3)
        {
            // For types 1 and 2, the currentDot becomes the bomb if it is part of the match, and
            // its OtherDot otherwise. Clearing _IsMatch first keeps DestroyMatchesAt from
            // destroying the new bomb on the same pass.
            int typeOfBomb = ColumnOrRow();
            if (typeOfBomb == 1)
            {
                try
                {
                    // With no currentDot set, no bomb of type 1 or 2 is made.
                    if (currentDot != null)
                    {
                        if (currentDot._IsMatch)
                        {
                            if (!currentDot.isColorBomb)
                            {
                                currentDot._IsMatch = false;
                                currentDot.MakeColorBomb();

                            }
                        }
                        else if (currentDot.OtherDot != null)
                        {
                            DotsController otherDot = currentDot.OtherDot.GetComponent<DotsController>();
                            if (otherDot._IsMatch)
                            {
                                if (!otherDot.isColorBomb)
                                {
                                    otherDot._IsMatch = false;
                                    otherDot.MakeColorBomb();
                                }
                            }

                        }




                    }
                }
                catch (Exception ex)
                {
                    
                }
            }
            else if (typeOfBomb == 2)
            {
                try
                {
                    if (currentDot != null)
                    {
                        if (currentDot._IsMatch)
                        {
                            if (!currentDot.isAdjacentBomb)
                            {
                                currentDot._IsMatch = false;
                                currentDot.MakeAdjecntBomb();
                            }
                        }                     
                       else if (currentDot.OtherDot != null)
                        {
                            DotsController otherDot = currentDot.OtherDot.GetComponent<DotsController>();
                            if (otherDot._IsMatch)
                            {
                                if (!otherDot.isAdjacentBomb)
                                {
                                    otherDot._IsMatch = false;
                                    otherDot.MakeAdjecntBomb();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    
                }
            }
            else if (typeOfBomb == 3)
            {
                // Type 3 is not turned into a piece here; it is passed to findMatches.CheckBombs.
                findMatches.CheckBombs();
            }

        }
    }

    private void DestroyMatchesAt(int column, int row)
    {
        // Before the match test, so a piece just turned into a bomb here is kept.
        if (findMatches.currentmatches.Count >= 4)
            CheckToMakeBombs();
        // Only pieces flagged _IsMatch are removed; any other piece passed in is left alone.
        if (_AllDots[column, row].GetComponent<DotsController>()._IsMatch)
        {
            // Any match list of three or more entries plays the same sound, and lists of one or
            // two play none.
            if (findMatches.currentmatches.Count >= 5)
            {
                MusicController.Instance.ThreeAndFourMatch();
            }
            else if (findMatches.currentmatches.Count == 3 || findMatches.currentmatches.Count == 4)
            {
                    MusicController.Instance.ThreeAndFourMatch();
            }



            // Each destroyed piece adds 100, so a plain three-piece match scores 300.
            Helper.AddScore(100);

            gameontroller.UpdateScore();
            try
            {
                // A breakable tile under the cell loses one hit point per piece destroyed there.
                // The reference is dropped once its points reach zero, so later matches at that
                // cell leave it alone.
                if (breakableTiles[column, row] != null)
                {
                    breakableTiles[column, row].TakeDamage(1);
                    if (breakableTiles[column, row].hitPoints <= 0)
                    {
                        breakableTiles[column, row] = null;
                    }
                }
            }
            catch (Exception ex)
            {

            }

            // The effect is tinted by the piece's tag using color[0] to color[5]. Any other tag
            // keeps the prefab's colour, and the effect is removed after half a second.
            GameObject particle = Instantiate(m_DestroyEffect,
                _AllDots[column, row].transform.position,
                Quaternion.identity
            
                );

      
            if (_AllDots[column, row].tag == "DarkGreenDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[0];
            }
            else if (_AllDots[column, row].tag == "GreenDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[1];
            }
            else if (_AllDots[column, row].tag == "IndiegoDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[2];
            }
            else if (_AllDots[column, row].tag == "OrangeDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[3];
            }
            else if (_AllDots[column, row].tag == "RedDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[4];
            }
            else if (_AllDots[column, row].tag == "TealDot")
            {
                particle.GetComponentInChildren<ParticleSystem>().startColor = color[5];
            }
            Destroy(particle, .5f);

            // Unity's Destroy takes effect at the end of the frame, but the cell is emptied right
            // away so that the drop pass sees the gap.
            Destroy(_AllDots[column, row]);               // Destroy Match Dots
            _AllDots[column, row] = null;                 //then replace those dot with null value
        }




    }


    public void DestroyMatches()
    {
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                // An exception at one cell is swallowed, so the scan still goes on to the
                // remaining cells.
                try
                {
                    if (_AllDots[i, j] != null)
                    {
                        DestroyMatchesAt(i, j);
                    }

                }
                catch (Exception ex)
                {

                }
            }
        }

        // The list is emptied only after every cell has been visited, because DestroyMatchesAt
        // reads its Count for each cell.
        findMatches.currentmatches.Clear();

        StartCoroutine(DecreaseRowCR2());
    }


    /// <summary>
    /// Each empty non-blank cell takes the nearest piece above it in the same column: that piece
    /// gets Row j, its old cell is emptied, and the search stops. Scanning upward repeats this.
    /// With cell 0 empty and pieces A at 1 and B at 2, A gets Row 0 and cell 1 empties, then B gets
    /// Row 1 and cell 2 empties. The upward search does not stop at blank cells.
    /// </summary>
    private IEnumerator DecreaseRowCR2()
    {
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {

                try
                {
                    if (!blankSpaces[i, j])
                    {
                        if (_AllDots[i, j] == null)
                        {
                            for (int k = j + 1; k < m_Height; k++)
                            {
                                if (_AllDots[i, k] != null)
                                {
                                    _AllDots[i, k].GetComponent<DotsController>().Row = j;
                                    _AllDots[i, k] = null;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }

            }
        }
        yield return new WaitForSeconds(.1f);
        // Refilling starts only after this short wait, once the rows have been reassigned.
        StartCoroutine(FillBoardCR());
    }


    /// <summary>
    /// Every empty non-blank cell gets a new random piece, spawned one unit above the cell and
    /// rerolled with MatchesAt as in Setup. Unlike in Setup, these pieces are not parented to the
    /// board or renamed, and they are recorded in DOTSLIST.
    /// </summary>
    void RefillBoard()
    {
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                try
                {
                    if (_AllDots[i, j] == null && !blankSpaces[i, j])
                    {
                        Vector2 tempPostion = new Vector2(i, j + 1f);

                        int dotToUse = UnityEngine.Random.Range(0, m_Dots.Length);

                        int maxiteraties = 0;
                        while (MatchesAt(i, j, m_Dots[dotToUse]) && maxiteraties < 100)
                        {
                            maxiteraties++;
                            dotToUse = UnityEngine.Random.Range(0, m_Dots.Length);
                        }
                        maxiteraties = 0;

                        GameObject piece = Instantiate(m_Dots[dotToUse], tempPostion, Quaternion.identity);
                        
                        DOTSLIST.Add(piece);

                        _AllDots[i, j] = piece;
                        piece.GetComponent<DotsController>().Row = j;
                        piece.GetComponent<DotsController>().Column = i;

                    }
                }
                catch (Exception ex)
                {
                    
                }
            }
        }
    }



    /// <summary>
    /// Reads only the _IsMatch flags that are already set; unlike CheckMatches, it does not look
    /// for runs itself.
    /// </summary>
    bool MatchesOnBoard()
    {
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                try
                {
                    if (_AllDots[i, j] != null)
                    {
                        if (_AllDots[i, j].GetComponent<DotsController>()._IsMatch)
                        {
                            return true;
                        }
                    }


                }
                catch (Exception ex)
                {

                }
            }
        }

        return false;
    }



    private IEnumerator FillBoardCR()
    {
        RefillBoard();

        yield return new WaitForSeconds(.5f);

        // Each DestroyMatches call starts its own drop-and-refill chain, which runs this coroutine
        // again; this loop keeps going while any piece is still flagged.
        while (MatchesOnBoard())
        {

            DestroyMatches();
            yield return new WaitForSeconds(.5f);

        }
        findMatches.currentmatches.Clear();
        // Clearing currentDot means later bombs are not tied to the swap that has just been
        // resolved.
        currentDot = null;

        yield return new WaitForSeconds(.5f);
        if (FindDeadlock() == false)
        {
            StartCoroutine(ShuffleBoard());
        }
        // Input opens only once the shuffle has left a move, so it never rewrites the grid under a
        // swap.
        while (FindDeadlock() == false)
        {
            yield return null;
        }

        // A garbage collection is forced once the board has settled and before input opens again.
        System.GC.Collect();
        currentsate = GameState.move;
    }

    /// <summary>
    /// Destroys every piece made by RefillBoard, and every object tagged "BT".
    /// </summary>
    public void ClearList()
    {
        foreach (GameObject item in DOTSLIST)
        {
            Destroy(item);
        }

        GameObject[] mArray = GameObject.FindGameObjectsWithTag("BT");
        Debug.Log(mArray.Length);
        foreach (GameObject thisObject in mArray)
        {

            Destroy(thisObject);
        }
    }


    public void EnableHint()
    {
        hintmanager.HintOn();
    }

    /// <summary>
    /// Swaps only the two grid references: the pieces' Row, Column and positions stay as they were.
    /// There is no bounds check, so callers must keep the neighbour inside the grid, as
    /// FindDeadlock does.
    /// </summary>
    void SwitchPieces(int column, int row, Vector2 direction)
    {
        GameObject holder = _AllDots[column, row];
        _AllDots[column, row] = _AllDots[column + (int)direction.x, row + (int)direction.y];
        _AllDots[column + (int)direction.x, row + (int)direction.y] = holder;
    }
    /// <summary>
    /// Returns true at the first run of three it finds anywhere on the board, comparing tags. Each
    /// piece checks the two cells to its right and the two above, so a run is found from its
    /// leftmost or lowest piece; red pieces at (3,5), (4,5) and (5,5) are caught from (3,5).
    /// </summary>
    bool CheckMatches()
    {
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                try
                {
                    if (_AllDots[i, j] != null && !blankSpaces[i, j])
                    {
                        if (i < m_Width - 2)
                        {
                            try
                            {
                                if (_AllDots[i + 1, j] != null && _AllDots[i + 2, j] != null)
                                {
                                    if (_AllDots[i + 1, j].tag == _AllDots[i, j].tag
                                        && _AllDots[i + 2, j].tag == _AllDots[i, j].tag)
                                    {
                                        return true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        if (j < m_Height - 2)
                        {
                            try
                            {
                                if (_AllDots[i, j + 1] != null && _AllDots[i, j + 2] != null)
                                {
                                    if (_AllDots[i, j + 1].tag == _AllDots[i, j].tag
                                        && _AllDots[i, j + 2].tag == _AllDots[i, j].tag)
                                    {
                                        return true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }
        return false;
    }

    /// <summary>
    /// A trial swap: the pieces are swapped back on both paths, so the grid is unchanged on return.
    /// As with a player's swap, a piece does not move into an empty or blank cell.
    /// </summary>
    public bool SwitchAndCheckPieces(int column, int row, Vector2 direction)
    {
        if (_AllDots[column + (int)direction.x, row + (int)direction.y] == null)
        {
            return false;
        }
        SwitchPieces(column, row, direction);

        // CheckMatches scans the whole board, so a run anywhere counts here, not just one that
        // includes the two swapped pieces.
        if (CheckMatches())
        {
            SwitchPieces(column, row, direction);
            return true;
        }



        SwitchPieces(column, row, direction);

        return false;
    }

    /// <summary>
    /// Returns true at the first right or up swap that would make a run, so false means no move is
    /// left. Left and down swaps are covered as the neighbour's right and up swaps, and an
    /// exception at a cell counts as no move from that cell.
    /// </summary>
    private bool FindDeadlock()
    {
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                try
                {
                    if (_AllDots[i, j] != null && !blankSpaces[i, j])
                    {
                        if (i < m_Width - 1)
                        {
                            if (SwitchAndCheckPieces(i, j, Vector2.right))
                            {
                                return true;
                            }
                        }
                        if (j < m_Height - 1)
                        {
                            if (SwitchAndCheckPieces(i, j, Vector2.up))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        return false;
    }

    private IEnumerator ShuffleBoard()
    {

        // The NoMatch object is shown for one second by scaling it up, then the Reload object for
        // one second, and then both are scaled back to zero.
        GameObject noMatch = GameObject.FindWithTag("NoMatch");
        noMatch.transform.localScale = new Vector2(1, 1);
        yield return new WaitForSeconds(1f);
        GameObject reload = GameObject.FindGameObjectWithTag("Reload");
        noMatch.transform.localScale = new Vector2(0f, 0f);
        reload.transform.localScale = new Vector2(1, 1);
        yield return new WaitForSeconds(1f);
        reload.transform.localScale = new Vector2(0, 0);

        yield return new WaitForSeconds(.2f);

        // Every piece now on the board is gathered, then handed out at random to the non-blank
        // cells.
        List<GameObject> newBoard = new List<GameObject>();
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                try
                {
                    if (_AllDots[i, j] != null)
                    {
                        newBoard.Add(_AllDots[i, j]);
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }
        for (int i = 0; i < m_Width; i++)
        {
            for (int j = 0; j < m_Height; j++)
            {
                if (!blankSpaces[i, j])
                {
                    int randomtag = UnityEngine.Random.Range(0, newBoard.Count);
                    int maxiteraties = 0;

                    // Up to 100 draws are tried to avoid placing a run of three, as in Setup;
                    // after that the last draw is used.
                    while (MatchesAt(i, j, newBoard[randomtag]) && maxiteraties < 100)
                    {
                        randomtag = UnityEngine.Random.Range(0, newBoard.Count);
                        maxiteraties++;
                    }

                    // The piece's Column and Row are updated to its new cell, and it is taken out
                    // of the list so that it is placed only once.
                    newBoard[randomtag].GetComponent<DotsController>().Column = i;
                    newBoard[randomtag].GetComponent<DotsController>().Row = j;
                    _AllDots[i, j] = newBoard[randomtag];
                    newBoard.Remove(newBoard[randomtag]);
                }


            }
        }


        // If the new layout still has no move, the shuffle runs again, including the two-second
        // banner.
        if (FindDeadlock() == false)
        {
            StartCoroutine(ShuffleBoard());
        }
    }






}
