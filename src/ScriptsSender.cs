/*
 * Sends script text to the host through a delegate kept in a static field. The last constructed
 * instance's delegate is therefore used by all instances. Every script is prefixed with
 * "app.isScript=true;".
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Threading.Tasks;

    public class ScriptsSender : IScriptsSender
    {
        private static Func<string, string> sendCepScriptFunc;

        public ScriptsSender(Func<string, string> sendCepScriptFunc)
        {
            ScriptsSender.sendCepScriptFunc = sendCepScriptFunc;
        }

        public string SendCepRequestScript(string script)
        {
            return sendCepScriptFunc.Invoke("app.isScript=true;" + script);
        }

        public void SendCepActionScriptAsync(string script)
        {
            // The task is not awaited, so its result and any exception go unseen by the caller.
            Task.Run(() => this.SendCepRequestScript(script));
        }
    }
}
