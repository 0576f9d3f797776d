/*
 * Holds a command's group name and display name as settable text.
 */
namespace Zalbevan.IllustratorPlugin
{
    public class CommandInfo
    {
        public string GroupName { get; set; }

        public string DisplayName { get; set; }
    }
}
