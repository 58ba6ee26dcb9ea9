/*
 * Keeps an ordered list of VideoData and builds a two-column grid inside a scroll view from it.
 * AddVideo and ClearVideos change only the list, and the screen shows those changes only after
 * UpdateView. UpdateView clears the grid, puts a FeatureView for the first video across both
 * columns and adds a VideoThumbnail for each later video. Taps on these child views are passed on
 * through this object's two events, so subscribers stay attached when the grid is rebuilt.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace evsaza
{
    /// <summary>
    /// A page of videos: the first in a feature card, the rest as thumbnails two a row.
    /// </summary>
    public class VideoList
    {
        private readonly List<VideoData> _data;
        private readonly Grid _grid;

        public event Action<VideoData> OnFeatureVideoPlayIntent;
        public event Action<VideoThumbnail> OnThumbnailClicked;

        public CustomScrollView Content { get; private set; }

        /// <summary>
        /// Changes only the list, and the grid shows it after the next UpdateView.
        /// </summary>
        public void AddVideo(VideoData videoData)
        {
            this._data.Add(videoData);
        }

        public void ClearVideos()
        {
            this._data.Clear();
        }

        public void UpdateView()
        {
            // Each call starts from an empty grid, so the views and handlers from the previous
            // call are dropped.
            this._grid.Children.Clear();

            if (this._data.Count == 0)
            {
                // The arguments 0, 2, 0, 1 make the message span both columns of row 0, the cell
                // the feature card uses otherwise.
                this._grid.Children.Add(new Label()
                {
                    FontFamily = OBLELINFonts.GetFont(FontName.TekoRegular),
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = "No videos to display"
                }, 0, 2, 0, 1);
                return;
            }

            var featureView = new FeatureView();
            featureView.Initialize();
            featureView.Populate(this._data[0]);
            featureView.OnVideoPlayIntent += (videoData) => this.OnFeatureVideoPlayIntent?.Invoke(videoData);
            this._grid.Children.Add(featureView.Content, 0, 2, 0, 1);

            for (int i = 1; i < this._data.Count; i++)
            {
                var thumbnail = new VideoThumbnail();
                thumbnail.OnClicked += (videoThumbnail) => this.OnThumbnailClicked?.Invoke(videoThumbnail);
                thumbnail.Initialize(this._data[i]);

                // Row 0 holds the feature card, so thumbnail i goes to column (i - 1) % 2 and row
                // (i + 1) / 2. For example, i = 1 gives column 0, row 1; i = 2 gives column 1, row
                // 1; i = 3 gives column 0, row 2.
                this._grid.Children.Add(thumbnail.Content, (i - 1) % 2, (i + 1) / 2);
            }
        }

        public VideoList()
        {
            this._data = new List<VideoData>();

            _grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 10,
                ColumnSpacing = 10,
                Padding = new Thickness(10),
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            Content = new CustomScrollView()
            {
                Bounces = false,
                Content = _grid
            };
        }
    }
}
