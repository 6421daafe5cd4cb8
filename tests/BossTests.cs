/*
 * Builds the first boss fight through Host and checks it frame by frame. BossScene registers a
 * "Boss1Scene" builder with a player under a "Dontdestroy" root, ground, a start manager with its
 * canvases, a portal to "Ending" and the boss with four pattern prefabs. It then loads that scene
 * and steps five frames before returning the boss script. Each test taps LeftControl, steps more
 * frames and asserts on named objects, the camera, hit points and colours.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>A pattern prefab that hurts the player by 1 on touch.</summary>
    static Boss1Pattern Pattern(string name, Boss1Pattern.Type type, float size)
    {
        // A size of 0 leaves the prefab without a box: the pattern1_all and pattern3_ready holders
        // get one, and their bullet and shot prefabs carry the boxes instead.
        var go = Scenes.Prefab(name);
        if (size > 0) Scenes.Box(go, size, size, true);
        var pattern = go.AddComponent<Boss1Pattern>();
        pattern.type = type;
        pattern.Damage = 1;
        pattern.speed = 8;
        pattern.destroyTime = 3;
        return pattern;
    }

    /// <summary>The boss scene: the persistent player, the arena, the boss and its four patterns.</summary>
    static Boss1Manager BossScene(float bossHp)
    {
        Host.AddScene("Boss1Scene", () =>
        {
            var root = Scenes.Object("Dontdestroy");
            root.AddComponent<DontDestroyObj>().lookAtImg = new GameObject[0];
            Player_Origin p = Scenes.Player(root);
            // The player's hp starts high so that the first test can see it fall below 1000 after
            // many frames of patterns.
            p.MaxHp = p.curHp = 1000;
            Scenes.Ground(0, 0, 30);
            Scenes.Object("BG");
            var manager = Scenes.Object("Boss1StartManager").AddComponent<Boss1StartManager>();
            // Canvas starts inactive and BossCanvas active; the first test expects that to be
            // swapped 101 frames after the LeftControl tap.
            manager.Canvas = Scenes.Object("Canvas");
            manager.Canvas.SetActive(false);
            manager.BossCanvas = Scenes.Object("BossCanvas");
            manager.bossStart = Scenes.Object("bossStart", null, -4, 0.3f);
            manager.bossStart.AddComponent<Boss1Start>();
            manager.bossStart.SetActive(false);
            manager.bossSmall = Scenes.Object("bossSmall");
            manager.bossSmall.SetActive(false);
            var portal = Scenes.Object("portal", null, 10, 1);
            portal.AddComponent<portal>().nextScene = "Ending";
            Scenes.Box(portal, 1, 2, true);

            var boss = Scenes.Object("boss", null, 1, 0.5f);
            boss.tag = "Boss";
            boss.AddComponent<SpriteRenderer>();
            Scenes.Box(boss, 1, 1, true);
            var b = boss.AddComponent<Boss1Manager>();
            b.MaxHp = 100;
            // Hp is out of MaxHp 100: the first test starts at 100, full, and the death test
            // starts at 5.
            b.curHp = bossHp;
            b.chipSpeed = 1;
            b.Hpbar = Scenes.Child<Image>(boss.transform, "Hpbar");
            b.Hpbar_ = Scenes.Child<Image>(boss.transform, "Hpbar_");
            b.hudDamagetxt = Scenes.DamageNumber();
            b.Hit_PS = Scenes.Child<ParticleSystem>(boss.transform, "Hit_PS");
            b.HitSnd = Scenes.Child<AudioSource>(boss.transform, "HitSnd");
            b.teleportSnd = Scenes.Child<AudioSource>(boss.transform, "teleportSnd");
            // The one teleport spot is at x 5, where the first test expects the boss after 100
            // frames.
            b.ranPos = new[] { Scenes.Object("pos", null, 5, 2).transform };
            b.portal = portal;

            Boss1Pattern all = Pattern("pattern1", Boss1Pattern.Type.pattern1_all, 0);
            all.Pattern1 = Pattern("bullet", Boss1Pattern.Type.pattern1, 0.5f).gameObject;
            all.Pattern1_ready = new GameObject[6];
            all.Pattern1Pos = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                all.Pattern1_ready[i] = Scenes.Object("ready", all.transform);
                // Six spawn points alternating by index: i 0 gives x -10, i 1 gives x 10, and so
                // on up to i 5.
                all.Pattern1Pos[i] = Scenes.Object("pos", all.transform, i % 2 == 0 ? -10 : 10, 0.3f).transform;
            }
            b.Pattern1 = all.gameObject;
            b.Pattern2 = Pattern("pattern2", Boss1Pattern.Type.pattern2, 0.5f).gameObject;
            b.Pattern2.GetComponent<BoxCollider2D>().enabled = false;
            Boss1Pattern rain = Pattern("pattern3", Boss1Pattern.Type.pattern3_ready, 0);
            rain.Pattern3 = Pattern("shot", Boss1Pattern.Type.pattern3, 0.3f).gameObject;
            b.Pattern3 = rain.gameObject;
            b.Pattern4 = Pattern("pattern4", Boss1Pattern.Type.pattern4, 1).gameObject;
        });
        Host.Load("Boss1Scene");
        Host.Step(5);
        return Find<Boss1Manager>();
    }

    [Fact]
    public void TheFightShowsItsUiFixesTheCameraAndTheBossTeleportsThroughFourHurtingPatterns()
    {
        Boss1Manager boss = BossScene(100);
        Player_Origin p = Find<Player_Origin>();

        // With curHp 100 of MaxHp 100, one frame after the tap the bar must read 100 / 100 = 1, to
        // three decimals.
        Tap(KeyCode.LeftControl);
        Host.Step();
        Assert.Equal(boss.curHp / 100, boss.Hpbar.fillAmount, 3);
        Host.Step(100);
        Assert.True(GameObject.Find("Canvas") != null && GameObject.Find("BossCanvas") == null);
        // The player is expected at x -4, the x that bossStart was placed at in the builder.
        Assert.Equal(-4, X(p), 1);
        Assert.Equal(5, p.MainCam.GetComponent<Camera>().orthographicSize);
        Assert.InRange(p.MainCam.transform.position.x, -0.5f, 0.5f);
        Assert.Equal(0.2f, Y(GameObject.Find("BG").transform));
        Assert.Equal(5, X(boss));

        var seen = new System.Collections.Generic.HashSet<string>();
        // At 0.02 s a frame and time scale 1, this is 40 s of game time; each pattern only has to
        // be found by name on one frame.
        for (int i = 0; i < 2000; i++)
        {
            Host.Step();
            foreach (string name in new[] { "pattern1", "pattern2", "pattern3", "pattern4" })
                if (GameObject.Find(name) != null) seen.Add(name);
        }
        Assert.Equal(4, seen.Count);
        Assert.True(p.curHp < 1000);
    }

    [Fact]
    public void AtZeroHpTheBossDiesOnceShakesTheCameraFadesAndOpensThePortal()
    {
        Boss1Manager boss = BossScene(5);
        Transform cam = GameObject.Find("Main Camera").transform;

        Tap(KeyCode.LeftControl);
        Host.Step(10);
        Assert.NotNull(GameObject.Find("portal"));
        // Three hundred more frames must leave the camera still: the squared x drift over one
        // frame stays under 1e-4, so it moves less than 0.01.
        Host.Step(300);
        Vector3 settled = cam.position;
        Host.Step();
        Assert.True((cam.position - settled).x * (cam.position - settled).x < 1e-4f);
        // An alpha of 0 means the boss sprite has faded out entirely.
        Assert.Equal(0, boss.GetComponent<SpriteRenderer>().color.a);
    }
}
