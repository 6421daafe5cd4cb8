/*
 * Builds the two scenes the example plays and registers them with Host by name, so each load of
 * "Mainmenu" or "tutorial" runs its builder again and yields fresh objects. Register must run
 * before any load, because the player's wall mask is looked up by the layer name it sets. The
 * builders are made of small helpers: Object places a named object under an optional parent, and
 * Box, Ground, Prefab and Timed add a collider, a ground tag and layer, asset status or a timed
 * Destroy component. Set writes private fields by reflection. Player, Dummy, DamageNumber and Lamp
 * each return the component that other parts of the scene are wired to.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The two scenes the example plays, built as the game's scripts look them up: what Unity's scene
/// files and Inspector would hold.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Ground objects go on this layer, and the player's w_Layer is the mask of its name, so that
    /// mask is 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int MapLayer = 8;

    public static void Register()
    {
        // Until this runs, layer 8 has no name, so GetMask("Map") in Player would give 0 and the
        // player's mask would match no layer.
        Host.NameLayer(MapLayer, "Map");
        Host.AddScene("Mainmenu", Mainmenu);
        Host.AddScene("tutorial", Tutorial);
    }

    /// <summary>
    /// The object is parented before x and y are set as its local position, so they are offsets
    /// from the parent, or world coordinates when the parent is null.
    /// </summary>
    public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>A child object holding one component, such as a bar, a text or a sound.</summary>
    public static T Child<T>(Transform parent, string name) where T : Component, new() =>
        Object(name, parent).AddComponent<T>();

    /// <summary>
    /// The box is centred on the object. With trigger set, it takes no part in pushing bodies apart
    /// and only reports overlaps.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Solid ground whose top is at y.</summary>
    public static GameObject Ground(float x, float y, float width)
    {
        // The centre is half a unit below y and the box is one unit high, so the top lies at y.
        // Ground(0, 0, 40) spans x from -20 to 20 and y from -1 to 0.
        var ground = Object("ground", null, x, y - 0.5f);
        ground.tag = "Map";
        ground.layer = MapLayer;
        Box(ground, width, 1);
        return ground;
    }

    /// <summary>An object kept out of every scene, to be instantiated.</summary>
    public static GameObject Prefab(string name)
    {
        // MakeAsset is called before the object is returned, so no later step can treat it as part
        // of the scene.
        var go = Object(name);
        Host.MakeAsset(go);
        return go;
    }

    /// <summary>Sets a private serialized field, as the Inspector does.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    public static GameObject Timed(GameObject go, float seconds)
    {
        // Sets one_t on an added Destroy component to the given seconds and returns the same
        // object, so the call can wrap Prefab.
        go.AddComponent<Destroy>().one_t = seconds;
        return go;
    }

    public static void Mainmenu()
    {
        Ground(0, 0, 40);
        // The box is 0.8 high and centred at 0.4, so its bottom sits on the ground's top at y 0.
        var player = Object("player", null, 0, 0.4f);
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.6f, 0.8f);
        player.AddComponent<SpriteRenderer>();
        var menu = player.AddComponent<MainMenuPlayer>();
        menu.moveSpeed = 5;
        menu.jumpPower = 7;
        // The trigger spans x 3.5 to 4.5. A player 0.6 wide first overlaps it when its centre
        // passes x 3.2 while walking right.
        var gate = Object("start", null, 4, 1);
        gate.tag = "GameStart";
        Box(gate, 1, 2, true);
        var logo = Object("logo", null, 0, 3).AddComponent<LogoAnim>();
        logo.Speed = 2;
        logo.Length = 0.3f;
    }

    public static void Tutorial()
    {
        // Player, arrows, skill manager, camera and canvas all go under this root, and the player
        // and both menus keep a reference to it.
        var root = Object("Dontdestroy");
        var keep = root.AddComponent<DontDestroyObj>();
        Player_Origin p = Player(root);

        var arrows = Object("lookAt", root.transform).AddComponent<lookAtImg>();
        arrows.lookatImg = new[] { Object("arrow1", arrows.transform), Object("arrow2", arrows.transform), Object("arrow3", arrows.transform) };
        // Both components hold the same array instance, not two copies.
        keep.lookAtImg = arrows.lookatImg;

        var skills = Object("SkillManager", root.transform).AddComponent<SkillManager>();
        skills.UseSkill = new bool[5];
        // These fields are private, so they are written through Set instead of being assigned.
        Set(skills, "firstSkill", -1);
        Set(skills, "secondSkill", -1);
        skills.skillCool = 3;
        // UseSkill, skillUI and SkillUI each have five entries, and their lengths are kept equal.
        skills.skillUI = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        skills.firstSkillrenderer = Child<SpriteRenderer>(skills.transform, "first");
        skills.firstSkillob = skills.firstSkillrenderer.gameObject;
        skills.secondSkillrenderer = Child<SpriteRenderer>(skills.transform, "second");
        skills.secondSkillob = skills.secondSkillrenderer.gameObject;
        skills.plusUI = Object("plus", skills.transform);
        skills.SkillUI = new GameObject[5];
        for (int i = 0; i < 5; i++) skills.SkillUI[i] = Object("skill" + i, skills.transform);
        // The skill manager and the player are built separately and linked only through this
        // field.
        skills.player = p;

        // The ground is centred at x 20 and is 60 wide, so it covers x from -10 to 50. The dummy
        // at 4, the lamp at 10 and the portal at 14 all stand on it.
        Ground(20, 0, 60);
        Dummy(4);
        Lamp(10);
        var manager = Object("MapClearmanager").AddComponent<Mapmanager>();
        manager.counttxt = Child<Text>(manager.transform, "count");
        var portal = Object("portal", null, 14, 1).AddComponent<portal>();
        portal.nextScene = "1-1";
        Box(portal.gameObject, 1, 2, true);
    }

    /// <summary>The player with every Inspector reference set, its camera and its screens.</summary>
    public static Player_Origin Player(GameObject root)
    {
        var player = Object("player_origin", root.transform, 0, 0.3f);
        player.tag = "Player";
        // Layer 6 is not in w_Layer (256), so wall raycasts made with that mask skip the player's
        // own box. They also skip the dummy and the lamp, which stay on layer 0.
        player.layer = 6;
        player.AddComponent<Rigidbody2D>();
        // The box is 0.6 high and centred at local y 0.3, so it rests on the ground with its
        // bottom at y 0.
        Box(player, 0.6f, 0.6f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var p = player.AddComponent<Player_Origin>();
        p.MaxHp = p.curHp = 100;
        p.maxSta = p.curSta = 100;
        p.chipSpeed = 2;
        p.moveSpeed = 5;
        p.jumpPower = 7;
        p.downPower = 15;
        p.DashPower = 20;
        p.wallchkDistance = 0.45f;
        p.w_Layer = LayerMask.GetMask("Map");
        p.slipSpeed = 0.9f;
        p.wallJumpPower = 5;
        p.isRight = 1;
        p.Dontdestroy = root;
        p.wallChk = Object("wallChk", player.transform).transform;
        p.respawnPos = Object("respawn", root.transform, 0, 1).transform;
        p.Effect_Z = Child<ParticleSystem>(player.transform, "Effect_Z");
        p.WalkSnd = Child<AudioSource>(player.transform, "WalkSnd");
        p.JumpSnd = Child<AudioSource>(player.transform, "JumpSnd");
        p.DashSnd = Child<AudioSource>(player.transform, "DashSnd");
        p.AttackSnd = Child<AudioSource>(player.transform, "AttackSnd");
        p.HealSnd = Child<AudioSource>(player.transform, "HealSnd");
        p.HitSnd = Child<AudioSource>(player.transform, "HitSnd");

        var hand = Object("hand_1", player.transform, 0.4f, 0);
        p.hand_1 = hand.AddComponent<SpriteRenderer>();
        // The hand starts inactive, and only active objects are gathered for physics, so its
        // trigger box reports nothing until it is activated.
        Box(hand, 0.6f, 0.6f, true);
        var swing = hand.AddComponent<hand_1>();
        swing.damage = 10;
        swing.player = p;
        hand.SetActive(false);
        p.Hand_1 = hand;

        var down = Timed(Prefab("SkillEffect_Down"), 0.5f);
        down.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(down, 2, 0.5f, true);
        down.AddComponent<Skill_Down>().damage = 20;
        p.SkillEffect_Down = down;
        // A single Explosion prefab is shared by all seven skill prefabs.
        var explosion = Timed(Prefab("Explosion"), 0.5f);
        p.Skill_ = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            var prefab = Prefab("Skill_" + i);
            prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
            // Types 1-3 open their box after a second, and 5-6 on their animation's event.
            Box(prefab, 0.5f, 0.5f, true).enabled = i == 3 || i == 4;
            var skill = prefab.AddComponent<Skill>();
            // Indices 0 to 6 map to type values 0, 1, 2, 3, 3, 4, 5. Index 3 and index 4 therefore
            // share type 3, and they are the two whose box starts enabled.
            skill.type = (Skill.Type)(i < 4 ? i : i - 1);
            skill.Damage = 20;
            skill.Explosion = explosion;
            p.Skill_[i] = prefab;
        }

        // The camera is placed under the root and not under the player, so it does not inherit the
        // player's movement. It moves only through FollowCamera, which targets the player's
        // transform.
        var cam = Object("Main Camera", root.transform, 0, 1);
        cam.AddComponent<Camera>();
        var follow = cam.AddComponent<FollowCamera>();
        follow.target = player.transform;
        follow.offset = new Vector3(0, 1, 0);
        follow.speed = 3;
        p.MainCam = cam;

        var canvas = Object("Canvas", root.transform);
        p.Hpbar = Child<Image>(canvas.transform, "Hpbar");
        p.Hpbar_ = Child<Image>(canvas.transform, "Hpbar_");
        p.StaBar = Child<Image>(canvas.transform, "StaBar");
        p.Hptxt = Child<Text>(canvas.transform, "Hptxt");
        var option = Object("Option", canvas.transform).AddComponent<Option>();
        option.player = p;
        option.resolutionsDropdown = Child<Dropdown>(option.transform, "Resolution");
        option.fullscreenBtn = Child<Toggle>(option.transform, "FullScreen");
        // isOn is set before the listeners are added, so FullScreenChange is not called while the
        // scene is built.
        option.fullscreenBtn.isOn = true;
        // The listeners are added in code here, standing in for what the Inspector would wire.
        option.resolutionsDropdown.onValueChanged.AddListener(option.DropboxOptionChange);
        option.fullscreenBtn.onValueChanged.AddListener(option.FullScreenChange);
        var pause = Object("Pause", canvas.transform).AddComponent<PauseManager>();
        pause.dontDestroy = root;
        pause.player = p;
        pause.Option = option.gameObject;
        p.PauseCanvas = pause.gameObject;
        var die = Object("Die", canvas.transform).AddComponent<DieCanvas>();
        die.dontDestroy = root;
        die.Option = option.gameObject;
        p.DieCanvas = die.gameObject;
        return p;
    }

    /// <summary>The training dummy, with its bars, timer and damage-number prefab.</summary>
    public static Training Dummy(float x)
    {
        var dummy = Object("training", null, x, 1);
        dummy.tag = "training";
        // This is a trigger box, so the dummy never blocks the player and only reports overlaps.
        Box(dummy, 1, 2, true);
        var t = dummy.AddComponent<Training>();
        t.maxHp = t.curHp = 100;
        t.chipSpeed = 1;
        t.Hpbar = Child<Image>(dummy.transform, "Hpbar");
        t.Hpbar_ = Child<Image>(dummy.transform, "Hpbar_");
        t.Hit_PS = Child<ParticleSystem>(dummy.transform, "Hit_PS");
        t.audio = dummy.AddComponent<AudioSource>();
        t.timer = Child<Text>(dummy.transform, "timer");
        t.timer.gameObject.SetActive(false);
        t.sprites = new[] { new Sprite(), new Sprite() };
        // The renderer starts on the first of the two dummy sprites.
        dummy.AddComponent<SpriteRenderer>().sprite = t.sprites[0];
        t.maxCool = t.curCool = 5;
        // Each call to Dummy builds its own damage-number prefab.
        t.hudDamagetxt = DamageNumber();
        return t;
    }

    public static GameObject DamageNumber()
    {
        var prefab = Prefab("DamageTxt");
        prefab.AddComponent<TextMeshPro>();
        var txt = prefab.AddComponent<DamageTxt>();
        txt.moveSpeed = 1;
        txt.alphaSpeed = 2;
        txt.destroyTime = 1;
        return prefab;
    }

    public static streetLight Lamp(float x)
    {
        var lamp = Object("streetLight", null, x, 1);
        lamp.tag = "streetLight";
        lamp.AddComponent<SpriteRenderer>();
        lamp.AddComponent<AudioSource>();
        Box(lamp, 1, 2, true);
        var light = lamp.AddComponent<streetLight>();
        light.Light = Object("Light", lamp.transform);
        // The light and the UI both start inactive, so neither is found by name or tag lookups
        // until something activates it.
        light.Light.SetActive(false);
        light.LightOn = new Sprite();
        light.UI = Object("UI", lamp.transform);
        light.UI.SetActive(false);
        return light;
    }
}
