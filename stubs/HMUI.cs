// Stand-in for the UI library HMUI: only what the project and the start call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HMUI
{
	public abstract class ViewController : MonoBehaviour
	{
		bool _wasActivated;
		protected readonly ButtonBinder buttonBinder = new ButtonBinder();

		// The screen system opens and closes the view through these; firstActivation is true only once.
		public void Activate(bool addedToHierarchy, bool screenSystemEnabling)
		{
			var firstActivation = !this._wasActivated;
			this._wasActivated = true;
			this.DidActivate(firstActivation, addedToHierarchy, screenSystemEnabling);
		}

		public void Deactivate(bool removedFromHierarchy, bool screenSystemDisabling)
		{
			this.DidDeactivate(removedFromHierarchy, screenSystemDisabling);
		}

		protected virtual void DidActivate(bool firstActivation, bool addedToHierarchy, bool screenSystemEnabling) { }
		protected virtual void DidDeactivate(bool removedFromHierarchy, bool screenSystemDisabling) { }
	}

	public class ButtonBinder
	{
		public void AddBinding(Button button, Action action) => button.onClick.AddListener(action);
	}

	public class ToggleBinder
	{
		public void AddBinding(Toggle toggle, Action<bool> action) => toggle.onValueChanged.AddListener(action);
	}

	public class DropdownWithTableView : MonoBehaviour
	{
		public int selectedCellIdx { get; private set; }
		public event Action<DropdownWithTableView, int>? didSelectCellWithIdxEvent;

		// Selects from code, raising no event.
		public void SelectCellWithIdx(int idx) => this.selectedCellIdx = idx;

		// A user's pick, which raises didSelectCellWithIdxEvent.
		public void PickCellWithIdx(int idx)
		{
			this.SelectCellWithIdx(idx);
			this.didSelectCellWithIdxEvent?.Invoke(this, idx);
		}
	}

	public class SimpleTextDropdown : DropdownWithTableView
	{
		public IReadOnlyList<string> texts { get; private set; } = Array.Empty<string>();
		public void SetTexts(IReadOnlyList<string> texts) => this.texts = texts;
	}
}
