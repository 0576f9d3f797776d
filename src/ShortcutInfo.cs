/*
 * Names a command and its group; as dictionary keys, instances compare by reference.
 */
namespace Zalbevan.IllustratorPlugin
{
    public class ShortcutInfo
    {
        public string Name { get; set; }

        public string Group { get; set; }
    }

}
