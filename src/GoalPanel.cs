/*
 * Hides the level screen on Awake; the OK button plays a click, shows the screen and hides this
 * panel.
 */
using UnityEngine;

public class GoalPanel : MonoBehaviour
{

    [SerializeField]
    private GameObject LevelScreen;


    void Awake()
    {
        LevelScreen.SetActive(false);
    }


    void Start()
    {

    }

    public void OkBtnClick()
    {
        MusicController.Instance.Buttonclick();
        LevelScreen.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
