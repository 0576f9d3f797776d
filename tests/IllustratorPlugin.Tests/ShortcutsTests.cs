/*
 * Builds ShortcutsManager with its real file reader, parser, preferences reader and names reader
 * over the test folders, then checks which shortcut set gets listed. With no preferences, the
 * bundled defaults are listed. A saved .kys set named in the preferences is listed minus excess
 * entries. If that set cannot be parsed, the defaults are listed again. With the "hash" key, the
 * localisation folder's set is listed under names from the names file.
 */
namespace Zalbevan.IllustratorPlugin.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class ShortcutsTests
    {
        /// <summary>
        /// Excess names are set before Load, which is where the listed set is built.
        /// </summary>
        private static ShortcutsManager Load(IFileSystemManager fileSystem, List<string> excessShortcuts = null)
        {
            var manager = new ShortcutsManager(
                new ShortcutsFileReader(new ShortcutsParser()),
                new PreferencesReader(fileSystem),
                fileSystem,
                new ShortcutActionParameterBuilder(new ShortcutNamesReader(fileSystem, new ShortcutNamesParser())));
            if (excessShortcuts != null)
            {
                manager.SetExcessShortcuts(excessShortcuts);
            }

            manager.Load();
            return manager;
        }

        /// <summary>
        /// Each line reads group|display name|shortcut, where the shortcut is
        /// KeyboardShortcut.ToString, for example "Control+n".
        /// </summary>
        private static string[] Listed(ShortcutsManager manager) =>
            manager.GetPluginActionParameters().Select(p => $"{p.GroupName}|{p.DisplayName}|{manager.GetKeyboardShortcut(p.Name)}").ToArray();

        /// <summary>
        /// Writes a minimal preferences file with one KeyboardShortcuts entry holding the given key
        /// and data. The data defaults to empty, as the hash case uses.
        /// </summary>
        private static string Preferences(string key, string data = "") =>
            $"/preferences {{\n\t/KeyboardShortcuts {{\n\t\t/Key/({key})\n\t/Type/ShortcutSetName\n\t/Data/({data})\n\t}}\n}}\n";

        [Fact]
        public void WithNoPreferencesTheBundledDefaultsAreListed()
        {
            using var folders = new TestFolders();

            var manager = Load(folders.FileSystem);

            Assert.Equal(
                new[]
                {
                    "Action|Export Selection|Alt+e",
                    "Artboard|Zoom In|Control++",
                    "edit menu|Undo|Control+z",
                    "file menu|New...|Control+n",
                    "file menu|Open...|Control+o",
                    "Opened|100% Zoom|Control+0",
                    "Opened|Close|Control+w",
                    "Opened|Deselect All|Escape",
                    "Opened|Nudge Left|Left",
                    "Opened|Save A Copy ...|Alt+s",
                    "Opened|Save As ...|Control+s",
                    "select menu|All|Control+A",
                },
                Listed(manager));
            // Looks up by the action's Name ("new"), not by its display name "New...".
            Assert.Equal("Control+n", manager.GetKeyboardShortcut("new").ToString());
            // A name the set does not bind gives null.
            Assert.Null(manager.GetKeyboardShortcut("selectionTool"));
        }

        [Fact]
        public void PreferencesNamingASavedSetListItsShortcutsLessTheExcessOnesAndConflicts()
        {
            using var folders = new TestFolders();
            var fileSystem = folders.FileSystem;
            TestFolders.Write(fileSystem.PreferencesFilePath, Preferences("current", "4d7920536574"));
            TestFolders.Write(fileSystem.SettingsFolderPath + "My Set.kys", TestFolders.ShortcutClass(
                "Edit",
                ("copyArt", "keyCode = 67, command = 1, alt = 54"),
                ("pasteArt", "keyCode = 86, command = 1, alt = 54"),
                ("fitAll", "keyCode = 1, command = 1, alt = 56"),
                ("cutArt", "keyCode = 88, command = 1, alt = 1"),
                ("resetZoom", "keyCode = 1, command = 11, alt = 56")));

            // The excess list is written in lower case, yet pasteArt is dropped, so the test
            // expects the excess names to match regardless of case.
            var manager = Load(fileSystem, new List<string> { "pasteart" });

            // Sorted by display name. pasteArt is gone as excess, and resetZoom is not listed
            // either.
            Assert.Equal(new[] { "Edit|Copy Art|Control+c", "Edit|Cut Art|Alt+x", "Edit|Fit All|Alt+0" }, Listed(manager));
        }

        [Fact]
        public void ASavedSetThatCannotBeParsedListsTheBundledDefaults()
        {
            using var folders = new TestFolders();
            var fileSystem = folders.FileSystem;
            TestFolders.Write(fileSystem.PreferencesFilePath, Preferences("current", "4d7920536574"));
            // The alt value 2 makes the whole saved set fail, not just this entry, so listing
            // falls back to the bundled defaults.
            TestFolders.Write(fileSystem.SettingsFolderPath + "My Set.kys", TestFolders.ShortcutClass("Edit", ("copyArt", "keyCode = 67, command = 1, alt = 2")));

            var manager = Load(fileSystem);

            Assert.Contains("file menu|New...|Control+n", Listed(manager));
            // copyArt appears only in the rejected set, so it has no shortcut.
            Assert.Null(manager.GetKeyboardShortcut("copyArt"));
        }

        [Fact]
        public void PreferencesWithTheHashKeyListTheSetOfTheLocalizationFolder()
        {
            using var folders = new TestFolders();
            var fileSystem = folders.FileSystem;
            // With the "hash" key the preferences name no saved set, and the set comes from the
            // language folder instead.
            TestFolders.Write(fileSystem.PreferencesFilePath, Preferences("hash"));
            var language = Path.GetDirectoryName(fileSystem.ShortcutNamesFilePath);
            TestFolders.Write(Path.Combine(language, "Illustrator Defaults.kys"), TestFolders.ShortcutClass("Menus", ("group", "keyCode = 103, command = 1, alt = 54")));
            // The names line "objectMenu=group,Group" is expected to give the group "object menu"
            // and the display name "Group" for the action group.
            TestFolders.Write(fileSystem.ShortcutNamesFilePath, "objectMenu=group,Group\n");

            Assert.Equal(new[] { "object menu|Group|Control+g" }, Listed(Load(fileSystem)));
        }
    }
}
