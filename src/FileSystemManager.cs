/*
 * Builds Illustrator's settings and installation paths from the APPDATA and ProgramFiles
 * environment variables and one fixed language folder. Every property is recomputed on each read,
 * so a changed variable shows up at once. A missing variable gives an empty root and so a relative
 * path.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.IO;

    /// <summary>
    /// Illustrator's folders: the user settings under APPDATA, the installation under ProgramFiles.
    /// </summary>
    public class FileSystemManager : IFileSystemManager
    {
        /// <summary>
        /// The language folder used under both the settings root and the installation's Presets
        /// folder.
        /// </summary>
        private const string Language = "en_GB";

        private static string InstallationFolder =>
            Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles") ?? string.Empty, "Adobe", "Adobe Illustrator");

        /// <summary>
        /// Ends with a directory separator so that file names can be appended by plain
        /// concatenation, as PreferencesFilePath and the tests' "My Set.kys" do.
        /// </summary>
        public string SettingsFolderPath =>
            Path.Combine(Environment.GetEnvironmentVariable("APPDATA") ?? string.Empty, "Adobe", "Adobe Illustrator Settings", Language, "x64") + Path.DirectorySeparatorChar;

        public string PreferencesFilePath => this.SettingsFolderPath + "Adobe Illustrator Prefs";

        public string ShortcutsSetFilenameExtension => ".kys";

        public string LocalizationDirectory => Path.Combine(InstallationFolder, "Presets");

        public string DefaultScriptsFolder => Path.Combine(this.LocalizationDirectory, Language, "Scripts");

        /// <summary>
        /// Sits in the same language folder as the Scripts folder, so its parent directory is where
        /// the localised shortcut sets are found.
        /// </summary>
        public string ShortcutNamesFilePath => Path.Combine(this.LocalizationDirectory, Language, "Illustrator.ztx");
    }
}
