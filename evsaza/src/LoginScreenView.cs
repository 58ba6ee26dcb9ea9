/*
 * Builds the login form: email and password fields, a remember-me checkbox next to a
 * forgot-password link, the Login button, an OR divider and the Subscribe button, stacked
 * vertically in the centre of the screen. The Login button passes the lower-cased email and the
 * password to LoginController. On success it raises OnLogin and then, if the box is checked,
 * stores the email and the returned user id. While BlockTracker reports any block reason, both
 * buttons and every input are disabled, so the form stays inert during a login call.
 */
using System;
using Xamarin.Forms;

namespace evsaza
{
	public class LoginScreenView
    {
        private const int FONT_SIZE = 10;
		public Grid Content
		{
			get;
			private set;
		}
		private Entry _emailEntry;
		private Entry _passwordEntry;
		private CheckBox _rememberMe;

        private Button _loginButton;
        private Button _subscribeButton;
        public event Action OnLogin;

        public void Initialize()
		{
            // Subscribed before the controls exist; HandleBlockedStateMutation relies on all of
            // them having been created by the end of this method.
            BlockTracker.OnBlockedStateMutation += HandleBlockedStateMutation;

            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            StackLayout stack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(20, 20, 20, 20),
				Spacing = 15
			};


			Content.Children.Add(stack);

            Grid emailGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = Color.White,
				Children =
				{
					(_emailEntry = new Entry
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Placeholder = "Email Address",
						FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                        FontSize = FONT_SIZE,
						Text = "",
						Keyboard = Keyboard.Email
					}),
				}
			};

			Grid passGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = Color.White,
				Children =
				{
					(_passwordEntry = new Entry
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
						Placeholder = "Password",
						FontFamily = OBLELINFonts.GetFont(FontName.MontserratRegular),
                        FontSize = FONT_SIZE,
						IsPassword = true,
						Text = ""
					}),
				}
			};

			_rememberMe = new CheckBox();
			_rememberMe.Initialize(20, 20, LayoutOptions.Start, LayoutOptions.Center);

			// Holds two cells in one row: remember-me at the start of column 0, and the
			// forgot-password link aligned to the end of column 1.
			Grid rememberGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Children =
				{
					{
						new StackLayout
						{
							HorizontalOptions = LayoutOptions.Start,
							VerticalOptions = LayoutOptions.Start,
							Orientation = StackOrientation.Horizontal,
							Spacing = 10,
							Children =
							{
								_rememberMe.Content,
								new Label
								{
									HorizontalOptions = LayoutOptions.Start,
									VerticalOptions = LayoutOptions.Center,
									FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
	                                FontSize = FONT_SIZE,
									Text = "Remember me",
									TextColor = Color.White,
									TranslationY = 2
								},
							},
						},
						0, 0
					},
					{
						new Label
						{
							HorizontalOptions = LayoutOptions.End,
							VerticalOptions = LayoutOptions.Center,
							FontFamily = OBLELINFonts.GetFont(FontName.MontserratMedium),
	                        FontSize = FONT_SIZE,
							Text = "Forgot your password?",
							TextColor = Color.White,
							TranslationY = 2,
							GestureRecognizers =
							{
								new TapGestureRecognizer
			                    {
			                        // Opens the password-recovery page in the device browser
			                        // rather than handling recovery in the app.
			                        Command = new Command(() => Device.OpenUri(new Uri("http://www.club.example/my-account/lost-password/")))
			                    }
							}
						},
						1, 0
					}
                }
			};

            _loginButton = LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.Login, async (model) => 
            {
                // The ?. keeps a null Text as null instead of throwing, and the email is always
                // sent in lower case.
                string email = _emailEntry.Text?.ToLower();
                string password = _passwordEntry.Text;

                if(await LoginController.Instance.Login(email, password))
                {
                    // OnLogin runs before Remember saves, so subscribers see the new User while
                    // the remembered keys may not be written yet.
                    OnLogin?.Invoke();
                    if(_rememberMe.IsChecked)
                    {
                        // User.Id is the id the API just returned, so remember-me stores the id
                        // rather than the password.
                        await LoginController.Instance.Remember(email, LoginController.Instance.User.Id);
                    }
                }
            });

			StackLayout orStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				Padding = new Thickness(0, 10),
				Children =
				{
					Prefabs.CreateDivider(DividerType.Horizontal, Color.White),
					new Label
					{
						HorizontalOptions = LayoutOptions.Center,
						FontFamily = OBLELINFonts.GetFont(FontName.TekoRegular),
						Text = "OR",
						TextColor = Color.White,
						FontSize = 16
					},
					Prefabs.CreateDivider(DividerType.Horizontal, Color.White)
				}
			};

            _subscribeButton = LandingScreenButtonModel.CreateButton(LandingScreenButtonModel.Subscribe, (model) => 
            {
                // Unlike Login, this button opens a web page directly and raises no event.
                Device.OpenUri(new Uri("http://www.club.example/club-tv/#streaming-products-container"));
            });

			// The order in which rows are added here sets their top-to-bottom order on screen.
			stack.Children.Add(emailGrid);
			stack.Children.Add(passGrid);
			stack.Children.Add(rememberGrid);
			stack.Children.Add(_loginButton);
			stack.Children.Add(orStack);
			stack.Children.Add(_subscribeButton);
		}

        void HandleBlockedStateMutation(EBlockReason preMutation, EBlockReason postMutation)
        {
            // Any reason other than None, such as LogginIn during Login, disables every control;
            // they are re-enabled once the flags return to None.
            var isEnabled = (postMutation == EBlockReason.None);

            _loginButton.IsEnabled = isEnabled;
            _subscribeButton.IsEnabled = isEnabled;
            _emailEntry.IsEnabled = isEnabled;
            _passwordEntry.IsEnabled = isEnabled;
            _rememberMe.IsEnabled = isEnabled;
        }
    }
}
