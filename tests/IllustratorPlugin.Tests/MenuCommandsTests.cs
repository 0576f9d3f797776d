/*
 * Runs the real menu-command reader and manager over the bundled command list. It checks that
 * excluded entries are absent, that names map to a group and a display name (some with a leading
 * symbol), and that the whole list is ordered by group and then by display name.
 */
namespace Zalbevan.IllustratorPlugin.Tests
{
    using System.Linq;
    using Xunit;

    public class MenuCommandsTests
    {
        [Fact]
        public void ListsTheBundledCommandsFilteredTranslatedAndSortedByGroupThenName()
        {
            var parameters = new MenuCommandsManager(new MenuCommandsReader()).GetPluginActionParameters();

            // Neither of these bundled entries may appear in the list at all.
            Assert.DoesNotContain(parameters, p => p.Name == "PPColor" || p.Name == "Sign In to CC...");
            var undo = Assert.Single(parameters, p => p.Name == "editMenu.Undo");
            Assert.Equal(("Edit", "↩ Undo"), (undo.GroupName, undo.DisplayName));
            var essentials = Assert.Single(parameters, p => p.Name == "window.workspaces.essentials");
            Assert.Equal(("Workspace", "↔ Essentials"), (essentials.GroupName, essentials.DisplayName));
            var group = Assert.Single(parameters, p => p.Name == "group");
            Assert.Equal(("Object", "Group"), (group.GroupName, group.DisplayName));
            // The order sorts by group first ("Edit" before "Object" before "Select"), then by
            // display name within a group ("Group" before "Ungroup").
            Assert.Equal(
                new[] { "Edit/↩ Undo", "Object/Group", "Object/Ungroup", "Select/All", "Select/Deselect", "View/Zoom In", "View/Zoom Out", "Workspace/↔ Essentials" },
                parameters.Select(p => $"{p.GroupName}/{p.DisplayName}"));
        }
    }
}
