/*
 * Drives a level's interface: the score, target and hint-count texts, plus the pause, next-level
 * and buy-hint panels. Pausing, or opening the buy-hint panel, stops the timer and disables the
 * DotsController on every board piece. Resuming re-enables them, unless the level has failed or
 * been completed. UpdateScore compares the stored score with the target once. On success it shows
 * the level-complete object, stops matching, unlocks the next level, stops the timer and, two
 * seconds later, shows the next panel and an interstitial ad. A hint is either spent from the
 * stored count or, when none remain, replaced by the buy-hint panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameController : MonoBehaviour
{
    public Text m_ScoreText, m_TargetText;
    public int m_TargetScore;
    public GameObject  m_PausePanel, m_NextPanel, m_BuyHintPanel;
    public Board m_Board;
    /// <summary>
    /// Counts target completions: it goes from 0 to 1 on the first success, and any nonzero value
    /// blocks both repeat completion and resuming.
    /// </summary>
    int count;
    public TimerController m_TimerController;
    public Text TotalHintText;
    bool isLevelFail;
    FindMatches findmatches;
    HintManager hintmanager;
    /// <summary>
    /// Stays null until the coroutine started in Start finds the tagged object, so every use checks
    /// for null first.
    /// </summary>
    GameObject _levelCompletePrefab;
    

    private void Awake()
    {
    }
    IEnumerator OneSecondPlz()
    {
      
       
        // The tagged search runs one second after Start; FindGameObjectWithTag returns only active
        // objects, so the object must still be active at that moment for it to be found and
        // hidden.
        yield return new WaitForSeconds(1);
        _levelCompletePrefab = GameObject.FindGameObjectWithTag("LevelComplete");
        try
        {
            if (_levelCompletePrefab != null)
            {
                _levelCompletePrefab.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            
        }
       

    }

    void Start()
    {
        // Start expects an object tagged "Board" that carries a HintManager; without one, board is
        // null and the GetComponent call throws.
        GameObject board = GameObject.FindWithTag("Board");
        StartCoroutine(OneSecondPlz());
        hintmanager = board.GetComponent<HintManager>();
        // Hints are shown with a "×" suffix, so 3 hints display as "3×"; the same format is used
        // after a purchase and after spending a hint.
        TotalHintText.text = Helper.GetHints().ToString() + "×";
        findmatches = FindObjectOfType<FindMatches>();
        m_PausePanel.SetActive(false);
        m_NextPanel.SetActive(false);
        m_BuyHintPanel.SetActive(false);
        m_TargetText.text = m_TargetScore.ToString();
    }

    /// <summary>
    /// Only HintClick calls this, when the stored hint count is zero.
    /// </summary>
    private void EnableBuyHintPanel()
    {
        MusicController.Instance.Buttonclick();
        m_TimerController.StopTimer(true);
        m_BuyHintPanel.SetActive(true);
        DisableAllDots();
        
    }
    public void DisableBuyHintPanel()
    {
        MusicController.Instance.Buttonclick();
        m_TimerController.StopTimer(false);
        m_BuyHintPanel.SetActive(false);
        EnableAllDots();
        // The hint text is refreshed here because a purchase made while the panel was open may
        // have changed the count.
        TotalHintText.text = Helper.GetHints().ToString()+"×";
    }
    public void PauseClick()
    {
        
        MusicController.Instance.Buttonclick();
        m_TimerController.StopTimer(true);
        m_PausePanel.SetActive(true);
        DisableAllDots();

    }
    public void ResumeClick()
    {
        MusicController.Instance.Buttonclick();
        m_PausePanel.SetActive(false);
        // Once the level has failed or reached its target, the timer and the pieces stay stopped.
        if (isLevelFail || count > 0)
        {
            return;
        }
        m_TimerController.StopTimer(false);
        EnableAllDots();

    }
    public void HomeClick()
    {
        // Scenes load by build index: 0 here, 1 in LevelSceneLoad, and 2 in RetryClick.
        MusicController.Instance.Buttonclick();
        SceneManager.LoadScene(0);
    }
    public void LevelSceneLoad()
    {
        MusicController.Instance.Buttonclick();
        SceneManager.LoadScene(1);
    }
    public void RetryClick()
    {
        MusicController.Instance.Buttonclick();
        SceneManager.LoadScene(2);
    }
    public void LoadNextLevel()
    {
        MusicController.Instance.Buttonclick();
        // This needs an object tagged "LC" with a LevelController; after asking it to load the
        // next level, the level-complete object is hidden again.
        GameObject lc = GameObject.FindGameObjectWithTag("LC");
        lc.GetComponent<LevelController>().LoadNextLevel();
        try
        {
            if (_levelCompletePrefab != null)
            {
                _levelCompletePrefab.SetActive(false);
            }
        }
        catch (Exception)
        {

        }
        
    }
    public void SoundClicked()
    {
        
        MusicController.Instance.Buttonclick();
        Helper.SetSoundState(!Helper.isSoundOn());
        
    }
    /// <summary>
    /// After this call, UpdateScore ignores new scores and ResumeClick leaves the timer and pieces
    /// stopped.
    /// </summary>
    public void LevelFailActivate()
    {
        m_TimerController.StopTimer(true);
        isLevelFail = true;
    }
    public void UpdateScore()
    {       
        if (isLevelFail || m_NextPanel.active)
        {
            Debug.Log("Active Bro");
            return;
        }
        m_ScoreText.text = Helper.GetScore().ToString();
         // For example, with a target of 500 and a score of 520, count goes from 0 to 1 and the
         // completion steps run; a later call at 530 sees count at 1 and returns.
         if(m_TargetScore <= Helper.GetScore())
         {

             if(count >= 1)
             {
                Debug.Log("Wapis");
                 return;
             }
             else
             {
                 count++;
                 
                 try
                 {
                     if (_levelCompletePrefab != null)
                     {
                          _levelCompletePrefab.SetActive(true);
                     }
                 }
                 catch (Exception)
                 {

                 }

                 // Matching stops first so no further matches are made after completion; then the
                 // next level is unlocked and the timer stops.
                 findmatches.StopMatching();
                 GameObject lc = GameObject.FindGameObjectWithTag("LC");
                 lc.GetComponent<LevelController>().OpenNextLevel();
                m_TimerController.StopTimer(true);

                StartCoroutine(ShowLevelCompletePanel());
             }
         }
    }

    IEnumerator ShowLevelCompletePanel()
    {

        // The pieces stay enabled for two seconds after completion; then they are disabled, the
        // next panel opens and an interstitial is requested.
        yield return new WaitForSeconds(2);
       
            DisableAllDots();
            m_NextPanel.SetActive(true);
            AdManager.Instanse.ShowInterstitial();

    }

    public void HintClick()
    {
        // Clicks while a hint is already showing are ignored, so no second hint is spent.
        if (hintmanager.isHint)
        {
            return;
        }
        MusicController.Instance.Buttonclick();
        // One hint is deducted only after the board shows it; with a count of zero, the buy panel
        // opens instead.
        if (Helper.GetHints() > 0)
        {
            m_Board.EnableHint();
            Helper.AddHints(-1);
            TotalHintText.text = Helper.GetHints().ToString() + "×";
        }
        else
        {
            EnableBuyHintPanel();
        }

    }
    void DisableAllDots()
    {
        // The loops cover every cell of width × height, skip empty cells, and swallow exceptions
        // per cell so one failing piece does not stop the loop.
        for (int i = 0; i < m_Board.m_Width; i++)
        {
            for (int j = 0; j < m_Board.m_Height; j++)
            {
                try
                {
                    if (m_Board._AllDots[i, j] != null)
                    {
                        m_Board._AllDots[i, j].GetComponent<DotsController>().enabled = false;
                    }
                }
                catch (Exception)
                {

                    
                }
                
                
            }
        }
    }
    void EnableAllDots()
    {
        
        // This mirrors DisableAllDots, with the same empty-cell check and per-cell exception
        // handling.
        for (int i = 0; i < m_Board.m_Width; i++)
        {
            for (int j = 0; j < m_Board.m_Height; j++)
            {
                try
                {
                    if (m_Board._AllDots[i, j] != null)
                    {
                        m_Board._AllDots[i, j].GetComponent<DotsController>().enabled = true;
                    }
                }
                catch (Exception)
                {


                }
            }
        }
    }
    public void Buy5Hints()
    {
        // The purchase methods only forward to Purchaser; the hint text updates when the buy-hint
        // panel is closed.
        Purchaser.Instanse.Buy5Hint();
    }
    public void Buy10Hints()
    {
        Purchaser.Instanse.Buy10Hint();
    }
    public void Buy25Hints()
    {
        Purchaser.Instanse.Buy25Hint();
    }
    public void Buy60Hints()
    {
        Purchaser.Instanse.Buy60Hint();
    }
    public void Buy125Hints()
    {
        Purchaser.Instanse.Buy125Hint();
    }
    private void Update()
    {
        // In Unity, Escape also receives the Android back button, so either one opens the pause
        // panel.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PauseClick();
        }
    }

   


}
