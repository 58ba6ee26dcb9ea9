using System;
using System.Threading.Tasks;
using Octane.Xamarin.Forms.VideoPlayer;
using Xamarin.Forms;

namespace evsaza
{
    public class VideoView
    {
        private const float SHOW_TIME = 5.0f;

        private const int BACK_BAR_WIDTH = 52;

        private const int HEADER_ICON_SIZE = 30;

        private VideoPlayer _videoPlayer;

        private BackOverlay backOverlay;

        private bool _isClosed;

        /// <summary>
        /// Gets the content of the Video view.
        /// </summary>
        /// <value>The content.</value>
        public Grid Content { get; private set; }

        /// <summary>
        /// Occurs when On back intent invoked.
        /// </summary>
        public event Action OnBackIntentInvoked;

        /// <summary>
        /// Inits Video view.
        /// </summary>
        public void Init()
        {
            this.Content = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            _videoPlayer = new VideoPlayer()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutoPlay = true,
                DisplayControls = true,
                FillMode = Constants.FillMode.ResizeAspect,
                Repeat = false
            };

            // GetBackOverlay also assigns the backOverlay field itself and starts the one-second
            // timer, which runs until StopAndClose.
            backOverlay = GetBackOverlay();
            backOverlay.Content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                        {
                            // Listeners receive "backPressed" before App.StopEmbeddedVideo runs.
                            MessagingCenter.Send<VideoView>(this, "backPressed");
                            App.StopEmbeddedVideo();
                        }
                        )
            });

            _videoPlayer.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                        {
                            // A tap anywhere restarts the countdown from SHOW_TIME, and the next
                            // timer tick brings the close button back.
                            backOverlay.ShowTimer = SHOW_TIME;
                        }
                        )
            });

            Content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                        {
                            backOverlay.ShowTimer = SHOW_TIME;
                        }
                        )
            });

            _videoPlayer.ScaleTo(1, 250); //grow video

            Content.Children.Add(_videoPlayer);

            Content.Children.Add(backOverlay.Content);

            // The player is kept at the bottom and the overlay on top, so the close button stays
            // above the video and can receive taps.
            Content.LowerChild(_videoPlayer);
            Content.RaiseChild(backOverlay.Content);
        }

        /// <summary>
        /// Plays the video with specified url.
        /// </summary>
        /// <param name="url">URL.</param>
        public void Play(string url)
        {
            // Orientation is changed before the source is set, so the stream starts in landscape.
            MessagingCenter.Send<VideoView>(this, "setLandscape");    //sets IOS
            DependencyService.Get<IOrientation>().SetLandscape();     //set Android

            App.playingVideo = true;

            _videoPlayer.Source = url;
            _videoPlayer.Play();

            // Work that App.globalUpdate does runs while the video is loading rather than after.
            App.globalUpdate(); //to load loading screens in background. It keeps too much delay otherwisely
        }

        /// <summary>
        /// Pause this instance.
        /// </summary>
        public void Pause()
        {
            _videoPlayer.Pause();
        }

        /// <summary>
        /// Stops and closes player.
        /// </summary>
        public void StopAndClose()
        {
            // Pausing keeps the player and its source. The close button's timer ends with this
            // call, so each new video gets a new VideoView, as App gives it.
            _videoPlayer.Pause();            
            _videoPlayer.ScaleTo(0, 250); //shrink out

            MessagingCenter.Send<VideoView>(this, "setPortrait");    //sets IOS
            DependencyService.Get<IOrientation>().SetPortrait();     //set Android

            App.ForcePortrait();

            _isClosed = true;
        }

        /// <summary>
        /// Gets the back overlay.
        /// </summary>
        /// <returns>The back overlay.</returns>
        private BackOverlay GetBackOverlay()
        {
            // Opacity starts at 0.5 while IsShown is false. The first fade out brings it to 0.
            this.backOverlay = new BackOverlay()
            {
                Content = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = BACK_BAR_WIDTH,
                    HeightRequest = BACK_BAR_WIDTH,
                    BackgroundColor = Color.Transparent,     //background
                    Opacity = 0.5
                }                
            };

            backOverlay.Content.Children.Add(new Image
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = OBLELINImage.GetImageSource(EImage.CloseIcon),
                Aspect = Aspect.AspectFit,
                HeightRequest = HEADER_ICON_SIZE
            });

            // Runs once a second on the main thread until StopAndClose. Each tick takes one second
            // off ShowTimer and fades the button in or out when ShowTimer crosses zero.
            Device.StartTimer(TimeSpan.FromSeconds(1), () => {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    
                    // Clamped at zero so that repeated ticks with no tap never push the countdown
                    // negative. After a tap sets it to 5, the button stays up for about five
                    // ticks.
                    backOverlay.ShowTimer = Math.Max(0, backOverlay.ShowTimer - 1.0f);

                    if (backOverlay.ShowTimer > 0)
                    {
                        // IsShown is set before the fade is awaited, so a tick that arrives during
                        // the fade does not start a second fade in.
                        if (!backOverlay.IsShown)
                        {
                            backOverlay.IsShown = true;

                            await this.backOverlay.Content.FadeTo(1, 250);
                        }
                    }
                    else
                    {
                        if (backOverlay.IsShown)
                        {
                            await this.backOverlay.Content.FadeTo(0, 250);

                            // IsShown is cleared only after the fade out finishes, so a tap during
                            // the fade starts a fade in on a later tick.
                            backOverlay.IsShown = false;
                        }
                    }

                });
                return !_isClosed;
            });

            return this.backOverlay;
        }

        private class BackOverlay
        {
            public Grid Content {get;set;}

            public float ShowTimer { get; set; }

            public bool IsShown { get; set; }
            
        }
    }


}
