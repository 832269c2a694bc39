/*
 * Drives a loaded level through the host's text commands (click, swipe, release, tap, touch,
 * untouch, tooltip, drag, frames) and checks speed, loot, stun, quest counts, menus and spawns
 * against fixed numbers. Each test first calls Level, which starts the level from the menu and
 * caches its GameManager in g. Spawn, Hold and Quests all act through that g, so they must come
 * after Level, and the tests that click Reload look g up again. Quests rewrites the three quest
 * slots so that each goal's count can be read by its slot. The base class seeds Random with 7
 * before every test, so the weighted spawn counts come out the same on each run.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private GameManager g;

    /// <summary>
    /// Clicks LoadLevel, then waits up to 60 frames for an object named GameManager and one frame
    /// more before caching it. If the level has not appeared by then, Find calls GetComponent on a
    /// null GameObject and throws, so a slow load fails here.
    /// </summary>
    private void Level()
    {
        Run("click Menu LoadLevel");
        for (int i = 0; i < 60 && GameObject.Find("GameManager") == null; i++)
            Host.Frames(1);
        Host.Frames(1);
        g = Find<GameManager>("GameManager");
    }

    /// <summary>
    /// Places the prefab through the current biome's Spawn. In the tests below, lane 0 comes out at
    /// x -250 and lane 2 at x 250.
    /// </summary>
    private GameObject Spawn(string prefab, int lane = 1)
    {
        return g.GetBiome().Spawn(Scenes.prefabs[prefab], lane);
    }

    // Keeps the ship at a steady speed, ahead of the fleet, by a sheet of ice nobody sees.
    private void Hold(float speed)
    {
        g.AddIceSheet(1);
        g.SetFrozen(true);
        g.SetSpeed(speed);
    }

    /// <summary>
    /// Reuses the three slots of GameManager's QuestManager. Each slot gets the given goal id, a
    /// target of one million so that none completes, and a count of 0. At least three ids are
    /// needed, or ids[i] throws.
    /// </summary>
    private Quest[] Quests(params int[] ids)
    {
        Quest[] quests = Find<QuestManager>("GameManager").GetQuests();
        for (int i = 0; i < 3; i++)
        {
            quests[i].id = ids[i];
            quests[i].total_count = 1000000;
            quests[i].current_count = 0;
        }
        return quests;
    }

    /// <summary>
    /// GetField returns null for a misspelt name or for a private field declared on a base class,
    /// and SetValue on that null then throws NullReferenceException.
    /// </summary>
    private static void SetField(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }

    [Fact]
    public void SwipesSpeedTheEquippedShipAndTheFleetEndsTheRunIntoTheSaves()
    {
        // Equip only takes an owned ship, so SingleSkin grants ship 1 first; button 1 on the first
        // collection page is that ship.
        Run("click Menu SingleSkin 1");
        Run("click Menu Equip 1");
        Level();
        Ship ship = Find<ShipManager>("GameManager").ships[1];
        Assert.Equal(ship.sheet[0], g.ship.sprite);
        // A swipe of -10 gives 11, and while the swipe is held the ship shows sheet frame 1, going
        // back to frame 0 on release. A swipe of -100 stops at 30 and a swipe of 100 stops at 1.
        Run("swipe -10");
        Assert.Equal(11, g.GetSpeed(), 3);
        Assert.Equal(ship.sheet[1], g.ship.sprite);
        Run("swipe -100");
        Assert.Equal(30, g.GetSpeed());
        Run("release");
        Assert.Equal(ship.sheet[0], g.ship.sprite);
        Run("swipe 100");
        Assert.Equal(1, g.GetSpeed());
        Run("swipe -20");
        Host.Frames(1);
        // One frame after a swipe of -20 from speed 1, the speed must be 1 + 20 × 0.9 = 19. With a
        // stun of 1 added, the same swipe must leave it below 19.
        Assert.Equal(1 + 20 * .9f, g.GetSpeed(), 3);
        g.AddStun(1);
        Run("swipe -20");
        Assert.True(g.GetSpeed() < 19);

        // While paused, 30 frames pass and the distance text must stay the same.
        Run("click GameManager Pause");
        string distance = g.dist_meter.text;
        Host.Frames(30);
        Assert.True(g.pause_menu.activeSelf && g.GetPaused());
        Assert.Equal(distance, g.dist_meter.text);
        Run("click GameManager UnPause");
        Assert.False(g.pause_menu.activeSelf || g.GetPaused());

        // There is no Hold here, so 600 frames are expected to end the run. The 47 gold added
        // shows as 5 on the lose screen, and after Quit the menu's gold and scores[2] show that
        // same 5. The distance shown for the run equals the player's total distance.
        g.AddGold(47);
        g.tip = "Go faster";
        Host.Frames(600);
        Assert.True(g.lose_menu.activeSelf);
        Assert.Equal("5", g.lose_stats_loot.text);
        Assert.Equal("Go faster", g.lose_stats_tip.text);
        int run = int.Parse(g.lose_stats_distance.text);

        Run("click GameManager Quit");
        Host.Frames(2);
        MenuManager menu = Find<MenuManager>("Menu");
        Assert.Equal("5", menu.gold_text[0].text);
        Assert.Equal(run, menu.p.GetDTotal());
        Assert.Equal("5", menu.scores[2].text);
    }

    [Fact]
    public void WinPaysTheLootAndReloadStartsAFreshRun()
    {
        Level();
        // Goals 14 and 15 sit in slots 0 and 1. After 60 frames at a held speed of 30, both must
        // count at least 29 and the same amount. Winning then records 20 as the player's most
        // gold.
        Quest[] quests = Quests(14, 15, 0);
        Hold(30);
        Host.Frames(60);
        g.AddGold(20);
        Run("click GameManager Win");
        Assert.True(g.win_menu.activeSelf && g.GetPaused());
        Assert.Equal("20", g.win_stats_loot.text);
        Assert.True(quests[0].current_count >= 29);
        Assert.Equal(quests[0].current_count, quests[1].current_count);
        Assert.Equal(20, Find<PlayerManager>("GameManager").GetPlayer().GetGMost());

        // After Reload, the new run starts at loot 0 while the 20 gold paid by the win and the
        // quest counts remain.
        Run("click GameManager Reload");
        Host.Frames(2);
        g = Find<GameManager>("GameManager");
        Assert.False(g.win_menu.activeSelf);
        Assert.Equal(0, g.myloot);
        Assert.Equal(20, Find<PlayerManager>("GameManager").GetPlayer().GetGold());
        Assert.Equal(quests[0].current_count, Find<QuestManager>("GameManager").GetQuest(0).current_count);
    }

    [Fact]
    public void Lose_BreaksAnUnfinishedStreakAndKeepsTheTravelledDistance()
    {
        Level();
        // Losing must zero goal 15 in slot 0 while goal 14 in slot 1 keeps its count.
        Quest[] quests = Quests(15, 14, 0);
        Hold(30);
        Host.Frames(30);
        g.Lose();
        Assert.Equal(0, quests[0].current_count);
        Assert.True(quests[1].current_count > 0);
    }

    [Fact]
    public void EachStretchEndsInOneCheckpointAndTheNextBiome()
    {
        Level();
        Assert.Equal(1, g.biomes[0].tier);
        // The 30 gold added before the stretch ends is what safeloot must hold afterwards. Both
        // distance fields sit just under 500, so one frame at a held speed of 1 crosses into
        // biomes[1].
        g.AddGold(30);
        Hold(1);
        SetField(g, "DistTravelled", 499.99f);
        SetField(g, "DistRun", 499.99f);
        Host.Frames(1);
        Assert.Same(g.biomes[1], g.GetBiome());
        Assert.Equal(1, g.biomes[1].tier);
        Assert.True(((Biome_Ice)g.biomes[1]).enter.isPlaying);
        Assert.Same(g.biomes[1].animator, g.fleet.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(30, g.safeloot);
        // The progress marker must be below -499, and there must be exactly one Checkpoint,
        // centred at anchored x 0.
        Assert.True(g.ship_prog.transform.localPosition.y < -499);
        Checkpoint marker = Object.FindObjectsOfType<Checkpoint>().Single();
        Assert.Equal(0, marker.GetComponent<RectTransform>().anchoredPosition.x);

        // Over the next 60 frames no second checkpoint appears, the marker moves down, the biome
        // stays and the run is not paused.
        float y = marker.transform.localPosition.y;
        Host.Frames(60);
        Assert.Single(Object.FindObjectsOfType<Checkpoint>());
        Assert.True(marker.transform.localPosition.y < y);
        Assert.Same(g.biomes[1], g.GetBiome());
        Assert.False(g.GetPaused());

        // Ten Setup calls must leave tier at 5, not at 1 + 10.
        for (int i = 0; i < 10; i++)
            g.biomes[1].Setup();
        Assert.Equal(5, g.biomes[1].tier);

        // Losing must add the run's distance, at least the 500 already covered, to the player's
        // total.
        g.Lose();
        Assert.True(Find<PlayerManager>("GameManager").GetPlayer().GetDTotal() >= 500);
    }

    [Fact]
    public void IslandsAndTheBiomesWeightedRollSpawnInTheLanes()
    {
        Level();
        // An island counter just under 20 makes the next frame spawn one island at x ±360 plus one
        // encounter from the biome's own table, so exactly two Encounters exist.
        SetField(g, "islands_dist_counter", 19.99f);
        Host.Frames(1);
        Encounter[] spawned = Object.FindObjectsOfType<Encounter>();
        Assert.Equal(2, spawned.Length);
        IslandLoot island = spawned.OfType<IslandLoot>().Single();
        Assert.Equal(360, Mathf.Abs(island.transform.localPosition.x));
        Assert.Contains(spawned.Single(e => e != island).name, g.biomes[0].e.Select(e => e.prefab.name + "(Clone)"));

        Biome b = g.GetBiome();
        // With two entries at 0.5 each the chances sum to 1, so all 40 rolls spawn something. With
        // the seed of 7, the coins number between 10 and 30, and each spawn lands in its entry's
        // lane.
        b.e = new[]
        {
            new EncounterSpawn { prefab = Scenes.prefabs["Coin"], spawn_chance = .5f, lanes = new[] { 0 } },
            new EncounterSpawn { prefab = Scenes.prefabs["Ice"], spawn_chance = .5f, lanes = new[] { 2 } }
        };
        for (int i = 0; i < 40; i++)
            b.Encounter();
        Coin[] coins = Object.FindObjectsOfType<Coin>();
        Ice[] ice = Object.FindObjectsOfType<Ice>();
        Assert.Equal(40, coins.Length + ice.Length);
        Assert.InRange(coins.Length, 10, 30);
        Assert.All(coins, c => Assert.Equal(-250, c.transform.localPosition.x));
        Assert.All(ice, c => Assert.Equal(250, c.transform.localPosition.x));

        // With both chances at 0 a roll spawns nothing, so the count stays at the 40 plus the
        // first two.
        b.e[0].spawn_chance = 0;
        b.e[1].spawn_chance = 0;
        b.Encounter();
        Assert.Equal(40, Object.FindObjectsOfType<Encounter>().Length - 2);

        // Level 10 rolls islands too.
        PlayerPrefs.SetInt("level", 10);
        Run("click GameManager Reload");
        Host.Frames(2);
        g = Find<GameManager>("GameManager");
        // Each of the 40 frames starts with the island counter at 5, well under the 20 used above.
        for (int i = 0; i < 40; i++)
        {
            SetField(g, "islands_dist_counter", 5f);
            Host.Frames(1);
        }
        Assert.NotEmpty(Object.FindObjectsOfType<IslandLoot>().Concat<Encounter>(Object.FindObjectsOfType<IslandBomb>()));
    }

    [Fact]
    public void TapsPayOrCostGoldOnce()
    {
        Level();
        Quest[] quests = Quests(3, 6, 7);
        // Each target pays or costs once. Island loot gives 12 on the first of two taps and counts
        // goal 3. The bomb takes 15, down to -3, and sets speed -49 with a stun of 0.5. The bird
        // adds 50 once, reaching 47.
        GameObject loot = Spawn("IslandLoot");
        Run("tap IslandLoot(Clone)");
        Run("tap IslandLoot(Clone)");
        Assert.Equal(12, g.myloot);
        Assert.Equal(1, quests[0].current_count);

        Spawn("IslandBomb");
        Run("tap IslandBomb(Clone)");
        Assert.Equal(-3, g.myloot);
        Assert.Equal(-49, g.GetSpeed());
        Assert.Equal(.5f, g.stun_timer);

        Spawn("Bird");
        Run("tap Bird(Clone)");
        Run("tap Bird(Clone)");
        Assert.Equal(47, g.myloot);

        // tent_hold adds 12, reaching 59, and counts goal 6.
        Spawn("tent_hold");
        Run("tap tent_hold(Clone)");
        Assert.Equal(59, g.myloot);
        Assert.Equal(1, quests[1].current_count);

        // The first tap on Underwater pays nothing, and the second moves loot by 10 in either
        // direction. The next frame destroys it, which the == null check counts as null.
        GameObject under = Spawn("Underwater");
        Run("tap Underwater(Clone)");
        Assert.Equal(59, g.myloot);
        Run("tap Underwater(Clone)");
        Assert.Equal(10, Mathf.Abs(g.myloot - 59));
        Host.Frames(1);
        Assert.True(under == null);
    }

    [Fact]
    public void TentGrabHoldsTheShipUntilTapped()
    {
        Level();
        Quest[] quests = Quests(3, 6, 7);
        Hold(20);
        Spawn("tent_grab");
        // Waits up to 300 frames for the grab to push stun_timer to 1000 or more. While held,
        // speed is 0 and a swipe cannot move it. Tapping the tentacle brings the stun under 1 and
        // counts goal 7.
        for (int i = 0; i < 300 && g.stun_timer < 1000; i++)
            Host.Frames(1);
        Assert.Equal(0, g.GetSpeed());
        Run("swipe -20");
        Assert.Equal(0, g.GetSpeed());
        Host.Frames(10);
        Run("tap tent_grab(Clone)");
        Assert.True(g.stun_timer < 1);
        Assert.Equal(1, quests[2].current_count);
    }

    [Fact]
    public void HazardsKnockBackStunSlowOrBreak()
    {
        Level();
        Quest[] quests = Quests(2, 10, 11);
        (string prefab, float speed, float after, float stun)[] hits =
        {
            ("Berg", 5, -5, .5f), ("Snowball", 5, -25, .5f), ("Earth", 5, -15, .25f),
            ("Spell_0", 5, -25, .4f), ("tent_chase", 5, -45, .5f), ("tent_smash", 5, -45, .5f), ("tent_sway", 5, -20, .5f),
            ("tent_zap", 5, -20, .35f), ("Spell_2", 5, -5, .1f)
        };
        // Each row gives the speed set before the touch and the expected speed and stun after it.
        // Stun and tip are cleared before each touch so that every row is read alone. Spell_2 is
        // the last row and is not deleted, so its tip is the one that remains.
        Hold(5);
        foreach (var hit in hits)
        {
            GameObject hazard = Spawn(hit.prefab);
            g.SetSpeed(hit.speed);
            g.stun_timer = 0;
            g.tip = null;
            Run("touch Ship " + hazard.name);
            Assert.Equal(hit.after, g.GetSpeed());
            Assert.Equal(hit.stun, g.stun_timer);
            if (hit.prefab != "Spell_2")
                hazard.GetComponent<Encounter>().Delete();
        }
        Assert.Equal("Pause and let the iceballs explode in front of you", g.tip);
        // Touching the remaining Spell_2 again and waiting 61 frames must bring GetSpeed back to
        // the speed field.
        Run("touch Ship Spell_2(Clone)");
        g.SetSpeed(20);
        Host.Frames(61);
        Assert.Equal(g.speed, g.GetSpeed());

        // At speed 25 the berg does not knock the ship back: speed stays 25, goal 2 counts 1, and
        // the berg's collider is switched off.
        g.SetSpeed(25);
        Spawn("Berg");
        Run("touch Ship Berg(Clone)");
        Assert.Equal(25, g.GetSpeed());
        Assert.Equal(1, quests[0].current_count);
        Assert.False(Find<BoxCollider2D>("Berg(Clone)").enabled);

        // Loot is zeroed first, so the sway's payout reads as 10, and at 25 it does not slow the
        // ship.
        g.AddGold(-g.myloot);
        Spawn("tent_sway");
        Run("touch Ship tent_sway(Clone)");
        Assert.Equal(25, g.GetSpeed());
        Assert.Equal(10, g.myloot);

        // A Spell_0 in lane 0 is gone within 70 frames and counts goal 11.
        GameObject fireball = Spawn("Spell_0", 0);
        Run("frames 70");
        Assert.True(fireball == null);
        Assert.Equal(1, quests[2].current_count);
    }

    [Fact]
    public void WarningsFollowBergAndSpooderAndGoWithThem()
    {
        Level();
        Hold(2);
        GameObject berg = Spawn("Berg", 0);
        GameObject spider = Spawn("spooder", 2);
        // After 10 frames each hazard has one warning. The berg's warning is at its lane x of
        // -250. The spooder's warning is at the spooder's own x, which by then is below the lane-2
        // x of 250. Deleting the berg removes its warning within two frames.
        Host.Frames(10);
        Warning[] warnings = Object.FindObjectsOfType<Warning>();
        Assert.Equal(2, warnings.Length);
        Assert.Contains(warnings, w => w.transform.localPosition.x == -250);
        Assert.Contains(warnings, w => w.transform.localPosition.x == spider.transform.localPosition.x && w.transform.localPosition.x < 250);
        berg.GetComponent<Encounter>().Delete();
        Host.Frames(2);
        Assert.Single(Object.FindObjectsOfType<Warning>());
    }

    [Fact]
    public void IceSlidesMagicCircleFlipsSwipesSpooderBoosts()
    {
        Level();
        Quest[] quests = Quests(8, 9, 0);
        GameObject a = Spawn("Ice", 0), b = Spawn("Ice", 2);
        g.SetSpeed(10);
        // Swipes leave the speed alone while the ship is on ice. Touching b before leaving a keeps
        // the ship on ice, so only after leaving both does a swipe of 5 take the speed from 10 to
        // 5. Goal 8 counts both ice touches.
        Run("touch Ship " + a.name);
        Host.Frames(10);
        Run("swipe -10");
        Assert.Equal(10, g.GetSpeed());
        a.name = "IceA";
        Run("touch Ship " + b.name);
        Run("untouch Ship IceA");
        Run("swipe 5");
        Assert.Equal(10, g.GetSpeed());
        Run("untouch Ship " + b.name);
        Run("swipe 5");
        Assert.Equal(5, g.GetSpeed());
        Assert.Equal(2, quests[0].current_count);

        // On the magic circle a swipe of 10 raises the speed from 5 to 15 instead of lowering it;
        // off the circle the same swipe lowers it back to 5.
        Spawn("MagicCircle");
        Run("touch Ship MagicCircle(Clone)");
        Run("swipe 10");
        Assert.Equal(15, g.GetSpeed());
        Run("untouch Ship MagicCircle(Clone)");
        Run("swipe 10");
        Assert.Equal(5, g.GetSpeed());

        // The spooder adds 1 to the held speed of 5 on its first touch only, and the boost is gone
        // after 16 frames.
        Hold(5);
        GameObject spider = Spawn("spooder");
        Run("touch Ship spooder(Clone)");
        Assert.Equal(6, g.GetSpeed());
        Assert.Equal(1, quests[1].current_count);
        Run("touch Ship spooder(Clone)");
        Assert.Equal(6, g.GetSpeed());
        Host.Frames(16);
        Assert.Equal(5, g.GetSpeed());

        // The spooder sets two buoys at its own y, one on each side. Touching one knocks the speed
        // to -25, and deleting the spooder removes both buoys by the next frame.
        buoy_bouncer[] buoys = Object.FindObjectsOfType<buoy_bouncer>();
        Assert.Equal(2, buoys.Length);
        Assert.All(buoys, buoy => Assert.Equal(spider.transform.position.y, buoy.transform.position.y));
        Assert.Contains(buoys, buoy => buoy.transform.position.x < spider.transform.position.x);
        Assert.Contains(buoys, buoy => buoy.transform.position.x > spider.transform.position.x);
        Run("touch Ship buoy_bouncer");
        Assert.Equal(-25, g.GetSpeed());
        Assert.Equal("Go between the buoys for a speed boost, hitting themm will knock you back", g.tip);
        spider.GetComponent<Encounter>().Delete();
        Host.Frames(1);
        Assert.Empty(Object.FindObjectsOfType<buoy_bouncer>());
    }

    [Fact]
    public void PowerupsGrantATimedPowerResetOnPickupEndedAtZero()
    {
        Level();
        Hold(12.5f);
        GameObject ship = GameObject.Find("Ship");
        // The type is set after spawning, so the pickup is the coin doubler. Picking it up adds a
        // Double under the ship and shows icon 3, and 5 gold then counts as 10.
        Powerup first = Spawn("Powerup").GetComponent<Powerup>();
        first.pt = Powerup.powerup_type.double_coin;
        Run("touch Ship Powerup(Clone)");
        Double power = ship.GetComponentInChildren<Double>();
        Assert.True(g.powerup_icons[3].activeSelf);
        Assert.Contains(Powerup.powerup_type.double_coin, g.active_powerups);
        g.AddGold(5);
        Assert.Equal(10, g.myloot);

        // After 240 frames the timer must be near 4. A second pickup sets it back to 8 on the same
        // Double rather than adding another.
        Host.Frames(240);
        Assert.Equal(4, power.timer, 1);
        Powerup again = Spawn("Powerup").GetComponent<Powerup>();
        again.pt = Powerup.powerup_type.double_coin;
        Run("touch Ship Powerup(Clone)");
        Assert.Single(Object.FindObjectsOfType<Double>());
        Assert.Equal(8, power.timer);

        // 490 more frames end the power, destroying the Double, hiding the icon and emptying the
        // list, so 5 gold then counts as 5, taking loot from 10 to 15.
        Host.Frames(490);
        Assert.True(power == null);
        Assert.False(g.powerup_icons[3].activeSelf);
        Assert.Empty(g.active_powerups);
        g.AddGold(5);
        Assert.Equal(15, g.myloot);
    }

    [Fact]
    public void CoinsAreDrawnByAMagnetAndCollectedByTheShip()
    {
        Level();
        Quest[] quests = Quests(0, 1, 2);
        Hold(1);
        Powerup magnet = Spawn("Powerup").GetComponent<Powerup>();
        magnet.pt = Powerup.powerup_type.magnet;
        Run("touch Ship Powerup(Clone)");
        // Coins spawn in lanes 0 and 2. Only the coin touched by the magnet is marked, and over 30
        // frames it moves in from x -250 and falls below the other coin, which stays at 250.
        Coin pulled = Spawn("Coin", 0).GetComponent<Coin>();
        Coin left = Spawn("Coin", 2).GetComponent<Coin>();
        Run("touch Magnet(Clone) " + pulled.name);
        Assert.True(pulled.magnetized);
        Host.Frames(30);
        Assert.True(pulled.transform.localPosition.x > -250);
        Assert.True(pulled.transform.localPosition.y < left.transform.localPosition.y);
        Assert.Equal(250, left.transform.localPosition.x);

        // The ship's touch collects it for 1 loot and counts goal 0, and the coin is destroyed the
        // next frame.
        Run("touch Ship " + pulled.name);
        Assert.Equal(1, g.myloot);
        Assert.Equal(1, quests[0].current_count);
        Host.Frames(1);
        Assert.True(pulled == null);
    }

    [Fact]
    public void ToolTipPausesTheRunOnceWithItsTextAndTheRunGoesOn()
    {
        Level();
        Hold(5);
        GameObject berg = Spawn("Berg");
        // The tooltip command puts its text on the overlay, and within 120 frames the run pauses
        // with the tip at the berg's y. It stays paused for at least 30 frames with the berg
        // still, and is unpaused 35 frames later. It does not pause again in the next 10 frames,
        // by which time the berg has moved down.
        Run("tooltip Berg(Clone) Smash it");
        Assert.Equal("Smash it", g.tutorial_overlay.GetComponentInChildren<Text>().text);
        ToolTip tip = Object.FindObjectsOfType<ToolTip>().Single();
        for (int i = 0; i < 120 && !g.paused; i++)
            Host.Frames(1);
        Assert.True(g.tutorial_overlay.activeSelf);
        Assert.Equal(berg.transform.localPosition.y, tip.transform.localPosition.y);
        float y = berg.transform.localPosition.y;
        Host.Frames(30);
        Assert.True(g.GetPaused());
        Assert.Equal(y, berg.transform.localPosition.y);
        Host.Frames(35);
        Assert.False(g.GetPaused() || g.tutorial_overlay.activeSelf);
        Host.Frames(10);
        Assert.False(g.GetPaused());
        Assert.True(berg.transform.localPosition.y < y);
    }

    [Fact]
    public void EncounterSoundsFollowTheSoundSlider()
    {
        Level();
        GameObject berg = Spawn("Berg");
        // The berg's three AudioSources join the sound bar's list at volume 0.5, and dragging the
        // bar to 640 sets them to 0.75. Delete takes them off the list at once, before any frame
        // passes.
        VolumeController bar = Find<VolumeController>("SoundBar");
        AudioSource[] sounds = berg.GetComponents<AudioSource>();
        Assert.Equal(3, sounds.Length);
        Assert.All(sounds, s => Assert.Contains(s, bar.stuff));
        Assert.All(sounds, s => Assert.Equal(.5f, s.volume));
        Run("drag SoundBar 640");
        Assert.All(sounds, s => Assert.Equal(.75f, s.volume));
        berg.GetComponent<Encounter>().Delete();
        Assert.All(sounds, s => Assert.DoesNotContain(s, bar.stuff));
    }
}
