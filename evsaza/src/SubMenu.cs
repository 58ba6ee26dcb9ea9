/*
 * Builds a small pop-up menu page: a translucent backdrop whose tap reports a wish to dismiss, and
 * a white card near the bottom-right corner holding item buttons, currently one for Classic.
 * Clicks and dismiss taps are reported through two public delegate fields rather than handled
 * here. The label map lets SetSelected restyle the chosen entry, while Show, Hide and
 * HideInstantly toggle the content's visibility, input and opacity.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace evsaza
{
    public class SubMenu : GridPage
    {
        const int FONT_SIZE = 12;

        private Dictionary<MenuItem, Label> _labels = new Dictionary<MenuItem, Label>();

        /// <summary>
        /// These are plain delegate fields invoked with ?., so having no subscriber is fine.
        /// </summary>
        public EventHandler<MenuItemClickedEventArgs> OnMenuItemClicked;
        public EventHandler OnSubMenuDismissIntent;

        public override void Setup()
        {
            base.Setup();

            Grid contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Color = Color.Black,
                        Opacity = 0.2f
                    }
                }
            };

            // Index 0 is the backdrop, because it is the grid's only child at this point.
            BoxView dismissIntentView = ((BoxView)contentGrid.Children[0]);
            dismissIntentView.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    OnSubMenuDismissIntent?.Invoke(this, new EventArgs());
                })
            });

            // The width is derived from a caption length: 12 * 7 letters of CLASSIC * 0.75 = 63.
            // The translations move the card 20 units left and 40 up from the bottom-right corner.
            Frame frame = new Frame
            {
                Padding = new Thickness(15.0),
                CornerRadius = 5.0f,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = (int)(FONT_SIZE * MenuItem.Classic.Text.Length * 0.75),
                TranslationX = -20.0,
                TranslationY = -40.0
            };

            // Added after the backdrop so that it draws above it.
            contentGrid.Children.Add(frame);

            frame.Content = new StackLayout
            {
                Spacing = 15.0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    GetButton(MenuItem.Classic)
                }
            };

            Content.Children.Add(contentGrid);
        }

        /// <summary>
        /// Stacks a transparent FlatButton over the label in the same grid cell, so the label shows
        /// the caption while the button receives the click. The single row is fixed at 18 units
        /// tall.
        /// </summary>
        private Grid GetButton(MenuItem menuItem)
        {
            Grid gridContainer = new Grid
            {
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition{ Height = 18 }
                }
            };

            Label label = new Label
            {
                Text = menuItem.Text,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = OBLELINColor.PrimaryBlue,
                FontSize = FONT_SIZE,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            };

            gridContainer.Children.Add(label);

            FlatButton button = new FlatButton
            {
                TextColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderRadius = 0
            };

            gridContainer.Children.Add(button);

            button.Clicked += delegate (object sender, EventArgs eventArgs)
            {
                HandleClicked(menuItem, eventArgs);
            };

            // This is an indexer assignment, so building a button twice for one item keeps only
            // the newest label.
            _labels[menuItem] = label;

            return gridContainer;
        }

        private void HandleClicked(MenuItem menuItem, EventArgs e)
        {
            OnMenuItemClicked?.Invoke(this, new MenuItemClickedEventArgs(menuItem, e));
        }

        /// <summary>
        /// Items compare by reference, since MenuItem does not override equality. Passing an item
        /// that has no button resets every label to blue and normal weight.
        /// </summary>
        public void SetSelected(MenuItem menuItem)
        {
            foreach (var entry in _labels)
            {
                entry.Value.TextColor = entry.Key == menuItem ? OBLELINColor.Red : OBLELINColor.PrimaryBlue;
                entry.Value.FontAttributes = entry.Key == menuItem ? FontAttributes.Bold : FontAttributes.None;
            }
        }

        /// <summary>
        /// Setting opacity to zero here means the next Show fades in from fully transparent.
        /// </summary>
        public void HideInstantly()
        {
            Content.IsEnabled = false;
            Content.IsVisible = false;
            Content.Opacity = 0.0;
        }

        /// <summary>
        /// Enabled and visible are set before the fade so that the 250 ms fade-in can be seen.
        /// </summary>
        public async Task Show()
        {
            Content.IsEnabled = true;
            Content.IsVisible = true;

            await Content.FadeTo(1.0, 250);
        }

        /// <summary>
        /// The content stays visible during the fade and is only disabled and hidden afterwards, so
        /// the fade-out is seen and input is off once it ends.
        /// </summary>
        public async Task Hide()
        {
            await Content.FadeTo(0.0, 250);

            Content.IsEnabled = false;
            Content.IsVisible = false;
        }
    }
}
