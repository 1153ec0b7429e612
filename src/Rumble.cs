/*
 * Spins and enlarges the object in a decaying kick, and Do restarts the kick at full strength.
 */
using UnityEngine;

public class Rumble : MonoBehaviour
{
	float amount = 5;
	float scaleAmount = 1;
	
	void Update () {
		amount *= 0.95f;
		scaleAmount = Mathf.Lerp (scaleAmount, 1, 0.1f);

		transform.Rotate (new Vector3(0, 0, amount));
		transform.localScale = Vector3.one * scaleAmount;
	}

	public void Do () {
		amount = 5;
		scaleAmount = 1.5f;
	}
}
