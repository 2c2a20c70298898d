/*
 * Checks the settings screen through Host commands, asserting on the printed screen text, the
 * model's profiles and the headset's refresh count. xUnit creates a new class instance for each
 * test, so every test starts from a fresh Host with no saved profiles.
 */
using System.Linq;
using BeatSaber.GameSettings;
using UnityEngine;
using Xunit;

// Each test drives the screen through the start's Host, as a user would.
public class ScreenTests
{
	readonly Host _host = new Host(new ControllerProfilesSaveData(null));

	/// <summary>
	/// Position 0 is the built-in profile, and positions 1 to 3 are the custom ones.
	/// </summary>
	ControllerProfile Profile(int position) => this._host.model.profiles[position];

	/// <summary>
	/// Runs the lines in order and returns only the last line's output.
	/// </summary>
	string Run(params string[] lines) => lines.Aggregate("", (_, line) => this._host.Run(line));

	[Fact]
	public void OpeningListsProfilesAndReopeningBindsOnceAndShowsTheSelection()
	{
		Assert.StartsWith("Profiles: [Default] | Custom 1 | Custom 2 | Custom 3", this.Run("open"));
		// An edit typed while the screen is closed must not reach profile 2.
		var screen = this.Run("select 2", "close", "left pos x 0.05", "open");
		Assert.StartsWith("Profiles: Default | Custom 1 | [Custom 2] | Custom 3", screen);
		Assert.True(this.Profile(2).HasDefaultValues());
		var refreshes = this._host.headset.refreshCount;
		// A binding added again on reopening would run the copy twice and count two refreshes.
		this.Run("copy-left");
		Assert.Equal(refreshes + 1, this._host.headset.refreshCount);
	}

	[Fact]
	public void PickingAProfileShowsWhatItAllowsAndTheToggleSwitchesItsHandling()
	{
		// The built-in profile hides the handling toggle and the copy buttons and locks the
		// offsets.
		Assert.Contains("Handling toggle: hidden\nCopy buttons: hidden\nOffsets: locked", this.Run("open"));
		Assert.Contains("Handling toggle: off\nCopy buttons: shown\nOffsets: editable", this.Run("select 1"));
		Assert.Equal(1, this._host.model.selectedProfileIndex);
		// Coming back to profile 2 shows the handling that was stored in it.
		Assert.Contains("Handling toggle: on", this.Run("select 2", "handling", "select 0", "select 2"));
		Assert.True(this.Profile(2).alternativeHandling);
		this.Run("handling");
		Assert.False(this.Profile(2).alternativeHandling);
	}

	[Fact]
	public void CopyingBetweenHandsLeavesThemIndependent()
	{
		// Copying left to right and then editing only the right hand must leave the left hand as
		// it was.
		this.Run("open", "select 1", "left pos x 0.05", "copy-left", "right pos x -0.05");
		Assert.Equal(0.05f, this.Profile(1).leftController.position.x);
		Assert.Equal(-0.05f, this.Profile(1).rightController.position.x);
		this.Run("copy-right");
		Assert.Equal(-0.05f, this.Profile(1).leftController.position.x);
	}

	[Fact]
	public void CopyingFromAnotherProfileOffersTheOthersAndCopiesTheChosenOne()
	{
		this.Run("open", "select 2", "left rot y 90", "handling", "select 1");
		// Every profile except the selected one, number 1, is offered along with its index.
		Assert.Contains("Copy from (pick N or cancel): 0 Default, 2 Custom 2, 3 Custom 3", this.Run("copy-profile"));
		this.Run("cancel");
		Assert.True(this.Profile(1).HasDefaultValues());
		this.Run("copy-profile", "pick 2");
		Assert.Equal(90f, this.Profile(1).leftController.rotation.y);
		Assert.True(this.Profile(1).alternativeHandling);
	}

	[Fact]
	public void EditingKeepsOffsetsWithinLimitsForOneHand()
	{
		// Out-of-range inputs clamp: 0.5 becomes the position limit and -500 becomes minus the
		// rotation limit.
		this.Run("open", "select 1", "left pos x 0.5", "left rot z -500");
		Assert.Equal(new Vector3(PredefinedSettings.kControllersPositionOffsetLimit, 0, 0), this.Profile(1).leftController.position);
		Assert.Equal(new Vector3(0, 0, -PredefinedSettings.kControllersRotationOffsetLimit), this.Profile(1).leftController.rotation);
		Assert.True(this.Profile(1).rightController.HasDefaultValues());
		// Switching profiles redraws the sliders from the newly selected profile.
		Assert.Contains("left pos: 0 0 0", this.Run("select 2"));
		Assert.Contains("left pos: 0.1 0 0", this.Run("select 1"));
		Assert.True(this.Profile(2).HasDefaultValues());
	}

	[Fact]
	public void OnlyTheSelectedProfileRefreshesTheControllers()
	{
		this.Run("open", "select 1", "select 2");
		var refreshes = this._host.headset.refreshCount;
		// Direct changes to profiles that are not selected must not refresh the controllers.
		this.Profile(1).CopyFromLeftToRight();
		this.Profile(3).SetRotateThanMove(true);
		Assert.Equal(refreshes, this._host.headset.refreshCount);
		this.Run("copy-left");
		Assert.Equal(refreshes + 1, this._host.headset.refreshCount);
	}

	[Fact]
	public void SavedProfilesBecomeTheFirstCustomProfiles()
	{
		Assert.Empty(new ControllerProfilesSaveData(null).profiles);
		var left = new Controller { position = new Vector3(0.05f, 0, 0) };
		// One saved profile fills custom position 1 with index 0, and the other custom profiles
		// start at defaults.
		var saveData = new ControllerProfilesSaveData(new[] { new ControllerProfileSaveData(true, left, default) });
		Assert.Equal(1, saveData.version);
		var model = new Host(saveData).model;
		var loaded = model.profiles[1];
		Assert.True(loaded.modifiable && loaded.alternativeHandling);
		Assert.Equal((0, left.position), (loaded.index, loaded.leftController.position));
		Assert.True(model.profiles[2].HasDefaultValues());
		Assert.Equal(left, loaded.ToSaveData().leftController);
	}

	[Fact]
	public void DefaultValuesAllowTheEnginesTolerance()
	{
		// Squared, 0.000001 is 1e-12, under the 1e-10 that Vector3 equality allows; 0.001 squared
		// is 1e-6, over it.
		this.Run("open", "select 1", "left pos y 0.000001");
		Assert.True(this.Profile(1).HasDefaultValues());
		this.Run("right rot x 0.001");
		Assert.False(this.Profile(1).HasDefaultValues());
	}
}
