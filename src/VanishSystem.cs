using UnityEngine;
using System.Collections;

public class VanishSystem : MonoBehaviour {
	/// <summary>
	/// Emits 500 particles on spawn, then removes this object after four seconds.
	/// </summary>
	IEnumerator Start ()
	{
		GetComponent<ParticleSystem> ().Emit (500);
		yield return new WaitForSeconds(4);
		Destroy (gameObject);
	}
}
