/*
 * Drives the game through Program.Frame under xUnit, reloading the scene in the constructor and
 * capturing console output, where played sounds and the game-over message appear. The helpers run
 * lift frames until a condition holds and fail after 400 frames, optionally destroying every apple
 * each frame so none can land or hit a bird.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests {

	System.IO.StringWriter writer = new ();
	string output => writer.ToString ();
	static int lives => GameObject.Find ("GameManager").GetComponent<GameManager> ().lives;

	public GameTests () {
		Program.Load ();
		// Redirecting after Load means output holds only what the test's frames print.
		Console.SetOut (writer);
	}

	static void Until (Func<bool> done, bool clearApples = false) {
		for (int i = 0; i < 400 && !done (); i++) {
			if (clearApples) {
				// A destroyed apple is removed at the end of the frame that follows, before it can
				// land or touch anything.
				Array.ForEach (GameObject.FindGameObjectsWithTag ("red"), apple => UnityEngine.Object.Destroy (apple));
			}
			Program.Frame ("");
		}
		Assert.True (done ());
	}

	/// <summary>
	/// done is checked before each frame, so Step(1) runs one frame: 1 becomes 0, a frame runs,
	/// then 0 passes.
	/// </summary>
	static void Step (int frames = 1) => Until (() => frames-- <= 0);

	static GameObject Wait (string name, bool clearApples = false) {
		Until (() => GameObject.Find (name) != null, clearApples);
		return GameObject.Find (name);
	}

	static void Swipe (Vector3 at) => Program.Frame (at.x + " " + at.y);

	[Fact]
	public void AnAppleFallsFromASpawnPointAndLandsUncuttable () {
		GameObject apple = Wait ("Apple");
		// Three decimals of x * 9 / 800 must round to a whole number, so the apple came from one
		// of the ten spawn points 800/9 apart.
		Assert.Equal (0, Math.IEEERemainder (apple.transform.position.x * 9 / 800, 1), 3);
		Until (() => output.Contains ("play hit"));
		Assert.Equal (2, lives);
		Swipe (apple.transform.position);
		Step (5);
		Assert.Equal ("play hit", output.Trim ());
		Assert.Contains (apple, Engine.objects);
		Step ();
		Assert.DoesNotContain (apple, Engine.objects);
	}

	[Fact]
	public void ASwipeCutsAFallingApple () {
		GameObject apple = Wait ("Apple");
		Swipe (apple.transform.position);
		Assert.Equal ("play cut", output.Trim ());
		Vector3 view = Camera.main.WorldToViewportPoint (apple.transform.position);
		// The particle camera's view is a 0.2 square centred on the cut apple's viewport point.
		Assert.Equal (new Rect (view.x - 0.1f, view.y - 0.1f, 0.2f, 0.2f), GameObject.Find ("Particle Camera").GetComponent<Camera> ().rect);
		Assert.Equal (1, GameObject.Find ("GameManager").GetComponent<Score> ().FetchScore ());
		Assert.DoesNotContain (apple, Engine.objects);
		// The splash lasts 20 frames, one second at 0.05 seconds each.
		Step (19);
		Assert.NotNull (GameObject.Find ("Splash"));
		Step ();
		Assert.Null (GameObject.Find ("Splash"));
	}

	[Fact]
	public void ABirdCrossesToTheFarEdge () {
		GameObject bird = Wait ("Bird", true);
		float x = bird.transform.position.x;
		Until (() => !Engine.objects.Contains (bird), true);
		// The bird leaves at the mirrored x, 800 - x, at height 300 with z 1.
		Assert.Equal (new Vector3 (800 - x, 300, 1), bird.transform.position);
	}

	[Fact]
	public void AnAppleDropsABirdAndCostsOneLifeOnce () {
		GameObject bird = Wait ("Bird", true), apple = Wait ("Apple");
		Vector3 at = bird.transform.position;
		// Placing the apple on the bird, far away, then back gives two separate contacts, yet only
		// one life is lost.
		foreach (float x in new[] { at.x, 2000, at.x }) {
			apple.transform.position = new Vector3 (x, at.y);
			Step ();
		}
		Assert.False (bird.GetComponent<Animation> ().isPlaying);
		at = bird.transform.position;
		Until (() => !Engine.objects.Contains (bird), true);
		Assert.Equal (2, lives);
		Assert.Equal (at.x, bird.transform.position.x);
		Assert.Equal (270, bird.transform.localEulerAngles.z);
	}

	[Fact]
	public void TheTrailIsClearedWhenHeldAndOnRelease () {
		for (int i = 1; i < 9; i++) {
			Swipe (new Vector3 (i, 300));
			// The count runs 1 to 6, drops to 0 on the seventh point and is 1 again on the eighth.
			Assert.Equal (i % 7, GameObject.FindGameObjectsWithTag ("LineCollider").Length);
		}
		Assert.Equal (new Vector3 (5, 5), GameObject.Find ("Point").GetComponent<BoxCollider2D> ().size);
		Step ();
		Assert.Null (GameObject.Find ("Point"));
	}

	[Fact]
	public void TheLastLifeEndsTheGameWithItsScore () {
		Swipe (Wait ("Apple").transform.position);
		Until (() => output.Contains ("Game over"));
		Assert.Equal (0, lives);
		// With no lives left, Update spawns nothing, so after 80 frames every apple is gone.
		Step (80);
		Assert.Null (GameObject.Find ("Apple"));
		// Exactly one output line must read this, so game over is reported once.
		Assert.Single (output.Split ('\n'), "Game over, score 1");
	}
}
