/*
 * Checks the main menu through the host's click, text and drag commands and through direct calls
 * on MenuManager, QuestManager and Player, each test starting from a save folder of its own. Saved
 * state is checked by reopening the host on the same folder or by calling PlayerLoad or QuestLoad,
 * which must give back what the last action stored. Ship ids run from 0 to 79, the rarity tier is
 * id % 4, and the collection shows 15 ships per page, which makes six pages.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looked up on each access rather than cached, so it reads whichever Menu object exists at
    /// that moment, also after Host.Open.
    /// </summary>
    private static MenuManager Menu
    {
        get { return Find<MenuManager>("Menu"); }
    }

    private static Player P
    {
        get { return Menu.p; }
    }

    [Fact]
    public void FirstLaunchMakesProfileAndQuestsAndLaterLaunchLoadsThem()
    {
        // The first open writes both save files, three distinct goals, and a profile that owns
        // only ship 0 and has no gold. The progress text reads as current / total.
        Assert.True(File.Exists(Path.Combine(saves, "player1.dat")));
        Assert.True(File.Exists(Path.Combine(saves, "quests1.dat")));
        Quest[] quests = Find<QuestManager>("Menu").GetQuests();
        Assert.Equal(3, quests.Select(q => q.id).Distinct().Count());
        Assert.Equal(new[] { 0 }, Menu.owned);
        Assert.Equal("0", Menu.gold_text[0].text);
        Assert.Equal("1/6", Menu.page_info.text);
        Assert.Equal("Ship 0", Menu.ship_name.GetComponentInChildren<Text>().text);
        Assert.Equal("Salty Doggo", Menu.rank.text);
        Assert.Equal(quests[0].total_count.ToString(), Menu.prog[0].text.Split(" / ")[1]);

        // After 250 gold is added, reopening on the same folder must load that gold and the same
        // three goal ids rather than make new ones.
        Run("click Menu AddGold 250");
        int[] ids = quests.Select(q => q.id).ToArray();
        Host.Open(saves);
        Assert.Equal("250", Menu.gold_text[0].text);
        Assert.Equal(ids, Find<QuestManager>("Menu").GetQuests().Select(q => q.id));
    }

    [Fact]
    public void ExactlyOneScreenShowsAndShopPagesWrap()
    {
        // After each move, exactly one of the five screens is active.
        Run("click Menu ToStats");
        GameObject[] screens = { Menu.main, Menu.collection, Menu.shop, Menu.stats, Menu.quests };
        Assert.Equal(new[] { Menu.stats }, screens.Where(s => s.activeSelf));
        Run("click Menu ToCollection");
        Assert.Equal(new[] { Menu.collection }, screens.Where(s => s.activeSelf));
        Run("click Menu ToMain");
        Assert.Equal(new[] { Menu.main }, screens.Where(s => s.activeSelf));

        // ChangeShopPage wraps around: -1 from the first page shows only the last page, and 1 from
        // there shows only the first.
        Run("click Menu ChangeShopPage -1");
        Assert.Equal(new[] { Menu.shop_pages.Last() }, Menu.shop_pages.Where(s => s.activeSelf));
        Run("click Menu ChangeShopPage 1");
        Assert.Equal(new[] { Menu.shop_pages[0] }, Menu.shop_pages.Where(s => s.activeSelf));

        Run("click Menu OpenPromoPanel");
        Assert.True(Menu.promo.activeSelf);
        Run("click Menu ClosePromoPanel");
        // Opening the rarity panel after promo has been closed leaves promo hidden, and each Close
        // hides its own panel.
        Run("click Menu OpenRarityPanel");
        Assert.False(Menu.promo.activeSelf);
        Assert.True(Menu.rarity_panel.activeSelf);
        Run("click Menu CloseRarityPanel");
        Run("click Menu OpenResetPanel");
        Assert.True(Menu.reset_panel.activeSelf);
        Run("click Menu CloseResetPanel");
        Assert.False(Menu.reset_panel.activeSelf || Menu.rarity_panel.activeSelf);
        Menu.reward.SetActive(true);
        Run("click Menu CloseReward");
        Assert.False(Menu.reward.activeSelf);
    }

    [Fact]
    public void CollectionPagesEquipAndShuffle()
    {
        ShipManager sm = Find<ShipManager>("Menu");
        // Owned ship 0 shows sheet frame 0 and a favourite button, while unowned ship 1 shows
        // frame 2 and no favourite button.
        Assert.Equal(sm.ships[0].sheet[0], Menu.content_buttons[0].sprite);
        Assert.Equal(sm.ships[1].sheet[2], Menu.content_buttons[1].sprite);
        Assert.True(Menu.fav_buttons[0].gameObject.activeSelf);
        Assert.False(Menu.fav_buttons[1].gameObject.activeSelf);
        Assert.True(Menu.content_buttons[0].transform.Find("Rarity").GetComponent<Image>().enabled);

        // -1 from page 1 wraps to 6/6. That page holds only ships 75 to 79, so button 14 is
        // disabled.
        Run("click Menu ChangePage -1");
        Assert.Equal("6/6", Menu.page_info.text);
        Assert.False(Menu.content_buttons[14].enabled);
        Run("click Menu ChangePage 1");
        Assert.Equal("1/6", Menu.page_info.text);

        // Equip takes a button index on the shown page and is ignored for a ship that is not
        // owned. SingleSkin takes a ship id and grants that ship.
        Run("click Menu Equip 1");
        Assert.Equal(0, P.GetEquipped());
        Run("click Menu SingleSkin 1");
        Run("click Menu Equip 1");
        Assert.Equal(1, P.GetEquipped());
        Assert.Equal("Ship 1", Menu.ship_name.GetComponentInChildren<Text>().text);

        // Equip -1 asks for favourite shuffle and is ignored while there are no favourites. Equip
        // -2 is the random shuffle and is accepted.
        Run("click Menu Equip -1");
        Assert.Equal(1, P.GetEquipped());
        Run("click Menu Equip -2");
        Assert.Equal(-2, P.GetEquipped());
        Assert.Equal("Random Skin Shuffle", Menu.ship_name.GetComponentInChildren<Text>().text);

        // With ships 0, 1 and 40 owned, each Shuffle must equip an owned ship and turn the
        // collection to its page, id / 15; ship 40, for example, is on page 2.
        Run("click Menu SingleSkin 40");
        for (int i = 0; i < 10; i++)
        {
            Run("click Menu Shuffle");
            Assert.Contains(P.GetEquipped(), Menu.owned);
            Assert.Equal(P.GetEquipped() / 15, Menu.content_page);
        }

        // ShuffleMode cycles through 0, 1 and 2, so four clicks from the start read 1, 2, 0, 1.
        int[] modes = Enumerable.Range(0, 4).Select(_ => { Run("click Menu ShuffleMode"); return PlayerPrefs.GetInt("ShuffleMode"); }).ToArray();
        Assert.Equal(new[] { 1, 2, 0, 1 }, modes);
    }

    [Fact]
    public void FavouritesToggleAndKeepTheLastOneForFavouriteShuffle()
    {
        // Favouriting ship 0 swaps its button to the second sprite. In favourite shuffle (-1),
        // neither Favorite 0 nor FavoriteCurrent may drop the only favourite. Once ship 0 is
        // equipped, FavoriteCurrent clears it.
        Run("click Menu Favorite 0");
        Assert.True(P.IsFav(0));
        Assert.Equal(Menu.favButtonSprites[1], Menu.fav_buttons[0].sprite);
        Run("click Menu Equip -1");
        Assert.Equal(-1, P.GetEquipped());
        Run("click Menu Favorite 0");
        Assert.True(P.IsFav(0));
        Run("click Menu FavoriteCurrent");
        Assert.True(P.IsFav(0));

        Run("click Menu Equip 0");
        Run("click Menu FavoriteCurrent");
        Assert.False(P.IsFav(0));
        Assert.Equal(Menu.favButtonSprites[0], Menu.fav_buttons[0].sprite);
    }

    [Fact]
    public void FavoriteCurrent_NoShuffleModeIsFavouredAndOnlyTheShownPageChanges()
    {
        // In random shuffle (-2), FavoriteCurrent favours nothing.
        Run("click Menu Equip -2");
        Run("click Menu FavoriteCurrent");
        Assert.Equal(0, P.NumFavs());

        // Ship 16 is button 1 on page 2 (15 + 1). After moving on to page 3, favouriting the
        // equipped ship 16 must not repaint button 1, which there belongs to another ship.
        Run("click Menu SingleSkin 16");
        Run("click Menu ChangePage 1");
        Run("click Menu Equip 1");
        Run("click Menu ChangePage 1");
        Sprite before = Menu.fav_buttons[1].sprite;
        Run("click Menu FavoriteCurrent");
        Assert.True(P.IsFav(16));
        Assert.Equal(before, Menu.fav_buttons[1].sprite);
    }

    [Fact]
    public void RandomSkinChargesUnlocksRewardsAndSaves()
    {
        // Without gold, RandomSkin 0 does nothing. With 1500 gold it costs 1000 and adds one ship,
        // and the reward shows the ship's name and 1 << tier points, such as +8 for tier 3.
        Run("click Menu RandomSkin 0");
        Assert.Single(Menu.owned);
        Assert.False(Menu.reward.activeSelf);

        Run("click Menu AddGold 1500");
        Run("click Menu RandomSkin 0");
        Assert.Equal(500, P.GetGold());
        Assert.Equal(2, Menu.owned.Count);
        int ship = Menu.owned[1];
        Assert.True(Menu.reward.activeSelf);
        Assert.Equal("Ship " + ship, Menu.reward_name.text);
        Assert.Equal("+" + (1 << (ship % 4)), Menu.reward_points.text);
        Assert.Equal("500", Menu.gold_text[0].text);
        Assert.Equal("2/80", Menu.scores[4].text);

        // Reloading the profile from disk shows the purchase was saved.
        PlayerManager pm = Find<PlayerManager>("Menu");
        pm.PlayerLoad();
        Assert.True(pm.GetPlayer().GetUnlocked(ship));
        Assert.Equal(500, pm.GetPlayer().GetGold());
    }

    [Fact]
    public void RandomSkin_FallsBackToCommonerTiersThenRarerAndChargesNothingWhenAllOwned()
    {
        // Mode 2 rolls only tiers 2 and 3; with those owned it falls back to tier 1.
        for (int i = 0; i < 80; i++)
            if (i % 4 >= 2)
                Menu.SingleSkin(i);
        // SingleSkin is called directly above rather than through Run, so those grants skip the
        // host's check for cannot.
        Run("click Menu AddGold 5000");
        Run("click Menu RandomSkin 2");
        Assert.Equal(1, Menu.owned.Last() % 4);

        // Mode 0 that finds only one legendary ship left climbs up to it.
        Run("click Menu Reset");
        for (int i = 0; i < 79; i++)
            Menu.SingleSkin(i);
        Run("click Menu AddGold 1000");
        Run("click Menu RandomSkin 0");
        // Owning ships 0 to 78 leaves only ship 79, which is tier 3, and mode 0 takes it for the
        // full 1000.
        Assert.Equal(79, Menu.owned.Last());
        Assert.Equal(0, P.GetGold());

        // With all 80 ships owned, RandomSkin 2 charges nothing, leaving the 5000.
        Run("click Menu AddGold 5000");
        Run("click Menu RandomSkin 2");
        Assert.Equal(5000, P.GetGold());
    }

    [Fact]
    public void PromoCodeGrantsItsShipOnceAndOtherCodesClearTheField()
    {
        // The code spook grants ship 56 and closes the panel. Entered a second time, it only
        // clears the field, leaving the panel open and granting nothing, and an unknown code does
        // the same.
        Run("click Menu OpenPromoPanel");
        Run("text promo_text spook");
        Run("click Menu EnterPromo");
        Assert.True(P.GetUnlocked(56));
        Assert.False(Menu.promo.activeSelf);

        Run("click Menu OpenPromoPanel");
        Run("click Menu CloseReward");
        Run("text promo_text spook");
        Run("click Menu EnterPromo");
        Assert.Equal("", Menu.promo_text.text);
        Assert.True(Menu.promo.activeSelf);
        Assert.Equal(2, Menu.owned.Count);

        Run("text promo_text nothing");
        Run("click Menu EnterPromo");
        Assert.Equal("", Menu.promo_text.text);
        Assert.Equal(2, Menu.owned.Count);
    }

    [Fact]
    public void ClaimingPaysRanksEmptiesTheSlotAndItRefillsAfter12Hours()
    {
        // Filling slot 0 to its total shows the complete button one frame later. Claiming it pays
        // the reward as gold and diff as rank score, counts one quest done, and marks the slot -1,
        // also in the saved file.
        QuestManager qm = Find<QuestManager>("Menu");
        Quest q = qm.GetQuest(0);
        qm.QuestProgress(q.id, q.total_count);
        Host.Frames(1);
        Assert.True(Menu.complete_button[0].activeSelf);
        int reward = q.reward, diff = q.diff;
        Run("click Menu CompleteQuest 0");
        Assert.Equal(reward, P.GetGold());
        Assert.Equal(diff, P.GetScore());
        Assert.Equal(1, P.GetQDone());
        Assert.Equal("1", Menu.scores[5].text);
        Assert.Equal(-1, q.id);
        qm.QuestLoad();
        Assert.Equal(-1, qm.GetQuest(0).id);

        // An empty slot reads Quest Complete until its completed time is more than 12 hours old.
        // One second past that, the next frame fills it with a new goal.
        Host.Frames(1);
        Assert.Equal("Quest Complete", Menu.desc[0].text);
        qm.GetQuest(0).completed = System.DateTime.Now.AddHours(-12).AddSeconds(-1);
        Host.Frames(1);
        Assert.NotEqual(-1, qm.GetQuest(0).id);

        // NewQuest replaces the goal in slot 1 at once and saves the change.
        int old = qm.GetQuest(1).id;
        Run("click Menu NewQuest 1");
        Assert.NotEqual(old, qm.GetQuest(1).id);
        qm.QuestLoad();
        Assert.NotEqual(old, qm.GetQuest(1).id);
    }

    [Fact]
    public void QuestProgress_StreakGoalTakesTheRunAndOnlyLosingAnUnfinishedStreakZeroesIt()
    {
        QuestManager qm = Find<QuestManager>("Menu");
        Quest[] quests = qm.GetQuests();
        quests[0].id = 15; quests[0].total_count = 1000; quests[0].current_count = 0; quests[0].complete = false;
        quests[1].id = 14; quests[1].total_count = 1000; quests[1].current_count = 0; quests[1].complete = false;
        quests[2].id = 3; quests[2].total_count = 2; quests[2].current_count = 0; quests[2].complete = false;

        // Goal 15 keeps only the latest run, so 600 then 500 leaves 500. Goal 14 adds them up to
        // 1100 and is complete at 1000. QuestOnLose zeroes the unfinished goal 15 but not goal 14.
        // A later run of 1200 finishes goal 15, stored as 1000, and losing then keeps it.
        qm.QuestProgress(15, 600);
        qm.QuestProgress(15, 500);
        qm.QuestProgress(14, 600);
        qm.QuestProgress(14, 500);
        Assert.Equal(500, quests[0].current_count);
        Assert.Equal(1100, quests[1].current_count);
        Assert.True(quests[1].complete);
        qm.QuestOnLose();
        Assert.Equal(0, quests[0].current_count);
        Assert.Equal(1100, quests[1].current_count);

        qm.QuestProgress(15, 1200);
        qm.QuestOnLose();
        Assert.Equal(1000, quests[0].current_count);
        Assert.True(quests[0].complete);

        // Goal 3 with a total of 2 completes only on the second step of 1.
        qm.QuestProgress(3, 1);
        Assert.False(quests[2].complete);
        qm.QuestProgress(3, 1);
        Assert.True(quests[2].complete);

        // A new goal never repeats one of the three slots, and every difficulty comes up.
        System.Collections.Generic.HashSet<int> diffs = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 50; i++)
        {
            // AddQuest(i % 3) refills slots 0, 1 and 2 in turn.
            qm.AddQuest(i % 3);
            Assert.Equal(3, quests.Select(q => q.id).Distinct().Count());
            diffs.Add(quests[i % 3].diff);
        }
        Assert.Equal(new[] { 1, 2, 3 }, diffs.OrderBy(d => d));
    }

    [Fact]
    public void RankPointsComeFromStatsAndShipsWithATitleEvery20()
    {
        P.AddDTotal(100000);
        P.SetDMost(1000);
        P.AddGTotal(5000);
        P.SetGMost(100);
        Run("click Menu SingleSkin 3");
        Run("click Menu IncreaseScore 4");
        // 10 + 5 + 1 + 1 from the stats and 1 + 8 from the ships.
        Assert.Equal("+9", Menu.rank_scores[4].text);
        // The 17 stat points, 9 ship points and 4 from IncreaseScore 4 give the total of 30.
        Assert.Equal("+4", Menu.rank_scores[5].text);
        Assert.Equal("30", Menu.score.text);
        Assert.Equal("Powder Monkey", Menu.rank.text);

        // A far larger total distance lifts the title to Pirate King once UpdateStatsUI runs.
        P.AddDTotal(10000000);
        Menu.UpdateStatsUI();
        Assert.Equal("Pirate King", Menu.rank.text);
    }

    [Fact]
    public void ResetMakesAFreshProfileRebuildsListsAndSliders()
    {
        Run("click Menu AddGold 900");
        Run("click Menu SingleSkin 3");
        Run("click Menu SingleSkin 4");
        PlayerPrefs.SetFloat("MusicVolume", .75f);
        // Reset gives a fresh profile's gold, ships, per-tier lists and rank points. The saved
        // music volume of 0.75 still places the slider at x 100, and the reset panel closes.
        Run("click Menu Reset");
        Assert.Equal(0, P.GetGold());
        Assert.Equal(new[] { 0 }, Menu.owned);
        Assert.Equal(new[] { 0 }, Menu.owned_by_rare[0]);
        Assert.Empty(Menu.owned_by_rare[3]);
        Assert.Equal(20, Menu.unowned_by_rare[3].Count);
        Assert.Equal("+1", Menu.rank_scores[4].text);
        Assert.Equal(100, Menu.music.slider.transform.localPosition.x);
        Assert.False(Menu.reset_panel.activeSelf);
    }

    [Fact]
    public void SlidersStartFromSavedVolumeAndDraggingSetsAndSavesIt()
    {
        // Music starts at volume 0.5 with the slider at x 0. A source added to higher_stuff gets
        // twice the music volume, 1.5 at 0.75.
        Assert.Equal(0, Menu.music.slider.transform.localPosition.x);
        Assert.Equal(.5f, Menu.music.stuff[0].volume);
        AudioSource higher = Menu.music.gameObject.AddComponent<AudioSource>();
        Menu.music.higher_stuff.Add(higher);

        // Dragging the music bar to 640 saves and applies 0.75 to music only. Dragging the sounds
        // bar to 350 gives 0.
        Run("drag MusicBar 640");
        Assert.Equal(.75f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(.75f, Menu.music.stuff[0].volume);
        Assert.Equal(1.5f, higher.volume);
        Assert.Equal(.5f, Menu.sounds.stuff[0].volume);

        Run("drag SoundsBar 350");
        Assert.Equal(0, PlayerPrefs.GetFloat("SoundsVolume"));
        Assert.Equal(0, Menu.sounds.stuff[0].volume);

        // Reopening places the slider at x 100 from the saved 0.75.
        Host.Open(saves);
        Assert.Equal(100, Menu.music.slider.transform.localPosition.x);
    }

    [Fact]
    public void SavesRefuseAForeignType()
    {
        // Both save files are overwritten with other serialized types, and each load must throw
        // SerializationException rather than take them.
        var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        using (FileStream f = File.Create(Path.Combine(saves, "player1.dat")))
            bf.Serialize(f, new System.Collections.Generic.Dictionary<string, int>());
        using (FileStream f = File.Create(Path.Combine(saves, "quests1.dat")))
            bf.Serialize(f, new System.Collections.Generic.List<Quest>());
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Find<PlayerManager>("Menu").PlayerLoad());
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Find<QuestManager>("Menu").QuestLoad());
    }

    [Fact]
    public void LoadLevelSavesSlidesThePanelThenLoadsTheLevel()
    {
        Run("click Menu AddGold 10");
        // The quests file is deleted, so its reappearance shows that LoadLevel saved first. The
        // cover shows at once, and the panel rises each frame until the level replaces the menu,
        // carrying the 10 gold.
        File.Delete(Path.Combine(saves, "quests1.dat"));
        Run("click Menu LoadLevel");
        Assert.True(File.Exists(Path.Combine(saves, "quests1.dat")));
        Assert.True(Menu.cover.activeSelf);
        float y = Menu.panel.GetComponent<RectTransform>().anchoredPosition.y;
        Host.Frames(1);
        Assert.True(Menu.panel.GetComponent<RectTransform>().anchoredPosition.y > y);
        for (int i = 0; i < 60 && GameObject.Find("GameManager") == null; i++)
            Host.Frames(1);
        Assert.Null(GameObject.Find("Menu"));
        Host.Frames(1);
        Assert.Equal(10, Find<PlayerManager>("GameManager").GetPlayer().GetGold());
    }
}
