/*
 * Draws a swipe trail with one LineRenderer while the first touch moves or holds still. At each
 * point it also adds a 5 × 5 box collider child tagged LineCollider, which apples detect as a
 * slice. The trail and all its colliders are wiped when 0.35 s of drawing has elapsed or the touch
 * ends. The shared index i keeps the vertex count and the next write position in step.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour {
	
	public Material custom;
	private GameObject lineGO;
	private LineRenderer lineRenderer;
	/// <summary>
	/// Seconds of drawing allowed before the trail is wiped; it counts down each drawing frame and
	/// is reset to 0.35.
	/// </summary>
	private float touchTime = 0.35f;
	private int i;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	
	void Start () {
		lineGO = new GameObject("Line");
		lineGO.tag = "line";
		lineGO.layer = LayerMask.NameToLayer("Line");
		lineGO.AddComponent<LineRenderer>();
		lineRenderer = lineGO.GetComponent<LineRenderer>();
		lineRenderer.material = custom;
		lineRenderer.SetColors(c1,c2);
		// The width grows from 0 at the first vertex to 25 at the last, so the trail tapers toward
		// its oldest point.
		lineRenderer.SetWidth(0.0f, 25.0f);
		lineRenderer.SetVertexCount(0);
	}
	
	void Update () {
		if (Input.touchCount > 0) {
			Touch localTouch = Input.GetTouch(0);
			if (localTouch.phase == TouchPhase.Moved || localTouch.phase == TouchPhase.Stationary) {
				touchTime -= Time.deltaTime;
				lineRenderer.SetVertexCount(i+1);
				// The point comes from Input.mousePosition; a z of 15 is the distance from the
				// camera used by ScreenToWorldPoint.
				Vector3 trailPoint = new Vector3(Input.mousePosition.x,
				                                 Input.mousePosition.y,
				                                 15f);
				lineRenderer.SetPosition(i, Camera.main.ScreenToWorldPoint(trailPoint));
				i++;
				//make line colliders
				GameObject colClone = new GameObject("Point");
				colClone.tag = "LineCollider";
				colClone.layer = LayerMask.NameToLayer("Line");
				BoxCollider2D collider = colClone.AddComponent<BoxCollider2D>();
				colClone.transform.parent = lineGO.transform;
				colClone.transform.position = Camera.main.ScreenToWorldPoint(trailPoint);
				collider.size = new Vector3(5f, 5f);
				// This caps a slice's length; at 60 fps, about 21 points build up before the
				// reset.
				if (touchTime <= 0) {
					touchTime = 0.35f;
					lineRenderer.SetVertexCount(0);
					i = 0;
					GameObject[] colliders = GameObject.FindGameObjectsWithTag("LineCollider");
					foreach (GameObject col in colliders) {
						Destroy(col);
					}
				}
			} if (localTouch.phase == TouchPhase.Ended) {
				touchTime = 0.35f;
				lineRenderer.SetVertexCount(0);
				i = 0;
				GameObject[] colliders = GameObject.FindGameObjectsWithTag("LineCollider");
				foreach (GameObject col in colliders) {
					Destroy(col);
				}
			}
		}
	}
}
