/*
 * Loads the current level into the scene. Awake registers the singleton, clears any existing
 * children and reads the level and chapter numbers from PlayerPrefs, plus the equipped power-ups.
 * Start then instantiates the level prefab and, using the board names it exposes through
 * LevelController, the base board and level board, all as children of this object. CompleteLevel
 * keeps the best stars and score per level through the shared progress manager.
 */
using UnityEngine;

public class SceneLevelManager : TrickBehaviour2D
{
    /// <summary>
    /// Static and shared by every instance, so saved progress goes through one PlayerPrefs-backed
    /// manager.
    /// </summary>
    private static IMapProgressManager _mapProgressManager =
        new PlayerPrefsMapProgressManager();

    public static SceneLevelManager Instance;

    #region Public Members

    public int OverrideLevel = 1;
    public int OverrideChapter = 1;

    public GlobalDeclarations.BaseBoardNames OverrideBaseBoard;
    public GlobalDeclarations.LevelBoardNames OverrideLevelBoard;

    [Tooltip("Load from Override Settings or Load from PlayerPrefs (Default)")]
    public bool LoadFromOverrideSettings;

    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUp1;
    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUp2;
    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUp3;
    #endregion

    #region Non-Public Members

    private int _levelNumber = 1;
    private int _chapterNumber = 1;

    private string _levelPrefabName;
    private string _levelBoardPrefabName;
    private string _baseBoardPrefabName;

    #endregion

    #region Awake/OnDestroy
    public override void Awake()
    {
        base.Awake();

        // The latest Awake wins: a newly loaded manager replaces any earlier Instance.
        Instance = this;

        // Clears whatever is already under this object, so only the prefabs loaded in Start remain
        // as children.
        DestroyAllChildren(transform);

        GetLevelSettings();
    }
    #endregion

    private void Start()
    {
        // Load Level preFab
        Object levelAsset = Resources.Load(GlobalDeclarations.LevelResourcesFolder
            + "/" + _levelPrefabName);

        GameObject go = null;

        // The level prefab is instantiated before the board names are read, so the base and level
        // boards loaded below come from the names in LevelController.Instance after the level
        // exists.
        go = (GameObject) Instantiate (levelAsset, Vector3.zero, new Quaternion());
        go.transform.parent = transform;
        go.SetActive(true);

        _levelBoardPrefabName = LevelController.Instance.LevelBoardName.ToString();
        _baseBoardPrefabName = LevelController.Instance.BaseBoardName.ToString();

        // Load Base Board
        Object baseBoardAsset = Resources.Load(GlobalDeclarations.BoardBaseFolder
            + "/" + _baseBoardPrefabName);

        go = (GameObject) Instantiate(baseBoardAsset, Vector3.zero, new Quaternion());
        go.transform.parent = transform;
        go.SetActive(true);
        // Instantiate Level Board
        Object levelBoardAsset = Resources.Load(GlobalDeclarations.BoardResourcesFolder
            + "/" + _levelBoardPrefabName);

        go = (GameObject) Instantiate(levelBoardAsset, Vector3.zero, new Quaternion());
        go.transform.parent = transform;
        go.SetActive(true);
    }

    public void CompleteLevel(int starsCount, int score)
    {
        var previousStarsCount = _mapProgressManager.LoadLevelStarsCount(_levelNumber);
        // Only improvements are kept. For example, a previous 3 stars and a new 2 stays 3, and the
        // score is handled the same way.
        var newStarsCount = Mathf.Max(previousStarsCount, starsCount);
        _mapProgressManager.SaveLevelStarsCount(_levelNumber, newStarsCount);

        var previousScore = _mapProgressManager.LoadLevelScore(_levelNumber);
        var newScore = Mathf.Max(previousScore, score);
        _mapProgressManager.SaveLevelScore(_levelNumber, newScore);
    }

    public int GetCurrentLevel()
    {
        return _levelNumber;
    }

    public void ReadPowersFromInventory()
    {
        PowerUp1 = InventoryManager.GetEquipmentForSlot(1);
        PowerUp2 = InventoryManager.GetEquipmentForSlot(2);
        PowerUp3 = InventoryManager.GetEquipmentForSlot(3);
    }

    private void GetLevelSettings()
    {
        // Equipped power-ups are copied from the inventory on every Awake.
        ReadPowersFromInventory();

        // Get Current Level
        if (PlayerPrefs.HasKey("LevelNumber"))
        {
            // The chapter is read only when the "LevelNumber" key exists. Without that key, both
            // numbers keep their defaults of 1 and no level prefab name is set.
            _levelNumber = PlayerPrefs.GetInt("LevelNumber", 1);
            _chapterNumber = PlayerPrefs.GetInt("ChapterNumber", 1);

            _levelPrefabName = FormatLevelName(_levelNumber, _chapterNumber);
        }
    }

    private string FormatLevelName(int level, int chapter)
    {
        // For example, level 3 of chapter 2 gives "Level3_2", the resource name loaded in Start.
        return string.Format("Level{0}_{1}", level, chapter);
    }

    public void DestroyAllChildren(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so the children still exist during the rest
        // of this Awake.
        foreach (Transform child in parent) {
            Destroy(child.gameObject);
        }
    }
}
