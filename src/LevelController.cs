using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unlocks and opens the next level. Level numbers count from 0 and level buttons from 1.
/// </summary>
public class LevelController : MonoBehaviour
{
    public void OpenNextLevel()
    {
        // The next level is GetLevelNumber() + 1, and its button is one more than that.
        Helper.SetButtonNumber(Helper.GetLevelNumber() + 2);
    }

    public void LoadNextLevel()
    {
        Helper.SetLevelNumber(Helper.GetLevelNumber() + 1);
        SceneManager.LoadScene(2);
    }
}
