// A plain stand-in for the Unity engine: what src/ calls, and the scene's frame step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute {}
public class Material {}
public record AudioClip (string name);

public class Object {
	public static void Destroy (GameObject g, float delay = 0) => g.end = Math.Min (g.end, Engine.time + delay);

	public static GameObject Instantiate (GameObject original) {
		GameObject g = new GameObject (original.name) { tag = original.tag };
		// Unlike Unity, the copy keeps the original's name without "(Clone)", does not get its
		// layer, and shares any arrays its components hold, since each component is copied member
		// by member.
		g.components = original.components.Select (c => (Component)c.MemberwiseClone ()).ToList ();
		g.components.ForEach (c => c.gameObject = g);
		return g;
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T> () => gameObject.GetComponent<T> ();
}

public class MonoBehaviour : Component {}

public class GameObject : Object {
	public string name, tag;
	public int layer;
	public Transform transform => GetComponent<Transform> ();
	internal List<Component> components = new ();
	internal double end = double.MaxValue;

	public GameObject (string name) {
		this.name = name;
		AddComponent<Transform> ();
		Engine.objects.Add (this);
	}

	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

	public T AddComponent<T> () where T : Component, new () {
		T c = new T { gameObject = this };
		components.Add (c);
		return c;
	}

	public static GameObject Find (string name) => Engine.objects.Find (g => g.name == name);
	public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.FindAll (g => g.tag == tag).ToArray ();
}

public class Transform : Component {
	public Vector3 position, localEulerAngles;
	public Quaternion rotation;
	public Transform parent;
}

public class Camera : Component {
	public Rect rect;
	public static Camera main => Engine.objects.Find (g => g.tag == "MainCamera").GetComponent<Camera> ();
	/// <summary>
	/// These conversions assume a fixed 800 by 600 screen and ignore the camera's position and
	/// projection, which Unity takes into account.
	/// </summary>
	public Vector3 ViewportToWorldPoint (Vector3 v) => new (v.x * 800, v.y * 600, v.z);
	public Vector3 WorldToViewportPoint (Vector3 v) => new (v.x / 800, v.y / 600, v.z);
	public Vector3 ScreenToWorldPoint (Vector3 v) => v;
}

public class AudioSource : Component {
	/// <summary>
	/// Prints the clip's name instead of playing it.
	/// </summary>
	public void PlayOneShot (AudioClip clip) => Console.WriteLine ("play " + clip.name);
}

public class Animation : Component {
	public bool isPlaying = true;
	public void Stop () => isPlaying = false;
}

public class BoxCollider2D : Component { public Vector3 size; }

public class Rigidbody2D : Component {
	public RigidbodyConstraints2D constraints;
	internal float fallSpeed;
}

[Flags]
public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

public record Collision2D (Transform transform);

public class LineRenderer : Component {
	public Material material;
	/// <summary>
	/// All four setters ignore their arguments here.
	/// </summary>
	public void SetColors (Color start, Color end) {}
	public void SetWidth (float start, float end) {}
	public void SetVertexCount (int count) {}
	public void SetPosition (int index, Vector3 position) {}
}

public record struct Vector3 (float x, float y, float z = 0) {
	public static Vector3 MoveTowards (Vector3 from, Vector3 to, float maxDistance) {
		float x = to.x - from.x, y = to.y - from.y, z = to.z - from.z, k = maxDistance / MathF.Sqrt (x * x + y * y + z * z);
		return k >= 1 ? to : new (from.x + x * k, from.y + y * k, from.z + z * k);
	}
}

public record struct Quaternion (float x, float y, float z, float w);
public record struct Rect (float x, float y, float width, float height);
public struct Color { public static Color yellow, red; }

public enum TouchPhase { Moved, Stationary, Ended }
public struct Touch { public TouchPhase phase; }

public static class Input {
	public static Touch[] touches = {};
	public static Vector3 mousePosition;
	public static int touchCount => touches.Length;
	public static Touch GetTouch (int index) => touches[index];
}

public static class LayerMask {
	public static int NameToLayer (string name) => Array.IndexOf (new[] { "Default", "Line" }, name);
}

public static class Time { public static float deltaTime; }

public static class Random {
	public static int Range (int min, int max) => System.Random.Shared.Next (min, max);
}

public static class Mathf {
	public static float MoveTowards (float from, float to, float maxDelta) => Math.Abs (to - from) <= maxDelta ? to : from + Math.Sign (to - from) * maxDelta;
}

public static class Debug {
	public static void Log (object message) => Console.WriteLine (message);
}

public static class Engine {
	public static List<GameObject> objects = new ();
	internal static double time;
	static HashSet<object> started = new (), contacts = new ();

	public static void Frame (float deltaTime) {
		Time.deltaTime = deltaTime;
		time += deltaTime;
		// What Update made starts before physics.
		foreach (string message in new[] { "Start", "Update", "Start" }) {
			objects.ToList ().ForEach (g => Send (g, message));
		}
		// Unlike Unity's physics, bodies only fall, at 150 units per second squared, and are never
		// pushed apart; a contact only sends OnCollisionEnter2D.
		foreach (Rigidbody2D body in objects.Select (g => g.GetComponent<Rigidbody2D> ()).Where (b => b != null && !b.constraints.HasFlag (RigidbodyConstraints2D.FreezePositionY))) {
			body.fallSpeed += 150 * deltaTime;
			body.transform.position.y -= body.fallSpeed * deltaTime;
		}
		List<BoxCollider2D> boxes = objects.SelectMany (g => g.components.OfType<BoxCollider2D> ()).ToList ();
		foreach (BoxCollider2D a in boxes) {
			foreach (BoxCollider2D b in boxes) {
				Vector3 p = a.transform.position, q = b.transform.position;
				if (Math.Abs (p.x - q.x) * 2 >= a.size.x + b.size.x || Math.Abs (p.y - q.y) * 2 >= a.size.y + b.size.y) {
					contacts.Remove ((a, b));
				} else if (a != b && contacts.Add ((a, b))) {
					Send (a.gameObject, "OnCollisionEnter2D", new Collision2D (b.transform));
				}
			}
		}
		objects.RemoveAll (g => g.end <= time);
	}

	static void Send (GameObject g, string message, params object[] args) {
		foreach (Component c in g.components) {
			if (message != "Start" || started.Add (c)) {
				c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke (c, args);
			}
		}
	}
}
