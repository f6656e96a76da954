/*
 * Builds the game's scene when it loads: Register hands Build to SceneManager under Name, and
 * Build creates the water section, the boat and its Player, the camera, the managers, the UI, the
 * inventory, the achievements, the level and the props, filling their public fields. BuildSkins,
 * BuildUI and BuildSkinList build the skin table, one UI object per UIManager field and the skin
 * list. The wave, the skin models, the achievement objects, the skin slot and the UI coin are
 * passed to Host.Prefab. The achievements table pairs with LockedSkins by index, so the two arrays
 * keep the same length and order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FluffyUnderware.Curvy;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds, from the game's real classes, the objects that its scene holds, wired
/// as the editor would. Art is blank placeholders. The values are chosen so that a run plays out
/// within a few hundred frames.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Program registers the scene and then loads it by this name, so the two must match.
    /// </summary>
    public const string Name = "Game";

    /// <summary>How high the boat's origin rests over the water's top.</summary>
    public const float RestHeight = 0.5f;

    /// <summary>
    /// The i-th entry here is the skin unlocked by the i-th achievement below; BuildSkins puts the
    /// default BOAT in front, so this list's index i is skin index i + 1.
    /// </summary>
    public static readonly string[] LockedSkins = { "BOAT2", "FISHINGBOAT", "ICEBREAKER", "YACHT", "POLICE", "LUMBERSHIP", "SAILBOAT", "SHARK" };

    // Each locked skin's achievement: kind, description, objective.
    static readonly (Type kind, string description, int objective)[] achievements =
    {
        (typeof(GameFlipAchievement), "1 FLIP IN A GAME", 1),
        (typeof(AllTimeFlip), "3 FLIPS", 3),
        (typeof(CrashAchievement), "CRASH ONCE", 1),
        (typeof(GamePlayedAchievement), "PLAY 3 GAMES", 3),
        (typeof(GameScoreAchievement), "SCORE 50 IN A GAME", 50),
        (typeof(AllTimeScoreAchievement), "SCORE 200 IN ALL", 200),
        (typeof(ConsecutiveDayAchievement), "COME BACK A DAY LATER", 1),
        (typeof(PlayAllSkinsAchievement), "PLAY 2 SKINS", 2),
    };

    // Where each UIManager object sits; the rest sit on the Canvas.
    static readonly Dictionary<string, string> parents = new Dictionary<string, string>
    {
        ["ScoreText"] = "InGame", ["ScoreShadowText"] = "InGame", ["BestScoreText"] = "InGame",
        ["FlipText"] = "InGame", ["FlipShadowText"] = "InGame", ["FlipScoreText"] = "InGame", ["FlipScoreShadowText"] = "InGame",
        ["PerfectText"] = "InGame", ["PerfectPopText"] = "InGame", ["PerfectPopShadowText"] = "InGame",
        ["SpeedTutorial"] = "InGame", ["FlipTutorial"] = "InGame", ["CoinIcon"] = "InGame", ["CoinText"] = "CoinIcon",
        ["FlipCoinSpawn"] = "InGame", ["FlipCoinTarget"] = "InGame", ["SkinButton"] = "InGame",
        ["NewSkinNotif"] = "SkinButton", ["SkinButtonText"] = "SkinButton",
        ["IncrementalUI"] = "InGame", ["LevelsUI"] = "InGame", ["Menu"] = "IncrementalUI", ["Progress"] = "IncrementalUI",
        ["ScoreProgression"] = "Progress", ["ScoreProgressionShadow"] = "Progress", ["ScoreProgress"] = "Progress",
        ["FuelText"] = "Progress", ["OutOfFuelText"] = "Progress",
        ["FuelButton"] = "Menu", ["FlipButton"] = "Menu", ["SpeedButton"] = "Menu", ["IdleButton"] = "Menu",
        ["FuelDescriptionText"] = "FuelButton", ["FuelPrice"] = "FuelButton", ["FuelButtonImage"] = "FuelButton", ["FuelButtonShadowImage"] = "FuelButton",
        ["FlipDescriptionText"] = "FlipButton", ["FlipPrice"] = "FlipButton", ["FlipButtonImage"] = "FlipButton", ["FlipButtonShadowImage"] = "FlipButton",
        ["SpeedDescriptionText"] = "SpeedButton", ["SpeedPrice"] = "SpeedButton", ["SpeedButtonImage"] = "SpeedButton", ["SpeedButtonShadowImage"] = "SpeedButton",
        ["IdleDescriptionText"] = "IdleButton", ["IdlePrice"] = "IdleButton", ["IdleButtonImage"] = "IdleButton", ["IdleButtonShadowImage"] = "IdleButton",
        ["SettingsIcon"] = "Settings", ["SettingsIconBckg"] = "Settings", ["NoadsButton"] = "Settings", ["GDPRButton"] = "Settings",
        ["SettingsBckgs"] = "Settings", ["SettingsIcons"] = "Settings",
        ["ReplayButton"] = "GameOver", ["ReplayButtonFill"] = "ReplayButton",
        ["RewardPopUp"] = "RewardPanel", ["CollectButton"] = "RewardPopUp", ["CollectRVButton"] = "RewardPopUp", ["RewardText"] = "RewardPopUp",
        ["CollectRVButtonImage"] = "CollectRVButton", ["CollectRVButtonShadowImage"] = "CollectRVButton",
        ["SkinScrollList"] = "Skins", ["SelectSkinButton"] = "Skins", ["UnlockIcon"] = "UnlockPopUp",
        ["CanPerfectToggle"] = "DebugWindow", ["AlwaysPerfectToggle"] = "DebugWindow", ["UIEnabledToggle"] = "DebugWindow",
        ["RiverOnlyToggle"] = "DebugWindow", ["FogEnabledToggle"] = "DebugWindow", ["CameraFoVField"] = "DebugWindow",
        ["CameraRotationX"] = "DebugWindow", ["CameraRotationY"] = "DebugWindow", ["CameraRotationZ"] = "DebugWindow",
        ["LevelScoreProgressionContainer"] = "LevelsUI", ["LevelScoreProgression"] = "LevelScoreProgressionContainer",
        ["LevelScoreProgressionShadow"] = "LevelScoreProgressionContainer", ["LevelProgressBar"] = "LevelsUI",
        ["LevelProgressBarShadow"] = "LevelsUI", ["CurrentLevelText"] = "LevelsUI", ["NextLevelText"] = "LevelsUI",
        ["LevelCompleteText"] = "LevelsUI", ["LeftConfetti"] = "LevelsUI", ["RightConfetti"] = "LevelsUI",
    };

    /// <summary>
    /// Starting text for the UI objects of these UIManager fields, set in BuildUI right after each
    /// object is made.
    /// </summary>
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        ["SpeedTutorial"] = "HOLD ON THE WATER TO SPEED UP", ["FlipTutorial"] = "HOLD IN THE AIR TO FLIP",
        ["OutOfFuelText"] = "OUT OF FUEL", ["LevelCompleteText"] = "LEVEL COMPLETE", ["SkinButtonText"] = "SKINS",
    };

    /// <summary>
    /// Deactivated in BuildUI after parenting, so their children are hidden with them (ReplayButton
    /// under GameOver, for instance), and Program's screen dump skips them.
    /// </summary>
    static readonly string[] hidden =
    {
        "GameOver", "Skins", "RewardPanel", "LeftConfetti", "RightConfetti", "iphoneXbckg", "OutOfFuelText",
        "FlipText", "FlipShadowText", "FlipScoreText", "FlipScoreShadowText",
    };

    /// <summary>
    /// Values for UIManager's Color fields; any Color field not named here is set to white.
    /// </summary>
    static readonly Dictionary<string, string> colours = new Dictionary<string, string>
    {
        ["NormalProgColor"] = "#4CD964", ["NormalProgShadowColor"] = "#2E8B3E", ["LowProgColor"] = "#FF3B30", ["LowProgShadowColor"] = "#A32018",
        ["InactiveButtonColor"] = "#9E9E9E", ["InactiveButtonShadowColor"] = "#616161",
        ["CollectRvAvailableColor"] = "#FFCC00", ["CollectShadowRvAvailableColor"] = "#B38F00",
        ["CollectRvUnAvailableColor"] = "#9E9E9E", ["CollectShadowRvUnAvailableColor"] = "#616161",
        ["LevelNormalProgColor"] = "#5AC8FA", ["LevelNormalProgShadowColor"] = "#2E7DA3",
    };

    /// <summary>
    /// Must run before SceneManager.LoadScene(Name), which Program.Start does in that order.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(Name, Build);
    }

    /// <summary>
    /// Creates a named object with the given components; passing false to SetParent keeps its local
    /// position, rotation and scale as they are, and a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.SetParent(parent, false);
        return made;
    }

    static Material Art(string name)
    {
        // A blank material that carries only a name, enough to tell materials apart.
        return new Material { name = name };
    }

    static Color Hex(string code)
    {
        // The return value of the parse is ignored; the parsed colour is returned as it stands.
        ColorUtility.TryParseHtmlString(code, out var colour);
        return colour;
    }

    /// <summary>
    /// The order matters where one object feeds another: the wave exists before LevelManager takes
    /// it as WavePrefab, the skins before InventoryManager, and the GameManager and boat before
    /// BuildUI.
    /// </summary>
    static void Build()
    {
        // Water: sections of 100 along x, their top at y = 0.
        var wave = Make("Wave", null, typeof(BoxCollider));
        wave.tag = "Wave";
        // 100 wide along x and 10 tall; with the centre 5 down, the box spans y from -10 to 0, so
        // at the origin it covers x from -50 to 50.
        wave.GetComponent<BoxCollider>().size = new Vector3(100, 10, 40);
        // With the top at y = 0, Program.Step's rest height is 0 + RestHeight = 0.5.
        wave.GetComponent<BoxCollider>().center = new Vector3(0, -5, 0);
        Host.Prefab(wave);

        var skins = BuildSkins();

        // The boat, resting on the water and facing +x.
        var boat = Make("Player", null, typeof(Rigidbody), typeof(CustomGravity));
        boat.tag = "Player";
        // Starts exactly at the rest height that Program.Step computes over this wave's top.
        boat.transform.position = new Vector3(0, RestHeight, 0);
        boat.transform.eulerAngles = new Vector3(0, -90, 0);
        // While the body is kinematic, Program.Step neither holds it at the water's height nor
        // starts a landing.
        boat.GetComponent<Rigidbody>().isKinematic = true;
        boat.GetComponent<Rigidbody>().mass = 5;
        var player = boat.AddComponent<Player>();
        player.Acceleration = 125;
        player.FlipSpeed = 600;
        player.BackCollider = Make("BackCollider", boat.transform).transform;
        // With the -90 yaw, local +z points to world -x, so this point sits at x = -1, behind the
        // boat.
        player.BackCollider.localPosition = new Vector3(0, 0, 1);
        player.FrontCollider = Make("FrontCollider", boat.transform).transform;
        // Local -z points to world +x, so the front point sits at x = +1; Program sends each hull
        // point's world position as the contact point.
        player.FrontCollider.localPosition = new Vector3(0, 0, -1);
        player.DeathTrigger = Make("DeathTrigger", boat.transform).transform;
        // 0.4 above the boat's origin.
        player.DeathTrigger.localPosition = new Vector3(0, 0.4f, 0);
        player.Waves = Make("Waves", boat.transform, typeof(ParticleSystem));
        player.Trail = Make("Trail", boat.transform, typeof(ParticleSystem));
        player.Trail2 = Make("Trail2", boat.transform, typeof(ParticleSystem));
        player.WaterParticles = Make("WaterParticles", boat.transform, typeof(ParticleSystem));
        player.PerfectTrail = Make("PerfectTrail", boat.transform, typeof(ParticleSystem));
        player.PerfectTrail2 = Make("PerfectTrail2", boat.transform, typeof(ParticleSystem));
        player.PlayerLight = Make("PlayerLight", boat.transform, typeof(Light)).GetComponent<Light>();
        player.WaterSplash = Make("WaterSplash", null, typeof(ParticleSystem));
        // The splash sits at the root and starts inactive.
        player.WaterSplash.SetActive(false);
        player.NormalMaterial = Art("BoatNormal");
        player.PerfectMaterial = Art("BoatPerfect");
        player.NormalSky = Make("NormalSky");
        player.PerfectSky = Make("PerfectSky");
        // The boat starts under the normal sky.
        player.PerfectSky.SetActive(false);
        player.NormalFogColor = Hex("#BFE3F2");
        player.PerfectFogColor = Hex("#F2B8E0");
        player.SplashSource = Make("SplashSource", boat.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        player.EngineSource = Make("EngineSource", boat.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        var useSkin = boat.AddComponent<UseSkin>();
        useSkin.SkinPlace = Make("SkinPlace", boat.transform).transform;

        // The camera follows the boat along a spline that lifts it as the boat jumps.
        var spline = Make("CameraSpline").AddComponent<CurvySpline>();
        // Two control points: the origin and a point 20 up and 20 back.
        spline.ControlPoints = new List<Vector3> { Vector3.zero, new Vector3(0, 20, -20) };
        var cameraObject = Make("Main Camera", null, typeof(Camera));
        cameraObject.tag = "MainCamera";
        var follow = cameraObject.AddComponent<FollowCamera>();
        follow.Target = boat.transform;
        follow.Offset = new Vector3(-8, 6, -15);
        // Compared with Offset, 10 higher and 10 further back.
        follow.JumpOffset = new Vector3(-8, 16, -25);
        follow.Spline = spline;

        var managers = Make("Managers");
        var gameManager = managers.AddComponent<GameManager>();
        gameManager.GameCamera = cameraObject.GetComponent<Camera>();
        gameManager.Player = player;
        // With GameManager's level rule, fuel level 1 fills to 20, and level 5 to 20 × 1.4 = 28.
        gameManager.BaseFuel = 20;
        // Each perfect adds 10 fuel, clamped to the current maximum.
        gameManager.PerfectRefill = 10;

        BuildUI(managers.AddComponent<UIManager>(), boat);

        var inventoryObject = Make("InventoryManager");
        var inventory = inventoryObject.AddComponent<InventoryManager>();
        inventory.SkinParameter = skins;
        // The unlocker is on the inventory's own object.
        inventory.Unlocker = inventoryObject.AddComponent<SkinUnlocker>();

        var achievementManager = Make("AchievementManager").AddComponent<AchievementManager>();
        // One achievement object per table entry, each unlocking LockedSkins at the same index.
        achievementManager.references.achievementPrefabs = achievements.Select((a, i) =>
        {
            var prefab = Host.Prefab(Make(a.kind.Name, null, a.kind));
            // The object made from the entry holds the achievement kind as its only MonoBehaviour,
            // so this lookup finds it.
            var achievement = (Achievement)prefab.GetComponent<MonoBehaviour>();
            achievement.unlockableSkinId = LockedSkins[i];
            achievement.description = a.description;
            // Every achievement here reports progress.
            achievement.hasProgression = true;
            achievement.objective = a.objective;
            return achievement;
        }).ToList();

        var debug = managers.AddComponent<DebugManager>();
        debug.Scenery = new List<GameObject> { Make("Mountains"), Make("Trees") };

        managers.AddComponent<IncrementalManager>();

        var levels = Make("Water").AddComponent<LevelManager>();
        levels.WavePrefab = wave;
        levels.Player = boat.transform;
        // Levels are 150 long.
        levels.LevelLength = 150;

        managers.AddComponent<SocialPlatformManager>();
        managers.AddComponent<ComeBackChecker>();
        managers.AddComponent<SaveToPng>().SkinContainer = Make("IconStage").transform;

        // Built after the managers.
        BuildSkinList();

        // The rainbow: a trigger the boat passes through.
        var rainbow = Make("Rainbow", null, typeof(BoxCollider));
        rainbow.tag = "Rainbow";
        // The box is 2 wide along x, so it spans x 39 to 41, and y 0 to 20 around its centre at
        // 10.
        rainbow.transform.position = new Vector3(40, 10, 0);
        rainbow.GetComponent<BoxCollider>().size = new Vector3(2, 20, 40);
        // As a trigger, it gets OnTriggerEnter from Program.Step once each time the boat's
        // position enters the box; a boat at rest height 0.5 crossing x = 40 is inside.
        rainbow.GetComponent<BoxCollider>().isTrigger = true;
        rainbow.AddComponent<Rainbow>().RainBows = new List<GameObject> { Make("RainbowArc", rainbow.transform), Make("RainbowArc2", rainbow.transform) };

        var boost = Make("Boost", null, typeof(MeshRenderer)).AddComponent<Boost>();
        boost.MeshRenderer = boost.GetComponent<MeshRenderer>();
        boost.NormalMaterial = Art("BoostNormal");
        boost.PerfectMaterial = Art("BoostPerfect");
        // Starts with the normal material.
        boost.MeshRenderer.material = boost.NormalMaterial;

        Make("DebugBckg").AddComponent<DebugBckg>();

        var human = Make("Human", null, typeof(NavMeshAgent), typeof(Animation)).AddComponent<move>();
        // Four destinations, placed below.
        human.destinations = Enumerable.Range(0, 4).Select(i => Make("Destination" + i, null).transform).ToArray();
        for (int i = 0; i < 4; i++)
        {
            // At x = 0, 10, 20 and 30, all at y = 2 and z = 30.
            human.destinations[i].position = new Vector3(10 * i, 2, 30);
        }
        // Starts heading for the first destination.
        human.goal = human.destinations[0];

        var coin = Make("Coin", null, typeof(Rigidbody), typeof(BoxCollider), typeof(SpriteRenderer), typeof(Coin));
        // Placed at x = 0, 50 up and 50 along z.
        coin.transform.position = new Vector3(0, 50, 50);

        Make("EventSystem", null, typeof(EventSystem));
    }

    /// <summary>
    /// The default skin and one locked skin for each kind of achievement; each model is a prefab
    /// whose SkinModel's first renderer is a MeshRenderer.
    /// </summary>
    static SkinParameter BuildSkins()
    {
        // Nine skins in all: BOAT at index 0, then the eight locked skins.
        var skins = new SkinParameter();
        skins.skins = new[] { "BOAT" }.Concat(LockedSkins).Select((id, i) =>
        {
            var model = Make(id + "Model", null, typeof(MeshRenderer));
            model.GetComponent<MeshRenderer>().material = Art(id);
            model.AddComponent<SkinModel>().Renderers = new List<Renderer> { model.GetComponent<MeshRenderer>() };
            // The first two arguments are true only for index 0, the default BOAT; each skin gets
            // its model prefab and two named placeholder sprites.
            return new SkinParameter.Skin(i == 0, i == 0, id, Host.Prefab(model), new Sprite { name = id + "Icon" }, new Sprite { name = id + "Locked" });
        }).ToArray();
        return skins;
    }

    static void BuildSkinList()
    {
        // The slot is made once and passed to Host.Prefab below; the list takes it as SkinSlot.
        var slot = Make("SkinSlot").AddComponent<BoatSkinSlot>();
        slot.SkinContainer = Make("SkinContainer", slot.transform).transform;
        slot.ObjectiveText = Make("ObjectiveText", slot.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        slot.ObjectiveShadowText = Make("ObjectiveShadowText", slot.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        slot.ProgressBar = Make("ProgressBar", slot.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The fill and both progress texts sit under the progress bar, not directly under the
        // slot.
        slot.ProgressFill = Make("ProgressFill", slot.ProgressBar.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        slot.Progresstext = Make("Progresstext", slot.ProgressBar.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        slot.ProgressShadowText = Make("ProgressShadowText", slot.ProgressBar.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        slot.LockedMaterial = Art("Locked");
        Host.Prefab(slot.gameObject);

        // Hidden by its zero scale until the skins screen opens.
        var list = Make("BoatSkinList").AddComponent<BoatSkinList>();
        list.transform.localScale = Vector3.zero;
        // Slots go under this ScrollList child.
        list.ScrollList = Make("ScrollList", list.transform).transform;
        list.SkinSlot = slot;
    }

    /// <summary>One UI object under the Canvas for each of UIManager's public fields.</summary>
    static void BuildUI(UIManager ui, GameObject boat)
    {
        // Every UI object is made under this canvas first; the parents table then moves some of
        // them deeper.
        var canvas = Make("Canvas", null, typeof(RectTransform));
        var made = new Dictionary<string, GameObject>();
        // The kind of object made depends on the field's type: Color fields get a value,
        // List<Image> fields a container with images, and GameObject or Component fields one
        // object each; other types are left as they are.
        foreach (var field in typeof(UIManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = field.FieldType;
            // These three are set after the loop, so no UI object is made for them.
            if (field.Name == "Canvas" || field.Name == "Player" || field.Name == "UICoinPrefab")
            {
                continue;
            }
            if (type == typeof(Color))
            {
                field.SetValue(ui, colours.TryGetValue(field.Name, out var code) ? Hex(code) : Color.white);
            }
            else if (type == typeof(List<Image>))
            {
                made[field.Name] = Make(field.Name, canvas.transform, typeof(RectTransform));
                // Three images, named after the field with 0, 1 and 2, under a container that
                // carries the field's own name.
                field.SetValue(ui, Enumerable.Range(0, 3).Select(i => Make(field.Name + i, made[field.Name].transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>()).ToList());
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Every UI object gets a RectTransform; the field's own type is added unless it is
                // a GameObject or a Transform, so a Text field gives RectTransform + Text and a
                // RectTransform field gives only the RectTransform.
                var components = new List<Type> { typeof(RectTransform) };
                if (!typeof(Transform).IsAssignableFrom(type) && type != typeof(GameObject))
                {
                    components.Add(type);
                }
                if (type == typeof(Button))
                {
                    // A Button also gets an Image.
                    components.Add(typeof(Image));
                }
                var uiObject = Make(field.Name, canvas.transform, components.ToArray());
                made[field.Name] = uiObject;
                // A GameObject field gets the object itself, and any other field the component of
                // its own type.
                field.SetValue(ui, type == typeof(GameObject) ? uiObject : (object)uiObject.GetComponent(type));
                if (texts.TryGetValue(field.Name, out var text))
                {
                    uiObject.GetComponent<Text>().text = text;
                }
            }
        }
        // Reparenting runs only once every object exists, since a parent may come later in field
        // order; chains such as CoinText under CoinIcon under InGame come out right in any order
        // because moving an object moves its children too. Each key and each value must name an
        // object made above, or the lookup throws.
        foreach (var entry in parents)
        {
            made[entry.Key].transform.SetParent(made[entry.Value].transform, false);
        }
        foreach (var name in hidden)
        {
            // Deactivated after parenting, so the final hierarchy is what gets hidden.
            made[name].SetActive(false);
        }
        // The pop texts and the level-complete text start at zero scale.
        ui.PerfectPopText.transform.localScale = Vector3.zero;
        ui.PerfectPopShadowText.transform.localScale = Vector3.zero;
        ui.LevelCompleteText.transform.localScale = Vector3.zero;
        // The unlock pop-up starts 200 above its anchor.
        ui.UnlockPopUp.anchoredPosition = new Vector2(0, 200);
        ((RectTransform)ui.FlipCoinSpawn).sizeDelta = new Vector2(200, 100);
        ui.Canvas = canvas;
        ui.Player = boat;
        ui.bloomProfile = new PostProcessingProfile();
        // The coin prefab is made outside the canvas.
        ui.UICoinPrefab = Host.Prefab(Make("UICoin", null, typeof(RectTransform), typeof(Image)));

        // The select button gets its CustomButton, wired to its own Button and RectTransform, with
        // a green base colour and a grey disabled colour.
        var select = ui.SelectSkinButton.gameObject.AddComponent<CustomButton>();
        select.references.button = ui.SelectSkinButton;
        select.references.buttonTransform = (RectTransform)ui.SelectSkinButton.transform;
        select.references.BaseColor = Hex("#4CD964");
        select.references.DisabledColor = Hex("#9E9E9E");
    }
}
