/*
 * Builds small reusable Xamarin.Forms views: one-unit dividers, views preset to fill or
 * center-and-expand in both directions, and dimming overlays meant to stack over other content.
 * Every method constructs and returns a fresh view on each call, so the results can be placed in
 * separate parents, and none of the methods keeps any state.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public static class Prefabs
    {
        public static BoxView CreateDivider(DividerType type, Color color)
        {
            switch(type)
            {
                case DividerType.Horizontal:
                    {
                        BoxView divider = new BoxView
                        {
                            HeightRequest = 1.0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Center,
                            Color = color
                        };

                        return divider;
                    }
                case DividerType.Vertical:
                    {
                        BoxView divider = new BoxView
                        {
                            WidthRequest = 1.0,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.Center,
                            Color = color
                        };

                        return divider;
                    }
                // Reached for any value outside the two named members, such as an integer cast to
                // DividerType. The message shows the numeric value and the enum type.
                default:
                    throw new Exception(string.Format("{0} is not an appropriate value for type {1}", (int)type, typeof(DividerType)));
            }
        }

        /// <summary>
        /// The new() constraint lets this generic create any View subtype with a parameterless
        /// constructor, e.g. FillAndExpand&lt;StackLayout&gt;().
        /// </summary>
        public static T FillAndExpand<T>() where T : View, new()
        {
            T view = new T
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            return view;
        }

        public static T CenterAndExpand<T>() where T : View, new()
        {
            T view = new T
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            return view;
        }


        /// <summary>
        /// Returns a filling grid with one black BoxView at 40% opacity, which dims whatever lies
        /// beneath it.
        /// </summary>
        public static Grid DarkeningOverlay()
        {
            Grid gridContainer = new Grid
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
                        Opacity = 0.4f
                    }
                }
            };

            return gridContainer;
        }

        /// <summary>
        /// Grid draws children in insertion order, so the image from bgrad.png, at 90% opacity,
        /// lies above the same 40% black box. Aspect.Fill stretches the image to the grid without
        /// keeping its proportions.
        /// </summary>
        public static Grid DarkeningOverlayGradient()
        {
            Grid gridContainer = new Grid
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
                        Opacity = 0.4f
                    },
                    new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.Fill,
                        Source = ImageSource.FromFile("bgrad.png"),
                        Opacity = 0.9
                    }
                }
            };

            return gridContainer;
        }
    }
}
