/*
 * Builds the home screen as a two-row grid: a feature card fills the top and a fixed-height menu
 * of five buttons sits below it. InitializeAsync first shows the card with a placeholder model,
 * then awaits PopulateFromApi, which fetches the featured video, the latest fixture and the
 * fixture image and refills the same card. Taps on menu buttons and on the card's own buttons are
 * forwarded through this class's OnMenuItemClicked and OnWatchNowClicked events, so a host needs
 * to subscribe only here. A thrown featured-video fetch or a missing fixture image sets
 * App.isConnected to false and leaves the placeholder showing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evsaza
{
	public class HomeScreenView
    {
        /// <summary>
        /// Kept as a field because PopulateFromApi refills this same card after the placeholder has
        /// been shown.
        /// </summary>
        private HomeScreenFeatureView _homeScreenFeature;
        public Grid Content
        {
            get;
            private set;
        }

        public event Action<MenuItem> OnMenuItemClicked;
        public event Action<VideoData> OnWatchNowClicked;

        /// <summary>
        /// Content is assigned before the first await, so a caller that reads it right after this
        /// call gets the grid, but its children and the event forwarding are added only after
        /// PopulateFromApi completes. As an async void method, the caller can neither wait for that
        /// nor observe its exceptions.
        /// </summary>
        public async void InitializeAsync()
        {
            Content = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        // Row 0 takes whatever height is left over, and row 1 sizes itself to the
                        // menu, which asks for a height of 200.
                        Height = new GridLength(1, GridUnitType.Star)
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    },
                },
                RowSpacing = 0,
                BackgroundColor = Color.White
            };

            var menu = InitializeMenu(200);

            _homeScreenFeature = new HomeScreenFeatureView();
            _homeScreenFeature.Init();
            // The placeholder has empty teams and zero scores, so the card has an image to show
            // before the network calls return.
            var homeScreenFeatureModel = new HomeScreenFeature("", "", 0, 0, "", "0", false, "https://i.vimeocdn.com/video/680122799_640.jpg", null, true);
            _homeScreenFeature.Populate(homeScreenFeatureModel, false);
            await PopulateFromApi(8540);
            // These handlers are attached only after the await, so card button taps made before
            // PopulateFromApi returns are not forwarded.
            _homeScreenFeature.OnViewAllMatchesClicked += () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.Matches);
            };
            _homeScreenFeature.OnWatchNowClicked += (videoData) =>
            {
                OnWatchNowClicked?.Invoke(videoData);
            };

            // The card goes in row 0, column 0, and the menu goes in row 1 below it.
            Content.Children.Add(
                _homeScreenFeature.Content,
                0, 0
            );

            Content.Children.Add(
                menu,
                0, 1
            );			
        }

		/// <summary>
		/// Places five buttons in an implicit two-column grid: MostRecent and Matches in row 0,
		/// Interviews and Features in row 1, and Classic in row 2. Each button's click raises
		/// OnMenuItemClicked with that button's own MenuItem.
		/// </summary>
		private Grid InitializeMenu(double menuHeight)
        {
            Grid menu = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowSpacing = 1,
                ColumnSpacing = 1,
                HeightRequest = menuHeight
            };

            // these will surely never be used again,
            // so im not going to bother keeping track of them.
            HomeScreenButtonView recentView = new HomeScreenButtonView();
            HomeScreenButtonView matchesView = new HomeScreenButtonView();
            HomeScreenButtonView interviewsView = new HomeScreenButtonView();
            HomeScreenButtonView featuresView = new HomeScreenButtonView();
            HomeScreenButtonView classicView = new HomeScreenButtonView();

            recentView.Initialize(MenuItem.MostRecent, () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.MostRecent);
            });

            matchesView.Initialize(MenuItem.Matches, () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.Matches);
            });

            interviewsView.Initialize(MenuItem.Interviews, () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.Interviews);
            });

            featuresView.Initialize(MenuItem.Features, () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.Features);
            });

            classicView.Initialize(MenuItem.Classic, () =>
            {
                OnMenuItemClicked?.Invoke(MenuItem.Classic);
            });

            menu.Children.Add(recentView.Content, 0, 0);
            menu.Children.Add(matchesView.Content, 1, 0);
            menu.Children.Add(interviewsView.Content, 0, 1);
            menu.Children.Add(featuresView.Content, 1, 1);
            // Left 0, right 2, top 2, bottom 3, so Classic spans both columns of the third row.
            menu.Children.Add(classicView.Content, 0, 2, 2, 3);

            return menu;
        }
        /// <summary>
        /// Fetches data in a fixed order: the featured video, then the latest fixture, then the
        /// fixture image. When a fixture exists, its teams, scores, venue, attendance, image and
        /// date take precedence over the video's; otherwise the card is built from the video alone.
        /// </summary>
        public async Task PopulateFromApi(int index)
        {
            var lastFixtureFound = true;
            ApiModels.Video video;
            try
            {
                // Any exception thrown here is treated as no connection, and the card keeps its
                // placeholder.
                video = await App.ApiService.GetLastFeaturedVideo();
            }catch(Exception ex)
            {
                App.isConnected = false;
                return;
            }
            
            var latestFixture = await App.ApiService.GetLatestFixture();
            var fixtureImageUrl = await App.ApiService.GetFixtureImage();
            if (latestFixture == null) lastFixtureFound = false;
            // When there is no fixture, the featured video is fetched again; if that second call
            // throws, the first result is kept.
            if (!lastFixtureFound)
            {
                try
                {
                    video = await App.ApiService.GetLastFeaturedVideo();
                }catch(Exception ex) { }
            }
            // A null fixture image ends the refresh and marks the app offline, even when a video
            // was found.
            if(fixtureImageUrl == null)
            {
                App.isConnected = false;
                return;
            }
            // Without a featured video there is nothing to fill the card from.
            if (video == null)
            {
                return;
            }

            var videoData = new VideoData();
            videoData.Title = video.Title;
            videoData.ImageUrl = video.Host.Thumbnail;
            try
            {
                // Expects minutes and seconds, e.g. "04:35" gives 4 minutes 35 seconds. A value in
                // any other shape throws, the exception is ignored, and Length keeps its default.
                videoData.Length = TimeSpan.ParseExact(video.Length, @"mm\:ss", null);
            }catch(Exception ex) { }
            // When a fixture exists, its image replaces the thumbnail on the video object itself,
            // so both ImageUrl and the model's image below use the fixture image.
            if (lastFixtureFound)
                video.Host.Thumbnail = fixtureImageUrl;
            videoData.ImageUrl = video.Host.Thumbnail;
            try
            {
                // Dates are written day-month-year, and the fixture's date replaces the video's
                // date when a fixture exists.
                videoData.Date = video.Date.ToString("dd-MM-yyyy");
                if (lastFixtureFound)
                    videoData.Date = latestFixture.Date.ToString("dd-MM-yyyy");
            }
            catch (Exception ex) { }
            videoData.Description = "";
            // The host URL is the fallback link; the first SD link replaces it when that list has
            // an entry.
            videoData.Link = video.Host.Url;
            if (video.Links != null)
            {
                if (video.Links.Sd?.FirstOrDefault() != null)
                {
                    videoData.Link = video.Links.Sd[0].Link;
                }
            }
            var homeScreenFeatureModel = new HomeScreenFeature("", "", 0, 0, "", "", false, video.Host.Thumbnail, videoData, true);
            
            if (lastFixtureFound)
            {
                // Scores pass through Convert.ToInt32 before they reach the card.
                homeScreenFeatureModel = new HomeScreenFeature(
                    latestFixture.HomeTeam,
                    latestFixture.AwayTeam,
                    Convert.ToInt32(latestFixture.HomeScore),
                    Convert.ToInt32(latestFixture.AwayScore),
                    latestFixture.Venue,
                    latestFixture.Attendance,
                    false,
                    video.Host.Thumbnail, videoData, true);
            }
            _homeScreenFeature.Populate(homeScreenFeatureModel, lastFixtureFound);
        }

        public void Populate(HomeScreenFeature model)
        {

        }
	}
}
