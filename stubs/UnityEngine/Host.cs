// A plain stand-in for the Unity engine: the host's side. It keeps the scene (every object made
// with new GameObject), runs frames in edit or play mode, sends the scripts their messages, and
// carries out Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Objects
		{
			get { return scene; }
		}

		internal static void Add(GameObject gameObject)
		{
			scene.Add(gameObject);
		}

		// Runs one frame; in edit mode only Start and Update, and only on [ExecuteInEditMode] scripts.
		public static void RunFrame(float deltaTime = 0.1f)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour script in Live())
			{
				if (!script.started && IsLive(script))
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			if (Application.isPlaying)
			{
				Send("FixedUpdate");
				foreach (Rigidbody body in scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
				{
					body.Step(deltaTime);
				}
				Send("Update");
				Send("LateUpdate");
				Gizmos.WireSpheres.Clear();
				Send("OnDrawGizmos");
			}
			else
			{
				Send("Update");
			}
			Flush();
		}

		// Unity reloads the scene on entering play mode, so every script starts again.
		public static void EnterPlayMode()
		{
			Application.isPlaying = true;
			foreach (MonoBehaviour script in Live())
			{
				script.started = false;
			}
		}

		// Destroys everything, OnDestroy running, and goes back to edit mode.
		public static void Clear()
		{
			doomed.AddRange(scene);
			Flush(true);
			scene.Clear();
			Gizmos.WireSpheres.Clear();
			Application.LevelRequests.Clear();
			Input.Reset();
			Application.isPlaying = false;
		}

		// Takes the object and its children out of the scene: it runs no script, its copies do.
		public static GameObject MakePrefab(GameObject gameObject)
		{
			scene.Remove(gameObject);
			foreach (Transform child in gameObject.transform)
			{
				MakePrefab(child.gameObject);
			}
			return gameObject;
		}

		internal static T FirstLive<T>() where T : Behaviour
		{
			return scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null && c.enabled);
		}

		// The scripts that the current mode runs.
		static List<MonoBehaviour> Live()
		{
			return scene.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => Application.isPlaying || IsEditModeScript(s)).ToList();
		}

		static bool IsLive(MonoBehaviour script)
		{
			return script.enabled && !script.destroyed && script.gameObject.activeInHierarchy;
		}

		static bool IsEditModeScript(MonoBehaviour script)
		{
			return script.GetType().IsDefined(typeof(ExecuteInEditMode), true);
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour script in Live())
			{
				if (script.started && IsLive(script))
				{
					Call(script, message);
				}
			}
		}

		// Message methods may be private and may be declared on a base class.
		internal static void Call(Component component, string name, object value = null)
		{
			Type type = component.GetType();
			if (!messages.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
				}
				messages[(type, name)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Destroy(Object o)
		{
			doomed.Add(o);
		}

		// Destroy takes effect at the end of the frame; a destroyed object's children go with it.
		static void Flush(bool ignoreErrors = false)
		{
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				if (o.destroyed)
				{
					continue;
				}
				GameObject gameObject = o as GameObject;
				if (gameObject == null)
				{
					Component component = (Component)o;
					Remove(component, ignoreErrors);
					component.gameObject.components.Remove(component);
					continue;
				}
				foreach (Transform child in gameObject.transform)
				{
					doomed.Add(child.gameObject);
				}
				foreach (Component component in gameObject.components.ToArray())
				{
					Remove(component, ignoreErrors);
				}
				gameObject.destroyed = true;
				scene.Remove(gameObject);
				if ((object)gameObject.transform.parent != null)
				{
					gameObject.transform.parent.children.Remove(gameObject.transform);
				}
			}
		}

		static void Remove(Component component, bool ignoreErrors)
		{
			MonoBehaviour script = component as MonoBehaviour;
			try
			{
				if (script != null && script.started)
				{
					Call(script, "OnDestroy");
				}
			}
			catch (Exception) when (ignoreErrors)
			{
			}
			component.destroyed = true;
		}

		// A copy of the object and its children: new components, their public fields copied, and
		// references into the copied hierarchy pointing at the copies.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
					}
				}
			}
			return copy;
		}

		static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.SetActiveRecursively(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				made.gameObject = copy;
				copy.components.Add(made);
				copies[component] = made;
			}
			foreach (Transform child in original.transform)
			{
				CopyHierarchy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object reference = value as Object;
			if ((object)reference != null && copies.TryGetValue(reference, out Object copy))
			{
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copiedList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copiedList.Add(CopyValue(item, copies));
				}
				return copiedList;
			}
			return value;
		}
	}
}
