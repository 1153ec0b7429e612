/*
 * Slides a UI panel between one screen height below its anchor and the anchor itself, moving 10%
 * of the remaining distance up each frame while the round is over and back down otherwise.
 */
using UnityEngine;

public class EndGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log (Screen.height);
		GetComponent<RectTransform> ().anchoredPosition = - Vector2.up * Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
	  
		if (Game.isOver ()) {
			GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (GetComponent<RectTransform> ().anchoredPosition, Vector2.zero, 0.1f);
		} else {
			GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (GetComponent<RectTransform> ().anchoredPosition, -Vector2.up * Screen.height, 0.1f);
		}
	}
}
