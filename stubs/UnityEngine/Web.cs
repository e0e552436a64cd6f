// Stand-in for the Unity engine (UnityEngine): WWW (a real HTTP POST), WWWForm and WaitForSeconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// POSTs the form (application/x-www-form-urlencoded) on a background task. Requests go out one after another in
    /// the order they were made, so the server sees the game's security keys in the order the game used them.
    /// </summary>
    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static Task last = Task.CompletedTask;
        internal readonly Task task;

        public WWW(string url, WWWForm form)
        {
            task = last = last.ContinueWith(_ => Send(url, form)).Unwrap();
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (var r = await http.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    text = await r.Content.ReadAsStringAsync();
                    error = r.IsSuccessStatusCode ? "" : (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }

        public bool isDone => task.IsCompleted;
        public string error { get; private set; }
        public string text { get; private set; }
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
