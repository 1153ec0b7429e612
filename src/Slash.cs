/*
 * Spawns a sword slash that kills any fighter it touches except its owner, unless that fighter
 * blocks on the correct side. The hitbox lives for one frame only, while the sprite drifts, fades
 * and destroys itself. Spawning also shakes and zooms the main camera.
 */
using UnityEngine;
using System.Collections;

public class Slash : MonoBehaviour
{
	public GameObject owner;
	public float driftSpeed = 1;
	public Vector2 killzoneSize = new Vector2 (1, 0.5f);
	public Direction direction;
	bool dead;

	/// <summary>
	/// Owner and direction are set right after Instantiate, before Start runs, so Start sees the
	/// values given here.
	/// </summary>
	public static void Make (GameObject owner, Vector3 position, Direction direction)
	{
		var slash = (GameObject)Instantiate (Resources.Load<GameObject>("Slash"), position, Quaternion.identity);
		var slashComponent = slash.GetComponent<Slash> ();
		slashComponent.direction = direction;
		slashComponent.owner = owner;
	}

	/// <summary>
	/// After one frame, dead is set and the collider is destroyed, so any hit must happen on the
	/// spawn frame.
	/// </summary>
	IEnumerator Start ()
	{
		switch (direction) {
		case Direction.UP:
			transform.right = Vector2.up;
			break;
		case Direction.RIGHT:
			break;
		case Direction.LEFT:
			// A left slash mirrors the sprite by negating the x scale instead of rotating it, and
			// drifts left by negating its speed.
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			driftSpeed = -driftSpeed;
			break;
		case Direction.DOWN:
			transform.right = -Vector2.up;
			break;
		}

		Camera.main.GetComponent<CameraController> ().StartCoroutine (specialEffects ());
		yield return null;
		dead = true;
		Destroy (collider);
	}

	void Update ()
	{
		transform.position += transform.right * driftSpeed * Time.deltaTime;
		driftSpeed *= 0.99f;
		Color color = GetComponent<SpriteRenderer> ().color;
		// Alpha falls by 5% each frame: from 1, it drops below 0.05 after 59 frames.
		color.a *= 0.95f;
		GetComponent<SpriteRenderer> ().color = color;
		if (GetComponent<SpriteRenderer> ().color.a < 0.05f) {
			Destroy (gameObject);
		}
	}

	IEnumerator specialEffects () {
		Camera.main.GetComponent<CameraController> ().shakeAmount = 0.1f;
		Camera.main.GetComponent<CameraController> ().desiredZoom = 30;
		yield return new WaitForSeconds(0.5f);
		Camera.main.GetComponent<CameraController> ().restoreFov ();
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (dead) {
			return;
		}
		if (col.GetComponent<PlayerController> () != null && col.gameObject != owner) {
			// A block holds only when the slash is on the guarded side. Right and left guards need
			// the slash below 1.3 above the fighter's origin, and up guards need it above. A DOWN
			// guard falls through to the kill.
			if (col.GetComponent<PlayerController> ().blocking) {
				switch (col.GetComponent<PlayerController>().BlockDirection) {
				case Direction.RIGHT:
					if (transform.position.x > col.transform.position.x) {
						if (transform.position.y < col.transform.position.y + 1.3f) {
							Block(Direction.RIGHT);
							return;
						}
					}
					break;
				case Direction.LEFT:
					if (transform.position.x < col.transform.position.x) {
						if (transform.position.y < col.transform.position.y + 1.3f) {
							Block(Direction.LEFT);
							return;
						}
					}
					break;
				case Direction.UP:
					if (transform.position.y > col.transform.position.y + 1.3f) {
						Block(Direction.UP);
						return;
					}
					break;
				}

			}
			// The kill direction points from the slash to the fighter.
			col.GetComponent<PlayerController> ().Kill ((col.transform.position - transform.position).normalized);
		}
	}

	/// <summary>
	/// A blocked slash staggers the attacker, not the defender.
	/// </summary>
	void Block (Direction dir) {
		owner.GetComponent<PlayerController> ().Stagger (dir);
	}
}
