/*
 * Loads keyboard shortcuts keyed by ShortcutInfo, either from a given file or from the embedded
 * en_GB defaults. Both sources are parsed by the same IShortcutsParser.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public class ShortcutsFileReader : IShortcutsFileReader
    {
        private const string IllustratorShortcutsResourcesFileName =
        "Zalbevan.IllustratorPlugin.Resources.Shortcuts.Defaults.en_GB.Illustrator Defaults.kys";

        private readonly IShortcutsParser shortcutsParser;

        public ShortcutsFileReader(IShortcutsParser shortcutsParser)
        {
            this.shortcutsParser = shortcutsParser;
        }

        /// <summary>
        /// A missing file, or any read or parse error, falls back to the bundled defaults.
        /// </summary>
        public Dictionary<ShortcutInfo, KeyboardShortcut> ReadShortcutsFile(string filePath)
        {
            Dictionary<ShortcutInfo, KeyboardShortcut> shortcutsInfo;
            try
            {
                // The existence check, the read and the parse all sit inside the try, so a parse
                // failure on the user file also falls back to the defaults.
                if (!File.Exists(filePath))
                {
                    Tracer.Warning("Shortcut file does not exists.");
                    shortcutsInfo = ReadShortcutsFileFromResources();
                }
                else
                {
                    shortcutsInfo = this.shortcutsParser.ParseShortcuts(File.ReadAllText(filePath));
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex, "Could not read shortcut file.");
                // The fallback itself is not guarded, so an error while reading or parsing the
                // defaults reaches the caller.
                shortcutsInfo = ReadShortcutsFileFromResources();
            }

            return shortcutsInfo;
        }

        /// <summary>
        /// Being public, this lets callers load the defaults directly, without a file path.
        /// </summary>
        public Dictionary<ShortcutInfo, KeyboardShortcut> ReadShortcutsFileFromResources()
        {
            Tracer.Trace("Reading default shortcuts set from resources.");
            var shortcutsFileContent = AssemblyExtensions.ReadTextFile(
                Assembly.GetExecutingAssembly(),
                IllustratorShortcutsResourcesFileName);

            return this.shortcutsParser.ParseShortcuts(shortcutsFileContent);
        }
    }
}
