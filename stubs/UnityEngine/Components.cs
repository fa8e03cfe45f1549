// Stand-in for Unity's engine (UnityEngine): 2D physics, camera, animation, audio and rendering
// components, with only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force }

	/// <summary>Moves its object by its velocity each frame; a force changes the velocity (mass 1).</summary>
	public sealed class Rigidbody2D : Component {
		public Vector2 velocity;
		internal Vector2 force;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			this.force += force;
		}
	}

	/// <summary>An axis-aligned box of the given size around its object's position.</summary>
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(Vector2 point, Vector2 otherSize) {
			Vector2 c = transform.position;
			return Math.Abs(point.x - c.x) <= (size.x + otherSize.x) / 2 && Math.Abs(point.y - c.y) <= (size.y + otherSize.y) / 2;
		}
	}

	public sealed class BoxCollider2D : Collider2D {
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// With a zero direction this is a point test, which is all the game asks of it.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			return new RaycastHit2D { collider = Colliders(Host.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)).FirstOrDefault(c => c.Overlaps(origin, Vector2.zero)) };
		}

		static List<Collider2D> Colliders(IEnumerable<GameObject> objects) {
			return objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();
		}

		internal static void Step(List<GameObject> live) {
			foreach (Rigidbody2D rb in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null)) {
				rb.velocity += rb.force * Time.deltaTime;
				rb.force = Vector2.zero;
				if (rb.velocity.x != 0 || rb.velocity.y != 0)
					rb.position += rb.velocity * Time.deltaTime;
			}
			// OnTriggerEnter2D goes to both sides when a trigger starts to overlap, if one has a body.
			List<Collider2D> colliders = Colliders(live);
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
						&& a.Overlaps(b.transform.position, b.size) && now.Add((a, b)) && !touching.Contains((a, b))) {
						a.gameObject.Message("OnTriggerEnter2D", b);
						b.gameObject.Message("OnTriggerEnter2D", a);
					}
				}
			touching = now;
		}
	}

	/// <summary>An orthographic camera looking at the whole screen.</summary>
	public sealed class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2 / Screen.width - 1) * halfWidth, c.y + (p.y * 2 / Screen.height - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / halfWidth + 1) * Screen.width / 2, ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2, p.z - c.z);
		}
	}

	/// <summary>Plays nothing; remembers its bools and triggers.</summary>
	public sealed class Animator : Behaviour {
		Dictionary<string, bool> values = new Dictionary<string, bool>();

		public bool GetBool(string name) { return values.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = true; }
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public sealed class AudioClip : Object {
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Writes a log line for each sound that would be heard.</summary>
	public sealed class AudioSource : Behaviour {
		public bool mute;

		public void PlayOneShot(AudioClip clip) {
			if (clip != null && !mute && AudioListener.volume > 0)
				Debug.Log("sound: " + clip.name);
		}
	}

	public sealed class Sprite : Object {
	}

	public sealed class Material : Object {
	}

	public sealed class SpriteRenderer : Behaviour {
		public Bounds bounds;
	}

	public sealed class LineRenderer : Behaviour {
		public Material material;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { positions = new Vector3[count]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
}
