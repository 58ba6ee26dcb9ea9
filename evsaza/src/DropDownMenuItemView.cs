/*
 * One row of the drop-down menu: a centred white label on a blue grid for a single MenuItem. The
 * label turns red while IsActive is true, and a tap raises OnClicked with the row itself.
 * Initialize must run before IsActive is set to true, because the setter writes to the label.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public class DropDownMenuItemView
    {
        bool _isActive;

        Label _label;

        public Grid Content { get; private set; }
        public MenuItem MenuItem { get; private set; }

        public event Action<DropDownMenuItemView> OnClicked;

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Skips repeat writes. Because _isActive starts false, setting false before
                // Initialize returns here without touching the still-null label.
                if (value == _isActive)
                    return;

                _isActive = value;
                _label.TextColor = _isActive ? OBLELINColor.Red : Color.White;
            }
        }

        public void Initialize(MenuItem menuItem)
        {
            MenuItem = menuItem;

            Content = new Grid
            {
                BackgroundColor = OBLELINColor.PrimaryBlue,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Padding = 0
            };

            _label = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
                FontSize = 18,
                HeightRequest = 32,
                Text = menuItem.Text,
                Margin = 0,
                TextColor = Color.White
            };
			// Moves the label down by a platform-specific amount; any other platform gets no
			// offset.
			if (Device.RuntimePlatform == Device.iOS)
			{
				_label.TranslationY = 5;
			}
			else if (Device.RuntimePlatform == Device.Android)
			{
				_label.TranslationY = 2;
			}

			Content.Children.Add(_label);

            Content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => OnClicked?.Invoke(this))
            });
        }
    }
}
