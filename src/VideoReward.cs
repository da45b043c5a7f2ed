/*
 * Drives a rewarded-video button. Update keeps the button's state and label in step with video
 * availability, and DoReward shows an AdMob video while Foreground covers the UI. The ad callbacks
 * then open a purchase status popup and grant the reward through CompleteReward. _showingAd blocks
 * a second request while a video is up, and _alreadySeenVideo makes the button single-use for this
 * component. The popup goes to whichever of MapLevelUIManager, MenuLogic2d or
 * PinballCadetMainMenuManager has an instance, checked in that order.
 */
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VideoReward : TrickBehaviour2D
{
    /// <summary>
    /// Chooses both the label texts in Update and what CompleteReward grants.
    /// </summary>
    public GlobalDeclarations.PurchaseResult RewardType;

    [Tooltip("Use this to block the UI while the video ys playing")]
    public GameObject Foreground;

    private Button _button;
    private TextMeshProUGUI _buttonLabel;
    private bool _alreadySeenVideo;
    private bool _showingAd;

    // Use this for initialization
    private void Start()
    {
        _button = GetComponent<Button>();
        // Starts disabled; the first Update sets it from video availability.
        _button.interactable = false;
        _buttonLabel = transform.Find("Label").GetComponent<TextMeshProUGUI>();

        _alreadySeenVideo = false;
    }

    private void OnEnable()
    {
        if (Foreground != null)
        {
            // Clears any blocking overlay left from an earlier showing.
            Foreground.SetActive(false);
        }
    }

    private void Update()
    {
        // Exceptions, such as a null AdManager.Instance, are swallowed, so the label logic simply
        // tries again next frame.
        try
        {
            // While a video is showing or after one was seen, the label reads AlreadyWatched and
            // the interactable state is left as it is.
            if (!_alreadySeenVideo && !_showingAd)
            {
                bool rewardedVideoAvailable = AdManager.Instance.IsRewardedVideoAvailable();
                _button.interactable = rewardedVideoAvailable;


                // With no video available, a credit refill still lets the player press for a free
                // game. Other reward types are disabled with NoVideoAvailable. With a video
                // available, any type other than ExtraBallAwarded or a credit refill keeps
                // whatever label it already had.
                if (!rewardedVideoAvailable && RewardType == GlobalDeclarations.PurchaseResult.CreditsRefillVideo)
                {
                    _button.interactable = true;
                    _buttonLabel.text = GlobalStrings.FreeGame;
                }
                else if (RewardType == GlobalDeclarations.PurchaseResult.CreditsRefillVideo)
                {
                    _buttonLabel.text = GlobalStrings.WatchToPlay;
                }
                else
                {
                    if (!GetComponent<Button>().interactable)
                    {
                        _buttonLabel.text = GlobalStrings.NoVideoAvailable;
                    }
                    else if (RewardType == GlobalDeclarations.PurchaseResult.ExtraBallAwarded)
                    {
                        _buttonLabel.text = GlobalStrings.ExtraBall;
                    }
                }
            }
            else
            {
                _buttonLabel.text = GlobalStrings.AlreadyWatched;
            }
        }
        catch (System.Exception)
        {
        }
    }

    public void DoReward()
    {
        if (_showingAd)
        {
            return;
        }

        // Set before anything else so repeated taps during the show are ignored until a callback
        // clears it.
        _showingAd = true;

        GetComponent<Button>().interactable = false;

        if (Foreground != null)
        {
            Foreground.SetActive(true);
        }

        switch (GlobalDeclarations.SelectedAdNetwork)
        {
            case GlobalDeclarations.AdNetworks.Admob:
                // The skip handler fills two of the callback slots; the started callback pauses
                // the music.
                AdManager.Instance.ShowAdMobRewardedVideoAd(FailedToLoadCallback, SuccessCallback,
                    SkippedOrLeftAppCallback, SkippedOrLeftAppCallback, AdStartedCallback);
                break;
            case GlobalDeclarations.AdNetworks.Chartboost:
                break;
        }
    }

    /// <summary>
    /// param is not used; it lets this method serve as the status popup's Action&lt;string&gt;
    /// close callback.
    /// </summary>
    public void CompleteReward(string param)
    {
        switch (RewardType)
        {
            case GlobalDeclarations.PurchaseResult.RewardDuplicated:
                MenuLogic2d.Instance.DuplicateCoinReward();
                break;
            case GlobalDeclarations.PurchaseResult.ExtraBallAwarded:
                GameLogic2d.Instance.ContinueWithExtraBalls(1);
                break;
            case GlobalDeclarations.PurchaseResult.CreditsRefillVideo:
            case GlobalDeclarations.PurchaseResult.CreditsRefillSocial:

                // Closing with false keeps the launch button disabled, because the next scene is
                // loaded straight away.
                if (PinballCadetMainMenuManager.Instance != null)
                {
                    PinballCadetMainMenuManager.Instance.CloseOutOfCreditsPopUp(false);
                    PinballCadetMainMenuManager.Instance.LoadNextScene();
                }
                else if (MenuLogic2d.Instance != null)
                {
                    MenuLogic2d.Instance.CloseOutOfCreditsPopUp();
                    MenuLogic2d.Instance.ForceReload();
                }
    
                break;
        }
    }

    #region Ad Callbacks Code

    public void AdStartedCallback(object sender, System.EventArgs args)
    {
        try
        {
            Debug.Log("Ad Started");
            // Pauses the game music while the video plays.
            MusicManager.Instance.SetPause(true);
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    public void SuccessCallback(object sender, Reward args)
    {
        try
        {
            Debug.Log("Video completed - Offer a reward to the player");

            // The reward is granted right away and the popup gets no close callback. If no manager
            // instance exists, nothing is granted but the video still counts as seen.
            if (MapLevelUIManager.Instance != null)
            {
                MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(string.Empty);
            }
            else if (MenuLogic2d.Instance != null)
            {
                MenuLogic2d.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(string.Empty);
            }
            else if (PinballCadetMainMenuManager.Instance != null)
            {
                PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(RewardType, null);
                CompleteReward(string.Empty);
            }

            _alreadySeenVideo = true;

            CommonCallbackCode();
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    public void SkippedOrLeftAppCallback(object sender,System.EventArgs args)
    {
        try
        {
            Debug.Log("Video was skipped - Do NOT reward the player - But reward anyway :)");

            if (MapLevelUIManager.Instance != null)
            {
                // Unlike the success path, the reward is deferred: CompleteReward is handed to the
                // popup as its close callback.
                MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
            }
            else if (MenuLogic2d.Instance != null)
            {
                MenuLogic2d.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
            }
            else if (PinballCadetMainMenuManager.Instance != null)
            {
                PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(RewardType, CompleteReward);
            }

            _alreadySeenVideo = true;
            CommonCallbackCode();
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    public void FailedToLoadCallback(object sender, AdFailedToLoadEventArgs args)
    {
        try
        {
            Debug.Log("Video failed to load");
            // The video is not marked as seen, so Update goes back to setting the button from
            // availability on the next frame.
            _showingAd = false;

            if (Foreground != null)
            {
                Foreground.SetActive(false);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    private void CommonCallbackCode()
    {
        try
        {
            // Leaves the button disabled; with _alreadySeenVideo set, Update no longer re-enables
            // it.
            GetComponent<Button>().interactable = false;
            _showingAd = false;

            if (Foreground != null)
            {
                Foreground.SetActive(false);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }
    }

    #endregion
}
