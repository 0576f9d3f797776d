/*
 * Parses "group=name,caption" lines into a table keyed by name, ignoring case. The group is
 * word-split and the caption is stripped of fullwidth circumflex marks.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public class ShortcutNamesParser : IShortcutNamesParser
    {
        /// <summary>
        /// With Multiline, each matching line needs at least one character before '='. Because '.'
        /// also matches '\r', CRLF text keeps '\r' at the end of the caption.
        /// </summary>
        private static readonly Regex LinePattern = new Regex(@"^.+=.*$", RegexOptions.Multiline);

        public Dictionary<string, CommandInfo> ParseShortcutNames(string namesFile)
        {
            var shortcutNames = new Dictionary<string, CommandInfo>(StringComparer.OrdinalIgnoreCase);

            var lines = LinePattern.Matches(namesFile);

            foreach (var line in lines)
            {
                // Text after a second '=' is dropped, and a line with no comma throws at parts[1].
                var parts = line.ToString().Split('=');

                var group = parts[0];

                parts = parts[1].Split(',');

                var name = parts[0];
                // For a repeated name, the later line replaces the earlier one.
                if (shortcutNames.ContainsKey(name))
                {
                    shortcutNames.Remove(name);
                }

                var caption = parts[1].Replace("＾", string.Empty);

                shortcutNames.Add(name, new CommandInfo { GroupName = group.SplitWords(), DisplayName = caption });
            }

            return shortcutNames;
        }
    }
}
