/*
 * Describes a single rendition of a video: its quality, type, pixel size, frame rate, creation
 * time, checksum and two link strings.
 */
using evsaza;
using Newtonsoft.Json;
using System;

namespace evsaza.ApiModels
{
    public class VideoLink
    {
        [JsonProperty("quality")]
        public string Quality { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Width, Height and Fps are ints, so a missing value deserializes as 0 and cannot be told
        /// apart from a real 0.
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        /// <summary>
        /// CreatedTime stays a string, unlike Video.Date, so it is never parsed as a date.
        /// </summary>
        [JsonProperty("created_time")]
        public string CreatedTime { get; set; }

        [JsonProperty("fps")]
        public int Fps { get; set; }

        [JsonProperty("md5")]
        public string Md5 { get; set; }

        [JsonProperty("link_secure")]
        public string LinkSecure { get; set; }

        public override string ToString()
        {
            return string.Format("[VideoLink: Quality={0}, Type={1}, Width={2}, Height={3}, Link={4}, CreatedTime={5}, Fps={6}, Md5={7}, LinkSecure={8}]", Quality, Type, Width, Height, Link, CreatedTime, Fps, Md5, LinkSecure);
        }
    }
}
