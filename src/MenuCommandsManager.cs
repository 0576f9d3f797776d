/*
 * Builds the sorted list of menu-command action parameters the plugin offers. The constructor
 * reads a key-to-CommandInfo dictionary from an IMenuCommandsReader, drops a fixed set of keys,
 * gives a fixed set of keys new group and display names, and turns what is left into
 * PluginActionParameter objects ordered by group and then display name. All of this runs once,
 * during construction. The finished array is stored and handed out by GetPluginActionParameters,
 * so later changes to the reader's resources are not seen by an existing instance.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    public class MenuCommandsManager : IMenuCommandsManager
    {
        /// <summary>
        /// Set once by the constructor and sorted by the combined "group - display" text; it is
        /// never reassigned afterwards.
        /// </summary>
        private readonly PluginActionParameter[] _menuCommandActionParameters;

        /// <summary>
        /// Returns the stored array itself, not a copy, so changes a caller makes to its elements
        /// are seen by every later caller; the empty-array fallback only applies if the field is
        /// null.
        /// </summary>
        public PluginActionParameter[] GetPluginActionParameters() => this._menuCommandActionParameters ?? Array.Empty<PluginActionParameter>();

        /// <summary>
        /// Filtering and translation both run before the parameters are built, because each
        /// PluginActionParameter takes the key, DisplayName and GroupName as they stand at that
        /// moment. Translating afterwards would leave the old names in both the parameters and the
        /// sort order.
        /// </summary>
        public MenuCommandsManager(IMenuCommandsReader menuCommandsReader)
        {
            // Filled with one entry per dictionary key left after filtering, then sorted into the
            // stored field.
            var actionParameters = new List<PluginActionParameter>();

            // Read from resources
            var commands = menuCommandsReader.ReadMenuCommandsFromResources();

            // Filter out commands that will never be executed
            commands = this.FilterOutCommands(commands);

            // Alter MenuCommands with Translated DisplayName and GroupName
            commands = this.TranslateCommands(commands);

            // Action Parameters
            foreach (var command in commands)
            {
                // The dictionary key becomes the parameter's identifier, so only DisplayName and
                // GroupName are affected by translation.
                actionParameters.Add(new PluginActionParameter(command.Key, command.Value.DisplayName, command.Value.GroupName));
            }
            // Sorting on a single string "Group - Display" groups entries by GroupName and orders
            // names within each group, for example "Edit - ✂ Cut" comes before "Object - T
            // Transform..." because "Edit" sorts before "Object". OrderBy is stable, so entries
            // with equal keys keep the dictionary's enumeration order.
            this._menuCommandActionParameters = actionParameters
                .OrderBy(x => $"{x.GroupName} - {x.DisplayName}")
                .ToArray();
        }

        /// <summary>
        /// Hardcoding the remove commands of Menu Commands which should be present but are a mini plugin themselves.
        /// It will remove the defined commands from the corp of commands if they are present.
        /// </summary>
        private Dictionary<String, CommandInfo> FilterOutCommands(Dictionary<String, CommandInfo> _commands)
        {
            // Dictionary keys to remove; each one is matched exactly and case-sensitively against
            // the keys as the reader returned them.
            var commandsToFilterOut = new List<String>
            {
                "User Interface",   // Command 907, onToolsSetworkspaceSelect
                "live.type.tool",   // Command 907, onOLEToolSelect
                "Undefine...",      // Command 958, handleMissingFonts
                "Illustrator:3pds", // Command 906, onOpenDevHelp
                "Illustrator Help", // Command 907, onSignInCC
                "Sign In to CC...", // Command 907, onSignInCC
                // Removed the commands that display the same in each group of the app (Properties category)
                "PPAppearance",     // Command 5161
                "PPCharacter",      // Command 5161
                "PPColor",          // Command 5161
                "PPDocument",       // Command 5161
                "PPGraphicStyles",  // Command 5161
                "PPLayers",         // Command 5161
                "PPStroke",         // Command 5161
                "PPSwatches",       // Command 5161
                "PPSymbols",        // Command 5161
                "PPTransform",      // Command 5161
            };

            // Works on the dictionary that was passed in rather than on a copy, so the caller's
            // dictionary loses these keys too.
            foreach (var command in commandsToFilterOut)
            {
                // Keys that are not present are skipped, so the list can name commands that a
                // given resource set lacks without causing an error.
                if (_commands.ContainsKey(command))
                {
                    _commands.Remove(command);
                }
            }
            // Returns the same dictionary instance that was passed in, now without the listed
            // keys.
            return _commands;
        }

        /// <summary>
        /// Hardcoding the translation of MenuCommands which remap the InternalName to the staying InternalName with modified DisplayName and GroupName.
        /// It will alter the _commands dictionary.
        /// </summary>
        private Dictionary<String, CommandInfo> TranslateCommands(Dictionary<String, CommandInfo> _commands)
        {
            // Maps a reader key to the replacement group and display name. The leading symbol in
            // each name becomes part of the sort string, so it decides the order within a group.
            var commandsToTranslate = new Dictionary<String, (String Group, String Name)>
            {
                { "editMenu.Undo", ("Edit", "↩ Undo") },
                { "editMenu.Redo", ("Edit", "↪ Redo") },
                { "editMenu.Cut", ("Edit", "✂ Cut") },
                { "editMenu.Copy", ("Edit", "⎘ Copy") },
                { "editMenu.Paste", ("Edit", "⌧ Paste") },
                { "editMenu.PasteInFront", ("Edit", "⤒ Paste in Front") },
                { "editMenu.PasteInBack", ("Edit", "⤓ Paste in Back") },
                { "editMenu.PasteInPlace", ("Edit", "⌧ Paste in Place") },
                { "editMenu.PasteInPlaceSameSize", ("Edit", "⌧ Paste in Place on both Layers") },
                { "editMenu.Clear", ("Edit", "✖ Clear") },
                { "editMenu.FindAndReplace", ("Edit", "＊ Find and Replace") },
                { "editMenu.FindNext", ("Edit", "＊ Find Next") },
                { "editMenu.FindAppearance", ("Edit", "＊ Find Appearance") },
                { "editMenu.FindFontPanel", ("Edit", "＊ Find Font") },
                { "editMenu.UpdateFile", ("Edit", "✎ Update File") },
                { "editMenu.InsertFile", ("Edit", "✎ Insert File (Experimental)") },
                { "editMenu.EditOriginal", ("Edit", "✎ Edit Artwork in Original App") },
                { "editMenu.InvokePerformanceCapture", ("Edit", "ⓘ Show Performance Capture Panel...") },
                { "editMenu.FilterSpellcheck", ("Edit", "✓ Spellcheck...") },
                { "editMenu.FilterSpellcheckSuggestions", ("Edit", "✓ Spellcheck Suggestions...") },
                { "editMenu.ColorSettings", ("Edit", "☸ Colour Settings...") },
                { "editMenu.AssignProfile", ("Edit", "☸ Assign Profile...") },
                { "editMenu.KeyboardShortcuts", ("Edit", "✩ Customize Keyboard Shortcuts...") },
                { "editMenu.Preferences", ("Edit", "✩ Preferences...") },

                { "objectMenu.Transform", ("Object", "T Transform...") },
                { "objectMenu.TransformEffect", ("Object", "T Transform Effect...") },
                { "objectMenu.TransformAgain", ("Object", "T Transform Again...") },
                { "objectMenu.CharacterColor", ("Object", "C Character Color...") },
                { "objectMenu.BlendCommand", ("Object", "B Blend Options...") },
                { "objectMenu.Expand", ("Object", "E Expand...") },
                { "objectMenu.ExpandAppearance", ("Object", "E Expand Appearance...") },
                { "objectMenu.FlattenTransparency", ("Object", "F Flatten Transparency...") },
                { "objectMenu.Colorize", ("Object", "☸ Colorize...") },
                { "objectMenu.RecolorArtwork", ("Object", "☸ Recolor Artwork...") },
                { "objectMenu.ExportSelectedArtwork", ("Object", "↑ Export Selected Artwork... (Experimental)") },

                { "type.006", ("Type", "T Area Type Options...") },
                { "type.005", ("Type", "T Path Type Options...") },
                { "type.011", ("Type", "↑ Update Legacy Text...") },
                { "type.status", ("Type", "ⓘ Show Text Engine Status") },

                { "window.workspaces", ("Workspace", "↔ Basic") },
                { "window.workspaces.essentials", ("Workspace", "↔ Essentials") },
                { "window.workspaces.classic", ("Workspace", "↔ Classic") },
                { "window.newWSMenu", ("Workspace", "✎ New Workspace...") },
                { "window.manageWSMenu", ("Workspace", "✎ Manage Workspaces...") },
                { "commandMenu.arrange", ("Window", "⊞ Tile All") },
                { "commandMenu.cascade", ("Window", "⊞ Cascade") },
                { "window.applicationFrame", ("Window", "⊞ Application Frame") },
                { "window.aligntopixelgrid", ("Window", "⊞ Align New Objects to Pixel Grid") },
                { "commandMenu.LastUsedPane", ("Window", "ⓘ App Home (Cycle Through Last Used File)") },
                { "commandMenu.glyphs", ("Window", "⌨ Glyphs") },
                { "commandMenu.textwrap", ("Window", "ⓘ Text Wrap") },
                { "commandMenu.transform", ("Window", "↕ Transform") },
                { "commandMenu.transformEffect", ("Window", "↕ Transform Effect") },
                { "commandMenu.transformAgain", ("Window", "↕ Transform Again") },
                { "commandMenu.pagecommand", ("Window", "📄 Page Setup") },
                { "commandMenu.pageMarker", ("Window", "任 Crop Area Tool") },
                { "commandMenu.reWrapPageMarkers", ("Window", "任 Tile Full Pages") },
                { "commandMenu.layerChanger", ("Window", "⇄ Layers") },
                { "panelMenu.allLayers", ("Window", "⇄ Show/Hide All Layers Panel") },
                { "panelMenu.newLayersPanel", ("Window", "⊞ Show/Hide Layers Panel") },
                { "commandMenu.new", ("Window", "⊞ New Window") },

                // MenuCommands with id in range 100-150
                { "commandMenu.palettebrightness", ("Window", "⚙ UI Brightness") }, // 100 - 110
                { "commandMenu.canvasbrightness", ("Window", "⚙ Canvas Brightness") },
                { "commandMenu.canvasmode", ("Edit", "⚙ Change Canvas Mode") }, // 110
                { "commandMenu.perspectiveGrid", ("View", "⚙ Show Perspective Grids") }, // 120
                { "referencePoint", ("Edit", "ⓘ Select Reference Point") }, // 130
                { "commandMenu.proofSetup.optionsPanel", ("View", "✎ Customize Proof Colours...") }, // 140

                { "commandMenu.proofSetup", ("View", "✎ Proof Setup") }, // Not shown
                { "commandMenu.proofSetup.other", ("View", "✎ Proof Setup Custom... ⌘Y") }, // Not shown
                { "commandMenu.proofSetup.cyan", ("View", "✎ Proof Setup Cyan") }, // Not shown
                { "commandMenu.proofSetup.magenta", ("View", "✎ Proof Setup Magenta") }, // Not shown
                { "commandMenu.proofSetup.yellow", ("View", "✎ Proof Setup Yellow") }, // Not shown
                { "commandMenu.proofSetup.black", ("View", "✎ Proof Setup Black") }, // Not shown

            };

            // Works from the translation table rather than from the commands, so the cost grows
            // with the table size, and a key missing from the commands is simply skipped without
            // adding an entry.
            foreach (var commandToTranslate in commandsToTranslate)
            {
                // TryGetValue performs a single lookup. Keys that were already removed by
                // FilterOutCommands fall through here unchanged.
                if (_commands.TryGetValue(commandToTranslate.Key, out var command))
                {
                    // Moves the command into a new group. For example, "commandMenu.canvasmode" is
                    // listed under "Edit" and "commandMenu.perspectiveGrid" under "View", even
                    // though their keys begin with "commandMenu".
                    command.GroupName = commandToTranslate.Value.Group;
                    // Replaces the display name with the table's text, symbols included. For
                    // example, "editMenu.Undo" is shown as "↩ Undo".
                    command.DisplayName = commandToTranslate.Value.Name;
                }
            }

            // Returns the same dictionary instance, whose keys are unchanged; only the looked-up
            // entries' names were set.
            return _commands;
        }
    }
}
