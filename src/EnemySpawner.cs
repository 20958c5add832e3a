using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	// Use this for initialization
    public GameObject Enemigo1;
    public GameObject Enemigo2;
    public GameObject Enemigo3;
    private float seconds;
    public static float GlobalSpeed = 1f;
    private int RandomEnemy;
    private float RandomSpawnerSpeed;
    public float AparitionRate = 0.2f;
    private float GlobalAparitionRate = 0.2f;
    public bool OpenDoor;


    void Start () {
        // Keeps the inspector rate as the base, since AparitionRate is overwritten after every
        // spawn.
        GlobalAparitionRate = AparitionRate;
        if(OpenDoor)
        {
            InstanciateEnemy();
        }
        else
        {
        }
        NotificationCenter.DefaultCenter().AddObserver(this, "Restart");   
	}
    void Restart(Notification notificacion){
        GameOver();        
    } // Recibe un mensaje por notificación cuando el jugador ha perdidos
	// Update is called once per frame
	void Update () {
        if (setup.GameStatusGameOver || setup.GameStatusPaused) { return; } // si el juego termino o esta pausado no actualice nada
        
        seconds += Time.deltaTime;
        if (seconds >= AparitionRate)
        {
          InstanciateEnemy();
        }
        else
        {
        }
	}
    void InstanciateEnemy()
    {
           // Integer Random.Range excludes 5, so rolls are 1 to 4. A 3 spawns nothing but still
           // resets the timer and draws a new delay.
           RandomEnemy = Random.Range(1,5);
           if (RandomEnemy == 1)
           {
             Instantiate(Enemigo1, transform.position, Quaternion.identity);
           }
           else if(RandomEnemy == 2)
           {
             Instantiate(Enemigo2, transform.position, Quaternion.identity);
           }
           else if(RandomEnemy==4)
           {
               Instantiate(Enemigo3, transform.position, Quaternion.identity);
           }
           else
           {
           }
           seconds = 0;
           RandomSpawnerSpeed = Random.value;
           if(setup.Points <= 30)
           {
               // This simplifies to random × 3 × G × (2 − GlobalSpeed); with G 0.2 and speed 1 the
               // delay is up to 0.6 s.
               AparitionRate = RandomSpawnerSpeed * (3 * (GlobalAparitionRate -(GlobalSpeed * GlobalAparitionRate-GlobalAparitionRate)));
           }
           else
           {  
               // At 50 points the gap is 2.3 s, and higher scores shorten it.
               AparitionRate = (100 / setup.Points) + 0.3f;
           }   
           // Any gap at or under 0.3 s becomes 1.5 s.
           if(AparitionRate <= 0.3f)//si la aparicion queda demasiado rapida
           {
              AparitionRate = 1.5f;//aplanarle la vida al usuario
           }
    }
    public void GameOver () // Recibe un mensaje por notificación cuando el jugador ha perdido
    {
        GlobalSpeed = 1f;
    }
}
