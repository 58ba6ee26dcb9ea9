/*
 * Builds the landing screen: the large logo at the top and, when the app is online, Subscribe and
 * Login buttons with a terms notice at the bottom. When offline, a no-connection message takes the
 * place of the buttons. LandingScreenButtonModel holds fixed button presets (text and colour), and
 * CreateButton turns a preset into a styled Button whose click hands that same preset back.
 * LandingScreenView forwards those presets through OnButtonClicked, so a subscriber can tell which
 * button was pressed by comparing the preset it receives with the static instances.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public class LandingScreenButtonModel
    {
        public static readonly LandingScreenButtonModel Subscribe = new LandingScreenButtonModel
        {
            ButtonText = "SUBSCRIBE +",
            ButtonBackgroundColor = OBLELINColor.ButtonColor
        };

        public static readonly LandingScreenButtonModel Login = new LandingScreenButtonModel
        {
            ButtonText = "LOGIN +",
            ButtonBackgroundColor = OBLELINColor.PrimaryBlue
        };

        public static readonly LandingScreenButtonModel FreeContent = new LandingScreenButtonModel
        {
            ButtonText = "FREE CONTENT +",
            ButtonBackgroundColor = OBLELINColor.PrimaryBlue
        };

        public static readonly LandingScreenButtonModel WatchNow = new LandingScreenButtonModel
        {
            ButtonText = "WATCH NOW +",
            ButtonBackgroundColor = OBLELINColor.Red
        };

        public static readonly LandingScreenButtonModel ViewAllMatches = new LandingScreenButtonModel
        {
            ButtonText = "VIEW ALL MATCHES +",
            ButtonBackgroundColor = OBLELINColor.ButtonColor
        };

        public string ButtonText { get; set; }
        public Color ButtonBackgroundColor { get; set; }
		/// <summary>
		/// The constructor is private, so no preset exists beyond the static fields, and comparing
		/// presets by reference is enough to identify a button.
		/// </summary>
		private LandingScreenButtonModel() {}

        /// <summary>
        /// Builds a square-cornered button with white text in the preset's text and colour. The
        /// callback receives the preset rather than the Button, and when the callback is null no
        /// click handler is attached at all.
        /// </summary>
        public static Button CreateButton(LandingScreenButtonModel model, Action<LandingScreenButtonModel> callback = null)
        {
            var button = new Button
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = model.ButtonText,
                BackgroundColor = model.ButtonBackgroundColor,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                TextColor = Color.White,
                FontSize = 20
            };

            button.BorderRadius = 0;

            if (callback != null)
            {
                button.Clicked += (object sender, EventArgs e) => 
                {
                    callback(model);
                };
            }

            return button;
        }
    }

    /// <summary>
    /// component that displays the initial landing screen
    /// when the user first loads the app
    /// </summary>
    public class LandingScreenView
    {
        public Grid Content
        {
            get;
            private set;
        }
        public event Action<LandingScreenButtonModel> OnButtonClicked;

        /// <summary>
        /// The header and the button stack are both added to row 0 and share one cell; Start and
        /// End placement keep the logo at the top and the buttons at the bottom. The offline label
        /// goes into row 1, which splits the grid's height into two equal star rows.
        /// </summary>
        public void Initialize()
        {
            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Grid header = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 200,
                Children =
                {
                    new Image
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Source = OBLELINImage.GetImageSource(EImage.LogoBig),
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 125
                    }
                }
            };

            var buttonStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 20,
                Spacing = 20,
                Children =
                {
                    LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.Subscribe, (LandingScreenButtonModel model) =>
                    {
                        // Both buttons report through the same event; only the preset passed with
                        // it differs.
                        OnButtonClicked?.Invoke(model);
                    }),
                    LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.Login, (LandingScreenButtonModel model) =>
                    {
                        OnButtonClicked?.Invoke(model);
                    }),
                    new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Text = "By continuing you agree to our\nTerms & Conditions and Privacy Policy",
                        FontSize = 10,
                        FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
                        TextColor = Color.White,
                        Margin = new Thickness(0, Metrics.Dp2Px(10), 0, 0),
                        WidthRequest = Metrics.HalfScreenWidthPx * 1.1
                    }
                }
            };
            Content.Children.Add(header);
            // App.isConnected is read only once here; the screen is not rebuilt if the value
            // changes later.
            if (App.isConnected)
            {
                Content.Children.Add(buttonStack);
            }
            else
            {
                Label noConnectionLabel = new Label
                {
                    Text = "NO CONNECTION" +
                            "\n\nThis app requires an internet connection. Please connect to the internet and re-start the app.",
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium)
                };

                Content.Children.Add(noConnectionLabel, 0, 1);
            }
        }
    }
}
