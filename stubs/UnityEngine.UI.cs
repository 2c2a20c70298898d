// Stand-in for the engine's UnityEngine.UI controls: only what the project and the start call.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Toggle : MonoBehaviour
	{
		bool _isOn;
		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		// As in the engine, a change notifies onValueChanged.
		public bool isOn
		{
			get => this._isOn;
			set {
				if (this._isOn == value) {
					return;
				}
				this._isOn = value;
				this.onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : MonoBehaviour
	{
		float _value;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

		public float value
		{
			get => this._value;
			set => this.Set(value, true);
		}

		public void SetValueWithoutNotify(float input) => this.Set(input, false);

		// Kept within minValue and maxValue.
		void Set(float input, bool notify)
		{
			var value = Math.Clamp(input, this.minValue, this.maxValue);
			if (value == this._value) {
				return;
			}
			this._value = value;
			if (notify) {
				this.onValueChanged.Invoke(value);
			}
		}
	}
}
