using UnityEngine;

/// <summary>
/// Thrower: bobs and mouths in a loop, throws toward the mouse, tracks ammo and swaps to the mop
/// throw at zero.
/// </summary>
public class personaje : MonoBehaviour
{
    // Chancletaso

    private float secndsToStart;
    private bool started;
    // For the carandas!
    private GameObject angrymom;
    private float segundos;
    private int contador;

    // Use this for initialization 
    public int TopLimit; //bucles de la pelea
    private bool goingUp = true;
    private bool side; //EStoy mirando a la izq o der?
    public float MoveSpeed = 0.3f; // El tiempo que se mueve la boca. (0.3 por defecto)
    private bool effectmade; //Se hizo el efecto!

    //  Efectos de sonido
    public float AudioLevelForMopping = 0.3f;
    public float AudioLevelForThrow = 0.7f;
    public AudioClip throwAir1;
    public AudioClip throwAir2;
    public AudioClip NoAmmoSound;
    public AudioClip MoppedRight;
    public AudioClip MoppedLeft;
    private int rndms;
    // Efectos
    public float EffectTime = 0.1f;
    public float EffectMove = 0.05f;
    public float Effectrecoil = 0.05f;
    // Distancias
    public float moveDistance = 0.4f; // diferencia de altura que quiero hacer (en el sprite)
    public float scaleSize = 0.02f;
    public float NewScale = 0.7f;
    public float NewPositon = 0.3f;
    //Sombra jaja
    public GameObject shadow;
    private SpriteRenderer shadowSprite;
    private Transform TransformShadow;
    public Sprite SpriteShadow1;
    public Sprite SpriteShadow2;
    public Sprite SpriteShadow3;
    //Sprites para la boca
    private SpriteRenderer momSprite;
    public Sprite ne;
    public Sprite n0;
    public Sprite n1;
    public Sprite n2;
    public Sprite n3;
    public Sprite se;
    public Sprite s0;
    public Sprite s1;
    public Sprite s2;
    public Sprite s3;
    public Sprite te;
    public Sprite t0;
    public Sprite t1;
    public Sprite t2;
    public Sprite t3;

    //variables para tirar
    public bool ThrowingFlipFlop; // esta tirando una chancla?! e.e
    public float EffectTakeFlipFlop = 0.1f; // Duracion del efecto para tirar chanca!
    public float EffectThrowingDelay = 0.2f; // Duracion del efecto par atirar chanchaazo! cuando tiras el sprite es distinto, entonces este tiempo para determinar que el sprite cambie.
    public bool TakingFlipFlop; //Ya tienes la chanca en la espera del disparo!
    private bool NowThrowing; //Estas en el momento en que tiraste
    private float EffectThrowTimer;
    public float DiferenciaEntrePersonajeYElDisparo; // Diferencia en Altura
    public float DistanciaDelMedio = 1f; // La diferencia necesaria que tiene que pasar para que se cambie el sprite!

    public Sprite cf; // Center Forward
    public Sprite cu; // Center UP
    public Sprite cm; // Center Mitad
    public Sprite cd; // Center Down
    public bool DelayBetweenShots;

    public Camera SecondCammera; // La cammara
    private Ray Rayo;
    private float DistanciaDelRayo = 4f;

    /// <summary>
    /// Static so ReloadAmmo can be called without an instance; the next Update of the thrower
    /// applies it.
    /// </summary>
    private static bool reloadAmmo = false;
    public int Munición = 50;

    //Grupo leftShots!
    public GameObject leftShotFlipFlop; // El proyectil
    public GameObject leftShotMop;
    public Sprite Mcf; //Center Forward
    public Sprite Mcu; //Center UP
    public Sprite Mcm; //Center Mitad
    public Sprite Mcd; //Center Dow

    public GameObject proyectile; // El proyectil
    public GameObject MopProyectile; // El proyectil
    public float StartTimeBtwShots;

    // Use this for initialization !
    void Start()
    {
        // Static survives between scenes, so it is cleared here to stop a pending reload from
        // carrying over.
        reloadAmmo = false;
        angrymom = gameObject; //Saco mi propio objeto, momo cada frame xd
        //Devuelve el valor del Tranform y del SpriteRenderer para actuar sobre ellos
        momSprite = angrymom.GetComponent<SpriteRenderer>();
        shadowSprite = shadow.GetComponent<SpriteRenderer>();
        TransformShadow = shadow.GetComponent<Transform>();
        //Efectos del Personaje
        effectmade = false;
        // The first effect step moves up, so the bob starts from the resting position.
        goingUp = true; // Primera vez que se activa el script siempre sera arriba! (SE OBVIA EL PRIMER FRAME)
        //Tirando chancla
        ThrowingFlipFlop = false;
        DelayBetweenShots = false;
        NotificationCenter.DefaultCenter().AddObserver(this, "Restart");
    }

