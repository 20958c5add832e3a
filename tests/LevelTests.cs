/*
 * The tests build a level scene and drive it one frame of 1/60 s at a time through Wait and Click,
 * then check the kids, the thrower, the projectiles and the shared statics on setup, EnemySpawner
 * and pausePlay. Each test class derives from SceneTest, whose constructor puts the statics back
 * to their starting values, seeds Random with 1 and builds a fresh scene, so each test starts from
 * the same state. Begin presses the intro button at (9, 6.5) and then waits out the thrower's
 * delay before the test clicks to throw. SplashTests builds the splash scene and checks its
 * scene-load and quit requests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void IntroHoldsTheRoundUntilItsButtonThenTheThrowerWaitsAFifthOfASecond()
    {
        // Six frames (0.1 / Frame) let the spawner bring in exactly one kid, which Single then
        // requires.
        Wait(0.1f);
        Enemy kid = All<Enemy>().Single();
        Vector3 kidAt = kid.transform.position, momAt = scene.Thrower.transform.position;
        // A click before the intro button is pressed must not move anything or throw.
        Click(3f, 0f);
        Wait(1f);
        Assert.Equal(kidAt, kid.transform.position);
        Assert.Equal(momAt, scene.Thrower.transform.position);
        Assert.Empty(All<proyectiles_script>());
        Assert.True(scene.Overlay.gameObject.activeSelf);

        Click(9f, 6.5f);
        Assert.False(setup.GameStatusPaused);
        Assert.True(setup.GameStarted);
        Assert.False(scene.Overlay.gameObject.activeSelf);
        // The throw at 28 lands about 0.12 s after the button, inside the thrower's 0.2 s wait, so
        // it is ignored. The throw at 32 lands about 0.42 s after the button and goes out.
        Wait(0.1f);
        Click(3f, 0f);
        Wait(0.3f);
        Assert.Empty(All<proyectiles_script>());
        Assert.NotEqual(kidAt, kid.transform.position);
        Click(3f, 0f);
        Wait(0.3f);
        Assert.Single(All<proyectiles_script>());
    }

    [Fact]
    public void SpawnerSendsAKidByItsRollAndDrawsTheNextDelayByPoints()
    {
        Begin();
        // With a speed of 1.2, the delay factor 2 - 1.2 is 0.8.
        EnemySpawner.GlobalSpeed = 1.2f;
        var rolls = new HashSet<int>();
        for (int seed = 0; seed < 12; seed++)
        {
            // Seeding, reading one Range and one value, then seeding again lets the test predict
            // the spawner's next two draws, as long as the spawner reads them in the same order.
            Random.InitState(seed);
            int roll = Random.Range(1, 5);
            float draw = Random.value;
            Random.InitState(seed);
            Enemy[] before = All<Enemy>();
            // A rate of zero makes the spawner act on the very next step.
            scene.Spawner.AparitionRate = 0f;
            Engine.Step(Frame);
            Enemy born = All<Enemy>().Except(before).SingleOrDefault();
            // Roll 1 sends lane A, 2 sends B and 4 sends C. Roll 3 sends no kid.
            Assert.Equal(roll == 1 ? "A" : roll == 2 ? "B" : roll == 4 ? "C" : null, born?.SideMovement);
            // For example, a draw of 0.5 gives 0.5 * 3 * 0.2 * 0.8 = 0.24. That is at or below
            // 0.3, so the expected rate is the floor of 1.5. The largest draw gives 0.48.
            float delay = draw * 3f * 0.2f * (2f - 1.2f);
            Assert.Equal(delay <= 0.3f ? 1.5f : delay, scene.Spawner.AparitionRate, 4);
            rolls.Add(roll);
        }
        // Twelve seeds must hit all four rolls, or one branch would go unchecked.
        Assert.Equal(new[] { 1, 2, 3, 4 }, rolls.OrderBy(r => r));
        Enemy[] kids = All<Enemy>();
        Assert.Contains(kids, k => k.ImSpeeder && k.SideMovement == "B");
        Assert.Contains(kids, k => k.IJump && k.SideMovement == "C");

        // Once points are set, the delay no longer follows the draw: 50 points gives 2.3 and 200
        // gives 1.5.
        setup.Points = 50;
        scene.Spawner.AparitionRate = 0f;
        Engine.Step(Frame);
        Assert.Equal(2.3f, scene.Spawner.AparitionRate);
        setup.Points = 200;
        scene.Spawner.AparitionRate = 0f;
        Engine.Step(Frame);
        Assert.Equal(1.5f, scene.Spawner.AparitionRate);
    }

    [Fact]
    public void KidWalksToItsPlaceGrowingAndSwappingSpritesEachStep()
    {
        // One frame spawns the kid before the round starts, so its starting spot and sprite can be
        // recorded.
        Engine.Step(Frame);
        Enemy kid = All<Enemy>().Single();
        SpriteRenderer rend = kid.GetComponent<SpriteRenderer>();
        float placeX = kid.SideMovement == "A" ? kid.A : kid.SideMovement == "B" ? kid.B : kid.C;
        Vector3 start = kid.transform.position;
        float lowest = start.y;
        Click(9f, 6.5f);
        var sprites = new List<Sprite> { rend.sprite };
        while (kid.transform.position.y > 2f)
        {
            Engine.Step(Frame);
            float y = kid.transform.position.y;
            lowest = Mathf.Min(lowest, y);
            // Scale grows as y falls: y = 5.5 gives 0.7 and y = 2.5 gives 1.0, within 0.025.
            Assert.Equal(0.7f + (5.5f - y) / 10f, kid.transform.localScale.x, 0.025f);
            // The sorting order jumps to 11 once the kid has reached y 2.5 or below, and it is
            // checked against the lowest y seen so far.
            Assert.Equal(lowest <= 2.5f ? 11 : 0, rend.sortingOrder);
            // Only changes are recorded, so the list holds the order of sprite swaps rather than
            // one entry per frame.
            if (sprites.Count == 0 || sprites[sprites.Count - 1] != rend.sprite)
            {
                sprites.Add(rend.sprite);
            }
        }
        Assert.Equal(11, kid.shadow.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(System.Math.Abs(kid.transform.position.x - placeX) < System.Math.Abs(start.x - placeX));
        // The walk cycle passes back through the middle sprite between the F and B steps.
        Assert.Equal(new[] { kid.SpriteM, kid.SpriteF, kid.SpriteM, kid.SpriteB, kid.SpriteM }, sprites.Take(5));
    }

    [Fact]
    public void ClicksEitherSideThrowTheMatchingSandalAimedUpDownOrLevel()
    {
        Begin();
        personaje mom = scene.Thrower;
        SpriteRenderer rend = mom.GetComponent<SpriteRenderer>();
        // Each row gives the click's x, its height relative to the thrower, the expected aiming
        // sprite and the sandal's name. Positive x throws the right sandal, negative x the left. A
        // rise above, below or level picks cu, cd or cm.
        foreach ((float x, float rise, Sprite aimed, string sandal) in new[] { (3f, 4f, mom.cu, "sandalRight"), (-3f, -3f, mom.cd, "sandalLeft"), (-3f, 0f, mom.cm, "sandalLeft") })
        {
            int ammo = mom.Munición;
            proyectiles_script[] before = All<proyectiles_script>();
            Click(x, mom.transform.position.y + rise);
            // On the click frame the thrower shows cf. The aiming sprite only appears about 7
            // frames later.
            Assert.Same(mom.cf, rend.sprite);
            Wait(0.12f);
            Assert.Same(aimed, rend.sprite);
            Assert.Equal(sandal, All<proyectiles_script>().Except(before).Single().name);
            Assert.Equal(ammo - 1, mom.Munición);
            // The thrower's ammo count and setup.ammo must stay equal after each throw.
            Assert.Equal(mom.Munición, setup.ammo);
            Wait(0.25f);
            Assert.Contains(rend.sprite, new[] { mom.n3, mom.s3 });
        }
    }

    [Fact]
    public void SandalHitScoresAndFellsTheKidWhileAMopFliesOn()
    {
        Begin();
        // The kid is placed at x 0, the same x as the click that follows.
        Enemy kid = Object.Instantiate(scene.Spawner.Enemigo1, new Vector3(0f, -2f, 0f), Quaternion.identity).GetComponent<Enemy>();
        Click(0f, 5f);
        Wait(0.15f);
        proyectiles_script sandal = All<proyectiles_script>().Single();
        Wait(0.4f);
        // The destroyed sandal compares equal to null under Unity's ==. Its fields can still be
        // read, which is why GameSpeed is usable on the next lines.
        Assert.True(sandal == null);
        Assert.Equal(1, setup.Points);
        Assert.Equal(-1, setup.DelayForReloadAmmo);
        // A hit raises the global speed to 1 plus the sandal's GameSpeed.
        Assert.Equal(1f + sandal.GameSpeed, EnemySpawner.GlobalSpeed, 5);
        Assert.Equal("AlreadyEliminated", kid.tag);
        // A felled kid is tagged, tipped to 77 degrees and shown with SpriteHW. It then fades and
        // is destroyed within about 1.3 s.
        Assert.Equal(77f, kid.transform.eulerAngles.z);
        Assert.Same(kid.SpriteHW, kid.GetComponent<SpriteRenderer>().sprite);
        Wait(0.3f);
        Assert.True(kid.GetComponent<SpriteRenderer>().material.color.a < 1f);
        Wait(1f);
        Assert.True(kid == null);

        // Zero ammo on both the thrower and setup makes the next click throw the mop.
        scene.Thrower.Munición = setup.ammo = 0;
        Enemy next = Object.Instantiate(scene.Spawner.Enemigo2, new Vector3(0f, -2f, 0f), Quaternion.identity).GetComponent<Enemy>();
        Click(0f, 5f);
        Wait(0.5f);
        proyectiles_script mop = All<proyectiles_script>().Single();
        Assert.True(mop.IamMop);
        Assert.Equal(2, setup.Points);
        Assert.Equal("AlreadyEliminated", next.tag);
        float mopY = mop.transform.position.y;
        Wait(0.1f);
        // The mop keeps rising after scoring.
        Assert.True(mop.transform.position.y > mopY);
    }

    [Fact]
    public void StopperHaltsAMissAndStopEfectRemovesOne()
    {
        Begin();
        // With the spawner off and the kids gone, the sandal can only miss.
        scene.Spawner.enabled = false;
        foreach (Enemy kid in All<Enemy>())
        {
            Object.Destroy(kid.gameObject);
        }
        Click(4f, 7f);
        Wait(2f);
        proyectiles_script sandal = All<proyectiles_script>().Single();
        Vector3 stoppedAt = sandal.transform.position;
        // The missed sandal is tagged ProyectileDead and stops between y 6 and 8.5. It then falls
        // straight down with x unchanged while it fades.
        Assert.Equal("ProyectileDead", sandal.tag);
        Assert.InRange(stoppedAt.y, 6f, 8.5f);
        Wait(1f);
        Assert.Equal(stoppedAt.x, sandal.transform.position.x);
        Assert.True(sandal.transform.position.y < stoppedAt.y);
        Assert.True(sandal.GetComponent<SpriteRenderer>().material.color.a < 0.9f);

        // A level throw to the far left is removed within 2 s.
        Click(-5f, scene.Thrower.transform.position.y);
        Wait(0.2f);
        proyectiles_script wide = All<proyectiles_script>().Single(p => p != sandal);
        Wait(2f);
        Assert.True(wide == null);
    }

    [Fact]
    public void TheMopComesAfterTheLastSandalAndOnlyAReloadEndsMopTime()
    {
        Begin();
        personaje mom = scene.Thrower;
        mom.Munición = setup.ammo = 1;
        Click(3f, 0f);
        Wait(0.4f);
        Assert.Equal(0, mom.Munición);
        Assert.False(setup.MopppedTime);
        // With zero ammo the click shows Mcf, and mop time begins about 0.2 s later.
        Click(3f, 0f);
        Assert.Same(mom.Mcf, mom.GetComponent<SpriteRenderer>().sprite);
        Wait(0.2f);
        Assert.True(setup.MopppedTime);
        Assert.Single(All<proyectiles_script>(), p => p.IamMop);
        // While the mop flies, a further click throws no sandal.
        Click(-3f, 0f);
        Wait(0.3f);
        Assert.Single(All<proyectiles_script>(), p => p.IamMop);
        Assert.DoesNotContain(All<proyectiles_script>(), p => p.name == "sandalLeft");

        // The reload takes effect on the next frame: it restores 50 ammo and ends mop time.
        personaje.ReloadAmmo();
        Engine.Step(Frame);
        Assert.Equal(50, mom.Munición);
        Assert.Equal(50, setup.ammo);
        Assert.False(setup.MopppedTime);
    }

    [Fact]
    public void PauseFreezesTheRoundAndTheOverlayResumesIt()
    {
        Begin();
        // After Begin, the same button pauses the round.
        Click(9f, 6.5f);
        Assert.True(setup.GameStatusPaused);
        Assert.True(scene.Overlay.gameObject.activeSelf);
        Assert.False(pausePlay.Playpause);
        Enemy[] kids = All<Enemy>();
        Vector3 kidAt = kids[0].transform.position, momAt = scene.Thrower.transform.position;
        // Clicks and 3 s of frames during the pause change nothing and spawn nothing.
        Click(3f, 0f);
        Wait(3f);
        Assert.Equal(kids, All<Enemy>());
        Assert.Equal(kidAt, kids[0].transform.position);
        Assert.Equal(momAt, scene.Thrower.transform.position);
        Assert.Empty(All<proyectiles_script>());

        // The closing click reaches the overlay first, which flags it, so the thrower swallows it.
        Click(0f, 0f);
        Assert.False(setup.GameStatusPaused);
        Assert.False(scene.Overlay.gameObject.activeSelf);
        Assert.True(pausePlay.Playpause);
        // Resuming also clears WasPaused.
        Assert.False(setup.WasPaused);
        Wait(0.3f);
        Assert.Empty(All<proyectiles_script>());
        Click(0f, 0f);
        Wait(0.3f);
        Assert.Single(All<proyectiles_script>());
    }

    [Fact]
    public void GameOverFreezesScriptsAndButtonsAndRestartSetsTheStaticsBack()
    {
        Begin();
        Click(3f, 0f);
        Wait(0.15f);
        proyectiles_script sandal = All<proyectiles_script>().Single();
        // The statics are set away from their start values so the Restart at 264 can be seen to
        // reset them.
        setup.GameStatusGameOver = true;
        EnemySpawner.GlobalSpeed = 1.5f;
        pausePlay.Playpause = false;
        Enemy.EnemyDirection = new Vector3(1f, 1f, 0f);
        Enemy[] kids = All<Enemy>();
        Vector3 kidAt = kids[0].transform.position, sandalAt = sandal.transform.position, momAt = scene.Thrower.transform.position;
        // During game over the button neither pauses nor shows the overlay, and nothing moves.
        Click(9f, 6.5f);
        Wait(2f);
        Assert.False(setup.GameStatusPaused);
        Assert.False(scene.Overlay.gameObject.activeSelf);
        Assert.Equal(kids, All<Enemy>());
        Assert.Equal(kidAt, kids[0].transform.position);
        Assert.Equal(sandalAt, sandal.transform.position);
        Assert.Equal(momAt, scene.Thrower.transform.position);
        Assert.False(sandal.GetComponent<Animator>().enabled);

        // Restart resets the global speed to 1, Playpause to true and both direction vectors to
        // zero.
        NotificationCenter.DefaultCenter().PostNotification(scene.Button, "Restart");
        Assert.Equal(1f, EnemySpawner.GlobalSpeed);
        Assert.True(pausePlay.Playpause);
        Assert.Equal(new Vector3(), Enemy.EnemyDirection);
        Assert.Equal(new Vector3(), proyectiles_script.DireccionDeDisparo);
    }

    [Fact]
    public void FallenSandalPopsTiltsAndFadesOut()
    {
        // The listener counts popSound posts, so one frame must pop the fallen sandal exactly
        // once.
        Listener ear = new GameObject("ear").AddComponent<Listener>();
        NotificationCenter.DefaultCenter().AddObserver(ear, "popSound");
        Engine.Step(Frame);
        Assert.Equal(1, ear.heard);
        float tilt = scene.FallenSandal.transform.eulerAngles.z;
        Assert.InRange(tilt, 0f, 60f);
        // The tilt is a whole number of degrees from 0 to 60.
        Assert.Equal((int)tilt, tilt);
        Wait(1.2f);
        Assert.True(scene.FallenSandal.GetComponent<SpriteRenderer>().material.color.a <= 0f);
    }
}

public class SplashTests : SceneTest
{
    /// <summary>
    /// The base constructor builds the splash scene instead of the level.
    /// </summary>
    public SplashTests() : base("splash") { }

    [Fact]
    public void SplashLoadsTheMenuAfterTheWaitAndTheFadeAndExitQuits()
    {
        // At 1.2 s no load has been requested yet and the fade is partway. After 0.5 s more the
        // fade is full and menu is requested.
        Wait(1.2f);
        Assert.Null(SceneManager.LoadAsked);
        Assert.InRange(scene.Fade.color.a, 0.1f, 0.9f);
        Wait(0.5f);
        Assert.Equal(1f, scene.Fade.color.a);
        Assert.Equal("menu", SceneManager.LoadAsked);
        Assert.False(Application.QuitAsked);

        // The exit scene asks the application to quit within 2 s and requests no scene load.
        Scene.Build("exit");
        Wait(2f);
        Assert.True(Application.QuitAsked);
        Assert.Null(SceneManager.LoadAsked);
    }
}
