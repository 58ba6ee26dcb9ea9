/*
 * Builds a tappable home-screen button. Initialize stores the menu item and stacks a red fill and
 * a centred white label (the item's text) in one grid cell. A tap anywhere on the grid runs the
 * given action. Content stays null until Initialize runs.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public class HomeScreenButtonView
    {
        public Grid Content { get; private set; }
        public MenuItem MenuItem { get; private set; }

        public void Initialize(MenuItem menuItem, Action clickedAction)
        {
            MenuItem = menuItem;
            Content = new Grid();

            BoxView boxView = new BoxView()  { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Color = OBLELINColor.MenuButtonRed };
            Label label = new Label()
            {
                Text = menuItem.Text,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                FontSize = 18,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            // Both children share the grid's single cell, and adding the box first puts the label
            // on top of it.
            Content.Children.Add(boxView);
            Content.Children.Add(label);

            Content.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => clickedAction()) });
        }
    }
}
