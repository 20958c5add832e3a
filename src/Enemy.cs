using UnityEngine;
using System.Collections;
/// <summary>
/// Walks toward one of three points at y -7.5, growing and bobbing as it goes. A hit from a
/// "flipflop" tagged trigger starts the fall and fade, and the object then destroys itself.
/// </summary>
public class Enemy : MonoBehaviour
{
    public bool Hited;
    public float JumpHigh = 0.2f; 
    public float FadeSpeed = 0.05f;
    public bool IJump;
    private SpriteRenderer rend;
    private BoxCollider2D Box2d;
    private bool orderInLayer; // para tocar el order in layer solo una vez
    public float speed = 0.3f;
    public float Aceleration = 1.1f;  
    public bool ImSpeeder;
    public float DeathMovement;
    public GameObject shadow;
    private SpriteRenderer shadowSprite;
    public Sprite SpriteShadow1;
    public Sprite SpriteShadow2;
    public Sprite SpriteShadow3;
    public Sprite SpriteB;
    public Sprite SpriteM;
    public Sprite SpriteF;
    public Sprite SpriteH;
    public Sprite SpriteHW;
    public static Vector3 EnemyDirection = new Vector3(0f,0f,0f);
    private float memorySpeed;
    private Vector3 PlaceA, PlaceB, PlaceC;
    private Vector3 direction;
    public string SideMovement = "default";
    public float A = -10.5f, B = 1.77f, C = 4.82f;
    public float Scaler = 10;
    public float ConstantScale = 0.8f;
    public float scaleSize = 1;
    public int FallDownSpeed = 10; //velocidad de caida 
    public float FallDownSpeedMovement = 0.5f;
    public float FallRotation = 77;
    private SpriteRenderer ThisEnemy;
    public Sprite normal; // Sprite en movimiento
    private Animator EnemyAnimator;
    private float ActualY;
    public float UpSpaces = 0.02f; // que tanto subira...
    public int UpTimes; // cada cuantos...
    private int Upcounter;
    private bool lockAnimation;
    private bool Back;
    private bool Entered1;
    private bool Entered2;
	// Use this for initialization
	void Start ()
    {
        Hited = false;
        // Speed is fixed at spawn: base times GlobalSpeed, times 1.5 for speeders, and kept in
        // memorySpeed for the growth boost.
        speed =  EnemySpawner.GlobalSpeed * speed;
        if(ImSpeeder)
        {
          speed = speed * 1.5f;
        }    
        memorySpeed = speed;
        // Frames per half step; at speed 0.3 this rounds 9.7 to 10. UpTimes is an int, so the
        // check below only catches 0 or less, reached once speed is 9.5 or more.
        UpTimes = Mathf.RoundToInt(10 - speed);
        if(UpTimes <= 0.2f)
        {
           UpTimes =1; 
        }
        shadowSprite = shadow.GetComponent<SpriteRenderer>();
        PlaceA = new Vector3(A,-7.5f,0f);
        PlaceB = new Vector3(B,-7.5f,0f); 
        PlaceC = new Vector3(C,-7.5f,0f);
        rend = GetComponent<SpriteRenderer>(); //obtenemos componentes
        Box2d = GetComponent<BoxCollider2D>();
        // Any SideMovement other than "A" or "B" heads for PlaceC; B and C both flip the sprite.
        if(SideMovement =="A" )
        {
           direction = (PlaceA - transform.position).normalized;//la direccion a la que debe de mirar el gameObject  
        } 
        else if(SideMovement=="B")
        {
           direction = (PlaceB - transform.position).normalized;//la direccion a la que debe de mirar el gameObject
           rend.flipX = true;//invertimos sprite
        }
        else 
        {
           direction = (PlaceC - transform.position).normalized;//la direccion a la que debe de mirar el gameObject
           rend.flipX = true;//invertimos sprite
        }
        // movimiento    
        NotificationCenter.DefaultCenter().AddObserver(this, "GameStatusPauseChange");        
        NotificationCenter.DefaultCenter().AddObserver(this, "Restart"); 
	}
    void Restart(Notification notificacion){
        GameOver();        
    } // Recibe un mensaje por notificación cuando el jugador ha perdidos
    // Update is called once per frame
	void Update ()
    {
        // Only this per-frame logic stops here; a running FadeOut coroutine keeps going.
        if (setup.GameStatusGameOver || setup.GameStatusPaused) { return; } // si el juego termino o esta pausado no actualice nada
        /////// movimiento-----------------------------------
        if(!Hited)
        { 
           if(ImSpeeder)
           {
               // z drops every frame, so enemies that have walked longer sit ahead of newer ones
               // in depth, and speeders drop faster to pass them.
               transform.position -= new Vector3(0,0,0.01575f);//Un truco para mover ligerisimo el orden de las chanclas veloces
           }
           else
           {
               transform.position -= new Vector3(0,0,0.01f); //Volvemos a ajustar todas las chanclas de atrás para adelante
           }
           transform.position += direction * speed * Time.deltaTime; //empujamos el gameObject (chancla) en la dirección seleccionada multiplicada por la velocidad
           ActualY = transform.position.y; //obtenemos la posición y actual del gameObject
           // Scale is 0.7 at y 5.5 and grows as y drops; with Scaler 10 it is 1.0 at y 2.5 and 2.0
           // at y -7.5.
           scaleSize = 0.7f + (5.5f - ActualY)/Scaler ; //hacemos que las chanclas incrementen su tamaño segun bajan en y
           if(scaleSize >= 1)
           {
               // Recomputed from memorySpeed every frame so it tracks scale without compounding;
               // at scale 2 this is 1.1 × 0.3 × 2 = 0.66.
               speed = Aceleration * (memorySpeed * scaleSize);            
           }
           else
           {
           }
           transform.localScale = new Vector3(scaleSize,scaleSize,scaleSize);//aumentamos el tamaño de la chancla segun vaya bajando, es como si se acercara
           // A step lasts 2*UpTimes+2 frames: UpTimes+1 frames rising by UpSpaces, then as many
           // falling, so the bob nets zero height.
           if(Upcounter <= UpTimes)
           {
                // Entered1 and Entered2 make each phase swap sprites and apply the jump offset
                // only on its first frame.
                if(!Entered1)
                {
                     rend.sprite = SpriteM;
                     shadowSprite.sprite = SpriteShadow3;   
                     if(IJump)
                     {
                         transform.localPosition -= new Vector3(0,JumpHigh,0);
                     }
                     else
                     {
                     }                   
                     Entered1 = true;
                     Entered2 = false;
                }
                else{}
                Upcounter++;                
                transform.position += new Vector3(0,UpSpaces,0);          
           }
           else
           {                
                if(!Entered2)
                {    
                     if(IJump)
                     {
                        transform.localPosition += new Vector3(0,JumpHigh,0);
                     }
                     else
                     {
                     }
                     // Back alternates on each descent, so SpriteB and SpriteF take turns.
                     if(Back == true)
                     {
                       rend.sprite = SpriteB;
                       shadowSprite.sprite = SpriteShadow1;
                       Back = !Back; 
                     }
                     else
                     {
                       rend.sprite = SpriteF;
                       shadowSprite.sprite = SpriteShadow2;
                       Back = !Back;
                     }
                     Entered2 = true;
                     Entered1 = false;
                }
                else{}
                transform.position -= new Vector3(0,UpSpaces,0);
                Upcounter++;
                if(Upcounter >= (2 * UpTimes) + 2)
                {
                Upcounter = 0;
                }
                else
                {
                }
           }
        } // estado 1
        else if(Upcounter >= FallDownSpeed && lockAnimation == false)//estado 2
        {                       
            transform.position += new Vector3(FallDownSpeedMovement,-0.1f,0);
            transform.eulerAngles = new Vector3(0,0,FallRotation);
            rend.sprite = SpriteHW;
            lockAnimation = true;    
        }  
        else
        {
            Upcounter++;
        } // estado 3
        // movimiento-------------------------------------       
        if(transform.position.y <= (2.5) && orderInLayer == false) // si la chancla bajo de cierta altura
        {
        rend.sortingOrder = 11; //ajustamos el orden de la chancla y su sombra en la capa 
        shadowSprite.sortingOrder = 11;        
        orderInLayer = true;          
        }        
        else
        {
        }                
      
       
	}
    void OnTriggerEnter2D(Collider2D Target)//se detecta una colision
    {       
        if(Target.gameObject.tag == "flipflop") //en este caso la flipflop del jugador
        {
            rend.sprite = SpriteH;
            // z +2 pushes the hit enemy back in depth.
            transform.position += new Vector3(DeathMovement,0,2);//cuando se le golpea sale proyectada
            Hited = true;
            Upcounter = 0;
            direction = new Vector3(0f,0f,0);
            // Disabling the collider also keeps a second hit from starting a second fade.
            Box2d.enabled = false;//desactivar box2d para que no colisione encima de otros
            rend.sprite = SpriteM;            
            StartCoroutine("FadeOut");//reproducir FX de muerte
            rend.sprite = SpriteH;
        }
    }
    IEnumerator FadeOut()//coroutina para hacer un desvanecimiento para que no sea tan brusco
    {
        float shadowFade = 1f;
        // About 21 steps of FadeSpeed, near 1.05 s at 0.05; the shadow loses 0.1 per step and is
        // clear after 10.
        for (float f = 1f; f >= -0.05f; f -= 0.05f)
        {
        	// Reading material gives this renderer its own copy, so fading one enemy leaves the
        	// others opaque.
        	Color c = rend.material.color; //accedemos al seteo de color del componente renedereable
            Color s = shadowSprite.material.color;
        	c.a = f;
        	rend.material.color = c;//seteamos el color con nuestra opacidad
            try{
            shadowFade -= 0.1f ;
            s.a = shadowFade;
            shadowSprite.material.color = s;
            }
            catch
            {}
        	yield return new WaitForSeconds(FadeSpeed);//velocidad a la que se reproducira
        }
       Destroy(gameObject);
    }
    public void GameOver () // Recibe un mensaje por notificación cuando el jugador ha perdido
    {
        // EnemyDirection is static, so this resets it for every enemy.
        EnemyDirection = new Vector3(0f,0f,0);
    }
}
