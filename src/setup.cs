/// <summary>
/// The round's shared state, read and written by the scripts.
/// </summary>
public static class setup
{
    public static bool GameStatusGameOver;
    public static bool GameStatusPaused;
    public static bool GameStarted;
    public static bool ThisLevelIs; // an intro level: the round waits for the intro button
    public static bool WasPaused;
    public static bool MopppedTime;
    public static bool flipflopAnimate;
    public static int Points;
    public static int ammo = 50; // mirrors the thrower's Munición, which starts at 50
    public static int DelayForReloadAmmo;
}
