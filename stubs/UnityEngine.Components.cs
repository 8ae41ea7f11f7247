// Stand-in for the Unity engine: the components that src/ uses, as plain state holders (transforms,
// colliders and sphere physics, renderers, animation, particles, audio, materials).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>World position and rotation each; children need not follow their parent.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return parent_; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public void SetParent(Transform p)
		{
			if ((object)parent_ != null) parent_.children.Remove(this);
			parent_ = p;
			if ((object)p != null) p.children.Add(this);
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}

	public class RectTransform : Transform { }

	/// <summary>Every enabled collider on an active object is a sphere around its transform.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float height = 2;
	}

	/// <summary>Sent by the host with OnCollisionEnter.</summary>
	public class Collision
	{
		public Collider collider;
		public Collision(Collider collider) { this.collider = collider; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>Plain physics: the nearest sphere that the segment or ray meets. Triggers and
	/// collisions are not simulated; the host sends them.</summary>
	public static class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			float len = direction.magnitude;
			if (len == 0) return false;
			Vector3 dir = direction * (1 / len);
			foreach (var g in Host.objects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components)
				{
					if (!(c is Collider col) || !col.enabled) continue;
					Vector3 toCentre = g.transform.position - origin;
					float r2 = col.radius * col.radius;
					if (toCentre.sqrMagnitude <= r2) continue;   // a ray that starts inside does not hit
					float along = Vector3.Dot(toCentre, dir);
					float miss2 = toCentre.sqrMagnitude - along * along;
					if (along < 0 || miss2 > r2) continue;
					float t = along - Mathf.Sqrt(r2 - miss2);
					if (t <= maxDistance && t < hitInfo.distance)
						hitInfo = new RaycastHit { collider = col, distance = t, point = origin + dir * t };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public void AddForce(Vector3 force) { velocity = velocity + force; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Texture : Object
	{
		public Texture(string name = "Texture") { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material(string name = "Material") { this.name = name; }
	}

	/// <summary>Keeps its bools and the state last played.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string state;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		public void Play(string stateName) { state = stateName; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public string clip;
		public void Play() { isPlaying = true; }
		public void Play(string animation) { clip = animation; isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1, startSpeed = 1, startLifetime = 1;
		public bool isPlaying;
		public int particleCount;
		public void Clear() { particleCount = 0; }
		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name = "AudioClip") { this.name = name; }
	}

	/// <summary>Plays nothing aloud; keeps what it plays, and the one-shots it was asked for.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}
}
