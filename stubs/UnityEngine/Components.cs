// Stand-in for the Unity engine's built-in components: Animator, Animation, AudioSource, Camera, Canvas,
// Projector, renderers, colliders, Rigidbody, Cloth (plain: they keep the values set on them; nothing
// is animated, played, rendered or simulated; colliders give Physics their shapes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
	}

	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2,
	}

	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2,
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2,
	}

	public struct AnimatorStateInfo
	{
		int m_FullPath;
		int m_Name;
		int m_Tag;
		bool m_HasTag;

		// fullPath is "Layer.State" (e.g. "Base Layer.start_idle"); shortNameHash hashes the part after the last dot.
		internal AnimatorStateInfo(string fullPath, string tag)
		{
			fullPath = fullPath ?? "";
			m_FullPath = Animator.StringToHash(fullPath);
			m_Name = Animator.StringToHash(fullPath.Substring(fullPath.LastIndexOf('.') + 1));
			m_HasTag = !string.IsNullOrEmpty(tag);
			m_Tag = m_HasTag ? Animator.StringToHash(tag) : 0;
		}

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public bool IsTag(string tag) { return m_HasTag && Animator.StringToHash(tag) == m_Tag; }
	}

	public struct AnimatorClipInfo
	{
		AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } }
	}

	// Stand-in for an animator controller asset, which the host builds: states (tag, length, the state
	// that follows when the clip ends) and transitions taken on a trigger or on a bool/int value.
	public class RuntimeAnimatorController : Object
	{
		internal class StateDef { internal string path, tag, next; internal float length; }
		internal class Transition { internal string parameter, to, from; internal object value; }
		internal readonly List<StateDef> states = new List<StateDef>();
		internal readonly List<Transition> transitions = new List<Transition>();

		// The first state added is the default state.
		public RuntimeAnimatorController State(string fullPath, string tag = null, float length = 0f, string next = null)
		{
			states.Add(new StateDef { path = fullPath, tag = tag, length = length, next = next });
			return this;
		}
		// A trigger (value null: consumed when taken) or a parameter equal to value moves to toState.
		public RuntimeAnimatorController On(string parameter, string toState, string fromState = null, object value = null)
		{
			transitions.Add(new Transition { parameter = parameter, to = toState, from = fromState, value = value });
			return this;
		}
		internal StateDef Find(string path) { return states.Find(s => s.path == path); }
	}

	// Keeps its parameters while active (activation resets them and the state, as Unity's does); the
	// state it reports is its controller's (run once a frame after Update) or the one the host set
	// (Host.SetAnimatorState).
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		bool initialized;
		[SerializeField] RuntimeAnimatorController m_Controller;
		[SerializeField] AnimatorUpdateMode m_UpdateMode;
		RuntimeAnimatorController.StateDef current;
		float stateTime;

		internal override void OnEngineActivated() { initialized = true; parameters.Clear(); current = null; }
		internal void SetState(int layer, AnimatorStateInfo info) { states[layer] = info; }

		public RuntimeAnimatorController runtimeAnimatorController {
			get { return m_Controller; }
			set { m_Controller = value; Enter(value != null && value.states.Count > 0 ? value.states[0] : null); }
		}

		void Enter(RuntimeAnimatorController.StateDef s)
		{
			current = s;
			stateTime = 0f;
			if (s != null) states[0] = new AnimatorStateInfo(s.path, s.tag);
		}

		// A copy made by Instantiate starts in its controller's default state.
		void EnsureState()
		{
			if (current == null && m_Controller != null && m_Controller.states.Count > 0) Enter(m_Controller.states[0]);
		}

		internal void Tick(float dt)
		{
			EnsureState();
			if (current == null || !enabled) return;
			foreach (RuntimeAnimatorController.Transition t in m_Controller.transitions) {
				if ((t.from != null && t.from != current.path) || t.to == current.path) continue;
				object v;
				if (!parameters.TryGetValue(t.parameter, out v)) continue;
				if (t.value == null ? !(v is bool && (bool)v) : !t.value.Equals(v)) continue;
				if (t.value == null) parameters[t.parameter] = false;
				Enter(m_Controller.Find(t.to));
				return;
			}
			stateTime += dt;
			if (current.next != null && stateTime >= current.length) Enter(m_Controller.Find(current.next));
		}

		public bool isInitialized { get { return initialized; } }

		// UnscaledTime: runs on the unscaled clock, so it keeps playing while timeScale is 0.
		public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }

		// Also reads a trigger (true while set), as Unity's does.
		public bool GetBool(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureState();
			AnimatorStateInfo info;
			states.TryGetValue(layerIndex, out info);
			return info;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

		// CRC-32 of the UTF-8 name, as Unity hashes state and parameter names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip m_Animation;
		[SerializeField] bool m_PlayAutomatically = true;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		bool playing;

		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public bool isPlaying { get { return playing; } }

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		// Plays (true) when there is a clip to play; it keeps playing until Stop.
		public bool Play()
		{
			if (m_Animation == null) return false;
			playing = true;
			return true;
		}

		public bool Play(string animation)
		{
			if (!clips.ContainsKey(animation) && (m_Animation == null || m_Animation.name != animation)) return false;
			playing = true;
			return true;
		}

		public void Rewind() { }
		public void Stop() { playing = false; }

		public IEnumerator GetEnumerator() { yield break; }
	}

	// Plays nothing: isPlaying is true from Play until Stop (false while paused).
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		bool playing, paused;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { playing = true; paused = false; }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayScheduled(double time) { Play(); }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

		// The first enabled camera tagged "MainCamera" that is active in the scene.
		public static Camera main {
			get {
				foreach (Object o in Engine.SceneObjectsOfType(typeof(Camera))) {
					var c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Perspective projection over the screen's aspect; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			if (Math.Abs(p.z) < 1E-06f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(0.5f + p.x / (p.z * tan * aspect) * 0.5f, 0.5f + p.y / (p.z * tan) * 0.5f, p.z);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour { }

	public class Projector : Behaviour
	{
		[SerializeField] Material m_Material;
		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// A blank material when none was set, kept from then on.
		public Material material {
			get {
				if (m_Material == null) m_Material = new Material { name = "Default-Material" };
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	// A collider's shape in world space: the points within radius of its core, a segment from
	// center - axis to center + axis (a capsule) or a box (center, rotation, half size).
	internal struct Shape
	{
		internal Vector3 center, axis, half;
		internal Quaternion rotation;
		internal float radius;
		internal bool box;

		// The point of the core nearest to p.
		internal Vector3 Closest(Vector3 p)
		{
			if (!box) {
				float len = axis.magnitude;
				if (len < 1E-06f) return center;
				float t = Mathf.Clamp(Vector3.Dot(p - center, axis) / len, -len, len);
				return center + axis * (t / len);
			}
			Vector3 l = Quaternion.Inverse(rotation) * (p - center);
			l = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
			return center + rotation * l;
		}

		// How far p lies outside the shape (negative inside).
		internal float Distance(Vector3 p) { return (p - Closest(p)).magnitude - radius; }

		// The radius of a sphere around center that holds the whole shape.
		internal float bound { get { return (box ? half.magnitude : axis.magnitude) + radius; } }
	}

	// Takes part in the stand-in's physics (Physics) while enabled on an active object in a scene.
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		internal bool live { get { return m_Enabled && !m_Destroyed && m_GameObject.inScene && m_GameObject.activeInHierarchy; } }

		// The Rigidbody this collider moves with: the nearest one on its object or above it.
		internal Rigidbody body {
			get {
				for (Transform t = transform; t != null; t = t.m_Parent) {
					Rigidbody r = t.m_GameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// False for a collider with no shape of its own.
		internal virtual bool GetShape(out Shape shape) { shape = new Shape(); return false; }
	}

	// Upright (along its object's y axis); the radius scales with the larger of x and z.
	public class CapsuleCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		[SerializeField] Vector3 m_Center;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal override bool GetShape(out Shape shape)
		{
			Vector3 s = transform.lossyScale;
			float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float half = Math.Max(m_Height * Math.Abs(s.y) * 0.5f - r, 0f);
			shape = new Shape { center = transform.TransformPoint(m_Center), axis = transform.rotation * new Vector3(0f, half, 0f), radius = r };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override bool GetShape(out Shape shape)
		{
			Vector3 h = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
			shape = new Shape { box = true, center = transform.TransformPoint(m_Center), rotation = transform.rotation,
				half = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)) };
			return true;
		}
	}

	// Its mesh is a blank placeholder, so it has no shape and touches nothing.
	public class MeshCollider : Collider { }

	public class Collision { }

	// Not simulated: forces change the velocity it keeps; position and rotation are the transform's.
	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] bool m_UseGravity = true;
		Vector3 m_Velocity;
		Vector3 m_CenterOfMass;

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }

		public void AddForce(Vector3 force) { Push(force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { Push(transform.rotation * force, mode); }

		void Push(Vector3 f, ForceMode mode)
		{
			float m = m_Mass > 0f ? m_Mass : 1f;
			switch (mode) {
			case ForceMode.Force: m_Velocity = m_Velocity + f * (Engine.fixedDeltaTime / m); break;
			case ForceMode.Acceleration: m_Velocity = m_Velocity + f * Engine.fixedDeltaTime; break;
			case ForceMode.Impulse: m_Velocity = m_Velocity + f * (1f / m); break;
			case ForceMode.VelocityChange: m_Velocity = m_Velocity + f; break;
			}
		}
	}

	public class Cloth : Component
	{
		[SerializeField] float m_WorldVelocityScale = 0.5f;
		[SerializeField] float m_WorldAccelerationScale = 1f;
		public float worldVelocityScale { get { return m_WorldVelocityScale; } set { m_WorldVelocityScale = value; } }
		public float worldAccelerationScale { get { return m_WorldAccelerationScale; } set { m_WorldAccelerationScale = value; } }
	}
}
