// Stand-in for the game engine (not the engine itself): objects, components, scripts and the
// transform tree, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>"name (Full.Type.Name)": scripts find speech objects by it.</summary>
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		/// <summary>
		/// Equals compares references only, so a destroyed object's Equals(null) is false here
		/// while == null is true; Unity's Equals goes through the same alive check as ==.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target) => Engine.Keep(target);
		/// <summary>
		/// An original that is not a GameObject fails this cast and throws, while Unity also clones
		/// components and other objects.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Instantiate((GameObject)original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept, inScene;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Engine.Attach(this, transform);
			Engine.Register(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => Engine.SetActive(this, value);

		public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}

		/// <summary>The first active object of the loaded scene or the kept ones with that name.</summary>
		public static GameObject Find(string name) => Engine.Find(name);
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal int steppedInFrame = -1;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		/// <summary>Calls the method of that name, with value as its one argument if it takes one.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Engine.Method(GetType(), methodName);
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines)
				c.done = true;
			routines.Clear();
		}

		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
	}

	public class Transform : Component
	{
		/// <summary>Counts this transform's changes; with its parents' it tells when a world pose is out of date.</summary>
		int changes;
		Vector3 localPos, worldPos;
		Quaternion localRot = Quaternion.identity, worldRot;
		int worldStamp = -1;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set { localPos = value; changes++; } }
		public Quaternion localRotation { get => localRot; set { localRot = value; changes++; } }

		internal int Stamp => changes + (parentTransform == null ? 0 : parentTransform.Stamp);

		void World()
		{
			int stamp = Stamp;
			if (worldStamp == stamp)
				return;
			worldPos = parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos;
			worldRot = parentTransform == null ? localRot : parentTransform.rotation * localRot;
			worldStamp = stamp;
		}

		public Vector3 position
		{
			get { World(); return worldPos; }
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get { World(); return worldRot; }
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			changes += 1 + (value == null ? 0 : value.Stamp);
			value?.children.Add(this);
		}

		public int childCount => children.Count;

		/// <summary>A direct child by name, or null.</summary>
		public Transform FindChild(string name) => children.Find(c => c.name == name);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);
	}

	/// <summary>
	/// Derives from Component here, not from Transform as in Unity, so it has no position or
	/// parent, and rect is only sizeDelta placed at the origin rather than worked out from anchors
	/// and pivot.
	/// </summary>
	public class RectTransform : Component
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 offsetMax { get; set; }
		public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
	}
}
