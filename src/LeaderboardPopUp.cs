/*
 * Leaderboard pop-up with pages of rank entries, next and previous paging, and all-time, monthly
 * and weekly filter buttons. The active filter's button is made non-interactive. Choosing a filter
 * resets to page 0. Every time a page is shown, its ten rows are regenerated from _currentPage,
 * with rank and score set to the row's position and a random "Guest" name. The player's own score,
 * name and rank are random values set on enable and on each filter change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LeaderboardPopUp : TrickBehaviour2D
{
    /// <summary>
    /// Each page needs at least ten direct children named exactly "RankEntry", because each page is
    /// filled with ten entries.
    /// </summary>
    public GameObject[] Pages;

    public Button NextButton;
    public Button PreviousButton;

    public TextMeshProUGUI PlayerScore;
    public TextMeshProUGUI PlayerName;
    public TextMeshProUGUI PlayerRank;

    public Button AllTimeButton;
    public Button MonthlyButton;
    public Button WeeklyButton;

    private GlobalDeclarations.LeaderboardType _leaderboardType;
    private int _currentPage;

    public override void Awake()
    {
        base.Awake();

        _currentPage = 0;
        // The all-time filter is the default, so its button starts disabled to mark it as
        // selected.
        AllTimeButton.interactable = false;
        _leaderboardType = GlobalDeclarations.LeaderboardType.Alltime;
    }

    public void OnEnable()
    {
        SetAllPagesEnabled(false);
        SetPageEnabled(_currentPage);

        SetPlayerStats();
    }

    public void NextPage()
    {
        SetAllPagesEnabled(false);
        PreviousButton.interactable = true;

        _currentPage++;

        // Check if is next pressed is the last page
        if (_currentPage >= Pages.Length)
        {
            // Set page to the last page
            _currentPage = Pages.Length - 1;

            NextButton.interactable = false;
        }

        SetPageEnabled(_currentPage);
    }

    public void PreviousPage()
    {
        SetAllPagesEnabled(false);
        NextButton.interactable = true;

        _currentPage--;

        // Check if is previous pressed is the first page
        if (_currentPage <= 0)
        {
            _currentPage = 0;

            PreviousButton.interactable = false;
        }

        SetPageEnabled(_currentPage);
    }

    public void SetAllTimeEnabled()
    {
        AllTimeButton.interactable = false;
        MonthlyButton.interactable = true;
        WeeklyButton.interactable = true;

        SetModeFilter(GlobalDeclarations.LeaderboardType.Alltime);
    }

    public void SetMonthlyEnabled()
    {
        AllTimeButton.interactable = true;
        MonthlyButton.interactable = false;
        WeeklyButton.interactable = true;

        SetModeFilter(GlobalDeclarations.LeaderboardType.Monthly);
    }

    public void SetWeeklyEnabled()
    {
        AllTimeButton.interactable = true;
        MonthlyButton.interactable = true;
        WeeklyButton.interactable = false;

        SetModeFilter(GlobalDeclarations.LeaderboardType.Weekly);
    }

    // UI Helpers
    private void SetAllPagesEnabled(bool status)
    {
        for (var i = 0; i < Pages.Length; i++)
        {
            Pages[i].SetActive(status);
        }
    }

    private void SetModeFilter(GlobalDeclarations.LeaderboardType leaderBoardType)
    {
        // Any filter change returns to the first page with Previous disabled and Next enabled,
        // then refreshes the player stats.
        _currentPage = 0;
        _leaderboardType = leaderBoardType;
        PreviousButton.interactable = false;
        NextButton.interactable = true;

        SetAllPagesEnabled(false);
        SetPageEnabled(_currentPage);

        SetPlayerStats();
    }

    private void SetPageEnabled(int pageIndex)
    {
        try
        {
            // Load Dummy Entries
            var dummyData = GetDummyData();

            // Fill Rank Entries
            var rankEntries = new List<Transform>();
            GameObject currentPage = Pages[pageIndex];

            // Only direct children are scanned, in hierarchy order, so the on-screen row order
            // decides which entry gets which rank.
            foreach (Transform entry in currentPage.transform)
            {
                if (entry.name == "RankEntry")
                {
                    rankEntries.Add(entry);
                }
            }

            // A page with fewer than ten RankEntry children makes the indexing throw. The empty
            // catch swallows this, and the page is left inactive because SetActive(true) is never
            // reached.
            for (var i = 0; i < dummyData.Count; i++)
            {
                Transform rankEntry = rankEntries[i];
                LeaderboardEntry entry = dummyData[i];

                // Set Entry Name
                var entryName = rankEntry.transform.Find("Title")
                    .GetComponent<TextMeshProUGUI>();
                entryName.text = entry.Name;

                // Set Entry Score
                var entryScore = rankEntry.transform.Find("Score")
                    .GetComponent<TextMeshProUGUI>();
                entryScore.text = entry.Score.ToString();

                // Set Entry Rank
                if (pageIndex == 0 && i <= 2)
                {
                    continue;
                }

                var entryRank = rankEntry.transform.Find("Rank")
                    .GetComponent<TextMeshProUGUI>();
                entryRank.text = entry.Rank.ToString();
            }

            // The page is activated only after all rows are filled.
            currentPage.SetActive(true);
        }
        catch (Exception )
        {
        }
    }

    private List<LeaderboardEntry> GetDummyData()
    {
        var entries = new List<LeaderboardEntry>();

        // Rank and score share the same value. For example, on page index 1, rows get 11 to 20,
        // and on page index 0 they get 1 to 10.
        for (var i = 1; i <= 10; i++)
        {
            var newEntry = new LeaderboardEntry
            {
                Rank = i + _currentPage * 10,
                Score = i + _currentPage * 10,
                Name = "Guest" + UnityEngine.Random.Range(1000, 99999)
            };

            entries.Add(newEntry);
        }

        return entries;
    }

    // Player Stats
    private void SetPlayerStats()
    {
        // New random values on every call, so stats change each time the pop-up is enabled or a
        // filter is chosen.
        PlayerScore.text = UnityEngine.Random.Range(1000, 99999).ToString();
        PlayerName.text = "Guest" + UnityEngine.Random.Range(1000, 99999);
        PlayerRank.text = UnityEngine.Random.Range(0, 900).ToString();
    }
}
