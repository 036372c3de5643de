/*
 * Drives scene 0 through Scene0.Press and Engine.Frame, then checks positions, shown texts, counts
 * of sprite renderers by tag, and the sound lines the AudioSource stub writes to the console. The
 * engine's objects, timers and axes are static and shared, so each test's constructor redirects
 * the console, resets the PlayerPrefs key, registers the builder and reloads scene 0. The first
 * test confirms that this load gives day 1 and Food:100, with the player starting at (1,1).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, through scene 0 as the start builds it; each starts a new game as the game does.</summary>
public class JobTests
{
    /// <summary>
    /// Collects every console line of the test, so sound lines like "sound: chop..." can be
    /// searched afterwards.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        PlayerPrefs.SetInt("next", 0);
        Engine.Scenes[0] = Scene0.Build;
        Engine.Load(0);
    }

    static MapManager Map => GameManager.Instance.GetComponent<MapManager>();
    static GameObject Player => GameObject.Find("Player");
    static (float, float) At(GameObject thing) => (thing.transform.position.x, thing.transform.position.y);
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Count(string tag) => UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.tag == tag);
    static void Keys(string keys) { foreach (char key in keys) Scene0.Press(key); }

    /// <summary>
    /// Instantiate gives an active copy even of an inactive prefab, so the placed thing is at once
    /// seen by FindObjectsOfType and by Linecast.
    /// </summary>
    static GameObject Place(GameObject prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);

    [Fact]
    public void Start_makes_one_manager_and_the_first_map()
    {
        Engine.Load(0);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        // The outer ring of a 10x10 map has 4 × 10 − 4 = 36 cells.
        Assert.Equal(36, Count("borderwall"));
        Assert.InRange(Count("wall"), 4, 10);
        Assert.Equal((8f, 8f), At(GameObject.Find("exit")));
        Assert.Equal("Food:100", Shown("FoodText"));
        Assert.Equal("Day:1", Shown("DayText"));
        Assert.Null(GameObject.Find("EndImage"));
    }

    [Fact]
    public void Step_moves_one_cell_at_most_every_half_second_and_turns_round()
    {
        Engine.SetAxis("Horizontal", 1);
        Engine.SetAxis("Vertical", 1);
        // A 0.5 s frame with both axes held, then a 0.25 s frame; the player still ends only one
        // cell right, at (2,1), and food drops 100 → 99.
        Engine.Frame(0.5f);
        Engine.Frame(0.25f);
        Assert.Equal((2f, 1f), At(Player));
        Assert.Equal("-1 Food:99", Shown("FoodText"));
        Keys("a");
        Assert.Equal(180, Player.transform.localEulerAngles.y);
        Keys("d");
        Assert.Equal(0, Player.transform.localEulerAngles.y);
    }

    [Fact]
    public void Border_blocks_and_the_turn_costs_food()
    {
        Keys("s");
        Assert.Equal((1f, 1f), At(Player));
        Assert.Equal("-1 Food:99", Shown("FoodText"));
    }

    [Fact]
    public void Wall_is_damaged_then_destroyed_while_the_player_stays()
    {
        var brick = Place(Map.WallPrfs[0], 2, 1);
        Keys("d");
        Assert.Equal("damaged", brick.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("sound: chop", output.ToString());
        Keys("d");
        Assert.DoesNotContain(brick.GetComponent<wall>(), UnityEngine.Object.FindObjectsOfType<wall>());
        Assert.Equal((1f, 1f), At(Player));
    }

    [Fact]
    public void Food_and_soda_are_eaten_by_stepping_onto_them()
    {
        // Food goes 100 − 1 + 10 = 109 after the first step, then 109 − 1 + 20 = 128 after the
        // second.
        Place(Map.FoodPrfs[0], 2, 1);
        Place(Map.FoodPrfs[1], 3, 1);
        Keys("d");
        Assert.Equal("+10 Food:109", Shown("FoodText"));
        Keys("d");
        Assert.Equal("+20 Food:128", Shown("FoodText"));
        Assert.Equal((3f, 1f), At(Player));
        Assert.Equal(0, Count("food") + Count("soda"));
        Assert.Contains("sound: soda", output.ToString());
    }

    [Fact]
    public void Enemies_step_on_every_second_move_along_the_longer_axis_eat_and_are_blocked()
    {
        var enemy = Place(Map.EnemyPrfs[0], 8, 1);
        Place(Map.FoodPrfs[1], 7, 1);
        Keys("ww");
        Assert.Equal((7f, 1f), At(enemy));
        Assert.Equal(0, Count("soda"));
        Place(Map.WallPrfs[0], 6, 1);
        Keys("ww");
        Assert.Equal((7f, 1f), At(enemy));
    }

    [Fact]
    public void Enemy_next_to_the_player_or_walked_into_attacks()
    {
        // Food goes 100 − 2 for the moves − 3 × 10 for the attacks = 68.
        Place(Map.EnemyPrfs[0], 1, 2);
        Keys("ww");
        // Two moves, two bumps and one enemy turn next to the player.
        Assert.Equal("-10 Food:68", Shown("FoodText"));
        Assert.Equal((1f, 1f), At(Player));
        Assert.Contains("sound: enemyAttack", output.ToString());
    }

    [Fact]
    public void Exit_loads_the_next_day_with_the_food_kept_and_more_on_the_map()
    {
        // From (1,1), seven moves up and seven right reach the exit at (8,8), and 100 − 14 leaves
        // 86.
        Keys("wwwwwwwddddddd");
        Assert.Equal("Day:2", Shown("DayText"));
        Assert.Equal("Food:86", Shown("FoodText"));
        Assert.Equal((1f, 1f), At(Player));
        Assert.Equal(1, Count("food") + Count("soda"));
        Keys("wwwwwwwddddddd");
        Assert.Equal("Day:3", Shown("DayText"));
        Assert.Equal(1, Count("Enemy"));
    }

    [Fact]
    public void Exit_reached_with_the_last_food_starves_instead()
    {
        // Each of the 86 moves down is blocked by the border but still costs one food, leaving 14
        // for the 14 moves to the exit.
        Keys(new string('s', 86) + "wwwwwwwddddddd");
        Assert.Equal("你因缺少食物被饿死了...\n存活1天", Shown("EndText"));
        // One second later the game has restarted at day 1 with 100 food.
        Engine.Frame(1);
        Assert.Equal("Day:1", Shown("DayText"));
        Assert.Equal("Food:100", Shown("FoodText"));
    }

    [Fact]
    public void Starving_ends_the_game_and_restarts_it_a_second_later()
    {
        // Day 2 starts with 86 food, which the 86 blocked moves down use up.
        Keys("wwwwwwwddddddd" + new string('s', 86));
        Assert.Contains("sound stopped: music", output.ToString());
        Assert.Contains("sound: die", output.ToString());
        Assert.Equal("你因缺少食物被饿死了...\n存活2天", Shown("EndText"));
        Keys("d");
        Assert.Equal((1f, 1f), At(Player));
        Assert.Equal("-1 Food:0", Shown("FoodText"));
        Engine.Frame(1);
        Assert.Equal("Food:100", Shown("FoodText"));
        Assert.Equal("Day:1", Shown("DayText"));
        Assert.Null(GameObject.Find("EndImage"));
    }
}
