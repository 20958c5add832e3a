using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeOut : MonoBehaviour {
    // Use this for initialization
    private SpriteRenderer rend;
    public float FadeSpeed = 0.05f;
    private float rotation;  
    public float ChanclaCayendo = 0.1f; //velocidad de caida 
     
	void Start () 
     {
        // The sound notification goes out at spawn, before the fade begins.
        NotificationCenter.DefaultCenter().PostNotification(this, "popSound");
      	rend = GetComponent<SpriteRenderer>();
        StartCoroutine("FadeOutVoid");
        // Integer Random.Range excludes 61, giving a tilt of 0 to 60 degrees.
        rotation = Random.Range(0,61);
        transform.rotation = Quaternion.Euler(0,0,rotation);
	}	
	IEnumerator FadeOutVoid() //hacemos desvanecer la chancla para que el desvanecimiento sea mas suave
     {
        // About 21 steps of FadeSpeed, near 1.05 s at 0.05.
        for (float f = 1f; f >= -0.05f; f -= 0.05f) 
        {
        	Color c = rend.material.color; //accedemos al seteo de color del componente renedereable
        	c.a = f;//seteamos opacidad
        	rend.material.color = c;//seteamos el color con nuestra opacidad
        	yield return new WaitForSeconds(FadeSpeed);//velocidad a la que se reproducira
        }
	}
}
