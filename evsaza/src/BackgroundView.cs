/*
 * Holds a full-size grid showing one image stretched with AspectFill, for use as a background
 * layer. Initialize must run before any other member, since Content and the image are created
 * there.
 */
using Xamarin.Forms;

namespace evsaza
{
    public class BackgroundView
    {
        private Image _image;

        public Grid Content { get; private set; }

        /// <summary>
        /// Disabling also hides the grid, and enabling shows it again.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return Content.IsEnabled;
            }
            set
            {
                Content.IsEnabled = value;
                Content.IsVisible = value;
            }
        }

        public void Initialize()
        {
            Content = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            _image = new Image()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            Content.Children.Add(_image);
        }

        public void SetImageSource(string source)
        {
            _image.Source = source;
        }
    }
}
