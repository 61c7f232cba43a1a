/*
 * Drives the Store scene and checks tabs, purchases, equipping, upgrades and disabled buttons
 * through button labels, interactable flags and saved prefs. The store is opened in one of two
 * ways: directly after writing gold and diamond balances, or from the pause menu during play.
 * Button objects are named with Buy, Upgrade or Tab prefixes plus the store's own entry names;
 * label texts are compared as they stand.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Writes the balances after a menu load and before the store loads, then steps once so the
    /// buttons reflect them.
    /// </summary>
    private static void OpenStore(int gold, int diamond)
    {
        Engine.LoadScene(Menu);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("Diamond", diamond);
        Engine.LoadScene(Store);
        Engine.Step(0.02f);
    }

    /// <summary>
    /// Text of the button's first child.
    /// </summary>
    private static string Label(string button)
    {
        return Find(button).transform.GetChild(0).GetComponent<Text>().text;
    }

    private static bool Interactable(string button)
    {
        return Get<Button>(button).interactable;
    }

    /// <summary>
    /// Needs Play running: pauses, opens the store, then steps once.
    /// </summary>
    private static void OpenStoreFromPause()
    {
        Assert.True(Click("Pause"));
        Assert.True(Click("Store"));
        Engine.Step(0.02f);
    }

    [Fact]
    public void StoreShowsOneTabAtATime()
    {
        // Characters is the only tab shown on load. Clicking Tab Weapons shows only Weapons, makes
        // that tab non-interactable with its child 1 active, and makes a second click fail.
        Engine.LoadScene(Store);
        Assert.True(Find("Characters").activeSelf);
        Assert.False(Find("Armors").activeSelf);
        Assert.False(Find("Weapons").activeSelf);
        Assert.False(Find("Items").activeSelf);
        Engine.Step(0.02f);

        Assert.True(Click("Tab Weapons"));

        Assert.True(Find("Weapons").activeSelf);
        Assert.False(Find("Characters").activeSelf);
        Assert.False(Find("Armors").activeSelf);
        Assert.False(Find("Items").activeSelf);
        Assert.False(Interactable("Tab Weapons"));
        Assert.True(Find("Tab Weapons").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Interactable("Tab Characters"));
        Assert.False(Find("Tab Characters").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Click("Tab Weapons"));
    }

    [Theory]
    [InlineData("Carrot", 50)]
    [InlineData("Cake", 100)]
    [InlineData("Helmet", 100)]
    [InlineData("Radar", 100)]
    public void BuyingAnItemCountsItAndChargesGold(string item, int price)
    {
        // The badge is child 2 of the buy button. Çelik Eldiven needs more than 299, so 349 covers
        // it before a purchase but not after even the 50 carrot. The StoreGold text catches up
        // within a second.
        OpenStore(349, 0);
        Transform badge = Find("Buy " + item).transform.GetChild(2);
        Assert.False(badge.gameObject.activeSelf);
        Assert.True(Interactable("Buy Çelik Eldiven"));
        Assert.True(Click("Tab Items"));

        Assert.True(Click("Buy " + item));

        Assert.True(badge.gameObject.activeSelf);
        Assert.Equal("1", badge.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt(item));
        Assert.False(Interactable("Buy Çelik Eldiven"));
        Assert.False(Interactable("Buy Çelik Zırh"));
        Assert.Equal(349 - price, PlayerPrefs.GetInt("Gold"));
        Engine.Wait(1);
        Assert.Equal((349 - price).ToString(), Get<Text>("StoreGold").text);
    }

    [Theory]
    [InlineData("Armors", "Bez Zırh", "Armor", 1, 50)]
    [InlineData("Weapons", "Demir Eldiven", "Weapon", 3, 200)]
    public void BuyingGearEquipsItAndChargesOnce(string tab, string gear, string key, int level, int price)
    {
        OpenStore(500, 0);
        Assert.True(Click("Tab " + tab));

        // Buying saves the level under Armor or Weapon, marks the entry owned and charges once;
        // the button then shows the in-use label and is off.
        Assert.True(Click("Buy " + gear));

        Assert.Equal(level, PlayerPrefs.GetInt(key));
        Assert.Equal(1, PlayerPrefs.GetInt(gear));
        Assert.Equal(500 - price, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("Kullanılıyor", Label("Buy " + gear));
        Assert.False(Interactable("Buy " + gear));
    }

    [Fact]
    public void BuyingACharacterSpendsDiamondsAndSelectsIt()
    {
        OpenStore(0, 100);
        // Boyo is in use at first. Pamuk costs 30 diamonds (100 to 70) and becomes Unit, while
        // Boyo gets the plain label and becomes clickable again.
        Assert.Equal("Kullanılıyor", Label("Buy Boyo"));

        Assert.True(Click("Buy Pamuk"));

        Assert.Equal(70, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("Pamuk"));
        Assert.Equal("Pamuk", PlayerPrefs.GetString("Unit"));
        Assert.Equal("Kullanılıyor", Label("Buy Pamuk"));
        Assert.Equal("Kullan", Label("Buy Boyo"));
        Assert.True(Interactable("Buy Boyo"));
        Engine.Wait(1);
        Assert.Equal("70", Get<Text>("StoreDiamond").text);
    }

    [Theory]
    [InlineData("Weapon", "Bakır Eldiven", false)]
    [InlineData("Weapon", "Bakır Eldiven", true)]
    [InlineData("Armor", "Bakır Zırh", true)]
    public void UpgradeRaisesTheLevelOnceForTheCurrentPrice(string kind, string next, bool inPlay)
    {
        // In play, the store is opened, closed and reopened from pause to check that a reopened
        // store still charges correctly.
        if (inPlay)
        {
            StartPlay();
            PlayerPrefs.SetInt(kind, 1);
            PlayerPrefs.SetInt("Gold", 500);
            OpenStoreFromPause();
            Assert.True(Click("Close"));
            Engine.Wait(0.2f);
            Assert.False(Find("StoreCanvas").activeSelf);
            OpenStoreFromPause();
        }
        else
        {
            Engine.LoadScene(Menu);
            PlayerPrefs.SetInt(kind, 1);
            OpenStore(500, 0);
            Assert.True(Click("Tab " + kind + "s"));
        }
        // At level 1 the upgrade costs 100. It raises the level to 2, marks the next entry owned,
        // and shows 200 as the next price.
        Assert.Equal("Yükselt 100", Label("Upgrade " + kind));

        Assert.True(Click("Upgrade " + kind));

        Assert.Equal(2, PlayerPrefs.GetInt(kind));
        Assert.Equal(400, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt(next));
        Assert.Equal("Yükselt 200", Label("Upgrade " + kind));
    }

    [Theory]
    [InlineData("Items", "Buy Carrot", 49, 0)]
    [InlineData("Items", "Buy Cake", 99, 0)]
    [InlineData("Items", "Buy Radar", 99, 0)]
    [InlineData("Armors", "Buy Bez Zırh", 49, 0)]
    [InlineData("Weapons", "Buy Çelik Eldiven", 299, 0)]
    [InlineData("Weapons", "Upgrade Weapon", 49, 0)]
    [InlineData("Armors", "Upgrade Armor", 49, 0)]
    [InlineData("Characters", "Buy Pamuk", 500, 29)]
    [InlineData("Characters", "Buy Karabaş", 500, 59)]
    public void UnaffordableButtonsStayOff(string tab, string button, int gold, int diamond)
    {
        // Each row is one short of the price, for example 49 against the 50 carrot or 29 diamonds
        // against Pamuk's 30. The button stays off, the click fails, and no balance, level or unit
        // changes.
        OpenStore(gold, diamond);
        Click("Tab " + tab);

        Assert.False(Interactable(button));
        Assert.False(Click(button));

        Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(diamond, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon") + PlayerPrefs.GetInt("Armor"));
        // Boyo is the Unit when none was saved.
        Assert.Equal("Boyo", PlayerPrefs.GetString("Unit"));
    }

    [Theory]
    [InlineData("Armors", "Bez Zırh", "Bakır Zırh", "Armor")]
    [InlineData("Weapons", "Tahta Eldiven", "Bakır Eldiven", "Weapon")]
    [InlineData("Characters", "Pamuk", "Karabaş", "Unit")]
    public void OwnedEntriesEquipWithoutCharge(string tab, string owned, string equipped, string key)
    {
        Engine.LoadScene(Menu);
        PlayerPrefs.SetInt(owned, 1);
        PlayerPrefs.SetInt(equipped, 1);
        if (key == "Unit")
        {
            PlayerPrefs.SetString(key, equipped);
        }
        else
        {
            PlayerPrefs.SetInt(key, 2);
        }
        // An owned entry shows the plain label. Clicking it equips it for free: Unit takes its
        // name and gear goes to level 1, down from the level 2 held by the Bakır entries. The
        // previously used entry gets the plain label back.
        OpenStore(10, 10);
        Click("Tab " + tab);
        Assert.Equal("Kullan", Label("Buy " + owned));
        Assert.Equal("Kullanılıyor", Label("Buy " + equipped));

        Assert.True(Click("Buy " + owned));

        Assert.Equal(key == "Unit" ? owned : "1", key == "Unit" ? PlayerPrefs.GetString(key) : PlayerPrefs.GetInt(key).ToString());
        Assert.Equal("Kullanılıyor", Label("Buy " + owned));
        Assert.Equal("Kullan", Label("Buy " + equipped));
        Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
    }
}
