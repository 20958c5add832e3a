using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene files, written in code from the real scripts: "level", "splash" and "exit". Sprites
/// and clips are blank placeholders that have only a name. Shared with the tests.
/// </summary>
public class Scene
{
    /// <summary>
    /// Stays null in the splash and exit scenes, which is how Program tells them from the level.
    /// </summary>
    public personaje Thrower;
    public EnemySpawner Spawner;
    public pausePlay Button;
    public pausePlay Overlay;
    public FadeOut FallenSandal;
    public SpriteRenderer Fade;

    public static Scene Build(string name)
    {
        // Clear first, so objects of any scene built earlier are destroyed and time restarts at 0.
        Engine.Clear();
        Scene scene = new Scene();
        if (name == "level")
        {
            scene.Level();
        }
        else
        {
            // Any name but "level" builds the fade scene, and only "exit" sets GameOver.
            scene.Splash(name == "exit");
        }
        return scene;
    }

    private void Level()
    {
        // An intro level: the round opens paused until the intro button is clicked.
        setup.ThisLevelIs = true;
        // setup is static and Engine.Clear leaves it alone, so these two fields are the only ones
        // Level sets fresh.
        setup.GameStatusPaused = true;
        Camera camera = Place(new GameObject("camera"), 0f, 0f, -30f).AddComponent<Camera>();

        GameObject mom = Place(new GameObject("thrower"), 0f, -5f, 0f);
        Renderer(mom, "ne");
        mom.AddComponent<AudioSource>();
        Thrower = Script<personaje>(mom, "");
        Thrower.shadow = Shadow(mom, "thrower");
        Thrower.SecondCammera = camera;
        Thrower.proyectile = Projectile("sandalRight", false);
        Thrower.leftShotFlipFlop = Projectile("sandalLeft", false);
        Thrower.MopProyectile = Projectile("mopRight", true);
        Thrower.leftShotMop = Projectile("mopLeft", true);

        Spawner = Place(new GameObject("door"), 0f, 5.5f, 0f).AddComponent<EnemySpawner>();
        Spawner.OpenDoor = true;
        Spawner.Enemigo1 = Kid("boy", "A", false, false);
        Spawner.Enemigo2 = Kid("speeder", "B", true, false);
        Spawner.Enemigo3 = Kid("jumper", "C", false, true);

        // Each zone is an enabled box carrying its tag as both name and tag, so Engine's trigger
        // pass sends OnTriggerEnter2D to it and to any box that begins to overlap it. The enterers
        // stand at x ±10, and the stopEfect walls lie farther out at x ±12 and below at y -9.5.
        Zone("stopper", 0f, 8f, 30f, 1f);
        Zone("enterer", -10f, 0f, 1f, 18f);
        Zone("enterer", 10f, 0f, 1f, 18f);
        Zone("stopEfect", -12f, 0f, 1f, 20f);
        Zone("stopEfect", 12f, 0f, 1f, 20f);
        Zone("stopEfect", 0f, -9.5f, 30f, 1f);

        // The paused overlay is shown at the start as the intro label.
        Overlay = MakeButton("pausedLabel", 0f, 0f, 6f, 3f);
        Overlay.ThisClose = true;
        // Overlaps compares strictly against half the width: this 1.5-wide box is hit by a click
        // at x 9.7 (0.7 × 2 < 1.5) but not at x 9.75.
        Button = MakeButton("pauseButton", 9f, 6.5f, 1.5f, 1.5f);
        Button.intro = true;
        Button.PauseLabel = Overlay.gameObject;

        GameObject fallen = Place(new GameObject("fallenSandal"), -2f, -6.5f, 0f);
        Renderer(fallen, "sandal");
        FallenSandal = fallen.AddComponent<FadeOut>();
    }

    private void Splash(bool exit)
    {
        GameObject fade = new GameObject("fade");
        Fade = Renderer(fade, "fade");
        Fade.color = new Color(0f, 0f, 0f, 0f);
        EsperarSegundos wait = fade.AddComponent<EsperarSegundos>();
        wait.ColorFade = Fade;
        wait.anim = fade.AddComponent<Animator>();
        wait.escena = "menu";
        wait.GameOver = exit;
        // FadeClip shares the animator and renderer with EsperarSegundos, so a "Fade" bool set on
        // wait.anim starts the fade here.
        FadeClip clip = fade.AddComponent<FadeClip>();
        clip.anim = wait.anim;
        clip.rend = Fade;
    }

