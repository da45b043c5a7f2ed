/*
 * Runs the main menu. Start stores the level, chapter and board choices in PlayerPrefs and begins
 * loading the next scene in the background with activation held back. The launch button goes
 * through OpenOutOfCreditsPopUpIfNeeded, which either shows the out-of-credits popup or calls
 * LoadNextScene. That shows CloseScene and, after a fixed 2.7 second wait, lets the preloaded
 * scene activate. Each popup pair activates the panel object and calls OpenPanel on its
 * LevelPanelManager, or calls ClosePanel. The static Instance lets other components, such as the
 * video reward button, reach this menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PinballCadetMainMenuManager : TrickBehaviour2D
{
    /// <summary>
    /// Set in Awake with no check, so the most recently awoken menu wins; other code tests it
    /// against null to pick this menu over other managers.
    /// </summary>
    public static PinballCadetMainMenuManager Instance;

    public GameObject OutOfCreditsPopUp;
    public GameObject StatsPopUp;
    public GameObject MiniShopPopUp;
    public GameObject LeaderBoardsPopUp;
    public GameObject CreditsPopUp;
    public GameObject PurchaseStatusPopUp;
    public GameObject CloseScene;
    public Button LaunchButton;

    public string NextSceneName;
    private string _nextScene;

    /// <summary>
    /// Handle of the background load started from Start and released in ChangeScene.
    /// </summary>
    private AsyncOperation async;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    private void Start()
    {
        bool isTutorialComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;

        _nextScene = NextSceneName;

        // Rewritten on every menu start, overwriting whatever an earlier scene stored: level
        // 10000, chapter 1 and the Pinball Cadet board and base names.
        PlayerPrefs.SetInt("LevelNumber", 10000);
        PlayerPrefs.SetInt("ChapterNumber", 1);

        PlayerPrefs.SetString("BoardCustomPrefab", GlobalDeclarations.LevelBoardNames.PinballCadetBoard.ToString());
        PlayerPrefs.SetString("BaseBoardCustomPrefab", GlobalDeclarations.BaseBoardNames.PinballCadetBase.ToString());
        
        StartCoroutine(StartSceneLoad(_nextScene));
    }

    private void Update()
    {
        // Escape is also the Android back key, so back quits the application from this menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public IEnumerator StartSceneLoad(string sceneName)
    {
        try
        {
            async = SceneManager.LoadSceneAsync(sceneName);
            // Holding activation keeps the loaded scene from replacing the menu until ChangeScene
            // releases it, while loading itself carries on.
            async.allowSceneActivation = false;
        }
        catch (Exception)
        {
            // If starting the async load throws, fall back to a blocking load, which switches
            // scenes at once.
            SceneManager.LoadScene(_nextScene);
        }

        yield return async;
    }

    public void LoadNextScene()
    {
        // CloseScene is shown first, and ChangeScene's 2.7 s wait gives it time on screen before
        // the switch.
        CloseScene.SetActive(true);

        try
        {
            LoadSceneAsync();
        }
        catch (Exception)
        {
            SceneManager.LoadScene(_nextScene);
        }
    }

    public void LoadSceneAsync()
    {
        StartCoroutine(ChangeScene());
    }

    public IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(2.7f);

        // While allowSceneActivation is false Unity reports progress no higher than 0.9, so this
        // waits until all but activation is done; at 0.55, for example, it logs and checks again
        // next frame.
        while (async.progress < 0.9f)
        {
            Debug.Log("Scene Load Progress: " + async.progress);
            yield return null;
        }

        async.allowSceneActivation = true;
    }

    public void LaunchGame()
    {
        OpenOutOfCreditsPopUpIfNeeded();
    }

    private void OpenOutOfCreditsPopUpIfNeeded()
    {
        MusicManager.Instance.PlayBigButtonPressedSound();
        // Disabled at once so repeated presses cannot start a second launch;
        // CloseOutOfCreditsPopUp turns it back on when resetButton is true.
        LaunchButton.interactable = false;
        bool isTutorialComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;

        // The credit count itself is not read here. With infinite credits, or before the controls
        // tutorial is done, play starts directly; otherwise the out-of-credits popup opens. On a
        // first run with the tutorial unfinished, for example, this goes straight to
        // LoadNextScene.
        if (!InventoryManager.IsInfiniteCredits() && isTutorialComplete)
        {
            OpenOutOfCreditsPopUp();
        }
        else
        {
            LoadNextScene();
        }
    }

    /// <summary>
    /// Sets the dialog's status before showing it, and hands callback to the panel as its
    /// CloseDialogCallback.
    /// </summary>
    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
    {
        LevelPanelManager lpm = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
        PurchaseResultDialog resultDialog = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();
        lpm.CloseDialogCallback = callback;
        resultDialog.SetStatus(result);

        PurchaseStatusPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void OpenOutOfCreditsPopUp()
    {
        LevelPanelManager lpm = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();

        OutOfCreditsPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    /// <summary>
    /// VideoReward passes false when it moves straight on to the next scene, so the launch button
    /// stays disabled and only the plain button sound plays.
    /// </summary>
    public void CloseOutOfCreditsPopUp(bool resetButton = true)
    {
        if (resetButton)
        {
            MusicManager.Instance.PlayBigButtonPressedSound();
            LaunchButton.interactable = true;
        }

        MusicManager.Instance.PlayButtonPressedSound();
        OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenStatsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager lpm = StatsPopUp.GetComponent<LevelPanelManager>();

        StatsPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void CloseStatsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        StatsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenMiniShopPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager lpm = MiniShopPopUp.GetComponent<LevelPanelManager>();

        MiniShopPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void CloseMiniShopPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        MiniShopPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenLeaderboardsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager lpm = LeaderBoardsPopUp.GetComponent<LevelPanelManager>();

        LeaderBoardsPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void CloseLeaderboardsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LeaderBoardsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager lpm = CreditsPopUp.GetComponent<LevelPanelManager>();

        CreditsPopUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void CloseCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        CreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OnKickstarterButtonPressed()
    {
        HelperMethods.OpenUrl(GlobalDeclarations.KickstarterURL);
    }

    public void OnOpenTricksFacebookPressed()
    {
        HelperMethods.OpenFbUrl(GlobalDeclarations.TrickFacebookPageId);
    }

    public void OnOpenSolbeTecsFacebookPressed()
    {
        HelperMethods.OpenFbUrl(GlobalDeclarations.SolbeTeckFacebookPageId);
    }
}
