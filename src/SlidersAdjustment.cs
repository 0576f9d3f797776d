namespace Zalbevan.IllustratorPlugin
{
    /// <summary>
    /// The adjustment the wheel tools address: it sends the embedded script named as the parameter,
    /// with a swipe's x and y, or the dial's clicks, as the script's Parameter.
    /// </summary>
    public class SlidersAdjustment : PluginAction
    {
        private readonly IScriptsManager scriptsManager;
        private readonly IScriptsSender scriptsSender;

        public SlidersAdjustment(IScriptsManager scriptsManager, IScriptsSender scriptsSender)
            : base("Sliders")
        {
            this.scriptsManager = scriptsManager;
            this.scriptsSender = scriptsSender;
        }

        protected override void Run(string actionParameter, int value)
        {
            var script = this.scriptsManager.GetScript(actionParameter);

            // A swipe's parameter is the tool's own (PanZoomParameter); the dial's ends in Z or ZEditMode.
            if (actionParameter.EndsWith("Parameter"))
            {
                WheelToolBase.DecodeDiff(value, out var x, out var y);
                script.Parameter = $"{x}, {y}";
            }
            else
            {
                script.Parameter = value.ToString();
            }

            this.scriptsSender.SendCepActionScriptAsync(script);
        }
    }
}
