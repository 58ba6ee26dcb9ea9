/*
 * Builds one tile for a video: a four-row grid with the picture, date, title and length. A tap
 * recognizer on the whole grid raises OnClicked with this object. Content and VideoData stay null
 * until Initialize runs, and each call to Initialize builds a new grid.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    /// <summary>
    /// One tile of a video list: image, date, title and length; a tap raises OnClicked.
    /// </summary>
    public class VideoThumbnail
    {
        public event Action<VideoThumbnail> OnClicked;

        public Grid Content { get; private set; }
        public VideoData VideoData { get; private set; }

        public void Initialize(VideoData videoData)
        {
            VideoData = videoData;

            // The first row has a fixed height of 100 units for the picture, and the three Auto
            // rows size to the date, title and length below it.
            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(100, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                RowSpacing = 2,
                BackgroundColor = Color.White
            };

            Content.Children.Add(new Image
            {
                Source = VideoData.ImageUrl,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }, 0, 0);

            Content.Children.Add(new Label
            {
                Text = VideoData.Date,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                FontSize = 8
            }, 0, 1);

            // TailTruncation keeps a long title on one line and cuts it at the end, so the tile
            // keeps its height.
            Content.Children.Add(new Label
            {
                Text = VideoData.Title,
                TextColor = OBLELINColor.Red,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                FontSize = 16,
                LineBreakMode = LineBreakMode.TailTruncation
            }, 0, 2);

            var lengthStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 5,
                Children =
                {
                    new Image
                    {
                        Source = OBLELINImage.GetImageSource(EImage.TimeIcon),
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 10
                    },
                    new Label
                    {
                        Text = $"{VideoData.Length.Minutes}m {VideoData.Length.Seconds}s",
                        FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                        FontSize = 8
                    }
                }
            };
            Content.Children.Add(lengthStack, 0, 3);

            // The recognizer is on the grid, so a tap anywhere in the tile raises OnClicked, not
            // just a tap on the picture. The handler gets this object and can read its VideoData.
            Content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => OnClicked?.Invoke(this))
            });
        }
    }
}
