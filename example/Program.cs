// Does the engine's part: builds the scene, then runs a frame for each line of input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Ends when ReadLine gives null at end of input; an empty line still runs a frame, as a lift.
	/// </summary>
	public static void Main () {
		Load ();
		for (string line; (line = Console.ReadLine ()) != null;) {
			Frame (line);
		}
	}

	// "x y" moves the touch (and the mouse) to that screen point, "" lifts it.
	public static void Frame (string line) {
		// A non-empty line must hold two numbers split by one space, or the parse or index below
		// throws.
		string[] xy = line.Split (' ');
		// Each frame replaces the touches with exactly one, so touchCount stays 1 and only its
		// phase changes.
		Input.touches = new[] { new Touch { phase = line == "" ? TouchPhase.Ended : TouchPhase.Moved } };
		if (line != "") {
			// On a lift the mouse keeps its last point.
			Input.mousePosition = new Vector3 (float.Parse (xy[0]), float.Parse (xy[1]));
		}
		// At 0.05 seconds per frame, the one-second apple timer needs about 20 frames.
		Engine.Frame (0.05f);
	}

	public static void Load () {
		// Clearing first lets the tests reload a fresh scene in each constructor.
		Engine.objects.Clear ();
		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> ();
		new GameObject ("Particle Camera").AddComponent<Camera> ();
		new GameObject ("Apples").AddComponent<AudioSource> ();
		new GameObject ("Swipe").AddComponent<SwipeManager> ();
		Box (new GameObject ("Ground") { tag = "collider" }, 800, 20).transform.position = new Vector3 (400, 0);

		GameObject apple = Box (Prefab ("Apple", 0, 0), 60, 60);
		apple.tag = "red";
		apple.AddComponent<Rigidbody2D> ();
		// The ten spawn points run from x 0 to 1 in ninths at y 1; i = 9 gives x 1.
		Fill (apple.AddComponent<MoveApple> (), "cut", new AudioClip ("cut"), "hit", new AudioClip ("hit"),
			"splashParticle", Prefab ("Splash", 0, 0), "spawnPoint", Enumerable.Range (0, 10).Select (i => Prefab ("Spawn", i / 9f, 1)).ToArray ());

		GameObject bird = Box (Prefab ("Bird", 0, 0), 60, 40);
		bird.AddComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePositionY;
		bird.AddComponent<Animation> ();
		GameObject right = Prefab ("Spawn", 1, 0.5f);
		// This quaternion is a half turn about the y axis, facing the right spawn point the other
		// way from the unrotated left one.
		right.transform.rotation = new Quaternion (0, 1, 0, 0);
		Fill (bird.AddComponent<MoveBird> (), "spawnPoint", new[] { Prefab ("Spawn", 0, 0.5f), right });

		GameObject gameManager = new GameObject ("GameManager");
		gameManager.AddComponent<Score> ();
		Fill (gameManager.AddComponent<GameManager> (), "apple", apple, "bird", bird);
	}

	// Prefabs and spawn points stay out of the scene.
	static GameObject Prefab (string name, float x, float y) {
		GameObject g = new GameObject (name);
		// The constructor has just added the object to Engine.objects; removing it keeps it out of
		// frame messages and collisions, while its Instantiate copies join the scene.
		Engine.objects.Remove (g);
		g.transform.position = new Vector3 (x, y);
		return g;
	}

	static GameObject Box (GameObject g, float width, float height) {
		g.AddComponent<BoxCollider2D> ().size = new Vector3 (width, height);
		return g;
	}

	static void Fill (object script, params object[] namesAndValues) {
		for (int i = 0; i < namesAndValues.Length; i += 2) {
			// Only non-public instance fields are found; a wrong name makes GetField return null
			// and SetValue throw, and an odd count of arguments overruns the array.
			script.GetType ().GetField ((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue (script, namesAndValues[i + 1]);
		}
	}
}
