/*
 * Spawns a handful of random giblet prefabs at this transform, each given a Giblet component for
 * timed removal and a small random velocity.
 */
using UnityEngine;

public class Giblets : MonoBehaviour {
	public GameObject[] giblets;

	public void MakeItRain ()
	{
		for(int i=0;i<Random.Range(4,7);i++)
		{
			GameObject newGiblet = (GameObject) Instantiate(giblets[Random.Range(0, giblets.Length)],transform.position, transform.rotation);
			newGiblet.AddComponent<Giblet>();
			newGiblet.rigidbody.velocity = Random.onUnitSphere * 0.1f;
		}
	}
}
