/*
 * Drops the apple at one of ten random spawn points, read as viewport positions. A hit on a
 * swipe-line collider plays a cut sound, shows a splash seen through a small particle-camera
 * viewport, reports a hit and destroys the apple. A hit on the ground collider plays a thud,
 * reports a miss and removes the apple after 0.35 s. Clearing the game manager reference after the
 * first report makes each apple score once.
 */
using UnityEngine;

public class MoveApple : MonoBehaviour {
	
	[SerializeField]
	private AudioClip cut, hit;
	[SerializeField]
	private GameObject splashParticle;
	[SerializeField]
	private	GameObject[] spawnPoint;
	private Camera particleCamera;
	private GameManager gameManagerScript;
	private int range;
	private float speed;
	private bool hitGround = false;
	
	void Start () {
		particleCamera = GameObject.Find ("Particle Camera").GetComponent<Camera> ();
		gameManagerScript = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		// The integer Random.Range excludes its upper bound, so range is 0–9 and spawnPoint needs
		// at least ten entries.
		range = Random.Range (0, 10);
		transform.position = Camera.main.ViewportToWorldPoint (spawnPoint [range].transform.position);
	}
	
	void OnCollisionEnter2D(Collision2D col){
		// hitGround stops an apple that has already landed from being sliced during its 0.35 s
		// removal delay.
		if (col.transform.tag == "LineCollider" && !hitGround) {
			GameObject.Find("Apples").GetComponent<AudioSource>().PlayOneShot(cut);
			GameObject instance = Instantiate (splashParticle);
			Vector3 viewPos = Camera.main.WorldToViewportPoint (transform.position);
			// Centres a 0.2 × 0.2 viewport rect on the apple; for example, viewPos (0.5, 0.3)
			// gives a rect origin of (0.4, 0.2).
			float x = viewPos.x - 0.1f;
			float y = viewPos.y - 0.1f;
			particleCamera.rect = new Rect (x, y, 0.2f, 0.2f);
			if (gameManagerScript != null) {
				gameManagerScript.UpdateScoreLife(transform.tag, true);
				gameManagerScript = null;
			}
			Destroy (instance, 1f);
			Destroy (gameObject);
		} else if (col.transform.tag == "collider") {
			hitGround = true;
			GameObject.Find("Apples").GetComponent<AudioSource>().PlayOneShot(hit);
			if (gameManagerScript != null) {
				gameManagerScript.UpdateScoreLife(transform.tag, false);
				gameManagerScript = null;
			}
			Destroy (gameObject, 0.35f);
		}
	}
}
