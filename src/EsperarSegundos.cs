/*
 * Counts frame time until SegundosAEsperar passes, then starts a fade animation and, once the fade
 * sprite is opaque, quits the application when GameOver is set or otherwise loads the scene named
 * by escena.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EsperarSegundos : MonoBehaviour {
	
	public SpriteRenderer ColorFade;
	public string escena = "menu";	
    public Animator anim;
    private float segundos = 0;
    public float SegundosAEsperar = 1f;
    /// <summary>
    /// Set once the coroutine starts, so the fade begins only once.
    /// </summary>
    private bool Made = false;
    public bool GameOver = false;

    void Update () {
	 segundos += Time.deltaTime;
	 if(segundos >= SegundosAEsperar && Made == false)
	 {
	 	StartCoroutine(Fading());
        Made = true;
	 }
	 else
	 {
	 }
	}

   IEnumerator Fading()
   {
   	  anim.SetBool("Fade",true);
   	  // Resumes only when the animator drives ColorFade's alpha to exactly 1.
   	  yield return new WaitUntil (() => ColorFade.color.a ==1);
      if(GameOver == true)
      {
      Application.Quit();
      Debug.Log("La aplicación se cerró");
      }
      else
      {
   	  SceneManager.LoadScene(escena);
      }
   }
}
