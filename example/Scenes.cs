/*
 * Builds the Menu and Game scenes from code. Register files each builder under its build index, so
 * SceneManager.LoadScene, by index or by name, destroys the previous root objects and then calls
 * it. Each builder creates objects through Make, adds the game's scripts, sets their public fields
 * directly, and passes objects that start inactive through Hidden.
 */
using System.Linq;
using Complete;
using UnityEngine;
using UnityEngine.SceneManagement;

// The Menu and Game scenes, built in code as the game lays them out. The floor is the plane y = 0.
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene the start and the tests load first.
        SceneManager.Register("Menu", 0, Menu);
        SceneManager.Register("Game", 1, Game);
    }

    // Under a parent, the position is the offset from it.
    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var obj = new GameObject(name);
        // The position is set while the object has no parent, so SetParent keeps it as the offset:
        // Stun at (0, 1, 0) under Crab1 at (-4.5, -3, 0) sits at (-4.5, -2, 0).
        obj.transform.position = position;
        if (parent != null) obj.transform.SetParent(parent);
        return obj;
    }

    static GameObject Hidden(GameObject obj)
    {
        // Clears only the object's own flag; its children count as inactive too, because active
        // checks every parent.
        obj.SetActive(false);
        return obj;
    }

    static void Menu()
    {
        var menuCamera = Make("MenuCamera", new Vector3(0, 2, -10)).AddComponent<MenuCamera>();
        menuCamera.looker = Make("Looker").transform;
        menuCamera.camLocations = new[]
        {
            new CameraLocation { Name = "Home", focusLocation = Make("Home", new Vector3(0, 2, -10)).transform, focusLookAt = Make("HomeLook").transform },
            new CameraLocation { Name = "Players", focusLocation = Make("Players", new Vector3(10, 3, 0)).transform, focusLookAt = Make("PlayersLook", new Vector3(10, 0, 6)).transform },
        };
        var activePlayers = Make("ActivePlayers").AddComponent<ActivePlayers>();
        activePlayers.buttons = Enumerable.Range(1, 4).Select(n => Hidden(Make("Join" + n))).ToArray();
    }

    static void Game()
    {
        var wave = Make("Wave").AddComponent<Wave>();
        wave.timeRange = new Vector2(15, 20);
        wave.speed = 4;
        wave.offset = 12;
        wave.boxColl = new Vector3(15, 2, 0.5f);

        // Crabs wait between deathLine and their height: those that nobody plays are put out at the first frame.
        var crabs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // x = 3i - 4.5 gives -4.5, -1.5, 1.5 and 4.5, all at y = -3, which lies between
            // deathLine -2 and height -5.
            var crab = crabs[i] = Make("Crab" + (i + 1), new Vector3(3 * i - 4.5f, -3, 0));
            crab.tag = "crab";
            var animator = crab.AddComponent<Animator>();
            var stun = Hidden(Make("Stun" + (i + 1), new Vector3(0, 1, 0), crab.transform));
            stun.AddComponent<StunFX>().rotation = 360;
            var movement = crab.AddComponent<PlayerMovement>();
            movement.playerNo = i + 1;
            movement.height = -5;
            // Both scripts share the crab's one Animator, so show lists the parameters set by
            // either.
            movement.anim = animator;
            movement.stunFX = stun;
            crab.AddComponent<Player>();
            var knockback = crab.AddComponent<Knockback>();
            knockback.anim = animator;
            knockback.distance = 1;
            knockback.boxColl = new Vector3(0.5f, 0.5f, 0.5f);
        }

        var players = Make("PlayersManager").AddComponent<PLayersManager>();
        players.players = crabs;
        players.deathLine = -2;
        // The four corners (±4, 0, ±4), named Spawn1 to Spawn4 by their index.
        players.spawnPoints = new[] { (-4, -4), (4, -4), (-4, 4), (4, 4) }
            .Select((p, n) => Make("Spawn" + (n + 1), new Vector3(p.Item1, 0, p.Item2)).transform).ToArray();

        var defender = Make("Defender", new Vector3(-7, 0, 7));
        defender.AddComponent<NavMeshAgent>().speed = 2;
        var shield = Make("Shield", Vector3.zero, defender.transform);
        shield.tag = "mob";
        var trigger = shield.AddComponent<CapsuleCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;
        shield.AddComponent<SpriteRenderer>();
        var shieldScript = shield.AddComponent<Shield>();
        shieldScript.off = new Sprite { name = "off" };
        shieldScript.on = new Sprite { name = "on" };
        var defenders = defender.AddComponent<Defenders>();
        defenders.wave = wave.transform;
        defenders.shield = shield;

        Make("Biruta", new Vector3(8, 0, 8)).AddComponent<Biruta>().wave = wave.transform;

        // A top-down rig: the camera's screen x and y are the world's x and z.
        var rig = Make("CameraRig", new Vector3(0, 20, 0));
        // Pitching 90° about x turns the forward axis (0, 0, 1) into (0, -1, 0), so the rig looks
        // straight down from y = 20.
        rig.transform.rotation = Quaternion.Euler(90, 0, 0);
        Make("Camera", Vector3.zero, rig.transform).AddComponent<Camera>();
        var cameraControl = rig.AddComponent<CameraControl>();
        // The targets are all four crabs, whether or not they were joined.
        cameraControl.m_Targets = crabs.Select(c => c.transform).ToArray();
        cameraControl.youWin = Hidden(Make("YouWin"));
    }
}