    private static GameObject Kid(string name, string side, bool speeder, bool jumper)
    {
        GameObject kid = new GameObject(name) { tag = "boy" };
        Renderer(kid, name + ".normal");
        kid.AddComponent<BoxCollider2D>().size = new Vector3(1f, 1.5f, 0f);
        // Prefix example: a Sprite field named F on the "boy" kid gets a placeholder named
        // "boy.F".
        Enemy enemy = Script<Enemy>(kid, name + ".");
        enemy.shadow = Shadow(kid, name);
        enemy.SideMovement = side;
        enemy.ImSpeeder = speeder;
        enemy.IJump = jumper;
        // The prefab and its shadow child leave the running scene, so they get no frames and
        // FindObjectsOfType skips them. Copies made by Instantiate are new GameObjects and so join
        // the scene.
        Engine.MakePrefab(kid);
        return kid;
    }

    private static GameObject Projectile(string name, bool mop)
    {
        GameObject shadow = new GameObject(name + "Shadow");
        Renderer(shadow, name + "Shadow");
        shadow.AddComponent<Animator>();
        Engine.MakePrefab(shadow);
        GameObject thrown = new GameObject(name) { tag = "flipflop" };
        Renderer(thrown, name);
        thrown.AddComponent<BoxCollider2D>().size = new Vector3(0.6f, 0.6f, 0f);
        thrown.AddComponent<Animator>();
        proyectiles_script script = Script<proyectiles_script>(thrown, name + ".");
        script.IamMop = mop;
        script.MyShadow = shadow;
        script.speed = 8f;
        Engine.MakePrefab(thrown);
        return thrown;
    }

    private static GameObject Shadow(GameObject owner, string name)
    {
        GameObject shadow = new GameObject(name + "Shadow");
        Renderer(shadow, name + "Shadow");
        shadow.transform.parent = owner.transform;
        shadow.transform.localPosition = new Vector3(0f, -0.8f, 0f);
        return shadow;
    }

    private static void Zone(string tag, float x, float y, float width, float height)
    {
        GameObject zone = Place(new GameObject(tag) { tag = tag }, x, y, 0f);
        zone.AddComponent<BoxCollider2D>().size = new Vector3(width, height, 0f);
    }

    // Buttons stand in front of everything, so a click there reaches them first.
    private static pausePlay MakeButton(string name, float x, float y, float width, float height)
    {
        GameObject button = Place(new GameObject(name), x, y, -20f);
        Renderer(button, name);
        button.AddComponent<BoxCollider2D>().size = new Vector3(width, height, 0f);
        return button.AddComponent<pausePlay>();
    }

    private static GameObject Place(GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    private static SpriteRenderer Renderer(GameObject obj, string sprite)
    {
        SpriteRenderer rend = obj.AddComponent<SpriteRenderer>();
        rend.sprite = new Sprite { name = sprite };
        return rend;
    }

    // Adds the script with a named placeholder in each of its sprite and clip fields.
    private static T Script<T>(GameObject obj, string prefix) where T : MonoBehaviour
    {
        T script = obj.AddComponent<T>();
        // GetFields() lists public fields only, so private sprite or clip fields stay null.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(script, new Sprite { name = prefix + field.Name });
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(script, new AudioClip { name = prefix + field.Name });
            }
        }
        return script;
    }
}

/// <summary>
/// The fade clip, an asset that the engine would play: once the animator's "Fade" bool is set, it
/// brings the sprite's alpha up to 1 over half a second.
/// </summary>
public class FadeClip : MonoBehaviour
{
    public Animator anim;
    public SpriteRenderer rend;

    void Update()
    {
        // GetBool is false for a bool never set, so the sprite stays transparent until then.
        if (anim.GetBool("Fade"))
        {
            Color c = rend.color;
            // Alpha climbs 2 per second, about 0.033 per 1/60 s frame. It reaches 1 after 30
            // frames, and Min holds it there.
            c.a = Mathf.Min(1f, c.a + Time.deltaTime * 2f);
            rend.color = c;
        }
    }
}
