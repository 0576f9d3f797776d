/*
 * Finds the path of the active shortcut set by scanning a preferences text file.
 * GetCurrentShortcutsSetFilePath checks that the file exists. It then lets GetShortcutsFilePath
 * regex-match a key block whose type is ShortcutSetName. That name is hex-decoded and placed
 * between the settings folder path and the shortcuts extension. A key named "hash" instead selects
 * the first localization subfolder that holds a file with that extension. Failures are logged and
 * give null.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public class PreferencesReader : IPreferencesReader
    {
        private readonly IFileSystemManager fileSystemManager;

        public PreferencesReader(IFileSystemManager fileSystemManager)
        {
            this.fileSystemManager = fileSystemManager;
        }

        public string GetCurrentShortcutsSetFilePath(string preferencesFilePath)
        {
            if (File.Exists(preferencesFilePath))
            {
                return this.GetShortcutsFilePath(preferencesFilePath);
            }

            Tracer.Error("Preferences file not exist in path: " + preferencesFilePath);
            return null;
        }

        private string GetShortcutsFilePath(string preferencesFilePath)
        {
            // Matches a /Key/ line, any number of double newline-tab continuation lines, and then
            // a /Type/ShortcutSetName line and a /Data/ line, each preceded by a newline and tab.
            var pattern = @"(/Key/)(.)*((\n\t){2}(.*))*\n\t(/Type/(ShortcutSetName)){1}\n\t(/Data/)(.*){1}";
            var preferencesText = File.ReadAllText(preferencesFilePath);
            var matches = Regex.Matches(preferencesText, pattern);

            var propertyName = string.Empty;
            var propertyValue = string.Empty;
            // Only the first match with a non-empty key decides the result, because every branch
            // after the empty-key check returns.
            foreach (var m in matches)
            {
                var match = m.ToString();

                // The lookbehind and lookahead take the text inside the parentheses after /Key/,
                // lazily, up to the first closing parenthesis.
                propertyName = Regex.Match(match, @"(?<=/Key/\()(.*?)(?=\))").Value;
                if (propertyName == string.Empty)
                {
                    continue;
                }

                if (string.Equals(propertyName, "hash"))
                {
                    return this.GetLocalizedShortcutsSetFilePath();
                }

                propertyValue = Regex.Match(match, @"(?<=/Data/\()(.*?)(?=\))").Value;

                try
                {
                    // Non-hex characters make Convert.ToByte throw a FormatException, which is
                    // logged here and gives null.
                    return this.fileSystemManager.SettingsFolderPath + this.HexStringToAscii(propertyValue) + this.fileSystemManager.ShortcutsSetFilenameExtension;
                }
                catch (Exception e)
                {
                    Tracer.Error(e, "Preferences file read error.");
                    return null;
                }
            }

            return null;
        }

        private string HexStringToAscii(string hexString)
        {
            // Integer division drops a trailing odd digit, so "414" yields one byte.
            byte[] bytes = new byte[hexString.Length / 2];

            for (int i = 0; i < bytes.Length; i += 1)
            {
                // Each pair of hex digits is parsed in base 16, so "41" becomes 65. The bytes are
                // then read as UTF-8.
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return Encoding.UTF8.GetString(bytes);
        }

        private string GetLocalizedShortcutsSetFilePath()
        {
            var localizationsDirectory = new DirectoryInfo(this.fileSystemManager.LocalizationDirectory);
            // Subfolders are tried in the order the file system returns them. The first one
            // holding a matching file wins, and null comes back if none does.
            return localizationsDirectory.GetDirectories()
                .Select(this.GetLanguageFile)
                .Where(f => f is not null)
                .Select(f => f.FullName)
                .FirstOrDefault();
        }

        private FileInfo GetLanguageFile(DirectoryInfo localizationDirectory)
        {
            return localizationDirectory.GetFiles().FirstOrDefault(this.IsLanguageFile);
        }

        private bool IsLanguageFile(FileInfo file)
        {
            // FileInfo.Extension includes the leading dot and is compared ordinally, so the
            // configured extension only matches if it has the dot and the same case.
            return file.Extension == this.fileSystemManager.ShortcutsSetFilenameExtension;
        }
    }
}
