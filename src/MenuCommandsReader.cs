/*
 * Loads the embedded Commands.txt resource into a dictionary keyed by command name. Each
 * '|'-separated line gives the name in field 0, the display name in field 1 and the group in field
 * 4.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public class MenuCommandsReader : IMenuCommandsReader
    {
        private const string MenuCommandsResources = "Zalbevan.IllustratorPlugin.Resources.Commands.txt";
        private const string MissingCommandsResources = "Missing commands resources file";
        private const char StringSplitSeparator = '|';

        public Dictionary<string, CommandInfo> ReadMenuCommandsFromResources()
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(MenuCommandsResources);
            // A missing resource is logged and then thrown, so callers never receive an empty or
            // partial table.
            if (stream == null)
            {
                Tracer.Error(MissingCommandsResources);
                throw new Exception(MissingCommandsResources);
            }

            var result = new Dictionary<string, CommandInfo>();
            using (var sr = new StreamReader(stream))
            {
                while (sr.ReadLine() is var line && line != null)
                {
                    // Each line needs at least five fields, or the index on field 4 throws; fields
                    // 2 and 3 are ignored. For example, "a|Open|x|y|File" maps "a" to Open in
                    // group File.
                    var lineValues = line.Split(StringSplitSeparator);
                    var name = lineValues[0];
                    var displayName = lineValues[1];
                    var commandGroup = lineValues[4];
                    var commandDictionaryValue = new CommandInfo { DisplayName = displayName, GroupName = commandGroup };
                    // Add throws on a repeated name instead of overwriting it.
                    result.Add(name, commandDictionaryValue);
                }
            }

            return result;
        }
    }
}
