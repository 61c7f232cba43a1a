/*
 * Drives the Play scene through the Engine harness and checks gameplay by its visible effects: map
 * scattering, building the character from saved prefs, digging movement and energy drain, pickups
 * and modes, health, HUD counters, pausing, the store round trip, and the win and game-over
 * panels. Each test prepares state in one of two ways. It writes prefs with PlayWith before Play
 * loads, or it sets PlayerController fields directly after StartPlay. Items are spawned on the
 * player with Drop, and time is then advanced with Step or Wait so pickups and timers run. Helpers
 * read state from fixed child indices of the character, HUD buttons, hearts and panels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Writes each pair as an int pref while the menu is loaded, then enters Play through
    /// StartPlay, so Play starts with these values; with no pairs it is StartPlay alone.
    /// </summary>
    private static void PlayWith(params (string Key, int Value)[] prefs)
    {
        Engine.LoadScene(Menu);
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        StartPlay();
    }

    /// <summary>
    /// Matches on the name and on having a Button, because names such as Helmet and Radar also
    /// belong to non-button objects that tests look up with Find.
    /// </summary>
    private static GameObject HudButton(string name)
    {
        return Engine.Objects.Find(go => go.name == name && go.GetComponent<Button>() != null);
    }

    /// <summary>
    /// Unlike Click, this searches all scene objects, active or not, and returns Engine.Click's
    /// answer, which is false when the button does not respond.
    /// </summary>
    private static bool Press(string name)
    {
        return Engine.Click(HudButton(name));
    }

    /// <summary>
    /// The count badge is child 1 of the HUD button. Returns null while the badge is hidden, which
    /// the tests expect at a count of zero; otherwise returns the text of the badge's first child.
    /// </summary>
    private static string Badge(string name)
    {
        Transform badge = HudButton(name).transform.GetChild(1);
        return badge.gameObject.activeSelf ? badge.GetChild(0).GetComponent<Text>().text : null;
    }

    /// <summary>
    /// Spawns a new copy of the prefab named by the tag at the player's position, so it overlaps
    /// the player; the caller must advance time for the pickup to happen.
    /// </summary>
    private static Transform Drop(string tag)
    {
        Transform item = Object.Instantiate(Resources.Load<Transform>("Prefabs/" + tag));
        item.position = Player.transform.position;
        return item;
    }

    /// <summary>
    /// A snapshot of the direct children in index order, taken when called.
    /// </summary>
    private static List<Transform> Children(string name)
    {
        Transform parent = Find(name).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToList();
    }

    /// <summary>
    /// The check is made on the panel's first child, not on the panel object itself.
    /// </summary>
    private static bool Shown(string panel)
    {
        return Find(panel).transform.GetChild(0).gameObject.activeSelf;
    }

    /// <summary>
    /// A heart counts as full when child 0 is active; child 1 is read separately in the health
    /// test.
    /// </summary>
    private static int FullHearts()
    {
        return Children("Hearts").Count(h => h.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// Child 0 of the character holds the HandRight0 set, which gets Up sprites, and child 1 holds
    /// the HandRight1 set, which gets Down sprites.
    /// </summary>
    private static Transform Char
    {
        get { return Find("Char").transform; }
    }

    private static Sprite SpriteOf(string part)
    {
        return Find(part).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Removes every All container except All Markers, together with its children, at once rather
    /// than at end of frame, so digging tests run with no pickups in the way.
    /// </summary>
    private static void ClearItems()
    {
        foreach (GameObject go in Engine.Objects.Where(go => go.name.StartsWith("All ") && go.name != "All Markers"))
        {
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void MapIsScatteredPerBandAndCollectedMapsAreRemoved()
    {
        PlayWith(("MapCount", 2));
        MapGenerator map = Get<MapGenerator>("Main Camera");
        List<Transform> golds = Children("All Golds");
        // Band i lies between positions[i+1] and positions[i], counting from the top, so four
        // bands use five positions; the golds in each band must match goldCounts[i].
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(map.goldCounts[i], golds.Count(g => g.position.y <= map.positions[i] && g.position.y >= map.positions[i + 1]));
        }
        // Every item of every All container except markers goes into one list, which must hold
        // exactly 146 entries.
        List<Vector2> placed = Engine.Objects
            .Where(go => go.name.StartsWith("All ") && go.name != "All Markers")
            .SelectMany(go => Children(go.name))
            .Select(t => (Vector2)t.position).ToList();
        Assert.Equal(146, placed.Count);
        // A pairwise check, so each pair is compared once: no two items may sit closer than
        // map.distance.
        for (int i = 0; i < placed.Count; i++)
        {
            for (int j = i + 1; j < placed.Count; j++)
            {
                Assert.True(Vector2.Distance(placed[i], placed[j]) >= map.distance, placed[i] + " near " + placed[j]);
            }
        }
        // With two of four pieces saved as found, only two remain, and all of them lie below y
        // -13.
        List<Transform> maps = Children("All Maps");
        Assert.Equal(2, maps.Count);
        Assert.All(maps, m => Assert.True(m.position.y < -13));
    }

    [Theory]
    [InlineData(2, "Characters/Down/Weapons/2", "Characters/Up/Weapons/2")]
    [InlineData(0, null, null)]
    public void CharacterIsBuiltFromSavedUnitAndGear(int weapon, string down, string up)
    {
        // Unit is a string pref, so it is written here; PlayWith writes only ints.
        Engine.LoadScene(Menu);
        PlayerPrefs.SetString("Unit", "Pamuk");
        PlayWith(("Weapon", weapon), ("Armor", 3));
        // The character is two copies of the chosen unit under Char, one for each facing.
        Assert.Equal(2, Char.childCount);
        Assert.All(Children("Char"), c => Assert.Equal("Pamuk", c.name));
        Assert.Equal("HandRight0", Char.GetChild(0).GetChild(0).name);
        Assert.Equal("HandRight1", Char.GetChild(1).GetChild(0).name);
        // Weapon 0 leaves every hand sprite unset, which the null row checks through ?.name; armor
        // 3 has a sprite in both facings.
        Assert.Equal(down, SpriteOf("HandRight1")?.name);
        Assert.Equal(down, SpriteOf("HandLeft1")?.name);
        Assert.Equal(up, SpriteOf("HandRight0")?.name);
        Assert.Equal(up, SpriteOf("HandLeft0")?.name);
        Assert.Equal("Characters/Down/Armors/3", SpriteOf("Armor1").name);
        Assert.Equal("Characters/Up/Armors/3", SpriteOf("Armor0").name);
        Assert.Equal(weapon, Player.weapon);
    }

    [Fact]
    public void MinerWalksEntersTheGroundDigsAndTurns()
    {
        StartPlay();
        Transform player = Player.transform;
        // On the surface, half a second of Up moves the player to x 3.2 and spends no energy.
        Engine.HoldKey(KeyCode.UpArrow);
        Engine.Wait(0.5f);
        Engine.ReleaseKey(KeyCode.UpArrow);
        Assert.Equal(3.2f, player.position.x, 2);
        Assert.Equal(100, Player.energyPower);

        // Drags a touch from (150,150) down to (150,50) over 0.3 s. After the touch is lifted, the
        // player is below y 3.25 and the child 1 (Down) facing is active.
        Engine.SetTouch(1, new Vector2(150, 150));
        Engine.Step(0.02f);
        Engine.SetTouch(1, new Vector2(150, 50));
        Engine.Wait(0.3f);
        Engine.LiftTouch(1);
        Engine.Step(0.02f);
        Assert.True(player.position.y < 3.25f);
        Assert.True(Char.GetChild(1).gameObject.activeSelf);

        // Underground, one second of Up moves about 1.2 units along x, leaves y unchanged, costs 1
        // to 10 energy and leaves markers behind.
        Vector3 start = player.position;
        Engine.HoldKey(KeyCode.UpArrow);
        Engine.Wait(1);
        Engine.ReleaseKey(KeyCode.UpArrow);
        Assert.Equal(start.x + 1.2f, player.position.x, 1);
        Assert.Equal(start.y, player.position.y, 3);
        Assert.InRange(Player.energyPower, 90, 99);
        Assert.NotEmpty(Children("All Markers"));

        // Half a second of Left leaves z at 330, and the same time on Right brings it back to 270.
        Engine.HoldKey(KeyCode.LeftArrow);
        Engine.Wait(0.5f);
        Engine.ReleaseKey(KeyCode.LeftArrow);
        Assert.Equal(330, player.eulerAngles.z, 1);
        Engine.HoldKey(KeyCode.RightArrow);
        Engine.Wait(0.5f);
        Engine.ReleaseKey(KeyCode.RightArrow);
        Assert.Equal(270, player.eulerAngles.z, 1);
    }

    [Fact]
    public void GoldAndDiamondAreSavedAndCountedUpOnTheHud()
    {
        StartPlay();
        // The gold is collected on the first step: 25 is saved at once and the object destroyed,
        // while the HUD counter climbs and reads only 6 after 0.02 s.
        Transform gold = Drop("Gold");
        Engine.Step(0.02f);
        Assert.Equal(25, PlayerPrefs.GetInt("Gold"));
        Assert.True(gold == null);
        Assert.Equal("6", Find("GoldCount").GetComponent<Text>().text);
        // About 0.24 s later the gold counter has reached 25, while a diamond saves 10 and its
        // counter already reads 10.
        Drop("Diamond");
        Engine.Step(0.04f);
        Engine.Wait(0.2f);
        Assert.Equal("25", Find("GoldCount").GetComponent<Text>().text);
        Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("10", Find("DiamondCount").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("Coal", 6, 100, "CoalMode")]
    [InlineData("Meteor", 6, 100, "MeteorMode")]
    [InlineData("Ruby", 6, 100, "RubyMode")]
    [InlineData("Root", 5, 100, null)]
    [InlineData("Snake", 6, 90, null)]
    [InlineData("Heart", 7, 100, null)]
    public void ItemsActOnceOnHealthEnergyOrMode(string tag, int health, float energy, string mode)
    {
        // From 6 health and 100 energy, Root takes one health, Snake takes 10 energy and Heart
        // adds one health. Each mode item shows only its own image. Waiting 0.3 s rather than one
        // step would expose an item that acts more than once.
        StartPlay();
        Drop(tag);
        Engine.Wait(0.3f);
        Assert.Equal(health, Player.healthValue);
        Assert.Equal(energy, Player.energyPower);
        foreach (string image in new[] { "CoalMode", "MeteorMode", "RubyMode" })
        {
            Assert.Equal(image == mode, Find(image).activeSelf);
        }
    }

    [Fact]
    public void MapPieceIsCountedAndSaved()
    {
        // Starting from one saved piece, a pickup saves 2, and the HUD shows 2/4 with no win
        // panel.
        PlayWith(("MapCount", 1));
        Drop("Map");
        Engine.Wait(0.3f);
        Assert.Equal(2, PlayerPrefs.GetInt("MapCount"));
        Assert.Equal("2/4", Find("MapCount").GetComponent<Text>().text);
        Assert.False(Shown("WinPanel"));
    }

    [Fact]
    public void WithoutEnergyHealthDrainsToGameOver()
    {
        StartPlay();
        // Zero energy stops time and shows the health tutorial; time runs again only after the
        // Health Ok click.
        Player.energyPower = 0;
        Engine.Step(0.02f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("HealthTutorial").activeSelf);
        Engine.Wait(1);
        Assert.True(Click("Health Ok"));
        Assert.Equal(1, Time.timeScale);
        // Counted from the click, health is still 6 at 4.8 s and 5 at 5.2 s. After 25 s more, it
        // is 0, every heart is empty, and game over stops time.
        Engine.Wait(4.8f);
        Assert.Equal(6, Player.healthValue);
        Engine.Wait(0.4f);
        Assert.Equal(5, Player.healthValue);
        Assert.False(Find("HealthTutorial").activeSelf);
        Assert.False(Shown("GameOverPanel"));
        Engine.Wait(25);
        Assert.Equal(0, Player.healthValue);
        Assert.Equal(0, FullHearts());
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FourthMapShowsTheWinScreen()
    {
        // With three pieces saved, one map is left. Picking it up resets MapCount to 0 at once.
        // The HUD reads 4/4 by 1.82 s, and the win panel appears between 1.82 and 2.12 s and stops
        // time.
        PlayWith(("MapCount", 3));
        Assert.Single(Children("All Maps"));
        Drop("Map");
        Engine.Step(0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("MapCount"));
        Engine.Wait(1.8f);
        Assert.Equal("4/4", Find("MapCount").GetComponent<Text>().text);
        Assert.False(Shown("WinPanel"));
        Engine.Wait(0.3f);
        Assert.True(Shown("WinPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseResumeRestartAndBackToMenu()
    {
        StartPlay();
        Assert.True(Click("Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        // While paused, holding Up for 0.2 s must not move the player.
        float x = Player.transform.position.x;
        Engine.HoldKey(KeyCode.UpArrow);
        Engine.Wait(0.2f);
        Engine.ReleaseKey(KeyCode.UpArrow);
        Assert.Equal(x, Player.transform.position.x);
        Assert.True(Click("Resume"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));

        // Restart reloads Play with a new PlayerController and time running, and Menu loads the
        // Menu scene; each is checked one step after the click.
        PlayerController before = Player;
        Click("Pause");
        Assert.True(Click("Restart"));
        Engine.Step(0.02f);
        Assert.Equal("Play", Application.loadedLevelName);
        Assert.NotSame(before, Player);
        Assert.Equal(1, Time.timeScale);

        Click("Pause");
        Assert.True(Click("Menu"));
        Engine.Step(0.02f);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void CarrotAndCakeAreSpentFromTheHud()
    {
        PlayWith(("Carrot", 2), ("Cake", 1));
        Assert.Equal("2", Badge("Carrot"));
        Assert.Equal("1", Badge("Cake"));
        Assert.Null(Badge("Helmet"));
        // A carrot raises energy from 50 to 60 and lowers its badge to 1. A cake sets extraSpeed
        // to 3 and hides its badge once the last one is used, so Press fails. By ten seconds
        // extraSpeed is back to 0.
        Player.energyPower = 50;
        Assert.True(Press("Carrot"));
        Assert.Equal(60, Player.energyPower);
        Assert.Equal("1", Badge("Carrot"));
        Assert.True(Press("Cake"));
        Engine.Wait(0.1f);
        Assert.Equal(3, Player.extraSpeed);
        Assert.Null(Badge("Cake"));
        Assert.False(Press("Cake"));
        Engine.Wait(10);
        Assert.Equal(0, Player.extraSpeed);
    }

    [Fact]
    public void HelmetAndRadarLightNearbyTreasureForTenSeconds()
    {
        // Both run together, and a second Helmet press fails while one is active even with one
        // left.
        PlayWith(("Helmet", 2), ("Radar", 1));
        Assert.True(Press("Helmet"));
        Assert.True(Press("Radar"));
        Engine.Wait(0.1f);
        Assert.True(Find("Helmet").activeSelf);
        Assert.True(Find("Radar").activeSelf);
        Assert.False(Press("Helmet"));
        Vector2 at = Player.transform.position;
        // Each container must have items on both sides of the 7.5 to 8 gap. Items nearer than 7.5
        // must be lit and items beyond 8 must not; items between are left unchecked.
        foreach (string parent in new[] { "All Golds", "All Diamonds" })
        {
            List<Transform> items = Children(parent);
            Assert.Contains(items, t => Vector2.Distance(at, t.position) < 7.5f);
            Assert.Contains(items, t => Vector2.Distance(at, t.position) > 8);
            foreach (Transform item in items)
            {
                float distance = Vector2.Distance(at, item.position);
                bool lit = item.GetComponent<ColorLerpController>().isActive;
                Assert.True(distance < 7.5f ? lit : distance > 8 ? !lit : true, item.name + " at " + distance);
            }
        }
        // After 10 s both effects have ended; the remaining helmet works again, but the single
        // radar is gone.
        Engine.Wait(10);
        Assert.False(Find("Helmet").activeSelf);
        Assert.False(Find("Radar").activeSelf);
        Assert.True(Press("Helmet"));
        Assert.False(Press("Radar"));
    }

    [Fact]
    public void ClosingTheStoreRebuildsThePlayer()
    {
        StartPlay();
        // Closing the store reads the prefs changed while it was open, rebuilds the character with
        // the new unit and weapon, and refills energy from 40 to 100. StoreCanvas stays up for at
        // least 0.1 s and gives way to MainCanvas by 0.2 s, with time running.
        Player.energyPower = 40;
        Click("Pause");
        Assert.True(Click("Store"));
        Assert.False(Find("MainCanvas").activeSelf);
        PlayerPrefs.SetInt("Weapon", 3);
        PlayerPrefs.SetString("Unit", "Karabaş");
        Assert.True(Click("Close"));
        Assert.All(Children("Char"), c => Assert.Equal("Karabaş", c.name));
        Assert.Equal("Characters/Down/Weapons/3", SpriteOf("HandRight1").name);
        Assert.Equal(3, Player.weapon);
        Assert.Equal(100, Player.energyPower);
        Engine.Wait(0.1f);
        Assert.True(Find("StoreCanvas").activeSelf);
        Engine.Wait(0.1f);
        Assert.True(Find("MainCanvas").activeSelf);
        Assert.False(Find("StoreCanvas").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(1, 0, 0, false, 4, 1.2)]
    [InlineData(1, 3, 1, false, 0, 4.8)]
    [InlineData(2, 0, 0, false, 0, 0)]
    [InlineData(2, 0, 0, true, 0, 3.6)]
    [InlineData(2, 1, 0, false, 8, 1.2)]
    [InlineData(3, 4, 2, false, 4, 3.6)]
    [InlineData(4, 3, 0, false, 16, 1.2)]
    [InlineData(4, 4, 4, false, 0, 2.4)]
    public void DiggingDrainAndSpeedFollowDepthAndGear(int band, int weapon, int armor, bool cake, float drain, float speed)
    {
        // Band 1 with bare gear drains 4 and reaches x 1.2. Band 2 with bare gear drains nothing
        // and does not move unless a cake is active, in which case it reaches 3.6. Band 4 drains
        // 16 with weapon 3, and nothing with weapon and armor 4.
        PlayWith(("Weapon", weapon), ("Armor", armor));
        ClearItems();
        if (cake)
        {
            // Sets the cake timer directly, then waits 0.04 s so the effect is running before the
            // dig.
            Get<PowerController>("Player").cakeTimer = 20;
            Engine.Wait(0.04f);
        }
        Transform player = Player.transform;
        // Band b lies between BandEdges[b-1] and BandEdges[b], so the player starts midway at x 0,
        // facing 270, and one second of Up digs across that band only.
        player.position = new Vector3(0, (Scenes.BandEdges[band - 1] + Scenes.BandEdges[band]) / 2, 0);
        player.rotation = Quaternion.Euler(0, 0, 270);
        Engine.HoldKey(KeyCode.UpArrow);
        Engine.Wait(1);
        Assert.Equal(band, Player.positionIndex);
        Assert.Equal(100 - drain, Player.energyPower, 1);
        Assert.Equal(speed, player.position.x, 1);
    }

    [Theory]
    [InlineData("Gold", false, false, false, 25)]
    [InlineData("Gold", true, false, false, 20)]
    [InlineData("Gold", false, true, false, 50)]
    [InlineData("Gold", true, true, false, 40)]
    [InlineData("Diamond", false, false, true, 15)]
    public void ModesMultiplyTheNextTreasureAndAreSpent(string tag, bool coal, bool ruby, bool meteor, int earned)
    {
        StartPlay();
        // Gold is worth 25 plain, 20 with coal, 50 with ruby and 40 with both, so coal scales by
        // 0.8 and ruby by 2. A meteor turns a diamond's 10 into 15. Every mode is cleared by the
        // pickup.
        Player.coalMode = coal;
        Player.rubyMode = ruby;
        Player.meteorMode = meteor;
        Drop(tag);
        Engine.Step(0.02f);
        Assert.Equal(earned, PlayerPrefs.GetInt(tag));
        Assert.False(Player.coalMode || Player.rubyMode || Player.meteorMode);
    }

    [Theory]
    [InlineData(10, "Heart", 10, 5, false)]
    [InlineData(8, "Root", 7, 3, true)]
    [InlineData(1, "Root", 0, 0, false)]
    [InlineData(0, "Root", 0, 0, false)]
    public void HealthStaysWithinTenAndZeroOnTheHearts(int start, string tag, int health, int full, bool half)
    {
        // Heart at 10 stays at 10 with five full hearts. Root from 8 gives 7, shown as three full
        // hearts and a half. Root at 1 or 0 ends at 0, never below, with game over shown.
        StartPlay();
        Player.healthValue = start;
        Drop(tag);
        Engine.Step(0.02f);
        Assert.Equal(health, Player.healthValue);
        Assert.Equal(full, FullHearts());
        Assert.Equal(half, Children("Hearts").Any(h => h.GetChild(1).gameObject.activeSelf));
        Assert.Equal(health == 0, Shown("GameOverPanel"));
    }
}
