/*
 * Once the intro ends, slides the title panel down toward one screen height below.
 */
using UnityEngine;

public class Titles : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		if (!Game.IsIntro ()) {
						GetComponent<RectTransform> ().anchoredPosition = Vector3.Lerp (GetComponent<RectTransform> ().anchoredPosition, -Vector2.up * Screen.height, 0.1f);
				}
	}
}
