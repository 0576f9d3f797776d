/*
 * Maps a ShortcutInfo to a PluginActionParameter. Menu shortcuts take their display name and group
 * from the command table read at construction. When the table has no entry, they get a title-cased
 * derived name in group "Action". Other shortcuts keep their own group and use the derived name.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System.Collections.Generic;
    using System.Globalization;

    public class ShortcutActionParameterBuilder : IShortcutActionParameterBuilder
    {
        private const string MenusGroup = "Menus";
        private readonly Dictionary<string, CommandInfo> commandInfos;

        public ShortcutActionParameterBuilder(IShortcutNamesReader shortcutNamesReader)
        {
            // The table is read once per builder, so later changes to the names file are not seen.
            this.commandInfos = shortcutNamesReader.ReadShortcutNames();
        }

        public PluginActionParameter GetActionParameter(ShortcutInfo shortcutInfo)
        {
            if (shortcutInfo.Group == MenusGroup)
            {
                var commandInfo = this.GetCommand(shortcutInfo.Name);
                return new PluginActionParameter(shortcutInfo.Name, commandInfo.DisplayName, commandInfo.GroupName);
            }

            var action = GetActionName(shortcutInfo.Name);
            return new PluginActionParameter(shortcutInfo.Name, action, shortcutInfo.Group);
        }

        private CommandInfo GetCommand(string key)
        {
            // On a miss TryGetValue leaves result null, which triggers the fallback below. A null
            // key would throw.
            this.commandInfos.TryGetValue(key, out var result);
            if (result == null)
            {
                result = new CommandInfo();
                result.DisplayName = GetActionName(key);
                result.GroupName = "Action";
            }

            return result;
        }

        private static string GetActionName(string name)
        {
            // "shortcut" and "tool" are removed case-sensitively after word splitting, and
            // leftover spaces are not trimmed. ToTitleCase then raises the first letter of each
            // word.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(
                name
                    .SplitWords()
                    .Replace("shortcut", string.Empty)
                    .Replace("tool", string.Empty));
        }
    }
}
