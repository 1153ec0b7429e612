/*
 * A corpse lives five seconds, starts blinking in its last second, then vanishes; eating it
 * through TakeBite also vanishes it once its bites run out.
 */
using UnityEngine;
using System.Collections;

public class Corpse : MonoBehaviour {
	public ParticleSystem bloodParticles;

	private bool blinking = false;

	private int bitesLeft = 5;

	// Use this for initialization
	IEnumerator Start () {

		// count down until blinking, then vanish
		float timer = 5.0f;
		while (timer > 0) {
			timer -= Time.deltaTime;
			yield return null;

			// Checked every frame in that last second; the blinking flag keeps this to one
			// coroutine.
			if(timer < 1f)
			{
				StartBlinking();
			}
		}

		Vanish();
	}
	
	public void StartBlinking()
	{
		if (blinking) {
			return;
		}
		blinking = true;
		StartCoroutine (blink ());
	}

	public IEnumerator blink ()
	{
		// blinking
		while(gameObject != null)
		{
			foreach (Renderer part in GetComponentsInChildren<Renderer> ())
				part.enabled = !part.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}


	public bool TakeBite ()
	{
		bloodParticles.GetComponent<Giblets>().MakeItRain();
		bloodParticles.Emit(300);

		// Every call sprays blood first; the first five calls return true and count bitesLeft down
		// to 0, and the sixth vanishes the corpse and returns false.
		if (bitesLeft == 0) {
			Vanish();
			return false;
		} else if (bitesLeft < 0) {
			return false;
		}
		bitesLeft--;

		return true;
	}

	public void Vanish ()
	{
		GameObject vanishFab = Resources.Load<GameObject>("VanishSystem");
		Instantiate (vanishFab, transform.position, transform.rotation);
		Destroy (gameObject);
	}

}
