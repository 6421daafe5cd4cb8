/*
 * Exercises the player's running, jumping, wall sliding, combat, stamina, skills, health, death,
 * pausing and saving. Each test loads the tutorial, holds or taps keys for counted frames, and
 * asserts positions, flags and numbers. Frame counts rely on the tutorial's fixed layout: runs of
 * a set length reach the training dummy, the heal item or the lamp. Ranges leave room for damage
 * that varies from hit to hit. Saving tests quit, call Restart and load again, because only
 * PlayerPrefs outlive a restart.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void ArrowsRunAndSpaceJumpsTwiceUntilLanding()
    {
        Player_Origin p = Tutorial();

        // Ten frames of running are expected to reach x 0.8 to 1.1.
        Hold(KeyCode.RightArrow, 10);
        Assert.InRange(X(p), 0.8f, 1.1f);
        // Two taps 10 frames apart spend both jumps, and 5 frames later the second jump is still
        // lifting the player.
        Tap(KeyCode.Space);
        Host.Step(10);
        Tap(KeyCode.Space);
        float y = Y(p);
        Host.Step(5);
        Assert.True(Y(p) > y);
        Assert.Equal(0, p.jumpCnt);
        // Landing refills jumpCnt to 2, with the player back at y 0.3 on the ground.
        Host.Step(150);
        Assert.Equal(2, p.jumpCnt);
        Assert.Equal(0.3f, Y(p), 1);
    }

    [Fact]
    public void AgainstAWallThePlayerSlidesAndATappedSpaceJumpsAway()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // A 10-high wall at x -1.5 gets the Map tag and the map layer, the same markings as
            // the platform below.
            var wall = Scenes.Object("wall", null, -1.5f, 5);
            wall.tag = "Map";
            wall.layer = Scenes.MapLayer;
            Scenes.Box(wall, 0.5f, 10);
        });

        // Jumping and then running left presses the player against the wall, which sets isWall.
        Tap(KeyCode.Space);
        Hold(KeyCode.LeftArrow, 15);
        Host.Step(10);
        Assert.True(p.isWall);
        float x = X(p), y = Y(p);
        Host.Step(5);
        // Sliding is a slow fall: over 5 frames the player drops by 0.05 to 0.3.
        Assert.InRange(y - Y(p), 0.05f, 0.3f);

        y = Y(p);
        // A tapped Space jumps away from the wall, moving right and up by more than 0.3 each
        // within 5 frames.
        Tap(KeyCode.Space);
        Host.Step(5);
        Assert.True(X(p) > x + 0.3f);
        Assert.True(Y(p) > y + 0.3f);
    }

    [Fact]
    public void DownDropsThroughAPlatformForAMoment()
    {
        Player_Origin p = TutorialWith(() =>
        {
            var platform = Scenes.Object("platform", null, 0, 2);
            platform.tag = "Map";
            platform.layer = Scenes.MapLayer;
            // A flat tilemap collider, 4 wide and 0.1 high, at y 2; VerticalPlatform is the
            // component the down key works through.
            platform.AddComponent<TilemapCollider2D>().size = new Vector2(4, 0.1f);
            platform.AddComponent<VerticalPlatform>();
        });
        // Dropped from y 3, the player comes to rest on top at 2 + 0.05 + 0.3 = 2.35, half the
        // platform's thickness plus the player's half-height.
        p.transform.position = new Vector3(0, 3);
        Host.Step(60);
        Assert.Equal(2.35f, Y(p), 2);

        // Down lets the player fall through to the ground at 0.3, and the collider is enabled
        // again afterwards, so the pass-through only lasts a moment.
        Tap(KeyCode.DownArrow);
        Host.Step(40);
        Assert.Equal(0.3f, Y(p), 1);
        Assert.True(GameObject.Find("platform").GetComponent<TilemapCollider2D>().enabled);
    }

    [Fact]
    public void LeftControlSwingsTheHandAndAHitGivesStamina()
    {
        Player_Origin p = Tutorial();
        var dummy = Find<Training>();
        // 33 frames of running bring the player within reach of the dummy, and stamina is lowered
        // so the gain shows.
        Hold(KeyCode.RightArrow, 33);
        p.curSta = 50;

        Tap(KeyCode.LeftControl);
        // Hand_1 is the swing: it is active right after the press and inactive again within 15
        // frames.
        Assert.True(p.Hand_1.activeSelf);
        Host.Step(3);
        // The dummy loses 7 to 14 from 100, and the hit returns 5 to 6 stamina.
        Assert.InRange(dummy.curHp, 86, 93);
        Assert.InRange(p.curSta, 55, 56);
        Host.Step(12);
        Assert.False(p.Hand_1.activeSelf);
    }

    [Fact]
    public void ZDashesAndXPlungesLeavingADamagingEffect()
    {
        Player_Origin p = Tutorial();
        var dummy = Find<Training>();

        // Z while holding right dashes to x 1 to 2 within a few frames and costs about 30 of the
        // 100 stamina.
        Host.Press(KeyCode.RightArrow);
        Tap(KeyCode.Z);
        Host.Step(3);
        Host.Release(KeyCode.RightArrow);
        Assert.InRange(X(p), 1f, 2f);
        Assert.InRange(p.curSta, 70, 71);

        // After a run and a jump, X takes 19 to 20 stamina at once.
        Hold(KeyCode.RightArrow, 14);
        Tap(KeyCode.Space);
        Host.Step(15);
        float sta = p.curSta;
        Tap(KeyCode.X);
        Assert.InRange(p.curSta, sta - 20, sta - 19);
        // For 20 frames the plunge holds the player at the same height.
        float y = Y(p);
        Host.Step(20);
        Assert.Equal(y, Y(p), 2);
        // The player then drops to the ground and isSkillDown clears, while the effect left behind
        // hits the dummy for 15 to 26.
        Host.Step(40);
        Assert.Equal(0.3f, Y(p), 1);
        Assert.False(p.isSkillDown);
        Assert.InRange(dummy.curHp, 74, 85);
    }

    [Fact]
    public void DashAndPlungeAreRefusedWithoutStamina()
    {
        Player_Origin p = Tutorial();
        // With 10 stamina, Z only moves as far as a plain run (0.2 to 0.6), X does not plunge, and
        // stamina stays at 10 or more.
        p.curSta = 10;

        Host.Press(KeyCode.RightArrow);
        Tap(KeyCode.Z);
        Host.Step(3);
        Host.Release(KeyCode.RightArrow);
        Assert.InRange(X(p), 0.2f, 0.6f);
        Tap(KeyCode.Space);
        Host.Step(10);
        Tap(KeyCode.X);
        Assert.False(p.isSkillDown);
        Assert.True(p.curSta >= 10);
    }

    [Fact]
    public void TwoPicksCastTheirSkillThatHitsAndPicksReopenAfterTheCooldown()
    {
        Player_Origin p = Tutorial();
        var dummy = Find<Training>();
        var skills = Find<SkillManager>();

        // A then S casts Skill_0 at a cost of 14 to 15 stamina.
        Tap(KeyCode.A);
        Tap(KeyCode.S);
        Assert.NotNull(GameObject.Find("Skill_0"));
        Assert.InRange(p.curSta, 85, 86);
        // Within 80 frames the skill hits the dummy and removes itself.
        Host.Step(80);
        Assert.InRange(dummy.curHp, 74, 85);
        Assert.Null(GameObject.Find("Skill_0"));

        // A pick straight after the cast leaves firstSkillob hidden. 80 frames later picks work
        // again: D then F casts Skill_6, and no UseSkill entry stays true.
        Tap(KeyCode.D);
        Assert.False(skills.firstSkillob.activeSelf);
        Host.Step(80);
        Tap(KeyCode.D);
        Tap(KeyCode.F);
        Assert.NotNull(GameObject.Find("Skill_6"));
        Assert.DoesNotContain(true, skills.UseSkill);
    }

    [Fact]
    public void PairsCastTheSameInEitherOrderAndTheFirstPickAgainClearsIt()
    {
        Tutorial();
        Hold(KeyCode.RightArrow, 3);

        // S then A casts the same Skill_0 as A then S.
        Tap(KeyCode.S);
        Tap(KeyCode.A);
        Assert.NotNull(GameObject.Find("Skill_0"));
        Host.Step(160);
        // D twice clears the first pick, then F and D cast Skill_6, so the order within a pair
        // does not matter.
        Tap(KeyCode.D);
        Tap(KeyCode.D);
        Tap(KeyCode.F);
        Tap(KeyCode.D);
        Assert.NotNull(GameObject.Find("Skill_6"));
    }

    /// <summary>
    /// A 20-point heal item with a trigger box at x 2, on the player's running path.
    /// </summary>
    static void HealItem()
    {
        var item = Scenes.Object("heal", null, 2, 0.5f);
        Scenes.Box(item, 0.5f, 0.5f, true);
        item.AddComponent<healItem>().healAmount = 20;
    }

    [Fact]
    public void HitsLowerHpWithTheBackBarFollowingAndAHealItemRestoresIt()
    {
        Player_Origin p = TutorialWith(HealItem);

        // 30 damage moves the front bar to 0.7 and the text to 70 / 100 at once. The back bar
        // stays above 0.8, then reaches 0.7 within 150 frames.
        p.Damaged(30);
        Host.Step();
        Assert.Equal(0.7f, p.Hpbar.fillAmount, 3);
        Assert.True(p.Hpbar_.fillAmount > 0.8f);
        Assert.Equal("70 / 100", p.Hptxt.text);
        Host.Step(150);
        Assert.Equal(0.7f, p.Hpbar_.fillAmount, 2);

        // Running into the item heals 20, bringing the player to 90, and removes the item.
        Hold(KeyCode.RightArrow, 20);
        Assert.Equal(90, p.curHp);
        Assert.Null(GameObject.Find("heal"));

        // Stamina regains about 4 to 6 every 50 frames and stops at the 100 cap.
        p.curSta = 50;
        Host.Step(50);
        Assert.InRange(p.curSta, 54, 56);
        Host.Step(500);
        Assert.Equal(100, p.curSta);
    }

    [Fact]
    public void AHealItemIsLeftAloneAtFullHp()
    {
        Player_Origin p = TutorialWith(HealItem);

        // At full hp the item is neither used nor removed.
        Hold(KeyCode.RightArrow, 20);

        Assert.Equal(100, p.curHp);
        Assert.NotNull(GameObject.Find("heal"));
    }

    [Fact]
    public void AtZeroHpThePlayerDiesAndTheDieScreenQuitsWithNothingOfItSaved()
    {
        Player_Origin p = Tutorial();

        // After lethal damage, isDie is set within 100 frames, and the die canvas only appears
        // after another 50.
        p.Damaged(100);
        Host.Step(100);
        Assert.True(p.isDie);
        Assert.False(p.DieCanvas.activeSelf);
        Host.Step(50);
        Assert.True(p.DieCanvas.activeSelf);

        // Quitting from the die screen saves no curHp, so the next run starts at 100.
        p.DieCanvas.GetComponent<DieCanvas>().GameQuit();
        Host.Step();
        Assert.True(Host.QuitCalled);
        Assert.False(PlayerPrefs.HasKey("curHp"));
        Restart();
        p = Tutorial();
        Assert.Equal(100, p.curHp);

        // Dying, pausing and quitting from the pause screen must not save the dead state either.
        p.Damaged(100);
        Host.Step();
        Tap(KeyCode.Escape);
        p.PauseCanvas.GetComponent<PauseManager>().GameQuit();
        Host.Step();
        Restart();
        Assert.False(Tutorial().isDie);
    }

    [Fact]
    public void TheDieScreenRetriesOpensOptionsAndGoesToTheMenu()
    {
        Player_Origin p = Tutorial();
        p.Damaged(100);
        Host.Step(150);

        // Retry reloads the tutorial, sets time scale back to 1 and gives a living player.
        p.DieCanvas.GetComponent<DieCanvas>().Retry();
        Host.Step(5);
        Assert.Equal("tutorial", Host.Scene);
        Assert.Equal(1, Time.timeScale);
        p = Find<Player_Origin>();
        Assert.False(p.isDie);

        var die = p.DieCanvas.GetComponent<DieCanvas>();
        // GoMenu loads Mainmenu, where no Player_Origin exists.
        die.GoOption();
        Assert.True(die.Option.activeSelf);
        die.GoMenu();
        Host.Step();
        Assert.Equal("Mainmenu", Host.Scene);
        Assert.Null(Find<Player_Origin>());
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Player_Origin p = Tutorial();
        var pause = p.PauseCanvas.GetComponent<PauseManager>();

        // Escape freezes time and shows the pause canvas. Held keys do not move the player, and a
        // second Escape resumes.
        Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(p.PauseCanvas.activeSelf);
        float x = X(p);
        Hold(KeyCode.RightArrow, 10);
        Assert.Equal(x, X(p));
        Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(p.PauseCanvas.activeSelf);

        // Return from the pause screen resumes time as well.
        Tap(KeyCode.Escape);
        pause.Return();
        Host.Step();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStaysWhileOptionsAreOpenAndItsButtonsLeave()
    {
        Player_Origin p = Tutorial();
        var pause = p.PauseCanvas.GetComponent<PauseManager>();
        Tap(KeyCode.Escape);

        // Returning from the options goes back to the pause screen, so time stays at 0.
        pause.GoOption();
        pause.Return();
        Host.Step();
        Assert.Equal(0, Time.timeScale);

        // GoMenu sets time back to 1 as it loads the menu, and GameQuit asks to quit.
        pause.GoMenu();
        Host.Step();
        Assert.Equal("Mainmenu", Host.Scene);
        Assert.Equal(1, Time.timeScale);
        pause.GameQuit();
        Host.Step();
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void QuitSavesProgressAndTheNextStartContinuesThere()
    {
        // Registers a 1-1 stage holding only a portal; it is called again after Restart because
        // scene registrations are forgotten.
        void Stage() => Host.AddScene("1-1", () => Scenes.Object("portal"));
        Stage();
        Player_Origin p = Tutorial();
        // The player takes 40 damage, runs to the lamp, lights it with F and walks on into the
        // portal, which loads 1-1.
        p.Damaged(40);
        Hold(KeyCode.RightArrow, 95);
        Tap(KeyCode.F);
        Hold(KeyCode.RightArrow, 45);
        Assert.Equal("1-1", Host.Scene);

        // Application.Quit saves progress, so loading the tutorial on the next start jumps to 1-1
        // with 60 hp and curMap 1.
        Application.Quit();
        Host.Step();
        Restart();
        Stage();
        p = Tutorial();
        Assert.Equal("1-1", Host.Scene);
        Assert.Equal(60, p.curHp);
        Assert.Equal(1, p.curMap);
    }

    [Fact]
    public void MapElevenContinuesAtTheBossAndAFreshStartKeepsTheInspectorValues()
    {
        // A saved curHp is ignored while isNew is unset, so the tutorial's own 100 stands.
        PlayerPrefs.SetFloat("curHp", 10);
        Assert.Equal(100, Tutorial().curHp);

        // With isNew set to No and curMap 11 saved, starting the tutorial continues at Boss1Scene.
        PlayerPrefs.SetString("isNew", "No");
        PlayerPrefs.SetInt("curMap", 11);
        Restart();
        Tutorial();
        Assert.Equal("Boss1Scene", Host.Scene);
    }
}
