using UnityEngine;

/// <summary>
/// Rocks the object up to ten degrees either way, following a sine of time.
/// </summary>
public class Wiggle : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
		transform.rotation = Quaternion.Euler (0, 0, Mathf.Sin (Time.time) * 10);
	}
}
