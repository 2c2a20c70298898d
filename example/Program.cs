// The start: does the engine's part for the settings screen, then takes a user's actions from standard input,
// one a line, and prints the screen after each.
using System.Globalization;
using System.Reflection;
using BeatSaber.GameSettings;
using HMUI;
using UnityEngine;
using UnityEngine.UI;

// Runs the controller profiles settings screen as a console program. Host builds the view
// controller and its controls, writing their private fields by reflection, and subscribes to the
// view's copy prompt. Each input line is split into words and matched to a command that works the
// controls as a user would, so the controls' own events carry each change to the view. Every
// command is answered with an optional refusal followed by a text rendering of the screen. The
// pending copy prompt lives in _offered: the view's event sets it, and pick or cancel clears it.
var host = new Host(new ControllerProfilesSaveData(null));
Console.WriteLine(host.Run("open"));
// Reads until standard input ends, when ReadLine gives null.
for (string? line; (line = Console.ReadLine()) != null;) {
	// Echoes the command ahead of its result so the transcript reads in order.
	Console.WriteLine($"> {line}\n{host.Run(line)}");
}

public class Host
{
	/// <summary>
	/// Returned for any input that no command pattern matches.
	/// </summary>
	const string kUsage = "Commands: select N, handling, copy-left, copy-right, copy-profile, pick N, cancel, left|right pos|rot x|y|z VALUE, close, open";

	public readonly HeadsetPlatformHelper headset = new HeadsetPlatformHelper();
	public readonly ControllerProfilesModel model;
	readonly ControllerProfilesSettingsViewController _view = new ControllerProfilesSettingsViewController();
	readonly SimpleTextDropdown _dropdown = new SimpleTextDropdown();
	readonly Toggle _toggle = new Toggle();
	readonly CanvasGroup _offsets = new CanvasGroup();
	readonly GameObject _buttonsContainer = new GameObject();
	/// <summary>
	/// The keys double as the one-word commands matched in Do.
	/// </summary>
	readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button> { ["copy-left"] = new Button(), ["copy-right"] = new Button(), ["copy-profile"] = new Button() };
	/// <summary>
	/// Keys are hand plus kind, such as "left pos", and are filled in the constructor.
	/// </summary>
	readonly Dictionary<string, Slider[]> _sliders = new Dictionary<string, Slider[]>();
	(string profileName, int profileIndex)[]? _offered;
	/// <summary>
	/// Whether the view was last activated rather than deactivated.
	/// </summary>
	bool _open;

	// Builds the screen as the engine would from its prefab, filling the fields as the engine and the injector would.
	public Host(ControllerProfilesSaveData saveData)
	{
		this.model = new ControllerProfilesModel(saveData, this.headset);
		// Builds left, then right; each hand's three position and three rotation sliders are also
		// kept in _sliders so commands can set them.
		var hands = new[] { "left", "right" }.Select(hand => {
			var settings = new ControllersTransformSettings();
			Fill(settings, ("_isLeft", hand == "left"),
				("_positionSliders", this._sliders[hand + " pos"] = new[] { new Slider(), new Slider(), new Slider() }),
				("_rotationSliders", this._sliders[hand + " rot"] = new[] { new Slider(), new Slider(), new Slider() }));
			return settings;
		}).ToArray();
		// Each name must match a private field declared on the view's own class, or Fill throws.
		Fill(this._view, ("_profileModel", this.model), ("_profilesDropdown", this._dropdown), ("_handlingToggle", this._toggle),
			("_interactableCanvasGroups", new[] { this._offsets }), ("_transformSettingsViewControllers", hands), ("_buttonsContainer", this._buttonsContainer),
			("_copyFromLeftButton", this._buttons["copy-left"]), ("_copyFromRightButton", this._buttons["copy-right"]), ("_copyFromProfileButton", this._buttons["copy-profile"]));
		this._view.onRequestSelectProfileToCopyFrom += offered => this._offered = offered;
	}

	public string Run(string line)
	{
		// Empty entries are dropped, so "select  2" reads like "select 2".
		var message = this.Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		return (message == null ? "" : message + "\n") + this.Print();
	}

