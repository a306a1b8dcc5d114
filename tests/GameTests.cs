/*
 * Plays both scenes through Host's command text and checks positions, flags, HP and animator
 * parameters after fixed runs of frames. The constructor resets the static engine and loads scene
 * 0, so every test starts on the Menu; Round joins players there and switches to Game. Do asserts
 * that each command answers nothing, so an unknown command, a missing method or a caught exception
 * fails the test at that command. Time moves only through run commands, at 0.02 s a frame, so "run
 * 0.1" is five frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: each test starts afresh from the start's Menu scene, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // Reset first drops every object, pending Invoke, trigger contact and input; registering
        // again only overwrites the same two indexes.
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.Equal("", Host.Do(line));
    }

    static GameObject Find(string name) => Host.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static Vector3 At(string name) => Find(name).transform.position;
    static bool[] JoinButtons() => Enumerable.Range(1, 4).Select(n => Find("Join" + n).activeSelf).ToArray();

    static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) =>
        Assert.True((expected - actual).sqrMagnitude <= within * within, $"expected {expected}, got {actual}");

    static void Near(float expected, float actual, float within = 0.5f) =>
        Assert.True(Math.Abs(expected - actual) <= within, $"expected {expected}, got {actual}");

    // Where a facing of that many degrees points.
    static Vector3 Facing(float degrees) => new Vector3(MathF.Sin(degrees * MathF.PI / 180), 0, MathF.Cos(degrees * MathF.PI / 180));

    /// <summary>
    /// Invariant text keeps the decimal point that Host's Number parses.
    /// </summary>
    static string Run(float seconds) => FormattableString.Invariant($"run {seconds}");
    static string Move(string name, Vector3 p) => FormattableString.Invariant($"move {name} {p.x} {p.y} {p.z}");

    // Joins those players on the menu and starts the round.
    static void Round(params int[] players)
    {
        // The 0.1 s wait matters, because the join test shows that a press in the first frame
        // after the buttons show is not counted. A press is down only on the next frame, hence the
        // run 0.02 before the scene change and the frame after it.
        Do("click ActivePlayers CanMove true", "run 0.1");
        foreach (int n in players) Do("press Submit" + n);
        Do("run 0.02", "click MenuCamera ChangeScene Game", "run 0.02");
    }

    [Fact]
    public void Join_counts_each_player_once_from_0_1_s_after_the_buttons_show()
    {
        Do("click ActivePlayers CanMove true", "press Submit2", "run 0.02");
        Assert.Equal(new[] { true, true, true, true }, JoinButtons());
        // After 0.1 s, Submit1 and Submit3 join and hide Join1 and Join3; the second Submit1 adds
        // nothing and the early Submit2 was never counted, so the count is 2.
        Do("run 0.1", "press Submit1", "press Submit3", "run 0.02", "press Submit1", "run 0.02");
        Assert.Equal(new[] { false, true, false, true }, JoinButtons());
        Assert.Equal("2", Host.Do("click ActivePlayers GetPlayerCount"));
        Do("click ActivePlayers CanMove false");
        Assert.DoesNotContain(true, JoinButtons());
    }

    [Fact]
    public void Menu_camera_eases_to_a_location_and_Cancel_goes_home_and_hides_the_buttons()
    {
        Do("click ActivePlayers CanMove true", "run 0.1", "press Submit1", "click MenuCamera GoToLocation Players", "run 10");
        Near(At("Players"), At("MenuCamera"));
        var look = At("PlayersLook") - At("MenuCamera");
        Near(look / MathF.Sqrt(look.sqrMagnitude), Find("MenuCamera").transform.forward);
        Do("press Cancel", "run 10");
        Near(At("Home"), At("MenuCamera"));
        Assert.DoesNotContain(true, JoinButtons());
        // A count of 0 shows that Cancel also dropped the player who had joined.
        Do("click ActivePlayers CanMove true");
        Assert.Equal("0", Host.Do("click ActivePlayers GetPlayerCount"));
    }

    [Fact]
    public void An_unknown_location_logs_an_error_and_goes_to_location_0()
    {
        TextWriter console = Console.Out, log = new StringWriter();
        // Debug.LogError writes to the console in the stub, so the console is captured here and
        // put back before the asserts.
        Console.SetOut(log);
        Do("click MenuCamera GoToLocation Players", "run 10", "click MenuCamera GoToLocation Nowhere", "run 10");
        Console.SetOut(console);
        Assert.Contains("Error: Camera has no focus position", log.ToString());
        Near(At("Home"), At("MenuCamera"));
    }

    [Fact]
    public void A_round_puts_the_joined_crabs_on_distinct_spawn_points_and_a_crab_below_deathLine_is_out()
    {
        Round(1, 2, 3, 4);
        // Object's == counts a destroyed object as null, so this holds once the Menu's
        // ActivePlayers is gone.
        Assert.True(ActivePlayers.instance == null);
        for (int load = 0; load < 5; load++)
        {
            var spawns = Enumerable.Range(1, 4).Select(n => Find("Spawn" + n)).ToList();
            Assert.All(spawns, s => Assert.False(s.activeSelf));
            // Positions are compared as sorted text rounded to two places, so any assignment of
            // crabs to the four distinct points passes.
            Assert.Equal(spawns.Select(s => s.transform.position.ToString()).OrderBy(p => p),
                Enumerable.Range(1, 4).Select(n => At("Crab" + n).ToString()).OrderBy(p => p));
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            Engine.Frame();
        }
        // y = -3 is below deathLine -2, so one frame puts Crab1 out while Crab2 stays in.
        Do("move Crab1 0 -3 0", "run 0.02");
        Assert.False(Find("Crab1").activeSelf);
        Assert.True(Find("Crab2").activeSelf);
    }

    [Fact]
    public void The_sticks_move_the_crab_at_4_units_a_second_and_turn_it_beyond_the_dead_zone()
    {
        Round(1, 2);
        // One second of full Horizontal1 moves Crab1 4 units along +x, and full RotHorizontal1
        // turns it to face 90°.
        Do("move Crab1 0 0 0", "axis Horizontal1 1", "axis RotHorizontal1 1", "run 1");
        Near(new Vector3(4, 0, 0), At("Crab1"));
        Assert.True(Get<Animator>("Crab1").parameters["Walk"]);
        Near(Facing(90), Find("Crab1").transform.forward);
        // Stick values of 0.05 lie inside the dead zone, so the facing stays at 90° and Walk turns
        // false.
        Do("axis Horizontal1 0", "axis RotHorizontal1 0.05", "axis RotVertical1 -0.05", "run 1");
        Assert.False(Get<Animator>("Crab1").parameters["Walk"]);
        Near(Facing(90), Find("Crab1").transform.forward);
    }

    [Fact]
    public void A_fall_costs_one_HP_and_puts_the_crab_back_but_at_HP_1_puts_it_out()
    {
        Round(1, 2);
        // A fall to y = -10 takes HP from 3 to 2 and puts the crab at (0, 1, -8).
        Do("move Crab1 0 -10 0", "run 0.02");
        Assert.Equal(2, Get<Player>("Crab1").HP);
        Near(new Vector3(0, 1, -8), At("Crab1"));
        // After two more falls HP reads 1 and the crab is out, so the fall taken at HP 1 puts the
        // crab out without lowering HP.
        Do("move Crab1 0 -10 0", "run 0.02", "move Crab1 0 -10 0", "run 0.02");
        Assert.Equal(1, Get<Player>("Crab1").HP);
        Assert.False(Find("Crab1").activeSelf);
    }

    [Fact]
    public void An_attack_stuns_and_pushes_the_crab_ahead_until_stunTime_ends()
    {
        Round(1, 2);
        Do("move Crab1 0 0 0", "move Crab2 0 0 1", "press Atack1", "run 0.02");
        Assert.True(Get<Animator>("Crab1").parameters["Hit"]);
        Assert.True(Get<PlayerMovement>("Crab2").hit);
        Assert.True(Find("Stun2").activeSelf);
        Do("axis Horizontal2 1", "run 0.5");
        // While Crab2 is stunned, its stick moves it nothing across (x stays exactly 0), and the
        // push alone carries it past z = 1.05.
        Assert.Equal(0, At("Crab2").x);
        Assert.True(At("Crab2").z > 1.05f);
        Do("run 0.5");
        Assert.False(Get<PlayerMovement>("Crab2").hit);
        Assert.False(Find("Stun2").activeSelf);
        Do("run 0.1");
        Assert.True(At("Crab2").x > 0.3f);
    }

    [Fact]
    public void A_stunned_crab_cannot_strike()
    {
        Round(1, 2);
        // RotVertical2 -1 for 1 s turns Crab2 toward Crab1 at -z; Atack1 then stuns Crab2, so its
        // Atack2 a frame later lands nothing.
        Do("move Crab1 0 0 0", "move Crab2 0 0 1", "axis RotVertical2 -1", "run 1", "press Atack1", "run 0.02", "press Atack2", "run 0.02");
        Assert.False(Get<PlayerMovement>("Crab1").hit);
        Assert.False(Get<Animator>("Crab2").parameters.ContainsKey("Hit"));
        Do("run 1", "press Atack2", "run 0.02");
        Assert.True(Get<PlayerMovement>("Crab1").hit);
    }

    [Fact]
    public void The_stun_effect_turns_about_its_up_axis_at_rotation_degrees_a_second()
    {
        Round(1, 2);
        Find("Stun1").SetActive(true);
        Do("run 0.2");
        // 0.2 s at 360° a second is 72°, a forward of about (0.951, 0, 0.309).
        Near(Facing(72), Find("Stun1").transform.forward, 0.001f);
    }

    [Fact]
    public void The_wave_hurts_crabs_in_its_box_then_resets_to_the_angle_picked_and_moves_backward()
    {
        Round(1, 2, 3);
        var wave = Get<Wave>("Wave");
        float interval = wave.timeToWave;
        // Two frames at z = 12, inside the wave's box, leave HP at 1, and a third frame puts Crab1
        // out.
        Do("move Crab1 0 0 12", "run 0.04");
        Assert.Equal(1, Get<Player>("Crab1").HP);
        Do("run 0.02");
        Assert.False(Find("Crab1").activeSelf);
        Do("run 3");
        // 0.04 + 0.02 + 3 s is 3.06 s, the amount timeToWave has counted down.
        Near(interval - 3.06f, wave.timeToWave, 0.01f);
        float angle = wave.angle;
        Assert.Equal(0, angle % 45);
        // Run is built from timeToWave before any command runs, so this waits until 0.1 s past the
        // wave.
        Do(Run(wave.timeToWave + 0.1f));
        Near(Facing(angle), Find("Wave").transform.forward);
        Assert.InRange(wave.timeToWave, 14.8f, 20);
        Do("run 1");
        // One second later the wave sits 4.4 units from the origin, opposite its new facing.
        Near(Facing(angle) * -4.4f, At("Wave"), 0.2f);
    }

    [Fact]
    public void A_defender_wanders_then_stops_with_its_shield_up_before_the_wave_and_walks_again_3_s_after()
    {
        Round(1, 2);
        var wave = Get<Wave>("Wave");
        var defender = Find("Defender").transform;
        var start = defender.position;
        Do("run 1");
        Assert.True((defender.position - start).sqrMagnitude > 0.01f);
        Assert.False(Find("Shield").activeSelf);
        // At 9.9 s before the wave, the shield is up and the defender faces the wave's angle.
        Do(Run(wave.timeToWave - 9.9f));
        Assert.True(Find("Shield").activeSelf);
        Near(Facing(wave.angle), defender.forward);
        var stopped = defender.position;
        Do(Run(wave.timeToWave + 0.1f));
        // Through the wave the defender holds still and keeps its shield up; 3 s later the shield
        // drops, and the defender walks again.
        Near(stopped, defender.position, 0.001f);
        Assert.True(Find("Shield").activeSelf);
        Do("run 3");
        Assert.False(Find("Shield").activeSelf);
        Do("run 1");
        Assert.True((defender.position - stopped).sqrMagnitude > 0.01f);
    }

    // Runs until the shield is up, puts the defender clear of the wave, and Crab1 in its shield.
    static Vector3 Shelter()
    {
        Round(1, 2, 3);
        var shelter = new Vector3(0, 0, -6);
        // Every string is built before any command runs, so timeToWave is read only once; the two
        // frames after the moves let the trigger contact register.
        Do(Run(Get<Wave>("Wave").timeToWave - 9.5f), Move("Defender", shelter), Move("Crab1", shelter), "run 0.04");
        return shelter;
    }

    [Fact]
    public void A_crab_in_a_raised_shield_is_defended_and_lights_it_until_it_leaves()
    {
        Shelter();
        Assert.True(Get<Player>("Crab1").defend);
        Assert.True(Get<Shield>("Shield").isDefending);
        Assert.Equal("on", Get<SpriteRenderer>("Shield").sprite.name);
        // The origin is 6 units from the shelter, beyond the shield's 1.5 radius, so the contact
        // ends.
        Do("move Crab1 0 0 0", "run 0.04");
        Assert.False(Get<Player>("Crab1").defend);
        Assert.False(Get<Shield>("Shield").isDefending);
        Assert.Equal("off", Get<SpriteRenderer>("Shield").sprite.name);
    }

    [Fact]
    public void A_defended_crab_takes_no_harm_from_the_wave()
    {
        var shelter = Shelter();
        // Crab2, 10 units to the side, is outside the shield, and the wave is put 12 units behind
        // the shelter; after two frames Crab1 still has 3 HP while Crab2 is down to 1.
        Do(Move("Crab2", shelter + new Vector3(10, 0, 0)), Move("Wave", shelter - new Vector3(0, 0, 12)), "run 0.04");
        Assert.Equal(3, Get<Player>("Crab1").HP);
        Assert.Equal(1, Get<Player>("Crab2").HP);
    }

    [Fact]
    public void The_wind_sock_eases_toward_the_wave_angle_less_90()
    {
        Round(1, 2);
        Do("run 10");
        Near(Facing(Get<Wave>("Wave").angle - 90), Find("Biruta").transform.forward, 0.01f);
    }

    [Fact]
    public void The_game_camera_frames_the_active_crabs_and_the_last_one_wins_and_restarts_the_round()
    {
        Round(1, 2, 3);
        Do("click CameraRig SetStartPositionAndSize");
        var crabs = new[] { At("Crab1"), At("Crab2"), At("Crab3") };
        var centre = (crabs[0] + crabs[1] + crabs[2]) / 3;
        Near(new Vector3(centre.x, 20, centre.z), At("CameraRig"));
        // The expected size is the largest offset from the centre, with x offsets divided by the
        // 16:9 aspect, plus 4.
        float size = crabs.Max(c => Math.Max(Math.Abs(c.z - centre.z), Math.Abs(c.x - centre.x) / (16f / 9))) + 4;
        Near(size, Get<Camera>("Camera").orthographicSize, 0.01f);
        Do("move Crab1 0 0 0", "move Crab2 1 0 1", "move Crab3 0 -3 0", "run 3");
        // Crab3 is below deathLine and out, so the centre is the midpoint of (0, 0, 0) and (1, 0,
        // 1).
        Near(new Vector3(0.5f, 20, 0.5f), At("CameraRig"));
        Near(6.5f, Get<Camera>("Camera").orthographicSize, 0.01f);
        var youWin = Find("YouWin");
        Do("move Crab2 0 -3 0", "run 0.04");
        Assert.True(youWin.activeSelf);
        Do("run 5");
        // The reference kept from before the restart is now destroyed, and Object's == counts it
        // as null; the new scene has its own hidden YouWin.
        Assert.True(youWin == null);
        Assert.False(Find("YouWin").activeSelf);
        Assert.True(Find("Crab2").activeSelf);
    }
}
