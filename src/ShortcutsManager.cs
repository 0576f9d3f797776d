/*
 * Loads keyboard shortcuts for the plugin and exposes them by action name and as a sorted list of
 * action parameters. Load asks the preferences reader for the current shortcut-set path and reads
 * that file, or built-in resources when the path is empty. The entries are then renamed to display
 * names, the zoom entries are re-keyed, and the result is collapsed into a name-keyed dictionary
 * without the excess names. SetExcessShortcuts must be called before Load for its list to take
 * effect, and GetKeyboardShortcut needs Load to have run first.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zalbevan.IllustratorPlugin.ShortcutActions;

    /// <summary>
    /// Holds state between calls: the excess list is set from outside, and the dictionary and
    /// parameter array are rebuilt on each Load.
    /// </summary>
    public class ShortcutsManager : IShortcutsManager
    {
        private readonly IShortcutsFileReader _shortcutsFileReader;
        private readonly IPreferencesReader _preferencesReader;
        private readonly IFileSystemManager _fileSystemManager;
        private readonly IShortcutActionParameterBuilder _actionParameterBuilder;

        /// <summary>
        /// Names to drop, compared case-insensitively; this is the caller's list, stored by
        /// reference, so SetExcessShortcuts' additions also appear in it.
        /// </summary>
        private List<String> _excessShortcuts;

        /// <summary>
        /// Null until Load runs, and keyed by display name after renaming.
        /// </summary>
        private Dictionary<String, KeyboardShortcut> _shortcutsDictionary;

        /// <summary>
        /// Sorted by "Group: DisplayName"; null until Load, which GetPluginActionParameters hides
        /// behind an empty array.
        /// </summary>
        private PluginActionParameter[] _actionParameters;

        public ShortcutsManager(IShortcutsFileReader shortcutsFileReader,
                                IPreferencesReader preferencesReader,
                                IFileSystemManager fileSystemManager,
                                IShortcutActionParameterBuilder actionParameterBuilder)
        {
            this._shortcutsFileReader = shortcutsFileReader;
            this._preferencesReader = preferencesReader;
            this._fileSystemManager = fileSystemManager;
            this._actionParameterBuilder = actionParameterBuilder;
        }

        /// <summary>
        /// Returns null for a null or unknown name; it throws a NullReferenceException if called
        /// before Load, because the dictionary is still null.
        /// </summary>
        public KeyboardShortcut GetKeyboardShortcut(String actionName)=>
            actionName == null ? null : this._shortcutsDictionary.TryGetValue(actionName, out var shortcut) ? shortcut : null;

        public PluginActionParameter[] GetPluginActionParameters() => this._actionParameters ?? new PluginActionParameter[0];

        public String ConfigurationFilePath => this._fileSystemManager.PreferencesFilePath;
        /// <summary>
        /// Set only by Load, and may be null or empty, which sends loading to the embedded
        /// resources.
        /// </summary>
        public String ShortcutsFilePath { get; private set; }

        /// <summary>
        /// Re-reading the path on each call lets a changed shortcut set in preferences take effect
        /// on the next Load.
        /// </summary>
        public void Load()
        {
            this.ShortcutsFilePath = this._preferencesReader.GetCurrentShortcutsSetFilePath(this.ConfigurationFilePath);
            this.LoadShortcuts();
        }

        private void LoadShortcuts()
        {
            var shortcuts = String.IsNullOrEmpty(this.ShortcutsFilePath)
                ? this._shortcutsFileReader.ReadShortcutsFileFromResources()
                : this._shortcutsFileReader.ReadShortcutsFile(this.ShortcutsFilePath);

            // The steps run in a fixed order: renaming must come before re-keying and collapsing,
            // since both work on the names it sets.
            shortcuts = this.RenameDefaultShortcuts(shortcuts);

            shortcuts = this.ReplaceDefaultZoomActions(shortcuts);

            // ToDictionary throws an ArgumentException if two entries end up with the same name.
            this._shortcutsDictionary = this.RemoveExcessShortcuts(shortcuts);

            // This runs after the dictionary is assigned, because BuildActionParameters filters
            // against it.
            this.BuildActionParameters(shortcuts.Keys.ToList());
        }

        /// <summary>
        /// Mutates matching keys in place and returns the same dictionary. For example, a key named
        /// "Save_Opened" becomes group "Opened" with name "Save as Illustrator File". The lookup
        /// names are tried one after another, so the output of one mapping could be matched by a
        /// later mapping's key.
        /// </summary>
        private Dictionary<ShortcutInfo, KeyboardShortcut> RenameDefaultShortcuts(Dictionary<ShortcutInfo, KeyboardShortcut> shortcuts)
        {
            foreach (var (name, (group, displayName)) in new Dictionary<string, (string, string)>
                     {
                         { "Duplicate_Closed", ("Closed", "Duplicate") },
                         { "Open File_Closed", ("Closed", "Open File") },
                         { "Close_Opened", ("Opened", "Close") },
                         { "Save_Opened", ("Opened", "Save as Illustrator File") },
                         { "Save As_Opened", ("Opened", "Save As ...") },
                         { "Save As (copy)_Opened", ("Opened", "Save As (copy) ...") },
                         { "Save A Copy_Opened", ("Opened", "Save A Copy ...") },
                         { "Start First + Arrow Key (1)_Blend", ("General", "Go to starting object") },
                         { "Start First + Arrow Key (2)_Blend", ("General", "Go to ending object") },
                         { "Outline_View", ("View", "Outline Mode") },
                         { "Preview_View", ("View", "Preview Mode") },
                         { "View_Opened", ("View", "Toggle View Mode") },
                         { "Show Art_Artboard", ("Artboard", "Show Art in Artboard") },
                         { "Show Rules_Opened", ("Artboard", "Show Rulers") },
                         { "Artboard Options_Artboard", ("Artboard", "Artboard Options") },
                         { "New Artboard_Artboard", ("Artboard", "New Artboard") },
                         { "Delete Artboard_Artboard", ("Artboard", "Delete Artboard") },
                         { "Zoom In_Opened", ("Artboard", "Zoom In") },
                         { "Zoom Out_Opened", ("Artboard", "Zoom Out") }, 
                         { "Transform Each_Opened", ("Transform", "Transform Each") },
                         { "Hand Tool (Temporary)_Opened", ("Tools", "Hand Tool") },
                         { "I_Opened", ("Tools", "Eyedropper Tool") },
                         { "Q_Opened", ("Tools", "Medium Eraser Tool") },
                         { "Paintbrush_Opened", ("Tools", "Paintbrush Tool") },
                         { "X_Opened", ("Tools", "Swap") },
                         { "Brush_Options_Opened", ("Brush", "Brush Options") },
                         { "Select Same_Opened", ("Select", "Select Same") },
                         { "Hide Bounding Box_Opened", ("Select", "Hide Bounding Box") },
                         { "Select Next_Opened", ("Select", "Select Next Object Above") },
                         { "Pathfinder Panel_Opened", ("Panel", "Pathfinder") },
                         { "Brushes Panel_Opened", ("Panel", "Brushes") },
                         { "Symbol Panel_Opened", ("Panel", "Symbol") },
                         { "New Folder_Opened", ("Panel", "New Layer") },
                         { "Layer Options_Opened", ("Panel", "Layer Options") },
                         { "Generate Profile_Preferences", ("Export Profiles", "Generate Device Profiles") }
                     })
            {
                // ToList snapshots the matches before any name changes, so changing a name cannot
                // disturb the query being enumerated.
                foreach (var shortcut in shortcuts.Where(x => x.Key.Name == name).ToList())
                {
                    shortcut.Key.Group = group;
                    shortcut.Key.Name = displayName;
                }
            }

            return shortcuts;
        }

        /// <summary>
        /// Instead of mutating, this removes each matching key and inserts a new ShortcutInfo. For
        /// example, "Actual Size_Opened" in group G is replaced by "100% Zoom" in group G, with the
        /// same shortcut value.
        /// </summary>
        private Dictionary<ShortcutInfo, KeyboardShortcut> ReplaceDefaultZoomActions(Dictionary<ShortcutInfo, KeyboardShortcut> shortcuts)
        {
            // Zooming
            ShortcutInfo item = null;
            foreach (var (name, displayName) in new List<(String name, String displayName)>()
                     {
                         ("Actual Size_Opened", "100% Zoom"),
                         ("Fit Artboard in Window_Opened", "Fit Artboard in Window"),
                         ("Fit All_Opened", "Fit All in Window")
                     })
            {
                // One new key is made per zoom name, so several matches for one name write to the
                // same key, and the last match's group and value remain.
                item = new ShortcutInfo();

                foreach (var shortcut in shortcuts.Where(x => x.Key.Name == name).ToList())
                {
                    shortcuts.Remove(shortcut.Key);
                    item.Name = displayName;
                    item.Group = shortcut.Key.Group;
                    shortcuts[item] = shortcut.Value;
                }
            }

            return shortcuts;
        }

        /// <summary>
        /// Appends the three original zoom names to the list passed in, which modifies the caller's
        /// list.
        /// </summary>
        public void SetExcessShortcuts(List<String> shortcutsToRemove)
        {
            this._excessShortcuts = shortcutsToRemove;
            this._excessShortcuts.Add("Actual Size_Opened");
            this._excessShortcuts.Add("Fit Artboard in Window_Opened");
            this._excessShortcuts.Add("Fit All_Opened");
        }

        /// <summary>
        /// Only entries whose name survived the excess filter produce a parameter; the builder gets
        /// the full ShortcutInfo.
        /// </summary>
        private void BuildActionParameters(List<ShortcutInfo> shortcuts)
        {
            var builtActionParameters = new List<PluginActionParameter>();

            foreach (var shortcut in shortcuts)
            {
                if (this._shortcutsDictionary.ContainsKey(shortcut.Name))
                {
                    builtActionParameters.Add(this._actionParameterBuilder.GetActionParameter(shortcut));
                }
            }

            // This uses the default culture-aware string order, so "Artboard: Zoom In" comes
            // before "Tools: Swap".
            this._actionParameters = builtActionParameters.OrderBy(p => $"{p.GroupName}: {p.DisplayName}").ToArray();
        }

        /// <summary>
        /// With no excess list set, every entry is kept.
        /// </summary>
        private Dictionary<String, KeyboardShortcut> RemoveExcessShortcuts(Dictionary<ShortcutInfo, KeyboardShortcut> shortcuts)
        {
            var dictionary = shortcuts.ToDictionary(x => x.Key.Name, x => x.Value);

            if (this._excessShortcuts != null)
            {
                // A name is removed if it matches any entry in the excess list, ignoring case, so
                // "fit all_opened" removes "Fit All_Opened".
                return dictionary
                    .Where(x => this._excessShortcuts.Contains(x.Key, StringComparer.OrdinalIgnoreCase) == false)
                    .ToDictionary(x => x.Key, x => x.Value);
            }

            return dictionary;
        }
    }
}
