using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the host's part for one level. The main menu launches the play scene, a touch
/// launches the ball with the robot arm, the ball touches every coin and the level is won.
/// </summary>
public static class Program
{
    const int Coins = 5;

    public static int Main()
    {
        Host.Reset();
        Host.AddScene(Scenes.MainMenu, Scenes.BuildMainMenu);
        Host.AddScene(Scenes.Play, Scenes.BuildPlay);
        Scenes.AddLevelResources(Coins);

        SceneManager.LoadScene(Scenes.MainMenu);
        Host.Frame();
        Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);

        PinballCadetMainMenuManager.Instance.LaunchGame();
        Host.Run(3.5f);
        Console.WriteLine("Launch pressed, scene loaded: " + SceneManager.GetActiveScene().name
            + " (level " + SceneLevelManager.Instance.GetCurrentLevel() + ")");

        // The arm takes touches halfway through its entrance clip; holding the touch charges it.
        Host.Run(1f);
        Host.BeginTouch(0, new Vector2(100f, 100f));
        Host.Run(0.5f);
        Host.EndTouch(0);
        Host.Run(0.5f);
        GameObject ball = BallGenerator2d.Instance.GetMainBall();
        Console.WriteLine("Ball launched at " + ball.transform.position + ", velocity " + ball.GetComponent<Rigidbody2D>().velocity);

        // The coins appear in turn and can be taken 1.5 s after they show.
        Host.Run(2.5f);
        foreach (Coin2d coin in UnityEngine.Object.FindObjectsOfType(typeof(Coin2d)) as Coin2d[])
        {
            Host.Touch(ball, coin.gameObject);
            Host.Run(0.1f);
        }
        Console.WriteLine("Coins collected: " + GameHudController.Instance.GetCoinAmmount() + " of " + Coins);

        Host.Run(5f);
        Console.WriteLine("Mission won: " + MissionSystem.IsMissionAccomplished() + ", state " + GameLogic2d.Instance.State);

        LevelPanelManager won = MenuLogic2d.Instance.LevelWonPopUp.GetComponent<LevelPanelManager>();
        int stars = (won.Star1.color.a > 0 ? 1 : 0) + (won.Star2.gameObject.activeSelf ? 1 : 0) + (won.Star3.gameObject.activeSelf ? 1 : 0);
        Console.WriteLine("Won panel: " + won.LevelName.text + ", " + stars + " stars, score " + won.TextMeshLevelScore.text
            + ", coins " + won.TextMeshLevelCoins.text);
        return MissionSystem.IsMissionAccomplished() ? 0 : 1;
    }
}
