/*
 * Builds a 125-high tile for one VideoData, fixed at Initialize with no later repopulate. The
 * image, a dark overlay and a text grid share the grid's single cell, so each child added later
 * draws on top of the earlier ones. Tapping anywhere on the tile raises OnClicked with the view
 * itself, so a listener can read its VideoData.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
	public class CompetitionView
	{
		public event Action<CompetitionView> OnClicked;

		public Grid Content { get; private set; }
		public VideoData VideoData { get; private set; }

		public void Initialize(VideoData videoData)
		{
			VideoData = videoData;

			Content = new Grid
			{
				HeightRequest = 125,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White
			};

			var image = new Image
			{
				Source = VideoData.ImageUrl,
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Content.Children.Add(image);

			// A 40% black layer added between the image and the text, since later children in the
			// same cell draw above earlier ones.
			Grid transparentBoxViewGrid = Prefabs.FillAndExpand<Grid>();
			transparentBoxViewGrid.Children.Add(new BoxView
			{
				Color = Color.Black,
				Opacity = 0.4f,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			});
			Content.Children.Add(transparentBoxViewGrid);

			// Row 0 is star-sized and left empty, so it takes all spare height and pushes the
			// date, title and description rows (1 to 3) to the bottom of the tile.
			var infoGrid = new Grid()
			{
				RowDefinitions =
				{ 
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
				},
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10),
				RowSpacing = 0
			};

			infoGrid.Children.Add(
				new Label
				{
					Text = VideoData.Date,
					TextColor = Color.White,
					FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
					FontSize = 10,
					LineBreakMode = LineBreakMode.TailTruncation
				}, 0, 1);

			infoGrid.Children.Add(
				new Label
				{
					Text = VideoData.Title,
					TextColor = Color.White,
					FontFamily = OBLELINFonts.GetFont(FontName.TekoMedium),
					FontSize = 22,
					FontAttributes = FontAttributes.Bold,
					LineBreakMode = LineBreakMode.TailTruncation
				}, 0, 2);

			var descriptionStackLayout = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			// MaxLines 2 plus tail truncation caps the description at two lines.
			descriptionStackLayout.Children.Add(
				new CustomLabel
				{
					Text = VideoData.Description,
					TextColor = Color.White,
					FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
					FontSize = 10,
					MaxLines = 2,
					LineBreakMode = LineBreakMode.TailTruncation
				});

			infoGrid.Children.Add(descriptionStackLayout, 0, 3);
			Content.Children.Add(infoGrid);

			// The recognizer covers the whole Content, so a tap on the image, overlay or text all
			// raise the same event.
			Content.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() => OnClicked?.Invoke(this))
			});
		}
	}
}
