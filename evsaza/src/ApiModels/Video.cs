/*
 * Represents one video item from the JSON feed: its title, date, host, grouped links, length as a
 * string, categories and two flags. Host, Links and each Category are deserialized into their own
 * model objects.
 */
using evsaza;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace evsaza.ApiModels
{
    public class Video
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("api_url")]
        public string ApiUrl { get; set; }

        [JsonProperty("host")]
        public Host Host { get; set; }

        [JsonProperty("links")]
        public Links Links { get; set; }

        [JsonProperty("length")]
        public string Length { get; set; }

        /// <summary>
        /// These are new Category objects built from the JSON, not the shared static ones, so match
        /// them by Id rather than by reference.
        /// </summary>
        [JsonProperty("categories")]
        public List<Category> Categories { get; set; }

        [JsonProperty("premium")]
        public bool Premium { get; set; }

        [JsonProperty("featured")]
        public bool Featured { get; set; }

        public override string ToString()
        {
            return string.Format("[Video: Id={0}, Title={1}, Date={2}, ApiUrl={3}, Host={4}, Links={5}, Length={6}, Categories={7}, Premium={8}, Featured={9}]", Id, Title, Date, ApiUrl, Host, Links, Length, Categories, Premium, Featured);
        }
    }
}
