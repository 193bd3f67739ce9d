/*
 * Checks the game end to end through the stub engine: each test builds a scene with GameScene,
 * moves it on with GameScene.Run or RunUntil, and asserts on component state and on lines the
 * scripts write to the console. PlayerLoop, Input and the scripts' instance properties are static
 * and shared, so tests must not run side by side, which the assembly attribute turns off. Frame
 * counts in the assertions follow from the stub's fixed 0.02 s per frame, so 50 frames are one
 * second of game time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test leaves the last test's scene and loads a fresh one, as the engine would, and reads what
// the scripts log.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Output goes to this test's own writer before Build, so lines written while the scene
        // wakes, such as the menu music, are counted here.
        Console.SetOut(log);
        // Clear marks the last scene's objects destroyed, so checks like TimeManager's _instance
        // == null see them as null and the new scene's Awake takes the slot.
        PlayerLoop.Clear();
        GameScene.Build();
        GameScene.Run(1);
    }

    static List<SpacePart> parts => PartSpawner.instance.parts;
    static Text popup => Object.FindObjectOfType<DynamicText>().text;
    /// <summary>
    /// Reads StarPool's private stack by reflection; if _starstack is renamed, GetField gives null
    /// and this throws.
    /// </summary>
    static Stack<Star> pool => (Stack<Star>)typeof(StarPool).GetField("_starstack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<StarPool>());
    /// <summary>
    /// Counts occurrences: splitting on the line gives one more piece than there are matches, so a
    /// log holding it twice gives 3 - 1 = 2.
    /// </summary>
    int Logged(string line) => log.ToString().Split(line).Length - 1;

    /// <summary>
    /// Returns the 1-based count of frames run when done first holds, and throws after 2000 frames,
    /// 40 s of game time.
    /// </summary>
    static int RunUntil(Func<bool> done, float horizontal = 0)
    {
        for (int frames = 1; frames <= 2000; frames++)
        {
            GameScene.Run(1, horizontal);
            if (done()) return frames;
        }
        throw new TimeoutException();
    }

    static SpacePart Drop()
    {
        int count = parts.Count;
        RunUntil(() => parts.Count > count);
        return parts[count];
    }

    static bool Landed(SpacePart part) => !part.GetComponent<SpeedController>().currentPart;

    [Fact]
    public void LoadingWakesTheScene()
    {
        Assert.Equal(1, Logged("Menu music!"));
        Assert.Equal("0", ScoreManager.instance.totalScore.text);
        Assert.False(popup.enabled);
        Assert.Equal(Object.FindObjectOfType<StarPool>().amount + 1, pool.Count + Object.FindObjectsOfType<Star>().Length);
    }

    [Fact]
    public void PlayStartsTheGameAndTheDaySong_NothingRunsBefore()
    {
        // The chained assignment sets all three to 0.1 s, five frames.
        PartSpawner.instance.mSpawningTime = Object.FindObjectOfType<MeteorSpawner>().timeToSpawnMeteors = TimeManager.instance.dayLength = 0.1f;
        GameScene.Run(20);
        Assert.Empty(parts);
        Assert.True(Object.FindObjectOfType<Meteor>() == null);
        Assert.Equal(0, Logged("Nighttime Music!"));

        MainMenu.instance.PlaySelected();

        Assert.Equal(1, Logged("Play!"));
        Assert.True(TimeManager.instance.startGame);
        Assert.True(SoundManager.instance.daySong.isPlaying);
    }

    [Fact]
    public void NightAndDayTakeTurns()
    {
        TimeManager.instance.dayLength = 0.1f;
        MainMenu.instance.PlaySelected();
        GameScene.Run(6);
        Assert.Equal(1, Logged("Nighttime Music!"));
        Assert.Equal(1, Logged("Daytime Music!"));
        GameScene.Run(6);
        Assert.Equal(1, Logged("Nighttime Music!"));
        Assert.Equal(2, Logged("Daytime Music!"));
    }

    [Fact]
    public void PartsDropEverySpawningTime()
    {
        MainMenu.instance.PlaySelected();
        // 3 s of spawning time is 150 frames at 0.02 s; the range allows one frame either way.
        Assert.InRange(RunUntil(() => parts.Count > 0), 149, 151);
        // Then one a frame, so that every shape comes up.
        PartSpawner.instance.mSpawningTime = 0;
        GameScene.Run(60);
        Assert.All(parts, part => Assert.InRange(part.transform.position.x, -2, 2));
        // myColor 1, 2 or 3 picks blue, green or red, which the part's name must end with.
        Assert.All(parts, part => Assert.EndsWith(new[] { "blue", "green", "red" }[part.myColor - 1], part.gameObject.name));
    }

    [Fact]
    public void ThePlayerSteersTheFallingPartUntilItLands()
    {
        MainMenu.instance.PlaySelected();
        var part = Drop();
        float x = part.transform.position.x, side = x > 0 ? -1 : 1;
        GameScene.Run(10, side);
        // Ten frames at 5 units a second: 10 * 5 * 0.02 = 1 unit toward side.
        Assert.Equal(x + side * 10 * 5 * Time.deltaTime, part.transform.position.x, 3);
        Input.Press(KeyCode.Space);
        GameScene.Run(1);
        Assert.Equal(3, part.GetComponent<Rigidbody2D>().gravityScale);
        Input.Press(KeyCode.S);
        GameScene.Run(1);
        // An up axis of (1, 0) means the Shape child has turned 90 degrees clockwise.
        Assert.Equal(1, part.transform.GetChild(0).up.x, 3);

        RunUntil(() => Landed(part));
        x = part.transform.position.x;
        GameScene.Run(5, side);
        Assert.Equal(x, part.transform.position.x);
    }

    [Theory, InlineData(1), InlineData(-1)]
    public void APartThatHitsAWallBouncesAndSpins(float side)
    {
        MainMenu.instance.PlaySelected();
        var part = Drop();
        // The test takes the part's AudioSource starting as the hit; the part then moves away from
        // that wall at 0.2 units a second.
        RunUntil(() => part.GetComponent<AudioSource>().isPlaying, side);
        Assert.Equal(-0.2f * side, part.GetComponent<Rigidbody2D>().velocity.x, 5);
        GameScene.Run(5);
        Assert.True(part.GetComponentInChildren<SpriteRenderer>().enabled);
        // Steered right, it turns counterclockwise, its up axis leaning left.
        Assert.True(part.transform.GetChild(0).up.x * side < 0);
    }

    // A copy of the falling part waits on the floor below it, of its colour or of another.
    static (SpacePart part, SpacePart below) Land(bool sameColour)
    {
        MainMenu.instance.PlaySelected();
        var part = Drop();
        // y = -3.5 puts a box 1 tall right on the floor, whose top is at -4; the stub's
        // Instantiate makes the copy active.
        var below = Object.Instantiate(part, new Vector3(part.transform.position.x, -3.5f), Quaternion.identity);
        // myColor % 3 + 1 maps 1 to 2, 2 to 3 and 3 to 1, so it is always another colour.
        if (!sameColour) below.myColor = part.myColor % 3 + 1;
        RunUntil(() => Landed(part));
        return (part, below);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void APartFusesAndScoresOnlyOnItsOwnColour(bool sameColour)
    {
        var (part, below) = Land(sameColour);
        // Expected score indexed by the part type's enum value, and none for a different colour.
        int score = sameColour ? new[] { 100, 25, 75 }[(int)part.type] : 0;
        Assert.Equal(score, ScoreManager.instance.total);
        Assert.Equal(score + "", ScoreManager.instance.totalScore.text);
        Assert.Equal(sameColour, popup.enabled);
        Assert.Equal(sameColour ? "+" + score : null, popup.text);
        Assert.Equal(sameColour ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic, part.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(sameColour, below.transform.parent == part.transform);
        Assert.Equal(sameColour, part.GetComponentInChildren<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ThePopupHidesAfterItsVisibleTime()
    {
        Land(true);
        Assert.InRange(RunUntil(() => !popup.enabled), 98, 101);
    }

    [Fact]
    public void EachScoreRepairsItsOwnPieceOfTheShip()
    {
        var ship = Object.FindObjectOfType<ShipRepairProgress>();
        var pieces = new[] { ship.left, ship.middle1, ship.middle2, ship.right };
        // Step i should enable the first i pieces: 299 shows none, 300 the first, 400 two, 600
        // three, and 1200 all four along with the win.
        int[] totals = { 299, 300, 400, 600, 1200 };
        for (int i = 0; i < totals.Length; i++)
        {
            ScoreManager.instance.total = totals[i];
            GameScene.Run(1);
            Assert.Equal(pieces.Select((piece, k) => k < i), pieces.Select(piece => piece.enabled));
            Assert.Equal(i == 4, TimeManager.instance.youWin);
        }
    }

    [Fact]
    public void MeteorsFlyFromTheSpawnerAndGoLifeTimeAfterAMiss()
    {
        PartSpawner.instance.mSpawningTime = 1000;
        var spawner = Object.FindObjectOfType<MeteorSpawner>();
        MainMenu.instance.PlaySelected();
        // A timeToSpawnMeteors of 8 s is 400 frames.
        Assert.InRange(RunUntil(() => Object.FindObjectOfType<Meteor>()), 399, 401);
        var meteor = Object.FindObjectOfType<Meteor>();
        Assert.Equal(1, Logged("Spawn!"));
        Assert.True(meteor.travel.isPlaying);
        Assert.Equal(spawner.transform.position, meteor.transform.position);

        GameScene.Run(10);
        // Expected travel is speed 4 * 10 frames * 0.02 = 0.8 units along the spawner's up; moved
        // is what is left over.
        var moved = meteor.transform.position - spawner.transform.position - spawner.transform.up * meteor.speed * 10 * Time.deltaTime;
        Assert.Equal(0, moved.magnitude, 3);
        RunUntil(() => meteor.explode.isPlaying);
        Assert.InRange(RunUntil(() => meteor == null), 99, 101);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void AMeteorTakesAPartOnlyWhileItIsFusable(bool fusable)
    {
        MainMenu.instance.PlaySelected();
        var part = Drop();
        PartSpawner.instance.mSpawningTime = 1000;
        RunUntil(() => Landed(part));
        part.mICanFusion = fusable;
        // Copies the inactive prefab; the stub's Instantiate activates the copy and wakes it at
        // once.
        var meteor = Object.Instantiate(Object.FindObjectOfType<MeteorSpawner>().prefab).GetComponent<Meteor>();
        meteor.Init(part.transform.position + new Vector3(0, 2), new Vector3(0, -1));

        RunUntil(() => meteor.explode.isPlaying);
        Assert.True(meteor == null);
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        // part == null holds once the part is destroyed, as with Unity's equality.
        Assert.Equal(fusable, part == null);
        Assert.Equal(fusable, !parts.Contains(part));
    }

    [Fact]
    public void AnExplosionPushesHalfItsForceAtHalfItsRadius()
    {
        var meteor = Object.FindObjectOfType<MeteorSpawner>().prefab.GetComponent<Meteor>();
        var body = PartSpawner.instance.quadblue.GetComponent<Rigidbody2D>();
        // The body sits 0.5 from the centre; the stub's Force mode multiplies by 0.02, so x should
        // gain 2 * 0.5 * 0.02 = 0.02 and y twice that.
        meteor.AddExplosionForce(body, 2, body.transform.position - new Vector3(0.5f, 0), 1, 2);
        Assert.Equal(2 * 0.5f * Time.deltaTime, body.velocity.x, 5);
        Assert.Equal(2 * 0.5f * 2 * Time.deltaTime, body.velocity.y, 5);
    }

    [Fact]
    public void TheSkyFollowsHandleEffects()
    {
        var sky = Object.FindObjectOfType<EffectsHandler>();
        sky.handleEffects = 0.2f;
        GameScene.Run(1);
        // GetFloat gives 0 for an unset property, so 0.2 shows the script wrote it.
        Assert.Equal(0.2f, sky.transform.Find("Ground").GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
        Assert.Equal(0.2f, sky.transform.Find("Background").GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
        Assert.All(sky.snowArray, snow => Assert.Equal(0.3f, snow.GetComponent<SpriteRenderer>().material.GetFloat("_Progress"), 5));
        Assert.Equal(0.2f, sky.nightEffect.GetFloat("_Alpha"));
        Assert.InRange(Object.FindObjectOfType<Wind>().windSpeed, 0, 0.01f);
    }

    [Fact]
    public void StarsFallDriftInTheWindAndGoBackToAPoolThatGrows()
    {
        var star = Object.FindObjectOfType<Star>();
        Assert.InRange(star.transform.position.x, -4, 4);
        Assert.InRange(star.transform.position.y, 6.9f, 10);
        RunUntil(() => pool.Count < 5);
        // The next frame should add 20 to the pool and take one out.
        int left = pool.Count;
        GameScene.Run(1);
        Assert.Equal(left + 20 - 1, pool.Count);

        // The wind trigger spans y 1.5 to 2.5, so a star below 1.4 has passed through it.
        RunUntil(() => star.transform.position.y < 1.4f);
        Assert.Equal(Object.FindObjectOfType<Wind>().windSpeed, star.speed);
        // Below y = -5 it goes back to the pool, parked or drawn again at once.
        RunUntil(() => star.transform.position.y > 5 || star.transform.position.y < -5.5f);
        Assert.True(star.transform.position.y > 5);
        Assert.Equal(0, star.speed);
    }

    [Fact]
    public void CloudsDriftLeftAndStartAgainAtTheCloudCollider()
    {
        var cloud = Object.FindObjectOfType<Clouds>().transform;
        float last = cloud.position.x;
        GameScene.Run(1);
        // speed is one frame's leftward step; start lies one step right of where the cloud began.
        float speed = last - cloud.position.x, start = last + speed;
        Assert.InRange(speed, 0.005f, 0.05f);
        last = cloud.position.x;
        // The right side stores the new x after the comparison, so the loop ends on the first
        // frame the cloud moves right.
        RunUntil(() => last < (last = cloud.position.x));
        Assert.InRange(start - cloud.position.x, 0.005f, 0.05f);
    }
}
