/*
 * Every five seconds, the creature checks each fighter and chases any who are off the stage for
 * three seconds. A fighter it touches is killed and launched upward. Each chase runs to the end
 * before the next fighter is checked.
 */
using UnityEngine;
using System.Collections;


public class Sherk : MonoBehaviour {
	public AudioClip KillSound;
	public ParticleSystem SplashSystem;

	IEnumerator Start ()
	{
		while (true) {
			yield return new WaitForSeconds (5);
			PlayerController[] players = FindObjectsOfType<PlayerController> ();
			foreach (var player in players) {
				// The fighter counts as off the stage when x is below -8 or above 18.
				if (Mathf.Abs (player.transform.position.x - 5) > 13) {
					float progress = 0;
					while (progress < 3) {
						// The sine completes one cycle in three seconds, so the creature is 4
						// units above the fighter at 0.75 s and 4 below at 2.25 s.
						Vector3 position = player.transform.position + Vector3.up * Mathf.Sin (Mathf.PI * 2 * progress / 3) * 4;
						Vector3 direction = position - transform.position;
						transform.position = position;
					
						transform.right = Vector3.Lerp (transform.right, direction, 0.5f);
					
						progress += Time.deltaTime;
						yield return null;
					}
				}
			}
		}
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.GetComponent<PlayerController> () != null) {
			SplashSystem.Emit(150);
			Soundtrack.PlayOneShot(KillSound);
			col.GetComponent<PlayerController>().Kill(Vector2.up);
			col.rigidbody2D.velocity += Vector2.up * 20;
		}
	}
}
