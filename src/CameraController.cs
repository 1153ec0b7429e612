/*
 * Moves the camera to frame both fighters. Each frame it eases toward their midpoint plus its
 * starting position, pulls back along z far enough to fit their horizontal gap, and eases the
 * field of view toward desiredZoom. KillCam sets killCam, which pauses that follow while a short
 * slowed-time coroutine drifts the camera, then hands control back.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Starting world position, reused as a constant offset added to the players' midpoint.
	/// </summary>
	private Vector3 offset;
	private Quaternion startRotation;
	private float initialZoom;

	public Transform	player1;
	public Transform	player2;

	public bool killCam;
	public Transform killedPlayer;

	/// <summary>
	/// Decays by 10% per frame in Update, so a value of 1 falls to about 0.35 after ten frames.
	/// </summary>
	public float shakeAmount;
	
	public float desiredZoom;

	public KillText killText;
	Coroutine killCamRoutine;

	// Use this for initialization
	void Start () {
		initialZoom = camera.fieldOfView;
		desiredZoom = camera.fieldOfView;
		offset = transform.position;

		startRotation	= transform.rotation;
	}

	public void restoreFov()
	{
		desiredZoom = initialZoom;
	}
	// Update is called once per frame
	void Update () {

		if (!killCam) {

			// rotation
			transform.rotation = Quaternion.Slerp(transform.rotation,startRotation, 0.1f);

			// position
			Vector2 desiredPosition = getDesiredPosition() + (Vector2)offset;
			float desiredDistance = getDesiredDistance();
			transform.position = Vector3.Lerp(transform.position, new Vector3(desiredPosition.x, desiredPosition.y, desiredDistance), 0.1f);

			// shake
			shakeAmount *= 0.9f;
			transform.position += Random.onUnitSphere * shakeAmount;
		}

		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, desiredZoom ,0.1f);
	}

	Vector2 getDesiredPosition ()
	{
		if (Game.IsIntro ()) {
			return Vector2.up * 10;
		}

		Vector2 desired;

		if(player1 == null)
		{
			desired = player2.position;
		}
		else if (player2 == null)
		{
			desired = player1.position;
		}
		else
		{
			desired = (player1.position + player2.position);
			desired /= 2.0f;
		}

		return desired;
	}

	float getDesiredDistance ()
	{
		if (player1 == null || player2 == null) {
			return -5;
		}
		float deltaX = Mathf.Abs(player1.position.x - player2.position.x);

		// Distance at which half the gap fits in half the field of view: a 10-unit gap at 60
		// degrees gives 5 / tan 30° ≈ 8.66, returned as -11.66 after the extra 3 units, and used
		// as the z position.
		float distance = (deltaX * .5f / Mathf.Tan (camera.fieldOfView * .5f * Mathf.Deg2Rad));
		return -distance - 3f;
	}

	IEnumerator doKillCam()
	{
		killCam = true;
		
		float progress = 0.0f;
		float duration = 0.3f;
		
		desiredZoom = 100;
		// Time.deltaTime is scaled, so the 0.3-second loop below lasts about one real second at
		// this time scale.
		Time.timeScale = 0.3f;
		
		while(progress < duration)
		{
			progress += Time.deltaTime;
			
			Vector3 drift = Vector3.Lerp (Vector3.zero, (transform.position - killedPlayer.position).normalized, progress / duration);
			Vector3 cameraOffset = new Vector3 (offset.x, offset.y, -1) + drift;

			// position
			Vector2 desiredPosition = getDesiredPosition() + (Vector2)offset;
			float desiredDistance = getDesiredDistance();
			transform.position = Vector3.Lerp(transform.position, new Vector3(desiredPosition.x, desiredPosition.y, desiredDistance) - cameraOffset, 0.1f);

			// shake
			transform.Rotate(transform.forward , 0.1f);
			
			transform.position += Random.onUnitSphere * 0.01f;
			
			yield return null;
		}
		
		desiredZoom = initialZoom;
		Time.timeScale = 1.0f;

		killCam = false;
	}

	public void KillCam (Transform killedPlayer)
	{
		this.killedPlayer = killedPlayer;
		killText.ShowNewMessage ();
		
		if (killCamRoutine != null)
			StopCoroutine (killCamRoutine);
		killCamRoutine = StartCoroutine (doKillCam ());
	}
}