    void Restart(Notification notificacion)
    {
        GameOver();
    }

    // Update is called once per frame
    void Update()
    {
        if (setup.ThisLevelIs && !setup.GameStarted)
        {
            return;
        }
        // Waits 0.2 s after the game starts (or at once if ThisLevelIs is off) so the click that
        // started the level is not read as a throw.
        if (!started)
        {
            secndsToStart += Time.deltaTime;
            if (secndsToStart >= 0.2)
            {
                started = true;
            }
            else
            {
                return;
            }
        }
        else
        {
        }
        if (setup.GameStatusGameOver || setup.GameStatusPaused) return; //No animar si el game esta en espera!
        // A reload adds 50 on top of what is left, e.g. 3 left gives 53, and ends mop time.
        if (reloadAmmo) //Recargar municion!
        {
            Munición += 50;
            setup.ammo = Munición; //Variable global
            setup.MopppedTime = false;
            reloadAmmo = false;
        }
        else
        {
        }
        //INPUTS
        if (Input.GetMouseButtonDown(0) && !DelayBetweenShots && !setup.GameStatusPaused && !setup.MopppedTime) //Input mouse click
        {
            // A click right after closing pause is consumed here and clears WasPaused, so only the
            // next click throws.
            if (!setup.WasPaused)
            {
                Rayo = SecondCammera.ScreenPointToRay(Input.mousePosition);
                Chancletaso();
            }
            else // 1 time more :)
            {
                setup.WasPaused = false;
            }
        }
        else
        {
        }
        // During mop time neither the bob nor the throw timer advances, so a throw started then
        // waits until a reload.
        if (!setup.MopppedTime)
        {
            if (!ThrowingFlipFlop)
            {
                segundos += Time.deltaTime; //Esperar 0.2 seg o lo que hallas puesto
                // A short squash happens EffectTime before each sprite change; with 0.3 and 0.1 it
                // fires at 0.2 s and the swap at 0.3 s.
                if (segundos >= (MoveSpeed - EffectTime) && !effectmade) // Efecto de mover un poquito la boca!
                {
                    if (goingUp)
                    {
                        angrymom.transform.localScale -= new Vector3(EffectMove, 0, 0);
                        // Moves by moveDistance plus recoil; the recoil part is taken back at the
                        // swap so only moveDistance stays.
                        angrymom.transform.position += new Vector3(0f, moveDistance + Effectrecoil, 0f); // Mover la posicion un poco arriba!
                    }
                    else
                    {
                        angrymom.transform.localScale -= new Vector3(EffectMove, 0, 0);
                        angrymom.transform.position -= new Vector3(0f, moveDistance + Effectrecoil, 0f); // Mover la posicion un poco abajo!
                    }
                    effectmade = true;
                }
                else
                {
                }
                if (segundos >= MoveSpeed) //Se ha cumplido el tiempo de espera de 0.2 segundos. MoveSpeed == Variable publica
                {
                    CambiarElSprite();
                    if (goingUp)
                    {
                        angrymom.transform.localScale += new Vector3(EffectMove, 0, 0);
                        angrymom.transform.localScale -= new Vector3(scaleSize, scaleSize, scaleSize); //Achique el sprite en 0.02 pxl
                        angrymom.transform.position -= new Vector3(0f, Effectrecoil, 0f); //Reset positon
                    }
                    else
                    {
                        angrymom.transform.localScale += new Vector3(EffectMove, 0, 0);
                        angrymom.transform.localScale += new Vector3(scaleSize, scaleSize, scaleSize); //Agranda el sprite en 0.02 pxl
                        angrymom.transform.position += new Vector3(0f, Effectrecoil, 0f); //Reset positon
                    }
                    // After TopLimit+1 swaps the direction flips, so size and height move back and
                    // forth between two bounds.
                    if (contador >= TopLimit)
                    {
                        contador = 0; //Reset counter
                        goingUp = !goingUp; //Cambie la Dirección hacia arriba o hacia abajo (para que vuelva atras)
                    }
                    else
                    {
                        contador++; // Incrementar contador
                    }
                    // Flipping side every swap alternates left and right mouth sprites and
                    // shadows.
                    side = !side;
                    effectmade = false;
                    segundos = 0; //Reset del Spash
                }
                else
                {
                }

            }
            else //Now throwing!
            {
                EffectThrowTimer += Time.deltaTime;
            }


        }
        else
        {
        }

        // Esoy tirando ?
        if (TakingFlipFlop) // PErsonaje tomo una chancla
        {
            if (!NowThrowing)//Te faltaba tirar
            {
                // First phase: hold the sandal for EffectTakeFlipFlop, then launch;
                // DelayBetweenShots is cleared at launch, so the next click may come during the
                // follow-through.
                if (EffectThrowTimer >= EffectTakeFlipFlop)
                {
                    ThrowAFlipFlop();
                    NowThrowing = true;
                    DelayBetweenShots = false;
                }
                else
                {
                }
            }
            else if (EffectThrowTimer >= EffectThrowingDelay) //Ya tiraste
            {
                ThrowingFlipFlop = false;
                EffectThrowTimer = 0f;//Reset del timer!
                TakingFlipFlop = false;
                NowThrowing = false;//You're not throwing anymore!
                // The reverse swap restores the idle sprite for the current side, since the throw
                // replaced it.
                CambiarElSpriteAlrevez();
                momSprite.flipX = false;
                segundos = 0f; //Reset del Spash
            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Starts a throw: faces the aim point, shows the wind-up sprite and plays a sound; the
    /// projectile spawns later in ThrowAFlipFlop.
    /// </summary>
    private void Chancletaso()
    {
        // The aim point is taken 4 units along the camera ray, so only its x and y relative to the
        // thrower matter.
        if (Rayo.GetPoint(DistanciaDelRayo).x > transform.position.x)
        {
            momSprite.flipX = false;
        }
        else
        {
            momSprite.flipX = true;
        }
        DelayBetweenShots = true;
        //Esoy tirando ?
        ThrowingFlipFlop = true;
        TakingFlipFlop = true;
        if (setup.ammo > 0)
        {
            momSprite.sprite = cf;
        }
        else
        {
            momSprite.sprite = Mcf;
        }
        NowThrowing = false;
        EffectThrowTimer = 0f; // tomando chancla!
        //   Sound Effect! :)
        if (setup.ammo > 0)
        {
            // Upper bound of Random.Range for ints is exclusive, so rndms is 1 or 2.
            rndms = Random.Range(1, 3);
            if (rndms == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(throwAir1, AudioLevelForThrow);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(throwAir2, AudioLevelForThrow);
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(NoAmmoSound, AudioLevelForThrow + 0.3f);
        }
    }

    private void OldFlipFlopThrow()
    {
        //Esoy tirando ?
        if (!TakingFlipFlop) // PErsonaje tomo una chancla
        {
            ThrowingFlipFlop = true;
            TakingFlipFlop = true;
            momSprite.sprite = cf;
        }
        else
        {
            if (!NowThrowing)//Te faltaba tirar
            {
                if (EffectThrowTimer >= EffectTakeFlipFlop)
                {
                    ThrowAFlipFlop();
                    NowThrowing = true;
                }
                else
                {
                }
            }
            else if (EffectThrowTimer >= EffectThrowingDelay) //Ya tiraste
            {
                ThrowingFlipFlop = false;
                EffectThrowTimer = 0f;//Reset del timer!
                TakingFlipFlop = false;
                NowThrowing = false;//You're not throwing anymore!
                CambiarElSpriteAlrevez();
                momSprite.flipX = false;
                segundos = 0f; //Reset del Spash
            }
            else
            {
            }
        }
    }

    //Tirando chancleta
    private void ThrowAFlipFlop()
    {
        TransformShadow.localScale = new Vector3(NewScale, 1f, 1f);
        TransformShadow.localPosition = new Vector3(-0.18f, 0f, 0f);
        // Aim above or below the thrower by more than DistanciaDelMedio picks the up or down throw
        // sprite; within that band, the middle one.
        DiferenciaEntrePersonajeYElDisparo = Rayo.GetPoint(DistanciaDelRayo).y - transform.position.y;
        if (DiferenciaEntrePersonajeYElDisparo > DistanciaDelMedio)
        {
            if (setup.ammo > 0)
            {
                momSprite.sprite = cu;
            }
            else
            {
                momSprite.sprite = Mcu;
            }
        }
        else if (DiferenciaEntrePersonajeYElDisparo < (DistanciaDelMedio * -1))
        {
            if (setup.ammo > 0)
            {
                momSprite.sprite = cd;
            }
            else
            {
                momSprite.sprite = Mcd;
            }
        }
        else
        {
            if (setup.ammo > 0)
            {
                momSprite.sprite = cm;
            }
            else
            {
                momSprite.sprite = Mcm;
            }
        }
        // Static, so every projectile reads the direction of the latest throw when its Start runs.
        proyectiles_script.DireccionDeDisparo = new Vector3(Rayo.GetPoint(DistanciaDelRayo).x, Rayo.GetPoint(DistanciaDelRayo).y, 0f);
        if (Munición > 0)
        {
            // Aim exactly level with the thrower counts as left.
            if (proyectiles_script.DireccionDeDisparo.x <= transform.position.x)
            {
                Object.Instantiate(leftShotFlipFlop, transform.position, Quaternion.identity);
            }
            else
            {
                Object.Instantiate(proyectile, transform.position, Quaternion.identity);
            }
            Munición--;
            setup.ammo = Munición;
        }
        else
        {
            if (proyectiles_script.DireccionDeDisparo.x <= transform.position.x)
            {
                Object.Instantiate(leftShotMop, transform.position, Quaternion.identity);
            }
            else
            {
                Object.Instantiate(MopProyectile, transform.position, Quaternion.identity);
            }
            // With no ammo the mop is thrown and mop time blocks further clicks until a reload.
            setup.MopppedTime = true;
        }
    }

    /// <summary>
    /// Idle sprite ranks by ammo in steps of 10: 40 or more gives the fullest sprite, under 10 the
    /// empty one.
    /// </summary>
    private void CambiarElSprite()
    {
        if (side)  //El personaje esta viendo hacia la derecha (y no usa su flipX)
        {
            shadowSprite.sprite = SpriteShadow1;
            TransformShadow.localScale = new Vector3(1f, 1f, 1f);
            TransformShadow.localPosition = new Vector3(-0.18f, 0f, 0f);
            GetComponent<AudioSource>().PlayOneShot(MoppedRight, AudioLevelForMopping);
            if (Munición >= 40)
            {
                momSprite.sprite = n3;
            }
            else if (Munición >= 30)
            {
                momSprite.sprite = n2;
            }
            else if (Munición >= 20)
            {
                momSprite.sprite = n1;
            }
            else if (Munición >= 10)
            {
                momSprite.sprite = n0;
            }
            else
            {
                momSprite.sprite = ne;
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(MoppedLeft, AudioLevelForMopping);
            shadowSprite.sprite = SpriteShadow2;
            TransformShadow.localScale = new Vector3(NewScale, 1f, 1f);
            // Adds to the shadow offset rather than setting it, so it builds up until the right
            // side resets it to -0.18.
            TransformShadow.localPosition += new Vector3(NewPositon, 0f, 0f);

            //Hacia la izquierda
            if (Munición >= 40)
            {
                momSprite.sprite = s3;
            }
            else if (Munición >= 30)
            {
                momSprite.sprite = s2;
            }
            else if (Munición >= 20)
            {
                momSprite.sprite = s1;
            }
            else if (Munición >= 10)
            {
                momSprite.sprite = s0;
            }
            else
            {
                momSprite.sprite = se;
            }
        }
    }

    private void CambiarElSpriteAlrevez()
    {
        if (!side)  //El personaje esta viendo hacia la derecha (y no usa su flipX)
        {
            shadowSprite.sprite = SpriteShadow1;
            TransformShadow.localScale = new Vector3(1f, 1f, 1f);
            TransformShadow.localPosition = new Vector3(-0.18f, 0f, 0f);
            if (Munición >= 40)
            {
                momSprite.sprite = n3;
            }
            else if (Munición >= 30)
            {
                momSprite.sprite = n2;
            }
            else if (Munición >= 20)
            {
                momSprite.sprite = n1;
            }
            else if (Munición >= 10)
            {
                momSprite.sprite = n0;
            }
            else
            {
                momSprite.sprite = ne;
            }
        }
        else
        {
            shadowSprite.sprite = SpriteShadow3;
            TransformShadow.localScale = new Vector3(NewScale, 1f, 1f);
            TransformShadow.localPosition += new Vector3(NewPositon, 0f, 0f);

            //Hacia la izquierda
            if (Munición >= 40)
            {
                momSprite.sprite = s3;
            }
            else if (Munición >= 30)
            {
                momSprite.sprite = s2;
            }
            else if (Munición >= 20)
            {
                momSprite.sprite = s1;
            }
            else if (Munición >= 10)
            {
                momSprite.sprite = s0;
            }
            else
            {
                momSprite.sprite = se;
            }
        }
    }

    public static void ReloadAmmo()
    {
        reloadAmmo = true;
    }

    public void GameOver()//Reset the variables when the game is gone!
    {
        reloadAmmo = false;
    }
}
