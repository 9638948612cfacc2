/*
 * Centres the camera over the Board found in the scene and sets the orthographic size so that the
 * larger board dimension fits with padding. The Board is looked up again on each ResizeCamera
 * call, which runs from Start here and from Board.Start.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour {

    private Board board;

    public float cameraOffset = -10f;
    public float aspectRatio = 0.625f;
    public float padding= 2;
  public  float YOffset=1;

	// Use this for initialization
	void Start () {
            ResizeCamera();
    }
	
	/// <summary>
	/// With no Board in the scene, this does nothing, and any exception while repositioning is
	/// swallowed.
	/// </summary>
	public void ResizeCamera()
    {
        board = FindObjectOfType<Board>();

        try
        {
            if (board != null)
            {
                      // Passing the last column and row indices puts the centre at half of each; a
                      // width of 9 gives x = 4.
                      RepositionCamera(board.m_Width - 1, board.m_Height - 1);
            }
        }
        catch (System.Exception ex)
        {
            
        }
    }

    void RepositionCamera(float x, float y)
    {
      Vector3 tempPosition = new Vector3(x / 2, y / 2, cameraOffset);
      
        transform.position = tempPosition;
        if (board.m_Width >= board.m_Height)
        {
            // Width 9 gives 4.5, plus padding 2, plus 2 * (1 / 0.625) = 3.2, so 9.7 with the defaults.
            Camera.main.orthographicSize = (board.m_Width) / 2f + padding + (2*(YOffset / aspectRatio));
            Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, cameraOffset);
        }
        else
        {
            // A taller board uses height instead: a height of 10 gives 5 + 2 + 2 = 9, and the
            // camera sits half a unit above the centre.
            Camera.main.orthographicSize = (board.m_Height) / 2f + (padding) + (2*YOffset);
            Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y+.5f, cameraOffset);
        }
    }
}
