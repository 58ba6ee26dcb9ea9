/*
 * Builds a five-slot footer bar of icon-and-label buttons inside the Content grid inherited from
 * GridPage, and reports taps through OnMenuItemClicked. Setup lays the slots into star-sized
 * columns, each built by MenuItemButton, which also records that item's image and label in
 * _footerButtons. SetMenuItem later reads that dictionary to highlight one item. Taps are gated by
 * the shared App._allowFooterClick flag, which a tap clears before raising the event.
 */
using System;
using System.Collections.Generic;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;

namespace evsaza
{
    public class FooterMenu : GridPage
    {
        /// <summary>
        /// Raised with the tapped MenuItem and the button's own event args, and only when
        /// App._allowFooterClick was true at the moment of the tap.
        /// </summary>
        public event EventHandler<MenuItemClickedEventArgs> OnMenuItemClicked;

        /// <summary>
        /// Set during Setup to the cell built for MenuItem.More, so callers can reach that slot's
        /// grid.
        /// </summary>
        public Grid MoreMenuItem { get; private set; }

        /// <summary>
        /// Maps each item to its icon and label so SetMenuItem can recolor them.
        /// </summary>
        private readonly Dictionary<MenuItem, FooterButton> _footerButtons = new Dictionary<MenuItem, FooterButton>();

        private bool allowFooterClick = true;
        
        /// <summary>
        /// Column widths are star weights taken from each MenuItem's Width, so the bar splits in
        /// proportion: weights 2,1,1,1,1 would give the first slot 2/6 of the width. The slots fill
        /// columns 0 to 4 of a single row, and the top padding of 5 pushes them down.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            // Runs from the GridPage constructor; this class's field initializers run before that
            // constructor, so _footerButtons is ready when MenuItemButton writes to it.
            Content.Children.Add(new Frame
                        {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition{Height = new GridLength(1, GridUnitType.Star)}
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition{Width = new GridLength(MenuItem.MostRecent.Width, GridUnitType.Star)},
                        new ColumnDefinition{Width = new GridLength(MenuItem.Matches.Width, GridUnitType.Star)},
                        new ColumnDefinition{Width = new GridLength(MenuItem.Interviews.Width, GridUnitType.Star)},
                        new ColumnDefinition{Width = new GridLength(MenuItem.Features.Width, GridUnitType.Star)},
                        new ColumnDefinition{Width = new GridLength(MenuItem.More.Width, GridUnitType.Star)}
                    },
                    BackgroundColor = OBLELINColor.PrimaryBlue,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0,5,0,0),
                    Children =
                    {
                        {MenuItemButton(MenuItem.MostRecent), 0, 0},
                        {MenuItemButton(MenuItem.Matches), 1, 0},
                        {MenuItemButton(MenuItem.Interviews), 2, 0},
                        {MenuItemButton(MenuItem.Features), 3, 0},
                        {MoreMenuItem = MenuItemButton(MenuItem.More), 4, 0}
                    }
                }
            });
        }

        /// <summary>
        /// Builds one slot whose rows split the height 0.6 to 1, so the icon gets 0.6/1.6 = 37.5%
        /// and the label 62.5%.
        /// </summary>
        private Grid MenuItemButton(MenuItem menuItem)
        {
            var container = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{Height = new GridLength(0.6, GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star)}
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // TranslationY of 4 shifts the icon down after layout, toward the label, without
            // changing the row sizes.
            var image = new TintedImage
            {
                Source = menuItem.Icon,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TranslationY = 4
            };

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 10,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                Text = menuItem.Text,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium)
            };
            
            // The image and label have no handlers of their own; this transparent button is what
            // catches taps on the slot.
            var button = new FlatButton
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.Transparent //Setting TextColor as well sets focus visuals away - by default white
            };

            // The flag lives on App, so it is shared by every footer: one accepted tap drops all
            // later footer taps until other code sets it back to true, because this class only
            // clears it.
            button.Clicked += (sender, eventArgs) =>
            {
                if (!App._allowFooterClick)
                {
                    return;
                }
                // Cleared before the event is raised, so taps that arrive while handlers run are
                // ignored.
                App._allowFooterClick = false;
                OnMenuItemClicked?.Invoke(this, new MenuItemClickedEventArgs(menuItem, eventArgs));
            };

            // Indexer assignment rather than Add, so building the same item twice replaces its
            // entry instead of throwing.
            _footerButtons[menuItem] = new FooterButton{Image = image, Label = label};
            container.Children.Add(image, 0, 0);
            container.Children.Add(label, 0, 1);
            // Added last so it sits above the image and label; spanning columns 0 to 1 and rows 0
            // to 2, it covers the whole slot.
            container.Children.Add(button, 0, 1, 0, 2);
            
            return container;
        }

        /// <summary>
        /// Recolors every recorded slot: the one whose key equals menuItem turns OBLELINColor.Red
        /// and all others turn white; an item that is not in the dictionary leaves every slot
        /// white.
        /// </summary>
        public void SetMenuItem(MenuItem menuItem)
        {
            foreach (var pair in _footerButtons)
            {
                var color = Color.White;
                if (pair.Key == menuItem)
                {
                    color = OBLELINColor.Red;
                }
                // Label text and icon tint get the same color, so the whole slot changes together.
                pair.Value.Label.TextColor = color;
                pair.Value.Image.TintColor = color;
            }
        }
    }
}
