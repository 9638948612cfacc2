/*
 * Static wrappers that keep player progress and settings in PlayerPrefs under fixed keys: score,
 * high score, sound state, level number, a button number, a remove-ads value and a hint count.
 * Each getter supplies a default when its key is missing.
 */
using UnityEngine;

public class Helper 
{
    const string SCORE_KEY = "HIGH_SCORE";
    const string COINS_KEY = "COINS";
    const string SOUND_KEY = "SOUND";
    

    public static int GetScore()
    {
       return PlayerPrefs.GetInt(SCORE_KEY, 0);
    }

    /// <summary>
    /// Adds to the stored total rather than replacing it: a stored 120 plus AddScore(30) leaves
    /// 150.
    /// </summary>
    public static void AddScore(int hs)
    {
        int score = GetScore();
        score += hs;
        PlayerPrefs.SetInt(SCORE_KEY, score);
    }
    public static void ResetScore()
    {
        PlayerPrefs.SetInt(SCORE_KEY, 0);
    }

    /// <summary>
    /// Sound is on by default, and any stored value other than 1 counts as off.
    /// </summary>
    public static bool isSoundOn()
    {
        int value = PlayerPrefs.GetInt(SOUND_KEY, 1);
        if(value == 1)
        {
            return true;
        }
        return false;
    }

    public static void SetSoundState(bool isOn)
    {
        int state;
        if (isOn)
        {
            state = 1;
        }
        else
        {
            state = 0;
        }
        PlayerPrefs.SetInt(SOUND_KEY, state);
    }
    public static void SetLevelNumber(int number)
    {
        PlayerPrefs.SetInt("LN", number);
    }

    public static int GetLevelNumber()
    {
        return PlayerPrefs.GetInt("LN", 0);
    }

    /// <summary>
    /// Only ever raises the stored value: with 4 stored, SetButtonNumber(3) changes nothing and
    /// SetButtonNumber(6) stores 6. Against the default of 1, numbers of 1 or less are never
    /// written.
    /// </summary>
    public static void SetButtonNumber(int number)
    {
        Debug.Log(number);
        int i = PlayerPrefs.GetInt("BN", 1);
        if (number > i)
        {
            PlayerPrefs.SetInt("BN", number);
            Debug.Log(number);
        }
    }

    public static int GetButtonNumber()
    {
        return PlayerPrefs.GetInt("BN", 1);
    }

 
    public static void SetRemoveAdsValue(int number)
    {
        PlayerPrefs.SetInt("Removeads",number);
    }
    public static int GetRemoveAdsValue()
    {
        return PlayerPrefs.GetInt("Removeads", 0);
    }
    /// <summary>
    /// With nothing stored, the count starts from the default of 3, so AddHints(2) stores 5. A
    /// negative argument lowers the count.
    /// </summary>
    public static void AddHints(int hint)
    {

        int hints = GetHints() + hint;
        Debug.Log(GetHints());
        PlayerPrefs.SetInt("Hint", hints);
        Debug.Log(GetHints());
    }

    public static int GetHints()
    {
        return PlayerPrefs.GetInt("Hint", 3);
    }

    public static int GetHighScore()
    {
        // "HS" is a separate key from SCORE_KEY, so the two scores are stored independently.
        return PlayerPrefs.GetInt("HS", 0);
    }
    public static void SetHighScore(int hs)
    {
        PlayerPrefs.SetInt("HS", hs);
    }
   
}
