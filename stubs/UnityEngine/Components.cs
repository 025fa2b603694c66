// Stand-in for the Unity engine (not Unity's code): the built-in components. They hold what the
// game's scripts set and read back; nothing is drawn, heard or simulated.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		public Material material
		{
			get { return m_material ?? (m_material = new Material(null)); }
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	// bodies don't move: a force only changes the velocity it holds
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void AddRelativeForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}

	// what OnCollisionEnter receives; a test builds it for the hit it wants
	public class Collision
	{
		public Collision(GameObject other, params ContactPoint[] contacts)
		{
			gameObject = other;
			this.contacts = contacts;
		}
		public GameObject gameObject { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Collider collider { get { return gameObject.collider; } }
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Collider otherCollider) { this.point = point; this.otherCollider = otherCollider; }
		public Vector3 point { get; private set; }
		public Collider otherCollider { get; private set; }
	}

	// playing a clip only marks the source as playing; a one-shot is kept as the last one played
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				Camera[] cameras = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().ToArray();
				return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
			}
		}

		// an orthographic camera looking along z at its own position
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixels = Screen.height / (2f * orthographicSize);
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * pixels, Screen.height / 2f + d.y * pixels, d.z);
		}
	}

	public class ParticleEmitter : Component
	{
		public float minSize, maxSize, minEmission, maxEmission;
	}
}
