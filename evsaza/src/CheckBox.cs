/*
 * A tappable checkbox made of a Grid holding a white square and a black square inset over it,
 * where the black square's visibility and scale show the state. Initialize must run first, because
 * it builds Content and the inner square that every other method uses. Taps toggle the state
 * through Check or UnCheck when IsEnabled is true, and both animate the inner square's scale. A
 * shared in-progress flag makes every state change return early while an animation runs.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evsaza
{
    public class CheckBox
    {
        /// <summary>
        /// Animation length in milliseconds passed to ScaleTo.
        /// </summary>
        private const int TRANSITION_TIME = 250;

        private bool _isChecked;
        private BoxView _checkBoxView;
        /// <summary>
        /// True for the whole of an animation; while it is set, every checking or unchecking call
        /// is dropped, not queued.
        /// </summary>
        private bool _transitionInProgress;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
        }

        public Grid Content { get; private set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Null layout options fall back to Start, and the size defaults to 20 by 20.
        /// </summary>
        public void Initialize(int heightRequest = 20, int widthRequest = 20, LayoutOptions? horizontalOptions = null, LayoutOptions? verticalOptions = null)
        {
            if (horizontalOptions == null)
            {
                horizontalOptions = LayoutOptions.Start;
            }
            if (verticalOptions == null)
            {
                verticalOptions = LayoutOptions.Start;
            }
            Content = new Grid
            {
                VerticalOptions = verticalOptions.Value,
                HorizontalOptions = horizontalOptions.Value,
                WidthRequest = widthRequest,
                HeightRequest = heightRequest
            };
            Content.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(HandleTapped)
            });
            Content.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = Color.White
            });
            // Margin 2 insets the black square so a white border stays visible around it.
            _checkBoxView = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = Color.Black,
                Margin = 2
            };
            Content.Children.Add(_checkBoxView);
            // Starts unchecked: the inner square is hidden at scale 0.
            UnCheckImmediately();
        }

        public void CheckImmediately()
        {
            if (_transitionInProgress)
            {
                return;
            }
            _checkBoxView.IsVisible = true;
            _checkBoxView.Scale = 1;
            _isChecked = true;
        }

        public void UnCheckImmediately()
        {
            if (_transitionInProgress)
            {
                return;
            }
            _checkBoxView.IsVisible = false;
            _checkBoxView.Scale = 0;
            _isChecked = false;
        }

        public async Task Check()
        {
            if (_transitionInProgress)
            {
                return;
            }
            // The state flips before the animation, so IsChecked already reports the target value
            // while it runs.
            _isChecked = true;
            _transitionInProgress = true;
            _checkBoxView.IsVisible = true;
            // Resetting to 0 makes the square grow from nothing even if it was visible.
            _checkBoxView.Scale = 0;
            await _checkBoxView.ScaleTo(1, TRANSITION_TIME, Easing.CubicOut);
            _transitionInProgress = false;
        }

        public async Task UnCheck()
        {
            if (_transitionInProgress)
            {
                return;
            }
            _isChecked = false;
            _transitionInProgress = true;
            _checkBoxView.Scale = 1;
            await _checkBoxView.ScaleTo(0, TRANSITION_TIME, Easing.CubicOut);
            // Hidden only after the shrink finishes, so the shrink stays visible.
            _checkBoxView.IsVisible = false;
            _transitionInProgress = false;
        }

        /// <summary>
        /// async void so it fits the Action that Command takes; nothing awaits it.
        /// </summary>
        async void HandleTapped()
        {
            if (!IsEnabled)
            {
                return;
            }
            if (_isChecked)
            {
                await UnCheck();
            }
            else
            {
                await Check();
            }
        }
    }
}
