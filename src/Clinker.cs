/*
 * Plays a randomly chosen clink clip whenever a collision is faster than 0.5 units per second.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class Clinker : MonoBehaviour {
	public AudioClip[] clinks;

	void OnCollisionEnter (Collision col)
	{
		if(col.relativeVelocity.magnitude > 0.5f)
		{
			audio.PlayOneShot(clinks[Random.Range(0, clinks.Length)]);
		}
	}
}
