/*
 * Fills a level panel with its name, score, coins, stars and missions. For LevelWon popups,
 * coroutines count the score and coins up from zero with DOTween, then each finished count pulses
 * its font size to double and back. Every delay uses WaitForSecondsRealtime and every tween uses
 * SetUpdate(true), so the animations still run while time scale is zero. OpenPanel and ClosePanel
 * play the animator's first and second clips and toggle map scrolling. ClosePanel also calls
 * CloseDialogCallback and deactivates the panel.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelPanelManager : TrickBehaviour2D
{
    public Text LevelName;
    public Text LevelScore;
    public TextMeshProUGUI TextMeshLevelScore;
    public TextMeshProUGUI TextMeshLevelCoins;
    public Image Star1;
    public Image Star2;
    public Image Star3;
    public BasePopUpMissions MissionsPopUp;
    public GlobalDeclarations.PopUpType PopUpType;
    public bool PlaySounds = true;
    [HideInInspector] public Action<string> CloseDialogCallback;
    [HideInInspector] public int LevelNumber;

    /// <summary>
    /// These font sizes are saved before a pulse grows the text, so the restore tweens can return
    /// to them.
    /// </summary>
    private int _scoreOriginalFontSize;
    private int _coinsOriginalFontSize;
    private int _currentScore;
    private int _currentCoins;
    /// <summary>
    /// This is the handle returned by PlayScoreTallySound. PlayCountFinishEffects passes it to
    /// StopSound to end the tally sound.
    /// </summary>
    private int _scoreTallyIndex;

    public void UpdateLevel(string levelName, int starsCount, int score, int coins)
    {
        LevelsMap.IsLevelPanelOpen = true;
        if (LevelName != null) LevelName.text = levelName;
        if (LevelScore != null || TextMeshLevelScore != null)
        {
            // Only LevelWon animates the score; any other popup type shows the final value at
            // once.
            if (PopUpType.Equals(GlobalDeclarations.PopUpType.LevelWon))
            {
                _currentScore = score;
                StartCoroutine(CountScore());
            }
            else
            {
                if (LevelScore != null) LevelScore.text = score.ToString();
                if (TextMeshLevelScore != null) TextMeshLevelScore.text = score.ToString();
            }
        }

        // Coins are counted only on LevelWon. Their count starts after 1 second, while the score
        // count starts after 0.5 seconds.
        if (TextMeshLevelCoins != null && PopUpType.Equals(GlobalDeclarations.PopUpType.LevelWon))
        {
            _currentCoins = coins;
            StartCoroutine(CountCoins());
        }

        // Only Star1 is null-checked, so Star2 and Star3 must also be assigned whenever Star1 is.
        if (Star1 != null)
        {
            UpdateStars(starsCount);
        }

        if (MissionsPopUp != null)
        {
            MissionsPopUp.CurrentLevel = LevelNumber;
            MissionsPopUp.SetMissionText();
        }
    }


    /// <summary>
    /// Tweens a local int from 0 to _currentScore over 1.5 seconds and writes each step to the
    /// text. For a score of 1200, the text climbs in whole numbers to 1200, and then the finish
    /// effects run.
    /// </summary>
    private IEnumerator CountScore()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        _scoreTallyIndex = MusicManager.Instance.PlayScoreTallySound();
        if (LevelScore != null) LevelScore.text = "0";
        if (TextMeshLevelScore != null) TextMeshLevelScore.text = "0";
        int from = 0;
        int to = _currentScore;
        DOTween.To(() => from, x => from = x,
                to, 1.5f)
            .OnUpdate(() => { UpdateScore(from); })
            .OnComplete(PlayCountFinishEffects)
            .SetUpdate(true);
    }

    private void UpdateScore(int newScore)
    {
        if (LevelScore != null) LevelScore.text = newScore.ToString();
        if (TextMeshLevelScore != null) TextMeshLevelScore.text = newScore.ToString();
    }

    /// <summary>
    /// Uses LevelScore's size when it exists, else the TextMesh size. CountScore only starts when
    /// one of them is assigned. The size then grows, for example from 40 to 80, over 0.2 seconds.
    /// </summary>
    private void PlayCountFinishEffects()
    {
        MusicManager.Instance.StopSound(_scoreTallyIndex);
        MusicManager.Instance.PlayScoreLimitSound();
        if (LevelScore != null) _scoreOriginalFontSize = LevelScore.fontSize;
        else _scoreOriginalFontSize = (int)TextMeshLevelScore.fontSize;

        int from = _scoreOriginalFontSize;
        int to = _scoreOriginalFontSize * 2;
        DOTween.To(() => from, x => from = x,
                to, 0.2f)
            .OnUpdate(() => { UpdateFontSize(from); })
            .OnComplete(RestoreFontSize)
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);
    }

    /// <summary>
    /// The tween starts from the current, enlarged size and settles back to the size saved in
    /// PlayCountFinishEffects over 0.3 seconds.
    /// </summary>
    private void RestoreFontSize()
    {
        int from;
        if (LevelScore != null) from = LevelScore.fontSize;
        else from = (int)TextMeshLevelScore.fontSize;
        int to = _scoreOriginalFontSize;
        DOTween.To(() => from, x => from = x,
                to, 0.3f)
            .OnUpdate(() => { UpdateFontSize(from); })
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);
    }

    private void UpdateFontSize(int fontSize)
    {
        if (LevelScore != null) LevelScore.fontSize = fontSize;
        if (TextMeshLevelScore != null) TextMeshLevelScore.fontSize = fontSize;
    }

    /// <summary>
    /// After 0.5 real seconds, pulses the coin text and replaces it with "+ " followed by
    /// newAmount. TextMeshLevelCoins is not null-checked here, so it must be assigned.
    /// </summary>
    public void DuplicateCoinReward(string newAmount)
    {
        StartCoroutine(DuplicateCoinRewardDelayed(newAmount));
    }

    private IEnumerator DuplicateCoinRewardDelayed(string newAmount)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        PlayCoinCountFinishEffects();
        TextMeshLevelCoins.text = "+ " + newAmount;
    }

    private IEnumerator CountCoins()
    {
        yield return new WaitForSecondsRealtime(1);
        if (TextMeshLevelCoins != null) TextMeshLevelCoins.text = "+ 0";
        int from = 0;
        int to = _currentCoins;
        DOTween.To(() => from, x => from = x,
                to, 1.5f)
            .OnUpdate(() => { UpdateCoins(from); })
            .OnComplete(PlayCoinCountFinishEffects)
            .SetUpdate(true);
    }

    private void UpdateCoins(int newCoins)
    {
        if (TextMeshLevelCoins != null) TextMeshLevelCoins.text = "+ " + newCoins;
    }

    private void PlayCoinCountFinishEffects()
    {
        // The coin text follows the same pattern as the score: save the size, double it over 0.2
        // seconds, then return over 0.3 seconds.
        _coinsOriginalFontSize = (int)TextMeshLevelCoins.fontSize;
        int from = _coinsOriginalFontSize;
        int to = _coinsOriginalFontSize * 2;
        DOTween.To(() => from, x => from = x,
                to, 0.2f)
            .OnUpdate(() => { UpdateCoinFontSize(from); })
            .OnComplete(RestoreCoinFontSize)
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);
    }

    private void RestoreCoinFontSize()
    {
        int from = (int)TextMeshLevelCoins.fontSize;
        int to = _coinsOriginalFontSize;
        DOTween.To(() => from, x => from = x,
                to, 0.3f)
            .OnUpdate(() => { UpdateCoinFontSize(from); })
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);
    }

    private void UpdateCoinFontSize(int fontSize)
    {
        if (TextMeshLevelCoins != null) TextMeshLevelCoins.fontSize = fontSize;
    }

    /// <summary>
    /// For starsCount 2, Star1 and Star2 turn white and Star3 turns transparent and inactive. Star1
    /// is never deactivated; at 0 stars it only becomes transparent.
    /// </summary>
    private void UpdateStars(int starsCount)
    {
        Color transparency = new Color(1, 1, 1, 0);
        Star3.color = starsCount == 3 ? Color.white : transparency;
        Star2.color = starsCount >= 2 ? Color.white : transparency;
        Star1.color = starsCount >= 1 ? Color.white : transparency;

        Star3.gameObject.SetActive(starsCount == 3);
        Star2.gameObject.SetActive(starsCount >= 2);
    }

    public void OpenPanel()
    {
        if (PlaySounds) MusicManager.Instance.PlayMenuSwooshSound();
        // Plays clip 0 on layer 0 from its start, so reopening always restarts the open animation.
        animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        if (LevelsMap.Instance != null) LevelsMap.Instance.MapCamera.IsScrollEnabled = false;
    }

    public void ClosePanel()
    {
        AnimationClip clip = animator.runtimeAnimatorController.animationClips[1];
        animator.Play(clip.name, 0, 0);
        if (PlaySounds) MusicManager.Instance.PlayMenuSwooshSound();
        // Scrolling is disabled in OpenPanel and turned back on here through SetScrollEnabled.
        if (LevelsMap.Instance != null) LevelsMap.Instance.MapCamera.SetScrollEnabled(1, true);

        // The callback runs at once with an empty string, before the panel deactivates.
        if (CloseDialogCallback != null) CloseDialogCallback.Invoke(string.Empty);
        StartCoroutine(DisableIn(clip.length));
    }

    private IEnumerator DisableIn(float delay)
    {
        // The object deactivates after half the close clip's length, in real time.
        yield return new WaitForSecondsRealtime(delay / 2);
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Carries a level number, which only the constructor sets because the setter is private.
/// </summary>
public class LevelReachedEventArgs : EventArgs
{
    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }

    public int Number { get; private set; }
}
