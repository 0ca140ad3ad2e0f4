using System;
using System.Collections.Generic;

// The properties tab's view models, with the members its native controls drive through the bridge.
namespace libProperties2 {
    public enum PROPTABGROUP {
    }

    public class ElementViewModelBase {
        /// <summary>
        /// An element is visible until Show(false) is called.
        /// </summary>
        public bool IsVisible { get; private set; } = true;

        public void Show(bool show) {
            IsVisible = show;
        }
    }

    public class ToggleViewModel : ElementViewModelBase {
        public bool IsChecked { get; set; }
    }

    /// <summary>A combo box: its items, the selected index (-1 for none) and whether it is enabled.</summary>
    public class ComboBoxViewModel : ElementViewModelBase {
        /// <summary>
        /// The selection is -1 for none. ResetContent and any out-of-range index return it to -1.
        /// </summary>
        private int selection = -1;

        public List<string> Values { get; } = new List<string>();

        public bool IsEnabled { get; set; } = true;

        public void ResetContent() {
            Values.Clear();
            selection = -1;
        }

        public void AddString(string text) {
            Values.Add(text);
        }

        public int GetCount() {
            return Values.Count;
        }

        public int GetCurrentSelection() {
            return selection;
        }

        public void SetCurrentSelection(int index) {
            // Out-of-range indices, including negative ones, clear the selection instead of
            // throwing.
            selection = (index >= 0 && index < Values.Count) ? index : -1;
        }

        /// <summary>Selects the first item that begins with the text (case ignored), as a combo box does; -1 where none does.</summary>
        public int SelectString(string text) {
            // An empty text matches the first item, since every string starts with it. A null text
            // throws.
            int index = Values.FindIndex(v => v.StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
            // When nothing matches, the current selection is left as it was and -1 is returned.
            if (index >= 0) {
                selection = index;
            }
            return index;
        }

        /// <summary>Shows a value the list lacks: it is added and selected.</summary>
        public void SetNewItem(string text) {
            // Contains and IndexOf compare exactly, unlike SelectString's prefix match. A value
            // differing only in case is therefore added as a new item, and a duplicate selects its
            // first copy.
            if (!Values.Contains(text)) {
                Values.Add(text);
            }
            selection = Values.IndexOf(text);
        }
    }

    public class GraphSpinButtonViewModel : ElementViewModelBase {
        public float Number { get; set; }
    }

    public class CustomEditViewModel : ElementViewModelBase {
        public string Text { get; set; }
    }

    public class ImageFillPickerViewModel {
        public bool AreScaleFitOptionsVisible { get; private set; }

        public bool ScaleImageToFit { get; set; }

        public bool KeepImageSize { get; set; }

        public void ShowScaleFitOptions(bool show) {
            AreScaleFitOptionsVisible = show;
        }
    }

    public class PropertiesTabViewModel {
        private bool saveToolSettingsVisible;
        private bool saveToolSettingsEnabled;

        public void SetSaveToolSettingsVisible(bool visible) {
            saveToolSettingsVisible = visible;
        }

        public void SetSaveToolSettingsEnabled(bool enabled) {
            saveToolSettingsEnabled = enabled;
        }

        public bool IsSaveToolSettingsVisible() {
            return saveToolSettingsVisible;
        }

        public bool IsSaveToolSettingsEnabled() {
            return saveToolSettingsEnabled;
        }
    }
}
