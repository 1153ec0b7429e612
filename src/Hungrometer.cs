/*
 * Drives one player's hunger bar: a displayed value trails Game's hunger by 10% per frame and sets
 * the bar's x scale. It also raises the audio pitch from 1 when empty to 3 when full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hungrometer : MonoBehaviour {

	public enum Mode
	{
		PLAYER_1,
		PLAYER_2
	}

	public Mode mode;
	
	public Image Meter;
	
	private float meterMax;
	private float internalHunger;

	public Rumble Bone;

	public AudioClip heartbeat;

	// Use this for initialization
	void Start () {
		heartbeat = Resources.Load<AudioClip>("Heartbeat");
	}

	void Update () {

		if (mode == Mode.PLAYER_1) {
			
			// Fires on every frame the gap exceeds 0.04; a jump from 0 to 0.2 shrinks by 10% per
			// frame and triggers on about 16 frames.
			if(Mathf.Abs(Game.getPlayer1Hunger() - internalHunger) > 0.04f)
			{
				Bone.Do();
				audio.PlayOneShot(heartbeat);
			}
			// lerp
			internalHunger = Mathf.Lerp(internalHunger, Game.getPlayer1Hunger(), 0.1f);

		} else {
			
			if(Mathf.Abs(Game.getPlayer2Hunger() - internalHunger) > 0.04f)
			{
				Bone.Do();
				audio.PlayOneShot(heartbeat);
			}

			internalHunger = Mathf.Lerp(internalHunger, Game.getPlayer2Hunger(), 0.1f);

		}

		Meter.transform.localScale = new Vector3 (internalHunger, 1, 1);
		audio.pitch = 1.0f + internalHunger * 2;
	}
}
