// Stand-in for the Unity engine's built-in components: box physics, animation clip timing, audio
// sources that print what they start, a perspective camera, and a straight-line NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A world-aligned box.</summary>
	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		internal abstract Vector3 halfSize { get; }
		internal abstract Vector3 localCenter { get; }
		internal Vector3 worldCenter { get { return transform.TransformPoint(localCenter); } }
		/// <summary>
		/// The box keeps world axes and ignores rotation. Unity's BoxCollider turns with its
		/// transform.
		/// </summary>
		internal Vector3 extents
		{
			get { Vector3 s = Vector3.Scale(halfSize, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
		internal bool Overlaps(Collider o)
		{
			Vector3 d = worldCenter - o.worldCenter, e = extents + o.extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}
		/// <summary>Distance along the ray to the box, or -1; a ray that starts inside misses.</summary>
		internal float Hit(Vector3 origin, Vector3 dir)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 c = worldCenter, e = extents;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - e[i] - origin[i], hi = c[i] + e[i] - origin[i];
				if (Math.Abs(dir[i]) < 1e-8f) { if (lo > 0 || hi < 0) return -1; continue; }
				float t1 = lo / dir[i], t2 = hi / dir[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax && tmin > 0 ? tmin : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 halfSize { get { return size * 0.5f; } }
		internal override Vector3 localCenter { get { return center; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// This controller is a box, where Unity's CharacterController is a capsule.
		/// </summary>
		internal override Vector3 halfSize { get { return new Vector3(radius, height * 0.5f, radius); } }
		internal override Vector3 localCenter { get { return center; } }
		/// <summary>Moves by speed for one frame.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			// This moves by the whole vector, including y, with no gravity or collision. Unity's
			// SimpleMove ignores y speed and applies gravity.
			transform.position += speed * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool detectCollisions = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Only velocity moves the body. Unity's Rigidbody also applies gravity by default.
		/// </summary>
		internal override void Tick() { transform.position += velocity * Time.deltaTime; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity); }
		/// <summary>Hits the nearest enabled collider.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			foreach (Collider c in Engine.ActiveComponents(typeof(Collider)))
			{
				float t = c.enabled ? c.Hit(origin, dir) : -1;
				if (t < 0 || t > best) continue;
				best = t;
				hit = new RaycastHit { point = origin + dir * t, collider = c };
			}
			return hit.collider != null;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		internal bool playing;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / clip.length; } set { time = value * clip.length; } }
	}

	public class Animator : Behaviour { }

	/// <summary>Clips by name with their lengths; a clip that does not loop stops at its end.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode };
		}
		public void RemoveClip(string name) { states.Remove(name); }

		/// <summary>Stops the others; a clip already playing is not rewound.</summary>
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in states.Values) if (o != s) o.playing = false;
			if (!s.playing) { s.time = 0; s.playing = true; }
			return true;
		}
		/// <summary>
		/// The clip switches at once and the fade length is ignored, unlike Unity, which blends
		/// over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.playing; }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.playing = false; s.time = 0; } }

		internal override void Tick()
		{
			foreach (var s in states.Values.Where(x => x.playing))
			{
				s.time += Time.deltaTime * s.speed;
				if ((s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once) && s.time >= s.length) { s.playing = false; s.time = 0; }
			}
		}
		internal override void Cloned()
		{
			states = states.ToDictionary(kv => kv.Key, kv => new AnimationState { clip = kv.Value.clip, name = kv.Key, wrapMode = kv.Value.wrapMode });
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>A started clip plays for its length; each start is printed with the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		bool playing;
		float elapsed;
		public bool isPlaying { get { return playing && clip != null && (loop || elapsed < clip.length); } }
		public void Play() { playing = true; elapsed = 0; Print(clip); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { Print(clip); }
		void Print(AudioClip c)
		{
			Engine.Out.WriteLine("[sound] {0}: {1} (volume {2:F1}{3})", name, c == null ? "none" : c.name, volume, mute ? ", muted" : "");
		}
		internal override void Tick() { if (playing) elapsed += Time.deltaTime; }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		internal override void Cloned() { material = new Material { mainTexture = material.mainTexture }; }
	}

	/// <summary>A perspective camera looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// The field of view is fixed at 60. In Unity, fieldOfView is settable, with 60 as its
		/// default.
		/// </summary>
		const float fieldOfView = 60f;
		public RenderTexture targetTexture;
		float width { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float height { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		float tanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float aspect = width / height, d = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (d * tanHalf * aspect) + 1f) * 0.5f * width, (l.y / (d * tanHalf) + 1f) * 0.5f * height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = width / height;
			var dir = new Vector3((p.x / width * 2f - 1f) * tanHalf * aspect, (p.y / height * 2f - 1f) * tanHalf, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	/// <summary>Moves straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool hasPath;
		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		internal override void Tick()
		{
			// The agent moves in a straight line with no pathfinding, turning or acceleration,
			// unlike Unity's agent.
			if (hasPath) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}
