/*
 * Spawns a copy of the apple every second and of the bird every five seconds while lives remain,
 * and turns each UpdateScoreLife call into a point or a lost life.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	[SerializeField]
	private GameObject apple, bird;
	public int lives = 3;
	private float appleTime, birdTime;
	
	void Update () {
		if (lives <= 0) {
			return;
		}
		appleTime += Time.deltaTime;
		birdTime += Time.deltaTime;
		if (appleTime >= 1) {
			appleTime = 0;
			Instantiate (apple);
		}
		if (birdTime >= 5) {
			birdTime = 0;
			Instantiate (bird);
		}
	}
	
	public void UpdateScoreLife (string tag, bool cut) {
		if (cut) {
			GetComponent<Score> ().UpdateScore ();
		} else if (--lives == 0) {
			Debug.Log ("Game over, score " + GetComponent<Score> ().FetchScore ());
		}
	}
}