	string? Do(string[] words)
	{
		// Only a two-word command with an integer second word gets a number: "select 2" gives 2,
		// while "select x" or "cancel" gives -1, which fails the range guards below.
		var number = words.Length == 2 && int.TryParse(words[1], out var n) ? n : -1;
		switch (words) {
		case ["open" or "close"]:
			// Refuses "open" when already open and "close" when already closed.
			if (this._open == (words[0] == "open"))
				return "Refused: the screen is already " + (this._open ? "open." : "closed.");
			// The assignment flips _open, and the branch follows its new value.
			if (this._open = !this._open)
				this._view.Activate(true, false);
			else
				this._view.Deactivate(true, false);
			return null;
		// Only indexes within the dropdown's current texts are accepted.
		case ["select", _] when number >= 0 && number < this._dropdown.texts.Count:
			this._dropdown.PickCellWithIdx(number);
			return null;
		case ["handling"]:
			// Flips isOn, whose listeners run only when the value changes.
			return Click(this._toggle.gameObject, () => this._toggle.isOn = !this._toggle.isOn);
		// All three copy buttons share the container's visibility.
		case [var name] when this._buttons.TryGetValue(name, out var button):
			return Click(this._buttonsContainer, button.onClick.Invoke);
		case ["pick", _] when number >= 0:
		// The pick and cancel cases share this body; for "cancel", number stays -1.
		case ["cancel"]:
			var canceled = words[0] == "cancel";
			// Cancel is accepted whenever a prompt is pending, while pick also needs its number
			// among the offered profile indexes.
			if (this._offered == null || !canceled && !this._offered.Any(offer => offer.profileIndex == number)) {
				return "Refused: no copy prompt offers that.";
			}
			this._offered = null;
			this._view.CopyProfileResponse(canceled, number);
			return null;
		// Needs four words, with a one-character axis and a value parsed in the invariant culture:
		// "left rot z -500" sets slider 2 of "left rot" to -500.
		case [var hand, var kind, [var axis], var text] when this._sliders.TryGetValue(hand + " " + kind, out var sliders) && "xyz".Contains(axis) && float.TryParse(text, CultureInfo.InvariantCulture, out var value):
			// The canvas group being enabled is what this program prints as "locked".
			if (this._offsets.enabled) {
				return "Refused: the offsets are locked.";
			}
			sliders["xyz".IndexOf(axis)].value = value;
			return null;
		default:
			return kUsage;
		}
	}

	/// <summary>
	/// Checks only the given object's own activeSelf flag.
	/// </summary>
	static string? Click(GameObject control, Action click)
	{
		if (!control.activeSelf) {
			return "Refused: that control is hidden.";
		}
		click();
		return null;
	}

	string Print()
	{
		// A closed screen shows nothing but the refresh count.
		if (!this._open) {
			return $"Screen closed. Controllers refreshed: {this.headset.refreshCount}";
		}
		var lines = new List<string> {
			"Profiles: " + string.Join(" | ", this._dropdown.texts.Select((text, i) => i == this._dropdown.selectedCellIdx ? $"[{text}]" : text)),
			"Handling toggle: " + (this._toggle.gameObject.activeSelf ? (this._toggle.isOn ? "on" : "off") : "hidden"),
			"Copy buttons: " + (this._buttonsContainer.activeSelf ? "shown" : "hidden"),
			"Offsets: " + (this._offsets.enabled ? "locked" : "editable")
		};
		// Each group prints its three values in the invariant culture, such as "left pos: 0.1 0
		// 0".
		lines.AddRange(this._sliders.Select(pair => $"{pair.Key}: {string.Join(" ", pair.Value.Select(slider => slider.value.ToString(CultureInfo.InvariantCulture)))}"));
		if (this._offered != null) {
			lines.Add("Copy from (pick N or cancel): " + string.Join(", ", this._offered.Select(offer => $"{offer.profileIndex} {offer.profileName}")));
		}
		lines.Add($"Controllers refreshed: {this.headset.refreshCount}");
		return string.Join("\n", lines);
	}

	/// <summary>
	/// GetField with these flags skips private fields of base classes, so a name it does not find
	/// yields null, and the ! then lets SetValue throw a NullReferenceException.
	/// </summary>
	static void Fill(object target, params (string name, object value)[] fields)
	{
		foreach (var (name, value) in fields) {
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);
		}
	}
}
