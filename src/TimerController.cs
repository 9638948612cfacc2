using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's countdown. At zero the level fails and the fail panel shows; its buttons are
/// GameController's RetryClick and HomeClick.
/// </summary>
public class TimerController : MonoBehaviour
{
    [SerializeField]
    private float m_TimeLeft = 120f;
    [SerializeField]
    private Text m_TimerText;
    [SerializeField]
    private GameObject m_FailPanel;
    [SerializeField]
    private GameController m_GameController;
    bool isStopped;

    void Start()
    {
        m_FailPanel.SetActive(false);
        m_TimerText.text = Mathf.CeilToInt(m_TimeLeft).ToString();
    }

    /// <summary>
    /// True stops the countdown, false lets it run again.
    /// </summary>
    public void StopTimer(bool stop)
    {
        isStopped = stop;
    }

    void Update()
    {
        if (isStopped || m_TimeLeft <= 0)
        {
            return;
        }
        m_TimeLeft -= Time.deltaTime;
        if (m_TimeLeft <= 0)
        {
            m_TimeLeft = 0;
            m_GameController.LevelFailActivate();
            m_FailPanel.SetActive(true);
        }
        m_TimerText.text = Mathf.CeilToInt(m_TimeLeft).ToString();
    }
}
