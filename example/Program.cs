using System;
using UnityEngine;

// Does the Unity player's part: loads the first scene and plays a key script, one word at a time.
// "Name" presses that key for one frame, "Name*N" holds it for N frames, "wait*N" waits N frames.
string[] script = args.Length > 0 ? args : new[]
{
    "RightArrow*40", "wait*10", "RightArrow*30", "LeftControl", "wait*15", "Space", "wait*45",
    "RightArrow*62", "F", "wait*5", "RightArrow*45", "wait*5",
};

Scenes.Register();
Host.Load("Mainmenu");
foreach (string word in script)
{
    string[] part = word.Split('*');
    int frames = part.Length > 1 ? int.Parse(part[1]) : 1;
    if (part[0] == "wait")
    {
        Host.Step(frames);
    }
    else
    {
        var key = Enum.Parse<KeyCode>(part[0]);
        Host.Press(key);
        Host.Step(frames);
        Host.Release(key);
    }
    Console.WriteLine($"{word,-15} {Status()}");
    if (Host.QuitCalled) break;
}

static string Status()
{
    var player = UnityEngine.Object.FindObjectOfType<Player_Origin>();
    var menu = UnityEngine.Object.FindObjectOfType<MainMenuPlayer>();
    var dummy = UnityEngine.Object.FindObjectOfType<Training>();
    var map = UnityEngine.Object.FindObjectOfType<Mapmanager>();
    string who = player != null ? $"player {player.transform.position} HP {player.curHp:0}/{player.MaxHp:0} stamina {player.curSta:0}"
        : menu != null ? $"player {menu.transform.position}" : "no player";
    return $"scene {Host.Scene}, {who}, dummy HP {(dummy != null ? dummy.curHp.ToString("0") : "-")}, "
        + $"lamps left {(map != null ? map.count.ToString() : "-")}, portal {(GameObject.Find("portal") != null ? "open" : "closed")}";
}
