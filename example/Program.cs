// The start: the host's part for scene 0. It builds the scene, reads moves w/a/s/d from standard input,
// runs frames and prints the map as text with the shown texts. An empty line lets one second pass.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

Engine.Scenes[0] = Scene0.Build;
Engine.Load(0);
Console.Write(Scene0.Screen());
for (string line; (line = Console.ReadLine()) != null; Console.Write(Scene0.Screen()))
{
    if (line.Length == 0) Engine.Frame(1);
    foreach (char key in line) Scene0.Press(key);
}

/// <summary>Scene 0 as the engine would load it; art is blank named placeholders.</summary>
public static class Scene0
{
    // Draw order, lowest first, and the character each sprite shows as.
    static readonly string[] Sprites = { "floor", "exit", "food", "soda", "wall", "damaged", "border", "enemy", "Player" };
    const string Characters = " .XfsWw#e@";

    public static void Build()
    {
        new GameObject("FoodText").AddComponent<Text>();
        var end = new GameObject("EndImage");
        end.AddComponent<Image>();
        var endText = new GameObject("EndText");
        endText.AddComponent<Text>();
        endText.transform.SetParent(end.transform);
        new GameObject("DayImage").AddComponent<Image>();
        new GameObject("DayText").AddComponent<Text>();

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.audioSource1 = audio.gameObject.AddComponent<AudioSource>();
        audio.audioSource1.clip = Clip("music");
        audio.audioSource1.Play();

        var player = Prefab("Player", "Player", true);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var script = player.AddComponent<Player>();
        (script.ch1, script.ch2, script.foot1, script.foot2) = (Clip("chop1"), Clip("chop2"), Clip("foot1"), Clip("foot2"));
        (script.food1, script.food2, script.soda1, script.soda2) = (Clip("food1"), Clip("food2"), Clip("soda1"), Clip("soda2"));
        player.transform.position = new Vector3(1, 1, 0);
        player.SetActive(true);

        var brick = Prefab("wall", "wall", true);
        brick.AddComponent<wall>().damageSp = new Sprite { name = "damaged" };
        var enemy = Prefab("enemy", "Enemy", true);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Enemy>().enemyAttack = Clip("enemyAttack");

        var manager = new GameObject("GameManager");
        manager.SetActive(false);
        var map = manager.AddComponent<MapManager>();
        map.BordWallPrfs = new[] { Prefab("border", "borderwall", true) };
        map.WallPrfs = new[] { brick };
        map.LandPrfs = new[] { Prefab("floor", null, false) };
        map.FoodPrfs = new[] { Prefab("food", "food", true), Prefab("soda", "soda", true) };
        map.EnemyPrfs = new[] { enemy };
        map.ExitPrf = Prefab("exit", null, false);
        manager.AddComponent<GameManager>().dieClip = Clip("die");

        var init = new GameObject("Init");
        init.SetActive(false);
        init.AddComponent<Init>().gameManager = manager;
        init.SetActive(true);
    }

    // Starts inactive: a prefab stays so, out of the scene until copied; the player wakes once set up.
    static GameObject Prefab(string name, string tag, bool collider)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.tag = tag;
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        if (collider) prefab.AddComponent<BoxCollider2D>();
        return prefab;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Holds one key's axes for the rest time (0.5 s), then lets the moves finish.</summary>
    public static void Press(char key)
    {
        int direction = "wasd".IndexOf(key);
        if (direction < 0) return;
        Engine.SetAxis("Horizontal", direction == 1 ? -1 : direction == 3 ? 1 : 0);
        Engine.SetAxis("Vertical", direction == 0 ? 1 : direction == 2 ? -1 : 0);
        Engine.Frame(0.5f);
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
        Engine.Frame(0.125f);
    }

    /// <summary>The 10x10 map, top row first, then the texts shown.</summary>
    public static string Screen()
    {
        var cells = new int[10, 10];
        foreach (var renderer in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            int x = (int)Math.Round(renderer.transform.position.x), y = (int)Math.Round(renderer.transform.position.y);
            cells[x, y] = Math.Max(cells[x, y], Array.IndexOf(Sprites, renderer.sprite.name) + 1);
        }
        var screen = new StringBuilder();
        for (int y = 9; y >= 0; y--)
            screen.AppendLine(string.Concat(Enumerable.Range(0, 10).Select(x => Characters[cells[x, y]])));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) screen.AppendLine(text.text);
        return screen.ToString();
    }
}
