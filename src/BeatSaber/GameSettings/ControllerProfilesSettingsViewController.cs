/*
 * Drives the settings screen where the player picks and edits the controller profile held by the
 * injected model. Activation fills the dropdown and binds the toggle and buttons once, then
 * selects the model's current profile. Each user action edits the model's selected profile and
 * then calls RefreshView, which pushes that profile into the transform panels and shows edit
 * controls only for modifiable profiles. Copying from another profile is a two-step exchange:
 * ShowCopyFromProfile raises onRequestSelectProfileToCopyFrom with the candidate names, and the
 * handler answers through CopyProfileResponse.
 */
using System;
using System.Linq;
using BGLib.Polyglot;
using HMUI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace BeatSaber.GameSettings
{

	public class ControllerProfilesSettingsViewController : ViewController
	{
		[SerializeField]
		SimpleTextDropdown _profilesDropdown;

		[SerializeField]
		Toggle _handlingToggle;
		readonly ToggleBinder _toggleBinder = new ToggleBinder();

		[SerializeField]
		CanvasGroup[] _interactableCanvasGroups;

		[SerializeField]
		ControllersTransformSettings[] _transformSettingsViewControllers;

		[SerializeField]
		GameObject _buttonsContainer;

		[SerializeField]
		Button _copyFromLeftButton;

		[SerializeField]
		Button _copyFromRightButton;

		[SerializeField]
		Button _copyFromProfileButton;

        /// <summary>
        /// Each entry pairs a display name with that profile's position in the model's profile
        /// list.
        /// </summary>
        public event Action<(string profileName, int profileIndex)[]?>? onRequestSelectProfileToCopyFrom;

		/// <summary>
		/// On cancel the profile is left untouched; otherwise selectedDropdownIndex is used
		/// directly as an index into the model's profile list.
		/// </summary>
		public void CopyProfileResponse(bool wasCanceled, int selectedDropdownIndex)
		{
			if (wasCanceled)
				return;

			this.CopyValuesFromOtherProfile(selectedDropdownIndex);
		}

		[Inject]
		readonly ControllerProfilesModel _profileModel = null!;

		protected override void DidActivate(bool firstActivation, bool addedToHierarchy, bool screenSystemEnabling)
		{
			var controllerProfiles = this._profileModel.profiles;

			// Handlers are attached only on first activation so that reactivating does not bind
			// them twice. Selection and refresh run on every activation so the view matches the
			// model.
			if (firstActivation) {
				this._profilesDropdown.SetTexts(controllerProfiles.Select(GetControllerProfileDisplayName).ToList());
				this._profilesDropdown.didSelectCellWithIdxEvent += this.ProfileSelected;
				this._toggleBinder.AddBinding(this._handlingToggle, this.HandlingToggleChanged);
				this.buttonBinder.AddBinding(this._copyFromLeftButton, this.CopyFromLeftToRight);
				this.buttonBinder.AddBinding(this._copyFromRightButton, this.CopyFromRightToLeft);
				this.buttonBinder.AddBinding(this._copyFromProfileButton, this.ShowCopyFromProfile);

				foreach (var transformSettingsViewController in this._transformSettingsViewControllers)
					transformSettingsViewController.Initialize();
			}

			// Selecting the cell here sets the dropdown to the model's current profile.
			this._profilesDropdown.SelectCellWithIdx(this._profileModel.selectedProfileIndex);
			this.RefreshView();
		}

		protected override void DidDeactivate(bool removedFromHierarchy, bool screenSystemDisabling)
		{
			foreach (var transformSettingsViewController in this._transformSettingsViewControllers)
				transformSettingsViewController.Deactivate();
		}

		ControllerProfile GetSelectedProfile()
		{
			return this._profileModel.selectedProfile;
		}

		void HandlingToggleChanged(bool value)
		{
			this._profileModel.selectedProfile.SetRotateThanMove(value);
		}

		void ProfileSelected(DropdownWithTableView view, int index)
		{
			this._profileModel.UpdateSelectedProfile(index, false);
			this.RefreshView();
		}

		void CopyFromLeftToRight()
		{
			this._profileModel.selectedProfile.CopyFromLeftToRight();
			this.RefreshView();
		}

		void CopyFromRightToLeft()
		{
			this._profileModel.selectedProfile.CopyFromRightToLeft();
			this.RefreshView();
		}

        void ShowCopyFromProfile()
		{
			var controllerProfiles = this._profileModel.profiles;
			var selectedProfile = this._profileModel.selectedProfile;
			// Sized for every profile but the selected one.
			var otherProfileDisplayNames = new (string profileName, int profileIndex)[controllerProfiles.Count - 1];
			var count = 0;
			for (var i = 0; i < controllerProfiles.Count; i++)
			{
				var otherProfile = controllerProfiles[i];
				// Only a profile that matches the selected one on both index and modifiable flag
				// is skipped.
				if (otherProfile.index != selectedProfile.index ||
					otherProfile.modifiable != selectedProfile.modifiable)
				{
					var displayName = GetControllerProfileDisplayName(otherProfile);
					// i is the position in the list, not otherProfile.index.
					otherProfileDisplayNames[count] = (profileName: displayName, profileIndex: i);
					count++;
				}
			}

			onRequestSelectProfileToCopyFrom?.Invoke(otherProfileDisplayNames);
        }

		static string GetControllerProfileDisplayName(ControllerProfile profile)
		{
			// The localized text is used as a format string with a one-based number, so index 0
			// fills the placeholder with 1.
			return string.Format(Localization.Get(profile.localizationKey), profile.index + 1);
		}

		void CopyValuesFromOtherProfile(int otherProfileIndex)
		{
			var controllerProfiles = this._profileModel.profiles;
			var currentProfile = this._profileModel.selectedProfile;
			var otherProfile = controllerProfiles[otherProfileIndex];
			currentProfile.CopyFromOtherControllerProfile(otherProfile);
			this.RefreshView();
		}

		void RefreshView()
		{
			var selectedProfile = this.GetSelectedProfile();
			foreach (var transformSettingsViewController in this._transformSettingsViewControllers)
				transformSettingsViewController.RefreshView(selectedProfile);

			this._handlingToggle.isOn = selectedProfile.alternativeHandling;
			// The handling toggle and the copy buttons are shown only for modifiable profiles.
			this._handlingToggle.gameObject.SetActive(selectedProfile.modifiable);

			// Canvas groups are enabled only for profiles that are not modifiable, the reverse of
			// the toggle and buttons.
			foreach (var canvasGroup in this._interactableCanvasGroups)
				canvasGroup.enabled = !selectedProfile.modifiable;

			this._buttonsContainer.SetActive(selectedProfile.modifiable);
		}
	}
}
