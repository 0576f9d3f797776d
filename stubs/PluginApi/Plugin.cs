// Stand-in for the device host's plug-in API: the plug-in base class, its actions and their parameters,
// and what the host does to load a plug-in and route the device's actions to it.
namespace Zalbevan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Zalbevan.Devices.Zalbevan2Devices;

    public class PluginActionParameter
    {
        public PluginActionParameter(string name, string displayName, string groupName)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.GroupName = groupName;
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string GroupName { get; set; }
    }

    /// <summary>
    /// An action the device can run: a command (a button) or an adjustment (a dial, a swipe).
    /// </summary>
    public abstract class PluginAction
    {
        protected PluginAction(string name) => this.Name = name;

        public string Name { get; }

        public Plugin Plugin { get; internal set; }

        public virtual PluginActionParameter[] GetParameters() => Array.Empty<PluginActionParameter>();

        protected internal abstract void Run(string actionParameter, int value);
    }

    public class PluginLocalization
    {
        public string GetString(string text) => text;
    }

    public abstract class Plugin
    {
        private readonly List<PluginAction> actions = new List<PluginAction>();

        public PluginLocalization Localization { get; } = new PluginLocalization();

        public IReadOnlyList<PluginAction> Actions => this.actions;

        public abstract void Load();

        public void RegisterAction(PluginAction action)
        {
            action.Plugin = this;
            this.actions.Add(action);
        }

        public void ExecuteAction(string actionName, string actionParameter, int value)
        {
            var action = this.actions.FirstOrDefault(a => a.Name == actionName);
            if (action is null)
            {
                Tracer.Warning($"No action named '{actionName}'");
                return;
            }

            action.Run(actionParameter, value);
        }

        public void SendKeyboardShortcut(KeyboardShortcut keyboardShortcut) =>
            Console.WriteLine("keyboard shortcut sent to the application: " + keyboardShortcut);
    }

    /// <summary>
    /// Loads a plug-in as the host does: finds the plug-in class and the wheel tools in its assembly,
    /// creates them and calls Load.
    /// </summary>
    public class PluginHost
    {
        public PluginHost(Assembly assembly)
        {
            var types = assembly.GetTypes().Where(t => !t.IsAbstract).ToList();
            this.Plugin = (Plugin)Activator.CreateInstance(types.Single(t => t.IsSubclassOf(typeof(Plugin))));
            this.WheelTools = types.Where(t => t.IsSubclassOf(typeof(WheelTool)))
                .Select(t => (WheelTool)Activator.CreateInstance(t))
                .ToList();
            foreach (var wheelTool in this.WheelTools)
            {
                wheelTool.Plugin = this.Plugin;
            }

            this.Plugin.Load();
        }

        public Plugin Plugin { get; }

        public IReadOnlyList<WheelTool> WheelTools { get; }
    }
}
