using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The in-game menu: its pop-ups (out of credits, purchase status, level won, game lost), the
/// kill-cam overlay, the remaining-enemies label and the tilt.
/// </summary>
public class MenuLogic2d : TrickBehaviour2D
{
    public static MenuLogic2d Instance;

    #region public properties

    public GameObject OutOfCreditsPopUp;
    public GameObject PurchaseStatusPopUp;
    public GameObject LevelWonPopUp;
    public GameObject LostGamePopUp;
    public GameObject KillCamOverlay;
    public TextMeshProUGUI RemainingEnemiesLabel;

    public float TiltForce = 5f;

    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    #region pop-ups

    public void CloseOutOfCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
    {
        PurchaseResultDialog.Open(PurchaseStatusPopUp, result, callback);
    }

    /// <summary>
    /// The panel is active before UpdateLevel, whose count-ups run as its coroutines.
    /// </summary>
    public void OpenLevelWonPopUp(int level, string levelName, int stars, int score, int coins)
    {
        LevelPanelManager lpm = LevelWonPopUp.GetComponent<LevelPanelManager>();

        LevelWonPopUp.SetActive(true);
        lpm.LevelNumber = level;
        lpm.UpdateLevel(levelName, stars, score, coins);
        lpm.OpenPanel();
    }

    public void OpenLostGamePopUp()
    {
        LostGamePopUp.SetActive(true);
        LostGamePopUp.GetComponent<LevelPanelManager>().OpenPanel();
    }

    public void CloseLostGamePopUp()
    {
        if (LostGamePopUp.activeSelf)
        {
            LostGamePopUp.GetComponent<LevelPanelManager>().ClosePanel();
        }
    }

    /// <summary>
    /// The level's coins are earned a second time and the won panel shows the doubled amount.
    /// </summary>
    public void DuplicateCoinReward()
    {
        int coins = GameHudController.Instance.GetCoinAmmount();
        GameHudController.Instance.AddCoinAmmount(coins);

        LevelWonPopUp.GetComponent<LevelPanelManager>().DuplicateCoinReward((coins * 2).ToString());
    }

    #endregion

    public void ForceReload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PressInvadersTiltButton(Vector3 direction)
    {
        GameObject mainBall = BallGenerator2d.Instance.GetMainBall();

        if (mainBall != null)
        {
            mainBall.GetComponent<Ball2d>().rigidbody2D.AddForce(direction * TiltForce, ForceMode2D.Impulse);
        }
    }

    public void SetKillCamEnabled(bool value)
    {
        KillCamOverlay.SetActive(value);
    }

    public void SetTotalRemainingEnemies(string text)
    {
        RemainingEnemiesLabel.text = text;
    }
}
