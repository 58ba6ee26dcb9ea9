/*
 * Holds one match fixture read from JSON: the two teams, their scores, the date, the venue and the
 * attendance.
 */
using evsaza;
using Newtonsoft.Json;
using System;

namespace evsaza.ApiModels
{
    public class Fixture
    {
        [JsonProperty("home_team")]
        public string HomeTeam { get; set; }

        [JsonProperty("away_team")]
        public string AwayTeam { get; set; }

        /// <summary>
        /// Scores and attendance are kept as strings, so they must be parsed before any arithmetic
        /// or comparison.
        /// </summary>
        [JsonProperty("home_score")]
        public string HomeScore { get; set; }

        [JsonProperty("away_score")]
        public string AwayScore { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("venue")]
        public string Venue { get; set; }

        [JsonProperty("attendance")]
        public string Attendance { get; set; }

        /// <summary>
        /// Date is formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Fixture: HomeTeam={0}, AwayTeam={1}, HomeScore={2}, AwayScore={3}, Date={4}, Venue={5}, Attendance={6}]", HomeTeam, AwayTeam, HomeScore, AwayScore, Date, Venue, Attendance);
        }
    }
}
