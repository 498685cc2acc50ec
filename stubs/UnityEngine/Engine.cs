// A plain stand-in for the Unity engine: time, input, an orthographic camera, plain physics with
// no collision detection, and renderers, animation, sound, gizmos and level loads that only keep
// what they were asked, for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	public static class Time
	{
		/// <summary>
		/// In this stub, deltaTime is whatever the host passed to RunFrame (0.1 by default), not a
		/// measured frame time as in Unity.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = source.NextDouble() * 2 * Math.PI;
				float distance = (float)Math.Sqrt(source.NextDouble());
				return new Vector2((float)Math.Cos(angle) * distance, (float)Math.Sin(angle) * distance);
			}
		}
	}

	public enum KeyCode
	{
		None,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	// The host presses keys and the mouse with the setters.
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttons.Contains(button);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key); else keys.Remove(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (down) buttons.Add(button); else buttons.Remove(button);
		}

		internal static void Reset()
		{
			keys.Clear();
			buttons.Clear();
			mousePosition = Vector3.zero;
		}
	}

	// Orthographic, looking along +z and unrotated; a point's z is its distance in front.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// The pixel size is fixed here, whereas in Unity it comes from the screen or render
		/// target.
		/// </summary>
		public int pixelWidth = 800;
		public int pixelHeight = 600;

		public static Camera main
		{
			get { return Host.FirstLive<Camera>(); }
		}

		Vector3 HalfView
		{
			get { return new Vector3(orthographicSize * pixelWidth / pixelHeight, orthographicSize, 0); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 half = HalfView;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x * 2 - 1) * half.x, centre.y + (position.y * 2 - 1) * half.y, centre.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 half = HalfView;
			Vector3 offset = position - transform.position;
			return new Vector3((offset.x / half.x + 1) / 2, (offset.y / half.y + 1) / 2, offset.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}
	}

	// Each physics step its velocity moves it; forces change the velocity.
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		Vector3 _force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force)
		{
			_force += force;
		}

		/// <summary>
		/// No gravity is applied here, unlike Unity, where a Rigidbody with useGravity set falls
		/// under Physics.gravity.
		/// </summary>
		internal void Step(float deltaTime)
		{
			foreach (Component component in gameObject.components)
			{
				ConstantForce constant = component as ConstantForce;
				if (constant != null && constant.enabled)
				{
					_force += constant.force;
				}
			}
			velocity += _force / mass * deltaTime;
			_force = Vector3.zero;
			position += velocity * deltaTime;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public class CharacterController : Component
	{
		public void Move(Vector3 motion)
		{
			// Move shifts the position without any collision, unlike Unity, which stops or slides
			// against colliders.
			transform.position += motion;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public enum AnimationPlayMode
	{
		Stop,
		Queue,
		Mix
	}

	public class Animation : Behaviour
	{
		string _playing;

		public bool Play(string animation, AnimationPlayMode mode)
		{
			_playing = animation;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return _playing == name;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true after Play, unlike Unity, where it turns false when the clip
			// ends.
			isPlaying = true;
		}
	}

	// Keeps what the last frame drew, for the host to read.
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static readonly List<(Color colour, Vector3 centre, float radius)> WireSpheres = new List<(Color, Vector3, float)>();

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			WireSpheres.Add((color, center, radius));
		}
	}

	// There are no scene files: each request to load a level is kept for the host to read.
	public static class Application
	{
		public static bool isPlaying { get; internal set; }

		public static readonly List<(string name, bool additive, bool asynchronous)> LevelRequests = new List<(string, bool, bool)>();

		public static void LoadLevel(string name)
		{
			LevelRequests.Add((name, false, false));
		}

		public static void LoadLevelAsync(string name)
		{
			LevelRequests.Add((name, false, true));
		}

		public static void LoadLevelAdditive(string name)
		{
			LevelRequests.Add((name, true, false));
		}

		public static void LoadLevelAdditiveAsync(string name)
		{
			LevelRequests.Add((name, true, true));
		}
	}
}
