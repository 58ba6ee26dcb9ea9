/*
 * Builds a sliding detail panel for one competition video: a 200-unit video image row on top, and
 * below it a stack with date, title, description, a divider and a "view more" button. Initialize
 * must run before Populate, Show or Hide, because those use the labels, image and Content it
 * creates. Populate fills every control from one VideoData and stores a scroll offset that callers
 * can read back. Taps on the image and the button are not handled here but re-raised as events.
 * The panel starts off-screen to the right and moves only along X.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace evsaza
{
	public class CompetitionMainView
	{
		VideoImage _videoImage;

		Label _dateLabel;
		Label _titleLabel;
		Label _descriptionLabel;

		public Grid Content { get; private set; }
		public VideoData VideoData { get; private set; }

		public event Action OnViewMoreCompetitionsClicked;
		public event Action<VideoData> OnVideoPlayIntent;

		/// <summary>
		/// Only stored, by Populate; nothing in this class reads it.
		/// </summary>
		public double LastScrollY { get; private set; }

		public void Initialize()
		{
			Content = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(200, GridUnitType.Absolute) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
				},
				BackgroundColor = Color.White
			};

			_videoImage = new VideoImage();
			_videoImage.Initialize(20, 50);
			_videoImage.OnTapped += HandleImageTapped;

			Content.Children.Add(_videoImage.Content, 0, 0);

			var descriptionStackLayout = InitializeDescription();
			Content.Children.Add(descriptionStackLayout, 0, 1);

			var viewMoreCompetitionBtn = new Button
			{
				Text = "VIEW MORE COMPETITIONS +",
				TextColor = Color.White,
				BackgroundColor = OBLELINColor.ButtonColor,
				FontFamily = OBLELINFonts.GetFont(FontName.TekoRegular),
				FontSize = 20,
				BorderRadius = 0,
				BorderWidth = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 40,
				FontAttributes = FontAttributes.Bold
			};
			// Forwards the click with no arguments; with no subscribers the null-conditional call
			// does nothing.
			viewMoreCompetitionBtn.Clicked += (object obj, EventArgs args) =>
			{
				OnViewMoreCompetitionsClicked?.Invoke();
			};

			descriptionStackLayout.Children.Add(viewMoreCompetitionBtn);

			// Parks the panel one screen width to the right, so it stays out of view until Show.
			HideInstantly();
		}

		void HandleImageTapped(VideoImage videoImage)
		{
			// Reads the VideoData carried by the tapped image, not this view's VideoData property.
			OnVideoPlayIntent?.Invoke(videoImage.VideoData);
		}

		public void Populate(VideoData videoData, double lastScrollY)
		{
			LastScrollY = lastScrollY;
			VideoData = videoData;
			_videoImage.Populate(videoData);
			_dateLabel.Text = videoData.Date;
			_titleLabel.Text = videoData.Title;
			_descriptionLabel.Text = videoData.Description;
		}

		public async Task Show()
		{
			// Snaps to off-screen right first, so the slide always starts at the right edge, even
			// if the panel was visible or half-hidden, then animates to X 0 with TranslateTo's
			// default duration.
			HideInstantly();
			await Content.TranslateTo(0, 0);
		}

		public async Task Hide()
		{
			// There is no state guard: calling this while already hidden just animates to where
			// the panel already is.
			await Content.TranslateTo(Metrics.ScreenWidthPx, 0);
		}

		void HideInstantly()
		{
			Content.TranslationX = Metrics.ScreenWidthPx;
		}

		StackLayout InitializeDescription()
		{
			// Returned to Initialize so the button can be appended after the divider, as the
			// stack's last child.
			var detailsStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(15),
				Spacing = 0
			};

			_dateLabel = new Label
			{
				FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
				FontSize = 9
			};

			detailsStack.Children.Add(_dateLabel);

			// CustomLabel is used so MaxLines can be set; together with tail truncation it keeps
			// the title to one line.
			_titleLabel = new CustomLabel
			{
				FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
				FontSize = 19,
				TextColor = OBLELINColor.Red,
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation
			};

			detailsStack.Children.Add(_titleLabel);

			_descriptionLabel = new Label
			{
				FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
				FontSize = 10
			};

			detailsStack.Children.Add(_descriptionLabel);

			var divider = Prefabs.CreateDivider(DividerType.Horizontal, Color.Silver);
			divider.Margin = new Thickness(0, 15);
			detailsStack.Children.Add(divider);

			return detailsStack;
		}
	}
}
