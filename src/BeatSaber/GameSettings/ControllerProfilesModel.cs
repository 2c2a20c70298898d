using System.Collections.Generic;

namespace BeatSaber.GameSettings
{

	/// <summary>
	/// Holds the built-in profile and the custom ones, in the order that the dropdown shows, and keeps
	/// exactly the selected profile activated with the platform helper.
	/// </summary>
	public class ControllerProfilesModel
	{
		const int kCustomProfilesCount = 3;

		public IReadOnlyList<ControllerProfile> profiles { get; }
		public int selectedProfileIndex { get; private set; }
		public ControllerProfile selectedProfile => this.profiles[this.selectedProfileIndex];

		readonly IVRPlatformHelper _vrPlatformHelper;

		// Custom profiles take the saved ones by position; one with nothing saved starts at zero offsets.
		public ControllerProfilesModel(ControllerProfilesSaveData controllerProfilesSaveData, IVRPlatformHelper vrPlatformHelper)
		{
			this._vrPlatformHelper = vrPlatformHelper;
			var profiles = new List<ControllerProfile> {
				new ControllerProfile("CONTROLLER_PROFILES_LABEL_DEFAULT", 0, false, false, default, default)
			};
			var saved = controllerProfilesSaveData.profiles;
			for (var i = 0; i < kCustomProfilesCount; i++) {
				profiles.Add(ControllerProfile.FromSaveData(i < saved.Length ? saved[i] : new ControllerProfileSaveData(false, default, default), i));
			}
			this.profiles = profiles;
			this.UpdateSelectedProfile(0, true);
		}

		// forceUpdate activates and refreshes even when the index is already selected.
		public void UpdateSelectedProfile(int index, bool forceUpdate)
		{
			if (index == this.selectedProfileIndex && !forceUpdate) {
				return;
			}
			this.selectedProfile.Deactivate();
			this.selectedProfileIndex = index;
			this.selectedProfile.Activate(this._vrPlatformHelper);
			this._vrPlatformHelper.RefreshControllersReference();
		}
	}
}
