/*
 * Drives one board piece. It turns a press-and-release drag into a swipe and swaps grid
 * coordinates with the neighbour in that direction. Every frame it slides toward its Column and
 * Row, writes itself into board._AllDots and asks FindMatches to rescan. CheckMove waits for that
 * scan, then either undoes the swap or hands the board to DestroyMatches. The board's currentsate
 * gates input: a press or release counts only in GameState.move, and a real swipe sets wait until
 * the move resolves. The Make methods turn the piece into a row, column, colour or adjacent bomb,
 * and FindMatches reads those flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DotsController : MonoBehaviour
{
    [Header("Board Variables")]
    public int Column;
    public int Row;
    /// <summary>
    /// Copies of Column and Row, refreshed at the start of each Update.
    /// </summary>
    public int Targetx;
    public int Targety;
    /// <summary>
    /// Set by FindMatches when the piece is part of a match. CheckMove reads it on both swapped
    /// pieces to decide whether the swap stands.
    /// </summary>
    public bool _IsMatch;
    /// <summary>
    /// Cell held before the last swap, kept so CheckMove can send the piece back.
    /// </summary>
    public int PreviousColumn;
    public int PreviousRow;
    private Board board;
    /// <summary>
    /// The neighbour swapped with in the last move. CheckBombs may turn it into the bomb instead of
    /// this piece.
    /// </summary>
    public GameObject OtherDot;
    Vector2 FirstTouchPosition;
    bool isTouched;
    Vector2 FinalTouchPosition;
    Vector2 Temposition;
    /// <summary>
    /// Minimum drag, in world units, needed on either axis before a release counts as a swipe.
    /// Shorter drags just reopen input.
    /// </summary>
    public float swipeResist = 1f;

    [Header("Swipe Stuff")]
    public float swipeangle;

    [Header("Powerup Stuff")]
    public bool isColorBomb;
    public bool isColumnBomb;
    public bool isRowBomb;
    public bool isAdjacentBomb;
    public GameObject[] adjacentMarker;

    public GameObject[] RowArrow;
    public GameObject[] ColumnArrow;
    public GameObject ColorBomb;

    private HintManager hintmanager;
    private FindMatches findMatches;
    void Awake()
    {
       
            
    }

    private void Start()
    {
         // Shared components are found by tag, and Board and HintManager sit on the same object.
         GameObject TempBoard = GameObject.FindWithTag("Board");
        board = TempBoard.GetComponent<Board>();
        hintmanager = TempBoard.GetComponent<HintManager>();
        GameObject tempMatches = GameObject.FindWithTag("FindMatches");
        findMatches = tempMatches.GetComponent<FindMatches>();

        // Bomb flags set in the Inspector are cleared here, so every piece starts ordinary until a
        // Make method runs.
        isColumnBomb = false;
        isRowBomb = false;
        isColorBomb = false;
        isAdjacentBomb = false;
    }

    /// <summary>
    /// Any touch clears a showing hint. The start position is recorded only while the board accepts
    /// moves, and a release counts only after such a press.
    /// </summary>
    private void OnMouseDown() //Listens to player touch on the file
    {
        if (hintmanager != null)
        {
            hintmanager.DestroyHint();
        }
        isTouched = board.currentsate == GameState.move;
        if (board.currentsate == GameState.move)
        {
            FirstTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition); //stores the position in fist touch position
        }
    }
    private void OnMouseUp()
    { 
        if (board.currentsate == GameState.move && isTouched)
        {
            FinalTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition); //Stores the position in final position //also calls calculate angle function
            CalculateAngle();
        }
    }


    void CalculateAngle() //calculates the postion to swipe for the gems
    {
        // A drag counts only if its x or y extent exceeds swipeResist. With the default of 1, a
        // drag from (0,0) to (0.5,0.8) is ignored and input reopens.
        if (Mathf.Abs(FinalTouchPosition.y - FirstTouchPosition.y) > swipeResist || Mathf.Abs(FinalTouchPosition.x - FirstTouchPosition.x) > swipeResist)  //to avoid error while taking in the angle
        {
            // Input is closed before the move so no other piece can start a swipe while this one
            // resolves.
            board.currentsate = GameState.wait;
            // Atan2 returns radians, converted here to degrees. A drag from (0,0) to (2,1) gives
            // about 26.6 degrees, which MovePieces reads as a swipe to the right.
            swipeangle = Mathf.Atan2(FinalTouchPosition.y - FirstTouchPosition.y, FinalTouchPosition.x - FirstTouchPosition.x) * 180 / Mathf.PI;
            MovePieces(); //calls movepiece
            // Recorded for CheckBombs; CheckMove clears it again when the swap is undone.
            board.currentDot = this;

        }
        else
        {
            board.currentsate = GameState.move;
        }
    }


    /// <summary>
    /// direction is a unit step. MovePieces calls this only when the target cell lies inside the
    /// board, so the _AllDots lookup stays in range.
    /// </summary>
    void MovePieceActual(Vector2 direction) // Moves the touched piece to another gem in the swiped direction to change gem positions
    {
        OtherDot = board._AllDots[Column + (int)direction.x, Row + (int)direction.y];
        PreviousRow = Row;
        PreviousColumn = Column;
        try
        {

       
        if (OtherDot != null)
        {

            // The two pieces trade coordinates. For a right swipe from column 2, this piece goes
            // to 3 and the neighbour to 2, and Update then slides both and rewrites their _AllDots
            // cells.
            OtherDot.GetComponent<DotsController>().Column += -1 * (int)direction.x;
            OtherDot.GetComponent<DotsController>().Row += -1 * (int)direction.y;
            Column += (int)direction.x;
            Row += (int)direction.y;
            // CheckMove runs as a coroutine, so the slide animates while it waits.
            StartCoroutine(CheckMove());

        }
        else
        {
            // An empty target cell means no swap, so input reopens at once.
            board.currentsate = GameState.move;
        }
            }
        catch (System.Exception)
        {

           
        }
    }
    /// <summary>
    /// Maps the angle to one of four 90-degree sectors: right (-45, 45], up (45, 135], left above
    /// 135 or at most -135, and down [-135, -45). A swipe off the board edge, such as right from
    /// the last column, falls through and reopens input.
    /// </summary>
    void MovePieces()
    {
        if (swipeangle > -45 && swipeangle <= 45 && Column < board.m_Width - 1)
        {

            MovePieceActual(Vector2.right);
        }
        else if (swipeangle > 45 && swipeangle <= 135 && Row < board.m_Height - 1)
        {

            MovePieceActual(Vector2.up);
        }
        else if ((swipeangle > 135 || swipeangle <= -135) && Column > 0)
        {

            MovePieceActual(Vector2.left);
        }
        else if (swipeangle < -45 && swipeangle >= -135 && Row > 0)
        {

            MovePieceActual(Vector2.down);
        }
        else
        {
            board.currentsate = GameState.move;
        }
    }

    /// <summary>
    /// Runs after the coordinate swap. If either piece is a colour bomb, every piece with the
    /// partner's tag is marked and the bomb is marked too, so the swap stands.
    /// </summary>
    public IEnumerator CheckMove() //checks if there is any match after changing the gem positions
    {
        if (isColorBomb)
        {
            findMatches.MatchPiecesOfColor(OtherDot.tag);
            _IsMatch = true;
        }
        else if (OtherDot.GetComponent<DotsController>().isColorBomb)
        {
            findMatches.MatchPiecesOfColor(this.gameObject.tag);
            OtherDot.GetComponent<DotsController>()._IsMatch = true;
        }
         // The half-second wait lets Update slide the pieces, and lets the FindAllMatches scans
         // (which start after a 0.1 second delay) set _IsMatch.
         yield return new WaitForSeconds(0.5f);

        if (OtherDot != null)
        {
            // With no match on either piece, the swap is undone by restoring the saved cells. The
            // second wait lets the pieces slide back before input reopens.
            if (_IsMatch == false && OtherDot.GetComponent<DotsController>()._IsMatch == false)
            {
                OtherDot.GetComponent<DotsController>().Row = Row;
                OtherDot.GetComponent<DotsController>().Column = Column;
                Row = PreviousRow;
                Column = PreviousColumn;
                yield return new WaitForSeconds(.5f);
                board.currentDot = null;
                board.currentsate = GameState.move;
            }

            else //if there is a match it destoys and calls destroy matches
            {
                // With a match, the board takes over clearing, and input is not reopened here.
                board.DestroyMatches();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Moves one axis at a time toward (Column, Row), covering 40% of the gap each frame and
        // snapping once within 0.1. From 1 unit away the gap goes 0.6, 0.36, 0.216, 0.1296, 0.078,
        // so the sixth frame snaps.
        Targetx = Column;
        Targety = Row;
        if (Mathf.Abs(Targetx - transform.position.x) > .1)//moves the piece if the target position is different from current position
        {
            Temposition = new Vector2(Targetx, transform.position.y);
            transform.position = Vector2.Lerp(transform.position, Temposition, 0.4f);
            try
            {


                // While sliding, the piece claims its new cell in _AllDots, which is how a swap
                // reaches the grid. Any exception here is caught and ignored.
                if (board._AllDots[Column, Row] != gameObject)
                {
                    board._AllDots[Column, Row] = gameObject;

                }



            }
            catch (System.Exception)
            {
               
            }


            // A rescan is requested on every frame the piece is still moving, so matches are found
            // as pieces settle.
            findMatches.FindAllMatches();
        }
       
        else
            {
                Temposition = new Vector2(Targetx, transform.position.y);
                transform.position = Temposition;
            }
        
       // The vertical axis repeats the same slide, grid write and rescan.
       if (Mathf.Abs(Targety - transform.position.y) > .1)
        {
            Temposition = new Vector2(transform.position.x, Targety);
            transform.position = Vector2.Lerp(transform.position, Temposition,  0.4f);
            try
            {


                if (board._AllDots[Column, Row] != gameObject)
                    {
                        board._AllDots[Column, Row] = gameObject;

                    }

            

            }
            catch (System.Exception)
            {

            }
            findMatches.FindAllMatches();
            }
            else
            {
                Temposition = new Vector2(transform.position.x, Targety);
                transform.position = Temposition;
            }
       

    }

    /// <summary>
    /// A piece holding another bomb kind is left unchanged. The marker prefab is picked by colour
    /// tag, index 0 to 5 for DarkGreenDot, GreenDot, IndiegoDot, OrangeDot, RedDot and TealDot, so
    /// ColumnArrow needs at least six entries in that order.
    /// </summary>
    public void MakeColumnBomb()
    {
        if (isColorBomb || isRowBomb || isAdjacentBomb)
        {
            return;
        }
        // The flag is set even when no tag matches, and then no marker is made.
        isColumnBomb = true;
        GameObject arrow = null;
        if (this.gameObject.CompareTag("DarkGreenDot"))
        {
            arrow = ColumnArrow[0];
        }
        if (this.gameObject.CompareTag("GreenDot"))
        {
            arrow = ColumnArrow[1];
        }
        if (this.gameObject.CompareTag("IndiegoDot"))
        {
            arrow = ColumnArrow[2];
        }
        if (this.gameObject.CompareTag("OrangeDot"))
        {
            arrow = ColumnArrow[3];

        }
        if (this.gameObject.CompareTag("RedDot"))
        {
            arrow = ColumnArrow[4];

        }
        if (this.gameObject.CompareTag("TealDot"))
        {
            arrow = ColumnArrow[5];

        }
        try
        {


        if (arrow != null)
        {

            // The marker becomes a child so it follows the piece as it slides. The piece's own
            // sprite is made fully transparent so only the marker shows.
            GameObject tempcolBomb = Instantiate(arrow, transform.position, Quaternion.identity);
            tempcolBomb.transform.parent = this.transform;
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        }
            }
        catch (System.Exception)
        {


        }
    }

    /// <summary>
    /// Works like MakeColumnBomb but uses RowArrow, with the same tag order and the same six-entry
    /// need.
    /// </summary>
    public void MakeRowBomb()
    {
        if (isColorBomb || isAdjacentBomb || isColumnBomb)
        {
            return;
        }
        isRowBomb = true;
        GameObject arrow = null;
        if (this.gameObject.CompareTag("DarkGreenDot"))
        {
            arrow = RowArrow[0];
        }
        else if (this.gameObject.CompareTag("GreenDot"))
        {
            arrow = RowArrow[1];
        }
        else if (this.gameObject.CompareTag("IndiegoDot"))
        {
            arrow = RowArrow[2];
        }
        else if (this.gameObject.CompareTag("OrangeDot"))
        {
            arrow = RowArrow[3];
        }
        else if (this.gameObject.CompareTag("RedDot"))
        {
            arrow = RowArrow[4];
        }
        else if (this.gameObject.CompareTag("TealDot"))
        {
            arrow = RowArrow[5];
        }
        try
        {


        if (arrow != null)
        {
            
                GameObject temprowBomb = Instantiate(arrow, transform.position, Quaternion.identity);
            temprowBomb.transform.parent = this.transform;
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        }
        }
        catch (System.Exception)
        {


        }
    }
    /// <summary>
    /// Retagging to "Color" takes the piece out of triples and out of MatchPiecesOfColor calls for
    /// the six colour tags. CheckMove finds it through isColorBomb instead.
    /// </summary>
    public void MakeColorBomb()
    {
        if (isAdjacentBomb || isRowBomb || isColumnBomb)
        {
            return;
        }
        isColorBomb = true;
        GameObject temp = Instantiate(ColorBomb, transform.position, Quaternion.identity);
        temp.transform.parent = this.transform;
        this.gameObject.tag = "Color";
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);

    }
    /// <summary>
    /// Uses adjacentMarker in the same tag order. FindMatches marks the 3x3 block around such a
    /// piece when it sits in a triple.
    /// </summary>
    public void MakeAdjecntBomb() {
        if (isColorBomb || isRowBomb || isColumnBomb)
        {
            return;
        }
        isAdjacentBomb = true;
        SpriteRenderer spriteRenderer = GetComponent < SpriteRenderer>();
        // The sprite is hidden before the tag lookup, so it stays hidden even when no marker is
        // found.
        spriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        GameObject arrow = null;
        if (this.gameObject.CompareTag("DarkGreenDot"))
        {
            arrow = adjacentMarker[0];
        }
        else if (this.gameObject.CompareTag("GreenDot"))
        {
            arrow = adjacentMarker[1];
        }
        else if (this.gameObject.CompareTag("IndiegoDot"))
        {
            arrow = adjacentMarker[2];
        }
        else if (this.gameObject.CompareTag("OrangeDot"))
        {
            arrow = adjacentMarker[3];
        }
        else if (this.gameObject.CompareTag("RedDot"))
        {
            arrow = adjacentMarker[4];
        }
        else if (this.gameObject.CompareTag("TealDot"))
        {
            arrow = adjacentMarker[5];
        }
        try
        {


        if (arrow != null)
        {

            GameObject tempadjacentBomb = Instantiate(arrow, transform.position, Quaternion.identity);
            tempadjacentBomb.transform.parent = this.transform;
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        }
        }
        catch (System.Exception)
        {


        }

    }
}
