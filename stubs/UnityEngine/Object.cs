// A plain stand-in for the Unity engine: objects, components and the transform hierarchy, with
// Unity's null (a destroyed object equals null), and only the members the scripts and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			// Unlike == here and unlike Unity's Equals, this is plain reference equality, so a
			// destroyed object is not Equal to null.
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Unity shows the type's full name with its namespace; this stub shows only the short
			// type name.
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object o)
		{
			Host.Destroy(o);
		}

		public static Object Instantiate(Object original)
		{
			// Unity also clones a component's object and returns the component; here anything but
			// a GameObject fails the cast.
			return Host.Copy((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Host.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Add(this);
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent is added; Unity adds every type the
			// attribute names.
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			// Unity's serializer leaves no public string null.
			foreach (FieldInfo field in componentType.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.FieldType == typeof(string) && field.GetValue(component) == null)
				{
					field.SetValue(component, "");
				}
			}
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		// Calls the method on every script of an active object, as the host raises collisions.
		public void SendMessage(string methodName, object value = null)
		{
			if (activeInHierarchy)
			{
				foreach (Component component in components.ToArray())
				{
					Host.Call(component, methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Position and rotation are kept relative to the parent, so children move with it.
	public class Transform : Component, IEnumerable
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				if ((object)_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if ((object)value != null)
				{
					value.children.Add(this);
				}
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			// This stub has no scale, so points are not scaled as they are by Unity's
			// TransformPoint.
			return position + rotation * point;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Quaternion.Inverse(rotation) * (point - position);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
