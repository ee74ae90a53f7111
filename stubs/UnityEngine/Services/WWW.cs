// Stand-in for the Unity engine API: WWW and WWWForm. Plain .NET code, not Unity: the request really goes out over
// HTTP (System.Net.Http) on a background task; a coroutine that yields the WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWWForm {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    public class WWW : CustomYieldInstruction, IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        volatile bool done;
        byte[] body = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        // A coroutine waiting on the request checks once a frame; as a frame of Unity's lasts real time, the check
        // gives the request up to one frame's time (this engine steps frames faster than real time).
        public override bool keepWaiting { get { if (!done) task.Wait(TimeSpan.FromSeconds(Engine.FrameDeltaTime)); return !done; } }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form) {
            this.url = url;
            task = Task.Run(async () => {
                try {
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(Absolute(url))
                        : await client.PostAsync(Absolute(url), form.Content());
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                } catch (Exception e) {
                    error = e.Message;
                } finally {
                    done = true;
                }
            });
        }

        // Unity accepts a url without a scheme and takes it as http.
        static string Absolute(string url) { return url.Contains("://") ? url : "http://" + url; }

        public void Dispose() { }
    }
}
