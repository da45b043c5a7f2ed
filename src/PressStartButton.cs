/*
 * Chooses the scene the start button opens. Players who have not finished the controls tutorial go
 * to FirstTimeNextSceneName, with the Pinball Cadet level and board stored in PlayerPrefs;
 * everyone else goes to NextSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PressStartButton : MonoBehaviour
{
    public string NextSceneName;
    public string FirstTimeNextSceneName;
    private string _nextScene;

    // Use this for initialization
    private void Start()
    {
        bool isTutorialComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;

        _nextScene = NextSceneName;

        if (!isTutorialComplete)
        {
            _nextScene = FirstTimeNextSceneName;

            PlayerPrefs.SetInt("LevelNumber", 10000);
            PlayerPrefs.SetInt("ChapterNumber", 1);

            PlayerPrefs.SetString("BoardCustomPrefab", GlobalDeclarations.LevelBoardNames.PinballCadetBoard.ToString());
            PlayerPrefs.SetString("BaseBoardCustomPrefab", GlobalDeclarations.BaseBoardNames.PinballCadetBase.ToString());
        }
    }

    public void LoadNextScene()
    {
        // Loads synchronously with the choice made in Start; the tutorial flag is not read again
        // here.
        SceneManager.LoadScene(_nextScene);
    }
}
