/*
 * Turns shortcut preset text into a map from command name and group to a keyboard shortcut.
 * ParseShortcuts strips comments, splits the text into class blocks and skips the Tools class. It
 * then finds the command entries in each block and hands each entry's text to TryToAdd. TryToAdd
 * reads the alt, command and keyCode numbers and builds the shortcut through
 * CreateKeyboardShortcut and GetModifier. Both dictionaries are fields shared by these methods.
 * Each entry goes either straight into the result or into a conflict list, and the conflicts are
 * merged in afterwards only where no equal shortcut is already present.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class ShortcutsParser : IShortcutsParser
    {
        private const string NameKey = "type";
        private const string KeyKey = "Key";
        private const string ModifiersKey = "Modifiers";
        private const string RepresentKey = "Represent";

        static readonly private Dictionary<int, VirtualKeyCode> SpecialVirtualKeyCodes = new()
        {
            { 2, VirtualKeyCode.Escape },
            { 3, VirtualKeyCode.Return },
            { 66, VirtualKeyCode.PageDown },
            { 9, VirtualKeyCode.Return },
            { 68, VirtualKeyCode.PageUp },
            { 36, VirtualKeyCode.Home },
            { 71, VirtualKeyCode.End },
            { 73, VirtualKeyCode.Left },
            { 75, VirtualKeyCode.Up },
            { 49, VirtualKeyCode.Right },
            { 78, VirtualKeyCode.Down },
            { 54, VirtualKeyCode.Delete }
        };

        static readonly private Dictionary<int, char> CodeToCharMap = new()
        {
            { 1, '0' },
            { 63, '?' },
            { 41, ')' },
            { 42, '*' },
            { 10, '\n' },
            { 64, '@' },
            { 65, 'A' },
            { 54, '\x007f' },
            { 50, ' ' },
        };

        /// <summary>
        /// Matches a class block: name, menu text, two CommandKeys lines and the commands up to the
        /// next class; the class's name is taken as the group name.
        /// </summary>
        static private readonly Regex pluginCommandsRegex = new(@"Class {\s+name: ([A-Za-z0-9]+)\s+MenuText: ([A-Za-z0-9- ]+)\s+CommandKeys: [A-Za-z0-9-]*\s+CommandKeys: [A-Za-z0-9-]*\s+[\s\S]*?(?=Class {|$)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Holds entries whose keyCode differs from their command value until the merge at the end
        /// of ParseShortcuts.
        /// </summary>
        private Dictionary<ShortcutInfo, KeyboardShortcut> shortcutsWithConflictsDict;

        /// <summary>
        /// The result being built. It is returned as is, so a later call replaces this field but
        /// not a dictionary already handed out.
        /// </summary>
        private Dictionary<ShortcutInfo, KeyboardShortcut> shortcutsDict;

        public Dictionary<ShortcutInfo, KeyboardShortcut> ParseShortcuts(string preset)
        {
            preset = RemoveComments(preset);
            string groupName = "";

            // Both dictionaries are recreated here, so nothing from an earlier call carries over.
            shortcutsDict = new();
            shortcutsWithConflictsDict = new();

            foreach (Match match in pluginCommandsRegex.Matches(preset))
            {
                var matchValue = match.Value;

                groupName = match.Groups[1].Value;

                // The comparison is case-sensitive, even though the block pattern ignores case.
                if (groupName == "Tools")
                {
                    continue;
                }

                // Command entries may be words that start with "command", quoted command
                // assignments, or { name: ... defaultKeys: ... } blocks.
                foreach (Match commandMatch in Regex.Matches(RemoveString(matchValue, groupName), @"command[A-Za-z0-9-]+| command = '[\w 0-9]+'|{\s+name[ ]*: (?<name>[\w 0-9-]+)\s+[MenuText]*:*[ ]*[MenuText]*:*[ ]*[\w 0-9-]*\s+defaultKeys: [\w ,=0-9]+"))
                {
                    var commandRaw = commandMatch.Value;

                    // A { name: ... } entry is named by its name value; otherwise the first word of
                    // the match, with trailing dashes and the text "commandKeys" removed, is the name.
                    var commandName = commandMatch.Groups["name"].Success
                        ? commandMatch.Groups["name"].Value
                        : Regex.Match(commandRaw, @"[A-Za-z0-9]+").Value.TrimEnd('-').Replace("commandKeys", "");
                    // The name is cut once from the match, and the rest is what TryToAdd scans for
                    // key values.
                    var commandDataRaw = RemoveString(commandRaw, commandName);

                    this.TryToAdd(new ShortcutInfo { Name = commandName, Group = groupName }, commandDataRaw);
                }
            }

            // shortcutsDict grows inside this loop. When two conflicting entries share a shortcut,
            // the first is added and the second is skipped.
            foreach (var conflictingCommand in shortcutsWithConflictsDict)
            {
                if (shortcutsDict.Any(a => ShortcutsAreEqual(a.Value, conflictingCommand.Value)))
                {
                    continue;
                }

                shortcutsDict.Add(conflictingCommand.Key, conflictingCommand.Value);
            }

            return shortcutsDict;
        }

        /// <summary>
        /// Each value is parsed with int.Parse after splitting at '=', so the leading space is
        /// accepted. A value such as "-" or "1-2" throws FormatException. A later match of the same
        /// key overwrites an earlier one.
        /// </summary>
        private void TryToAdd(ShortcutInfo shortcutInfo, string commandData)
        {
            int alt = 0, ctrl = 0;

            var keyCode = 0;

            KeyboardShortcut keyboardShortcut;

            foreach (Match match in Regex.Matches(commandData, @"((alt = [0-9]+)|(command = [1]+)|(shift = [1]+)|(keyCode = [-0-9]+))"))
            {
                var keyAndValue = match.Value.Split('=', StringSplitOptions.None);
                var matchKey = keyAndValue[0].Trim();
                var matchValue = keyAndValue[1];

                switch (matchKey)
                {
                    case "keyCode":
                        keyCode = int.Parse(matchValue);
                        break;
                    case "alt":
                        alt = int.Parse(matchValue);
                        break;
                    case "command":
                        ctrl = int.Parse(matchValue);
                        break;
                }
            }

            // A missing or zero keyCode adds nothing.
            if (keyCode == default)
            {
                return;
            }

            keyboardShortcut = CreateKeyboardShortcut(keyCode, alt);

            // For example, keyCode = 65 with command = 1 gives 65 != 1, so the entry waits in the
            // conflict list. Only an entry whose keyCode equals its command value is added
            // directly.
            if (keyCode != ctrl)
            {
                this.shortcutsWithConflictsDict.Add(shortcutInfo, keyboardShortcut);
                return;
            }

            shortcutsDict.Add(shortcutInfo, keyboardShortcut);
        }

        private static KeyboardShortcut CreateKeyboardShortcut(int keyCode, int modifierKeyCode)
        {
            // Codes 51 and 52 become 89 and 90 before the lookup.
            if (keyCode is >= 51 and <= 52)
            {
                keyCode += 38;
            }

            var modifierKey = GetModifier(modifierKeyCode);

            // The virtual-key table is tried before the char map. Characters from the map are used
            // as stored, so 65 gives 'A'. Any other code is cast to char and lowercased.
            if (SpecialVirtualKeyCodes.ContainsKey(keyCode))
            {
                return new KeyboardShortcut(SpecialVirtualKeyCodes[keyCode], modifierKey);
            }
            else if (CodeToCharMap.ContainsKey(keyCode))
            {
                return new KeyboardShortcut(CodeToCharMap[keyCode], modifierKey);
            }
            return new KeyboardShortcut(char.ToLower((char)keyCode), modifierKey);
        }

        private static string RemoveComments(string preset)
        {
            // Removes a # together with the whitespace before it and the run after it of letters,
            // digits, spaces and the characters , . + ; = { } ' -. The run ends at a line break or
            // at any other character.
            return Regex.Replace(preset, @"[\s]*#[a-z-A-Z-0-9,.+;={}' ]*", string.Empty);
        }

        private static string RemoveString(string stringToClean, string stringToRemove)
        {
            var index = stringToClean.IndexOf(stringToRemove, StringComparison.Ordinal);
            // Only the first ordinal occurrence is removed; when there is none, the text comes
            // back unchanged.
            return index < 0 ? stringToClean : stringToClean.Remove(index, stringToRemove.Length);
        }

        private static bool ConflictKeysAreEqual(KeyboardKey keyboardKey1, KeyboardKey keyboardKey2)
        {
            // Two null keys compare as equal.
            return (keyboardKey1?.VirtualKeyCode == keyboardKey2?.VirtualKeyCode)
                   && (keyboardKey1?.ModifierKey == keyboardKey2?.ModifierKey);
        }

        static private bool ShortcutsAreEqual(KeyboardShortcut keyboardShortcut1, KeyboardShortcut keyboardShortcut2)
        {
            // Every field must match, including both conflict keys.
            return (keyboardShortcut1.VirtualKeyCode == keyboardShortcut2.VirtualKeyCode)
                   && (keyboardShortcut1.Character == keyboardShortcut2.Character)
                   && (keyboardShortcut1.ModifierKey == keyboardShortcut2.ModifierKey)
                   && ConflictKeysAreEqual(keyboardShortcut1.KeyboardKey1, keyboardShortcut2.KeyboardKey1)
                   && ConflictKeysAreEqual(keyboardShortcut1.KeyboardKey2, keyboardShortcut2.KeyboardKey2);
        }

        /// <summary>
        /// An alt flag of 1 gives Alt; both 55 and 57 give Win; any value not listed throws.
        /// </summary>
        static ModifierKey GetModifier(int modifierKeyCode)
        {
            return modifierKeyCode switch
            {
                0 => ModifierKey.None,
                1 => ModifierKey.Alt,
                8 => ModifierKey.Menu,
                55 => ModifierKey.Win,
                54 => ModifierKey.Control,
                56 => ModifierKey.Alt,
                57 => ModifierKey.Win,
                58 => ModifierKey.LeftWin,
                59 => ModifierKey.RightWin,
                _ => throw new Exception("Modifier not found!"),
            };
        }
    }
}
