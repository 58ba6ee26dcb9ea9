/*
 * Groups a video's links into three lists, one per format.
 */
using evsaza;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace evsaza.ApiModels
{
    public class Links
    {
        [JsonProperty("hd")]
        public List<VideoLink> Hd { get; set; }

        [JsonProperty("sd")]
        public List<VideoLink> Sd { get; set; }

        [JsonProperty("hls")]
        public List<VideoLink> Hls { get; set; }

        /// <summary>
        /// The lists print as their type name rather than their entries, and a null list prints as
        /// empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Links: Hd={0}, Sd={1}, Hls={2}]", Hd, Sd, Hls);
        }
    }
}
