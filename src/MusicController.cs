/*
 * Five public methods each hand one of the serialized clips to Play, which checks Helper.isSoundOn
 * on every call rather than caching it. Instance is assigned in Start, so callers can reach the
 * kept copy through it only once that Start has run.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds, each through the AudioSource and only while sound is on. One instance
/// survives scene changes; a second copy destroys itself.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController Instance
    {
        get; set;
    }

    [SerializeField]
    private AudioSource m_AudioSource;
    [SerializeField]
    private AudioClip m_ButtonClick;
    [SerializeField]
    private AudioClip m_ThreeAndFourMatch;
    [SerializeField]
    private AudioClip m_AdjacentBomb;
    [SerializeField]
    private AudioClip m_RowAndColumnMatch;
    [SerializeField]
    private AudioClip m_ColorBomb;

    private void Start()
    {
        // A copy built when a scene reloads meets the kept Instance here. The return stops it from
        // replacing Instance or surviving.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        // Keeps the kept copy, with its AudioSource and clips, alive across LoadScene calls.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Buttonclick()
    {
        Play(m_ButtonClick);
    }

    public void ThreeAndFourMatch()
    {
        Play(m_ThreeAndFourMatch);
    }

    public void AdjacentBombSound()
    {
        Play(m_AdjacentBomb);
    }

    public void RowAndColumnMAtch()
    {
        Play(m_RowAndColumnMatch);
    }

    public void ColorBombSound()
    {
        Play(m_ColorBomb);
    }

    void Play(AudioClip clip)
    {
        // A sound setting changed mid-scene applies from the next clip on.
        if (Helper.isSoundOn())
        {
            m_AudioSource.PlayOneShot(clip);
        }
    }
}
