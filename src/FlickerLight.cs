/*
 * Randomizes the light's intensity between 0.1 and 1.7 every frame.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		light.intensity = Random.Range (0.1f, 1.7f);
	}
}
