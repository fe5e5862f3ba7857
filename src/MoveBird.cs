/*
 * Starts a bird at one of two spawn points and flies it horizontally to the far screen edge at the
 * same viewport height, where it is destroyed. A red or green tagged object hitting it reports
 * that tag once to the game manager, freezes its x position and rotation, stops its animation, and
 * switches Update from flying to spinning toward 270 degrees. The bird is destroyed when it
 * touches the ground collider.
 */
using UnityEngine;

public class MoveBird : MonoBehaviour {
	
	private GameManager gameManagerScript;
	[SerializeField]
	private GameObject[] spawnPoint;
	private Vector3 point;
	private int range;
	private bool move;
	
	void Start () {
		gameManagerScript = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		range = Random.Range (0, 2);
		transform.position = Camera.main.ViewportToWorldPoint (spawnPoint [range].transform.position);
		transform.rotation = spawnPoint [range].transform.rotation;
		// A quaternion y component of 0 sends the bird to viewport x 1 (the right edge); any other
		// value sends it to x 0 (the left edge).
		if (transform.rotation.y == 0) {
			point = Camera.main.ViewportToWorldPoint (new Vector3 (1, spawnPoint[range].transform.position.y, 1));
		} else {
			point = Camera.main.ViewportToWorldPoint (new Vector3 (0, spawnPoint[range].transform.position.y, 1));
		}
		move = true;
	}
	
	void Update () {
		// Exact equality works because MoveTowards returns the target itself once it is within one
		// step.
		if (transform.position == point) {
			Destroy(gameObject);
		}
		if (move) {
			transform.position = Vector3.MoveTowards (transform.position, point, Time.deltaTime * 100);
		} else {
			// Rotates z toward 270 at up to 1000 degrees per second while physics, with x frozen,
			// lets the bird drop.
			float z = Mathf.MoveTowards (transform.localEulerAngles.z, 270, Time.deltaTime * 1000);
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
		}
	}
	
	void OnCollisionEnter2D(Collision2D col){
		if (col.transform.tag == "red" || col.transform.tag == "green") {
			GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
			GetComponent<Animation>().Stop();
			if (gameManagerScript != null) {
				gameManagerScript.UpdateScoreLife(col.transform.tag, false);
				gameManagerScript = null;
			}
			move = false;
		} else if (col.transform.tag == "collider") {
			Destroy(gameObject);
		}
	}
}
