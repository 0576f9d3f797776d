// Stand-in for Illustrator with its script panel: it listens where the plug-in posts its scripts, runs
// each one with Jint against a document read from a JSON file, prints a line for each effect and
// answers the script's result, or "ERROR" and the reason when the script throws.
namespace Illustrator
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using Jint;

    public sealed class ScriptPanel : IDisposable
    {
        /// <summary>
        /// Only the members of app (and the $ and File of a script-file run, which runs the file's
        /// statements here) that the plug-in's scripts use; the document is in doc.
        /// </summary>
        private const string Prelude = """
            function named(list, kind) {
              list.getByName = name => {
                const entry = list.find(e => e.name === name);
                if (!entry) throw new Error(`no ${kind} named ${name}`);
                return entry;
              };
              for (const entry of list) entry.applyTo = item => print(`${kind} ${entry.name} applied to ${item.name}`);
              return list;
            }
            function watch(target, key, describe) {
              let value = target[key];
              Object.defineProperty(target, key, { get: () => value, set: v => { value = v; print(describe(v)); } });
            }
            for (const view of doc.views) {
              watch(view, 'zoom', zoom => `view zoomed to ${zoom}`);
              watch(view, 'centerPoint', point => `view moved to ${point[0]}, ${point[1]}`);
            }
            for (const item of doc.selection) {
              watch(item, 'fillColor', c => `fill colour of ${item.name} changed to ${c.red}, ${c.green}, ${c.blue}`);
              watch(item, 'strokeColor', c => `stroke colour of ${item.name} changed to ${c.red}, ${c.green}, ${c.blue}`);
            }
            var app = {
              activeDocument: {
                brushes: named(doc.brushes, 'brush'),
                graphicStyles: named(doc.graphicStyles, 'graphic style'),
                activeView: doc.views[0],
                selection: doc.selection,
              },
              executeMenuCommand: name => print(`menu command executed: ${name}`),
            };
            var $ = {
              evalFile: file => {
                const statements = readFile(file.fsName);
                print(`script file run: ${file.fsName}`);
                return (0, eval)(statements);
              },
            };
            function File(path) { this.fsName = path; }
            """;

        private readonly HttpListener listener = new HttpListener();
        private readonly Engine engine = new Engine();

        public ScriptPanel(string address, string documentPath, TextWriter output)
        {
            this.engine.SetValue("print", new Action<string>(output.WriteLine));
            this.engine.SetValue("readFile", new Func<string, string>(File.ReadAllText));
            this.engine.Execute("var doc = " + File.ReadAllText(documentPath) + ";\n" + Prelude);
            this.listener.Prefixes.Add(address);
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => this.listener.Close();

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                try
                {
                    this.Answer(this.listener.GetContext());
                }
                catch (Exception)
                {
                    // Closed by Dispose, or the plug-in went away before the answer.
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string answer;
            try
            {
                answer = this.engine.Evaluate(new StreamReader(context.Request.InputStream).ReadToEnd()).ToString();
            }
            catch (Exception e)
            {
                answer = "ERROR " + e.Message;
            }

            context.Response.KeepAlive = false;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
            context.Response.Close();
        }
    }
}
