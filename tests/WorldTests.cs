/*
 * Covers the level objects around the player: lamps and the portal, the skip gate, hazards, the
 * training dummy, the stone, the camera and background, damage numbers, timed objects and the fade
 * panel. Each test adds objects to the tutorial or registers a stage 1-1, drives the player with
 * keys, and checks counters, positions, tags and colours frame by frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>The next stage: its portal keeps the player, who starts at the spawn point.</summary>
    static void Stage()
    {
        // 1-1 holds a portal at x 20 and a StartManager at (5, 2), and the player is expected to
        // arrive near x 5.
        Host.AddScene("1-1", () =>
        {
            Scenes.Object("portal", null, 20, 1);
            Scenes.Object("start", null, 5, 2).AddComponent<StartManager>();
        });
    }

    /// <summary>
    /// Holds right until the scene is no longer the tutorial, at most 100 frames. It then lets go
    /// and steps once so the new scene's start code has run.
    /// </summary>
    static void WalkUntilSceneChanges()
    {
        Host.Press(KeyCode.RightArrow);
        StepUntil(() => Host.Scene != "tutorial", 100);
        Host.Release(KeyCode.RightArrow);
        Host.Step();
    }

    [Fact]
    public void LightingEveryLampOpensThePortalToTheNextStageFromItsSpawnPoint()
    {
        Stage();
        Player_Origin p = Tutorial();
        // At the start one lamp is left, the first guide arrow is shown, the second is hidden, and
        // no portal exists yet.
        GameObject[] arrows = Find<DontDestroyObj>().lookAtImg;
        var counter = Find<Mapmanager>();
        Assert.True(arrows[0].activeSelf);
        Assert.False(arrows[1].activeSelf);
        Assert.Equal("1", counter.counttxt.text);
        Assert.Null(GameObject.Find("portal"));

        // 95 frames of running reach the lamp. F lights it, the count falls to 0, the arrow hides
        // and the portal appears.
        Hold(KeyCode.RightArrow, 95);
        Tap(KeyCode.F);
        Host.Step();
        Assert.Equal("0", counter.counttxt.text);
        Assert.False(arrows[0].activeSelf);
        Assert.NotNull(GameObject.Find("portal"));

        // Walking into the portal loads 1-1, counts map 1 and places the player at the spawn point
        // x 5.
        WalkUntilSceneChanges();
        Assert.Equal("1-1", Host.Scene);
        Assert.Equal(1, p.curMap);
        Assert.InRange(X(p), 5, 5.2f);
    }

    [Fact]
    public void ALampCountsOnceAndThePortalStaysShutWhileLampsAreLeft()
    {
        // An extra lamp at x 6 raises the count to 2.
        TutorialWith(() => Scenes.Lamp(6));
        var counter = Find<Mapmanager>();
        Assert.Equal(2, counter.count);

        Hold(KeyCode.RightArrow, 95);
        // Holding F for 10 frames and tapping it again still counts the first lamp only once.
        Hold(KeyCode.F, 10);
        Tap(KeyCode.F);
        Assert.Equal(1, counter.count);
        // With one lamp still unlit no portal opens, so walking on keeps the player in the
        // tutorial.
        Hold(KeyCode.RightArrow, 60);
        Assert.Equal("tutorial", Host.Scene);
        Assert.Null(GameObject.Find("portal"));
    }

    [Fact]
    public void TheTutorialSkipGateCountsTheMapAndLoadsTheNextScene()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // A trigger at x 2 whose nextScene is 1-1: walking into it loads that scene and sets
            // curMap to 1.
            var skip = Scenes.Object("skip", null, 2, 1);
            Scenes.Box(skip, 1, 2, true);
            skip.AddComponent<tutorialSkip>().nextScene = "1-1";
        });

        WalkUntilSceneChanges();

        Assert.Equal("1-1", Host.Scene);
        Assert.Equal(1, p.curMap);
    }

    /// <summary>
    /// Builds a 0.5 trigger hazard resting on the ground at x, with the same timed explosion the
    /// enemy tests use.
    /// </summary>
    static void Hazard(string name, float x, Obstacle.Type type, float damage)
    {
        var hazard = Scenes.Object(name, null, x, 0.25f);
        Scenes.Box(hazard, 0.5f, 0.5f, true);
        var obstacle = hazard.AddComponent<Obstacle>();
        obstacle.type = type;
        obstacle.Damage = damage;
        obstacle.Explosion = Scenes.Timed(Scenes.Prefab("Explosion"), 0.5f);
    }

    [Fact]
    public void ThornsAndABombHurtAndATrapSendsThePlayerBack()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // A thorn for 5 at x 1, a bomb for 7 at x 2 and a trap tagged Trap at x 3.5.
            Hazard("thorn", 1, Obstacle.Type.thorn, 5);
            Hazard("bomb", 2, Obstacle.Type.Bomb, 7);
            var trap = Scenes.Object("trap", null, 3.5f, 0.25f);
            trap.tag = "Trap";
            Scenes.Box(trap, 0.5f, 0.5f, true);
        });

        // 28 frames of running pass the thorn and the bomb: 100 - 5 - 7 = 88, the bomb is gone and
        // its explosion has spawned.
        Hold(KeyCode.RightArrow, 28);
        Assert.Equal(88, p.curHp);
        Assert.Null(GameObject.Find("bomb"));
        Assert.NotNull(GameObject.Find("Explosion"));
        // Reaching the trap sends the player back behind x 1 without further damage.
        Hold(KeyCode.RightArrow, 6);
        Assert.True(X(p) < 1);
        Assert.Equal(88, p.curHp);
    }

    [Fact]
    public void ALaserHurtsEveryHalfSecondWhileThePlayerStaysInIt()
    {
        // A laser at the player's spot deals 1 every half second, and 50 frames are expected to
        // hold three hits, leaving 97.
        Player_Origin p = TutorialWith(() => Hazard("lazer", 0, Obstacle.Type.lazer, 1));

        Host.Step(50);

        Assert.Equal(97, p.curHp);
    }

    [Fact]
    public void AHitDummyShowsTheDamageGoesDownIgnoresHitsAndStandsUpAgain()
    {
        Player_Origin p = Tutorial();
        var dummy = Find<Training>();
        // From 5 hp, a hit of 7 to 14 knocks the dummy down. The damage number shows the hit, the
        // tag becomes trainingDie, the timer appears and the second sprite is used.
        dummy.curHp = 5;
        Hold(KeyCode.RightArrow, 33);

        Tap(KeyCode.LeftControl);
        Host.Step();
        var number = GameObject.Find("DamageTxt").GetComponent<TMPro.TextMeshPro>();
        Assert.InRange(int.Parse(number.text), 7, 14);
        Assert.Equal("trainingDie", dummy.tag);
        Assert.True(dummy.timer.gameObject.activeSelf);
        Assert.Equal(dummy.sprites[1], dummy.GetComponent<SpriteRenderer>().sprite);

        // A swing while the dummy is down makes no new number, and after 60 frames the timer reads
        // 4.
        Host.Step(60);
        Tap(KeyCode.LeftControl);
        Host.Step();
        Assert.Null(GameObject.Find("DamageTxt"));
        Assert.Equal("4", dummy.timer.text);

        // Once the tag is back to training, curHp is 100 again while the bar is still below half
        // and catching up, and the timer hides.
        StepUntil(() => dummy.tag == "training", 200);
        Assert.Equal("training", dummy.tag);
        Host.Step();
        Assert.True(dummy.Hpbar.fillAmount < 0.5f);
        Assert.Equal(100, dummy.curHp);
        Assert.False(dummy.timer.gameObject.activeSelf);
    }

    [Fact]
    public void HitsShakeTheStoneGiveNoStaminaAndBreakIt()
    {
        Stone stone = null;
        Player_Origin p = TutorialWith(() =>
        {
            var rock = Scenes.Object("Stone", null, 0.8f, 0.3f);
            rock.tag = "Stone";
            rock.AddComponent<SpriteRenderer>();
            rock.AddComponent<AudioSource>();
            Scenes.Box(rock, 0.6f, 0.6f, true);
            stone = rock.AddComponent<Stone>();
            // 15 hp, so two swings are enough to break it.
            stone.maxHp = stone.curHp = 15;
            stone.chipSpeed = 1;
            stone.Hpbar = Scenes.Child<Image>(rock.transform, "Hpbar");
            stone.Hpbar_ = Scenes.Child<Image>(rock.transform, "Hpbar_");
        });
        p.curSta = 50;

        // A hit takes 7 to 14, shakes the stone off x 0.8 for a moment and gives no stamina;
        // within 20 frames it is back at 0.8.
        Tap(KeyCode.LeftControl);
        Host.Step();
        Assert.InRange(stone.curHp, 1, 8);
        Assert.NotEqual(0.8f, X(stone));
        Assert.InRange(p.curSta, 50, 51);
        Host.Step(20);
        Assert.Equal(0.8f, X(stone));

        // Once the back bar has settled, another hit of half the remaining hp is made. One frame
        // later the back bar must still sit above the midpoint between its old value and the new
        // front bar.
        Host.Step(40);
        float back = stone.Hpbar_.fillAmount;
        stone.StartCoroutine("Damaged", stone.curHp / 2);
        Host.Step();
        Assert.True(stone.Hpbar_.fillAmount > (back + stone.Hpbar.fillAmount) / 2);
        // The next swing breaks the stone and removes it.
        Tap(KeyCode.LeftControl);
        Host.Step(2);
        Assert.Null(GameObject.Find("Stone"));
    }

    [Fact]
    public void TheCameraAndBackgroundFollowTheTilesLeapfrogAndHitsShake()
    {
        Parallaxing tile = null;
        Bg_Follow bg = null;
        Player_Origin p = TutorialWith(() =>
        {
            // A background that follows the player at speed 2, and a tile starting at x -9 that
            // moves at speed 1.
            bg = Scenes.Object("BG", null, 0, 2.5f).AddComponent<Bg_Follow>();
            bg.player = GameObject.Find("player_origin");
            bg.speed = 2;
            tile = Scenes.Object("tile", null, -9, 0).AddComponent<Parallaxing>();
            tile.moveSpeed = 1;
        });
        Transform cam = p.MainCam.transform;

        // After the run and 300 frames of settling, the camera and background share the player's x
        // and the camera keeps z -10. The tile has leapfrogged ahead to x 11 to 12.
        Hold(KeyCode.RightArrow, 33);
        Host.Step(300);
        Assert.Equal(X(p), cam.position.x, 1);
        Assert.Equal(-10, cam.position.z);
        Assert.Equal(X(p), X(bg), 1);
        Assert.InRange(X(tile), 11, 12);

        // A hit shakes the camera briefly, and it then returns exactly to where it was.
        Vector3 still = cam.position;
        Tap(KeyCode.LeftControl);
        Host.Step(2);
        Assert.NotEqual(still, cam.position);
        Host.Step(20);
        Assert.Equal(still, cam.position);
    }

    [Fact]
    public void DamageNumbersRiseAndFadeTimedObjectsGoAndEachSceneLoadFadesIn()
    {
        Image panel = null;
        Stage();
        TutorialWith(() =>
        {
            // A fade panel under Dontdestroy, and a spark set to destroy itself after a random 0.2
            // to 0.4.
            var fade = Scenes.Object("Fade", GameObject.Find("Dontdestroy").transform).AddComponent<FadeOut>();
            panel = fade.panel = Scenes.Child<Image>(fade.transform, "panel");
            var spark = Scenes.Object("spark").AddComponent<Destroy>();
            spark.type = Destroy.Type.random;
            spark.random_t1 = 0.2f;
            spark.random_t2 = 0.4f;
        });
        // Right after loading the panel is nearly opaque. 33 frames later it has mostly faded and
        // the spark is gone.
        Assert.InRange(panel.color.a, 0.8f, 1);
        Assert.NotNull(GameObject.Find("spark"));

        Hold(KeyCode.RightArrow, 33);
        Assert.Null(GameObject.Find("spark"));
        Assert.InRange(panel.color.a, 0.1f, 0.4f);
        // The damage number rises and fades over 20 frames and is gone 40 frames after that.
        Tap(KeyCode.LeftControl);
        Host.Step();
        var number = GameObject.Find("DamageTxt").GetComponent<TMPro.TextMeshPro>();
        float y = Y(number);
        Host.Step(20);
        Assert.True(Y(number) > y);
        Assert.InRange(number.color.a, 0.1f, 0.9f);
        Host.Step(40);
        Assert.Null(GameObject.Find("DamageTxt"));

        // Loading 1-1 makes the panel opaque again, and it fades to 0 within 60 frames.
        SceneManager.LoadScene("1-1");
        Host.Step(2);
        Assert.InRange(panel.color.a, 0.9f, 1);
        Host.Step(60);
        Assert.Equal(0, panel.color.a);
    }
}
