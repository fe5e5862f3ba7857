/*
 * Counts up from zero, one per UpdateScore call; FetchScore reads the total.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	
	private int score;
	
	void Start () {
		score = 0;
	}

	public void UpdateScore(){
		score++;
	}
	
	public int FetchScore(){
		return score;
	}
}
