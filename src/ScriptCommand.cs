/*
 * Offers a list of parameters and, when one is run, sends a named script with that parameter to
 * Illustrator. The list comes from a delegate called on every GetParameters, so nothing is cached
 * here. Run asks the scripts manager for the script, sets its Parameter through an optional
 * mapping, and sends it without waiting for an answer.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;

    /// <summary>
    /// Offers a list of parameters; running one sends an embedded script to Illustrator with the
    /// parameter as the script's Parameter.
    /// </summary>
    public class ScriptCommand : PluginAction
    {
        private readonly string scriptName;
        private readonly Func<PluginActionParameter[]> getParameters;
        private readonly IScriptsManager scriptsManager;
        private readonly IScriptsSender scriptsSender;
        private readonly Func<string, string> toScriptParameter;

        public ScriptCommand(string name, string scriptName, Func<PluginActionParameter[]> getParameters, IScriptsManager scriptsManager, IScriptsSender scriptsSender, Func<string, string> toScriptParameter = null)
            : base(name)
        {
            this.scriptName = scriptName;
            this.getParameters = getParameters;
            this.scriptsManager = scriptsManager;
            this.scriptsSender = scriptsSender;
            // With no mapping given, the action parameter becomes the script's Parameter
            // unchanged, for example "Apply Brush Charcoal".
            this.toScriptParameter = toScriptParameter ?? (parameter => parameter);
        }

        public override PluginActionParameter[] GetParameters() => this.getParameters();

        protected override void Run(string actionParameter, int value)
        {
            var script = this.scriptsManager.GetScript(this.scriptName);
            // The Parameter must be set before sending, because the script is sent as it stands at
            // that moment.
            script.Parameter = this.toScriptParameter(actionParameter);
            this.scriptsSender.SendCepActionScriptAsync(script);
        }
    }
}
