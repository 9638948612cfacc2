/*
 * Finds matched pieces on the shared Board grid and marks them by setting each piece's _IsMatch
 * flag, which CheckMove reads. After a 0.1 second delay, a scan tests every cell as the middle of
 * a horizontal and a vertical triple of equal tags, and puts the pieces of each triple into
 * currentmatches. Any row, column or adjacent bomb in a triple also marks its row, column or 3x3
 * block and plays a sound; adjacent bombs add an explosion. MatchPiecesOfColor serves colour
 * bombs, CheckBombs turns the swiped piece into a new row or column bomb, and StopMatching
 * switches scanning off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FindMatches : MonoBehaviour
{
    private Board board;


    /// <summary>
    /// Pieces collected from triples. AddToListAndMatch keeps each piece in it at most once.
    /// </summary>
    public List<GameObject> currentmatches=new List<GameObject>();
    /// <summary>
    /// Prefab shown for two seconds when a colour bomb fires.
    /// </summary>
    public GameObject Stars;
    /// <summary>
    /// Effect spawned when an adjacent bomb fires, destroyed after one second.
    /// </summary>
    public GameObject Explosion;
    /// <summary>
    /// Once set, FindAllMatches starts no new scans, and nothing here clears it.
    /// </summary>
    bool stopmatching;
    void Start()
    {
        GameObject TempBoard= GameObject.FindWithTag("Board");
         board =TempBoard.GetComponent<Board>();
    }

    

   public void StopMatching()
    {
        stopmatching = true;
    }


    /// <summary>
    /// DotsController.Update calls this on each frame a piece moves, so several delayed scans can
    /// overlap. Each scan rereads the grid when it runs.
    /// </summary>
    public void FindAllMatches()
    {
        if (stopmatching)
        {
            return;
        }
        StartCoroutine(FindAllMatchesCR());
    }
    /// <summary>
    /// For each of the three pieces that is an adjacent bomb, GetAdjacentPieces marks its 3x3 block
    /// as matched, and a sound and an explosion play.
    /// </summary>
    List<GameObject> IsAdjacentBomb(DotsController dot1,DotsController dot2,DotsController dot3)
    {
        List<GameObject> corrent = new List<GameObject>();
        if(dot1.isAdjacentBomb)
        {
            currentmatches.Union(GetAdjacentPieces(dot1.Column,dot1.Row));
            MusicController.Instance.AdjacentBombSound();
            GameObject Explode =Instantiate(Explosion, dot2.transform.position, Quaternion.identity);
            Destroy(Explode, 1f);
        }
        if (dot2.isAdjacentBomb)
        {
            currentmatches.Union(GetAdjacentPieces(dot2.Column, dot2.Row));
            MusicController.Instance.AdjacentBombSound();
            GameObject Explode =Instantiate(Explosion, dot2.transform.position, Quaternion.identity);
            Destroy(Explode, 1f);
        }
        if (dot3.isAdjacentBomb)
        {
            currentmatches.Union(GetAdjacentPieces(dot3.Column, dot3.Row));
            MusicController.Instance.AdjacentBombSound();
            GameObject Explode =Instantiate(Explosion, dot2.transform.position, Quaternion.identity);
            Destroy(Explode, 1f);
        }
        return corrent;
    }

    /// <summary>
    /// For each row bomb in the triple, GetRowPieces marks its whole row, and any column bomb in
    /// that row fires once. A sound plays per row bomb.
    /// </summary>
    List<GameObject> IsRowBOMB(DotsController dot1, DotsController dot2, DotsController dot3)
    {
        List<GameObject> corrent = new List<GameObject>();
        if (dot1.isRowBomb)
        {
            currentmatches.Union(GetRowPieces(dot1.Row));
            MusicController.Instance.RowAndColumnMAtch();
        }
        if (dot2.isRowBomb)
        {
            currentmatches.Union(GetRowPieces(dot2.Row));
            MusicController.Instance.RowAndColumnMAtch();
        }
        if (dot3.isRowBomb)
        {
            currentmatches.Union(GetRowPieces(dot3.Row));
            MusicController.Instance.RowAndColumnMAtch();
        }
        return corrent;
    }
    /// <summary>
    /// Column counterpart of IsRowBOMB: each column bomb marks its whole column through
    /// GetColumnPieces.
    /// </summary>
    List<GameObject> IsColumnBOMB(DotsController dot1, DotsController dot2, DotsController dot3)
    {
        List<GameObject> corrent = new List<GameObject>();
        if (dot1.isColumnBomb)
        {
            currentmatches.Union(GetColumnPieces(dot1.Column));
            MusicController.Instance.RowAndColumnMAtch();
        }
        if (dot2.isColumnBomb)
        {
            currentmatches.Union(GetColumnPieces(dot2.Column));
            MusicController.Instance.RowAndColumnMAtch();
        }
        if (dot3.isColumnBomb)
        {
            currentmatches.Union(GetColumnPieces(dot3.Column));
            MusicController.Instance.RowAndColumnMAtch();
        }
        return corrent;
    }
    /// <summary>
    /// The Contains check keeps currentmatches free of repeats when overlapping triples share
    /// pieces. The flag is set either way.
    /// </summary>
    void AddToListAndMatch(GameObject dot)
    {
        if (!currentmatches.Contains(dot))
            currentmatches.Add(dot);
        dot.GetComponent<DotsController>()._IsMatch = true;
    }

    void GetNearByPieces(GameObject dot1, GameObject dot2, GameObject dot3)
    {
        AddToListAndMatch(dot1);
        AddToListAndMatch(dot2);
        AddToListAndMatch(dot3);

    }
    /// <summary>
    /// Each cell is tested as the middle of a possible triple, so edge cells count only as
    /// neighbours. In a row of four equal tags at columns 2 to 5, middles 3 and 4 both match; all
    /// four pieces are marked and currentmatches holds four entries.
    /// </summary>
    IEnumerator FindAllMatchesCR()
    {
        yield return new WaitForSeconds(.1f);
        for (int i=0;i<board.m_Width;i++)
        {
            for (int j=0;j<board.m_Height; j++)
            {
                GameObject currentDot = board._AllDots[i, j];
                try
                {


           
                if (currentDot != null)
                {
                    DotsController currentDotsController = currentDot.GetComponent<DotsController>();
                    // Only interior columns have both a left and a right neighbour.
                    if (i > 0 && i < (board.m_Width-1))
                    {
                        GameObject leftDot = board._AllDots[i - 1, j];
                        GameObject rightDot = board._AllDots[i + 1, j];
                            try
                            {
                                if (leftDot != null && rightDot != null)
                                {
                                    DotsController rightDotsController = rightDot.GetComponent<DotsController>();
                                    DotsController leftDotsController = leftDot.GetComponent<DotsController>();
                                    try
                                    {
                                        if (leftDot != null && rightDot != null)
                                        {
                                            if (leftDot != null && leftDot != null)
                                            {
                                                // Tags carry the colour, so equal tags on both sides
                                                // make a horizontal triple. Bomb effects are applied
                                                // before the three pieces are marked.
                                                if (leftDot.tag == currentDot.tag && rightDot.tag == currentDot.tag)
                                                {

                                                    currentmatches.Union(IsRowBOMB(leftDotsController, currentDotsController, rightDotsController));
                                                    currentmatches.Union(IsColumnBOMB(leftDotsController, currentDotsController, rightDotsController));
                                                    currentmatches.Union(IsAdjacentBomb(leftDotsController, currentDotsController, rightDotsController));
                                                    GetNearByPieces(leftDot, currentDot, rightDot);

                                                }
                                            }

                                        }
                                    }
                                    catch (System.Exception)
                                    {


                                    }
                                }
                            }
                            catch (System.Exception)
                            {


                            }
                    }
                        

                    // The same test runs vertically, with j + 1 above and j - 1 below.
                    if (j > 0 && j < (board.m_Height-1))
                    {
                        GameObject upDot = board._AllDots[i, j + 1];
                        GameObject downDot = board._AllDots[i, j - 1];
                            try {  
                                    if (upDot!=null && downDot != null)
                                {
                                    DotsController downDotsController = downDot.GetComponent<DotsController>();
                                        DotsController upDotsController = upDot.GetComponent<DotsController>();
                                        try
                                        {
                                            if (upDot != null && downDot != null)
                                            {
                                                if (upDot != null && downDot != null)
                                                {
                                                    if (upDot.tag == currentDot.tag && downDot.tag == currentDot.tag)
                                                    {
                                                        currentmatches.Union(IsColumnBOMB(upDotsController, currentDotsController, downDotsController));
                                                        currentmatches.Union(IsRowBOMB(upDotsController, currentDotsController, downDotsController));
                                                        currentmatches.Union(IsAdjacentBomb(upDotsController, currentDotsController, downDotsController));
                                                        GetNearByPieces(upDot, currentDot, downDot);
                                                    }
                                                }
                                            }
                                        }
                                        catch (System.Exception)
                                        {


                                        }



                                    }
                            }
                            catch (System.Exception)
                            {


                            }
                    }
                    


                }
                 }
                catch (System.Exception)
                {


                }
            }
        }
    }

    /// <summary>
    /// Marks every piece on the whole board whose tag equals color. The stars effect appears at
    /// this component's own position and is removed after two seconds. A tag no piece carries marks
    /// nothing, but both sounds still play.
    /// </summary>
    public void MatchPiecesOfColor(string color)
    {
        MusicController.Instance.ColorBombSound();
        GameObject Star = Instantiate(Stars, transform.position, Quaternion.identity);
        Destroy(Star, 2f);
        for (int i = 0;i<board.m_Width; i++)
        {
            for(int j =0;j<board.m_Height; j++)
            {
                try
                {


                    if (board._AllDots[i, j]!=null)
                    {
                        if (board._AllDots[i, j].tag == color)
                        {
                            board._AllDots[i, j].GetComponent<DotsController>()._IsMatch = true;
                        }

                    }
                }
                catch (System.Exception)
                {


                }
                
            }
        }
        MusicController.Instance.ThreeAndFourMatch();
    }

    /// <summary>
    /// Collects and marks the 3x3 block centred on (column, row), clipped to the board. At corner
    /// (0, 0), only cells (0,0), (0,1), (1,0) and (1,1) lie inside, so at most four pieces are
    /// taken.
    /// </summary>
    List<GameObject> GetAdjacentPieces(int column,int row)
    {
        List<GameObject> dots = new List<GameObject>();
        for (int i = column-1;i<=column+1;i++)
        {
            for(int j=row-1;j<=row+1;j++)
            {
                if (i >= 0 && i < board.m_Width&&j>=0&&j<board.m_Height)
                {
                    try
                    {


                   
                    if (board._AllDots[i, j] != null)
                    {
                        dots.Add(board._AllDots[i, j]);
                        board._AllDots[i, j].GetComponent<DotsController>()._IsMatch = true;
                    }
                }
                    catch (System.Exception)
                    {


                    }
                }
            }
        }
        return dots;
    }
    /// <summary>
    /// Walks every row index of the given column, marking each piece found and returning them in
    /// order of increasing row.
    /// </summary>
    List<GameObject> GetColumnPieces(int Column)
    {
        List<GameObject> dots = new List<GameObject>();
        for (int i = 0; i < board.m_Height; i++)
        {
            try
            {


          
            if (board._AllDots[Column, i] != null)
            {
                DotsController dotsController = board._AllDots[Column, i].GetComponent<DotsController>();
                // A row bomb inside a cleared column also fires, so its row gets marked too. It is
                // marked first and fires only once, so crossing bombs do not call each other forever.
                bool marked = dotsController._IsMatch;
                dotsController._IsMatch = true;
                if (dotsController.isRowBomb && !marked)
                    dots.Union(GetRowPieces(i)).ToList();
                dots.Add(board._AllDots[Column, i]);
            }
            }
            catch (System.Exception)
            {


            }
        }
        return dots;
    }
    /// <summary>
    /// Walks every column index of the given row in the same way, with column bombs taking the role
    /// row bombs have in GetColumnPieces.
    /// </summary>
    List<GameObject> GetRowPieces(int Row)
    {
        List<GameObject> dots = new List<GameObject>();
        for (int i = 0; i < board.m_Width; i++)
        {
            try
            {
                if (board._AllDots[i, Row] != null)
                {
                    DotsController dotsController = board._AllDots[i, Row].GetComponent<DotsController>();
                    // A column bomb inside a cleared row also fires in the same way, once.
                    bool marked = dotsController._IsMatch;
                    dotsController._IsMatch = true;
                    if (dotsController.isColumnBomb && !marked)
                        dots.Union(GetColumnPieces(i)).ToList();
                    dots.Add(board._AllDots[i, Row]);
                }
        }
            catch (System.Exception)
            {


            }
    }
        return dots;
    }

    /// <summary>
    /// Makes a bomb from a swipe that matched. If the swiped piece matched, it becomes the bomb;
    /// otherwise the swap partner does, if it matched. Its match flag is cleared first, so the new
    /// bomb no longer counts as matched.
    /// </summary>
    public void CheckBombs()
    {
        try
        {


      
        if (board.currentDot!=null)
        {
            if (board.currentDot._IsMatch)
            {
                board.currentDot._IsMatch = false;
                // A mostly horizontal swipe (above -45 up to 45, or at least 135, or below -135)
                // gives a row bomb; any other gives a column bomb. A swipe at 30 degrees makes a
                // row bomb, one at 100 a column bomb.
                if ((board.currentDot.swipeangle >-45 && board.currentDot.swipeangle <= 45)|| (board.currentDot.swipeangle < -135 || board.currentDot.swipeangle >= 135))
                {
                        board.currentDot.MakeRowBomb();
                }
                else
                {
                        board.currentDot.MakeColumnBomb();
                }
                
                
            }
            
            else if (board.currentDot.OtherDot!=null)
            {
                    // The partner follows the same angle rule, because only the swiped piece
                    // stores swipeangle.
                    DotsController otherDotsController = board.currentDot.OtherDot.GetComponent<DotsController>();
                    if (otherDotsController._IsMatch)
                {
                    otherDotsController._IsMatch = false;
                    if ((board.currentDot.swipeangle > -45 && board.currentDot.swipeangle <= 45) || (board.currentDot.swipeangle < -135 || board.currentDot.swipeangle >= 135)) 
                    {

                            otherDotsController.MakeRowBomb();

                        }
                    else
                    {

                        otherDotsController.MakeColumnBomb();
                    }
                }
            }
        }
        }
        catch (System.Exception)
        {


        }
    }

}
