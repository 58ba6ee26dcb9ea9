/*
 * Describes where a video is hosted, with an id, a provider, a URL and a thumbnail, all kept as
 * strings as the JSON gives them, and is nested inside Video.
 */
using evsaza;
using Newtonsoft.Json;

namespace evsaza.ApiModels
{
    public class Host
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("provider")]
        public string Provider { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        public override string ToString()
        {
            return string.Format("[Host: Id={0}, Provider={1}, Url={2}, Thumbnail={3}]", Id, Provider, Url, Thumbnail);
        }
    }
}
