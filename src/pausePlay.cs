using UnityEngine;

/// <summary>
/// Pause/play and close button; the same script serves the intro button (intro set), the pause
/// toggle and the close button (ThisClose set).
/// </summary>
public class pausePlay : MonoBehaviour
{
    public bool intro;
    public GameObject PauseLabel;
    /// <summary>
    /// Static, so every instance shares one value; Restart sets it back to true so a new round
    /// starts unpaused.
    /// </summary>
    public static bool Playpause = true; //True == GameOn ó False == PauseGame
    public bool ThisClose; //True == Its a close botton

    // Use this for initialization
    void Start()
    {
        if (intro)
        {
        }
        else
        {
            // Only non-intro buttons listen for Restart; the intro button never resets Playpause
            // itself.
            NotificationCenter.DefaultCenter().AddObserver(this, "Restart");
        }
    }

    void Restart(Notification notificacion)
    {
        GameOver();
    }

    private void OnMouseDown() //When the botton is clicked!
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "popSound");
        // After game over no button changes pause state, though the pop sound is still posted
        // first.
        if (setup.GameStatusGameOver) return;
        // First click on the intro button starts the level and clears intro, so later clicks take
        // the pause path.
        if (intro && setup.ThisLevelIs)
        {
            setup.GameStatusPaused = false;
            setup.GameStarted = true;
            PauseLabel.SetActive(false);
            intro = false;
        }
        else if (setup.ThisLevelIs)
        {
            // Before the level has started, clicks on a non-intro button do nothing at all.
            if (setup.GameStarted)
            {
                if (!ThisClose) //ThisClose == false == It's the play botton!
                {
                    setup.GameStatusPaused = true;
                    PauseLabel.SetActive(true);
                }
                else //ThisClose == true == It's the close botton!
                {
                    setup.GameStatusPaused = false;
                    // Flags the closing click so personaje swallows the next mouse press instead
                    // of throwing a sandal with it.
                    setup.WasPaused = true;//If close this is the notificate that you dont want play the flipflop yet!
                    gameObject.SetActive(false); //Desactive this botton :)
                }
                // Toggled on both branches, so a pause button and a close button must alternate
                // for Playpause to stay in step with GameStatusPaused.
                Playpause = !Playpause; //The MoveGround detect this varible!
            }
            else
            {
            }
        }
        else
        {
            // Levels without ThisLevelIs skip the GameStarted check and toggle pause right away.
            if (!ThisClose) //ThisClose == false == It's the play botton!
            {
                setup.GameStatusPaused = true;
                PauseLabel.SetActive(true);
            }
            else //ThisClose == true == It's the close botton!
            {
                setup.GameStatusPaused = false;
                setup.WasPaused = true;//If close this is the notificate that you dont want play the flipflop yet!
                gameObject.SetActive(false); //Desactive this botton :)
            }
            Playpause = !Playpause; //The MoveGround detect this varible!
        }
    }

    public void GameOver()//Reset the variables when the game is gone!
    {
        Playpause = true;
    }
}
