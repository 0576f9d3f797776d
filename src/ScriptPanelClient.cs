namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.IO;
    using System.Net.Http;

    /// <summary>
    /// The link to Illustrator: its script panel runs the script posted to it and answers the result
    /// as text.
    /// </summary>
    public static class ScriptPanelClient
    {
        public const string Address = "http://127.0.0.1:47311/";

        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Answers "ERROR" and the reason when Illustrator can't be reached.
        /// </summary>
        public static string SendScript(string script)
        {
            try
            {
                using var response = Client.Send(new HttpRequestMessage(HttpMethod.Post, Address) { Content = new StringContent(script) });
                using var reader = new StreamReader(response.Content.ReadAsStream());
                return reader.ReadToEnd();
            }
            catch (HttpRequestException e)
            {
                return "ERROR " + e.Message;
            }
        }
    }
}
