/*
 * Tracks a level's objectives in static state and decides when the level is won. Awake resets the
 * counters, and StartMission sizes the per-objective arrays to Missions, so Missions must be
 * assigned before it runs. Gameplay calls SetGoalState or AddToKillAmmountIfNeeded, which refresh
 * the HUD's remaining-enemy text and then re-evaluate each unfinished objective. When every
 * required objective is done, plus cleared enemies if DefeatRemainingEnemies is set, EndMission
 * starts the completion sequence. GetStarNumber turns the end state into stars and stores the
 * count if it beats the saved one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionSystem : TrickBehaviour2D {

    #region public variables.
    public static MissionSystem Instance = null;
    /// <summary>
    /// Index i here matches index i in RequiredObjectives, _completedMissions and
    /// _objectivePercentage.
    /// </summary>
    public static GlobalDeclarations.MissionType[] Missions;

    /// <summary>
    /// When true, finishing the required objectives is not enough; EvaluateMissionComplete also
    /// needs its allEnemiesDown argument to be true.
    /// </summary>
    public static bool DefeatRemainingEnemies;
    public static GlobalDeclarations.VictoryType VictoryType;

    /// <summary>
    /// KillAllAmmount is the kill target for the current group and grows only for
    /// VictoryType.KillAmmount; a TotalEnemies of zero or less makes the HUD show INFINITE.
    /// </summary>
    public static int
        KillCount = 0,
        TotalEnemies,
        KillAllAmmount = 0,
        TargetScore = 0;

    public static bool[] RequiredObjectives;
    public static bool KillCamShown;
    

    #endregion

    #region private variables.
    /// <summary>
    /// An objective marked true is skipped by later evaluations, so it stays complete.
    /// </summary>
    private static bool[] _completedMissions;
    private static float[] _objectivePercentage;

    private static bool _missionAccomplished = false;
    /// <summary>
    /// True once all required objectives are done, even if the level still waits for enemies to be
    /// cleared.
    /// </summary>
    private static bool _internalMissionsAcomplished = false;
    private static string _currentGoal = string.Empty;
    private static int _currentRemainingEnemies = 0;

    //curency block tracking vars.
    private static int _currencyBlockCount = 0;
    private static float _percentageOfEnemiesDefeated = 0f;
    /// <summary>
    /// Destroyed blocks compare equal to null under Unity's overloaded ==, and EvaluateMission
    /// prunes them; _currencyBlockCount is only incremented, so it holds the total ever registered.
    /// </summary>
    private static List<GameObject> _currencyBlocks;
    #endregion

    public override void Awake()
    {
        base.Awake();
        Instance = this;

        // Static fields outlive a scene, so each load resets them here; the arrays stay at length
        // 0 until StartMission.
        _currencyBlocks = new List<GameObject>();
        KillAllAmmount = 0;
        KillCount = 0;
        TargetScore = 0;
        _currencyBlockCount = 0;
        _percentageOfEnemiesDefeated = 0f;

        _missionAccomplished = false;
        _internalMissionsAcomplished = false;

        _completedMissions = new bool[0];
        _objectivePercentage = new float[0];
        _currentGoal = string.Empty;
        KillCamShown = false;
    }

    public static void StartMission()
    {
        int missionsNum = 0;
        _currentGoal = string.Empty;

        // A null or empty Missions gives zero-length arrays; re-creating them also clears earlier
        // completion flags.
        if(Missions != null && Missions.Length > 0)
            missionsNum = Missions.Length;

        _completedMissions = new bool[missionsNum];
        _objectivePercentage = new float[missionsNum];        
    }

    public static int RemaningEnemiesFromLevelTotal()
    {
        return _currentRemainingEnemies;
    }

    public static int RemainingInvadersFromCurrentGroup()
    {
        // Example: KillAllAmmount 10 and KillCount 7 gives 3.
        return (KillAllAmmount - KillCount);
    }

    /// <summary>
    /// Up to three stars: one for the accomplished mission, one when every objective, optional ones
    /// included, is complete, and one for two or more balls left. Example: mission done, one
    /// optional objective missed, 3 balls left gives 2. The saved count is only raised, so a worse
    /// replay keeps the best result.
    /// </summary>
    public static int GetStarNumber()
    {
        int starCount = 0;
        bool allMissionsComplete = true;
        if(_missionAccomplished)
            starCount++;

        for(int i = 0; i < Missions.Length; i++)
        {
            if(!_completedMissions[i])
            {
                allMissionsComplete = false;
                break;
            }
        }

        if(allMissionsComplete)
            starCount++;

        if(GameLogic2d.Instance.GetRemainingBalls() >= 2)
        {
            starCount++;
        }

        int storedStarCount = PlayerPrefsMapProgressManager.StaticLoadLevelStarsCount(SceneLevelManager.Instance.GetCurrentLevel());
        if(storedStarCount < starCount)
        {
            PlayerPrefsMapProgressManager.StaticSaveLevelStarsCount(SceneLevelManager.Instance.GetCurrentLevel(), starCount);
        }

        return starCount;
        
    }

    public static string GetCurrentGoal()
    {
        if(ShootingTargetGroup.IsFightingBoss)
        {
            return GlobalStrings.DefeatWormText;
        }
        else
        {
            // The colour name fills the format placeholder of the base text; colours not listed
            // fall back to GREEN.
            string baseStateString = GlobalStrings.HitTargetsBaseText;

            switch (BoardStateManager.Instance.GetBaseState())
            {
            case GlobalDeclarations.EnemyColor.Green:
                baseStateString = String.Format(baseStateString, "GREEN");
                break;

            case GlobalDeclarations.EnemyColor.Yellow:
                baseStateString = String.Format(baseStateString, "YELLOW");
                break;

            case GlobalDeclarations.EnemyColor.Red:
                baseStateString = String.Format(baseStateString, "RED");
                break;

            case GlobalDeclarations.EnemyColor.Blue:
                baseStateString = String.Format(baseStateString, "BLUE");
                break;


            default:
                baseStateString = String.Format(baseStateString, "GREEN");
                break;
            }

            return baseStateString;
        }
    }

    public static void SetGoalState(bool checkVictory)
    {
        // checkVictory reaches EvaluateMissionComplete as allEnemiesDown, which lets default-type
        // objectives check kills and lets DefeatRemainingEnemies levels finish.
        UpdateTotalRemainingEnemies();
        EvaluateMissionComplete(checkVictory);
    }

    public static void AddToKillAmmountIfNeeded(int ammount)
    {

        switch (VictoryType)
        {
            case GlobalDeclarations.VictoryType.KillAmmount:
                KillAllAmmount += ammount;
                break;
            default:
                break;
        }

        // Re-evaluates with allEnemiesDown false, so default-type objectives are not judged by
        // kills here.
        SetGoalState(false);
    }   

    public static void AddCurrencyBlock(GameObject currencyBlock)
    {
        _currencyBlockCount ++;
        _currencyBlocks.Add(currencyBlock);
    }

    public static void RemoveCurrencyBlock(GameObject currencyBlock)
    {
        // Only the list shrinks and the total stays, so removed blocks count as collected in the
        // percentage.
        _currencyBlocks.Remove(currencyBlock);
    }

    public static float ObjectiveCompletion(int index)
    {
       return _objectivePercentage[index];
    }

    public static float PercentageOfEnemiesDefeated()
    {
       return _percentageOfEnemiesDefeated;
    }

    public static bool IsObjectiveComplete(int index)
    {
        // An index past the array, including any index before StartMission when the array is
        // empty, reads as not complete.
        if(index >= _completedMissions.Count())
            return false;

        return _completedMissions[index];
    }

    public static bool IsMissionAccomplished()
    {
        return _missionAccomplished;
    }

    /// <summary>
    /// Predicts, before a hit is applied, whether it will finish the level: the target is the last
    /// counted enemy and counts toward winning, or only enemy clearing is left and the current
    /// group has none remaining, or the added score crosses the target while one goal is open.
    /// </summary>
    public static bool WillCompleteMission(int enemyScore, bool countsTowardsWinning)
    {
        //will kill final enemy in wave?
        bool willKillFinalEnemy = RemaningEnemiesFromLevelTotal().Equals(1) && countsTowardsWinning;

        //will kill final enemy of internal wave?
        bool willKillFinalWaveEnemy = WaitingForRemainingEnemiesToBeDefeated() && RemainingInvadersFromCurrentGroup().Equals(0);

        //will reach score?
        bool willReachScore = WillAchieveScore(enemyScore);

        if(willKillFinalEnemy || willKillFinalWaveEnemy || willReachScore)
            return true;

        return false;
    }

    private static bool WillAchieveScore(int addedScore)
    {
        int currentScore = ScoreManager.Instance.GetCurrentScore();
        // The hit must cross the target. Example: target 1000, score 900, +150 gives 1050 > 1000,
        // so true; a score already at or above the target gives false. Levels that also need
        // enemies cleared never finish by score here.
        if(currentScore < TargetScore && (currentScore + addedScore) > TargetScore)
        {
            if(NumberOfIncompleteGoals().Equals(1) && !DefeatRemainingEnemies)
                return true;
        }
        return false;
    }

    private static int NumberOfIncompleteGoals()
    {
        int incompleteGoals = 0;
        // Optional objectives count too, so any open optional goal keeps the score prediction
        // false.
        for(int i = 0; i < _completedMissions.Length; i++)
        {
            if(!_completedMissions[i])
                incompleteGoals ++;
        }
        return incompleteGoals;
    }


    public static bool WaitingForRemainingEnemiesToBeDefeated()
    {
        return _internalMissionsAcomplished && !_missionAccomplished;
    }

    private static void UpdateTotalRemainingEnemies()
    {
        string remainingEnemiesString = string.Empty;

        // Example: 20 enemies and 5 kills gives 0.25 defeated and 15 left. With no positive total,
        // the HUD shows the current group's remaining kills once only enemy clearing is left.
        if(TotalEnemies > 0)
        {
            _percentageOfEnemiesDefeated = (float)KillCount / (float)TotalEnemies;
            _currentRemainingEnemies = TotalEnemies - KillCount;
            remainingEnemiesString = _currentRemainingEnemies.ToString();
        }
        else
        {
            _percentageOfEnemiesDefeated = 0f;
            _currentRemainingEnemies = 0;
                remainingEnemiesString = "INFINITE";
            if(WaitingForRemainingEnemiesToBeDefeated())
            {
                remainingEnemiesString = RemainingInvadersFromCurrentGroup().ToString();
            }
        }

        MenuLogic2d.Instance.SetTotalRemainingEnemies(remainingEnemiesString);
    }

    private static void EvaluateMissionComplete(bool allEnemiesDown)
    {
        // An early return keeps the completion text and EndMission from running twice.
        if(_missionAccomplished)
            return;


        bool allInternalMissionsAccomplished = true;
        GlobalDeclarations.MissionType? missionCompleted = null;
        GlobalDeclarations.MissionType? missionIncomplete = null;

        // Once all required objectives are done this loop is skipped,
        // allInternalMissionsAccomplished stays true, and only the enemy condition is rechecked.
        if(!_internalMissionsAcomplished)
        {
            for(int i = 0; i < Missions.Length; i++)
            {
                if(!_completedMissions[i])
                {

                    // EvaluateMission also updates the progress percentage and may call
                    // CheckVictory, which can set _missionAccomplished during the loop.
                    bool missionComplete = EvaluateMission(i, allEnemiesDown);
                    _completedMissions[i] = missionComplete;

                    if(!missionComplete)
                    {
                        // A failing optional objective does not block the mission; the first
                        // failing required one becomes the current goal.
                        if(RequiredObjectives[i])
                        {
                            allInternalMissionsAccomplished = false;
                            if(missionIncomplete == null)
                            {
                                missionIncomplete = Missions[i];
                                _currentGoal = FormatMissionText(missionIncomplete, RequiredObjectives[i]);
                            }
                        }
                    }
                    else
                    {
                        // If several objectives complete in one pass, only the last is announced.
                        missionCompleted = Missions[i];
                    }
                }
            }

            _internalMissionsAcomplished = allInternalMissionsAccomplished;
        }

        // Example: required objectives done, DefeatRemainingEnemies true and allEnemiesDown false
        // gives false, so the level waits for enemies.
        _missionAccomplished = allInternalMissionsAccomplished && (!DefeatRemainingEnemies || allEnemiesDown);

        if(missionCompleted != null || _missionAccomplished)
        {
            string missionCompleteText = string.Empty;
            string nextObjectiveText = string.Empty;


            // Required objectives just finished but the level still waits, so the collect-bonuses
            // description becomes the shown goal.
            if(missionIncomplete == null && !_missionAccomplished)
            {
                _currentGoal = GlobalStrings.MissionDescription[(int)GlobalDeclarations.MissionType.CollectBonuses];
                nextObjectiveText = string.Concat(GlobalStrings.NextObjectiveText, _currentGoal);
                MissionOverlay.Instance.ShowCurrentGoal(1f);
            }
            else if(missionIncomplete != null)
            {
                _currentGoal = FormatMissionText(missionIncomplete, true);
                nextObjectiveText = string.Concat(GlobalStrings.NextObjectiveText, _currentGoal);
                MissionOverlay.Instance.ShowCurrentGoal(1f);
            }


            // A completed mission takes precedence over a single-objective message.
            if(_missionAccomplished)
            {
                missionCompleteText = GlobalStrings.MissionCompleteText;
            }
            else if(missionCompleted != null)
            {
                missionCompleteText = string.Concat(GlobalStrings.ObjectiveCompleteText, FormatMissionText(missionCompleted, true));
            }

            GameHudController.Instance.ShowMissionCompleteText(missionCompleteText, nextObjectiveText);
        }

        if(_missionAccomplished)
        {
            EndMission();
        }

    }

    private static void CheckVictory(bool endMission)
    {
        if(_missionAccomplished)
            return;

        // With KillAllAmmount still 0, a KillCount of 0 already meets this check.
        if(KillCount >= KillAllAmmount)
        {
            _missionAccomplished = true;
            _completedMissions[0] = _missionAccomplished;

            if(endMission)
            {
                EndMission();
            }
        }

    }

    public static string FormatMissionText(GlobalDeclarations.MissionType? missionType, bool objectiveRequired)
    {
        if(missionType == null)
            return string.Empty;

        // The enum's integer value indexes MissionDescription; only MakeXPoints fills a
        // placeholder, with TargetScore, and optional objectives get the optional suffix.
        string missionText = GlobalStrings.MissionDescription[(int)missionType];


        switch (missionType.Value)
        {
            case GlobalDeclarations.MissionType.MakeXPoints:
                missionText = string.Format(missionText, TargetScore);
                break;
            default:
                break;
        }

        return missionText + (objectiveRequired ? string.Empty : GlobalStrings.OptionalObjectiveText);
        
    }

    private static bool EvaluateMission(int index, bool allEnemiesDown)
    {
        switch (Missions[index])
        {
            case GlobalDeclarations.MissionType.CollectAllCoins:
                _currencyBlocks = _currencyBlocks.Where(cb => cb != null).ToList();
                int remainingBlocks = _currencyBlocks.Count;
                // Example: 8 blocks registered and 2 remaining gives (8 - 2) / 8 = 0.75.
                _objectivePercentage[index] = ((float)_currencyBlockCount - (float)remainingBlocks) / (float)_currencyBlockCount;
                return remainingBlocks.Equals(0);
            case GlobalDeclarations.MissionType.MakeXPoints:
                int currentScore = ScoreManager.Instance.GetCurrentScore();
                // The ratio can exceed 1 after the target is passed; completion needs a score
                // strictly greater than TargetScore.
                _objectivePercentage[index] = (float)currentScore / (float)TargetScore;
                return currentScore > TargetScore;
            case GlobalDeclarations.MissionType.Default:
            case GlobalDeclarations.MissionType.DefeatPinkEnemies:
                // These types overwrite the goal text and count as complete only once the whole
                // mission is accomplished, which CheckVictory decides.
                _currentGoal = GlobalStrings.GenericGoalText;
                if(allEnemiesDown)
                {
                CheckVictory(false);
                    
                }
                return _missionAccomplished;
            default:
                break;
        }
        return false;
    }

    //this is called when mission accomplished.
    public static void EndMission()
    {
		// Setting the flag here means a direct call also stops later evaluations; score upkeep
		// runs before the game logic starts its completion sequence.
		_missionAccomplished = true;
        _completedMissions[0] = true;
        ScoreManager.Instance.DoScoreMaintenance();
        GameLogic2d.Instance.StartMissionCompleteProcess();
    }
}
