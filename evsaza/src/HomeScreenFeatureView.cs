/*
 * Builds and fills a home-screen card: a full-size background image under a darkening overlay and
 * a play glyph, with a foreground grid on top holding a header row, a team-and-score strip, an
 * info line and a button row. Init must run first, because it creates every view. Populate then
 * switches those same views between a match-result layout and a feature-video layout by changing
 * visibility, fonts and texts, and Update rewrites the team names from the stored model. Small
 * private holder classes pair each sub-grid with the labels or buttons that Populate writes to
 * later. Populate also writes App.featureData, which is state shared outside this class.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    /// <summary>
    /// This class is not a view itself: callers place Content in their own layout and subscribe to
    /// the two events.
    /// </summary>
    public class HomeScreenFeatureView
    {
        /// <summary>
        /// Stays null until Init has run.
        /// </summary>
        public Grid Content { get; private set; }
        /// <summary>
        /// Only Populate sets this. Update and the watch-now Clicked handler read it, so it is null
        /// until Populate has run.
        /// </summary>
        public HomeScreenFeature Model { get; private set; }

        /// <summary>
        /// Raised through the callback that GetButtonRow passes to CreateButton for the
        /// view-all-matches button.
        /// </summary>
        public event Action OnViewAllMatchesClicked;
        /// <summary>
        /// Carries Model.VideoData as it is at the moment of the click.
        /// </summary>
        public event Action<VideoData> OnWatchNowClicked;

        /// <summary>
        /// These holders come from the Get* helpers, so Populate can reach their inner labels
        /// without searching the visual tree.
        /// </summary>
        private ScoreSection _scoreSection;
        private InfoRow _infoRow;
        private ButtonRow _buttonRow;

        private Image _backgroundImage;
        private Frame _liveFrame;
        private Label _homeTeamNameLabel;
        private Label _awayTeamNameLabel;
        private Grid _latestResultRow;
        private StackLayout _latestResultIconAndLabel;
        private Image _clockIcon;
        private Label _latestResultLabel;
        private Grid _scoreGrid;
        private Grid _liveGrid;
        private Grid _darkOverlay;

        private StackLayout _playVideo;

        /// <summary>
        /// Must run before Populate or Update, because both use the fields it assigns without
        /// checking them for null.
        /// </summary>
        public void Init()
        {
            // This grid defines no rows or columns, so its four children share one cell and are
            // drawn in the order they are added at the end of Init.
            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = OBLELINColor.PrimaryBlue,
            };

            _backgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };

            // Passes a font size of 40 and an icon height of 50, larger than the method's defaults
            // of 20 and 25.
            _playVideo = PlayVideoIconAndTextOverlay(40, 50);

            _darkOverlay = Prefabs.DarkeningOverlayGradient();

            // The header row is a fixed 40 units, the score row takes the leftover height, and the
            // three Auto rows fit their content. Row 3 gets no child, so it adds no height beyond
            // the spacing around it.
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = 15,
                RowSpacing = 10,
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = new GridLength(40, GridUnitType.Absolute) },
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) },
                }
            };

            _latestResultRow = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            _latestResultIconAndLabel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            // TranslationY moves the drawn icon 2 units up without changing the space it takes in
            // the layout.
            _clockIcon = new Image()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = OBLELINImage.GetImageSource(EImage.ClockIcon),
                Aspect = Aspect.AspectFit,
                HeightRequest = 22,
                TranslationY = -2
            };

            _latestResultLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                Text = "LATEST RESULT",
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18
            };

            _latestResultIconAndLabel.Children.Add(_clockIcon);
            _latestResultIconAndLabel.Children.Add(_latestResultLabel);

            // IsClippedToBounds makes the red grid inside follow the frame's 3-unit rounded
            // corners.
            _liveFrame = new Frame()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Margin = 0,
                HasShadow = false,
                CornerRadius = 3,
                IsClippedToBounds = true
            };

            _liveGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = OBLELINColor.SpasticRed,
                Padding = 3
            };

            _liveFrame.Content = _liveGrid;

            _liveGrid.Children.Add(new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
                Text = "LIVE",
                FontSize = 12,
                TextColor = Color.White
            });

            // Text and icon go in column 0 and the badge goes in column 1, pushed to the right by
            // its End alignment.
            _latestResultRow.Children.Add(_latestResultIconAndLabel, 0, 0);
            _latestResultRow.Children.Add(_liveFrame, 1, 0);

            // The star widths total 2.6, so the middle score section gets 1/2.6, about 38% of the
            // width, and each team name gets about 31%.
            _scoreGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition() { Width = new GridLength(0.8, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(0.8, GridUnitType.Star) }
                }
            };

            // A separate label is created for each side, because a view can have only one parent.
            _homeTeamNameLabel = InstantiateTeamNameLabel();
            _awayTeamNameLabel = InstantiateTeamNameLabel();
            _scoreSection = GetScoreSection();
            _scoreGrid.Children.Add(_homeTeamNameLabel, 0, 0);
            _scoreGrid.Children.Add(_scoreSection.Content, 1, 0);
            _scoreGrid.Children.Add(_awayTeamNameLabel, 2, 0);

            _infoRow = GetInfoRow();
            _buttonRow = GetButtonRow();
            // Model must already be set by Populate when this fires, because Model.VideoData is
            // read without a null check.
            _buttonRow.WatchNowButton.Clicked += (_, __) => OnWatchNowClicked?.Invoke(Model.VideoData);

            // Besides the Clicked event, a tap sends the "backPressed" message through
            // MessagingCenter with this view as sender, then stops the embedded video.
            _buttonRow.WatchNowButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    MessagingCenter.Send<HomeScreenFeatureView>(this, "backPressed");
                    App.StopEmbeddedVideo();
                })
            });

            // Grid rows 0, 1, 2 and 4 are filled here, and row 3 is left empty.
            grid.Children.Add(_latestResultRow, 0, 0);
            grid.Children.Add(_scoreGrid, 0, 1);
            grid.Children.Add(_infoRow.Content, 0, 2);
            grid.Children.Add(_buttonRow.Content, 0, 4);

            // Order of adding sets drawing order: the image is at the bottom, then the overlay and
            // the play glyph, with the content grid on top so it stays readable and tappable.
            Content.Children.Add(_backgroundImage);
            Content.Children.Add(_darkOverlay);
            Content.Children.Add(_playVideo);
            Content.Children.Add(grid);
        }

        /// <summary>
        /// Does nothing while Model is null. Otherwise it rewrites only the two name labels, not
        /// the scores. Unlike Populate, it puts a fixed name on this team's side and does not
        /// upper-case OpposingTeamName.
        /// </summary>
        public void Update()
        {
            if (Model != null)
            {
                // The sides swap as in Populate, so the names stay over their scores.
                _homeTeamNameLabel.Text = Model.IsHome ? "RIVERSIDE RL" : Model.OpposingTeamName; // hack
                _awayTeamNameLabel.Text = Model.IsHome ? Model.OpposingTeamName : "RIVERSIDE RL";
            }
        }

        /// <summary>
        /// It is static, so it needs no instance state and can build the play overlay for other
        /// screens too.
        /// </summary>
        public static StackLayout PlayVideoIconAndTextOverlay(int fontSize = 20, int imageSizePx = 25)
        {
            var stack = new StackLayout() { Orientation = StackOrientation.Vertical };
            stack.VerticalOptions = LayoutOptions.CenterAndExpand;
            stack.HorizontalOptions = LayoutOptions.CenterAndExpand;

            stack.Children.Add(new Image()
            {
                Source = OBLELINImage.GetImageSource(EImage.SmallPlayIcon),
                HeightRequest = imageSizePx,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            });

            stack.Children.Add(new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "PLAY VIDEO",
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                FontSize = fontSize
            });

            return stack;
        }

        /// <summary>
        /// Columns 1 : 0.5 : 1 total 2.5 stars, so each score box column gets 40% of the width and
        /// the "V" column gets 20%.
        /// </summary>
        ScoreSection GetScoreSection()
        {
            var scoreSection = new ScoreSection();

            // scoreSection
            {
                scoreSection.Content = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) },
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };

                scoreSection.HomeScoreBox = GetScoreBox();
                scoreSection.AwayScoreBox = GetScoreBox();

                scoreSection.Content.Children.Add(scoreSection.HomeScoreBox.Content, 0, 0);
                scoreSection.Content.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                    FontSize = 35,
                    TextColor = Color.White,
                    Text = "V"
                }, 1, 0);
                scoreSection.Content.Children.Add(scoreSection.AwayScoreBox.Content, 2, 0);
            }

            return scoreSection;
        }

        /// <summary>
        /// Each box is a fixed 50 by 50 red square centred in its column, with a label filling it.
        /// Populate writes the score text into that label.
        /// </summary>
        ScoreBox GetScoreBox()
        {
            var scoreBox = new ScoreBox();

            // score box
            {
                scoreBox.Content = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = OBLELINColor.Red,
                    WidthRequest = 50,
                    HeightRequest = 50
                };

                scoreBox.Label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                    FontSize = 33,
                    TextColor = Color.White,
                    TranslationY = 2 // centred, but the font needs a slight nudge down
                };

                scoreBox.Content.Children.Add(scoreBox.Label);
            }

            return scoreBox;
        }

        /// <summary>
        /// When isFixture is true, shows a match result with names and scores. When it is false,
        /// shows a feature video with a title and a duration. Both branches hide the button row and
        /// show the overlay, and each sets its own fonts so a card can switch back and forth
        /// between the two layouts.
        /// </summary>
        public void Populate(HomeScreenFeature model, bool isFixture)
        {
            Model = model;

            if (isFixture)
            {
                // A fixture publishes no video, so the shared App.featureData is cleared.
                App.featureData = null;
                _latestResultLabel.Text = "LATEST RESULT"; // avoid previous settings which may be unfixture
                _latestResultLabel.FontSize = 18;
                _infoRow.DateTimeLabel.FontSize = 9;
                _infoRow.VenueAttendanceLabel.FontSize = 9;

                _clockIcon.IsVisible = true;
                _buttonRow.Content.IsVisible = false;
                _scoreGrid.IsVisible = true;
                _liveGrid.IsVisible = false;
                _liveFrame.IsVisible = false;
                _darkOverlay.IsVisible = true;
                _playVideo.IsVisible = false;

                _backgroundImage.Source = Model.ImageUrl;

                // The left side always shows the team playing at home. When IsHome is false, the
                // opposing name and OpposingTeamScore go on the left, and HomeTeamName with
                // HullScore go on the right. Names are upper-cased.
                _homeTeamNameLabel.Text = Model.IsHome ? Model.HomeTeamName.ToUpper() : Model.OpposingTeamName.ToUpper();
                _awayTeamNameLabel.Text = Model.IsHome ? Model.OpposingTeamName.ToUpper() : Model.HomeTeamName.ToUpper();
                _scoreSection.HomeScoreBox.Label.Text = Model.IsHome ? Model.HullScore.ToString() : Model.OpposingTeamScore.ToString();
                _scoreSection.AwayScoreBox.Label.Text = Model.IsHome ? Model.OpposingTeamScore.ToString() : Model.HullScore.ToString();
                // Even in the fixture branch the date comes from VideoData, so VideoData must be
                // non-null in both branches.
                _infoRow.DateTimeLabel.Text = $"{model.VideoData.Date}";
                // For example, a venue "Park" with an attendance of 12000 shows as "Park (Att:
                // 12000)".
                _infoRow.VenueAttendanceLabel.Text = $"{Model.MatchVenue} (Att: {Model.MatchAttendance})";
            }
            else
            {
                // Publishes this video to the shared App.featureData.
                App.featureData = Model.VideoData;
                _latestResultLabel.FontSize = 22;
                // The title in the model itself is changed. For example, a 25-character title
                // becomes its first 20 characters plus "...", 23 characters in all.
                if (Model.VideoData.Title.Length > 20)
                {
                    Model.VideoData.Title = Model.VideoData.Title.Substring(0, 20) + "...";
                }
                _latestResultLabel.Text = "FEATURE - " + Model.VideoData.Title;
                // Once removed here, the live badge stays out of the header row. The fixture
                // branch only sets it hidden.
                _latestResultRow.Children.Remove(_liveFrame);
                _clockIcon.IsVisible = false;
                _buttonRow.Content.IsVisible = false;
                _scoreGrid.IsVisible = false;
                _liveFrame.IsVisible = false;
                _liveGrid.IsVisible = false;
                _darkOverlay.IsVisible = true;
                _playVideo.IsVisible = true;

                _backgroundImage.Source = Model.ImageUrl;

                // The score strip is hidden in this branch, but its labels are blanked as well so
                // no old result text remains.
                _homeTeamNameLabel.Text = "";
                _awayTeamNameLabel.Text = "";
                _scoreSection.HomeScoreBox.Label.Text = "";
                _scoreSection.AwayScoreBox.Label.Text = "";
                // Size 16 suits the short date and duration lines. The fixture branch sets these
                // fonts back to 9.
                _infoRow.DateTimeLabel.FontSize = 16;
                _infoRow.VenueAttendanceLabel.FontSize = 16;

                _infoRow.DateTimeLabel.Text = $"{model.VideoData.Date}";
                // No zero padding is applied, so a Length with Minutes 4 and Seconds 5 shows as
                // "4m 5s".
                _infoRow.VenueAttendanceLabel.Text = $"{Model.VideoData.Length.Minutes}m {Model.VideoData.Length.Seconds}s";
            }
        }

        Label InstantiateTeamNameLabel()
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                FontSize = 26,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            return label;
        }

        /// <summary>
        /// The date sits in column 0 and the venue or duration label in column 1, aligned right.
        /// Both start at size 9 until Populate changes them.
        /// </summary>
        InfoRow GetInfoRow()
        {
            var infoRow = new InfoRow();

            infoRow.Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,

            };

            var font = OBLELINFonts.GetFont(FontName.MontserratMedium);
            const int size = 9;
            var textColor = Color.White;

            infoRow.DateTimeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontFamily = font,
                FontSize = size,
                TextColor = textColor,
                VerticalTextAlignment = TextAlignment.Center,
            };

            infoRow.VenueAttendanceLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = font,
                FontSize = size,
                TextColor = textColor,
                VerticalTextAlignment = TextAlignment.Center,
            };

            infoRow.Content.Children.Add(infoRow.DateTimeLabel, 0, 0);
            infoRow.Content.Children.Add(infoRow.VenueAttendanceLabel, 1, 0);

            return infoRow;
        }

        /// <summary>
        /// The two buttons sit side by side with 20 units between them. Both callbacks ignore the
        /// argument they receive.
        /// </summary>
        ButtonRow GetButtonRow()
        {
            var buttonRow = new ButtonRow();

            buttonRow.Content = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 20
            };

            // The watch-now event itself is raised by the Clicked handler that Init attaches, not
            // by this callback.
            buttonRow.WatchNowButton = LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.WatchNow, (_) => HandleWatchNowClicked());
            buttonRow.ViewAllMatchesButton = LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.ViewAllMatches, (_) => OnViewAllMatchesClicked?.Invoke());

            buttonRow.Content.Children.Add(buttonRow.WatchNowButton, 0, 0);
            buttonRow.Content.Children.Add(buttonRow.ViewAllMatchesButton, 1, 0);

            return buttonRow;
        }

        void HandleWatchNowClicked()
        {
           
        }

        /// <summary>
        /// Pairs the score grid with its two boxes, so Populate can set each side's score directly.
        /// </summary>
        class ScoreSection
        {
            public ScoreBox HomeScoreBox { get; set; }
            public ScoreBox AwayScoreBox { get; set; }
            public Grid Content { get; set; }
        }

        class ScoreBox
        {
            public Grid Content { get; set; }
            public Label Label { get; set; }
        }

        /// <summary>
        /// Content is the row grid. The two labels are kept so Populate can change their text and
        /// font size.
        /// </summary>
        class InfoRow
        {
            public Grid Content { get; set; }
            public Label DateTimeLabel { get; set; }
            public Label VenueAttendanceLabel { get; set; }
        }

        class ButtonRow
        {
            public Grid Content { get; set; }
            public Button WatchNowButton { get; set; }
            public Button ViewAllMatchesButton { get; set; }
        }
    }
}
