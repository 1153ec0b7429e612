/*
 * Destroys the giblet's GameObject four seconds after it starts; a Rigidbody and a SphereCollider
 * are required on it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class Giblet : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (4f);
		Destroy (gameObject);
	}
}
