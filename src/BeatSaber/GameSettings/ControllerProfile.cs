/*
 * Holds one controller profile: a left and right controller offset pair plus a handling flag, and
 * the plain records used to save it. Every method that edits a profile updates its value-type
 * controllers and then asks the helper passed to Activate to refresh its controller reference.
 * Before Activate, or after Deactivate, that refresh is skipped. ToSaveData and FromSaveData
 * convert to and from ControllerProfileSaveData, and ControllerProfilesSaveData wraps a list of
 * those records with a version number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeatSaber.GameSettings
{

	public class ControllerProfile
	{
		public bool alternativeHandling { get; private set; }
		public Controller leftController { get; private set; }
		public Controller rightController { get; private set; }

		public readonly string localizationKey;
		public readonly int index;
		public readonly bool modifiable;

		/// <summary>
		/// Set only between Activate and Deactivate; while it is null, edits still change the
		/// profile but nothing is refreshed.
		/// </summary>
		IVRPlatformHelper? _vrPlatformHelper;

		public ControllerProfile(string localizationKey, int index, bool modifiable, bool alternativeHandling, Controller leftController, Controller rightController)
		{
			this.localizationKey = localizationKey;
			this.index = index;
			this.modifiable = modifiable;
			this.alternativeHandling = alternativeHandling;
			this.leftController = leftController;
			this.rightController = rightController;
		}

		public void Activate(IVRPlatformHelper vrPlatformHelper)
		{
			this._vrPlatformHelper = vrPlatformHelper;
		}

		public void Deactivate()
		{
			this._vrPlatformHelper = null;
		}

		public void CopyFromLeftToRight()
		{
			// Controller is a struct, so this copies the values, and later edits to one side leave
			// the other unchanged.
			this.rightController = this.leftController;
			this.RefreshControllers();
		}

		public void CopyFromRightToLeft()
		{
			this.leftController = this.rightController;
			this.RefreshControllers();
		}

		public void CopyFromOtherControllerProfile(ControllerProfile other)
		{
			this.leftController = other.leftController;
			this.rightController = other.rightController;
			this.alternativeHandling = other.alternativeHandling;
			this.RefreshControllers();
		}

		public void SetRotateThanMove(bool value)
		{
			this.alternativeHandling = value;
			this.RefreshControllers();
		}

		public ControllerProfileSaveData ToSaveData()
		{
			return new ControllerProfileSaveData(this.alternativeHandling, this.leftController, this.rightController);
		}

		/// <summary>
		/// A loaded profile always gets the custom label key and is marked modifiable, whatever the
		/// saved profile was.
		/// </summary>
		public static ControllerProfile FromSaveData(ControllerProfileSaveData controllerProfileSaveData, int index)
		{
			return new ControllerProfile(
				localizationKey: "CONTROLLER_PROFILES_LABEL_CUSTOM",
				index: index,
				modifiable: true,
				alternativeHandling: controllerProfileSaveData.alternativeHandling,
				leftController: controllerProfileSaveData.leftController,
				rightController: controllerProfileSaveData.rightController
			);
		}

		/// <summary>
		/// Only position and rotation are checked; the handling flag is ignored, so zero offsets
		/// count as default even with alternative handling on.
		/// </summary>
		public bool HasDefaultValues()
		{
			return this.leftController.HasDefaultValues() && this.rightController.HasDefaultValues();
		}

		internal void UpdateControllerPosition(bool isLeft, Vector3 value)
		{
			// The property returns a copy of the struct, so the copy is edited and assigned back;
			// setting position on the property directly would not compile.
			if (isLeft) {
				var controller = this.leftController;
				controller.position = value;
				this.leftController = controller;
			}
			else {
				var controller = this.rightController;
				controller.position = value;
				this.rightController = controller;
			}
			this.RefreshControllers();
		}

		internal void UpdateControllerRotation(bool isLeft, Vector3 value)
		{
			// Same copy, edit and assign-back pattern as UpdateControllerPosition, applied to
			// rotation.
			if (isLeft) {
				var controller = this.leftController;
				controller.rotation = value;
				this.leftController = controller;
			}
			else {
				var controller = this.rightController;
				controller.rotation = value;
				this.rightController = controller;
			}
			this.RefreshControllers();
		}

		void RefreshControllers()
		{
			this._vrPlatformHelper?.RefreshControllersReference();
		}
	}

	public struct Controller
	{
		public Vector3 position;
		public Vector3 rotation;

		public bool HasDefaultValues()
		{
			// Uses Vector3's equality operator, which in Unity tolerates very small float
			// differences, so near-zero offsets also count as default.
			return this.position == Vector3.zero && this.rotation == Vector3.zero;
		}
	}

    public class ControllerProfilesSaveData
    {
		public readonly int version;
		public readonly ControllerProfileSaveData[] profiles;

		public ControllerProfilesSaveData(IEnumerable<ControllerProfileSaveData>? profiles)
		{
			this.version = 1;
			// A null sequence becomes an empty array, so profiles is never null.
			this.profiles = profiles?.ToArray() ?? Array.Empty<ControllerProfileSaveData>();
		}
    }

	public class ControllerProfileSaveData
	{
		public readonly bool alternativeHandling;
		public readonly Controller leftController;
		public readonly Controller rightController;

		public ControllerProfileSaveData(bool alternativeHandling, Controller leftController, Controller rightController)
		{
			this.alternativeHandling = alternativeHandling;
			this.leftController = leftController;
			this.rightController = rightController;
		}
	}
}
