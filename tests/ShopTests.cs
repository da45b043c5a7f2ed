/*
 * Checks the power-up shop and the leaderboard pop-ups. Shop builds a store canvas with icons, an
 * item prefab, the inactive power-up list and three booster slots, and keeps them in fields for
 * Entry and EquipOf. Stars saved per level decide which power-ups are listed, and the
 * UnlockedSlots pref decides which slots open. Equipment is read back through InventoryManager.
 * The leaderboard tests wire a three-page board and a three-row score list, then check the ranks,
 * scores, paging and filters they show.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GlobalDeclarations;

public class ShopTests : HostTest
{
    /// <summary>
    /// Set by Shop, which every shop test calls first, then read by the helpers and assertions.
    /// </summary>
    private ConfigurePowerUpList _list;
    private BoosterButton[] _slots;
    private Sprite[] _icons;

    /// <summary>The power-up list, off, with its entry prefab and three booster slots.</summary>
    private void Shop()
    {
        var canvas = Scenes.Go("Shop");
        Scenes.Music(canvas);
        canvas.AddComponent<StoreIcons>().StoreIconsSprites = _icons = new[] { Scenes.Sprite("saver"), Scenes.Sprite("ice") };
        // The item's child names are the paths the tests later look up in each generated entry.
        var item = Host.MarkAsset(Scenes.Go("Item"));
        Scenes.Go("Title", item).AddComponent<Text>();
        Scenes.Go("ItemIcon", item).AddComponent<Image>();
        Scenes.Go("BuyText", Scenes.Go("BuyButton", item)).AddComponent<Text>();
        item.transform.Find("BuyButton").gameObject.AddComponent<PurchaseItem>();
        Scenes.Go("ItemQty", item).AddComponent<Text>().gameObject.AddComponent<UpdateConsumableQuantity>();
        var button = Scenes.Go("EquipButton", item);
        button.AddComponent<Button>();
        var equip = button.AddComponent<EquipButton>();
        equip.EntryRoot = item;
        equip.EquipButtonText = Scenes.Go("Equip", button);
        equip.EquippedButtonText = Scenes.Go("Equipped", button);

        var go = Scenes.Go("PowerUpList", canvas);
        go.SetActive(false);
        Scenes.Animator(go, 0.5f, 0.5f, 0.5f);
        _list = go.AddComponent<ConfigurePowerUpList>();
        _list.RowPrefab = Host.MarkAsset(Scenes.Go("Row"));
        _list.ItemPrefab = item;
        _list.EquipEffect = Scenes.Effect("EquipEffect");
        _list.ContentListRoot = Scenes.Go("Content", go);
        // Slot numbers are 1-based, matching InventoryManager.GetEquipmentForSlot.
        _slots = new[] { 1, 2, 3 }.Select(n =>
        {
            var box = Scenes.Go("Slot" + n, go);
            var slot = box.AddComponent<BoosterButton>();
            slot.SlotNumber = n;
            slot.ListConfiguration = _list;
            slot.RemoveButton = Scenes.Go("Remove", box);
            slot.UnlockedBox = Scenes.Go("Unlocked", box);
            slot.LockedBox = Scenes.Go("Locked", box);
            (slot.ItemIcon = Scenes.Go("Icon", box)).AddComponent<Image>();
            slot.UnequippedIcon = Scenes.Go("Unequipped", box);
            (slot.ItemQuantity = Scenes.Go("Qty", box).AddComponent<Text>()).gameObject.AddComponent<UpdateConsumableTotalQuantity>();
            return slot;
        }).ToArray();
        _list.BoosterSlot1 = _slots[0].gameObject;
        _list.BoosterSlot2 = _slots[1].gameObject;
        _list.BoosterSlot3 = _slots[2].gameObject;
    }

    /// <summary>
    /// Entries sit in the first row under the content root; the two power-ups here fit in one row.
    /// </summary>
    private Transform Entry(int index) { return _list.ContentListRoot.transform.GetChild(0).GetChild(index); }

    private Button EquipOf(int index) { return Entry(index).Find("EquipButton").GetComponent<Button>(); }

    private static void StarLevels(int count)
    {
        // Saves one star on each level from 1 to count.
        for (int level = 1; level <= count; level++) PlayerPrefsMapProgressManager.StaticSaveLevelStarsCount(level, 1);
    }

    [Fact]
    public void ShopListsUnlockedPowerUpsAndEquipsThemIntoSlots()
    {
        Shop();
        StarLevels(2);
        // Owning two saver balls shows "2/5" on the entry and "x2" in its slot once it is
        // equipped.
        PlayerPrefs.SetInt("BallAmount_SaverBall", 2);
        var tutorial = Scenes.Go("Tutorial").AddComponent<PowerUpEquipTutorial>();
        _list.gameObject.SetActive(true);
        Host.Frame();

        string Label(int entry, string path) { return Entry(entry).Find(path).GetComponent<Text>().text; }
        Assert.Equal(1, _list.ContentListRoot.transform.childCount);
        Assert.Equal(new[] { "SAVER BALL", "ICE BALL", "$0.99", "2/5" }, new[] { Label(0, "Title"), Label(1, "Title"), Label(0, "BuyButton/BuyText"), Label(0, "ItemQty") });
        Assert.Equal("powerup_refill_iceball", Entry(1).Find("BuyButton").GetComponent<PurchaseItem>().ItemCode);
        Assert.Same(_icons[1], Entry(1).Find("ItemIcon").GetComponent<Image>().sprite);
        // Neighbouring entries in a row are ShopConfig.RowEntryPadding apart on x.
        Assert.Equal(ShopConfig.RowEntryPadding, Entry(1).localPosition.x - Entry(0).localPosition.x, 2);
        Assert.Equal("PowerUpList_2", Host.PlayedState(_list.GetComponent<Animator>()));

        // Equipping fills slot 1, disables the entry's button, sets the equip tutorial flag to 1
        // and hides the tutorial.
        EquipOf(0).onClick.Invoke();
        Host.Frame();
        Assert.Equal(PowerUps.SaverBall, InventoryManager.GetEquipmentForSlot(1));
        Assert.Equal("x2", _slots[0].ItemQuantity.text);
        Assert.False(EquipOf(0).interactable);
        Assert.Equal(1, PlayerPrefs.GetInt(Tutorial6_PowerUpEquip));
        Assert.False(tutorial.gameObject.activeSelf);

        // Unequipping resets slot 1 to NormalBall and enables the button again.
        _slots[0].UnequipPowerBallTap();
        Assert.Equal(PowerUps.NormalBall, InventoryManager.GetEquipmentForSlot(1));
        Assert.True(EquipOf(0).interactable);

        // The content is cleared 0.6 s after closing; with level 2 no longer starred, reopening
        // lists only one entry.
        _list.CloseDialog();
        Host.Run(0.6f);
        Assert.False(_list.gameObject.activeSelf);
        Assert.Equal(0, _list.ContentListRoot.transform.childCount);
        PlayerPrefsMapProgressManager.StaticSaveLevelStarsCount(2, 0);
        _list.gameObject.SetActive(true);
        Assert.Equal(1, _list.ContentListRoot.transform.GetChild(0).childCount);
    }

    /// <summary>Slot 1 holds a saver ball; overwriting it gives the saver ball's button back.</summary>
    [Theory]
    [InlineData(1, PowerUps.NormalBall, PowerUps.NormalBall, 1)]
    [InlineData(2, PowerUps.NormalBall, PowerUps.NormalBall, 2)]
    [InlineData(2, PowerUps.SaverBall, PowerUps.NormalBall, 2)]
    [InlineData(3, PowerUps.SaverBall, PowerUps.NormalBall, 3)]
    [InlineData(3, PowerUps.SaverBall, PowerUps.SaverBall, 3)]
    public void EquipTakesTheFirstEmptyUnlockedSlotElseTheLast(int unlocked, PowerUps slot2,
        PowerUps slot3, int expected)
    {
        Shop();
        StarLevels(2);
        PlayerPrefs.SetInt("UnlockedSlots", unlocked);
        // With one slot unlocked, the ice ball overwrites slot 1 and the saver ball's button is
        // enabled again. With more unlocked slots it takes the first NormalBall slot, or the last
        // unlocked slot when every unlocked one is taken; for example, unlocked 2 with slot 2 a
        // saver gives slot 2.
        InventoryManager.SetEquipmentForSlot(1, PowerUps.SaverBall);
        InventoryManager.SetEquipmentForSlot(2, slot2);
        InventoryManager.SetEquipmentForSlot(3, slot3);
        _list.gameObject.SetActive(true);
        // Slots beyond the unlocked count show their locked box.
        Assert.Equal(unlocked < 3, _slots[2].LockedBox.activeSelf);
        Assert.Equal(unlocked < 2, _slots[1].LockedBox.activeSelf);

        EquipOf(1).onClick.Invoke();
        Assert.Equal(PowerUps.IceBall, InventoryManager.GetEquipmentForSlot(expected));
        Assert.Equal(expected == 1, EquipOf(0).interactable);
    }

    private static LeaderboardPopUp Leaderboard()
    {
        var go = Scenes.Go("Leaderboard");
        TextMeshProUGUI Label(string name, GameObject parent) { return Scenes.Go(name, parent).AddComponent<TextMeshProUGUI>(); }
        Button Press(string name) { return Scenes.Go(name, go).AddComponent<Button>(); }
        // Each page holds ten RankEntry children with Title, Score and Rank labels; the fields are
        // assigned in the callback given to Scenes.Wired.
        return Scenes.Wired<LeaderboardPopUp>(go, board =>
        {
            board.Pages = Enumerable.Range(0, 3).Select(p =>
            {
                var page = Scenes.Go("Page" + p, go);
                for (int i = 0; i < 10; i++)
                {
                    var entry = Scenes.Go("RankEntry", page);
                    Label("Title", entry);
                    Label("Score", entry);
                    Label("Rank", entry);
                }
                return page;
            }).ToArray();
            board.NextButton = Press("Next");
            board.PreviousButton = Press("Previous");
            board.AllTimeButton = Press("AllTime");
            board.MonthlyButton = Press("Monthly");
            board.WeeklyButton = Press("Weekly");
            board.PlayerScore = Label("PlayerScore", go);
            board.PlayerName = Label("PlayerName", go);
            board.PlayerRank = Label("PlayerRank", go);
        });
    }

    private static string Cell(LeaderboardPopUp board, int page, int row, string name)
    {
        return board.Pages[page].transform.GetChild(row).Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    private static int ShownPage(LeaderboardPopUp board)
    {
        // Fails unless exactly one page is active, and returns that page's index.
        return Assert.Single(Enumerable.Range(0, board.Pages.Length), p => board.Pages[p].activeSelf);
    }

    [Fact]
    public void LeaderboardFillsItsPagesAndTheScoreListItsRows()
    {
        var board = Leaderboard();
        Assert.Equal(0, ShownPage(board));
        // Row 0's rank is empty, while row 3 shows rank 4 and score 4 under a Guest title; page 1
        // starts at rank 11, so ranks run ten per page.
        Assert.Equal(new[] { "", "4", "4" }, new[] { Cell(board, 0, 0, "Rank"), Cell(board, 0, 3, "Rank"), Cell(board, 0, 3, "Score") });
        Assert.StartsWith("Guest", Cell(board, 0, 3, "Title"));
        Assert.StartsWith("Guest", board.PlayerName.text);
        Assert.NotEqual("", board.PlayerScore.text);
        board.NextPage();
        Assert.Equal(1, ShownPage(board));
        Assert.Equal("11", Cell(board, 1, 0, "Rank"));

        var list = Scenes.Go("ScoreList");
        var rows = new[] { "First", "Second", "Third" }.Select(name =>
        {
            var row = Scenes.Go(name, list);
            Scenes.Go("Name", row).AddComponent<Text>();
            var score = Scenes.Go("Score", row);
            for (int i = 1; i <= 7; i++) Scenes.Go("Value", Scenes.Go("PointsSlot (" + i + ")", score)).AddComponent<Text>();
            return row;
        }).ToArray();
        Scenes.Wired<ScoreList>(list, l => { l.FirstScore = rows[0]; l.SecondScore = rows[1]; l.ThirdScore = rows[2]; });
        string Label(GameObject row, string path) { return row.transform.Find(path).GetComponent<Text>().text; }
        Assert.Equal("Alice", Label(rows[0], "Name"));
        // Slot 1 is the lowest digit: reading slots 7 down to 1 gives 0004500, so the first score
        // is 4500, and slot 3 of the third row is its hundreds digit.
        Assert.Equal(new[] { "0", "0", "0", "4", "5", "0", "0" }, Enumerable.Range(1, 7).Reverse().Select(i => Label(rows[0], "Score/PointsSlot (" + i + ")/Value")));
        Assert.Equal("2", Label(rows[2], "Score/PointsSlot (3)/Value"));
    }

    [Fact]
    public void LeaderboardPagesStopAtTheEndsAndAFilterGoesBackToTheFirst()
    {
        var board = Leaderboard();
        // After two presses the board is on page 2 but Next is still enabled; the third press
        // keeps page 2 and only then disables Next.
        board.NextPage();
        board.NextPage();
        Assert.True(board.NextButton.interactable);
        board.NextPage();
        Assert.Equal(2, ShownPage(board));
        Assert.False(board.NextButton.interactable);
        // The last row of the last page shows score 30.
        Assert.Equal("30", Cell(board, 2, 9, "Score"));
        board.PreviousPage();
        board.PreviousPage();
        Assert.Equal(0, ShownPage(board));
        Assert.False(board.PreviousButton.interactable);
        Assert.True(board.NextButton.interactable);

        board.NextPage();
        // Switching to weekly goes back to page 0 and disables Weekly and Previous, leaving
        // All-time and Monthly enabled; All-time then swaps the disabled filter back.
        board.SetWeeklyEnabled();
        Assert.Equal(0, ShownPage(board));
        Assert.Equal(new[] { true, true, false, false }, new[] { board.AllTimeButton.interactable, board.MonthlyButton.interactable,
            board.WeeklyButton.interactable, board.PreviousButton.interactable });
        board.SetAllTimeEnabled();
        Assert.False(board.AllTimeButton.interactable);
        Assert.True(board.WeeklyButton.interactable);
    }
}
