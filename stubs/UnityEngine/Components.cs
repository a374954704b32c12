// Stand-in for the game engine (UnityEngine): the built-in components (physics bodies and colliders,
// animator, audio, renderers, lights, particles, camera, GUI elements) and the 2D ray cast. No physics
// engine and no renderer: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// Stored only: the loop moves a body by its velocity with no gravity, unlike the engine.
		/// </summary>
		public float gravityScale = 1;
		public bool fixedAngle;
		public float mass = 1;

		/// <summary>velocity += force / mass * fixed step.</summary>
		public void AddForce(Vector2 force) { velocity += force / mass * Time.deltaTime; }
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The distance along the ray to this collider, or -1 when it is not met.</summary>
		internal virtual float Cast(Vector2 origin, Vector2 direction) { return -1; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override float Cast(Vector2 origin, Vector2 d)
		{
			Vector2 c = transform.position;
			Vector3 s = transform.lossyScale;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			float tmin = 0, tmax = float.MaxValue;
			if (!Slab(origin.x, d.x, c.x - hx, c.x + hx, ref tmin, ref tmax)) return -1;
			if (!Slab(origin.y, d.y, c.y - hy, c.y + hy, ref tmin, ref tmax)) return -1;
			return tmin;
		}

		static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Cast(Vector2 origin, Vector2 d)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			Vector2 m = origin - (Vector2)transform.position;
			float c = Vector2.Dot(m, m) - r * r;
			if (c <= 0) return 0;
			float b = Vector2.Dot(m, d);
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	/// <summary>
	/// Keeps the base Cast, so Raycast never hits it, unlike the engine, which casts against the
	/// polygon.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
		public Collider2D collider;

		public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider) { this.point = point; this.normal = normal; this.collider = collider; }
	}

	/// <summary>Made by a host that plays the physics engine's part.</summary>
	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;

		public Collision2D(Collider2D collider, params ContactPoint2D[] contacts) { this.collider = collider; this.contacts = contacts; }

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct JointAngleLimits2D
	{
		public float min;
		public float max;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointAngleLimits2D limits;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The nearest enabled collider of an active object in the mask along the ray.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 d = direction.normalized;
			float nearest = distance;
			foreach (GameObject go in EngineLoop.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					if (!(c is Collider2D col) || !col.enabled || col.destroyed) continue;
					float t = col.Cast(origin, d);
					if (t >= 0 && t < nearest)
					{
						nearest = t;
						best = new RaycastHit2D { collider = col };
					}
				}
			}
			return best;
		}
	}

	public class AnimationClip : Object { }

	public struct AnimationInfo
	{
		public AnimationClip clip;
	}

	/// <summary>Keeps its parameters and the clip that each layer plays; no state machine.</summary>
	public class Animator : Behaviour
	{
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal Dictionary<int, string> playing = new Dictionary<int, string>();
		/// <summary>The triggers set and not reset, readable by a host.</summary>
		public HashSet<string> triggers = new HashSet<string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, unlike the engine, where a transition that uses
		/// it clears it.
		/// </summary>
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void Play(string stateName, int layer) { playing[layer] = stateName; }

		/// <summary>
		/// The clip is named after the state given to Play, where the engine reports the clip
		/// assigned to that state.
		/// </summary>
		public AnimationInfo[] GetCurrentAnimationClipState(int layer)
		{
			if (!playing.TryGetValue(layer, out string clip)) return new AnimationInfo[0];
			return new[] { new AnimationInfo { clip = new AnimationClip { name = clip } } };
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, unlike the engine, where it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool enableEmission = true;
		public int maxParticles = 1000;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// This and WorldToScreenPoint treat the camera as orthographic and unrotated, unlike the
		/// engine, which applies its projection and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>A screen image at its transform position in viewport units, covering its pixel inset.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect box = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return box.Contains(screenPosition);
		}
	}

	/// <summary>A screen text hanging right and down from its transform position in viewport units.</summary>
	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;

		/// <summary>
		/// Sizes the text from fontSize alone, half of it per character and all of it per line, not
		/// from the font's glyphs as the engine does; with fontSize 0 only the anchor point hits.
		/// </summary>
		public bool HitTest(Vector3 screenPosition)
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			Vector3 p = transform.position;
			float x = p.x * Screen.width, top = p.y * Screen.height;
			return screenPosition.x >= x && screenPosition.x <= x + fontSize / 2f * longest
				&& screenPosition.y <= top && screenPosition.y >= top - fontSize * lines.Length;
		}
	}

	public static class GUI
	{
		/// <summary>What the last OnGUI pass drew, readable by a host.</summary>
		public static readonly List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();

		public static void Label(Rect position, string text) { labels.Add(new KeyValuePair<Rect, string>(position, text)); }
	}
}
