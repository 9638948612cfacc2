/*
 * Handles the bottom-bar buttons: remove ads, share, rate, leaderboard and the sound toggle, each
 * playing the button-click sound through MusicController first. The remove-ads button is disabled
 * whenever Helper reports the stored flag as 1; this is checked on Start and right after a
 * purchase request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class BottomBarController : MonoBehaviour {
	[SerializeField]
	private Image soundImage;
	[SerializeField]
	private Sprite soundOn;
	[SerializeField]
	private Sprite soundOff;

    [SerializeField]
    private Button IapButton;

    // Use this for initialization
    void Start () {
        iap();
        UpdateSound();
	}

    /// <summary>
    /// If ads are already removed, the button is only disabled; otherwise the purchase is requested
    /// and the flag is checked again straight away.
    /// </summary>
    public void RemoveAdClicked()
    {
        if (Helper.GetRemoveAdsValue() == 1)
        {
            Debug.Log("Ad Removed");
            IapButton.interactable = false;
        }
        else
        {
            Debug.Log("Ad Showing");
            MusicController.Instance.Buttonclick();
            Purchaser.Instanse.BuyAdFreeVersion();
            iap();
        }


    }

    private void iap()
    {
        if (Helper.GetRemoveAdsValue() == 1)
        {
            Debug.Log("Ad Removed");
            IapButton.interactable = false;
        }

    }

    public void share()
    {
        Debug.Log("Call Share function");
        MusicController.Instance.Buttonclick();
        // The store page address is built from Application.identifier, so it follows whatever app
        // id is set.
        Share.ShareMessage("Cookie Crush", "Cookie Crush 2018!", "Best Match 3 Puzzle Game Of 2018", "https://play.google.com/store/apps/details?id=" + Application.identifier, "https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Rateus()
    {
        MusicController.Instance.Buttonclick();
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }



	public void ShopClicked()
	{
	}
	public void SoundClicked()
	{
        MusicController.Instance.Buttonclick();

        Debug.Log("Sound Shuffle");
        // The stored sound state is flipped first so that UpdateSound picks the matching icon.
        Helper.SetSoundState(!Helper.isSoundOn());


		UpdateSound ();
	}
    public void ShowHighScore()
	{
        MusicController.Instance.Buttonclick();

        PlayGameScript.ShowLeaderboardsUI();
    }

    /// <summary>
    /// Shows the on or off sprite according to Helper.isSoundOn.
    /// </summary>
    public void UpdateSound(){
		bool sound = Helper.isSoundOn (); //will return true if its on.
		if (sound) {
			soundImage.sprite = soundOn;
		} else {
			soundImage.sprite = soundOff;
		}
      
	}
}
