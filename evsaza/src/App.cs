/*
 * Builds the app's single page and runs navigation on it. A static root grid stacks a background,
 * a five-row main grid and a sub-menu, and an embedded video player is added on top when needed.
 * Footer, drop-down and sub-menu events lead into SetPage or the GoTo…Screen methods. These update
 * the header and menu state, then swap the view in the content row through TransitionPush or
 * TransitionPop. Video categories are fetched from ApiService in pages of eight, and the page
 * number, page count and current menu item are shared static state. Static flags guard against
 * overlapping transitions and playback, and a 500 ms timer resets footer clicks and, on iOS, sets
 * orientation from the playback flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Plugin.Connectivity;

using Xamarin.Forms;

namespace evsaza
{
    public class App : Application
    {
        static MenuItem[] MainFooterMenuItems = {

                MenuItem.MostRecent,
                MenuItem.Matches,
                MenuItem.Interviews,
                MenuItem.Features
            };

        /// <summary>
        /// When SwitchSubMenuItem receives an item in this array, the footer highlights
        /// MenuItem.More, so the footer still shows which group the selected page belongs to.
        /// </summary>
        static MenuItem[] SubMenuItems = {

                MenuItem.Classic,
            };

        // Define row heights for screen layout
        private const int ROW_HEIGHT_STATUS_BAR = 20;
        /// <summary>
        /// SetScreenLayout reapplies these heights whenever a row is shown and uses 0 when it is
        /// hidden, so a change here alters both the first layout and every restored one.
        /// </summary>
        private const int ROW_HEIGHT_LOGO       = 90;
        private const int ROW_HEIGHT_TITLE_BAR  = 30; 
        private const int ROW_HEIGHT_FOOTER_MENU = 55;

        /// <summary>
        /// Milliseconds; used for the overlay fades and for fading out the current view before a
        /// video list is refilled.
        /// </summary>
        private const int CONTENT_DISABLER_FADE_TIME = 250;

        // Declare main page content
        private EScreenLayout _currentScreenLayout = EScreenLayout.All;
        /// <summary>
        /// String key for the visible screen, compared by HandleHardwareBack, SetPage and the main
        /// grid tap. Values set in this file are "HOME", "LOGIN", "LANDING", "COMPLIST",
        /// "COMPMAIN", "ACTIVEVIDEOLIST" and any menu item's Text.
        /// </summary>
        private string       _currentPage  = "HOME";

        // Menu UI Controls
        private FooterMenu    _footerMenu;
        private TitleHeader   _titleHeader;
        private SubMenu       _subMenu;

        // Content Area
        private Grid          _pageContent;
        /// <summary>
        /// Two lists are kept so that a new page can be filled in one while the other is still on
        /// screen as the outgoing view of the push; SwapActiveVideoList exchanges the roles.
        /// </summary>
        private VideoList     _inactiveVideoList;
        private VideoList     _activeVideoList;

        private CompetitionListView _competitionList;
        private CompetitionMainView _competitionMainView;

        /// <summary>
        /// Holds the outgoing view during a transition, so it can be removed from _pageContent once
        /// the animation ends.
        /// </summary>
        private View _lastView;
        /// <summary>
        /// Null until the first ChangeContentView or transition; the transition methods then fall
        /// back to the first child of _pageContent.
        /// </summary>
        private View _currentActiveView;
        
        // Main Page Elements
        private HomeScreenView _homeScreenView;
        private Grid           _mainGrid;

        // Drop down menu
        private DropDownMenuView _dropDownMenuView;

        // Content Disabler View
        private Grid _footerDisabler;
        /// <summary>
        /// Black grids at opacity 0, placed in the content and footer rows above what they cover;
        /// DisableFooterAndContent makes them visible and fades them to OVERLAY_OPACITY while the
        /// drop-down is open.
        /// </summary>
        private Grid _contentDisabler;

        private LandingScreenView _landingScreenView;
        private LoginScreenView   _loginScreenView;

        private BackgroundView    _backgroundView;

        // Service running on the platform
        public static readonly VideoService VideoService = new VideoService();
        /// <summary>
        /// Static, so they are created once when the App type is first used and are shared by every
        /// caller that goes through App.
        /// </summary>
        public static readonly ApiService ApiService = new ApiService();

        public const float OVERLAY_OPACITY = 0.4f;
        public const float OVERLAY_OPACITY_DARK = 0.2f;

        /// <summary>
        /// Set true by SetPage, TransitionPush and TransitionPop. Those methods return at once
        /// while it is true, so a second navigation started during an animation is dropped rather
        /// than queued.
        /// </summary>
        public static bool _transitionOccurring = false; 

        /// <summary>
        /// Static and created with the type; every layer is added to its single cell, so later
        /// children draw above earlier ones.
        /// </summary>
        private static Grid _rootGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

        private static VideoView _videoView;
        private static ContentPage content;

        /// <summary>
        /// The thumbnail handlers check permission only when this is non-null; otherwise they show
        /// a not-logged-in alert.
        /// </summary>
        public static User currentUser = null;
        public static bool playingVideo = false;
        /// <summary>
        /// When non-null and the current page is "HOME", a tap anywhere on the main grid plays this
        /// feature embedded.
        /// </summary>
        public static VideoData featureData = null;
        public static bool allowFeaturePlay = false;



        /// <summary>
        /// globalUpdate sets this back to true every fifth timer tick, about every 2.5 seconds.
        /// </summary>
        public static bool _allowFooterClick = true;

        /// <summary>
        /// Read during construction to decide whether the home handlers, login screen, video lists
        /// and competition views are created.
        /// </summary>
        public static bool isConnected = false;

        /// <summary>
        /// Order matters: the timer and the image and font setup come first, the views are built
        /// next, and their Content is then placed in the grids. Rows are addressed by ELayoutIndex.
        /// </summary>
        public App()
        {
           
			// Calls globalUpdate every 500 ms; because it returns true, the timer keeps repeating
			// for the life of the app.
			Xamarin.Forms.Device.StartTimer (TimeSpan.FromMilliseconds (500), new Func<bool>(globalUpdate));
            OBLELINImage.Init();
            OBLELINFonts.Init();
            // The page wraps the static _rootGrid and is stored statically so the static
            // DisplayAlert can reach it; it is assigned to MainPage further down.
            content = new ContentPage
            {
                Content = _rootGrid
            };

            // Create Main Grid Layout
            _mainGrid = new Grid
            {
               

                RowDefinitions = {

                    new RowDefinition { Height  = new GridLength(ROW_HEIGHT_STATUS_BAR,   GridUnitType.Absolute) }, // Loading and Notifications
                    new RowDefinition { Height  = new GridLength(ROW_HEIGHT_LOGO,         GridUnitType.Absolute) }, // Logo
                    new RowDefinition { Height  = new GridLength(ROW_HEIGHT_TITLE_BAR,    GridUnitType.Absolute) }, // Title Bar
                    new RowDefinition { Height  = new GridLength(1,                       GridUnitType.Star)     }, // Content Area
                    new RowDefinition { Height  = new GridLength(ROW_HEIGHT_FOOTER_MENU,  GridUnitType.Absolute) }  // Footer Menu
                },

                Padding = new Thickness(0),
                Margin  = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions   = LayoutOptions.FillAndExpand,

                RowSpacing = 0
            };

            // Holds the active screen, and during a transition both the outgoing and the incoming
            // view.
            _pageContent = new Grid
            {
              
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions   = LayoutOptions.FillAndExpand,
                
            };

            _backgroundView = new BackgroundView();
            _backgroundView.Initialize();

            // Drop Down View Initialization
            _dropDownMenuView = new DropDownMenuView();
            _dropDownMenuView.Initialize();

            // Create drop down menu content event bindings
            _dropDownMenuView.OnShow                 += async () => { await DisableFooterAndContent(); };
            _dropDownMenuView.OnHide                 += async () => { await EnableFooterAndContent(); };
            // A drop-down choice goes through the same handler as a footer click, then the menu
            // closes and the burger button is reset.
            _dropDownMenuView.OnMenuItemSelected     += async (menuItem) =>
            {
                HandleMenuItemClicked(this, new MenuItemClickedEventArgs(menuItem));
                await HideDropDownMenu();
            };

            _titleHeader = new TitleHeader();
            // Passed as a delegate, so the drop-down's CanTransition is read at each call rather
            // than once here.
            _titleHeader.InitializeLogoContent(() => _dropDownMenuView.CanTransition);
            _titleHeader.InitializeTitleContent();
            _titleHeader.DisableBackButtonImmediately();

            _footerMenu = new FooterMenu();


            _subMenu = new SubMenu();

            //Events
            _footerMenu.OnMenuItemClicked += HandleMenuItemClicked;
            _subMenu.OnMenuItemClicked    += HandleSubMenuItemClicked;
            _subMenu.OnSubMenuDismissIntent += HandleSubMenuDismissIntent;

            // The burger button only forwards open and close to the drop-down; HideDropDownMenu
            // keeps its IsOpen in step when the menu closes by other means.
            _titleHeader.BurgerMenuButton.OnOpen     += async () => { await _dropDownMenuView.Show(); };
            _titleHeader.BurgerMenuButton.OnClose    += async () => { await _dropDownMenuView.Hide(); };

            isConnected = false;
            // Connectivity is sampled once here through Plugin.Connectivity.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                isConnected = true;
            }
            // If creating or starting the home screen throws, isConnected is cleared and the
            // constructor returns, so none of the setup after this block runs.
            try
            {
                _homeScreenView = new HomeScreenView();
                _homeScreenView.InitializeAsync();
            }
            catch (System.Exception ex)
            {
                isConnected = false;
                
                return;
            }

            // main page
            {
                _landingScreenView = new LandingScreenView();
                _landingScreenView.Initialize();
                _landingScreenView.OnButtonClicked += HandleLandingScreenButtonClicked;
                // Home screen handlers, its content and the login screen are set up only when a
                // connection was found.
                if (isConnected)
                {
                    _homeScreenView.OnMenuItemClicked += (MenuItem menuItem) => HandleMenuItemClicked(this, new MenuItemClickedEventArgs(menuItem));
                    _homeScreenView.OnWatchNowClicked += PlayVideo;

                    _homeScreenView.Populate(new HomeScreenFeature());

                    _loginScreenView = new LoginScreenView();
                    _loginScreenView.Initialize();
                    _loginScreenView.OnLogin += HandleLogin;
                }
            }

            // Footer Disabler
            _footerDisabler = new Grid
            {
                VerticalOptions   = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                    BackgroundColor = Color.Black,
                    Opacity = 0
                
            };

            // Both overlays start disabled and invisible, so they neither show nor take input
            // until DisableFooterAndContent runs.
            _footerDisabler.IsEnabled   = false;
            _footerDisabler.IsVisible   = false;

            // Content Disabler
            _contentDisabler = new Grid
            {
                VerticalOptions   = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                
                    BackgroundColor = Color.Black,
                    Opacity = 0
                
            };

            _contentDisabler.IsEnabled = false;
            _contentDisabler.IsVisible = false;

            
            // Main Page Initialization
            MainPage = content;

            // Initialize sub-menu components
            _subMenu.HideInstantly();

            // Both lists get the same handlers, so whichever one is active after a swap behaves
            // the same.
            if (isConnected) {
                _inactiveVideoList = new VideoList();
                _activeVideoList = new VideoList();

                _inactiveVideoList.OnThumbnailClicked += HandleThumbnailClicked;
                _activeVideoList.OnThumbnailClicked   += HandleThumbnailClicked;

                _inactiveVideoList.OnFeatureVideoPlayIntent += PlayVideo;
                _activeVideoList.OnFeatureVideoPlayIntent += PlayVideo;

                _competitionList = new CompetitionListView();
                _competitionList.Initialize();
                _competitionList.OnCompetitionClicked += HandleCompetitionClicked;

                _competitionMainView = new CompetitionMainView();
                _competitionMainView.Initialize();
                _competitionMainView.OnViewMoreCompetitionsClicked += async () => { await TransitionFromCompetitionSingleToList(); };
                _competitionMainView.OnVideoPlayIntent += PlayVideo;
            }

            // Add page content
            _mainGrid.Children.Add(_pageContent, 0, (int)ELayoutIndex.Content);
            // Children added to the content row stack in this order: page content, then the
            // disabler, then the drop-down, which keeps the open menu above the dimmed content.
            _mainGrid.Children.Add(_contentDisabler, 0, (int)ELayoutIndex.Content);
            _mainGrid.Children.Add(_dropDownMenuView.Content, 0, (int)ELayoutIndex.Content);

            // Plain colour block filling the status bar row; its height comes from
            // SetScreenLayout.
            _mainGrid.Children.Add(new BoxView {BackgroundColor = OBLELINColor.PrimaryBlue, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand }, 0, (int)ELayoutIndex.StatusBar);
            _mainGrid.Children.Add(_titleHeader.LogoContent, 0 ,(int)ELayoutIndex.Logo);
            _mainGrid.Children.Add(_titleHeader.TitleContent, 0, (int)ELayoutIndex.TitleBar);
            _mainGrid.Children.Add(_footerMenu.Content, 0, (int)ELayoutIndex.FooterMenu);

            // Added after the footer so that it covers it in the same row.
            _mainGrid.Children.Add(_footerDisabler, 0, (int)ELayoutIndex.FooterMenu);

            // Add background and main page to root grid
            _rootGrid.Children.Add(_backgroundView.Content);
            // Background goes first, then the main grid, then the sub-menu on top; the video
            // player added later draws above all three.
            _rootGrid.Children.Add(_mainGrid, 0, 0);
            _rootGrid.Children.Add(_subMenu.Content);

            _rootGrid.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                })
            });

            // Tapping the main grid on the home page plays the stored feature embedded, and
            // nothing happens when featureData is null.
            _mainGrid.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (featureData != null && _currentPage == "HOME")
                    {
                        PlayEmbeddedFeature(featureData);
                    }
                })
            });
        }

        /// <summary>
        /// Probes the connection by requesting a fixture image: a null result sets isConnected to
        /// false, and any other result sets it to true.
        /// </summary>
        private async Task<bool> Connected()
        {
            var imageUrl = await ApiService.GetFixtureImage();
            isConnected = true;
            if (imageUrl == null)
            {
                isConnected = false;
            }
            return isConnected;
        }

        /// <summary>
        /// Returns every field and static flag to the value it has at startup, such as _currentPage
        /// "HOME" and layout All, and drops references to all views.
        /// </summary>
        private void CleanUp()
        {
            _footerMenu = null;
            _titleHeader = null;
            _subMenu = null;
            _pageContent = null;
            _inactiveVideoList = null;
            _activeVideoList = null;
            _competitionList = null;
            _competitionMainView = null;

            _lastView = null;
            _currentActiveView = null;

            _homeScreenView = null;
            _currentScreenLayout = EScreenLayout.All;
            _mainGrid = null;

            _dropDownMenuView = null;

            _footerDisabler = null;
            _contentDisabler = null;

            _landingScreenView = null;
            _loginScreenView = null;

            _backgroundView = null;

            _transitionOccurring = false;

            _videoView = null;
         

            _currentPage = "HOME";

            content = null;

            currentUser = null;
            playingVideo = false;
            featureData = null;

            allowFeaturePlay = false;

            _allowFooterClick = true;

            isConnected = false;
        }

        /// <summary>
        /// Async void wrapper, so the tap Command can start playback without awaiting it.
        /// </summary>
        private async void PlayEmbeddedFeature(VideoData videoData)
        {
            await PlayEmbeddedVideo(videoData);
        }



        /// <summary>
        /// Does nothing unless _playingVideo is set; otherwise it stops the player before removing
        /// its view from the root grid, then clears the flag.
        /// </summary>
        public static void StopEmbeddedVideo()
        {
            if (!_playingVideo)
            {
                return;
            }
            _videoView.StopAndClose();

            _rootGrid.Children.Remove(_videoView.Content);
            _playingVideo = false;
        }


        /// <summary>
        /// Returns false only on the landing page, which lets the platform close the app; every
        /// other case returns true to mark the press as handled.
        /// </summary>
        public bool HandleHardwareBack()
        {
            // Stop playing video when back button is pressed
            if (playingVideo)
            {
                StopVideo();
                playingVideo = false;

                
            }

            else

            // otherwise go to last page
            {

                if (_currentPage.Equals("LANDING"))
                {
                    // Quit the app
                    return false;
                }
                    
                switch (_currentPage)
                {
                   

                    // Home and login both step back to the landing screen with a pop animation.
                    case "HOME":
                    case "LOGIN":
                        // Else move back one page

                        _currentPage = "LANDING";
                        GoToLandingScreen(ETransitionType.PopView);

                        // Force garbage collection
                        GC.Collect();

                        break;

                    // Any other page, such as a category list or a competition, returns to home
                    // through HandleLogin, which pushes the home screen.
                    default:
                        // Else move back one page
                        _currentPage = "HOME";
                        HandleLogin();

                        break;
                }

                return true;
            }
            
            return true;
        }

        /// <summary>
        /// Orientation is delegated to the platform implementation of IOrientation registered with
        /// DependencyService.
        /// </summary>
        private void setPortrait()
        {
            DependencyService.Get<IOrientation>().SetPortrait();
        }

        public void setLandscape()
        {
            DependencyService.Get<IOrientation>().SetLandscape();
        }

   



        /// <summary>
        /// After the swap, the list that was on screen becomes inactive and the other one becomes
        /// the list to clear and fill.
        /// </summary>
        public void SwapActiveVideoList()
        {
            VideoList swap = _inactiveVideoList;
            _inactiveVideoList = _activeVideoList;
            _activeVideoList = swap;
        }

        /// <summary>
        /// Shared by the login screen's OnLogin event and hardware back; both push the home screen.
        /// </summary>
        private async void HandleLogin()
        {
            await GoToHomeScreen(ETransitionType.PushView);
          
        }

        /// <summary>
        /// Resetting IsOpen after hiding keeps the burger button in step, so its next press opens
        /// the menu again.
        /// </summary>
        private async System.Threading.Tasks.Task HideDropDownMenu()
        {
            
               await _dropDownMenuView.Hide();
            
            _titleHeader.BurgerMenuButton.IsOpen = false;

        }

        private async void HandleSubMenuDismissIntent(System.Object sender, EventArgs e)
        {
            await _subMenu.Hide();
        }

        private async void HandleMenuItemClicked(System.Object sender, MenuItemClickedEventArgs e)
        {

            // Clearing the flag first keeps SetPage's busy check from dropping this click.
            _transitionOccurring = false;
            // Handle new menu item clicked

            if (e.MenuItem == MenuItem.More)
            {
                await ShowSubMenu();
            }
            else if(e.MenuItem == MenuItem.Logout) {

                // Forget remembered login
                if (LoginController.Instance.IsRemembered)
                {
                    await LoginController.Instance.ForgetToRememberWtf();
                }

                // Logout
                LoginController.Instance.LogOut();

                // Return to Landing screen
                await GoToLandingScreen(ETransitionType.PopView);
            }
            else
            {
                // Items other than More and Logout navigate through SetPage.
                await SetPage(e.MenuItem);
            }
        }

        private async void HandleSubMenuItemClicked(System.Object sender, MenuItemClickedEventArgs e)
        {
            // Handle sub menu item clicked
            await SetPage(e.MenuItem);
        }

        /// <summary>
        /// Shared paging state: currentVideoPage is 1-based, and numberOfVideoPages is set by
        /// PopulateVideos to the count rounded up to pages of eight.
        /// </summary>
        private static int currentVideoPage = 1;
        private static int numberOfVideos = 0;
        private static int numberOfVideoPages = 0;

        /// <summary>
        /// Moves forward only while below the last page and then reloads currentMenuItem. Example:
        /// on page 3 of 3 the page stays 3 and the same page is fetched again.
        /// </summary>
        public async void NextVideoSet()
        {


            if (currentVideoPage < numberOfVideoPages)
            {
                currentVideoPage += 1;
            }
            await SetPage(currentMenuItem);
        }

        public async void LastVideoSet()
        {


            if (currentVideoPage > 1)
            {
                currentVideoPage -= 1;
            }
            await SetPage(currentMenuItem);
        }




        /// <summary>
        /// The task is started without being awaited, so OnStart returns before the login check
        /// finishes.
        /// </summary>
        protected override void OnStart()
        {
            OnStartTask();
        }

        /// <summary>
        /// A remembered login is tried first; on success home is shown without animation, otherwise
        /// the landing screen is shown.
        /// </summary>
        private async Task OnStartTask()
        {
            if (LoginController.Instance.IsRemembered)
            {
                // Attempt to login using cached credentials
                if (await LoginController.Instance.LoginWithCached())
                {
                    // Dismiss landing screen and go to homescreen
                    await GoToHomeScreen(ETransitionType.None);
                    return;
                }
            }

            // If we still get here then go to landing screen
            await GoToLandingScreen(ETransitionType.None);
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
        }

        private void SwitchMainMenuItem(MenuItem newMenuItem)
        {
            _footerMenu.SetMenuItem(newMenuItem);
        }

        /// <summary>
        /// The sub-menu selection is set for every item, even those outside SubMenuItems, and the
        /// sub-menu is then hidden.
        /// </summary>
        private async Task SwitchSubMenuItem(MenuItem newMenuItem)
        {
            if (SubMenuItems.Contains(newMenuItem))
            {
                SwitchMainMenuItem(MenuItem.More);
            }

            _subMenu.SetSelected(newMenuItem);

            await HideSubMenu();
        }

        private async Task ShowSubMenu()
        {
            await _subMenu.Show();
        }

        private async Task HideSubMenu()
        {
            await _subMenu.Hide();
        }

        // VIEW TRANSITIONS

        private async Task GoToLandingScreen(ETransitionType transition)
        {

            // The burger menu is disabled on the landing screen and enabled again by
            // GoToHomeScreen.
            _titleHeader.BurgerMenuButton.IsEnabled = false;

            // Set background to landing background
            _backgroundView.SetImageSource(OBLELINImage.GetImageSource(EImage.LoginBackground));
            _backgroundView.IsEnabled = true;

            // Hide logo, title bar and footer
            SetScreenLayout(EScreenLayout.None);
            
            _currentPage = "LANDING";

            // None replaces the content with no animation, as at startup; Pop and Push animate
            // from the current view.
            switch (transition)
            {
                case ETransitionType.None:
                    ChangeContentView(_landingScreenView.Content);
                    break;

                case ETransitionType.PopView:
                    await TransitionPop(_landingScreenView.Content);
                    break;

                case ETransitionType.PushView:
                    await TransitionPush(_landingScreenView.Content);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Clearing first means no earlier view stays in the content grid beside the new one.
        /// </summary>
        private void ChangeContentView(View view)
        {
            _pageContent.Children.Clear();
            _pageContent.Children.Add(view);

            _currentActiveView = view;
        }

        /// <summary>
        /// The content transition is started first. Layout and header changes then run alongside
        /// it, and everything is awaited together. Example: Logo | StatusBar gives row heights 20,
        /// 90, 0, star, 0, which hides the title bar and the footer.
        /// </summary>
        private async Task GoToHomeScreen(ETransitionType transition)
        {
            _currentPage = "HOME";

            _dropDownMenuView.SetActiveMenuItem(MenuItem.Home);

            // Collect transition tasks
            List<Task> transitionTasks = new List<Task>();

            switch (transition)
            {
                case ETransitionType.None:
                    ChangeContentView(_homeScreenView.Content);
                    break;

                case ETransitionType.PopView:
                    transitionTasks.Add(TransitionPop(_homeScreenView.Content));
                    break;

                case ETransitionType.PushView:
                    transitionTasks.Add( TransitionPush(_homeScreenView.Content));
                    break;

                default:
                    break;
            }
            // Hide back button and show logo, status bar
            SetScreenLayout(EScreenLayout.Logo | EScreenLayout.StatusBar);

            _titleHeader.BurgerMenuButton.IsEnabled = true;

            // Hide back button
            transitionTasks.Add(_titleHeader.HideBackButton());
            transitionTasks.Add(_titleHeader.HideNextButton());

            await Task.WhenAll(transitionTasks);

            // The background is turned off only after every transition task has finished.
            _backgroundView.IsEnabled = false;



            _transitionOccurring = false;
        }

        /// <summary>
        /// Shows status bar, logo and title bar but not the footer, and wires the back button to
        /// pop back to the landing screen.
        /// </summary>
        private async Task GoToLoginScreen()
        {
            // Remove navigation buttons
            await _titleHeader.HideBackButton();
            await _titleHeader.HideNextButton();

            // Set background to landing background
            _backgroundView.SetImageSource(OBLELINImage.GetImageSource(EImage.LoginBackground));
            _backgroundView.IsEnabled = true;

            // Hide Logo, enable TitleBar
            SetScreenLayout(EScreenLayout.Logo | EScreenLayout.TitleBar | EScreenLayout.StatusBar);
            _titleHeader.IsBurgerMenuEnabled = false;

            _currentPage = "LOGIN";

            await Task.WhenAll( TransitionPush(_loginScreenView.Content),
                                _titleHeader.ShowBackButton(async () => { await GoToLandingScreen(ETransitionType.PopView); }), 
                                _titleHeader.SetHeaderText("LOGIN"));
        }

        /// <summary>
        /// Same step as NextVideoSet, but reloads the given item instead of currentMenuItem.
        /// </summary>
        private async Task GoToNextVideoPage(MenuItem menuItem)

        {
            if (currentVideoPage < numberOfVideoPages)
            {
                currentVideoPage += 1;
            }
            await SetPage(menuItem);
        }

        private async Task GoToLastVideoPage(MenuItem menuItem)

        {
            if (currentVideoPage > 1)
            {
                currentVideoPage -= 1;
            }
            await SetPage(menuItem);
        }




        /// <summary>
        /// The navigation buttons are hidden on every call, before the early returns. A Home click
        /// while already on "HOME" and any call during a transition end here without changing
        /// anything.
        /// </summary>
        private async Task SetPage(MenuItem menuItem)
        {
            if (_titleHeader != null)
            {
                await _titleHeader.HideBackButton();
                await _titleHeader.HideNextButton();
            }
            


            if (_currentPage == "HOME" && menuItem == MenuItem.Home)
            {
                return;
            }

            if (_transitionOccurring)
            {
                return;

            }

          



            // Only non-home pages show the loading indicator, which TransitionPush hides once the
            // new view has faded in.
            if (menuItem != MenuItem.Home)
            {
                // Show loading symbol
                Device.BeginInvokeOnMainThread(() => _titleHeader.ShowLoading());
                _transitionOccurring = true;
            }

            _currentPage = menuItem.Text;

            List<Task> transitionTasks = new List<Task>
            {
                _titleHeader.SetHeaderText(menuItem),

                UpdateMenuStates(menuItem)
            };

            // Competition screens fill the competition list, Home pushes the home screen, and
            // every other item loads its category's videos.
            if (menuItem.CompetitionScreen)
            {
                transitionTasks.Add(PopulateCompetitions());
            }
            else if (menuItem == MenuItem.Home)
            {
                transitionTasks.Add(GoToHomeScreen(ETransitionType.PushView));
            }
            else
            {
                transitionTasks.Add(PopulateVideos(menuItem));
            }
            _transitionOccurring = false;

            await Task.WhenAll(transitionTasks);
            _transitionOccurring = false;
        }

        /// <summary>
        /// Keeps the drop-down, the footer and the sub-menu showing the same selected item.
        /// </summary>
        private async Task UpdateMenuStates(MenuItem menuItem)
        {
            _dropDownMenuView.SetActiveMenuItem(menuItem);
            SwitchMainMenuItem(menuItem);
            await SwitchSubMenuItem(menuItem);
        }

        /// <summary>
        /// Resets to page 1, fetches up to 100 competition items, rebuilds the list and pushes it.
        /// Each item becomes a VideoData in the same way as in PopulateVideos.
        /// </summary>
        private async Task PopulateCompetitions()
        {
            currentVideoPage = 1;
            // The page count below is shared, so the next category list counts its own again.
            currentMenuItem = MenuItem.Competitions;
            SetScreenLayout(EScreenLayout.All);

            var videos = await ApiService.GetVideosTest("Competitions", currentVideoPage, 100);
            numberOfVideos = videos.Count;
            numberOfVideoPages = numberOfVideos / 8;

            _competitionList.Clear();

            foreach (evsaza.ApiModels.Video x in videos)
            {


                VideoData videoData = new VideoData
                {
                    ImageUrl = x.Host.Thumbnail,
                    Title = x.Title,
                    VideoId = x.Id
                };



                try
                {
                    // Expects minutes and seconds, for example "12:07" becomes 12 min 7 s; a value
                    // in another form throws, the exception is swallowed, and Length keeps its
                    // default.
                    videoData.Length = TimeSpan.ParseExact(x.Length, "mm':'ss", null);
                }
                catch (Exception e) { }

                try
                {
                    videoData.Date = x.Date.ToString("dd-MM-yyyy");
                }
                catch (Exception e) { }

                videoData.Description = "";
                videoData.Link = x.Host.Url;


                if (x.Links != null)
                {
                    if (x.Links.Sd?.FirstOrDefault() != null)
                    {
                        videoData.Link = x.Links.Sd[0].Link;
                    }
                }




                _competitionList.AddCompetition(videoData);

            }

            // UpdateView is posted to the main thread because this code may resume after the await
            // on another thread.
            Device.BeginInvokeOnMainThread(_competitionList.UpdateView);

            // With "COMPLIST" as the page, hardware back returns to home.
            _currentPage = "COMPLIST";

            await TransitionPush(_competitionList.Content);




            _backgroundView.IsEnabled = false;
            _transitionOccurring = false;
        }

        /// <summary>
        /// Reloads currentMenuItem at currentVideoPage without recounting pages and without
        /// changing the navigation buttons.
        /// </summary>
        private async Task PopulateMoreVideos()
        {
            if (!currentMenuItem.InvokesVideoPopulation)
                return;

            // Fading out before the swap hides the old content; TransitionPush fades the new view
            // back in afterwards.
            await _currentActiveView.FadeTo(0, CONTENT_DISABLER_FADE_TIME);

            SwapActiveVideoList();
            _activeVideoList.ClearVideos();

            var videos = await ApiService.GetVideosTest($"{currentMenuItem.Text}", currentVideoPage, 8);






            foreach (evsaza.ApiModels.Video x in videos)
            {


                VideoData videoData = new VideoData();


                videoData.ImageUrl = x.Host.Thumbnail;
                videoData.Title = x.Title;
                videoData.VideoId = x.Id;
                try
                {
                    videoData.Length = TimeSpan.ParseExact(x.Length, "mm':'ss", null);
                }
                catch (Exception e) { }

                try
                {
                    videoData.Date = x.Date.ToString("dd-MM-yyyy");
                }
                catch (Exception e) { }

                videoData.Description = "";
                videoData.Link = x.Host.Url;


                if (x.Links != null)
                {
                    if (x.Links.Sd?.FirstOrDefault() != null)
                    {
                        videoData.Link = x.Links.Sd[0].Link;
                    }
                
                }


                _activeVideoList.AddVideo(videoData);

            }

            Device.BeginInvokeOnMainThread(_activeVideoList.UpdateView);

            _currentPage = "ACTIVEVIDEOLIST";

            await TransitionPush(_activeVideoList.Content);

            SetScreenLayout(EScreenLayout.All);

            _backgroundView.IsEnabled = false;
            _transitionOccurring = false;
        }

        /// <summary>
        /// Selecting the same item again keeps currentVideoPage, which is how the next and back
        /// buttons reload; a different item resets to page 1 and recounts the pages.
        /// </summary>
        private async Task PopulateVideos(MenuItem menuItem)
        {


            await Task.WhenAll(_titleHeader.HideBackButton(), _titleHeader.HideNextButton());

            bool samePage = false;

            if (currentMenuItem != menuItem)
            {
                currentVideoPage = 1;
                samePage = false;
            }
            else
            {
                samePage = true;
            }
            currentMenuItem = menuItem;

            // Items that do not load videos return here, after currentMenuItem has already been
            // updated.
            if (!menuItem.InvokesVideoPopulation)
                return;

            await _currentActiveView.FadeTo(0, CONTENT_DISABLER_FADE_TIME);

            SwapActiveVideoList();
            _activeVideoList.ClearVideos();




            if (!samePage)
            {
                // The count comes from one request for page 1 with size 10000, and the page count
                // is rounded up. Example: 20 videos give (20 + 7) / 8 = 3 pages, 16 give 2, and 0
                // give 0.
                var getPageCountVideos = await ApiService.GetVideosTest($"{menuItem.Text}",1, 10000);
                numberOfVideos = getPageCountVideos.Count;
                numberOfVideoPages = (numberOfVideos + 7) / 8;
            }
            
            // Next appears only when there is a later page, and back only after the first. Both
            // set the header to, for example, "Matches 2/3", so a middle page gets both buttons
            // and the same text.
            if (numberOfVideoPages > 1)
            {
                if (currentVideoPage < numberOfVideoPages)
                {
                    await Task.WhenAll(_titleHeader.ShowNextButton(async () => { await GoToNextVideoPage(currentMenuItem); }),
                                        _titleHeader.SetHeaderText($"{menuItem.Text}" + " " + currentVideoPage + "/" + numberOfVideoPages));
                }
            }
            if (currentVideoPage > 1)
            {
                await Task.WhenAll(_titleHeader.ShowBackButton(async () => { await GoToLastVideoPage(currentMenuItem); }),
                                    _titleHeader.SetHeaderText($"{menuItem.Text}" + " " + currentVideoPage + "/" + numberOfVideoPages));
            }



            // Fetches only the current page, eight videos at a time.
            var videos = await ApiService.GetVideosTest($"{menuItem.Text}",currentVideoPage, 8);






            foreach (evsaza.ApiModels.Video x in videos)
            {


                VideoData videoData = new VideoData();


                videoData.ImageUrl = x.Host.Thumbnail;
                videoData.Title = x.Title;
                videoData.VideoId = x.Id;
                try
                {
                    videoData.Length = TimeSpan.ParseExact(x.Length, "mm':'ss", null);
                }
                catch (Exception e) { }

                try
                {
                    videoData.Date = x.Date.ToString("dd-MM-yyyy");
                }
                catch (Exception e) { }

                videoData.Description = "";
                videoData.Link = x.Host.Url;


                // Where SD links exist, the first one replaces the host URL as the playback link.
                if (x.Links != null) { 
                    if (x.Links.Sd?.FirstOrDefault() != null)
                    {
                        videoData.Link = x.Links.Sd[0].Link;
                    }
                }



                _activeVideoList.AddVideo(videoData);

            }

            Device.BeginInvokeOnMainThread(_activeVideoList.UpdateView);

            _currentPage = "ACTIVEVIDEOLIST";

            // The page is marked before the push; the full layout is restored only after the push
            // has finished.
            await TransitionPush(_activeVideoList.Content);


            SetScreenLayout(EScreenLayout.All);


            _backgroundView.IsEnabled = false;
            _transitionOccurring = false;
        }

        /// <summary>
        /// Returns at once if another transition is running. The new view is added beside the
        /// current one and animated in, then the old view is removed and its TranslationX is reset
        /// so it sits normally if shown again. The flag is cleared before the new view fades in and
        /// the loading indicator is hidden.
        /// </summary>
        private async Task TransitionPush(View newView)
        {
            if (_transitionOccurring)
                return;
            if (_currentActiveView == null)
                _currentActiveView = _pageContent.Children[0];
            _transitionOccurring = true;

             _lastView = _currentActiveView;
             _pageContent.Children.Add(newView);



            await Transition.ChangeView(_currentActiveView, newView, ETransitionType.PushView);

            _currentActiveView = newView;
            _pageContent.Children.Remove(_lastView);
            _lastView.TranslationX = 0;
            _transitionOccurring = false;
            await _currentActiveView.FadeTo(1, 150);
            _titleHeader.HideLoading();
            GC.Collect();
        }

        /// <summary>
        /// Same steps as TransitionPush with the pop animation, but without the fade-in or hiding
        /// the loading indicator.
        /// </summary>
        private async Task TransitionPop(View newView)
        {
            if (_transitionOccurring)
                return;
            if (_currentActiveView == null)
                _currentActiveView = _pageContent.Children[0];
            _transitionOccurring = true;

             _lastView = _currentActiveView;
            _pageContent.Children.Add(newView);

            await Transition.ChangeView(_currentActiveView, newView, ETransitionType.PopView);

            _currentActiveView = newView;
            _pageContent.Children.Remove(_lastView);
            _lastView.TranslationX = 0;
            _transitionOccurring = false;
            GC.Collect();
           
            
        }

        /// <summary>
        /// The first child is taken as the active view. If that is the competition list, its scroll
        /// position is passed to Populate; the push and the back button then run together.
        /// </summary>
        private async Task ShowCompetition(CompetitionView competitionView)
        {
            _currentActiveView = _pageContent.Children[0];
            _currentPage = "COMPMAIN";
            double scrollY = 0;

            if (_currentActiveView == _competitionList.Content)
            {
                scrollY = _competitionList.Content.ScrollY;
            }

            _competitionMainView.Populate(competitionView.VideoData, scrollY);


            await Task.WhenAll(TransitionPush(_competitionMainView.Content),
                                _titleHeader.ShowBackButton(async () => { await TransitionFromCompetitionSingleToList(); }));
        }


        private async void HandleCompetitionClicked(CompetitionView competitionView)
        {
            await ShowCompetition(competitionView);

        }

        /// <summary>
        /// Hides the back button while popping back to the competition list, which keeps its
        /// contents from the last population.
        /// </summary>
        private async Task TransitionFromCompetitionSingleToList()
        {
            await Task.WhenAll(_titleHeader.HideBackButton(), TransitionPop(_competitionList.Content));
        }

        /// <summary>
        /// Null until the first population; PopulateVideos compares against it to decide whether to
        /// recount pages.
        /// </summary>
        private static MenuItem currentMenuItem = null;

        /// <summary>
        /// Collapses each optional row to height 0 when its flag is absent. The content row is
        /// star-sized and takes the freed space. Rows are addressed by ELayoutIndex, so the row
        /// order in the constructor must stay the enum's order.
        /// </summary>
        private void SetScreenLayout(EScreenLayout screenLayout)
        {
            _currentScreenLayout = screenLayout;

            // Status Bar
            _mainGrid.RowDefinitions[(int)ELayoutIndex.StatusBar].Height = (screenLayout & EScreenLayout.StatusBar) != 0 ? ROW_HEIGHT_STATUS_BAR : 0;

            // Logo
            bool showLogo = (screenLayout & EScreenLayout.Logo) != 0;

            // The row height and the header's own logo display are switched together so they stay
            // consistent.
            _mainGrid.RowDefinitions[(int)ELayoutIndex.Logo].Height = showLogo ? ROW_HEIGHT_LOGO : 0;

            if (showLogo)
            {
                _titleHeader.DisplayLogo();
            }
            else
            {
                _titleHeader.HideLogo();
            }

            // Title Bar
            _mainGrid.RowDefinitions[(int)ELayoutIndex.TitleBar].Height = (screenLayout & EScreenLayout.TitleBar) != 0 ? ROW_HEIGHT_TITLE_BAR : 0;

            // Footer Menu
            _mainGrid.RowDefinitions[(int)ELayoutIndex.FooterMenu].Height = (screenLayout & EScreenLayout.FooterMenu) != 0 ? ROW_HEIGHT_FOOTER_MENU : 0;
        }

        /// <summary>
        /// The overlays are made visible and enabled before fading in, so the fade can be seen and
        /// taps land on the overlays straight away.
        /// </summary>
        private async Task DisableFooterAndContent()
        {
            _footerDisabler.IsEnabled = true;
            _footerDisabler.IsVisible = true;
            _contentDisabler.IsEnabled = true;
            _contentDisabler.IsVisible = true;
            

            // Fade in
            await Task.WhenAll(_contentDisabler.FadeTo(OVERLAY_OPACITY, CONTENT_DISABLER_FADE_TIME),
                               _footerDisabler.FadeTo(OVERLAY_OPACITY, CONTENT_DISABLER_FADE_TIME));
        }

        /// <summary>
        /// The reverse order applies: fade out first, then hide and disable, so the fade-out can be
        /// seen.
        /// </summary>
        private async Task EnableFooterAndContent()
        {
            // Fade out
            await Task.WhenAll(_contentDisabler.FadeTo(0, CONTENT_DISABLER_FADE_TIME),
                               _footerDisabler.FadeTo(0, CONTENT_DISABLER_FADE_TIME));

            _footerDisabler.IsEnabled = false;
            _footerDisabler.IsVisible = false;

            _contentDisabler.IsEnabled = false;
            _contentDisabler.IsVisible = false;
        }

        /// <summary>
        /// Login opens the login screen; Subscribe opens the subscription page outside the app
        /// through Device.OpenUri.
        /// </summary>
        private async void HandleLandingScreenButtonClicked(LandingScreenButtonModel model)
        {
            if (model == LandingScreenButtonModel.Login)
            {
                await GoToLoginScreen();
            }
            else if (model == LandingScreenButtonModel.Subscribe)
            {
                Device.OpenUri(new System.Uri("http://www.club.example/streaming/#streaming-products-container"));
            }
        }


        public bool isVideoPlaying()
        {
            return _playingVideo;
        }

        /// <summary>
        /// Adds the player on top of _rootGrid, over the whole page. If a video is already playing
        /// it returns without starting another, and the playing view stays the static reference.
        /// </summary>
        public async Task PlayEmbeddedVideo(VideoData videoData)
        {
            string url = videoData.Link;
            // A blank link returns before any player is created.
            if (string.IsNullOrWhiteSpace(videoData.Link))
            {
                return;
            }
            



            if (!string.IsNullOrWhiteSpace(url)) {
            
           
            if (_playingVideo) {
                    return;
            }

            // A new VideoView is created for each playback and kept in the static field that the
            // stop methods use.
            _videoView = new VideoView();
            _videoView.Init();

                // The flag is set before Play, so a second call made while Play runs returns
                // early.
                _playingVideo = true;
            try
            {
                _videoView.Play(url);
            }
            catch (Exception)
            {
                // The caller may fall back to another player; a later embedded play must not
                // find the flags still set.
                _playingVideo = false;
                playingVideo = false;
                throw;
            }
            

            List<Task> transitionTasks = new List<Task>();
                


            // The player view is added to the root grid after Play returns, which puts it above
            // every other layer.
            _rootGrid.Children.Add(_videoView.Content);
                
            await Task.WhenAll(transitionTasks);

            }
        }


       /// <summary>
       /// Does the same as the static StopEmbeddedVideo.
       /// </summary>
       public void StopEmbeddedVideo2()
        {

            if (!_playingVideo)
            {
                return;
            }
            _videoView.StopAndClose();
            _rootGrid.Children.Remove(_videoView.Content);
            _playingVideo = false;
        }

     
        /// <summary>
        /// Same stop sequence as StopEmbeddedVideo; the awaited empty WhenAll completes at once.
        /// </summary>
        public async Task StopVideo()
        {
            if (!_playingVideo)
            {

                return;
            }
            _videoView.StopAndClose();
            await Task.WhenAll(new List<Task>());
            _rootGrid.Children.Remove(_videoView.Content);
            _playingVideo = false;




        }

        /// <summary>
        /// Only signed-in users are checked. CanWatch is awaited, so the calling thread is free while
        /// the request runs. If embedded playback throws, the link is opened externally through
        /// PlayVideo instead.
        /// </summary>
        private async void HandleThumbnailClicked(VideoData videoData)
        {

            if (currentUser != null)
            {
                // The user id is converted to an int for the permission request.
                var canWatch = App.ApiService.CanWatch(videoData.VideoId, System.Convert.ToInt32(currentUser.Id));
                if (await canWatch)
                {

                    try
                    {
                        await PlayEmbeddedVideo(videoData);
                    }
                    catch (Exception e)
                    {
                        PlayVideo(videoData);
                    }



                }
                else
                {

                    // DisplayAlert returns true when "Subscribe" is chosen, which opens the
                    // subscription page.
                    bool decision = await content.DisplayAlert("SORRY", "You do not have permission to view this video. Please subscribe to access this content. Do that now?", "Subscribe", "No thanks");

                    if (decision)
                    {

                        Device.OpenUri(new System.Uri("http://www.club.example/streaming/#streaming-products-container"));
                    }



                }
            }
            else
            {


                await content.DisplayAlert("SORRY", "You are not logged in. Please login to view this content.", "OK");

            }
        }



        /// <summary>
        /// Goes through the static content page, so it works only after the constructor has created
        /// that page.
        /// </summary>
        public static async Task DisplayAlert(string title, string text, string buttontext)
        {
           await showAlert(title, text, buttontext);
           
        } 

        private static async Task showAlert(string title, string text, string buttontext)
        {
            await content.DisplayAlert(title, text, buttontext);
        }

        /// <summary>
        /// Same flow as the VideoData overload, taking the data from the thumbnail; which overload
        /// a list event binds to depends on that event's delegate type.
        /// </summary>
        private async void HandleThumbnailClicked(VideoThumbnail thumbnail)
        {


            if (currentUser != null) {
                var canWatch = App.ApiService.CanWatch(thumbnail.VideoData.VideoId, System.Convert.ToInt32(currentUser.Id));
                if (await canWatch)
                {

                    try
                    {
                        await PlayEmbeddedVideo(thumbnail.VideoData);
                    }
                    catch (Exception e)
                    {
                        PlayVideo(thumbnail.VideoData);
                    }



                }
                else
                {

                    bool decision = await content.DisplayAlert("SORRY", "You do not have permission to view this video. Please subscribe to access this content. Do that now?", "Subscribe", "No thanks");

                    if (decision)
                    {

                        Device.OpenUri(new System.Uri("http://www.club.example/streaming/#streaming-products-container"));
                    }



                }
            }
            else {


                await content.DisplayAlert("SORRY", "You are not logged in. Please login to view this content.", "OK");

            }
        }

        /// <summary>
        /// Opens the link outside the app; a blank link returns, and new Uri throws for a string
        /// that is not an absolute URI.
        /// </summary>
        private void PlayVideo(VideoData videoData)
        {

            if (string.IsNullOrWhiteSpace(videoData.Link))
            {
                return;
            }

            Device.OpenUri(new Uri(videoData.Link));
        }


        /// <summary>
        /// The playback flag used by the play and stop methods and by the iOS orientation check in
        /// globalUpdate.
        /// </summary>
        private static bool _playingVideo = false;
        private static int _updateTick = 0;


        /// <summary>
        /// _updateTick counts 0 to 4. The fifth call sees 4, re-allows footer clicks and resets it,
        /// so at 500 ms this happens every 2.5 s. On iOS each tick sets landscape while video plays
        /// and portrait otherwise. Returning true keeps the timer running.
        /// </summary>
        public static bool globalUpdate()
        {
            if (!(_updateTick >= 4))
            {
                _updateTick++;
            } else
            {
                if (!_allowFooterClick)
                {
                    _allowFooterClick = true;
                }
                _updateTick = 0;
            }
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Stuff that iOS does
                    if (_playingVideo)
                    {
                        DependencyService.Get<IOrientation>().SetLandscape();

                    }
                    else
                    {
                        DependencyService.Get<IOrientation>().SetPortrait();

                    }
                    break;
                case Device.Android:
                    // Stuff that Android does

                    break;
                case "WinPhone":
                    // Stuff that Windows Phones do
                    break;
            }
            return true;
        }

        public static bool ForcePortrait()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Stuff that iOS does

                    break;
                case Device.Android:
                    // Stuff that Android does

                    break;
                case "WinPhone":
                    // Stuff that Windows Phones do
                    break;
            }
            return true;
        }

        }
}
