/*
 * Shows a hint particle on one piece that has a possible move. HintOn arms the hint. While armed
 * and with no hint showing, Update tries every frame to pick a random piece for which
 * board.SwitchAndCheckPieces returns true with a right or up swap, and spawns the particle there.
 * DestroyHint, which OnMouseDown calls on each press, removes a shown particle and disarms.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintManager : MonoBehaviour
{
    private Board board;
    public GameObject hintParticle;
    public GameObject currentHint;
    public bool isHint;
    void Start()
    {
        isHint = false;
        GameObject go = GameObject.FindWithTag("Board");
        board = go.GetComponent<Board>();
    }
    public void HintOn()
    {
        isHint = true;
    }
   
    // Update is called once per frame
    void Update()
    {
        if (currentHint == null && isHint)
        {
            MarkHint();
        }
    }

   /// <summary>
   /// Testing only right and up swaps still covers every neighbouring pair once, since a left or
   /// down swap is the right or up swap of the other piece. A piece passing both tests is added
   /// twice, which doubles its chance in the random pick.
   /// </summary>
   List<GameObject> FindMovableDots()
    {
        List<GameObject> movableDots = new List<GameObject>();
        for(int i=0;i<board.m_Width;i++)
        {
            for(int j=0;j<board.m_Height;j++)
            {
                try
                {
                    if (board._AllDots[i, j] != null)
                        {
                        if (i< board.m_Width -1)
                            {
                                if (board.SwitchAndCheckPieces(i,j,Vector2.right))
                                {
                                    movableDots.Add(board._AllDots[i, j]);

                                }
                            }
                        if (j < board.m_Height - 1)
                        {
                            if (board.SwitchAndCheckPieces(i, j, Vector2.up))
                            {
                                movableDots.Add(board._AllDots[i, j]);

                            }
                        }
                    }
                }
                catch (System.Exception)
                {


                }
            }
        }
        return movableDots;
    }
    GameObject PickOneRandomly()
    {
        List<GameObject> possibleDots = FindMovableDots();
        if(possibleDots.Count>0)
        {
            // Random.Range with int bounds excludes the upper bound, giving an index from 0 to
            // Count - 1.
            int randomIndex = Random.Range(0, possibleDots.Count);
            return possibleDots[randomIndex];
        }
        return null;
    }
    void MarkHint()
    {
        // With no movable piece nothing is spawned, so currentHint stays null and Update retries
        // on the next frame.
        GameObject move = PickOneRandomly();
        try
        {
            if (move != null)
            {
                currentHint = Instantiate(hintParticle, move.transform.position, Quaternion.identity);
            }
        }
        catch (System.Exception)
        {


        }
    }
  
    /// <summary>
    /// Disarms only when a hint was showing. A press while armed but before any hint appears leaves
    /// isHint set, so a hint still appears afterwards.
    /// </summary>
    public void DestroyHint()
    {
        try
        {
            if (currentHint != null)
            {
                Destroy(currentHint);
                currentHint = null;
                 isHint = false;
            }
        }
        catch (System.Exception)
        {


        }
    }
}
