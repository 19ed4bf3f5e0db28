// Stand-in for the Unity engine (not Unity): a real HTTP GET (HttpClient, honours http_proxy); yielded in a coroutine until done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;

        public string error { get; private set; }
        public string text { get; private set; } = "";
        internal bool isDone { get { return done; } }

        public WWW(string url) { Task.Run(() => Get(url)); }

        async Task Get(string url)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(url))
                {
                    text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }
    }
}
