using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>The boss scene: the persistent player, the arena, its patterns and its portal.</summary>
    static Boss1Manager BossScene(float bossHp)
    {
        Host.AddScene("Boss1Scene", () =>
        {
            var root = Scenes.Object("Dontdestroy");
            root.AddComponent<DontDestroyObj>().lookAtImg = new GameObject[0];
            Scenes.Player(root);
            Scenes.Ground(0, 0, 30);
            var portal = Scenes.Object("portal", null, 10, 1);
            portal.AddComponent<portal>().nextScene = "Ending";
            Scenes.Box(portal, 1, 2, true);

            var boss = Scenes.Object("boss", null, 1, 0.5f);
            boss.tag = "Boss";
            boss.AddComponent<SpriteRenderer>();
            Scenes.Box(boss, 1, 1, true);
            var b = boss.AddComponent<Boss1Manager>();
            b.MaxHp = 100;
            b.curHp = bossHp;
            b.chipSpeed = 1;
            b.Hpbar = Scenes.Child<Image>(boss.transform, "Hpbar");
            b.Hpbar_ = Scenes.Child<Image>(boss.transform, "Hpbar_");
            b.hudDamagetxt = Scenes.DamageNumber();
            b.Hit_PS = Scenes.Child<ParticleSystem>(boss.transform, "Hit_PS");
            b.HitSnd = Scenes.Child<AudioSource>(boss.transform, "HitSnd");
            b.teleportSnd = Scenes.Child<AudioSource>(boss.transform, "teleportSnd");
            b.ranPos = new[] { Scenes.Object("pos", null, 5, 2).transform };
            b.portal = portal;
            b.Pattern1 = b.Pattern2 = b.Pattern3 = b.Pattern4 = Scenes.Prefab("pattern");
        });
        Host.Load("Boss1Scene");
        Host.Step(5);
        return Find<Boss1Manager>();
    }

    [Fact]
    public void AtZeroHpTheBossDiesOnceShakesTheCameraFadesAndOpensThePortal()
    {
        Boss1Manager boss = BossScene(5);
        Transform cam = GameObject.Find("Main Camera").transform;

        Tap(KeyCode.LeftControl);
        Host.Step(10);
        Assert.NotNull(GameObject.Find("portal"));
        Host.Step(300);
        Vector3 settled = cam.position;
        Host.Step();
        Assert.True((cam.position - settled).x * (cam.position - settled).x < 1e-4f);
        Assert.Equal(0, boss.GetComponent<SpriteRenderer>().color.a);
    }
}
