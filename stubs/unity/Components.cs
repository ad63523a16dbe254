// Stand-in for Unity's built-in components (not Unity's code): colliders and ray casts against boxes,
// layers, contacts, the camera's aim, the animator's parameters, audio, particles, lines, the nav mesh
// agent and the script attributes. No renderer, no physics solver: what would be seen or heard is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box around the object's position: the only shape ray casts hit.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class CharacterController : Collider { }
	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			// This overload passes -1, every layer, unlike Unity, whose default mask leaves out
			// the Ignore Raycast layer.
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1);
		}

		/// <summary>The nearest enabled box on the mask's layers; a ray that starts inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				Vector3 middle = box.transform.position + box.center;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float low = middle[i] - box.size[i] / 2, high = middle[i] + box.size[i] / 2;
					if (ray.direction[i] == 0)
					{
						if (ray.origin[i] < low || ray.origin[i] > high)
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (low - ray.origin[i]) / ray.direction[i], t2 = (high - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= maxDistance && (hitInfo.collider is null || near < hitInfo.distance))
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = box };
			}
			return !(hitInfo.collider is null);
		}
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };

		/// <summary>"Default" is 0; other names get 8, 9, … on first use.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName))
				names.Add(layerName);
			int index = names.IndexOf(layerName);
			return index == 0 ? 0 : index + 7;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
				mask |= 1 << NameToLayer(layerName);
			return mask;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public ContactPoint(Vector3 point) { this.point = point; }
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;

		public Collision(GameObject other, params ContactPoint[] contacts)
		{
			gameObject = other;
			this.contacts = contacts;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public ControllerColliderHit(Collider collider) { this.collider = collider; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, aspect = 16f / 9f;

		/// <summary>From the camera through a point of its view: (0, 0) bottom left, (1, 1) top right.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			float height = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 local = new Vector3((2 * position.x - 1) * height * aspect, (2 * position.y - 1) * height, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	/// <summary>A store of the animation parameters; a change is printed, as the pose would show it.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public bool applyRootMotion;

		void Set(string parameter, object value)
		{
			if (parameters.TryGetValue(parameter, out object old) && old.Equals(value))
				return;
			parameters[parameter] = value;
			Engine.Print(name + " animator: " + parameter + " = " + value);
		}

		public void SetBool(string parameter, bool value) { Set(parameter, value); }
		public void SetFloat(string parameter, float value) { Set(parameter, value); }
		public void SetTrigger(string parameter) { Set(parameter, true); }
		public void ResetTrigger(string parameter) { Set(parameter, false); }
		public bool GetBool(string parameter) { return parameters.TryGetValue(parameter, out object v) && (bool)v; }
		public float GetFloat(string parameter) { return parameters.TryGetValue(parameter, out object v) ? (float)v : 0; }
		public void Rebind() { parameters.Clear(); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print(name + " plays " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying)
				Engine.Print(name + " stops " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot) { Engine.Print(name + " plays " + oneShot.name); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print(name + " emits");
		}

		public void Stop()
		{
			isPlaying = false;
			Engine.Print(name + " stops emitting");
		}
	}

	public class Material : Object { }

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public Material material;
		readonly Vector3[] positions = new Vector3[2];

		// Nothing is drawn, so a width changes nothing.
		public void SetWidth(float start, float end) { }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class NavMeshAgent : Behaviour { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
