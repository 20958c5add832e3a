/*
 * Moves a thrown projectile from the character toward a shared aim point, with a cloned shadow
 * following it, and reacts to whatever it touches. Start spawns the shadow, lifts the projectile
 * by AlturaDeSalida and fixes its direction from the static DireccionDeDisparo, so the thrower has
 * to set that point before instantiating. Update freezes the animators while the game is paused or
 * over; otherwise it moves the projectile and its shadow every frame until a stopper is hit.
 * Trigger contacts score a hit, change the draw order, destroy the projectile, or start a fade-out
 * coroutine that sinks it and then destroys it.
 */
using UnityEngine;
using System.Collections;

public class proyectiles_script : MonoBehaviour
{

    private SpriteRenderer rend;
    public bool IamMop;//Im not a flip flop if you think a while about it!
    public GameObject MyShadow;
    private GameObject MyShadowClone;
    private Animator MyShadowCloneAnimator;
    private SpriteRenderer MyShadowCloneRend;
    private Transform MyShadowTransform;

    /// <summary>
    /// Static, so every projectile shares one value; Start reads it only once, so a later throw
    /// does not redirect projectiles already in flight.
    /// </summary>
    public static Vector3 DireccionDeDisparo; // Direccion para que se lance la chancla!
    private GameObject Enemy;
    private Transform EnemyTransform;
    private Vector3 Target;
    private Vector3 direccion; //Direccion normalizada
    private Vector3 direccion2;
    public int RandomTarget;
    public float FadeSpeed = 0.05f; //funcion de COROUT i!
    public float speed = 2f;
    public float AlturaDeSalida; // Altura inicial del Proyectil sobre el Personaje!
    public float ChanclaCayendo = 0.1f;
    public float GameSpeed = 0.001f;
    public float ShadowXPosition = -0.01f;
    public float ShadowYPosition = -1f;
    private bool UpSide = true;
    public Sprite normal;
    public Sprite Splash;
    private Animator FlipAnimator;
    private bool Hited;
    // Use this for initialization
    void Start()
    {
        UpSide = true;
        MyShadowClone = Object.Instantiate(MyShadow);
        MyShadowTransform = MyShadowClone.GetComponent<Transform>();
        MyShadowCloneRend = MyShadowClone.GetComponent<SpriteRenderer>();
        rend = GetComponent<SpriteRenderer>();
        FlipAnimator = gameObject.GetComponent<Animator>();
        MyShadowCloneAnimator = MyShadowClone.GetComponent<Animator>();//Animacion de la sombra
        transform.position += new Vector3(0f, AlturaDeSalida, 0f);
        // Normalized so that speed alone sets the pace: with speed 2 the projectile covers 2 units
        // per second however far away the aim point is.
        direccion2 = (DireccionDeDisparo - transform.position).normalized;
        setup.flipflopAnimate = true;
        NotificationCenter.DefaultCenter().AddObserver(this, "Restart");
    }

    void Restart(Notification notificacion)
    {
        GameOver();
    }

    // Update is called once per frame
    void Update()
    {
        if (setup.GameStatusGameOver || setup.GameStatusPaused)
        {
            if (FlipAnimator != null)
            {
                FlipAnimator.enabled = false;
            }
            else
            {

            }
            if (MyShadowCloneAnimator != null)
            {
                MyShadowCloneAnimator.enabled = false;
            }
            else
            {
            }
            return; //No animar si el game esta en espera!
        }
        // Re-enabled on each unpaused frame, but not after a stopper hit, because FadeOut turns
        // FlipAnimator off and it has to stay off.
        if (FlipAnimator != null && !Hited)
        {
            FlipAnimator.enabled = true;
        }
        else
        {

        }
        if (MyShadowCloneAnimator != null && !Hited)
        {
            MyShadowCloneAnimator.enabled = true;
        }
        else
        {
        }
        if (Hited)
        {
        }
        else
        {
            // The offsets are subtracted, so the defaults -0.01 and -1 put the shadow 0.01 to the
            // right of the projectile and 1 unit above it.
            MyShadowTransform.transform.position = new Vector3(transform.position.x - ShadowXPosition, transform.position.y - ShadowYPosition, transform.position.z);
            transform.position += direccion2 * speed * Time.deltaTime; // ir hacia la direccion
        }
    }

    void OnTriggerEnter2D(Collider2D Target)
    {

        if (Target.gameObject.tag == "boy")
        {
            // Retagging means no other projectile can score on the same target, since only the
            // "boy" tag is matched. A mop projectile is not destroyed here and keeps flying.
            Target.tag = "AlreadyEliminated";
            NotificationCenter.DefaultCenter().PostNotification(this, "Chancletaso");
            setup.Points++;
            setup.DelayForReloadAmmo--;
            EnemySpawner.GlobalSpeed += GameSpeed;
            if (!IamMop)
            {
                Destroy(MyShadowClone);
                Destroy(gameObject);
            }
            else
            {
            }
        }
        else if (Target.gameObject.tag == "stopper" && UpSide)
        {
            // A stopper only counts while UpSide is true; after an "enterer" contact, stoppers are
            // passed through. The collider is disabled so the fade cannot trigger anything more.
            tag = "ProyectileDead";
            GetComponent<Collider2D>().enabled = false;
            Destroy(MyShadowClone);
            NotificationCenter.DefaultCenter().PostNotification(this, "Stopper");
            Hited = true;
            StartCoroutine("FadeOut");
        }
        else if (Target.gameObject.tag == "enterer")
        {
            rend.sortingOrder = 8;
            if (MyShadowCloneRend != null)
            {
                MyShadowCloneRend.sortingOrder = 8;
            }
            else
            {
            }
            UpSide = false;
        }
        else if (Target.gameObject.tag == "stopEfect")
        {
            Destroy(MyShadowClone);
            Destroy(gameObject);
        }
    }

    IEnumerator FadeOut()
    {
        FlipAnimator.enabled = false;
        // Counts alpha down from 1 in steps of 0.01, about 105 steps of FadeSpeed each (roughly 5
        // seconds at 0.05). The drop per step, ChanclaCayendo*f/3, shrinks as the projectile
        // fades, and Splash is shown only while f stays above 0.95.
        for (float f = 1; f >= -0.05f; f = f - 0.01f)
        {
            Color c = rend.material.color;
            c.a = f;
            rend.material.color = c;
            transform.position += new Vector3(0f, -(ChanclaCayendo * (f / 3)), 0f); // COntrol en direccion automática hacia y =0 para que caiga la chanclaa!
            yield return new WaitForSeconds(FadeSpeed);
            // Splash y animacion
            if (f <= 0.95f)
            {
                rend.sprite = normal;
            }
            else
            {
                rend.sprite = Splash;
            }
        }
        Destroy(gameObject);
    }

    public void GameOver()//Reset the variables when the game is gone!
    {
        // Runs on "Restart" and puts the shared aim point back at the origin.
        DireccionDeDisparo = new Vector3(0f, 0f, 0f);
    }
}
