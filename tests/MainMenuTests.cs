using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    static T Box<T>(string name, string tag, float x, float y, float w, float h) where T : Collider2D, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return go.GetComponent<T>();
    }

    [Fact]
    public void WalkingIntoTheStartGateLoadsTheTutorial()
    {
        Host.AddScene("Mainmenu", () =>
        {
            Box<BoxCollider2D>("ground", "Map", 0, -1, 40, 1).gameObject.layer = 8;
            var player = new GameObject("player");
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<BoxCollider2D>();
            player.AddComponent<SpriteRenderer>();
            var menu = player.AddComponent<MainMenuPlayer>();
            menu.moveSpeed = 5;
            menu.jumpPower = 7;
            Box<BoxCollider2D>("gate", "GameStart", 3, 0, 1, 2).isTrigger = true;
        });
        Host.Load("Mainmenu");

        Hold(KeyCode.RightArrow, 60);

        Assert.Equal("tutorial", Host.Scene);
    }
}
