/*
 * Builds enemies and hazards into the tutorial scene, then steps the host frame by frame and
 * checks what each enemy does to the player and what the player does to it. Every test creates its
 * objects inside the TutorialWith callback, so they exist as soon as the tutorial loads. The Enemy
 * and Part helpers fill every field the Enemy and behaviour components are given. The player
 * starts at 100 hp in these tests, so each expected curHp is 100 minus the hits the enemies are
 * meant to land.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>A patrolling enemy as its prefab holds it, standing on ground whose top is y - 0.3.</summary>
    static Enemy Enemy(string name, float x, float y = 0.3f)
    {
        // The position is the object's centre, so with the 0.6 box the enemy's bottom sits at y -
        // 0.3, on the ground top the summary names.
        var go = Scenes.Object(name, null, x, y);
        go.tag = "enemy";
        go.AddComponent<Rigidbody2D>();
        Scenes.Box(go, 0.6f, 0.6f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        var e = go.AddComponent<Enemy>();
        // A fresh enemy starts at full hp, 30 of 30; tests lower curHp afterwards so that one or
        // two swings decide the outcome.
        e.maxHp = e.curHp = 30;
        e.chipSpeed = 1;
        // Each bar, text, particle and sound field gets its own child object, so the hit and death
        // paths the tests drive have something to act on.
        e.Hpbar = Scenes.Child<Image>(go.transform, "Hpbar");
        e.Hpbar_ = Scenes.Child<Image>(go.transform, "Hpbar_");
        e.hudDamagetxt = Scenes.DamageNumber();
        e.Hit_PS = Scenes.Child<ParticleSystem>(go.transform, "Hit_PS");
        e.HitSnd = Scenes.Child<AudioSource>(go.transform, "HitSnd");
        return e;
    }

    /// <summary>A trigger box on a child of the enemy: its senses or its attack.</summary>
    static GameObject Part(Component enemy, string name, float width, float height)
    {
        var part = Scenes.Object(name, enemy.transform);
        // The true flag makes the box a trigger, so senses and attack ranges report overlap
        // without pushing the player around.
        Scenes.Box(part, width, height, true);
        return part;
    }

    /// <summary>
    /// The diver and shooter tests share this as the object spawned on impact, and find it
    /// afterwards by the name Explosion.
    /// </summary>
    static GameObject Explosion() => Scenes.Timed(Scenes.Prefab("Explosion"), 0.5f);

    [Fact]
    public void AHitKnocksAnEnemyBackLowersItsBarAndAtZeroHpItDies()
    {
        Enemy e = null;
        Player_Origin p = TutorialWith(() => e = Enemy("enemy", 0.8f));
        // From 15 hp, the first hit must leave 1 to 8, so the player's swing does 7 to 14; a
        // second swing then takes the rest and kills.
        e.curHp = 15;

        // A one-frame LeftControl press starts the player's melee swing, and the enemy at x 0.8 is
        // within its reach.
        Tap(KeyCode.LeftControl);
        Host.Step();
        Assert.InRange(e.curHp, 1, 8);
        // Knockback is expected to push the enemy right and up, away from the player on its left.
        Assert.True(e.rigid.velocity.x > 0 && e.rigid.velocity.y > 1);
        Host.Step(20);
        // After 20 frames the front bar matches curHp / maxHp to three places; for example, 5 hp
        // left gives 5 / 30 = 0.167.
        Assert.Equal(e.curHp / e.maxHp, e.Hpbar.fillAmount, 3);

        // The knockback carried the enemy away, so the player is moved to 0.6 left of it to be in
        // reach again.
        p.transform.position = e.transform.position - new Vector3(0.6f, 0);
        Tap(KeyCode.LeftControl);
        Host.Step();
        // Death shows in four ways at once: isDied, the enemy_died tag, the disabled collider and
        // the animator's isDied flag.
        Assert.True(e.isDied);
        Assert.Equal("enemy_died", e.tag);
        Assert.False(e.GetComponent<BoxCollider2D>().enabled);
        Assert.True(e.anim.GetBool("isDied"));
        Host.Step(20);
        Assert.Equal(0, e.Hpbar.fillAmount);
        Assert.Equal(new Color(1f, 0.5f, 0.5f), e.Hpbar_.color);
    }

    [Fact]
    public void AnEnemyPatrolsAndTurnsAtTheEdge()
    {
        Enemy e = null;
        TutorialWith(() =>
        {
            // The ground sits at x -6 and y 3, with the enemy 0.3 above it; the asserted range
            // -7.5 to -4.5 is -6 ± 1.5.
            Scenes.Ground(-6, 3, 3);
            e = Enemy("enemy", -6, 3.3f);
        });
        // Clamp works as a running minimum here: Clamp(min, -100, x) returns x when x is below min
        // and min otherwise. The max line mirrors it, with ±100 as outer bounds.
        float min = X(e), max = X(e);
        for (int i = 0; i < 1000; i++)
        {
            Host.Step();
            min = Mathf.Clamp(min, -100, X(e));
            max = Mathf.Clamp(max, X(e), 100);
        }
        // Moving more than one unit shows the enemy patrols. Both extremes staying on the strip,
        // with y still 3.3, show it turns instead of walking off.
        Assert.True(max - min > 1);
        Assert.InRange(min, -7.5f, -4.5f);
        Assert.InRange(max, -7.5f, -4.5f);
        Assert.Equal(3.3f, Y(e), 1);
    }

    [Fact]
    public void SplittingEnemiesBreakIntoTwoThenFour()
    {
        Enemy e = null;
        TutorialWith(() =>
        {
            // enemy_4_1 holds enemy_4_2 as what it splits into, and enemy_4_2 holds enemy_4_3.
            // Both are made assets, and the counts below expect these templates not to be found
            // among the scene's enemies.
            e = Enemy("enemy_4_1", 0.8f);
            e.isEnemy_4_1 = true;
            // With 5 hp, the first swing is lethal.
            e.curHp = 5;
            Enemy two = Enemy("enemy_4_2", 0, 0);
            two.isEnemy_4_2 = true;
            Host.MakeAsset(two.gameObject);
            e.Enemy_4_2 = two.gameObject;
            Enemy four = Enemy("enemy_4_3", 0, 0);
            Host.MakeAsset(four.gameObject);
            two.Enemy_4_3 = four.gameObject;
        });

        Tap(KeyCode.LeftControl);
        Host.Step(2);
        GameObject[] halves = GameObject.FindGameObjectsWithTag("enemy");
        // Exactly two objects tagged enemy remain, and both are halves, so the killed enemy_4_1 no
        // longer carries that tag.
        Assert.Equal(new[] { "enemy_4_2", "enemy_4_2" }, halves.Select(h => h.name));
        // Damaged is started by name with 100, far above a half's 30 hp, so the half dies without
        // moving the player.
        halves[0].GetComponent<Enemy>().StartCoroutine("Damaged", 100f);
        Host.Step(2);
        // The kill is expected to produce four enemy_4_3 enemies, while an object named enemy_4_2
        // can still be found.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("enemy").Count(q => q.name == "enemy_4_3"));
        Assert.NotNull(GameObject.Find("enemy_4_2"));
    }

    [Fact]
    public void MeleeEnemiesChaseThePlayerAndStrikeOnceInRange()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // enemy_1 stands at x 3 and enemy_5 at x -3, each with an 8 by 2 sense box reaching
            // the player between them. attackCool 100 allows one strike each in 300 frames, so the
            // player ends at 100 - 10 - 3 = 87.
            Enemy one = Enemy("enemy_1", 3);
            var chase1 = Part(one, "sense", 8, 2).AddComponent<enemy_1>();
            chase1.enemy = one;
            chase1.attackCool = 100;
            chase1.AttackPs = Scenes.Child<ParticleSystem>(one.transform, "AttackPs");
            chase1.AttackRange = Part(one, "attack", 1.2f, 1);
            chase1.AttackRange.AddComponent<enemy_1_Attack>().Damage = 10;
            // The attack range starts inactive, so its trigger can touch the player only after it
            // is switched on.
            chase1.AttackRange.SetActive(false);

            Enemy five = Enemy("enemy_5", -3);
            var chase5 = Part(five, "sense", 8, 2).AddComponent<enemy_5>();
            chase5.enemy = five;
            chase5.attackCool = 100;
            chase5.AttackPs = Scenes.Child<ParticleSystem>(five.transform, "AttackPs");
            chase5.AttackRange = Part(five, "attack", 1.6f, 1);
            chase5.AttackRange.AddComponent<enemy_5_Attack>().Damage = 3;
            chase5.AttackRange.SetActive(false);
        });

        Host.Step(300);

        Assert.Equal(87, p.curHp);
    }

    [Fact]
    public void TheDiverDivesAtThePlayerAndExplodes()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // The diver hovers at (3, 2) with an 8 by 6 sense box that reaches the player. Its 0.8
            // blast box deals 6 and knows which object to remove, so success means enemy_2 is gone
            // and the player is at 94.
            Enemy two = Enemy("enemy_2", 3, 2);
            var dive = Part(two, "sense", 8, 6).AddComponent<enemy_2>();
            dive.Enemy_2 = two;
            dive.Speed = 3;
            var blast = Part(two, "attack", 0.8f, 0.8f).AddComponent<enemy_2_Attack>();
            blast.Damage = 6;
            blast.enemy_2 = two.gameObject;
            blast.Explosion = Explosion();
        });

        // 200 frames is only a ceiling; the loop stops once enemy_2 can no longer be found.
        StepUntil(() => GameObject.Find("enemy_2") == null, 200);

        Assert.Equal(94, p.curHp);
        Assert.NotNull(GameObject.Find("Explosion"));
    }

    [Fact]
    public void TheShooterWarnsThenShootsAtThePlayer()
    {
        GameObject warning = null;
        Player_Origin p = TutorialWith(() =>
        {
            // The shooter's 30-wide sense box covers the player from x 4. The ball prefab has a
            // 0.3 trigger box and deals 4, which leaves 96.
            Enemy three = Enemy("enemy_3", 4);
            var shoot = Part(three, "sense", 30, 4).AddComponent<enemy_3>();
            shoot.enemy = three;
            warning = shoot.Warning = Scenes.Object("Warning", three.transform);
            warning.SetActive(false);
            shoot.ball = Scenes.Prefab("ball");
            Scenes.Box(shoot.ball, 0.3f, 0.3f, true);
            var ball = shoot.ball.AddComponent<enemy_3_Attack>();
            ball.Speed = 5;
            ball.Damage = 4;
            ball.Explosion = Explosion();
        });

        // The warning must appear first with no damage taken yet. Within the next 150 frames one
        // ball must land for 4, with the warning off again.
        StepUntil(() => warning.activeSelf, 400);
        Assert.True(warning.activeSelf);
        Assert.Equal(100, p.curHp);
        StepUntil(() => p.curHp < 100, 150);
        Assert.Equal(96, p.curHp);
        Assert.False(warning.activeSelf);
    }

    [Fact]
    public void ContactHurtsOncePerCooldown()
    {
        Player_Origin p = TutorialWith(() =>
        {
            // A 1 by 1 trigger at (0, 0.5) overlaps the player's starting spot. With Damage 5 and
            // cool 1, 70 frames are expected to hold two hits: 100 - 2 × 5 = 90.
            var thorns = Scenes.Object("enemy_4", null, 0, 0.5f);
            Scenes.Box(thorns, 1, 1, true);
            var contact = thorns.AddComponent<enemy_4>();
            contact.Damage = 5;
            contact.cool = 1;
        });

        Host.Step(70);

        Assert.Equal(90, p.curHp);
    }
}
