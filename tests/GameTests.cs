/*
 * Checks the game's behaviour end to end, building scenes through Scenes.Register and driving
 * frames, keys and the mouse directly. The engine, Unity's random numbers and playergold are all
 * static. So Load resets the saved player data, reseeds and reloads a scene for each test, and the
 * assembly attribute runs tests one at a time. Quiet opens the game scene with spawning held off,
 * so a test sees only the cars and items it adds with Car and Put. Waits count 0.02-second frames
 * and are chosen to fall clearly before or after a cooldown.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, through the scenes that the start registers.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Set by Quiet for the current game scene and read by Car and the skill tests.
    /// </summary>
    static spawner cars;
    static itemSpawner items;

    static void Load(int scene, int gold = 0, int skin = 0)
    {
        playergold.gold = gold;
        playergold.skin = skin;
        // Epsilon marks an empty rank place. The ranking test expects such places to show as blank
        // text.
        playergold.rank = Enumerable.Repeat(Mathf.Epsilon, 5).ToArray();
        playergold.SkinAvailable = new[] { true, false, false, false };
        // Reseeding makes spawn spots and item rolls repeat from run to run.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        // LoadScene kills every root object not marked kept, so earlier tests leave only kept
        // objects behind.
        SceneManager.LoadScene(scene);
    }

    // The game with no cars or items but those a test puts in.
    static player Quiet(int gold = 0, int skin = 0)
    {
        Load(1, gold, skin);
        cars = GameObject.Find("spawner").GetComponent<spawner>();
        items = GameObject.Find("itemSpawner").GetComponent<itemSpawner>();
        // A cooldown of 1e9 seconds pushes the first car far beyond any test's length. Zero
        // chances stop random items.
        cars.spawnCoolDownStart = 1e9f;
        items.helmetProb = items.policeProb = items.grandmaProb = 0;
        // Runs 15 frames before the test acts, longer than the 0.2-second MoveCoolDown that Scenes
        // gives the player.
        Engine.Run(0.3f);
        return GameObject.Find("player").GetComponent<player>();
    }

    static GameObject Put(GameObject prefab, float x, float y)
    {
        // The copy joins the scene, unlike its prefab, so it starts and updates from the next
        // Step.
        var g = Object.Instantiate(prefab);
        g.transform.position = new Vector3(x, y);
        return g;
    }

    static Rigidbody2D Car(float x, float y, float vx, float vy)
    {
        // The car moves from the next Step on, by velocity times 0.02 each frame; at speed 2 that
        // is 0.04 per frame.
        var body = Put(cars.car_prefab, x, y).GetComponent<Rigidbody2D>();
        body.velocity = new Vector3(vx, vy);
        return body;
    }

    static void Press(KeyCode key)
    {
        Input.Hold(key);
        Engine.Step();
        Input.Release(key);
    }

    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void MenusLoadTheirScenes()
    {
        Load(0);
        var menu = Find<SceneController>("SceneController");
        menu.Skin_Scene();
        Assert.Equal("skins", SceneManager.GetActiveScene().name);
        menu.Rank_Scene();
        Assert.Equal("ranking", SceneManager.GetActiveScene().name);
        menu.Back_To_Home();
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        menu.Start_Scene();
        Engine.Run(1);
        var first = GameObject.Find("player");
        // Restart is expected to reload the game scene. The clock returns to 0, the old player
        // tests false as destroyed, and Find returns the new one.
        Find<GameManager>("GameManager").Restart();
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Time.timeSinceLevelLoad);
        Assert.True(!first && GameObject.Find("player"));
        Find<GameManager>("GameManager").Return();
        Assert.Equal("home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ArrowKeyMovesOneCrossroad()
    {
        var p = Quiet();
        Press(KeyCode.UpArrow);
        // From (-0.5, -2.5), one step of 1 up gives y = -1.5.
        Assert.Equal(new Vector3(-0.5f, -1.5f), p.transform.position);
    }

    [Fact]
    public void MovesStayOnTheGridWaitForTheCooldownAndStopWhileWIsHeld()
    {
        var p = Quiet();
        // The player already sits on the bottom row at y = -2.5, so moving down leaves it there.
        Press(KeyCode.DownArrow);
        Assert.Equal(new Vector3(-0.5f, -2.5f), p.transform.position);
        // The two presses come one frame apart, the second within the 0.2-second cooldown, so x
        // goes only from -0.5 to 0.5.
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(0.5f, -2.5f), p.transform.position);
        Engine.Run(0.3f);
        // By now the cooldown has long passed, so holding W is all that keeps the player in place.
        Input.Hold(KeyCode.W);
        Press(KeyCode.RightArrow);
        Input.Release(KeyCode.W);
        Assert.Equal(new Vector3(0.5f, -2.5f), p.transform.position);
    }

    [Fact]
    public void CarsStartJustOffTheGridDrivingAcrossItSoonerAndSooner()
    {
        Load(1);
        var spawn = Find<spawner>("spawner");
        // Unlike Quiet, the spawner runs as Scenes built it. With spawnCoolDownStart at 2, a car
        // is expected by 2.1 seconds.
        Engine.Run(2.1f);
        var car = GameObject.FindGameObjectWithTag("car").GetComponent<Rigidbody2D>();
        var at = car.transform.position;
        var v = car.velocity;
        Assert.Equal(2, v.magnitude, 3);
        // A negative dot product of velocity and position means the car heads towards the centre.
        Assert.True(v.x * at.x + v.y * at.y < 0);
        // Along its way the car sits just past the grid's edge at 2.5. Across its way it lies on a
        // crossroad line, where coordinate + 2.5 is a whole number.
        Assert.InRange(Mathf.Abs(v.x == 0 ? at.y : at.x), 3.3f, 3.5f);
        Assert.Equal(0, ((v.x == 0 ? at.x : at.y) + 2.5f) % 1, 3);
        Engine.Run(1.9f);
        // At 4 seconds the cooldown is expected to have fallen from 2 to 1. By 10 seconds it rests
        // at the 0.5 floor set in Scenes.
        Assert.Equal(1, spawn.spawnCoolDown, 2);
        Engine.Run(6);
        Assert.Equal(0.5f, spawn.spawnCoolDown, 3);
    }

    [Theory]
    [InlineData(2, 0, 0, 1)]
    [InlineData(-2, 0, 0, -0.75f)]
    [InlineData(0, 2, 2, 1)]
    [InlineData(0, -2, 1, 1)]
    public void CarFacesTheWayItDrives(float vx, float vy, int direction, float xScale)
    {
        Quiet();
        // At (20, 20) the car is far from everything, so one frame lets its script act with no
        // collisions.
        var car = Car(20, 20, vx, vy);
        Engine.Step();
        Assert.Equal(direction, car.GetComponent<Animator>().integers["direction"]);
        Assert.Equal(xScale, car.transform.localScale.x);
    }

    [Fact]
    public void CarThatReachesThePlayerEndsTheGame()
    {
        var p = Quiet();
        playergold.rank = new[] { 5, 3, 0.5f, Mathf.Epsilon, Mathf.Epsilon };
        // The car starts 3 units above the player and closes 0.04 per frame. Their radius-0.5
        // circles first overlap at frame 51 of the run, 0.96 apart. That is 15 + 51 = 66 frames,
        // or 1.32 seconds, after load: the time expected to take third place and push 0.5 down.
        Car(-0.5f, 0.5f, 0, -2);
        Engine.Run(1.5f);
        Assert.True(!p);
        var panel = GameObject.Find("panel").GetComponent<Image>();
        // Alpha is expected partway up after 1.5 seconds and settled near 0.8 two seconds later.
        Assert.InRange(panel.color.a, 0.1f, 0.7f);
        Engine.Run(2);
        Assert.InRange(panel.color.a, 0.8f, 0.82f);
        Assert.Equal(new[] { 5, 3, 1.32f, 0.5f, Mathf.Epsilon }, playergold.rank);
    }

    [Fact]
    public void GoldGrowsByOneEachGoldTimeRatioOnTopOfTheStartingGold()
    {
        Quiet(gold: 10);
        Engine.Run(6.8f);
        // Quiet's 0.3 seconds plus 6.8 make 7.1 seconds. At one gold per 2-second GoldTimeRatio
        // that adds 3 to the starting 10.
        Assert.Equal(13, playergold.gold);
        Assert.Equal("13", Find<Text>("goldText").text);
    }

    [Fact]
    public void HelmetTakesAHitThenGuardsForUnhurtableTimeOnly()
    {
        var p = Quiet();
        var helmet = Put(items.helmet_prefab, 0.5f, -2.5f);
        // The helmet lies on the crossroad to the right, so the step lands on it and the next
        // frame is expected to remove it.
        Press(KeyCode.RightArrow);
        Engine.Step();
        Assert.True(!helmet);
        // Each car starts 3 above the player at (0.5, -2.5) and needs 51 of the run's 60 frames to
        // touch it.
        Car(0.5f, 0.5f, 0, -2);
        Engine.Run(1.2f);
        Assert.True(p);
        // A blue channel below 1 is expected while the player is guarded.
        Assert.True(p.GetComponent<SpriteRenderer>().color.b < 1);
        // The second car strikes 1.2 seconds after the first, inside the 2-second unhurtableTime.
        // The third comes 2.4 seconds after the first, with no helmet left.
        Car(0.5f, 0.5f, 0, -2);
        Engine.Run(1.2f);
        Assert.True(p);
        Car(0.5f, 0.5f, 0, -2);
        Engine.Run(1.2f);
        Assert.True(!p);
    }

    [Fact]
    public void PoliceTurnsBackACarWhileItsIndicatorFills()
    {
        var p = Quiet();
        Put(items.police_prefab, 0.5f, -2.5f);
        Press(KeyCode.RightArrow);
        Engine.Step();
        // The car starts 4 above the player and would need 76 frames to touch it. Within 50 frames
        // it is expected to be turned upwards.
        var car = Car(0.5f, 1.5f, 0, -2);
        Engine.Run(1);
        Assert.True(car.velocity.y > 0);
        // Find takes the first live object with this name.
        var frame = Find<Image>("indicator(Clone)");
        var fill = frame.rectTransform.GetChild(0).gameObject.GetComponent<Image>();
        // About 1 second into the 5-second policedTime, the fill is expected near 1/5 = 0.2. The
        // 4.1 seconds after that pass the 5, and frame and fill are expected gone.
        Assert.Equal(0.2f, fill.fillAmount, 1);
        Engine.Run(4.1f);
        Assert.True(p && !frame && !fill);
    }

    [Fact]
    public void GrandmaFollowsOneStepBehindToTheGoal()
    {
        Quiet();
        var goal = Put(items.goal_prefab, 2.5f, -1.5f);
        var grandma = Put(items.grandma_prefab, -1.5f, -2.5f);
        Engine.Run(0.3f);
        // Each press moves the player one crossroad right, and grandma is expected in the
        // crossroad just left. On the third press she is expected at the goal, and 2.1 seconds
        // later both she and the goal are gone.
        Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(-0.5f, -2.5f), grandma.transform.position);
        Engine.Run(0.3f);
        Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(0.5f, -2.5f), grandma.transform.position);
        Engine.Run(0.3f);
        Press(KeyCode.RightArrow);
        Assert.Equal(goal.transform.position, grandma.transform.position);
        Engine.Run(2.1f);
        Assert.True(!grandma && !goal);
    }

    [Theory]
    [InlineData(20, -0.5f, 15)]
    [InlineData(5, -0.5f, 5)]
    [InlineData(20, 2.5f, 20)]
    public void CarThatHitsAFollowingGrandmaCostsFiveGoldAboveFive(int gold, float grandmaX, int left)
    {
        Quiet(gold);
        // A ratio of 1000 keeps elapsed time from adding gold during the test.
        Find<GameManager>("GameManager").GoldTimeRatio = 1000;
        Put(items.goal_prefab, 2.5f, 3.5f);
        var grandma = Put(items.grandma_prefab, grandmaX, -1.5f);
        Engine.Run(0.3f);
        // The car drives along y = -1.5, one row above the player. At its closest it is exactly 1
        // away, which is not less than the radius sum, so it never touches the player.
        Car(grandmaX + 3, -1.5f, -2, 0);
        Engine.Run(1.5f);
        Assert.Equal(left, playergold.gold);
        Assert.Equal(grandmaX > 0, (bool)grandma);
    }

    [Fact]
    public void SkinOneSlowsEveryCarForSlowTimeThenWaitsForItsCooldown()
    {
        Quiet(skin: 1);
        var car = Car(20, 20, 2, 0);
        Press(KeyCode.Space);
        // breakScale 2 halves speeds: the car's 2 and the spawner's car_speed both drop to 1.
        // After slowTime 3 both are back at 2.
        Assert.Equal(1, car.velocity.x, 3);
        Assert.Equal(1, cars.car_speed, 3);
        Engine.Run(3.1f);
        Assert.Equal(2, car.velocity.x, 3);
        Assert.Equal(2, cars.car_speed, 3);
        // This press comes about 3.1 seconds into the 10-second slowerCoolDown and is expected to
        // change nothing.
        Press(KeyCode.Space);
        Assert.Equal(2, car.velocity.x, 3);
    }

    [Fact]
    public void SkinTwoKicksNearbyCarsAwayThenWaitsForItsCooldown()
    {
        var p = Quiet(skin: 2);
        // The car stands still 1.4 right of the player, beyond the radius sum of 1, so it is close
        // without touching.
        var car = Car(0.9f, -2.5f, 0, 0);
        Press(KeyCode.Space);
        Engine.Step();
        Assert.Equal(new Vector3(10, 0), car.velocity);
        Engine.Run(0.5f);
        car.transform.position = new Vector3(0.9f, -2.5f);
        car.velocity = new Vector3();
        // This second kick comes about 0.5 seconds into the 5-second kickCoolDown, so the car is
        // expected to stay at rest.
        Press(KeyCode.Space);
        Engine.Step();
        Assert.Equal(new Vector3(), car.velocity);
        Assert.True(p);
    }

    [Fact]
    public void SkinThreeClickTeleportsToTheNearestCrossroadThenWaitsForItsCooldown()
    {
        var p = Quiet(skin: 3);
        // With the camera at the origin, mouse (1.4, 0.7) is the same world point, and its nearest
        // crossroad is (1.5, 0.5). The second click falls inside the 8-second cooldown.
        Input.mousePosition = new Vector3(1.4f, 0.7f);
        Press(KeyCode.Mouse0);
        Assert.Equal(new Vector3(1.5f, 0.5f), p.transform.position);
        Input.mousePosition = new Vector3(-2.4f, 2.4f);
        Press(KeyCode.Mouse0);
        Assert.Equal(new Vector3(1.5f, 0.5f), p.transform.position);
    }

    [Fact]
    public void BoughtAndAppliedSkinDressesThePlayer()
    {
        Load(2, gold: 5);
        Engine.Step();
        var shop = Find<SkinManager>("SkinManager");
        // Skin 1 costs 2, so 5 gold leaves 3. Buying marks it owned but equips nothing; Apply does
        // that.
        shop.SkinButtonClicked(1);
        Assert.Equal(3, playergold.gold);
        Assert.True(playergold.SkinAvailable[1]);
        Assert.Equal(0, playergold.skin);
        shop.Apply();
        // playergold is static, so the equipped skin carries into the next game scene for the
        // player's Animator to show.
        SceneManager.LoadScene(1);
        Engine.Step();
        Assert.Equal(1, Find<Animator>("player").integers["skin_index"]);
    }

    [Fact]
    public void ShopNeedsMoreGoldThanThePriceAndChoosesOwnedSkinsFree()
    {
        Load(2, gold: 4);
        Engine.Step();
        var shop = Find<SkinManager>("SkinManager");
        var apply = Find<Button>("apply");
        // 4 gold is expected not to buy skin 2, which costs 4, so more than the price is needed.
        // An owned skin is then applied free.
        shop.SkinButtonClicked(2);
        Assert.False(playergold.SkinAvailable[2] || apply.enabled);
        playergold.SkinAvailable[3] = true;
        shop.SkinButtonClicked(3);
        shop.Apply();
        Assert.Equal(4, playergold.gold);
        Assert.Equal(3, playergold.skin);
        Assert.True(apply.enabled);
    }

    [Fact]
    public void PreviewerShowsTheEquippedSkinThenTheOneAsked()
    {
        Load(2, skin: 2);
        // Start runs in this frame and is expected to show the equipped skin 2.
        Engine.Step();
        var preview = Find<Animator>("SkinPreviewer");
        Assert.Equal(2, preview.integers["skin_pre"]);
        Find<SkinPreviewer>("SkinPreviewer").button04();
        Assert.Equal(3, preview.integers["skin_pre"]);
    }

    [Fact]
    public void RankingShowsTheBestFiveTimesDescendingWithEmptyPlacesBlank()
    {
        Load(3);
        foreach (var time in new[] { 3, 7.5f, 1 })
            playergold.sort(time);
        Engine.Step();
        Assert.Equal(new[] { "7.5", "3", "1", "", "" }, Find<RankManager>("RankManager").RankText.Select(t => t.text));
    }

    [Fact]
    public void RankKeepsOnlyTheBestFive()
    {
        Load(3);
        foreach (var time in new[] { 2, 6, 1, 5, 3, 4, 1.5f })
            playergold.sort(time);
        Assert.Equal(new float[] { 6, 5, 4, 3, 2 }, playergold.rank);
    }

    [Fact]
    public void MusicPlaysOnceIsKeptAndDoesNotStartAgainAtHome()
    {
        // Music objects from earlier tests are set to go at the end of the next Step. The private
        // static musicplay is put back to true, the state this test starts from.
        foreach (var old in Engine.objects.Where(g => g.name == "music"))
            Object.Destroy(old);
        typeof(music).GetField("musicplay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Load(0);
        Engine.Step();
        var first = Find<AudioSource>("music");
        Assert.True(first.isPlaying);
        SceneManager.LoadScene(1);
        Engine.Step();
        SceneManager.LoadScene(0);
        Engine.Step();
        // Last picks the music object built by the second home load. The first, kept across loads,
        // is expected alive and still playing, and the new one silent.
        var again = Engine.objects.Last(g => g.name == "music").GetComponent<AudioSource>();
        Assert.True(first && first.isPlaying);
        Assert.False(again.isPlaying);
    }
}
