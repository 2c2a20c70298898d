using System;
using UnityEngine;
using UnityEngine.UI;

namespace BeatSaber.GameSettings
{

	/// <summary>
	/// One hand's position and rotation offset sliders (x, y, z each). Edits go to the profile last
	/// shown, until Deactivate lets go of it.
	/// </summary>
	public class ControllersTransformSettings : MonoBehaviour
	{
		[SerializeField]
		bool _isLeft;

		[SerializeField]
		Slider[] _positionSliders = null!;

		[SerializeField]
		Slider[] _rotationSliders = null!;

		ControllerProfile? _profile;

		public void Initialize()
		{
			Bind(this._positionSliders, PredefinedSettings.kControllersPositionOffsetLimit, value => this._profile?.UpdateControllerPosition(this._isLeft, value));
			Bind(this._rotationSliders, PredefinedSettings.kControllersRotationOffsetLimit, value => this._profile?.UpdateControllerRotation(this._isLeft, value));
		}

		public void RefreshView(ControllerProfile profile)
		{
			this._profile = profile;
			var controller = this._isLeft ? profile.leftController : profile.rightController;
			Show(this._positionSliders, controller.position);
			Show(this._rotationSliders, controller.rotation);
		}

		public void Deactivate()
		{
			this._profile = null;
		}

		static void Bind(Slider[] sliders, float limit, Action<Vector3> update)
		{
			foreach (var slider in sliders) {
				slider.minValue = -limit;
				slider.maxValue = limit;
				slider.onValueChanged.AddListener(_ => update(new Vector3(sliders[0].value, sliders[1].value, sliders[2].value)));
			}
		}

		// Without notifying, so that showing a profile writes nothing back into it.
		static void Show(Slider[] sliders, Vector3 value)
		{
			sliders[0].SetValueWithoutNotify(value.x);
			sliders[1].SetValueWithoutNotify(value.y);
			sliders[2].SetValueWithoutNotify(value.z);
		}
	}
}
