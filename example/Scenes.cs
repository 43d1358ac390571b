/*
 * Builds each scene's objects in code. Register hands SceneManager four named builders in build
 * order, and LoadScene runs the chosen one after clearing the old scene. The builders make scripts
 * with Add, UI objects with Ui and prefabs with Prefab or Indicator, then set the fields an
 * inspector would. Prefabs leave the scene list at once, so only their Instantiate copies start
 * and update. Player, cars, items and map all use the same grid constants, so they agree on where
 * crossroads lie.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The four scenes in build order, built with the stand-in's own calls: the scripts, their
/// inspector values, prefabs and UI objects. Art, sound and layout are blank placeholders.
/// </summary>
public static class Scenes
{
    // A 6x6 grid of crossroads one unit apart, centred on the origin.
    const float first = -2.5f, last = 2.5f, step = 1;

    public static void Register()
    {
        // Index 0 is home, which Program loads first. The tests load scenes by these indices, so
        // the order matters.
        SceneManager.scenes = new (string, Action)[] { ("home", Home), ("game", Game), ("skins", Skins), ("ranking", Ranking) };
    }

    static void Home()
    {
        // No reference is kept; the GameObject constructor itself adds the object to
        // Engine.objects.
        new GameObject("SceneController", typeof(SceneController));
        new GameObject("music", typeof(AudioSource), typeof(music));
        Add<PlayerInfo>("PlayerInfo").goldText = Ui<Text>("goldText", null);
    }

    static void Game()
    {
        // Tagged MainCamera so that Camera.main finds it. The camera stays at the origin, so a
        // screen point equals the same world point.
        new GameObject("camera", typeof(Camera)) { tag = "MainCamera" };
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        var map = new GameObject("map").transform;
        // Makes 36 crossroads, with x and y each running -2.5, -1.5 and so on to 2.5. Each is
        // parented to map, whose children later give the item spawner its spots.
        for (int i = 0; i < 6; i++)
            for (int j = 0; j < 6; j++)
                Place(new GameObject("crossroad"), first + i * step, first + j * step).transform.SetParent(map);

        var gameManager = Add<GameManager>("GameManager");
        gameManager.surviveTime = Ui<Text>("surviveTime", canvas);
        gameManager.goldText = Ui<Text>("goldText", canvas);
        gameManager.panel = Ui<Image>("panel", canvas).gameObject;
        // The buttons are children of panel, so deactivating panel also makes them inactive
        // through activeInHierarchy.
        gameManager.restartButton = Ui<Button>("restartButton", gameManager.panel.transform, typeof(Image));
        gameManager.returnButton = Ui<Button>("returnButton", gameManager.panel.transform, typeof(Image));
        gameManager.GoldTimeRatio = 2;

        var playerObject = new GameObject("player", typeof(Animator), typeof(SpriteRenderer), typeof(Collider2D), typeof(player)) { tag = "Player" };
        // The player starts at (-0.5, -2.5): the bottom row, third of six columns.
        var p = Place(playerObject, -0.5f, first).GetComponent<player>();
        // The player's bounds and step match the crossroads, from -2.5 to 2.5 in steps of 1 on
        // both axes.
        p.xMin = p.yMin = first;
        p.xMax = p.yMax = last;
        p.xStep = p.yStep = step;
        p.MoveCoolDown = 0.2f;
        p.unhurtableTime = 2;
        p.policedTime = 5;
        p.gameManager = gameManager;
        p.policeCoolDownInd_prefab = Indicator();

        var cars = Add<spawner>("spawner");
        cars.xStart = cars.yStart = first;
        cars.xStep = cars.yStep = step;
        cars.car_speed = 2;
        // The second argument is the tag. Spawned copies carry the tag "car", which the tests look
        // up.
        cars.car_prefab = Prefab("car", "car", typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator), typeof(car));
        cars.spawnCoolDownStart = 2;
        cars.spawnCoolDownHard = 0.5f;
        cars.spawnCoolDownBottom = 0.5f;

        var items = Add<itemSpawner>("itemSpawner");
        items.helmet_prefab = Prefab("helmet", "helmet", typeof(Collider2D));
        items.police_prefab = Prefab("police", "police", typeof(Collider2D));
        items.grandma_prefab = Prefab("grandma", "grandma", typeof(Collider2D), typeof(grandma));
        // The grandma script is set up on the prefab itself. Each Instantiate copy takes xStep and
        // yStep with it through the memberwise clone.
        var walker = items.grandma_prefab.GetComponent<grandma>();
        walker.xStep = walker.yStep = step;
        items.goal_prefab = Prefab("goal", "goal");
        // GetComponentsInChildren lists map's own Transform first. Skip(1) leaves the 36 crossroad
        // transforms in creation order.
        items.map = map.gameObject.GetComponentsInChildren<Transform>().Skip(1).ToArray();
        items.leastHelmetInt = 10;
        items.leastPoliceInt = 15;
        items.leastGrandmaInt = 8;
        items.helmetProb = items.policeProb = items.grandmaProb = 0.01f;
        items.xStart = items.yStart = first;
        items.xStep = items.yStep = step;

        var skills = Add<SkillManager>("SkillManager");
        // Prefab always sets a tag, so the default "Untagged" is passed.
        var slower = Prefab("slower", "Untagged", typeof(Slower)).GetComponent<Slower>();
        slower.slowInd_prefab = Indicator();
        slower.slowerCoolDown = 10;
        slower.slowTime = 3;
        slower.breakScale = 2;
        // The skill is handed over as its prefab GameObject. The script fields set above travel
        // with every clone of it.
        skills.slower = slower.gameObject;
        var kicker = Prefab("kicker", "Untagged", typeof(Kicker)).GetComponent<Kicker>();
        kicker.feet_prefab = Prefab("feet", "Untagged", typeof(Collider2D), typeof(feet));
        kicker.kickInd_prefab = Indicator();
        kicker.kickCoolDown = 5;
        skills.kicker = kicker.gameObject;
        var teleporter = Prefab("teleport", "Untagged", typeof(Teleporter)).GetComponent<Teleporter>();
        teleporter.teleportInd_prefab = Indicator();
        teleporter.teleportCoolDown = 8;
        skills.teleport = teleporter.gameObject;
    }

    static void Skins()
    {
        var shop = Add<SkinManager>("SkinManager");
        shop.goldText = Ui<Text>("goldText", null);
        shop.apply = Ui<Button>("apply", null, typeof(Image));
        // One price per skin, for indices 0 to 3.
        shop.SkinGold = new[] { 0, 2, 4, 6 };
        new GameObject("SkinPreviewer", typeof(Animator), typeof(SkinPreviewer));
    }

    static void Ranking()
    {
        // Makes five root Text rows named "rank 1" to "rank 5", in that order.
        Add<RankManager>("RankManager").RankText = Enumerable.Range(1, 5).Select(i => Ui<Text>("rank " + i, null)).ToArray();
    }

    /// <summary>
    /// Creates an object holding just T in the current scene and returns that component.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// T comes before the extra types. Any Graphic among the types gives the object a
    /// RectTransform, and a null parent leaves it at the root.
    /// </summary>
    static T Ui<T>(string name, Transform parent, params Type[] others) where T : Component
    {
        var g = new GameObject(name, others.Prepend(typeof(T)).ToArray());
        g.transform.SetParent(parent);
        return g.GetComponent<T>();
    }

    static GameObject Place(GameObject g, float x, float y)
    {
        // These are world positions. SetParent keeps them when the crossroads later move under
        // map.
        g.transform.position = new Vector3(x, y);
        return g;
    }

    static GameObject Prefab(string name, string tag, params Type[] types)
    {
        // The object is first built in the scene and then removed with its children, so it gets no
        // Start or Update until cloned.
        return Engine.Prefab(new GameObject(name, types) { tag = tag });
    }

    // An indicator: an Image whose one child Image is the fill.
    static Image Indicator()
    {
        // Frame and fill are built as scene objects, then Engine.Prefab removes both. A clone of
        // the frame brings its fill along as child 0, which the tests reach with GetChild(0).
        var frame = new GameObject("indicator", typeof(Image));
        new GameObject("fill", typeof(Image)).transform.SetParent(frame.transform);
        return Engine.Prefab(frame).GetComponent<Image>();
    }
}
