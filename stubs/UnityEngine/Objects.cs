// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms.
// A destroyed Object compares equal to null and converts to false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Gives the bare name, whereas Unity's Object.ToString adds the type in parentheses after
		/// it.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform myTransform;
		bool isActive = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			myTransform = new Transform();
			myTransform.go = this;
			components.Add(myTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return myTransform; } }
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy
		{
			get { return isActive && (myTransform.parent == null || myTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == isActive) return;
			bool wasActive = activeInHierarchy;
			isActive = value;
			Engine.ActiveChanged(this, wasActive);
		}

		/// <summary>
		/// Any string is simply compared, so an undefined tag just gives false here, unlike Unity,
		/// which reports an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)c;
			return null;
		}

		// Only active objects are searched, as in Unity.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < myTransform.childCount; i++)
				found = myTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call((MonoBehaviour)c, methodName);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Engine components copy what the fields don't carry into a clone.
		internal virtual void CopyTo(Component clone) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override void CopyTo(Component clone) { ((Behaviour)clone).isEnabled = isEnabled; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnableCalled;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string childName) { return children.Find(c => c.name == childName); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * p; }
		public Vector3 InverseTransformPoint(Vector3 p) { return Quaternion.Inverse(rotation) * (p - position); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
