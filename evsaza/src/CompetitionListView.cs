/*
 * Shows a vertical list of competition cards inside a scroll view, one grid row per VideoData.
 * AddCompetition and Clear change only the stored data; nothing appears until UpdateView rebuilds
 * the grid. The constructor creates the grid and Initialize places it in the scroll view, so
 * Initialize must run before Content or SetScroll is used. Card clicks are passed on through
 * OnCompetitionClicked.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace evsaza
{
    public class CompetitionListView
    {
        private readonly List<VideoData> _data;
        private readonly Grid _grid;
        private Label pageStatus;

        public event Action<CompetitionView> OnCompetitionClicked;

        public CustomScrollView Content { get; private set; }

        public void Initialize()
        {
            Content = new CustomScrollView()
            {
                Bounces = false
            };

            this.Content.Content = this._grid;
        }

        public void AddCompetition(VideoData videoData)
        {
            this._data.Add(videoData);
        }

        public void Clear()
        {
            this._data.Clear();
        }

        /// <summary>
        /// Rebuilds from scratch on every call, creating new CompetitionView objects and
        /// subscriptions; with no data it leaves the "No videos to display" status label in place
        /// of cards.
        /// </summary>
        public void UpdateView()
        {
            this._grid.Children.Clear();

            pageStatus = new Label()
            {
                FontFamily = OBLELINFonts.GetFont(FontName.TekoRegular),
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            pageStatus.Text = "Loading...";
            this._grid.Children.Add(pageStatus);

            if (this._data.Count == 0)
            {
                pageStatus.Text = "No videos to display";
                this._grid.Children.Add(pageStatus);
                return;
            }

            this._grid.Children.Clear();

            for (int i = 0; i < this._data.Count; i++)
            {
                var competitionView = new CompetitionView();
                competitionView.OnClicked += this.HandleCompetitionClicked;
                competitionView.Initialize(this._data[i]);
                if (pageStatus != null)
                {
                    this._grid.Children.Remove(pageStatus);
                }

                // Row i matches data index i, so cards appear in the order they were added.
                _grid.Children.Add(competitionView.Content, 0, i);
            }
        }

        private void HandleCompetitionClicked(CompetitionView competitionView)
        {
            this.OnCompetitionClicked?.Invoke(competitionView);
        }

        public void SetScroll(double scrollAmount)
        {
            // The scroll is started but not awaited, and it runs without animation.
            Content.ScrollToAsync(0, scrollAmount, false);
        }

        public CompetitionListView()
        {
            this._data = new List<VideoData>();

            _grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 10,
                Padding = new Thickness(10),
                BackgroundColor = Color.White,
            };

            pageStatus = new Label();
        }
    }
}
