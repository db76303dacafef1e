// The game's scene, built in code as a scene file would hold it: the systems, the player with
// the camera and view models, the sea, the raft, the shark, the sun, the time of day, the
// Facebook menus, the shop and the prefabs. Missing art is a blank renderer.
using System;
using AC.TimeOfDaySystemFree;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the whole scene in code with small helpers that create named objects under a parent.
/// Objects that are copied at runtime go under an inactive Prefabs root, and everything else is
/// placed in the world and wired to the systems' fields.
/// </summary>
public static class Scene
{
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // The position is set after parenting, so x, y and z are relative to the parent, or world
        // coordinates when parent is null.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A blank model with a box of the given size on the given layer.</summary>
    static GameObject Model(string name, Transform parent, float size, int layer, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<MeshRenderer>();
        go.layer = layer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box has the same edge on every axis, centred on the object; callers reshape it
        // afterwards where a piece is not a cube.
        box.size = new Vector3(size, size, size);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button UiButton(string label, Transform parent, Action onClick)
    {
        GameObject go = Obj(label, parent);
        go.AddComponent<Text>().text = label;
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static T Prefab<T>(string name, Transform prefabs, float size = 0.8f) where T : Component, new()
    {
        GameObject go = Model(name, prefabs, size, 10);
        // Lifts the box by half its height so that its bottom sits at the object's origin: with
        // the default size of 0.8 it spans y 0 to 0.8.
        go.GetComponent<BoxCollider>().center = new Vector3(0, size / 2, 0);
        return go.AddComponent<T>();
    }

    public static void Build()
    {
        Transform prefabs = Obj("Prefabs", null).transform;
        // The root is deactivated before anything is put under it. In Unity, components under an
        // inactive parent don't get Awake until the object becomes active, so a script such as
        // MyButton3D, whose Awake uses its button field, waits until a copy is made after the
        // fields below are set.
        prefabs.gameObject.SetActive(false);

        GameObject systems = Obj("Systems", null);
        CoreGameplay core = systems.AddComponent<CoreGameplay>();
        MainSystem main = systems.AddComponent<MainSystem>();
        BuildSystem buildSystem = systems.AddComponent<BuildSystem>();
        ItemSystem items = systems.AddComponent<ItemSystem>();
        InventorySystem inventory = systems.AddComponent<InventorySystem>();
        CraftSystem craft = systems.AddComponent<CraftSystem>();
        PlayerLifeFunctionsSystem life = systems.AddComponent<PlayerLifeFunctionsSystem>();
        PlayerSystem player = systems.AddComponent<PlayerSystem>();
        // CoreGameplay.Start initialises these systems in this order. ItemSystem comes after
        // BuildSystem, whose Init computes the raft's extent. The sound, network and UI components
        // added below are not in this list.
        core.systems = new ISystem[] { main, buildSystem, items, inventory, craft, life, player };
        SoundSystem sound = systems.AddComponent<SoundSystem>();
        // sound.source is this first AudioSource; a second one is added to the same object further
        // down.
        sound.source = systems.AddComponent<AudioSource>();
        NetworkManager net = systems.AddComponent<NetworkManager>();
        UIGamePlayMain ui = systems.AddComponent<UIGamePlayMain>();
        UIInventory uiInventory = systems.AddComponent<UIInventory>();
        UINewItemQueue newItems = Obj("NewItems", systems.transform).AddComponent<UINewItemQueue>();
        systems.AddComponent<KeyboardController>();
        systems.AddComponent<AudioSource>();

        ui.NotificationText = Label("Notification", systems.transform);
        ui.FracCircle = Obj("FracCircle", systems.transform).AddComponent<Image>();
        uiInventory.QuickInventoryText = Label("QuickInventory", systems.transform);
        life.StatsText = Label("Stats", systems.transform);
        uiInventory.MovingItemsWindow = Obj("MovingItemsWindow", systems.transform);
        uiInventory.MovingItemsText = Label("MovingItemsText", uiInventory.MovingItemsWindow.transform);
        // The label text doubles as the button object's name.
        UiButton("关闭", uiInventory.MovingItemsWindow.transform, uiInventory.CloseMovingItemsWindow);
        // The window is hidden only after its label and close button exist under it.
        uiInventory.MovingItemsWindow.SetActive(false);
        net.RoomsList = Obj("RoomsList", systems.transform).transform;
        net.LobbyStatus = Label("LobbyStatus", systems.transform);
        UiButton("房间列表", systems.transform, net.OnRoomsListClicked);
        // Adds one shop entry per PurchableItemType value, each with a buy button labelled with
        // that value.
        foreach (PurchableItemType t in Enum.GetValues(typeof(PurchableItemType)))
        {
            GameObject entry = Obj("Shop" + t, systems.transform);
            PurchableItem item = entry.AddComponent<PurchableItem>();
            item.PurchType = t;
            // item is declared inside the loop, so each lambda captures its own entry's
            // PurchableItem.
            UiButton("购买 " + t, entry.transform, () => main.BuyIap(item));
        }

        GameObject button3D = Obj("Button3D", prefabs);
        // MyButton3D goes on first and gets its button and text fields filled afterwards, which
        // relies on the Prefabs root being inactive.
        MyButton3D my = button3D.AddComponent<MyButton3D>();
        my.button = button3D.AddComponent<Button>();
        my.ButtonText = button3D.AddComponent<Text>();
        ui.Prefab_Button3D = button3D;

        GameObject popup = Obj("NewItem", prefabs);
        NewQueueItem queueItem = popup.AddComponent<NewQueueItem>();
        queueItem.Name = Label("Name", popup.transform);
        queueItem.Num = Label("Num", popup.transform);
        newItems.Prefab_NewItem = popup;
        // Four slots, all empty when built.
        newItems.Slots = new NewQueueItem[4];

        GameObject roomRow = Obj("RoomRow", prefabs);
        roomRow.AddComponent<ServerItem>().TxtName = Label("Name", roomRow.transform);
        net.Prefab_RoomRow = roomRow;

        ItemType[] debris = { ItemType.Plank, ItemType.Leaves, ItemType.Scrap, ItemType.Barrel, ItemType.FloatingWoodenBox };
        // One debris prefab per listed type, in the same order as the list, each tagged Items with
        // its Item type set.
        items.itemPrefabs = Array.ConvertAll(debris, t =>
        {
            GameObject go = Model("Debris" + t, prefabs, 0.6f, 0);
            go.tag = "Items";
            go.AddComponent<Item>().type = t;
            return go;
        });

        player.pfb_cooker = Prefab<Cooker>("Cooker", prefabs).gameObject;
        player.pfb_waterPurifier = Prefab<WaterPurifier>("WaterPurifier", prefabs).gameObject;
        player.pfb_seedBox = Prefab<SeedBox>("SeedBox", prefabs).gameObject;
        PalmBox palmBox = Prefab<PalmBox>("PalmBox", prefabs);
        // The palm stands 1.2 above the box's origin. Its box, reshaped to 0.4 × 1.6 × 0.4,
        // reaches from y 0.4 to 2.0.
        palmBox.palm = Model("Palm", palmBox.transform, 0.4f, 10, 0, 1.2f, 0);
        palmBox.palm.GetComponent<BoxCollider>().size = new Vector3(0.4f, 1.6f, 0.4f);
        player.pfb_palmBox = palmBox.gameObject;
        player.pfb_table = Prefab<TableScript>("Table", prefabs).gameObject;
        player.pfb_bench = Prefab<SimpleBenchScript>("Bench", prefabs).gameObject;
        player.pfb_chair = Prefab<ChairScript>("Chair", prefabs).gameObject;
        player.pfb_chest = Prefab<Chest>("Chest", prefabs).gameObject;
        player.pfb_bed = Prefab<BedScript>("Bed", prefabs).gameObject;
        GameObject torch = Prefab<StandingTorchScript>("StandingTorch", prefabs).gameObject;
        // The Light sits under FireEx, which sits under Fire, and Fire is 1.2 up the torch.
        Obj("Light", Obj("FireEx", Obj("Fire", torch.transform, 0, 1.2f).transform).transform).AddComponent<Light>();
        player.pfb_standingTorch = torch;

        // The player starts 0.3 up, on top of the floor tiles, whose boxes reach from y 0.1 to
        // 0.3. The camera is 1.2 above the player, at y 1.5.
        GameObject playerObj = Obj("Player", null, 0, 0.3f, 0);
        PlayerMovement movement = playerObj.AddComponent<PlayerMovement>();
        player.pm = movement;
        GameObject cam = Obj("MainCamera", playerObj.transform, 0, 1.2f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        movement.cameraTransform = cam.transform;
        Func<string, GameObject> view = n =>
        {
            // Each held-item view is a renderer 0.3 right, 0.3 down and 0.6 ahead of the camera,
            // so it moves with the view.
            GameObject go = Obj(n, cam.transform, 0.3f, -0.3f, 0.6f);
            go.AddComponent<MeshRenderer>();
            return go;
        };
        player.cam_hook = view("cam_hook");
        player.cam_hook.transform.localRotation = Quaternion.Euler(0, 90, 0);
        BoxCollider hookBox = player.cam_hook.AddComponent<BoxCollider>();
        hookBox.size = new Vector3(0.4f, 0.4f, 0.4f);
        hookBox.enabled = false;
        player.cam_hook.AddComponent<HookLogic>();
        player.cam_spear = view("cam_spear");
        player.cam_mug = view("cam_mug");
        Obj("mug_water", player.cam_mug.transform);
        player.cam_fishingRod = view("cam_fishingRod");
        Obj("RodTip", player.cam_fishingRod.transform, 0, 0.5f, 0.5f);
        player.cam_fish = view("cam_fish");
        player.cam_fish_cooked = view("cam_fish_cooked");
        player.cam_potato_cooked = view("cam_potato_cooked");
        player.cam_axe = view("cam_axe");
        player.cam_potato = view("cam_potato");
        player.cam_fish2 = view("cam_fish2");
        player.cam_fish2_cooked = view("cam_fish2_cooked");
        player.cam_hammer = view("cam_hammer");
        player.cam_seeds = view("cam_seeds");
        player.cam_crowbar = view("cam_crowbar");
        player.cam_torch = view("cam_torch");
        Obj("Flame", player.cam_torch.transform, 0, 0.2f, 0).AddComponent<Light>();

        GameObject floater = Model("FishingRodFloater", null, 0.1f, 0);
        // The floater has no parent and stands free in the world, with its box turned off.
        floater.GetComponent<BoxCollider>().enabled = false;
        floater.AddComponent<FishingRodFloater>();
        player.fishingRodFloater = floater;

        GameObject water = Model("WaterPlane", null, 1f, 4, 0, -0.05f, 0);
        // A plane on layer 4: a 400 × 0.1 × 400 box centred at y -0.05, so its top is at y 0.
        water.GetComponent<BoxCollider>().size = new Vector3(400f, 0.1f, 400f);

        // A 3 × 3 raft with tiles at x and z of -1.5, 0 and 1.5. Each tile is 1.5 wide, so
        // neighbours meet edge to edge and the raft covers -2.25 to 2.25 on both axes, while gridX
        // and gridZ run from -1 to 1.
        for (int gx = -1; gx <= 1; gx++)
        {
            for (int gz = -1; gz <= 1; gz++)
            {
                GameObject floor = Model("Floor", null, 1f, 11, gx * 1.5f, 0.2f, gz * 1.5f);
                floor.tag = "BuildableGround";
                floor.GetComponent<BoxCollider>().size = new Vector3(1.5f, 0.2f, 1.5f);
                Buildable b = floor.AddComponent<Buildable>();
                b.gridX = gx;
                b.gridZ = gz;
                // The corner at world (1.5, 0.2, -1.5) becomes the catcher; the other eight keep
                // whatever type Buildable gives them.
                if (gx == 1 && gz == -1)
                {
                    floor.name = "CatcherFloor";
                    b.type = BuildableType.Floor_Catcher;
                    floor.AddComponent<CatcherNet>();
                }
            }
        }

        // The shark starts 12 back on z from the raft's centre and 0.3 under the surface. Its body
        // box on layer 12 is 0.6 × 0.6 × 2, long along z.
        GameObject shark = Obj("Shark", null, 0, -0.3f, -12f);
        shark.AddComponent<SharkAI>();
        Model("SharkBody", shark.transform, 0.6f, 12).GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 2f);

        // The sun's cycle and Daytime get the same two colours and the same water object, so their
        // tints agree.
        Color night = new Color(0.02f, 0.05f, 0.15f), midday = new Color(0.2f, 0.5f, 0.7f);
        GameObject sun = Obj("Sun", null, 0, 50f, 0);
        DayNightCycle cycle = sun.AddComponent<DayNightCycle>();
        cycle.light = sun.AddComponent<Light>();
        cycle.WaterMat = water;
        cycle.NightWaterCol = night;
        cycle.MidDayWaterCol = midday;

        GameObject timeOfDay = Obj("TimeOfDay", null);
        core.timeofdaymanager = timeOfDay.AddComponent<TimeOfDayManager>();
        // The sun's day: it starts at midday and turns a whole day in 36 s, so the clock, the
        // sun's light and both tints of the sea show one hour.
        core.timeofdaymanager.timeline = 12f;
        core.timeofdaymanager.dayInSeconds = 36f;
        // The clock's label sits under the time-of-day object.
        timeOfDay.AddComponent<DisplayTime>().timeText = Label("Clock", timeOfDay.transform);
        Daytime daytime = timeOfDay.AddComponent<Daytime>();
        daytime.WaterMat = water;
        // Daytime reads the same manager as CoreGameplay, which is the one BedScript moves forward
        // when the player sleeps.
        daytime.timeofdaymanager = core.timeofdaymanager;
        daytime.NightWaterCol = night;
        daytime.MidDayWaterCol = midday;

        // The Facebook example menus are only added as components, with no fields set.
        GameObject menus = Obj("FacebookMenus", null);
        menus.AddComponent<AccessTokenMenu>();
        menus.AddComponent<AppLinks>();
        menus.AddComponent<Pay>();
    }
}
