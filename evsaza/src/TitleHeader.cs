/*
 * Builds and drives an app header made of two grids: a logo bar holding back and next buttons, a
 * spinning loading image, the logo and a burger menu button, and a title bar holding one text
 * label. InitializeLogoContent must run before any button, loading or logo method, because those
 * methods use the fields it creates. SetHeaderText does nothing until InitializeTitleContent has
 * built the title grid. The back and next buttons report taps through events and optional one-time
 * callbacks, and BlockTracker state both disables them and hides them from the Should...BeShown
 * properties.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace evsaza
{
    public class TitleHeader
    {
        /// <summary>
        /// Duration in milliseconds shared by the button fades, the loading fades and each half of
        /// the header text slide.
        /// </summary>
        private const uint BACK_BUTTON_FADE_TIME = 100;
        /// <summary>
        /// Height given to the back and next icons and passed on to the burger menu button.
        /// </summary>
        private const int HEADER_ICON_SIZE = 30;

        public Grid LogoContent { get; private set; }
        public Grid TitleContent { get; private set; }

        private Label _headerLabel;
        private Grid _backButton;
        private Grid _nextButton;
        /// <summary>
        /// Set by ShowBackButton and run at most once, on the next back tap; it is cleared after it
        /// runs or by DisableBackButtonImmediately.
        /// </summary>
        private Action _oneTimeBackButtonCallback;
        /// <summary>
        /// Set by ShowNextButton and run at most once, on the next next-button tap, then cleared.
        /// </summary>
        private Action _oneTimeNextButtonCallback; 
        private BurgerMenuButton _burgerMenuButton;
        /// <summary>
        /// True only after ShowBackButton's fade-in has finished, and false from the start of
        /// HideBackButton.
        /// </summary>
        private bool _shouldBackButtonBeShown;
        private bool _shouldNextButtonBeShown;
        private Image _logo;
        private Image _loadingImage;
        private Label _loading;

        public event Action OnBackButtonClicked;
        public event Action OnNextButtonClicked;

        public BurgerMenuButton BurgerMenuButton { get { return _burgerMenuButton; } }
        /// <summary>
        /// Reports false while BlockTracker is blocked, whatever the stored flag says.
        /// </summary>
        public bool ShouldBackButtonBeShown { get { return _shouldBackButtonBeShown && !BlockTracker.IsBlocked; } }
        public bool ShouldNextButtonBeShown { get { return _shouldNextButtonBeShown && !BlockTracker.IsBlocked; } }
        public bool IsBurgerMenuEnabled
        {
            get { return _burgerMenuButton.IsEnabled; }
            set { _burgerMenuButton.IsEnabled = value; }
        }

        /// <summary>
        /// Builds the logo bar once; later calls return early without rebuilding it.
        /// </summary>
        public void InitializeLogoContent(Func<bool> canPressBurgerMenuButton)
        {
            BlockTracker.OnBlockedStateMutation += HandleBlockedStateMutation;

            if(LogoContent != null)
            {
                return;
            }

            LogoContent = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = OBLELINColor.PrimaryBlue,
                Padding = new Thickness(0, 15)
            };

            _logo = new Image { Source = OBLELINImage.GetImageSource(EImage.SmallLogo), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit };
            _loadingImage = new Image { Source = ImageSource.FromFile("loading.png"), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit };
            _loading = new Label() { Text = "loading...", FontSize = 9, FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium), TextColor = Color.White, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            _loading.Opacity = 0;
            _loading.TranslateTo(0, 40, 0);
            // The loading image starts fully transparent at 65% scale, pinned to the start of its
            // cell with a 16-unit left margin, until ShowLoading fades it in.
            _loadingImage.Opacity = 0;
            _loadingImage.HorizontalOptions = LayoutOptions.Start;
            _loadingImage.Margin = new Thickness(16, 0, 0, 0);
            _loadingImage.ScaleTo(.65, 0);

            _backButton = InitializeBackButton();
            _nextButton = InitializeNextButton();

            // Grid columns run 0 loading image, 1 back button, 2 logo, 3 next button, 4 burger
            // menu.
            LogoContent.Children.Add(_backButton, 1, 0);
            LogoContent.Children.Add(_loadingImage, 0, 0);
            LogoContent.Children.Add(_logo, 2, 0);

            _burgerMenuButton = new BurgerMenuButton();
            // The burger button receives the caller's predicate, which decides whether a press is
            // allowed, and the shared icon size.
            _burgerMenuButton.Initialize(canPressBurgerMenuButton, HEADER_ICON_SIZE);

            LogoContent.Children.Add(_burgerMenuButton.Content, 4, 0);
            LogoContent.Children.Add(_nextButton, 3, 0);

        }

        /// <summary>
        /// Both buttons are enabled only when the new block reason is None; any other reason
        /// disables them, and their visibility is left unchanged.
        /// </summary>
        private void HandleBlockedStateMutation(EBlockReason preMutation, EBlockReason postMutation)
        {
            _backButton.IsEnabled = (postMutation == EBlockReason.None);
            _nextButton.IsEnabled = (postMutation == EBlockReason.None);
        }

        public void ShowLoading()
        {
            _loadingImage.FadeTo(1, BACK_BUTTON_FADE_TIME, Easing.Linear);
            _logo.FadeTo(.75, BACK_BUTTON_FADE_TIME, Easing.Linear);
            // Makes one full turn over 3000 ms and then stops; the spin does not repeat on its
            // own.
            _loadingImage.RotateTo(360, 3000, Easing.Linear);
        }

        public void HideLoading()
        {
            _loadingImage.FadeTo(0, BACK_BUTTON_FADE_TIME, Easing.Linear);
            _logo.FadeTo(1, BACK_BUTTON_FADE_TIME, Easing.Linear);
            // Zero-length reset to 0 degrees, so the next ShowLoading has a full turn to animate
            // rather than finding the image already at 360.
            _loadingImage.RotateTo(0, 0);
        }


        /// <summary>
        /// Builds the title bar once; later calls return at once.
        /// </summary>
        public void InitializeTitleContent()
        {
            if (TitleContent != null)
            {
                return;
            }

            TitleContent = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = OBLELINColor.PrimaryBlue,
                Padding = new Thickness(0, 0, 0, 10)
            };

            _headerLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                FontSize = 23,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            _headerLabel.GestureRecognizers.Add(new TapGestureRecognizer());
            TitleContent.Children.Add(_headerLabel);
        }

        private Grid InitializeBackButton()
        {
            return new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(10),
                Children =
                {
                    new Image
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        Source = OBLELINImage.GetImageSource(EImage.BackIcon),
                        Aspect = Aspect.AspectFit,
                        HeightRequest = HEADER_ICON_SIZE
                    }
                },
                GestureRecognizers =
                {
                    new TapGestureRecognizer()
                    {
                        Command = new Command(async () =>
                        {
                            // Order matters: footer clicks are turned off, OnBackButtonClicked is
                            // raised, and the one-time callback runs and is cleared so it fires at
                            // most once; only then does the button fade out.
                            App._allowFooterClick = false;
                            OnBackButtonClicked?.Invoke();
                            _oneTimeBackButtonCallback?.Invoke();
                            _oneTimeBackButtonCallback = null;
                            await HideBackButton();
                        })
                    }
                }
            };
        }

        private Grid InitializeNextButton()
        {
            return new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10),
                Children =
                {
                    new Image
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.End,
                        Source = OBLELINImage.GetImageSource(EImage.NextIcon),
                        Aspect = Aspect.AspectFit,
                        HeightRequest = HEADER_ICON_SIZE
                    }
                },
                GestureRecognizers =
                {
                    new TapGestureRecognizer()
                    {
                        Command = new Command(async () =>
                        {
                            // Same sequence as the back button, using the next-button event and
                            // one-time callback.
                            App._allowFooterClick = false;
                            OnNextButtonClicked?.Invoke();
                            _oneTimeNextButtonCallback?.Invoke();
                            _oneTimeNextButtonCallback = null;
                            await HideNextButton();
                        })
                    }
                }
            };
        }

        /// <summary>
        /// Slides the old text out to the left by one screen width, swaps in the new text, jumps
        /// the label one screen width to the right and slides it back to 0, about 100 ms each way.
        /// It returns at once if the title bar has not been built or if the text is unchanged.
        /// </summary>
        public async Task SetHeaderText(string headerText)
        {
            if(TitleContent == null)
            {
                return;
            }

            if(headerText == _headerLabel.Text)
            {
                return;
            }

            await _headerLabel.TranslateTo(-Metrics.ScreenWidthPx, 0, BACK_BUTTON_FADE_TIME, Easing.Linear);
            _headerLabel.Text = headerText;
            // Without this jump, the new text would slide back in from the left edge, where the
            // old text ended up.
            _headerLabel.TranslationX = Metrics.ScreenWidthPx;
            await _headerLabel.TranslateTo(0, 0, BACK_BUTTON_FADE_TIME, Easing.Linear);
        }

        public async Task SetHeaderText(MenuItem menuItem)
        {
            // The HOME item clears the header to an empty string; any other item shows its own
            // text, and both paths still pass through the unchanged-text check.
            if(menuItem.Text == "HOME")
            {
                await SetHeaderText("");
            }
            else
            {
                await SetHeaderText(menuItem.Text);
            }
        }

        public async Task ShowBackButton(Action oneTimeCallback = null)
        {
            // A null argument keeps any callback set earlier instead of clearing it.
            if(oneTimeCallback != null)
            {
                _oneTimeBackButtonCallback = oneTimeCallback;
            }

            _backButton.IsVisible = true;
			await _backButton.FadeTo(1, BACK_BUTTON_FADE_TIME);

            // Set only after the fade-in completes.
            _shouldBackButtonBeShown = true;
        }

        public async Task HideBackButton()
        {
            // Cleared before the fade starts, so the button reads as not shown while it is still
            // fading out.
            _shouldBackButtonBeShown = false;

            await _backButton.FadeTo(0, BACK_BUTTON_FADE_TIME);
            _backButton.IsVisible = false;
        }

        public async Task ShowNextButton(Action oneTimeCallback = null)
        {
            if (oneTimeCallback != null)
            {
                _oneTimeNextButtonCallback = oneTimeCallback;
            }

            _nextButton.IsVisible = true;
            await _nextButton.FadeTo(1, BACK_BUTTON_FADE_TIME);

            _shouldNextButtonBeShown = true;
        }

        public async Task HideNextButton()
        {
            _shouldNextButtonBeShown = false;

            await _nextButton.FadeTo(0, BACK_BUTTON_FADE_TIME);
            _nextButton.IsVisible = false;
        }


        /// <summary>
        /// In instances when we want to hide the back button AND prevent the OneTimeCallback from being called, then use this method.
        /// </summary>
        public void DisableBackButtonImmediately()
        {
            // When blocking has disabled the button, this returns without hiding it or dropping
            // its callback.
            if (!_backButton.IsEnabled)
            {
                return;
            }

            // Opacity is left as it is; visibility, the flag and the one-time callback change.
            _backButton.IsVisible = false;
            _shouldBackButtonBeShown = false;
            _oneTimeBackButtonCallback = null;
        }

        public void DisplayLogo()
        {
            // DisplayLogo and HideLogo switch the logo's enabled and visible states together.
            _logo.IsEnabled = true;
            _logo.IsVisible = true;
        }

        public void HideLogo()
        {
            _logo.IsEnabled = false;
            _logo.IsVisible = false;
        }
    }
}
