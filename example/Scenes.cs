// The Unity player's and the scenes' part: the objects kept across scenes, the four scenes with
// the objects their components' serialized fields name, and buttons wired as the scenes wire them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zigzag;
using net.priririx.ads;
using net.priririx.iap;
using net.priririx.zigzag;
using net.priririx.zigzag.GUI;

/// <summary>
/// Builds each scene in code when Player loads it, through the factories that Boot registers, and
/// fills serialized fields by reflection. The public methods advance frames, press buttons, scroll,
/// drag and print the active hierarchy as indented text for Program.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Wait steps by this frame length, and Program runs one such frame after each press, so one
    /// second is about 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Cars and CarCosts match by index: Taxi, at index 1, costs 100.
    /// </summary>
    private static readonly string[] Cars = { "Hatchback", "Taxi", "Truck" };
    private static readonly int[] CarCosts = { 0, 100, 300 };
    /// <summary>
    /// Maps, MapCosts and MapColors match by index: Forest costs 150 and gives the game the colour
    /// at index 1.
    /// </summary>
    private static readonly string[] Maps = { "Desert", "Forest", "Winter" };
    private static readonly int[] MapCosts = { 0, 150, 400 };
    private static readonly Color[] MapColors = { new Color(0.9f, 0.8f, 0.5f), new Color(0.3f, 0.6f, 0.3f), new Color(0.9f, 0.9f, 1f) };

    // Serialized fields that a scene holds inside another field of the same component: labels in their buttons, a panel's contents
    private static readonly Dictionary<string, string> Holders = new Dictionary<string, string>
    {
        { "buyButtonText", "buyButton" }, { "notBuyButtonText", "notBuyButton" },
        { "firstNameLabel", "vkUserInfoPanel" }, { "secondNameLabel", "vkUserInfoPanel" }, { "avatarSprite", "vkUserInfoPanel" },
    };

    /// <summary>Builds the objects kept across scenes and loads StartMenu.</summary>
    public static void Boot(string vkServerUrl)
    {
        // Player runs a factory whenever its scene loads. StartMenu and Game share the canvas
        // built by Canvas, and the two shops differ only in the shop component and the name of its
        // select method.
        Player.RegisterScene("StartMenu", () => Canvas(false));
        Player.RegisterScene("Game", () => Canvas(true));
        Player.RegisterScene("Shop_PlayerTemplates", () => Shop<GUIShop>("ClickSelectCarButton"));
        Player.RegisterScene("Shop_GameTemplates", () => Shop<GUIGameShop>("ClickSelectButton"));

        GameObject resources = new GameObject("GameResourcesManager");
        // The object stays inactive while its components are added and the templates are assigned.
        // Its components therefore wake only when it is activated below, with PlayerTemplates and
        // GameTemplates already set.
        resources.SetActive(false);
        resources.AddComponent<AudioSource>();
        GameResourcesManager manager = resources.AddComponent<GameResourcesManager>();
        GameObject prefabs = Child(resources.transform, "Prefabs");
        // Prefabs is inactive, so the car models under it are kept out of the scene like prefabs,
        // and ActiveObjects, Press and Show skip them.
        prefabs.SetActive(false);
        // The index from Select pairs each car with its cost and with a model named after it under
        // Prefabs.
        manager.PlayerTemplates = Cars.Select((car, i) => new PlayerTemplate { name = car, cost = CarCosts[i], templatePlayer = Model(prefabs.transform, car) }).ToArray();
        manager.GameTemplates = Maps.Select((map, i) => new GameTemplate
        {
            name = map, cost = MapCosts[i], backgroundColor = MapColors[i],
            groundMaterial = new Material(map + "Ground"), roadMaterial = new Material(map + "Road"),
        }).ToArray();
        resources.SetActive(true);

        GameObject vk = new GameObject("VkController");
        // The object stays inactive until ServerUrl is set, so the component wakes with the
        // address already in place.
        vk.SetActive(false);
        vk.AddComponent<VkController>().ServerUrl = vkServerUrl;
        vk.SetActive(true);
        // FyberIntegration, InAppManager and GameServicesIntegration call DontDestroyOnLoad in
        // their Awake, so they outlive every scene load.
        new GameObject("FyberIntegration").AddComponent<FyberIntegration>();
        new GameObject("InAppManager").AddComponent<InAppManager>();
        new GameObject("GameServicesIntegration").AddComponent<GameServicesIntegration>();
        new GameObject("ErrorUI").AddComponent<ErrorUI>();
        SceneManager.LoadScene("StartMenu");
        Player.Frame(FrameTime);
    }

    // The canvas of StartMenu and Game: GUIController with its panels, all hidden until it shows one
    private static void Canvas(bool game)
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        // The popup is built first and put in shared, so every GUIPopupWindow field that Wire
        // fills below, whether in GUIController, its panels or the rate table, gets this one
        // instance rather than a new one.
        GUIPopupWindow popup = Add<GUIPopupWindow>(canvas.transform, "PopupWindow", null);
        Dictionary<Type, Component> shared = new Dictionary<Type, Component> { { typeof(GUIPopupWindow), popup } };
        GUIController gui = Add<GUIController>(canvas.transform, "GUI", shared);
        // Wire put each panel directly under GUI. The children are copied with ToArray before any
        // of them is changed.
        foreach (Transform panel in Children(gui.transform).ToArray()) panel.gameObject.SetActive(false);
        popup.gameObject.SetActive(false);
        popup.OneYesButton.gameObject.SetActive(false);
        // Find searches depth first from the canvas down and includes inactive objects, so these
        // names are the field names Wire gave to the objects it made.
        GameObject loading = Find(canvas, "guiLoadingPanel");
        TweenText loadingText = Add<TweenText>(loading.transform, "LoadingText", null);
        Set(loadingText, "section", "Global");
        Set(loadingText, "key", "Loading");
        GameObject activeGame = Find(canvas, "guiActiveGame");
        // The panel component goes onto the object Wire already made, and Wire then builds that
        // component's own fields as children of the same object.
        Wire(activeGame.AddComponent<GUIActiveGamePanel>(), shared);
        Find(canvas, "timeText").SetActive(false);
        // The rate table is a sibling of GUI, not a child, so the hiding above does not reach it
        // and it is hidden here instead.
        GUIRateTable rateTable = Add<GUIRateTable>(canvas.transform, "RateTable", shared);
        rateTable.gameObject.SetActive(false);

        GameObject menu = Find(canvas, "guiMenu");
        Button(menu, "PlayButton", gui.ClickStartGame);
        Button(menu, "CarShopButton", gui.ClickToShop);
        Button(menu, "MapShopButton", gui.ClickToGameShop);
        Button(menu, "VkButton", gui.ClickToVkPanel);
        // The two listeners run in the order given: the rate table is shown first, then
        // GUIController is told to switch to it.
        Button(menu, "RateTableButton", () => rateTable.gameObject.SetActive(true), gui.ClickToRateTable);
        Button(menu, "noAdsButton", gui.ClickBuyNoAds);
        Button(Find(canvas, "guiLogin"), "LoginButton", gui.ClickToLoginVk);
        Button(Find(canvas, "guiLogin"), "SkipButton", gui.ClickMainMenu);
        // Pressing GameOverButton during a game ends it through Crash.
        Button(activeGame, "GameOverButton", Crash(gui));
        GameObject gameOver = Find(canvas, "guiGameOver");
        GUIGameOverManager gameOverManager = gameOver.GetComponent<GUIGameOverManager>();
        Button(gameOver, "restartButton", gui.ClickRestart);
        Button(gameOver, "MainMenuButton", gui.ClickMainMenu);
        Button(gameOver, "shareButton", gui.ClickShareButton);
        Button(gameOver, "showRewardedButton", gameOverManager.ClickShowRewardedVideo);
        Button(gameOver, "inviteFriendsButton", gameOverManager.ClickInviteFriends);
        Button(Find(canvas, "continueRect"), "ContinueButton", gui.ClickContinueGame);
        // The rewarded-video and invite buttons of the game-over panel start hidden.
        Find(gameOver, "showRewardedButton").SetActive(false);
        Find(gameOver, "inviteFriendsButton").SetActive(false);
        Button(Find(canvas, "vkLoginPanel"), "LoginButton", gui.ClickToLoginVk);
        Button(Find(canvas, "vkUserInfoPanel"), "LogoutButton", gui.ClickToLogoutVk);
        Button(Find(canvas, "vkInviteFriendsPanel"), "FriendsButton", gui.ClickToVkFriends);
        Button(Find(canvas, "guiVkPanel"), "soundButton", gui.ClickChangeSound);
        Button(Find(canvas, "guiVkPanel"), "BackButton", gui.ClickMainMenu);
        GUIFriends friends = Find(canvas, "guiFriends").GetComponent<GUIFriends>();
        Button(friends.gameObject, "NotGameFriendsButton", friends.ClickOnNotGameFriendsButton);
        Button(friends.gameObject, "InGameFriendsButton", friends.ClickOnInGameFriendsButton);
        Button(friends.gameObject, "BackButton", gui.ClickToVkPanel);
        Find(friends.gameObject, "InGameFriendsPanel").SetActive(false);
        Button(Find(canvas, "guiInviteFriendsForRewarded"), "BackButton", gui.ClickToGameOver);
        // Back hides the rate table before it returns to the main menu.
        Button(rateTable.gameObject, "BackButton", () => rateTable.gameObject.SetActive(false), gui.ClickMainMenu);

        // In Game, the controller is added only after the canvas is active.
        // ZIRGameController.Start then sets Score, either from the continue state or to 0.
        if (game)
        {
            canvas.SetActive(true);
            new GameObject("GameController").AddComponent<ZIRGameController>();
            return;
        }
        // In StartMenu, the intro stays inactive while Set fills its two arrays with one model per
        // car and one per map, named Intro plus the name, such as IntroTaxi and IntroForest. It is
        // activated after the canvas.
        GameObject intro = new GameObject("Intro");
        intro.SetActive(false);
        GUIIntro guiIntro = intro.AddComponent<GUIIntro>();
        Set(guiIntro, "introListCars", Cars.Select(car => Model(intro.transform, "Intro" + car)).ToArray());
        Set(guiIntro, "templates", Maps.Select(map => Model(intro.transform, "Intro" + map)).ToArray());
        canvas.SetActive(true);
        intro.SetActive(true);
    }

    // The crash that ends a game: the gameplay, which these scripts do not hold, counts it and keeps the best score
    private static Action Crash(GUIController gui) => () =>
    {
        GameResourcesManager.Instance.BestScore = GameResourcesManager.Instance.Score;
        // Both counters grow by one on each crash, and the game-over screen is opened only after
        // they and the best score have been updated.
        GameResourcesManager.Instance.CountGameOver++;
        GameResourcesManager.Instance.CountForShowInterstitial++;
        gui.ClickToGameOver();
    };

    // A shop scene: the car on a road, the ground, the camera that follows it, and the shop's UI
    private static void Shop<T>(string selectMethod) where T : MonoBehaviour
    {
        // The world and the canvas stay inactive until every field is set; the world is then
        // activated before the shop.
        GameObject world = new GameObject("World");
        world.SetActive(false);
        GameObject ground = Child(world.transform, "Ground");
        ground.AddComponent<Renderer>().sharedMaterial = new Material("Ground");
        // Ten road sections sit 2 units apart, at z = 0, 2 and so on up to 18. The last one, at z
        // = 18, becomes nextRoadSection.
        Transform[] roads = Enumerable.Range(0, 10).Select(i =>
        {
            GameObject road = Child(world.transform, "Road");
            road.transform.position = new Vector3(0, 0, 2 * i);
            Child(road.transform, "Surface").AddComponent<Renderer>().sharedMaterial = new Material("Road");
            return road.transform;
        }).ToArray();
        FollowCamera camera = Child(world.transform, "Camera").AddComponent<FollowCamera>();
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        T shop = canvas.AddComponent<T>();
        // Set throws when the shop type has no field of that name, because GetField then returns
        // null.
        Set(shop, "followCamera", camera);
        Set(shop, "roadObjects", roads);
        Set(shop, "groundObject", ground.transform);
        Set(shop, "nextRoadSection", roads[roads.Length - 1]);
        // Wire runs after Set and skips any field that already holds a value, so the world objects
        // set above are kept and only the remaining fields are built.
        Wire(shop, null);
        // Method binds by name to a parameterless instance method that returns void, and throws
        // when the shop has no such method. The select method's name comes from Boot.
        Button(canvas, "leftButton", Method(shop, "SwapLeft"));
        Button(canvas, "rightButton", Method(shop, "SwapRight"));
        Button(canvas, "buyButton", Method(shop, "ClickBuyButton"));
        Button(canvas, "selectButton", Method(shop, selectMethod));
        Button(canvas, "BackButton", Method(shop, "ClickToMainMenu"));
        // notBuyButton is one of the objects Wire built. With interactable off, Press returns
        // false for it and Show marks it as disabled.
        Find(canvas, "notBuyButton").GetComponent<Button>().interactable = false;
        world.SetActive(true);
        canvas.SetActive(true);
    }

    /*
     * Building and wiring
     */
    private static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false to SetParent keeps the new object's local transform as it is.
        go.transform.SetParent(parent, false);
        return go;
    }

    // A model of the scene: an object that renders
    private static GameObject Model(Transform parent, string name)
    {
        GameObject go = Child(parent, name);
        // The Renderer has no material, so Line prints only the object's name.
        go.AddComponent<Renderer>();
        return go;
    }

    private static T Add<T>(Transform parent, string name, Dictionary<Type, Component> shared) where T : Component =>
        (T)Add(typeof(T), parent, name, shared);

    /// <summary>
    /// Builds an object named after the field. A Button first gets an Image, and afterwards a Label
    /// child with a Text, which Line joins into the button's line. A Transform type uses the
    /// object's own transform instead of adding a component. The result is then wired, so building
    /// continues recursively through nested fields.
    /// </summary>
    private static Component Add(Type type, Transform parent, string name, Dictionary<Type, Component> shared)
    {
        GameObject go = Child(parent, name);
        if (type == typeof(Button)) go.AddComponent<Image>();
        Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        if (type == typeof(Button)) Child(go.transform, "Label").AddComponent<Text>();
        Wire(c, shared);
        return c;
    }

    // Fills the serialized fields of the game's components with new objects named after them;
    // a template is kept under a hidden holder, as a prefab is kept out of the scene.
    private static void Wire(Component c, Dictionary<Type, Component> shared)
    {
        // Only components in the game's net.priririx namespaces are filled; Unity types such as
        // Button, Text or Image are left as they come. These components must derive from
        // MonoBehaviour, or the walk below reaches a null base type and throws.
        if (!(c.GetType().Namespace ?? "").StartsWith("net.priririx")) return;
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // The walk from the concrete type up to MonoBehaviour, together with DeclaredOnly,
            // visits each class's own fields once, including private fields of base classes.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field counts as serialized the way Unity counts it: it is public, or it is
                // marked SerializeField.
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                // A field that already holds a value is skipped, so values set before Wire, by Set
                // or by an earlier Wire, are kept. Fields that are neither a GameObject nor a
                // Component are skipped too.
                if (!serialized || f.GetValue(c) != null || !(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
                // Shared is matched on the exact field type: a field of type GUIPopupWindow gets
                // the canvas's single popup.
                if (shared != null && shared.TryGetValue(f.FieldType, out Component known))
                {
                    f.SetValue(c, known);
                    continue;
                }
                // A field listed in Holders goes under the object held by its holder field, so
                // buyButtonText is made inside the buyButton object. This works only when the
                // holder field already holds a GameObject, meaning it is declared earlier in the
                // same class or was set before Wire. Otherwise the field goes under the
                // component's own object.
                Transform parent = Holders.TryGetValue(f.Name, out string holder) && t.GetField(holder, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(c) is GameObject held ? held.transform : c.transform;
                // A new Templates child is made for each template field, so two template fields
                // get two separate hidden holders.
                if (f.Name.StartsWith("template"))
                {
                    parent = Child(c.transform, "Templates").transform;
                    parent.gameObject.SetActive(false);
                }
                if (f.FieldType != typeof(GameObject))
                {
                    // A component field gets a new object of its own, built and wired through Add.
                    f.SetValue(c, Add(f.FieldType, parent, f.Name, shared));
                    continue;
                }
                // A GameObject field whose name ends in Button becomes a Button. Any other becomes
                // a plain object with an empty Content child; for example, the field guiMenu
                // becomes an object guiMenu that holds Content.
                GameObject go = f.Name.EndsWith("Button") ? Add<Button>(parent, f.Name, shared).gameObject : Child(parent, f.Name);
                if (!f.Name.EndsWith("Button")) Child(go.transform, "Content");
                f.SetValue(c, go);
            }
        }
    }

    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    private static Action Method(object target, string name) =>
        (Action)Delegate.CreateDelegate(typeof(Action), target, name);

    /// <summary>
    /// Searches the whole subtree depth first, inactive objects included. It returns null when no
    /// name matches, which Button relies on to decide to make one.
    /// </summary>
    private static GameObject Find(GameObject root, string name) =>
        All(root).FirstOrDefault(go => go.name == name);

    /// <summary>
    /// Lists the root first, then each child's subtree in child order.
    /// </summary>
    private static IEnumerable<GameObject> All(GameObject root) =>
        new[] { root }.Concat(Children(root.transform).SelectMany(child => All(child.gameObject)));

    /// <summary>
    /// The child count is read when this is called; the children themselves are fetched by index as
    /// the sequence is enumerated.
    /// </summary>
    private static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    // A button of the scene with its persistent listeners: found by name under parent, or made there
    private static void Button(GameObject parent, string name, params Action[] calls)
    {
        // A button made here is built without shared components. Listeners are added in the order
        // given, and each press runs all of them.
        GameObject go = Find(parent, name) ?? Add<Button>(parent.transform, name, null).gameObject;
        foreach (Action call in calls) go.GetComponent<Button>().onClick.AddListener(() => call());
    }

    /*
     * What the host does: frames, and the player's taps, drags and scrolls
     */
    public static void Wait(float seconds)
    {
        // Runs one frame per FrameTime step, about 60 frames for one second, and sleeps 8 ms of
        // real time after each frame. A zero or negative time runs no frames.
        for (float t = 0; t < seconds; t += FrameTime)
        {
            Player.Frame(FrameTime);
            Thread.Sleep(8);
        }
    }

    /// <summary>Presses the n-th active button of that name; false when there is none or it is disabled.</summary>
    public static bool Press(string name, int n = 1)
    {
        // n counts from 1 among the active objects of that name that have a Button, in the order
        // ActiveObjects gives; an n of 2 skips the first match.
        Button button = ActiveObjects().Where(go => go.name == name).Select(go => go.GetComponent<Button>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
        // A disabled button is not clicked, so its listeners do not run.
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// Returns the first active object, in ActiveObjects order, that has a T, or default when none
    /// does.
    /// </summary>
    public static T Active<T>() => ActiveObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Inactive roots are left out. Each object under an active root is then checked again, since
    /// it may be inactive itself or sit below an inactive parent.
    /// </summary>
    public static IEnumerable<GameObject> ActiveObjects() =>
        Player.Roots.Where(go => go.activeInHierarchy).SelectMany(All).Where(go => go.activeInHierarchy);

    /// <summary>Scrolls a friends list to its bottom: invite, ingame, or reward (the list of the invite for a reward).</summary>
    public static void Scroll(string list)
    {
        // The zero vector is a ScrollRect's bottom-left normalized position, so each handler is
        // told its list has reached the bottom. Any word other than reward or ingame means the
        // invite list. With no active panel of the needed type, the call fails on null.
        if (list == "reward") Active<GUIInviteFriendsForRewarded>().OnNotGameGridValueChanges(new Vector2(0, 0));
        else if (list == "ingame") Active<GUIFriends>().OnAlreadyGameGridValueChanges(new Vector2(0, 0));
        else Active<GUIFriends>().OnNotGameGridValueChanges(new Vector2(0, 0));
    }

    /// <summary>Drags across a shop's car by dx pixels.</summary>
    public static void Drag(float dx)
    {
        // The car shop is used when it is active, otherwise the map shop. The two drag events
        // differ in x by exactly dx, so "drag 50" sends x = 100 and then x = 150, and PointerUp
        // ends the drag.
        MonoBehaviour shop = (MonoBehaviour)Active<GUIShop>() ?? Active<GUIGameShop>();
        MethodInfo drag = shop.GetType().GetMethod("CharacterDrag");
        drag.Invoke(shop, new object[] { new PointerEventData { position = new Vector2(100, 0) } });
        drag.Invoke(shop, new object[] { new PointerEventData { position = new Vector2(100 + dx, 0) } });
        shop.GetType().GetMethod("PointerUp").Invoke(shop, new object[] { new PointerEventData() });
    }

    /// <summary>The screen: the active objects of the scene with their texts, buttons, models, pictures and music.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("Scene " + SceneManager.GetActiveScene().name + Environment.NewLine);
        // Inactive roots and roots whose names start with a bracket are left off the screen.
        foreach (GameObject root in Player.Roots.Where(go => go.activeInHierarchy && !go.name.StartsWith("[")))
            screen.Append(Print(root, 0));
        return screen.ToString();
    }

    // An object's lines: its own, then its active children's; like objects in a row, such as the roads, are shown once
    private static string Print(GameObject go, int depth)
    {
        StringBuilder inside = new StringBuilder();
        string previous = null;
        // A button's children are not printed separately, because Line folds their texts into the
        // button's own line.
        foreach (Transform child in go.GetComponent<Button>() != null ? new Transform[0] : Children(go.transform))
        {
            // A child is dropped only when it prints exactly the same text as the child just
            // before it. An inactive child prints nothing but still becomes previous, so two equal
            // children with a hidden one between them both print.
            string shown = child.gameObject.activeSelf ? Print(child.gameObject, depth + 1) : "";
            if (shown != previous) inside.Append(shown);
            previous = shown;
        }
        // An object with no line of its own is shown by name only when something under it printed;
        // otherwise it disappears along with its subtree. Each level of depth indents two spaces.
        string line = Line(go) ?? (inside.Length > 0 ? go.name : null);
        return line == null ? "" : new string(' ', 2 * depth) + line + Environment.NewLine + inside;
    }

    // What an object shows itself: a button with the texts inside it, a text, a model's material, a camera's background, a picture, the music
    private static string Line(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Text text = go.GetComponent<Text>();
        Renderer model = go.GetComponent<Renderer>();
        Camera camera = go.GetComponent<Camera>();
        Sprite picture = go.GetComponent<Image>()?.sprite;
        AudioSource music = go.GetComponent<AudioSource>();
        // The first kind that matches wins, in the order button, text, model, camera, picture,
        // music. A button's line joins the non-empty texts of the Text components on it and below
        // it, so a buyButton whose label reads Buy shows as [buyButton] Buy.
        return button != null ? "[" + go.name + "] " + string.Join(" ", go.GetComponentsInChildren<Text>().Select(label => label.text).Where(label => label != "")) + (button.interactable ? "" : " (disabled)")
            : text != null ? go.name + ": " + text.text
            : model != null ? go.name + (model.sharedMaterial != null ? ": material " + model.sharedMaterial.name : "")
            : camera != null ? go.name + ": background " + camera.backgroundColor
            : picture != null ? go.name + ": picture " + picture.texture.width + "x" + picture.texture.height
            : music != null ? go.name + ": music " + (music.isPlaying ? "playing" : "stopped") + (music.mute ? ", muted" : "")
            : null;
    }
}
