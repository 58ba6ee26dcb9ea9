/*
 * Holds the data for one home-screen match feature: team names, scores, venue, attendance,
 * broadcast flag, image and attached video. Every property has a default that describes one
 * complete match, so the parameterless constructor yields a filled instance. The full constructor
 * overwrites each value.
 */
namespace evsaza
{
    public class HomeScreenFeature
    {
        //HomeTeamName, OpposingTeamName, HomeScore, OpposingTeamScore, Venue, Attendance, BroadcastingStatus, ImageUrl
        public string HomeTeamName { get; set; } = "Riverside RL";
        public string OpposingTeamName { get; set; } = "Catalan Dragons";
        public int HullScore { get; set; } = 19;
        public int OpposingTeamScore { get; set; } = 20;
        public string MatchVenue { get; set; } = "Riverside Stadium";
        /// <summary>
        /// Attendance is kept as text, not as a number.
        /// </summary>
        public string MatchAttendance { get; set; } = "7405";
        public bool IsBroadcasting { get; set; } = true;
        public string ImageUrl { get; set; } = "https://i.vimeocdn.com/video/680122799_640.jpg";
        /// <summary>
        /// Each instance gets its own VideoData object from this initializer, and the full
        /// constructor keeps it when passed null.
        /// </summary>
        public VideoData VideoData { get; set; } = new VideoData()
        {
            Categories = EVideoCategory.Live,
            Description = "Something about Rugby. Oh wow look a ball thing wow such camaraderie.",
            Date = "15/01/2018",
            ImageUrl = "https://i.vimeocdn.com/video/680122799_640.jpg",
            IsFeatured = true,
            Title = "Riverside RL Vs. Catalan Dragons at Riverside Stadium!"
        };

        public bool IsHome { get; set; } = true;

        public HomeScreenFeature()
        {

        }

        public HomeScreenFeature(string homeTeamName, string opposingTeamName, int hullScore, int opposingTeamScore, string matchVenue, string matchAttendance, bool isBroadcasting, string imageUrl, VideoData videoData, bool isHome)
        {
            HomeTeamName = homeTeamName;
            OpposingTeamName = opposingTeamName;
            HullScore = hullScore;
            OpposingTeamScore = opposingTeamScore;
            MatchVenue = matchVenue;
            MatchAttendance = matchAttendance;
            IsBroadcasting = isBroadcasting;
            ImageUrl = imageUrl;
            // Only VideoData is guarded: a null argument keeps the default, while null strings
            // passed for other fields are stored as given.
            if (videoData != null) { VideoData = videoData; }
            IsHome = isHome;

        }

    }
}
