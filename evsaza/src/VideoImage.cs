using System;
using Xamarin.Forms;

namespace evsaza
{
    /// <summary>
    /// A video's picture under the play overlay; a tap on it raises OnTapped.
    /// </summary>
    public class VideoImage
    {
        Image _image;

        public Grid Content { get; private set; }
        public VideoData VideoData { get; private set; }

        public event Action<VideoImage> OnTapped;

        /// <summary>
        /// The two sizes are the overlay's font size and play icon size.
        /// </summary>
        public void Initialize(int fontSize, int imageSizePx)
        {
            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            _image = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };

            Content.Children.Add(_image);
            Content.Children.Add(HomeScreenFeatureView.PlayVideoIconAndTextOverlay(fontSize, imageSizePx));

            Content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => OnTapped?.Invoke(this))
            });
        }

        public void Populate(VideoData videoData)
        {
            VideoData = videoData;
            _image.Source = videoData.ImageUrl;
        }
    }
}
