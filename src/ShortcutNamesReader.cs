/*
 * Supplies the table of shortcut names. It reads the file at the configured path and falls back to
 * the embedded en_GB defaults if that file is missing or cannot be read. It then passes the text
 * to IShortcutNamesParser. The path sits in a static field that each constructor overwrites.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public class ShortcutNamesReader : IShortcutNamesReader
    {
        private const string FileNotFound = "File not found: ";
        private const string ErrorReadingFromFile = "Could not read file: ";
        private const string ReadingFromResourcesMessage = "Reading shortctut names file from resources.";
        private const string ShortcutNamesFileResourcesPath =
        "Zalbevan.IllustratorPlugin.Resources.Shortcuts.Defaults.en_GB.Illustrator.ztx";

        private static string shortcutNamesFilePath;

        private readonly IShortcutNamesParser shortcutNamesParser;

        public ShortcutNamesReader(
            IFileSystemManager fileSystemManager,
            IShortcutNamesParser shortcutNamesParser)
        {
            // Because the field is static, the most recently constructed reader's path is used by
            // every instance.
            shortcutNamesFilePath = fileSystemManager.ShortcutNamesFilePath;
            this.shortcutNamesParser = shortcutNamesParser;
        }

        public Dictionary<string, CommandInfo> ReadShortcutNames()
        {
            var fileContent = ReadShortcutNamesFile();

            return this.shortcutNamesParser.ParseShortcutNames(fileContent);
        }

        private static string ReadShortcutNamesFile()
        {
            // File.Exists is also false for a null path or one the process cannot access, and
            // those cases go to resources too.
            if (!File.Exists(shortcutNamesFilePath))
            {
                Tracer.Warning(FileNotFound + shortcutNamesFilePath);
                return GetShortcutNamesFileFromResources();
            }

            try
            {
                return File.ReadAllText(shortcutNamesFilePath);
            }
            catch (Exception ex)
            {
                // Only read errors fall back here. Parse errors happen later, in
                // ReadShortcutNames, and are not caught.
                Tracer.Error(ex, ErrorReadingFromFile);
                return GetShortcutNamesFileFromResources();
            }
        }

        private static string GetShortcutNamesFileFromResources()
        {
            Tracer.Trace(ReadingFromResourcesMessage);
            return AssemblyExtensions.ReadTextFile(Assembly.GetExecutingAssembly(), ShortcutNamesFileResourcesPath);
        }
    }
}
