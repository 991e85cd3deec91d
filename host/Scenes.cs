// The scenes, built in code as the scene files would hold them: StartScene, MainMenu, LoadingScene
// and one arena under every level's sceneName.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>Builds the prefabs and registers every scene's builder.</summary>
    public static void Register()
    {
        // Both JSON lists are read from a Resources folder beside the running program, and the
        // prefabs are built from them before any scene builder is registered.
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        using JsonDocument levels = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "LevelInformationList.json")));
        using JsonDocument cars = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "CarInformationList.json")));
        List<JsonElement> levelList = levels.RootElement.GetProperty("levelList").EnumerateArray().ToList();
        // Cars are counted from the length of carList, and each level contributes the levelItem
        // name that its prefab is registered under.
        Prefabs.Make(cars.RootElement.GetProperty("carList").GetArrayLength(), levelList.Select(l => l.GetProperty("levelItem").GetString()).ToList());

        Engine.RegisterScene("StartScene", StartScene);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("LoadingScene", LoadingScene);
        // Every level's sceneName shares the one Arena builder, so all levels get the same arena.
        foreach (JsonElement level in levelList) Engine.RegisterScene(level.GetProperty("sceneName").GetString(), Arena);
    }

    static void StartScene()
    {
        GameObject root = Make("StartInitialiser");
        var start = root.AddComponent<StartInitialiser>();
        // Each of these components sits on the one StartInitialiser object and is also linked
        // through a field of StartInitialiser.
        start._WordsSelectLanguage = root.AddComponent<WordsSelectLanguage>();
        start._FontSelector = Fill(root.AddComponent<FontSelector>());
        start._InappController = root.AddComponent<InappController>();
        start._GoogleMobileAdsDemoScript = root.AddComponent<GoogleMobileAdsDemoScript>();
        start._carData = root.AddComponent<CarDataManager>();
        start._levelData = root.AddComponent<LevelDataManager>();
        start._DataManager = root.AddComponent<DataManager>();
        start._MusicObject = root.AddComponent<MusicObject>();
        // Gives gameMusic0 to gameMusic2; Fill runs afterwards and fills only the object fields
        // still empty.
        start._MusicObject.musicsInGame = Clips("gameMusic", 3);
        Fill(start._MusicObject);
        start._AudioController = root.AddComponent<AudioController>();
        start._AudioController.taps = Clips("tap", 2).ToList();
        start._AudioController.changeWeapons = Clips("changeWeapon", 2).ToList();
        start._AudioController.updateStateClips = Clips("updateState", 2).ToList();
        start._AudioController.startClips = Clips("start", 2).ToList();
        Fill(start._AudioController);
        // These lines rely on Fill having just put an AudioSource child into each field; before
        // Fill both fields are empty.
        start._AudioController.changeWeaponInGameSource.clip = Art<AudioClip>("changeWeaponInGame");
        start._AudioController.changeWeaponInMenuSource.clip = Art<AudioClip>("changeWeaponInMenu");

        // The loader is the Image that Fill creates, and it starts empty at zero.
        Fill(Make<StartScene>("Loader")).loader.fillAmount = 0;
        // The page the check fetches is one served on this machine (CHECK_SERVER), never an outside one.
        Make<InternetChecker>("InternetChecker").Server = Environment.GetEnvironmentVariable("CHECK_SERVER") ?? "http://127.0.0.1:8080/check_connection.html";
        Fill(Make<ScreenScript>("ScreenScript"));
    }

    static void LoadingScene()
    {
        var loading = Fill(Make<LoadingScene>("Loading"));
        loading.loader.fillAmount = 0;
        // An empty sprite list, since Fill leaves non-object fields such as lists unset.
        loading.weaponsArray = new List<Sprite>();
    }

    static void MainMenu()
    {
        Fill(Make<MainMenu>("MainMenu"));
        // The one camera is shared by MoveCam and MovePodium, so it is made before both.
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<ResolutionsScreen>();
        Make<MoveCam>("MoveCam").cam = camera;
        GameObject podium = Make("Podium");
        podium.AddComponent<MeshRenderer>();
        Fill(podium.AddComponent<MaterialChanger>());
        var turn = Make<MovePodium>("MovePodium");
        turn.cam = camera;
        turn.podium = podium;
        Make<Cheat>("Cheat");

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<MyCanvasScaler>();
        var hub = Make<UIController>("UIController", canvas.transform);
        hub.m_LevelWindow = Popup<LevelChange>("LevelChange", canvas.transform);
        var settings = Popup<Settings>("Settings", canvas.transform);
        // Settings gets its own set of control-type buttons; the arena's Controls gets a separate
        // set from the same helper.
        settings.changeBtns = ControlButtons(settings.transform);
        // The label and the button both come from the popup's Fill, and the label is then moved
        // under the button.
        settings.restoreLabel.transform.SetParent(settings.restorePurchaseBtn.transform, false);
        hub.m_NameWindow = Popup<NickName>("NickName", canvas.transform);
        // Four icons with ids 0 to 3 go under the name popup; _id is set before Fill, which leaves
        // non-object fields as they are.
        for (int i = 0; i < 4; i++)
        {
            var icon = Make<NickIcon>("NickIcon" + i, hub.m_NameWindow.transform);
            icon._id = i;
            Fill(icon);
        }
        // The CanvasGroup is added before LeaderboardMain and assigned as fadeManager before Fill,
        // so Fill keeps it and builds only the other fields.
        var board = Make("Leaderboard", canvas.transform).AddComponent<CanvasGroup>().gameObject.AddComponent<LeaderboardMain>();
        board.fadeManager = board.GetComponent<CanvasGroup>();
        board.leaderboardItemPrefab = Prefabs.LeaderboardRow;
        Fill(board);
        hub.m_NoAdsWindow = Popup<NoAdsWindow>("NoAdsWindow", canvas.transform);
        Make<DeleteAdsTest>("DeleteAdsTest", canvas.transform);

        // The menu screen itself shows the play button, the settings button and the player's name.
        Transform screen = Make("MainScreen", canvas.transform).transform;
        // The popups' Fill made these widgets inside the popups; moving them under MainScreen,
        // which has no CanvasGroup, means a popup's group, once faded, no longer hides them in
        // Look.
        foreach (Component c in new Component[] { hub.m_LevelWindow.playLabel, hub.m_LevelWindow.playBTNImage.transform, settings.settingsMain, hub.m_NameWindow.nickLabel })
        {
            c.transform.SetParent(screen, false);
        }
    }

    /// <summary>One button per control layout (typeControlEnum), each with its id.</summary>
    static List<GameObject> ControlButtons(Transform parent)
    {
        // One button per value of typeControlEnum, named and identified by that value's integer.
        return Enum.GetValues(typeof(typeControlEnum)).Cast<int>().Select(id =>
        {
            var button = Make<ControlTypeBTN>("ControlButton" + id, parent);
            button._id = id;
            return button.gameObject;
        }).ToList();
    }

    static void Arena()
    {
        GameObject ground = Make("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // A 300 by 300 box one unit thick, centred half a unit down, so its top face lies at
        // height zero.
        ground.AddComponent<BoxCollider>().size = new Vector3(300, 1, 300);

        GameObject rig = Make("RCCCamera");
        rig.AddComponent<RCC_Camera>();
        // The player camera sits two levels down, under Pivot, which sits under the RCCCamera rig.
        Make("Camera", Make("Pivot", rig.transform).transform).AddComponent<Camera>();
        GameObject camera2D = Make("Camera2D");
        camera2D.AddComponent<Camera>().orthographic = true;

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        // AIMPosition's root, which Fill creates, starts hidden.
        Fill(Make<AIMPosition>("AIMPosition", canvas.transform)).root.SetActive(false);
        var dashboard = Make<Dashboard>("Dashboard", canvas.transform);
        dashboard.mainCanvas = canvas.GetComponent<Canvas>();
        dashboard.mainCam2D = camera2D;
        var health = Make<Slider>("playerHealthSlider", dashboard.transform);
        health.value = 1;
        dashboard.playerHealthSlider = health.gameObject;

        var controls = Make<Controls>("Controls", canvas.transform);
        controls.controlsList = Enum.GetValues(typeof(typeControlEnum)).Cast<typeControlEnum>().Select(id =>
        {
            var layout = Make<TypeControls>(id.ToString(), controls.transform);
            // The Joistic layout uses the left joystick and every other layout the simple buttons;
            // all layouts start inactive.
            layout.currentTypeControl = id == typeControlEnum.Joistic ? typeControl.joisticLeft : typeControl.buttonsSimple;
            // shotButton exists only after Fill, so ShotBTN is added to it at this point.
            Fill(layout).shotButton.gameObject.AddComponent<ShotBTN>();
            layout.gameObject.SetActive(false);
            return layout.gameObject;
        }).ToList();
        controls.changeBtns = ControlButtons(controls.transform);

        Make<Timer>("Timer");
        var over = Popup<OverGame>("OverGame", canvas.transform);
        // Each result group and its labels start faded out; the labels are moved from the popup
        // into their group.
        Under(over.window, over.titleLabel);
        Under(over.kills, over.killsLabel, over.killInfoLabel);
        Under(over.time, over.timeLabel, over.deathInfoLabel);
        Under(over.bonus, over.bonusLabel, over.bonusInfoLabel);
        Under(over.money, over.moneyLabel, over.totalInfoLabel);
        Under(over.btnsWidget, over.upgradeCarText);
        Popup<SpawnWindow>("SpawnWindow", canvas.transform);
        Popup<SettingsWindow>("SettingsWindow", canvas.transform);
        GameObject minimap = Make("MinimapCamera");
        minimap.AddComponent<Camera>();
        minimap.AddComponent<MinimapCamera>();
        Fill(Make<Radar>("Radar", canvas.transform));

        var game = Fill(Make<Game>("Game", canvas.transform));
        // One car button per player car, with carId matching the car's index in
        // Prefabs.PlayerCars.
        for (int car = 0; car < Prefabs.PlayerCars.Count; car++) Make<ChangeCarBTN>("ChangeCarBTN" + car, game.Interface.transform).carId = car;
        // Weapon buttons run from id 0 up to and including the integer value of special.
        for (int weapon = 0; weapon <= (int)Characteristics.weaponType.special; weapon++)
        {
            Make<ChangeWeaponBTN>("ChangeWeaponBTN" + weapon, game.Interface.transform).weaponId = weapon;
        }
        Make<TESTBTN>("TESTBTN", canvas.transform);

        // Five start points round the middle, each facing it; the first is the player's.
        for (int i = 0; i < 5; i++)
        {
            // Points lie 72 degrees apart at radius 40: point 0 sits at (0, 0, 40) and point 1 at
            // about (38.0, 0, 12.4).
            float angle = i * 72 * Mathf.Deg2Rad;
            GameObject point = Make("StartPosition" + i, null, "startPosition");
            point.transform.position = new Vector3(40 * (float)Math.Sin(angle), 0, 40 * (float)Math.Cos(angle));
            point.AddComponent<StartPosition>().isPlayerPosition = i == 0;
            // Direction is placed at the world origin after parenting, so it marks the middle that
            // the point faces.
            Make("Direction", point.transform).transform.position = Vector3.zero;
        }

        var pickups = Make<HealthSpawnPositions>("HealthSpawnPositions");
        pickups.healthPrefab = Prefabs.HealthPickup;
        // Three pickup spots, each a HealthPosition child placed at its world position, kept in
        // list order.
        pickups.healthPositionsList = new[] { new Vector3(20, 0, 0), new Vector3(-20, 0, 0), new Vector3(0, 0, 20) }.Select((p, i) =>
        {
            var point = Make<HealthPosition>("HealthPosition" + i, pickups.transform);
            point.transform.position = p;
            return point;
        }).ToList();

        foreach (Vector3 p in new[] { new Vector3(15, 1, -15), new Vector3(-15, 1, 15) })
        {
            var barrel = Make<ExplozionBarrel>("Barrel");
            barrel.transform.position = p;
            barrel.explosion = Prefabs.Explosion;
            barrel.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2, 1.5f);
            barrel.gameObject.AddComponent<MeshRenderer>();
        }
        // Four walls stand 110 from the middle, inside the ground's half-width of 150; a wall off
        // the x axis runs 220 long in z, so the one at (110, 0, 0) measures 2 by 10 by 220.
        foreach (Vector3 p in new[] { new Vector3(110, 0, 0), new Vector3(-110, 0, 0), new Vector3(0, 0, 110), new Vector3(0, 0, -110) })
        {
            Trigger<WallCollider>("Wall", p, p.x != 0 ? new Vector3(2, 10, 220) : new Vector3(220, 10, 2));
        }
        Trigger<RespawnObjects>("RespawnZone", new Vector3(60, 0, 60), new Vector3(8, 4, 8));

        var main = Make<Main3D>("Main3D");
        main.playersCars = Prefabs.PlayerCars;
        main.enemieCars = Prefabs.EnemyCars;
        // Main3D starts with an empty list of cars on the track, alongside the shared car prefab
        // lists.
        main.carsOnTrack = new List<GameObject>();
        main.redSphere = Prefabs.RedSphere;
    }

    /// <summary>Labels under one of OverGame's groups, which stays faded out until OverGame fades it in.</summary>
    static void Under(CanvasGroup group, params Text[] labels)
    {
        // Alpha 0 makes Look treat every label under the group as hidden.
        group.alpha = 0;
        foreach (Text label in labels) label.transform.SetParent(group.transform, false);
    }

    static void Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        var zone = Make<T>(name);
        zone.transform.position = position;
        var box = zone.gameObject.AddComponent<BoxCollider>();
        // Trigger boxes of the given size at the given position, used for the walls and the
        // respawn zone.
        box.isTrigger = true;
        box.size = size;
    }
}
