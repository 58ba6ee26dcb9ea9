/*
 * Builds a tappable menu icon whose image switches between burger and close icons as the open
 * state flips. Initialize must be called first, because it creates the grid and image and wires up
 * the tap. A tap checks canPress, raises OnClicked, then toggles IsOpen, which swaps the icon and
 * raises OnOpen or OnClose.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public class BurgerMenuButton
    {
        private bool _isOpen;
        private Image _image;

        public event Action OnClicked;
        public event Action OnOpen;
        public event Action OnClose;

        public Grid Content { get; private set; }

        public bool IsEnabled
        {
            get
            {
                return Content.IsEnabled;
            }
            set
            {
                // Equal values return early, and a new Grid starts enabled, so setting true before
                // any disable changes nothing. Disabling hides the grid and removes the image;
                // enabling restores both, and the Contains checks prevent adding the image twice.
                if (value == IsEnabled) { return; }

                Content.IsEnabled = value;
                Content.IsVisible = value;

                if (IsEnabled)
                {
                    if (!Content.Children.Contains(_image))
                    {
                        Content.Children.Add(_image);
                    }
                }
                else
                {
                    if (Content.Children.Contains(_image))
                    {
                        Content.Children.Remove(_image);
                    }
                }
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // Assigning the same state again raises no event and leaves the icon as it is.
                if (_isOpen == value) { return; }

                _isOpen = value;

                if (_isOpen)
                {
                    _image.Source = OBLELINImage.GetImageSource(EImage.CloseIcon);
                    this.OnOpen?.Invoke();

                }
                else
                {
                    _image.Source = OBLELINImage.GetImageSource(EImage.BurgerIcon);
                    this.OnClose?.Invoke();
                }


            }
        }

        public void Initialize(Func<bool> canPress, int iconSize)
        {
            Content = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(15),
                WidthRequest = iconSize
            };

            _image = new Image()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Source = OBLELINImage.GetImageSource(EImage.BurgerIcon),
                Aspect = Aspect.AspectFit,
                HeightRequest = iconSize
            };

            Content.Children.Add(_image);

            Content.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // When canPress returns false the tap is ignored entirely, with no OnClicked
                    // and no toggle.
                    if (!canPress()) { return; }

                    this.OnClicked?.Invoke();

                    this.IsOpen = !this.IsOpen;
                })
            });
        }
    }
}
