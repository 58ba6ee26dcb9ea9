using System;

namespace evsaza
{
    /// <summary>
    /// One video as the views show it, filled from an ApiModels.Video.
    /// </summary>
    public class VideoData
    {
        public string ImageUrl { get; set; }
        public int VideoId { get; set; }
        public string Title { get; set; }
        public string Date { get; set; }
        public TimeSpan Length { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
        public EVideoCategory Categories { get; set; }
        public bool IsFeatured { get; set; }
    }
}
