/*
 * Builds the game's scenes in code for the console host. Register resets Engine with a preferences
 * file, registers shared resources and adds Splash, Menu, Play and Store in that order, each with
 * a builder method. The builders create objects through the small helpers at the end of the class,
 * set the fields the game scripts read, and hook buttons to script methods by delegate. Where a
 * summary names child indices, the order of creation sets them, so reordering the calls changes
 * which part sits at which index. The name and price arrays feed both the resource loop and the
 * store builders, so their lengths must stay in step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: builds each scene in code as the engine would load it, with
/// the objects, names, child orders, components and inspector values the scripts look up, and
/// wires each button to the script method a scene would call. Art and sound are blank
/// placeholders with a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Characters and CharacterPrices are paired by index, so the third character costs 60. StoreUI
    /// loops over Characters.Length, so CharacterPrices must be at least as long, and
    /// RegisterResources builds a model for every character on both sides.
    /// </summary>
    public static readonly string[] Characters = { "Boyo", "Pamuk", "Karabaş" };
    public static readonly int[] CharacterPrices = { 0, 30, 60 };
    /// <summary>
    /// Armors, Weapons and GearPrices are paired by index, and StoreUI and the sprite paths assume
    /// exactly four. GearPrices is handed to the store as both the armour and the weapon prices.
    /// </summary>
    public static readonly string[] Armors = { "Bez Zırh", "Bakır Zırh", "Demir Zırh", "Çelik Zırh" };
    public static readonly string[] Weapons = { "Tahta Eldiven", "Bakır Eldiven", "Demir Eldiven", "Çelik Eldiven" };
    public static readonly int[] GearPrices = { 50, 100, 200, 300 };

    /// <summary>
    /// Ground band edges along y, from the surface down; band i is named i + 1.
    /// </summary>
    public static readonly float[] BandEdges = { 3.25f, -5, -13, -21, -29 };

    /// <summary>
    /// Resets the engine stand-in and registers the resources and the four scenes in build order;
    /// preferences live in prefsFile (in memory only when it is null).
    /// </summary>
    public static void Register(string prefsFile)
    {
        // Reset comes first, so a second Register starts again from prefsFile. Resources are given
        // to Build before any scene is added, because PlayScene and StoreUI Load them by path.
        Engine.Reset(prefsFile);
        Engine.Build(RegisterResources);
        Engine.AddScene("Splash", SplashScene);
        Engine.AddScene("Menu", MenuScene);
        Engine.AddScene("Play", PlayScene);
        Engine.AddScene("Store", StoreScene);
    }

    private static void RegisterResources()
    {
        // Gold, Diamond and Map get a ColorLerpController on top of the common item setup; the
        // other six are plain items. Every prefab path is "Prefabs/" plus the word that is also
        // its name and tag.
        foreach (string tag in new[] { "Gold", "Diamond", "Map" })
        {
            GameObject item = Item(tag);
            item.AddComponent<ColorLerpController>();
            Engine.AddResource("Prefabs/" + tag, item);
        }
        foreach (string tag in new[] { "Coal", "Meteor", "Ruby", "Root", "Snake", "Heart" })
        {
            Engine.AddResource("Prefabs/" + tag, Item(tag));
        }
        // These two are registered without the Prefabs/ prefix, so they load by their bare names.
        Engine.AddResource("GoldText", Label("GoldText", null).gameObject);
        Engine.AddResource("DiamondText", Label("DiamondText", null).gameObject);

        // The marker's 0.2 radius is smaller than the 0.3 that Item gives pickups. It is tagged
        // "Marker" and loaded by PlayScene for the player controller.
        GameObject marker = Obj("Marker", null);
        marker.tag = "Marker";
        marker.AddComponent<CircleCollider2D>().radius = 0.2f;
        Engine.AddResource("Prefabs/Marker", marker);

        GameObject effect = Obj("DigEffect", null);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<CFX_AutoDestructShuriken>();
        effect.AddComponent<CFX_ShurikenThreadFix>();
        Engine.AddResource("Prefabs/DigEffect", effect);

        // Both sides get every character's model plus Weapons and Armors sprites 1 to 4, with
        // paths such as "Characters/Down/Armors/3". Each sprite is named by its full path. That
        // makes 2 × (3 + 8) = 22 resources, and StoreUI loads the Up ones.
        string[] sides = { "Up", "Down" };
        for (int side = 0; side < 2; side++)
        {
            foreach (string character in Characters)
            {
                Engine.AddResource("Characters/" + sides[side] + "/" + character, Model(character, side));
            }
            foreach (string kind in new[] { "Weapons", "Armors" })
            {
                for (int i = 1; i <= 4; i++)
                {
                    string path = "Characters/" + sides[side] + "/" + kind + "/" + i;
                    Engine.AddResource(path, new Sprite { name = path });
                }
            }
        }
    }

    private static GameObject Item(string tag)
    {
        GameObject item = Obj(tag, null);
        // The item's name and tag are both the word passed in, and its sprite carries the same
        // name.
        item.tag = tag;
        item.AddComponent<CircleCollider2D>().radius = 0.3f;
        item.AddComponent<SpriteRenderer>().sprite = new Sprite { name = tag };
        return item;
    }

    /// <summary>
    /// A character as seen walking (side 0, "Up") or digging (side 1, "Down"): hands and armour
    /// each hold their sprite at child 0; the walking feet mirror each other.
    /// </summary>
    private static GameObject Model(string character, int side)
    {
        GameObject model = Obj(character, null);
        model.AddComponent<Animator>();
        foreach (string part in new[] { "HandRight", "HandLeft", "Armor" })
        {
            // Each part's name carries its side number, such as "HandRight0" on the walking model
            // or "Armor1" on the digging one. Its SpriteRenderer sits on a "Sprite" child at index
            // 0.
            Obj("Sprite", Obj(part + side, model.transform).transform).AddComponent<SpriteRenderer>();
        }
        // Only the walking model has feet. FootRight is made first so FootLeft's ReverseBone can
        // point at it.
        if (side == 0)
        {
            GameObject rightFoot = Obj("FootRight", model.transform);
            Obj("FootLeft", model.transform).AddComponent<ReverseBone>().otherFoot = rightFoot.transform;
        }
        return model;
    }

    private static void SplashScene()
    {
        GameObject splash = Obj("Splash", null);
        splash.AddComponent<Animator>();
        AudioSource bubble = splash.AddComponent<AudioSource>();
        bubble.clip = new AudioClip { name = "Bubble" };
        // The same clip object is set on the AudioSource and on the Splash script.
        splash.AddComponent<Splash>().Bubble = bubble.clip;
        Analytics();
        // The bar lives under its own Canvas with a Fill image and a cursor. Obj makes plain
        // objects, so the cursor is given its RectTransform here.
        LoadingScreen bar = Obj("LoadingBar", Obj("Canvas", null).transform).AddComponent<LoadingScreen>();
        bar.filledImage = Image("Fill", bar.transform);
        bar.loadingCursor = Obj("LoadingCursor", bar.transform);
        bar.loadingCursor.AddComponent<RectTransform>();
    }

    private static void MenuScene()
    {
        Analytics();
        SoundAndMusicObject();
        Transform canvas = Obj("Canvas", null).transform;
        MenuController menu = Obj("MenuController", null).AddComponent<MenuController>();
        // Sound and Music are stored on the menu, and each gets an "Off" child at index 0. Play
        // and Store open their scenes by name.
        menu.soundButton = Button("Sound", canvas, menu.ChangeSound).gameObject;
        Obj("Off", menu.soundButton.transform);
        menu.musicButton = Button("Music", canvas, menu.ChangeMusic).gameObject;
        Obj("Off", menu.musicButton.transform);
        Button("Play", canvas, () => menu.OpenScene("Play"));
        Button("Store", canvas, () => menu.OpenScene("Store"));
        Button("Info", canvas, menu.SetTutorialEvents);

        GameObject loadingCanvas = Obj("LoadingCanvas", null);
        LoadingScreenScript loading = loadingCanvas.AddComponent<LoadingScreenScript>();
        loading.lerpingTime = 2;
        // The loading panel starts inactive, with the same Fill and cursor parts as the splash
        // bar.
        GameObject panel = Inactive(Obj("Panel", loadingCanvas.transform));
        loading.filledImage = Image("Fill", panel.transform);
        loading.loadingCursor = Obj("LoadingCursor", panel.transform);
        loading.loadingCursor.AddComponent<RectTransform>();
    }

    /// <summary>
    /// The persistent sound object: music, effects, digging, clicks and animals, in that order.
    /// </summary>
    private static void SoundAndMusicObject()
    {
        // The children are made in the order the summary lists, MusicSource at index 0 through
        // AnimalSource at index 4.
        GameObject sm = Obj("S&M", null);
        sm.AddComponent<SoundAndMusic>().isPersistant = true;
        // Of these sources, only DigSource is started here. SoundSource, ClickSource and
        // AnimalSource begin with no clip.
        GameObject music = Source("MusicSource", sm.transform, "Menu Music");
        music.AddComponent<MusicManager>().musics = Clips("Menu Music", "Play Music");
        Source("SoundSource", sm.transform, null).AddComponent<SoundManager>().sounds = Clips("Snake", "Diamond", "Gold", "Heart", "Map");
        GameObject dig = Source("DigSource", sm.transform, "Dig");
        dig.GetComponent<AudioSource>().Play();
        OtherSounds digSounds = dig.AddComponent<OtherSounds>();
        digSounds.isDigging = true;
        digSounds.sounds = Clips("Dig");
        Source("ClickSource", sm.transform, null).AddComponent<OtherSounds>().sounds = Clips("Click", "Buy");
        Source("AnimalSource", sm.transform, null).AddComponent<AnimalSounds>().animalSounds = Clips("Cow", "Hen");
    }

    private static GameObject Source(string name, Transform parent, string clip)
    {
        GameObject go = Obj(name, parent);
        // A null clip name leaves the source with no clip.
        go.AddComponent<AudioSource>().clip = clip == null ? null : new AudioClip { name = clip };
        return go;
    }

    private static AudioClip[] Clips(params string[] names)
    {
        // Each name becomes a new clip with that name, in the order given.
        return Array.ConvertAll(names, n => new AudioClip { name = n });
    }

    private static void PlayScene()
    {
        GameObject fakeBackground = Obj("FakeBackground", null);
        // Ground starts inactive. Band i spans BandEdges[i] down to BandEdges[i + 1] and is named
        // i + 1. Band 1 is centred at (3.25 − 5) / 2 = −0.875 and is 8.25 tall; band 2 is centred
        // at −9 and is 8 tall. Every band is 16 wide and tagged "Ground".
        GameObject ground = Inactive(Obj("Ground", null));
        for (int i = 0; i < 4; i++)
        {
            GameObject band = Obj((i + 1).ToString(), ground.transform, 0, (BandEdges[i] + BandEdges[i + 1]) / 2);
            band.tag = "Ground";
            band.AddComponent<BoxCollider2D>().size = new Vector2(16, BandEdges[i] - BandEdges[i + 1]);
        }
        GameObject home = Obj("Home", null, -6, 3.5f);
        home.tag = "Home";
        home.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.6f);

        // The control camera sits at x 100, so the joystick sits at world (97.5, −1.5). The
        // joystick has no camera of its own, so its ParentCamera is this camera.
        GameObject cnCamera = Obj("CNControlCamera", null, 100, 0);
        cnCamera.AddComponent<Camera>();
        CNJoystick joystick = Obj("Joystick", cnCamera.transform, -2.5f, -1.5f).AddComponent<CNJoystick>();

        GameObject mainCamera = Obj("Main Camera", null);
        mainCamera.AddComponent<Camera>();
        MapGenerator map = mainCamera.AddComponent<MapGenerator>();
        // These positions match BandEdges except the top one, 2.8 instead of 3.25. The gold and
        // diamond counts hold one entry for each of the four bands.
        map.positions = new[] { 2.8f, -5, -13, -21, -29 };
        map.goldCounts = new[] { 4, 4, 3, 3 };
        map.diamondCounts = new[] { 2, 2, 3, 3 };
        map.xLeft = -6;
        map.xRight = 6;
        map.distance = 1;
        map.fakeBackGround = fakeBackground;
        map.currentGround = ground;
        map.otherCamera = cnCamera;

        // The Player starts at (2, 3.4), turned 270 degrees. Tip and EffectPoint are placed 0.3
        // along its local y, and its children follow the order they are made.
        GameObject player = Obj("Player", null, 2, 3.4f);
        player.transform.localRotation = Quaternion.Euler(0, 0, 270);
        PlayerController controller = player.AddComponent<PlayerController>();
        player.AddComponent<PlayerProperties>();
        PowerController power = player.AddComponent<PowerController>();
        Obj("Tip", player.transform, 0, 0.3f);
        Obj("Body", player.transform).AddComponent<SpriteRenderer>();
        Obj("EffectPoint", player.transform, 0, 0.3f);
        // Helmet and Radar start hidden. Both carry a HelmetAnimator, flagged isRadar for the
        // radar; Cursor's copy is flagged isCursor instead.
        power.helmetObject = Inactive(Obj("Helmet", player.transform));
        power.helmetObject.AddComponent<SpriteRenderer>();
        power.helmetObject.AddComponent<HelmetAnimator>();
        power.radarObject = Inactive(Obj("Radar", player.transform));
        power.radarObject.AddComponent<SpriteRenderer>();
        power.radarObject.AddComponent<HelmetAnimator>().isRadar = true;
        Obj("Cursor", player.transform).AddComponent<HelmetAnimator>().isCursor = true;
        Obj("Char", Obj("CharHolder", player.transform).transform).AddComponent<CharacterInit>();
        controller.arrow = Obj("Arrow", player.transform, 0, -0.2f).transform;
        controller.allMarkers = Obj("All Markers", null).transform;
        // Marker and DigEffect come from RegisterResources, so that step must have run before this
        // scene is built.
        controller.marker = UnityEngine.Resources.Load<Transform>("Prefabs/Marker");
        controller.effect = UnityEngine.Resources.Load<Transform>("Prefabs/DigEffect");
        controller.movementJoy = joystick;
        controller.healthValue = 6;
        controller.speed = 120;
        controller.movementSpeed = 1;
        controller.threshHoldMode = 0.5f;

        Transform hud = Obj("MainCanvas", null).transform;
        controller.mapCountText = Label("MapCount", hud);
        controller.playerGoldText = Label("GoldCount", hud);
        controller.playerDiamondText = Label("DiamondCount", hud);
        controller.energyBar = Image("EnergyBar", hud);
        Obj("EnergyBg", hud).AddComponent<Animator>();
        // Hearts holds Heart1 to Heart5, each with Full at child 0 and Half at child 1.
        controller.healthImage = Obj("Hearts", hud);
        for (int i = 1; i <= 5; i++)
        {
            Transform heart = Obj("Heart" + i, controller.healthImage.transform).transform;
            Image("Full", heart);
            Image("Half", heart);
        }
        controller.healthCountDown = Image("HealthCountDown", hud);
        controller.coalImage = Image("CoalMode", hud);
        controller.meteorImage = Image("MeteorMode", hud);
        controller.rubyImage = Image("RubyMode", hud);
        // PowerButton returns the button's Image, which PowerController keeps, while the click
        // calls the matching Use method.
        power.carrotImage = PowerButton("Carrot", hud, power.UseCarrot);
        power.cakeImage = PowerButton("Cake", hud, power.UseCake);
        power.helmetImage = PowerButton("Helmet", hud, power.UseHelmet);
        power.radarImage = PowerButton("Radar", hud, power.UseRadar);
        CursorController depth = hud.gameObject.AddComponent<CursorController>();
        depth.player = player;
        depth.cursorImage = Obj("DepthCursor", hud);
        depth.cursorImage.AddComponent<RectTransform>();
        // The pause button is kept so the store can be given its transform below.
        Button pauseButton = Button("Pause", hud, controller.PauseResume);
        // These three are the hold buttons that Program's hold and press verbs find by name.
        Hold("Dig", hud, controller.DigButton);
        Hold("Left", hud, controller.LeftButton);
        Hold("Right", hud, controller.RightButton);

        // The in-game store canvas starts hidden. It reuses StoreUI, so its Close button comes
        // after the four panels in child order.
        GameObject storeCanvas = Inactive(Obj("StoreCanvas", null));
        StoreManager store = storeCanvas.AddComponent<StoreManager>();
        StoreUI(store, storeCanvas.transform);
        Button("Close", storeCanvas.transform, store.CloseStoreCanvas);

        // Only the pause panel gets Resume and Store, and they come after the Restart and Menu
        // buttons that Panel adds. The store's fields are set once the panel and pause button
        // exist.
        Transform pausePanel = Panel("PausePanel", controller);
        Button("Resume", pausePanel, controller.PauseResume);
        Button("Store", pausePanel, store.OpenStoreCanvas);
        Panel("WinPanel", controller);
        Panel("GameOverPanel", controller);
        store.storeCanvas = storeCanvas.transform;
        store.pausePanel = pausePanel;
        store.mainCanvas = hud;
        store.CNcamera = cnCamera.transform;
        store.pauseButton = pauseButton.transform;

        Obj("CanvasWorld", null);
        Transform gate = Obj("Gate", Obj("ParentConf", null).transform).transform;
        // The gate's image, its instruction label and its Exit button all start with alpha 0. Exit
        // gets no click listener.
        gate.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        gate.gameObject.AddComponent<parentConfirmation>();
        Label("Instruction", gate).color = new Color(1, 1, 1, 0);
        Button("Exit", gate, null).GetComponent<Image>().color = new Color(1, 1, 1, 0);

        GameObject tutorial = Obj("TutorialCanvas", null);
        TutorialManager tutorials = tutorial.AddComponent<TutorialManager>();
        TutorialManagerHealth healthTutorial = tutorial.AddComponent<TutorialManagerHealth>();
        // FirstRun starts hidden, and its Ok button both ends the map's tutorial and hides
        // FirstRun itself.
        GameObject firstRun = Inactive(Obj("FirstRun", tutorial.transform));
        Button("Tutorial Ok", firstRun.transform, () =>
        {
            map.ExitTutorial();
            firstRun.SetActive(false);
        });
        // Panel1 and HealthTutorial also start hidden, each closed by its own button.
        tutorials.panel1 = Inactive(Obj("Panel1", tutorial.transform));
        Button("Tutorial Done", tutorials.panel1.transform, tutorials.TutorialDone);
        healthTutorial.healthTutorialPanel = Inactive(Obj("HealthTutorial", tutorial.transform));
        Button("Health Ok", healthTutorial.healthTutorialPanel.transform, healthTutorial.CloseHealthTutorial);
        tutorials.otherCamera = cnCamera;
    }

    /// <summary>
    /// A pause, win or game-over panel: hidden at child 0, with restart and menu buttons.
    /// </summary>
    private static Transform Panel(string name, PlayerController controller)
    {
        // The outer object has the given name and stays active. Its hidden child "Panel" at index
        // 0 is what is returned, so Restart and Menu sit inside the hidden part.
        Transform panel = Inactive(Obj("Panel", Obj(name, null).transform)).transform;
        Button("Restart", panel, controller.Restart);
        Button("Menu", panel, controller.Back);
        return panel;
    }

    private static Image PowerButton(string name, Transform parent, Action use)
    {
        Button button = Button(name, parent, use);
        // The children are in order Icon, then Badge holding a Count label.
        Obj("Icon", button.transform);
        Label("Count", Obj("Badge", button.transform).transform);
        return button.GetComponent<Image>();
    }

    private static void StoreScene()
    {
        Analytics();
        GameObject canvas = Obj("StoreCanvas", null);
        StoreManager store = canvas.AddComponent<StoreManager>();
        // StoreUI returns the panels in tab order: characters, armours, weapons, items.
        GameObject[] tabs = StoreUI(store, canvas.transform);
        StoreControllerMain tabController = canvas.AddComponent<StoreControllerMain>();
        tabController.allTabs = tabs;
        tabController.tabButtons = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            // Each lambda gets its own copy of the tab index. Capturing i would leave every button
            // with i's final value, 4.
            int tab = i;
            // Each button's name is "Tab " plus the panel's name, such as "Tab Armors". Its
            // children are Icon, then Selected.
            Button tabButton = Button("Tab " + tabs[i].name, canvas.transform, () => tabController.ChangeTab(tab));
            Obj("Icon", tabButton.transform);
            Obj("Selected", tabButton.transform);
            tabController.tabButtons[i] = tabButton.gameObject;
        }
        Button("Back", canvas.transform, () => store.OpenScene("Menu"));
    }

    /// <summary>
    /// The store's panels: characters, armours, weapons and items, returned as tabs.
    /// </summary>
    private static GameObject[] StoreUI(StoreManager store, Transform canvas)
    {
        store.playerGoldText = Label("StoreGold", canvas);
        store.playerDiamondText = Label("StoreDiamond", canvas);
        GameObject characters = Obj("Characters", canvas);
        store.contentPanel = Obj("CharacterList", characters.transform).transform;
        // Each entry gets its matching price, so "Buy Pamuk" sells for 30.
        for (int i = 0; i < Characters.Length; i++)
        {
            Entry(store.contentPanel, Characters[i], CharacterPrices[i]);
        }
        GameObject armors = Obj("Armors", canvas);
        store.contentPanelArmor = Obj("ArmorList", armors.transform).transform;
        GameObject weapons = Obj("Weapons", canvas);
        store.contentPanelWeapon = Obj("WeaponList", weapons.transform).transform;
        for (int i = 0; i < 4; i++)
        {
            Entry(store.contentPanelArmor, Armors[i], GearPrices[i]);
            Entry(store.contentPanelWeapon, Weapons[i], GearPrices[i]);
        }
        store.armorObject = Upgrade("Armor", armors.transform);
        // The names array has one more entry than the prices and sprites: an extra name at index
        // 0, so Armors[k] sits at k + 1, while armorPrices[k] is the price of Armors[k].
        store.armorNames = new[] { "Zırhsız", Armors[0], Armors[1], Armors[2], Armors[3] };
        store.armorPrices = GearPrices;
        // The Up-side sprites 1 to 4 are loaded here, so they must already be registered. The
        // weapons below are loaded the same way.
        store.armorSprites = Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => UnityEngine.Resources.Load<Sprite>("Characters/Up/Armors/" + i));
        store.weaponObject = Upgrade("Weapon", weapons.transform);
        store.weaponNames = new[] { "Eldivensiz", Weapons[0], Weapons[1], Weapons[2], Weapons[3] };
        store.weaponPrices = GearPrices;
        store.weaponSprites = Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => UnityEngine.Resources.Load<Sprite>("Characters/Up/Weapons/" + i));
        GameObject items = Obj("Items", canvas);
        // Each item button calls BuyItem with its item word, such as "Carrot".
        store.carrotObject = ItemButton("Carrot", items.transform, store);
        store.cakeObject = ItemButton("Cake", items.transform, store);
        store.helmetObject = ItemButton("Helmet", items.transform, store);
        store.radarObject = ItemButton("Radar", items.transform, store);
        return new[] { characters, armors, weapons, items };
    }

    /// <summary>
    /// A list entry: child 0 its title, child 2 its button "Buy NAME" (label, price icon).
    /// </summary>
    private static void Entry(Transform list, string name, int price)
    {
        // The entry's children are Title at 0, Icon at 1 and the "Buy NAME" button at 2. The Unit
        // on it carries the same name and price.
        GameObject entry = Obj(name, list);
        Unit unit = entry.AddComponent<Unit>();
        unit.unitName = name;
        unit.price = price;
        Label("Title", entry.transform);
        Obj("Icon", entry.transform);
        // No listener is wired, so clicking this button does nothing from here.
        Button buy = Button("Buy " + name, entry.transform, null);
        Label("Label", buy.transform);
        Obj("PriceIcon", buy.transform);
    }

    /// <summary>
    /// An upgrade panel: child 0 image, child 1 name, child 2 the "Upgrade KIND" button.
    /// </summary>
    private static Transform Upgrade(string kind, Transform parent)
    {
        // The panel's children are Image at 0, Name at 1 and the "Upgrade KIND" button at 2, which
        // has no listener.
        Transform panel = Obj(kind + "Upgrade", parent).transform;
        Image("Image", panel);
        Label("Name", panel);
        Button button = Button("Upgrade " + kind, panel, null);
        Label("Label", button.transform);
        Obj("PriceIcon", button.transform);
        return panel;
    }

    private static Transform ItemButton(string item, Transform parent, StoreManager store)
    {
        Button button = Button("Buy " + item, parent, () => store.BuyItem(item));
        Obj("Icon", button.transform);
        // The Price label reads 50 for Carrot and 100 for the other items.
        Label("Price", button.transform, item == "Carrot" ? "50" : "100");
        Label("Count", Obj("Badge", button.transform).transform);
        return button.transform;
    }

    private static void Analytics()
    {
        // Splash, Menu and Store each call this to add a GAv3 object; Play does not.
        Obj("GAv3", null).AddComponent<GoogleAnalyticsV3>();
    }

    private static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject { name = name };
        // Local position, rotation and scale are set after SetParent, so they apply relative to
        // the parent. A null parent leaves the object at the root.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    private static GameObject Inactive(GameObject go)
    {
        // Returns the same object, so it can wrap an Obj call inline.
        go.SetActive(false);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // The text defaults to empty, so labels filled in later by scripts start blank.
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Image(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    private static Button Button(string name, Transform parent, Action onClick)
    {
        GameObject go = Obj(name, parent);
        // Every button gets an Image first. A null onClick leaves it with no listener, as the Buy,
        // Upgrade and Exit buttons are.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static void Hold(string name, Transform parent, Action<bool> onHold)
    {
        // The delegate stored here is what Program.Hold calls on hold and release.
        Obj(name, parent).AddComponent<HoldButton>().onHold = onHold;
    }
}

/// <summary>
/// Stands where a scene puts a pointer down/up trigger on an on-screen button: the host holds it
/// and lets it go.
/// </summary>
public class HoldButton : MonoBehaviour
{
    /// <summary>
    /// Called with true for down and false for up. It is null until Scenes.Hold sets it.
    /// </summary>
    public Action<bool> onHold;
}
