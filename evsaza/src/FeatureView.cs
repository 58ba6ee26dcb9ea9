/*
 * Builds a 250-high card for one feature video: a VideoImage filling the star row, with a red
 * 60-unit strip below holding the date and a truncated title. Initialize creates the controls
 * once. Populate, which needs Initialize first, can be called again to reuse the card for
 * different data. Taps on the image come back out as OnVideoPlayIntent with the image's VideoData.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
    public class FeatureView
    {
        Label _titleLabel;
        Label _dateLabel;

        VideoImage _videoImage;

        public Grid Content { get; private set; }
        public VideoData VideoData { get; private set; }

        public event Action<VideoData> OnVideoPlayIntent;

        public void Initialize()
        {
            // The star row gets what is left after the fixed row: 250 - 60 = 190 for the image,
            // since RowSpacing is 0.
            Content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) }
                },
                RowSpacing = 0,
                HeightRequest = 250
            };

            _videoImage = new VideoImage();
            _videoImage.Initialize(20, 50);
            _videoImage.OnTapped += HandleFeaturePlayIntent;

            // Padding 15 on each side leaves about 30 units of the 60-unit row for the two labels.
            var infoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = 15,
                BackgroundColor = OBLELINColor.SpasticRed,
                Spacing = 0
            };

            _dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                TextColor = Color.White,
                FontSize = 8,
                VerticalTextAlignment = TextAlignment.Center
            };

            _titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
                TextColor = Color.White,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            infoStack.Children.Add(_dateLabel);
            infoStack.Children.Add(_titleLabel);

            Content.Children.Add(_videoImage.Content, 0, 0);
            Content.Children.Add(infoStack, 0, 1);
        }

        public void Populate(VideoData videoData)
        {
            VideoData = videoData;
            _dateLabel.Text = videoData.Date;
            _titleLabel.Text = videoData.Title;
            _videoImage.Populate(videoData);
        }

        void HandleFeaturePlayIntent(VideoImage videoImage)
        {
            // Passes on the image's VideoData rather than this view's VideoData property.
            OnVideoPlayIntent?.Invoke(videoImage.VideoData);
        }
    }
}
