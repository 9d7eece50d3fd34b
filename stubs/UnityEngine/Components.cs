// Engine stand-in: the built-in components and assets the game uses. They hold their state; there
// is no renderer or sound device, so playing something is logged.
using System;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class GUISkin : Object { }

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second here unless set; in Unity, length is the clip's real
		/// duration and read-only.
		/// </summary>
		public float length = 1;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[1];
		[NonSerialized] bool instanced;

		// Reading material or materials gives this renderer its own copies, as in the engine.
		Material[] Instanced()
		{
			if (!instanced)
			{
				instanced = true;
				for (int i = 0; i < sharedMaterials.Length; i++)
					if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]);
			}
			return sharedMaterials;
		}
		public Material[] materials { get { return Instanced(); } set { sharedMaterials = value; } }
		public Material material { get { return Instanced()[0]; } set { sharedMaterials[0] = value; } }
		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
	}

	public class ParticleSystem : Component { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public bool Play()
		{
			Debug.Log("Animation.Play " + name);
			// Always returns true and only logs; Unity returns false when there is no default clip
			// to play.
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public void Play()
		{
			Debug.Log("AudioSource.Play " + (clip == null ? "(no clip)" : clip.name) + " on " + name);
		}
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// Velocity changes at once here, while Unity applies added forces in the next physics
			// step.
			velocity += force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);
		}

		// Pushes away from the centre, weaker with distance, and only inside the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			AddForce(Vector3.Normalize(away) * explosionForce * (1 - distance / explosionRadius));
		}

		/// <summary>
		/// Does nothing here; in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	// Every collider is a sphere around its object's position.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// A perspective ray from the camera through a screen point (origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect;
			float y = (position.y / Screen.height * 2 - 1) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		// z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(p.x / (p.z * TanHalf * Aspect) + 1) / 2 * Screen.width,
				(p.y / (p.z * TanHalf) + 1) / 2 * Screen.height,
				p.z);
		}
	}
}
