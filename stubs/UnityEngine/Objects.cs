// Stand-in for the Unity engine, not Unity: the scene's objects, components and transforms that src/ calls, and
// Engine, the player loop that the host calls to play a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A copy of the object with its components' field values and its children, placed under parent, in the scene.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)(Object)Copy(original as GameObject, parent);
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
				{
					behaviour.started = false;
				}
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children.ToArray())
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		// The components of that type on active objects of the scene.
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Itself first, then its children, active ones only.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default;
			}
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
			{
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the local position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		// Moves the position about the line through point along axis, and turns the rotation by the same.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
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

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			Engine.Resume(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.coroutines.Remove(routine);
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal int frame;
		internal float time;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// The player loop: what the engine does each frame.
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static int frameCount;

		// Empties the scene and the engine's state, for a new scene.
		public static void Reset()
		{
			scene.Clear();
			coroutines.Clear();
			Time.timeSinceLevelLoad = 0;
			Input.axes.Clear();
			Input.buttonsDown.Clear();
			Input.mouseButtons.Clear();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Application.quitRequested = false;
		}

		// Takes an object and its children out of the scene, as a prefab is kept.
		public static void RemoveFromScene(GameObject gameObject)
		{
			scene.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children)
			{
				RemoveFromScene(child.gameObject);
			}
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			for (bool startedAny = true; startedAny;)
			{
				startedAny = false;
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
				{
					behaviour.started = startedAny = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "Update");
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (frameCount >= coroutine.frame && Time.timeSinceLevelLoad >= coroutine.time && coroutines.Contains(coroutine))
				{
					Resume(coroutine);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "OnWillRenderObject");
			}
			Input.buttonsDown.Clear();
		}

		static MonoBehaviour[] Behaviours()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (info != null)
			{
				Guard(() => info.Invoke(behaviour, null));
			}
		}

		// Runs the routine to its next yield; it is due again the next frame, or once a WaitForSeconds has passed.
		internal static void Resume(Coroutine coroutine)
		{
			coroutines.Remove(coroutine);
			bool running = false;
			Guard(() => running = coroutine.routine.MoveNext());
			if (running)
			{
				coroutine.frame = frameCount + 1;
				coroutine.time = coroutine.routine.Current is WaitForSeconds wait ? Time.timeSinceLevelLoad + wait.seconds : 0;
				coroutines.Add(coroutine);
			}
		}

		// An exception is printed, as the engine logs it, and play goes on.
		public static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception cause = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine(cause.GetType().Name + ": " + cause.Message);
			}
		}
	}
}
