using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of loading the game's scene: builds each object that the scripts use, named,
/// tagged and wired as their fields ask. It starts as the menu.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Builds the whole scene and returns its controller; the tests call it again for each fresh
    /// scene. Objects are found later by these names, so a rename breaks every lookup.
    /// </summary>
    public static GameplayController Build()
    {
        Engine.LoadScene();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // One world unit is 48 pixels at 800 by 480, so the scaled touch buttons stay under the
        // same touches on any screen.
        camera.AddComponent<Camera>().orthographicSize = Screen.height / 96f;

        // The floor's top is at -3.5 + 0.5 = -3, where the one-unit pirates at y -2.5 stand.
        Box("Platform", "Ground", new Vector3(0, 0), new Vector2(6, 0.5f));
        Box("Floor", "Ground 0", new Vector3(0, -3.5f), new Vector2(17, 1));
        // The walls at x -8 and 8 sit just inside the 800 by 480 view, which is 16.7 units wide.
        Box("Left Wall", "ChangeDirection", new Vector3(-8, 0), new Vector2(0.5f, 10));
        Box("Right Wall", "ChangeDirection", new Vector3(8, 0), new Vector2(0.5f, 10));

        // Both pirates share both bullets, so the bullets must exist before either pirate is made.
        Bullet bullet1 = MakeBullet("Bullet 1"), bullet2 = MakeBullet("Bullet 2");
        Arrow redArrow, blueArrow;
        Red red = MakePirate<Red>("Red", 5, -1.5f, bullet1, bullet2, out redArrow);
        Blue blue = MakePirate<Blue>("Blue", -5, 1.5f, bullet1, bullet2, out blueArrow);
        // The AI sits under Blue and starts inactive, so Blue is a player until the AI is switched
        // on.
        GameObject ai = Child(blue.gameObject, "AI");
        ai.SetActive(false);
        ai.AddComponent<AI>().Set("blue", blue).Set("red", red).Set("arrow", blueArrow)
            .Set("bullet1", bullet1).Set("bullet2", bullet2).Set("bullet", bullet1)
            .Set("timeWaitAttack", 0.5f).Set("timeWaitJump", 0.5f).Set("rangeAttack", 8f)
            .Set("angleJumpMin", 20f).Set("angleJumpMax", 80f);

        // Touch buttons: Red's at the right of the screen's bottom, Blue's at the left.
        GameObject redButton = Box("Red Button", "Untagged", new Vector3(6.5f, -4.5f), new Vector2(2, 0.8f));
        // Centred at (-6.5, -4.5), this is 88 by 24 pixels at 800 by 480: (-6.5 + 8.33) * 48 and
        // (-4.5 + 5) * 48.
        GameObject blueButton = Box("Blue Button", "Untagged", new Vector3(-6.5f, -4.5f), new Vector2(2, 0.8f));
        redButton.AddComponent<SpriteRenderer>();
        blueButton.AddComponent<SpriteRenderer>();
        // Blue's button starts hidden.
        blueButton.SetActive(false);
        new GameObject("Canvas").AddComponent<CanvasScale>().Set("objects", new[] { redButton, blueButton });

        GameObject playPanel = new GameObject("Play Panel");
        GameObject startPanel = new GameObject("Start Panel");
        GameObject winPanel = new GameObject("Win Panel");
        GameObject pausePanel = new GameObject("Pause Panel");
        MakeText(startPanel, "Menu", "1 vs 1   1 vs Com   Rate");
        MakeText(pausePanel, "Paused", "Resume   Home");
        // Only the start panel's menu shows at first.
        winPanel.SetActive(false);
        pausePanel.SetActive(false);
        Text startText = MakeText(playPanel, "Start Text", "");
        startText.gameObject.SetActive(false);

        GameObject explosion = new GameObject("Explosion", true);
        explosion.AddComponent<SpriteRenderer>();
        // The explosion is a template; copies of it are named "Explosion(Clone)" and last one
        // second.
        explosion.AddComponent<DestroyMe>().AliveTime = 1;

        GameObject controller = new GameObject("Gameplay Controller");
        new GameObject("Input Controller").AddComponent<InputController>().Set("blue", blue).Set("red", red);
        new GameObject("Admob").AddComponent<Admob>();
        // The three waits are 2 s before the next round, 3 s before a finished match can restart,
        // and 4 s for the countdown.
        return controller.AddComponent<GameplayController>().Set("red", red).Set("blue", blue)
            .Set("redPos", SpawnPoints("Red Pos", 1)).Set("bluePos", SpawnPoints("Blue Pos", -1))
            .Set("redButtonAnim", redButton.AddComponent<Animator>())
            .Set("blueButtonAnim", blueButton.AddComponent<Animator>())
            .Set("stepSource", Child(controller, "Step Audio").AddComponent<AudioSource>())
            .Set("audioSource", controller.AddComponent<AudioSource>()).Set("startButtonClip", new AudioClip())
            .Set("playPanel", playPanel).Set("winPanel", winPanel).Set("startPanel", startPanel)
            .Set("pausePanel", pausePanel).Set("blueButton", blueButton).Set("ai", ai)
            .Set("winText", MakeText(winPanel, "Win Text", "")).Set("restartText", MakeText(winPanel, "Restart Text", ""))
            .Set("redScoreText", MakeText(playPanel, "Red Score", "0"))
            .Set("blueScoreText", MakeText(playPanel, "Blue Score", "0")).Set("startText", startText)
            .Set("timeWaitNext", 2f).Set("timeWaitNew", 3f).Set("timeWaitStart", 4f).Set("explosion", explosion);
    }

    // A pirate faces the way it moves; its arrow and bullet positions are its children.
    static T MakePirate<T>(string name, float x, float move, Bullet bullet1, Bullet bullet2, out Arrow arrow) where T : Pirate, new()
    {
        // Each pirate's tag is its name.
        GameObject go = Box(name, name, new Vector3(x, -2.5f), new Vector2(1, 1));
        // Red moves with -1 and so is flipped to face left. Blue moves with 1 and faces right.
        go.AddComponent<SpriteRenderer>().flipX = move < 0;
        GameObject arrowObject = Child(go, name + " Arrow");
        arrowObject.AddComponent<SpriteRenderer>();
        // The arrow starts one unit ahead on the facing side, pointing along it at 0 or 180
        // degrees.
        arrowObject.transform.position = new Vector3(x + (move > 0 ? 1 : -1), -2.5f);
        arrowObject.transform.eulerAngles = new Vector3(0, 0, move > 0 ? 0 : 180);
        GameObject left = Child(go, name + " Bullet Left"), right = Child(go, name + " Bullet Right");
        // The bullets leave 0.6 units to either side and 0.3 above the pirate's middle.
        left.transform.position = new Vector3(x - 0.6f, -2.2f);
        right.transform.position = new Vector3(x + 0.6f, -2.2f);

        // The pirate must exist before its arrow, which refers to it.
        T pirate = go.AddComponent<T>();
        arrow = arrowObject.AddComponent<Arrow>().Set("pirate", pirate).Set("speed", 90f).Set("angleMax", 60f);
        pirate.move = move;
        return pirate.Set("rg", go.AddComponent<Rigidbody2D>()).Set("anim", go.AddComponent<Animator>())
            .Set("spr", go.GetComponent<SpriteRenderer>()).Set("audioSource", go.AddComponent<AudioSource>())
            .Set("jumpClip", new AudioClip()).Set("attackClip", new AudioClip())
            .Set("bulletPosLeft", left.transform).Set("bulletPosRight", right.transform)
            .Set("bullet1", bullet1).Set("bullet2", bullet2).Set("arrow", arrow)
            .Set("jumpSpeed", 8f).Set("speedBullet", 10f);
    }

    static Bullet MakeBullet(string name)
    {
        GameObject go = new GameObject(name);
        go.tag = "Bullet";
        // Bullets start inactive, and GameObject.Find cannot see them until they are thrown.
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        return go.AddComponent<Bullet>().Set("rg", go.AddComponent<Rigidbody2D>()).Set("collider", collider);
    }

    // Four points on the floor, on Red's side (1) or Blue's (-1).
    static Transform[] SpawnPoints(string name, int side)
    {
        Transform[] points = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            points[i] = new GameObject(name + " " + (i + 1)).transform;
            // Red's points are at x 3.5, 4.5, 5.5 and 6.5, and Blue's are the same with minus
            // signs.
            points[i].position = new Vector3(side * (3.5f + i), -2.5f);
        }
        return points;
    }

    static GameObject Box(string name, string tag, Vector3 position, Vector2 size)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    static Text MakeText(GameObject panel, string name, string words)
    {
        Text text = Child(panel, name).AddComponent<Text>();
        text.text = words;
        return text;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        // Each child starts at its parent's place, and callers then set world positions.
        child.transform.position = parent.transform.position;
        return child;
    }
}
