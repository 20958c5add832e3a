using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a fresh scene through the example's builder, with the statics as a new run has them and
/// a fixed Random seed.
/// </summary>
public abstract class SceneTest
{
    protected const float Frame = 1f / 60f;
    protected readonly Scene scene;

    // The scripts' statics as the program starts with them, taken before any test runs.
    private static readonly (FieldInfo, object)[] statics = typeof(setup).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected SceneTest(string name = "level")
    {
        foreach ((FieldInfo field, object value) in statics)
        {
            field.SetValue(null, value);
        }
        Random.InitState(1);
        scene = Scene.Build(name);
    }

    protected static void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Frame); i > 0; i--)
        {
            Engine.Step(Frame);
        }
    }

    protected static void Click(float x, float y) => Engine.Step(Frame, new Vector3(x, y, 0f));

    // The intro button, then the thrower's wait before it reads clicks.
    protected static void Begin()
    {
        Click(9f, 6.5f);
        Wait(0.25f);
    }

    protected static T[] All<T>() => Object.FindObjectsOfType<T>();
}

public class Listener : MonoBehaviour
{
    public int heard;

    void Restart(Notification notification) => heard++;

    void popSound(Notification notification) => heard++;
}

public class NotificationCenterTests : SceneTest
{
    [Fact]
    public void PostReachesEachLiveObserverOfThatNameOnly()
    {
        Listener a = new GameObject("a").AddComponent<Listener>();
        Listener b = new GameObject("b").AddComponent<Listener>();
        Listener gone = new GameObject("gone").AddComponent<Listener>();
        NotificationCenter center = NotificationCenter.DefaultCenter();
        center.AddObserver(a, "Restart");
        center.AddObserver(b, "Restart");
        center.AddObserver(gone, "Restart");
        Object.Destroy(gone.gameObject);
        Engine.Step(Frame); // the kid at the door registers "GameStatusPauseChange", which it has no method for

        center.PostNotification(b, "Restart");
        center.PostNotification(b, "GameStatusPauseChange");

        Assert.Equal(1, a.heard);
        Assert.Equal(1, b.heard);
        Assert.Equal(0, gone.heard);
    }
}
