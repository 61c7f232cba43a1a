/*
 * Runs an in-game store screen whose balances, ownership flags and equipped levels all live in
 * PlayerPrefs. Start, which OpenStoreCanvas also calls, loads gold and diamonds into the target
 * fields and wires every purchase button in Initialize. The Check methods then set each button's
 * label and whether it can be clicked. Purchases go through BuyItem, BuyPower or BuyUnit, which
 * subtract from targetGold or targetDiamond, save the new balance and flags, and rerun the
 * matching Check methods. FixedUpdate slides the displayed balances toward those targets, so the
 * text catches up over several steps after each purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// All store entries share a child layout that is read by index: child 2 is the entry's button, the
/// button's child 0 holds its label, and the button's child 1 is hidden once the entry is owned.
/// Reordering children in the hierarchy changes what these methods touch.
/// </summary>
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// These are swapped by OpenStoreCanvas and closeDelay, so the store canvas and the main canvas
    /// are shown one at a time.
    /// </summary>
    public Transform storeCanvas;
    public Transform pausePanel;
    public Transform mainCanvas;
    public Transform CNcamera;
    public Transform pauseButton;
    // Store sections
    public Transform contentPanel;
    public Transform contentPanelArmor;
    public Transform contentPanelWeapon;
    public Transform weaponObject;
    public Transform armorObject;

    /// <summary>
    /// The price and sprite arrays are indexed by the current Weapon or Armor level (0 to 3) in
    /// CheckPowers and in the upgrade listeners. The name arrays are indexed one higher, up to 4,
    /// so they need five entries while the price and sprite arrays need four.
    /// </summary>
    public int[] weaponPrices;
    public int[] armorPrices;
    public string[] weaponNames;
    public Sprite[] weaponSprites;
    public string[] armorNames;
    public Sprite[] armorSprites;
    public Transform carrotObject;
    public Transform cakeObject;
    public Transform helmetObject;
    public Transform radarObject;
    public Text playerDiamondText;
    /// <summary>
    /// playerDiamond and playerGold are only the values shown on screen, which FixedUpdate moves
    /// toward the target fields. The target fields hold the real balance, the one saved to
    /// PlayerPrefs and used in every affordability check.
    /// </summary>
    public float playerDiamond;
    /// <summary>
    /// BuyUnit subtracts from this spendable diamond balance, and CheckUnits compares unit prices
    /// against it.
    /// </summary>
    public float targetDiamond;
    public Text playerGoldText;
    public float playerGold;
    /// <summary>
    /// BuyItem and BuyPower spend this gold balance, and every gold check reads it. It is a float
    /// but is saved to PlayerPrefs through an int cast.
    /// </summary>
    public float targetGold;

    /// <summary>
    /// Start looks this up by the GAv3 object name instead of using an assigned reference, and only
    /// outside the Play scene.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;

    private void Start()
    {
        // Screen logging happens only when the loaded scene is not named Play, and in that case an
        // object named GAv3 carrying GoogleAnalyticsV3 must exist.
        if (Application.loadedLevelName != "Play")
        {
            googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
            googleAnalytics.LogScreen("Store");
        }
        // Normal time is restored first. With a timeScale of 0, FixedUpdate does not run, so the
        // balance text would not move, and the WaitForSeconds in closeDelay counts scaled time.
        Time.timeScale = 1;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with zero gold and
        // diamonds. Display and target start equal, so nothing animates when the store opens.
        playerGold = PlayerPrefs.GetInt("Gold");
        targetGold = playerGold;
        playerDiamond = PlayerPrefs.GetInt("Diamond");
        targetDiamond = playerDiamond;
        // Initialize must run before the Check calls: it leaves entry buttons interactable with
        // provisional labels, and the Check methods then set the real labels and locks.
        Initialize();
        CheckPowers();
        CheckUnits();
        CheckArmors();
        CheckWeapons();
        CheckItems();
    }

    public void OpenStoreCanvas()
    {
        // Start is called directly so that balances are reread from PlayerPrefs and listeners are
        // rebuilt on every opening, not only on the component's first activation.
        Start();
        mainCanvas.gameObject.SetActive(false);
        CNcamera.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        pausePanel.gameObject.SetActive(false);
        storeCanvas.gameObject.SetActive(true);
    }

    public void CloseStoreCanvas()
    {
        // Player state is rebuilt by calling these components' Awake and Start methods by hand, so
        // changes made in the store take effect on return. Objects named Char and Player must
        // exist in the scene.
        GameObject.Find("Char").GetComponent<CharacterInit>().ResetAll();
        GameObject.Find("Player").GetComponent<PlayerProperties>().Awake();
        GameObject.Find("Player").GetComponent<PowerController>().Start();
        GameObject.Find("Player").GetComponent<PlayerController>().Start();
        // The canvas swap waits 0.15 s of scaled time. Because it runs as a coroutine on this
        // component, it stops if this object is disabled before then.
        StartCoroutine(closeDelay());
    }

    IEnumerator closeDelay()
    {
        yield return new WaitForSeconds(0.15f);
        CNcamera.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(true);
        storeCanvas.gameObject.SetActive(false);
        mainCanvas.gameObject.SetActive(true);
    }

    public void OpenScene(string levelName)
    {
        // The sound plays only when an object named S&M exists, and its child at index 3 must
        // carry OtherSounds. Clip 0 is used here and for item purchases; power and unit purchases
        // use clip 1.
        if (GameObject.Find("S&M") != null)
        {
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }

        // Application.LoadLevel loads the scene by name, so levelName must be a scene included in
        // the build.
        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// objectType must equal one of the four case labels; any other string changes nothing but
    /// still refreshes the panels. No balance check happens here, because CheckItems locks the
    /// buttons instead. Example: with targetGold 120, buying a Cake leaves 20, and CheckItems then
    /// disables all four item buttons.
    /// </summary>
    public void BuyItem(string objectType)
    {
        switch (objectType)
        {
            case "Carrot":
                // The owned count is stored under the same string as the case label, which is also
                // the key CheckItems reads.
                PlayerPrefs.SetInt("Carrot", PlayerPrefs.GetInt("Carrot") + 1);
                targetGold -= 50;
                // targetGold starts from an int and changes here only by whole amounts, so the int
                // cast keeps the exact value.
                PlayerPrefs.SetInt("Gold", (int)targetGold);
                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;
            case "Cake":
                PlayerPrefs.SetInt("Cake", PlayerPrefs.GetInt("Cake") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);
                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;
            case "Helmet":
                PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);
                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;
            case "Radar":
                PlayerPrefs.SetInt("Radar", PlayerPrefs.GetInt("Radar") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);
                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;
            default:
                break;
        }
        // The counts and affordable buttons change after a purchase, so the item and upgrade
        // panels and the armor and weapon lists are redrawn.
        CheckItems();
        CheckPowers();
        CheckArmors();
        CheckWeapons();
    }

    /// <summary>
    /// Each item's child 2 is a count badge, shown only while the stored count is above zero. The
    /// 50 and 100 thresholds below are the amounts BuyItem subtracts, so the two must change
    /// together.
    /// </summary>
    private void CheckItems()
    {
        if (PlayerPrefs.GetInt("Carrot") > 0)
        {
            carrotObject.GetChild(2).gameObject.SetActive(true);
            carrotObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Carrot").ToString();
        }
        else
        {
            carrotObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Cake") > 0)
        {
            cakeObject.GetChild(2).gameObject.SetActive(true);
            cakeObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Cake").ToString();
        }
        else
        {
            cakeObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Helmet") > 0)
        {
            helmetObject.GetChild(2).gameObject.SetActive(true);
            helmetObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Helmet").ToString();
        }
        else
        {
            helmetObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Radar") > 0)
        {
            radarObject.GetChild(2).gameObject.SetActive(true);
            radarObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Radar").ToString();
        }
        else
        {
            radarObject.GetChild(2).gameObject.SetActive(false);
        }
        // Items the balance cannot cover are locked.
        if (targetGold >= 50)
            carrotObject.GetComponent<Button>().interactable = true;
        else
            carrotObject.GetComponent<Button>().interactable = false;
        // 100 is the cost BuyItem charges for Cake, Helmet and Radar alike.
        if (targetGold >= 100)
        {
            helmetObject.GetComponent<Button>().interactable = true;
            radarObject.GetComponent<Button>().interactable = true;
            cakeObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            cakeObject.GetComponent<Button>().interactable = false;
            helmetObject.GetComponent<Button>().interactable = false;
            radarObject.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Fills the two upgrade slots from the Weapon and Armor levels, which read 0 when unset and
    /// top out at 4. Example: Weapon 2 shows weaponSprites[2], the name weaponNames[3], and a label
    /// built from weaponPrices[2]. The button is enabled only if targetGold is at least that price.
    /// </summary>
    private void CheckPowers()
    {
        // At level 4 there is no next item, so the last sprite and name are shown, the button is
        // locked, and its child 1 is hidden.
        if (PlayerPrefs.GetInt("Weapon") == 4)
        {
            weaponObject.GetChild(0).GetComponent<Image>().sprite = weaponSprites[3];
            weaponObject.GetChild(1).GetComponent<Text>().text = weaponNames[4];
            weaponObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Maksimum";
            weaponObject.GetChild(2).GetComponent<Button>().interactable = false;
            weaponObject.GetChild(2).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            weaponObject.GetChild(0).GetComponent<Image>().sprite = weaponSprites[PlayerPrefs.GetInt("Weapon")];
            weaponObject.GetChild(1).GetComponent<Text>().text = weaponNames[PlayerPrefs.GetInt("Weapon") + 1];
            weaponObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Yükselt " + weaponPrices[PlayerPrefs.GetInt("Weapon")];
            weaponObject.GetChild(2).GetChild(1).gameObject.SetActive(true);
            if (targetGold >= weaponPrices[PlayerPrefs.GetInt("Weapon")])
            {
                weaponObject.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                weaponObject.GetChild(2).GetComponent<Button>().interactable = false;
            }
        }
        // Armor follows the same indexing as weapons, so armorNames needs five entries and
        // armorSprites and armorPrices need four.
        if (PlayerPrefs.GetInt("Armor") == 4)
        {
            armorObject.GetChild(0).GetComponent<Image>().sprite = armorSprites[3];
            armorObject.GetChild(1).GetComponent<Text>().text = armorNames[4];
            armorObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Maksimum";
            armorObject.GetChild(2).GetComponent<Button>().interactable = false;
            armorObject.GetChild(2).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            armorObject.GetChild(0).GetComponent<Image>().sprite = armorSprites[PlayerPrefs.GetInt("Armor")];
            armorObject.GetChild(1).GetComponent<Text>().text = armorNames[PlayerPrefs.GetInt("Armor") + 1];
            armorObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Yükselt " + armorPrices[PlayerPrefs.GetInt("Armor")];
            armorObject.GetChild(2).GetChild(1).gameObject.SetActive(true);
            if (targetGold >= armorPrices[PlayerPrefs.GetInt("Armor")])
            {
                armorObject.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                armorObject.GetChild(2).GetComponent<Button>().interactable = false;
            }
        }
    }

    private void Initialize()
    {
        // Upgrade buttons buy the next level's item at the current level's price, both read when
        // clicked. Initialize runs on every store opening, so the old listeners of these and of
        // the entry buttons are cleared first.
        weaponObject.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        armorObject.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambdas read the level when clicked, not when added, so a single listener keeps
        // working as the level rises. Example: at Weapon 0 a click calls BuyPower(weaponNames[1],
        // weaponPrices[0]), and BuyPower changes the level only if weaponNames[1] matches one of
        // its case labels.
        weaponObject.GetChild(2).GetComponent<Button>().onClick.AddListener(() => BuyPower(weaponNames[PlayerPrefs.GetInt("Weapon") + 1], weaponPrices[PlayerPrefs.GetInt("Weapon")]));
        armorObject.GetChild(2).GetComponent<Button>().onClick.AddListener(() => BuyPower(armorNames[PlayerPrefs.GetInt("Armor") + 1], armorPrices[PlayerPrefs.GetInt("Armor")]));

        // Entries on contentPanel are paid for in diamonds through BuyUnit, while armor and weapon
        // entries are paid for in gold through BuyPower.
        for (int i = 0; i < contentPanel.childCount; i++)
        {
            Transform tr = contentPanel.GetChild(i);
            // currentUnit and currentPrice are declared inside the loop body, so each lambda
            // captures its own entry's values. If one variable were shared across iterations,
            // every button would act on the last entry.
            string currentUnit = contentPanel.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanel.GetChild(i).GetComponent<Unit>().price;
            tr.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();

            // The visible label takes the GameObject's name in the hierarchy, while Unit.unitName
            // is the PlayerPrefs key used for ownership and selection.
            tr.GetChild(0).GetComponent<Text>().text = tr.gameObject.name;
            // An owned unit still gets the BuyUnit listener, because BuyUnit skips the charge when
            // the flag is 1 and only selects the unit.
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                tr.GetChild(2).GetComponent<Button>().interactable = false;
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyUnit(currentUnit, currentPrice));
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyUnit(currentUnit, currentPrice));
            }
        }
        // Armor entries
        for (int i = 0; i < contentPanelArmor.childCount; i++)
        {
            Transform tr = contentPanelArmor.GetChild(i);
            string currentUnit = contentPanelArmor.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelArmor.GetChild(i).GetComponent<Unit>().price;
            tr.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();

            // The label and interactable state set here are provisional, because CheckArmors, run
            // after Initialize in Start, replaces them based on the current level and gold.
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                tr.GetChild(2).GetComponent<Button>().interactable = false;
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyPower(currentUnit, currentPrice));
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyPower(currentUnit, currentPrice));
            }
        }
        // Weapon entries
        for (int i = 0; i < contentPanelWeapon.childCount; i++)
        {
            Transform tr = contentPanelWeapon.GetChild(i);
            string currentUnit = contentPanelWeapon.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelWeapon.GetChild(i).GetComponent<Unit>().price;
            tr.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();

            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                tr.GetChild(2).GetComponent<Button>().interactable = false;
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyPower(currentUnit, currentPrice));
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                bt.interactable = true;
                bt.onClick.AddListener(() => BuyPower(currentUnit, currentPrice));
            }
        }
    }

    /// <summary>
    /// The second argument is the amount of gold subtracted on a first purchase; the listeners pass
    /// the Unit price into it. If the item is already owned, it is equipped with no charge. The
    /// Armor and Weapon levels set here (1 to 4) must match the itemLevel values in CheckArmors
    /// and CheckWeapons.
    /// </summary>
    void BuyPower(string powerName, int price = 0)
    {
        Debug.Log("Buy: " + powerName + " - " + price);
        // The case labels are the unitName strings of the armor and weapon entries as well as the
        // strings CheckArmors and CheckWeapons map to levels. A name matching no case changes
        // neither a level nor the gold.
        switch (powerName)
        {
            case "Bez Zırh":
                // Ownership is stored under the item's own name and set to 1 once the item is
                // bought.
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 1);
                }
                else
                {
                    // Affordability is not checked here, because the Check methods disable any
                    // button whose price exceeds targetGold.
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 1);
                    if (GameObject.Find("S&M") != null)
                    {
                        // Sound plays only on a paid purchase, so equipping an owned item makes no
                        // sound.
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Bakır Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 2);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 2);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Demir Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 3);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 3);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Çelik Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 4);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 4);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Tahta Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 1);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 1);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Bakır Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 2);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 2);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Demir Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 3);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 3);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            case "Çelik Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 4);
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 4);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                }
                break;
            default:
                break;
        }
        // All four gold-based panels are refreshed, since both levels and gold may have changed.
        // CheckUnits is left out because it depends only on diamonds and the Unit selection.
        CheckArmors();
        CheckWeapons();
        CheckPowers();
        CheckItems();
    }

    /// <summary>
    /// Maps each armor entry's name to a level from 1 to 4. An owned entry shows Kullanılıyor and
    /// is locked when the Armor level equals its level, and otherwise shows Kullan and stays
    /// clickable. An unowned entry shows its price and is clickable only if that price is at most
    /// targetGold. Example: at Armor 2 while owning Bez Zırh and Bakır Zırh, Bakır is locked as in
    /// use, Bez is clickable, and the rest depend on gold.
    /// </summary>
    void CheckArmors()
    {
        for (int i = 0; i < contentPanelArmor.childCount; i++)
        {
            Transform tr = contentPanelArmor.GetChild(i);
            string currentUnit = contentPanelArmor.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelArmor.GetChild(i).GetComponent<Unit>().price;
            // Names not listed in the switch keep level 0.
            int itemLevel = 0;
            switch (currentUnit)
            {
                case "Bez Zırh":
                    itemLevel = 1;
                    break;
                case "Bakır Zırh":
                    itemLevel = 2;
                    break;
                case "Demir Zırh":
                    itemLevel = 3;
                    break;
                case "Çelik Zırh":
                    itemLevel = 4;
                    break;
                default:
                    break;
            }
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                if (PlayerPrefs.GetInt("Armor") == itemLevel)
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    tr.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    tr.GetChild(2).GetComponent<Button>().interactable = true;
                }
                // Owned entries hide the button's child 1.
                tr.GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                if (currentPrice <= targetGold)
                {
                    bt.interactable = true;
                }
                else
                {
                    bt.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors CheckArmors for the weapon panel, using the Weapon level and the Eldiven names.
    /// Example: with targetGold 300, an unowned entry priced 250 is clickable and one priced 400 is
    /// locked.
    /// </summary>
    void CheckWeapons()
    {
        for (int i = 0; i < contentPanelWeapon.childCount; i++)
        {
            Transform tr = contentPanelWeapon.GetChild(i);
            string currentUnit = contentPanelWeapon.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelWeapon.GetChild(i).GetComponent<Unit>().price;
            int itemLevel = 0;
            switch (currentUnit)
            {
                case "Tahta Eldiven":
                    itemLevel = 1;
                    break;
                case "Bakır Eldiven":
                    itemLevel = 2;
                    break;
                case "Demir Eldiven":
                    itemLevel = 3;
                    break;
                case "Çelik Eldiven":
                    itemLevel = 4;
                    break;
                default:
                    break;
            }
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                if (PlayerPrefs.GetInt("Weapon") == itemLevel)
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    tr.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    tr.GetChild(2).GetComponent<Button>().interactable = true;
                }
                tr.GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                if (currentPrice <= targetGold)
                {
                    bt.interactable = true;
                }
                else
                {
                    bt.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Works like CheckArmors, but the selection is the unitName string saved under Unit rather
    /// than a level, and prices are compared against targetDiamond instead of gold.
    /// </summary>
    void CheckUnits()
    {
        for (int i = 0; i < contentPanel.childCount; i++)
        {
            Transform tr = contentPanel.GetChild(i);
            string currentUnit = contentPanel.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanel.GetChild(i).GetComponent<Unit>().price;
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                if (PlayerPrefs.GetString("Unit") == currentUnit)
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    tr.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    tr.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    tr.GetChild(2).GetComponent<Button>().interactable = true;
                }
                tr.GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                tr.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();
                Button bt = tr.GetChild(2).GetComponent<Button>();
                if (currentPrice <= targetDiamond)
                {
                    bt.interactable = true;
                }
                else
                {
                    bt.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Charges only when the flag reads 0, which includes a missing key, and always makes the unit
    /// the selected one. Example: with targetDiamond 30 and price 20, the balance becomes 10, the
    /// flag becomes 1 and Unit is set; a second click on the same entry charges nothing.
    /// </summary>
    private void BuyUnit(string unitName, int price)
    {
        if (PlayerPrefs.GetInt(unitName) == 0)
        {
            PlayerPrefs.SetInt(unitName, 1);
            targetDiamond -= price;
            PlayerPrefs.SetInt("Diamond", (int)targetDiamond);
            if (GameObject.Find("S&M") != null)
            {
                GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
            }
        }
        PlayerPrefs.SetString("Unit", unitName);
        // Only the unit panel is refreshed, since diamonds and the Unit selection affect no other
        // panel.
        CheckUnits();
        Debug.Log(unitName + "-" + price);
    }

    /// <summary>
    /// MoveTowards never overshoots the target, and inside FixedUpdate Time.deltaTime equals the
    /// fixed timestep. At the default 0.02 s, diamonds move 2 per step and gold moves 6, so a
    /// 100-gold purchase counts down over about 17 steps. The shown text is the value truncated to
    /// an int.
    /// </summary>
    private void FixedUpdate()
    {
        playerDiamond = Mathf.MoveTowards(playerDiamond, targetDiamond, Time.deltaTime * 100);
        playerDiamondText.text = ((int)playerDiamond).ToString();

        playerGold = Mathf.MoveTowards(playerGold, targetGold, Time.deltaTime * 300);
        playerGoldText.text = ((int)playerGold).ToString();

    }
}
