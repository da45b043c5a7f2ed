/*
 * Checks the score total, the floating score pop-up built from digit sprites and reused from a
 * pool, the saved high score and total points, and the stats pop-up that fills one label per saved
 * statistic.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : HostTest
{
    static string Digits(Score score)
    {
        // Joins the names of the enabled digit sprites, each cut after its first five characters.
        // Disabled sprites are how a shorter number hides digits left over from a longer one.
        return string.Concat(score.ScoreSprites.Where(s => s.enabled).Select(s => s.sprite.name.Substring(5)));
    }

    [Fact]
    public void ScoreAddsUpFloatsItsDigitsAndKeepsTheHighScore()
    {
        LevelTests.Play(0);
        var manager = ScoreManager.Instance;
        manager.AddScore(300);
        manager.AddScore(950);
        Assert.Equal(1250, manager.GetCurrentScore());

        // The pop-up appears at the given position, plays its animation by 0.5 s and is inactive
        // by 1.1 s; a later score moves the animation to the new position.
        manager.ShowScore(1250, new Vector3(2f, 3f, 0f));
        var score = (Score)Object.FindObjectsOfType(typeof(Score)).Single();
        Assert.Equal(new Vector3(2f, 3f, 0f), score.transform.position);
        Assert.Equal("1250", Digits(score));
        Host.Run(0.5f);
        Assert.Equal("ScoreAnimation_0", Host.PlayedState(score.ScoreAnimation.GetComponent<Animator>()));
        Host.Run(0.6f);
        Assert.False(score.gameObject.activeSelf);
        manager.ShowScore(10, new Vector3(2f, 3f, 0f));
        Assert.Equal(new Vector3(2f, 3f, 0f), score.ScoreAnimation.transform.position);

        // Maintenance runs once at 1250 and again at 250, after the -1000: the high score stays
        // 1250 and the total points sum to 1250 + 250 = 1500.
        manager.DoScoreMaintenance();
        manager.AddScore(-1000);
        manager.DoScoreMaintenance();
        Assert.Equal(1250, PinballCadetMissionManager.GetHighScore());
        Assert.Equal(1500, PinballCadetMissionManager.GetTotalPoints());
    }

    [Fact]
    public void APooledScoreShowsAShorterScoreWithoutTheOldDigits()
    {
        LevelTests.Play(0);
        ScoreManager.Instance.ShowScore(98765, Vector3.zero);
        var score = (Score)Object.FindObjectsOfType(typeof(Score)).Single();
        Host.Run(1.1f);
        // The pop-up that showed 98765 is reused for 40, so its three higher digits must be
        // switched off.
        ScoreManager.Instance.ShowScore(40, Vector3.zero);
        Assert.Same(score, Object.FindObjectsOfType(typeof(Score)).Single());
        Assert.Equal("40", Digits(score));
    }

    [Fact]
    public void StatisticsFillEveryLabel()
    {
        string[] stats = { "HighScore", "TotalEnergy", "TotalStars", "TotalTargets", "TotalSeats", "TotalBoxes", "TotalPoints",
            "HighScoreWithoutContinues", "CollectEnergy", "CollectStars", "HitTargets", "ClearTheater", "ActivateMultiball",
            "Points", "ActivateLetters", "DefeatWorm", "SecretMission" };
        // Each stat gets its 1-based index, so HighScore is 1 and the others run from 2 to 17.
        for (int i = 0; i < stats.Length; i++) PlayerPrefs.SetInt("Stats_" + stats[i], i + 1);
        var popUp = Scenes.Go("StatsPopUp");
        // Kept inactive while the fields are wired, so the labels are filled by the
        // SetActive(true) below.
        popUp.SetActive(false);
        var script = popUp.AddComponent<StatsPopUp>();
        // Every public Text field is wired to an object named after it; the assertion pairs them
        // with 2 to 17 in the order GetFields returns.
        FieldInfo[] labels = typeof(StatsPopUp).GetFields().Where(f => f.FieldType == typeof(Text)).ToArray();
        script.HighScoreLabel = Scenes.Go("HighScore", popUp).AddComponent<TextMeshProUGUI>();
        foreach (var field in labels) field.SetValue(script, Scenes.Go(field.Name, popUp).AddComponent<Text>());

        popUp.SetActive(true);
        Assert.Equal("1", script.HighScoreLabel.text);
        Assert.Equal(Enumerable.Range(2, 16).Select(i => i.ToString()), labels.Select(f => ((Text)f.GetValue(script)).text));
    }
}
