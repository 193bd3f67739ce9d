// Builds the game's scene in code, as the engine would load it, and runs its frames.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public static void Build()
    {
        // Layer numbers are positions here (Wall 1, Floor 2, Part 3); this must come before the
        // NameToLayer calls below, which give -1 for an unlisted name.
        LayerMask.names = new[] { "Default", "Wall", "Floor", "Part" };
        // TimeManager flips between night and day each time dayLength seconds of Time.deltaTime
        // add up; at the stub's 0.02 s per frame, 20 is 1000 frames.
        Add<TimeManager>("TimeManager").dayLength = 20;
        Add<MainMenu>("MainMenu");
        var sound = Add<SoundManager>("SoundManager");
        sound.menuSong = Add<AudioSource>("MenuSong");
        sound.daySong = Add<AudioSource>("DaySong");
        sound.nightSong = Add<AudioSource>("NightSong");
        var score = Add<ScoreManager>("ScoreManager");
        score.totalScore = Add<Text>("TotalScore");
        score.comboText = Add<Text>("ComboText");
        Add<Text>("PopupText").transform.parent = Add<DynamicText>("Popup").transform;
        var ship = Add<ShipRepairProgress>("Ship");
        // The ship pieces start hidden; Program.Show names only the enabled ones.
        ship.left = Sprite("left", false);
        ship.middle1 = Sprite("middle1", false);
        ship.middle2 = Sprite("middle2", false);
        ship.right = Sprite("right", false);

        // Walls 0.2 wide at x = ±3.5 leave inner faces at ±3.4; the floor, 8 by 1 at y = -4.5, has
        // its top at y = -4.
        Box("LeftWall", -3.5f, 0, 0.2f, 10).gameObject.layer = LayerMask.NameToLayer("Wall");
        Box("RightWall", 3.5f, 0, 0.2f, 10).gameObject.layer = LayerMask.NameToLayer("Wall");
        Box("Floor", 0, -4.5f, 8, 1).gameObject.layer = LayerMask.NameToLayer("Floor");

        var spawner = Add<PartSpawner>("PartSpawner", 0, 4);
        spawner.parts = new List<SpacePart>();
        spawner.mSpawningTime = 3;
        // Each Part call makes an inactive template; quads and triangles are 1 wide, rectangles 2.
        spawner.quadblue = Part("quad blue", MyEnums.MyType.QUAD, 1);
        spawner.quadgreen = Part("quad green", MyEnums.MyType.QUAD, 1);
        spawner.quadred = Part("quad red", MyEnums.MyType.QUAD, 1);
        spawner.rectblue = Part("rectangle blue", MyEnums.MyType.RECTAGLE, 2);
        spawner.rectgreen = Part("rectangle green", MyEnums.MyType.RECTAGLE, 2);
        spawner.rectred = Part("rectangle red", MyEnums.MyType.RECTAGLE, 2);
        spawner.triangblue = Part("triangle blue", MyEnums.MyType.TRIANGLE, 1);
        spawner.triangreen = Part("triangle green", MyEnums.MyType.TRIANGLE, 1);
        spawner.triangred = Part("triangle red", MyEnums.MyType.TRIANGLE, 1);

        var meteorSpawner = Add<MeteorSpawner>("MeteorSpawner", -2.5f, 7);
        // The stub keeps only the direction: atan2(-0.25, -1) gives about -166 degrees, so up
        // points mostly down and a little to the right.
        meteorSpawner.transform.up = new Vector3(0.25f, -1);
        meteorSpawner.timeToSpawnMeteors = 8;
        var meteor = Box("Meteor", 0, 0, 0.5f, 0.5f).gameObject.AddComponent<Meteor>();
        meteor.speed = 4;
        meteor.travel = meteor.gameObject.AddComponent<AudioSource>();
        meteor.explode = meteor.gameObject.AddComponent<AudioSource>();
        // The particle object is its own root, not a child of the meteor, so every Instantiate
        // copy of the meteor keeps this one shared object in asteroidParticle.
        meteor.asteroidParticle = Add<ParticleSystem>("AsteroidParticle").gameObject;
        meteor.asteroidParticle.SetActive(false);
        // Kinematic, so the stub's physics moves it only by its velocity, without gravity.
        meteor.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        meteor.gameObject.SetActive(false);
        meteorSpawner.prefab = meteor.gameObject;

        var sky = Add<EffectsHandler>("Sky");
        sky.handleEffects = 0.3f;
        Sprite("Background", true).transform.parent = sky.transform;
        Sprite("Ground", true).transform.parent = sky.transform;
        for (int i = 0; i < sky.snowArray.Length; i++) sky.snowArray[i] = Sprite("Snow", true).gameObject;
        sky.nightEffect = new Material();
        var pool = sky.gameObject.AddComponent<StarPool>();
        pool.amount = 30;
        // Stars are 0.1 trigger boxes; at gravityScale 0.2 the stub takes 9.81 * 0.2 * 0.02 ≈
        // 0.039 off their vertical speed each frame.
        pool.prefab = Box("Star", 0, 0, 0.1f, 0.1f, true).gameObject.AddComponent<Star>();
        pool.prefab.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0.2f;
        pool.prefab.gameObject.SetActive(false);

        // A trigger 10 by 1 at y = 2, covering y 1.5 to 2.5.
        var wind = Box("Wind", 0, 2, 10, 1, true).gameObject;
        wind.tag = "Wind";
        wind.AddComponent<Wind>();
        Box("Cloud", -1, 5.5f, 1.5f, 0.5f, true).gameObject.AddComponent<Clouds>();
        Box("Cloud", 0.5f, 6.3f, 1.5f, 0.5f, true).gameObject.AddComponent<Clouds>();
        // A trigger over x -5 to -4 and y 4.5 to 7.5, taking in both clouds' heights.
        Box("CloudCollider", -4.5f, 6, 1, 3, true);
    }

    // Runs frames with the Horizontal axis held at the given value.
    public static void Run(int frames, float horizontal = 0)
    {
        // The axis stays at this value after the call returns, so each Run sets it again; the
        // default 0 lets go of it.
        Input.SetAxis("Horizontal", horizontal);
        for (int i = 0; i < frames; i++) PlayerLoop.RunFrame();
    }

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        // Awake waits for the next frame, so the fields Build sets are in place before any Awake
        // runs.
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    static SpriteRenderer Sprite(string name, bool on)
    {
        var sprite = Add<SpriteRenderer>(name);
        sprite.enabled = on;
        return sprite;
    }

    static BoxCollider2D Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        var box = Add<BoxCollider2D>(name, x, y);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // A part prefab: the root falls and collides, its child turns, the grandchild holds the sprite.
    static SpacePart Part(string name, MyEnums.MyType type, float width)
    {
        var part = Box(name, 0, 0, width, 1).gameObject;
        part.layer = LayerMask.NameToLayer("Part");
        part.AddComponent<SpacePart>().type = type;
        part.AddComponent<SpeedController>();
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<AudioSource>();
        var shape = new GameObject("Shape");
        shape.transform.parent = part.transform;
        Sprite("Sprite", false).transform.parent = shape.transform;
        // Left inactive, the template is neither woken nor moved by the loop; the stub's
        // Instantiate activates each copy.
        part.SetActive(false);
        return part.GetComponent<SpacePart>();
    }
}
