// Stand-in for the engine's UnityEngine and UnityEngine.Events: only the members that the project calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine types that the project uses; here each Component owns a fresh
	/// GameObject, unlike Unity, where a component shares the GameObject it is attached to.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);

		// As in the engine: equal when the squared distance is below 1e-10.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return dx * dx + dy * dy + dz * dz < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class GameObject
	{
		public bool activeSelf { get; private set; } = true;
		public void SetActive(bool value) => this.activeSelf = value;
	}

	public class Component
	{
		public GameObject gameObject { get; } = new GameObject();
	}

	public class MonoBehaviour : Component { }

	public class CanvasGroup : Component
	{
		public bool enabled { get; set; } = true;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action? _calls;
		public void AddListener(Action call) => this._calls += call;
		public void Invoke() => this._calls?.Invoke();
	}

	public class UnityEvent<T>
	{
		Action<T>? _calls;
		public void AddListener(Action<T> call) => this._calls += call;
		public void Invoke(T value) => this._calls?.Invoke(value);
	}
}
