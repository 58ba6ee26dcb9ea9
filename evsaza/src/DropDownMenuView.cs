/*
 * A vertical menu panel with one item view per entry in a fixed list and white dividers between
 * them. It slides down from above the screen to show and back up to hide. Clicking an item makes
 * it active and re-raises its MenuItem through OnMenuItemSelected. Show and Hide share IsShown and
 * _isTransitionInProgress, so a call made mid-animation or in the wrong state returns without
 * doing anything; callers can check CanTransition first. Initialize must run before any other
 * member and leaves the panel hidden and disabled.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace evsaza
{
    public class DropDownMenuView
    {
        /// <summary>
        /// Milliseconds, the unit TranslateTo takes for its length.
        /// </summary>
        const uint TRANSITION_TIME = 250;

        /// <summary>
        /// The order of this array is the order in which items are shown.
        /// </summary>
        static readonly MenuItem[] _menuItems = new[] 
        {
            MenuItem.Home,
            MenuItem.MostRecent,
            MenuItem.Matches,
            MenuItem.Interviews,
            MenuItem.Features,
            MenuItem.Classic,
            MenuItem.Competitions,
            MenuItem.Logout
        };

        DropDownMenuItemView[] _itemViews;
        bool _isTransitionInProgress;

        public Grid Content { get; private set; }
        public bool IsShown { get; private set; }
        public MenuItem ActiveMenuItem { get; private set; }

        public event Action OnShow;
        public event Action OnHide;

        public bool CanTransition { get { return !_isTransitionInProgress; } }

        public event Action<MenuItem> OnMenuItemSelected;

        public void Initialize()
        {
            Content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = OBLELINColor.PrimaryBlue
            };

            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = 20,
                Margin = 0
            };

            Content.Children.Add(stackLayout);

            // Index-aligned with _menuItems: _itemViews[i] shows _menuItems[i].
            _itemViews = new DropDownMenuItemView[_menuItems.Length];

            for (int i = 0; i < _menuItems.Length; i++)
            {
                _itemViews[i] = new DropDownMenuItemView();
                _itemViews[i].OnClicked += HandleItemViewClicked;
                _itemViews[i].Initialize(_menuItems[i]);

                stackLayout.Children.Add(_itemViews[i].Content);

                // Dividers go only between items, so the 8 entries get 7 dividers.
                if (i != _menuItems.Length - 1)
                {
                    var dividerBox = Prefabs.CreateDivider(DividerType.Horizontal, Color.White);
                    dividerBox.Margin = 0;
                    stackLayout.Children.Add(dividerBox);
                }
            }

            // OnHide fires here only for handlers attached before Initialize was called.
            HideInstantly();
        }

        public void SetActiveMenuItem(MenuItem menuItem)
        {
            ActiveMenuItem = menuItem;

            for (int i = 0; i < _itemViews.Length; i++)
            {
                // Each item equal to the argument becomes active and every other item inactive, so
                // a value not in the list clears all highlights.
                _itemViews[i].IsActive = _itemViews[i].MenuItem == menuItem;
            }
        }

        void HandleItemViewClicked(DropDownMenuItemView itemView)
        {
            // Highlight and ActiveMenuItem are updated before listeners are told, so they already
            // reflect the choice.
            SetActiveMenuItem(itemView.MenuItem);
            OnMenuItemSelected?.Invoke(itemView.MenuItem);
        }

        public async Task Show()
        {
            if (IsShown || _isTransitionInProgress)
                return;

            // Raised before the flags change and before the animation starts.
            OnShow?.Invoke();
            
            _isTransitionInProgress = true;
            // Set at the start, so IsShown is already true while the panel is still sliding in.
            IsShown = true;

            // Made visible and enabled before the slide, so the movement itself can be seen.
            Content.IsVisible = true;
            Content.IsEnabled = true;

            await Content.TranslateTo(0, 0, TRANSITION_TIME);

            _isTransitionInProgress = false;
        }

        public async Task Hide()
        {
            if (!IsShown || _isTransitionInProgress)
                return;

            OnHide?.Invoke();

            _isTransitionInProgress = true;
            IsShown = false;

            // Slides up by one full screen height. The panel is hidden and disabled only after the
            // animation ends, while IsShown is already false during it.
            await Content.TranslateTo(0, -Metrics.ScreenHeightPx, TRANSITION_TIME);

            Content.IsVisible = false;
            Content.IsEnabled = false;

            _isTransitionInProgress = false;
        }

        void HideInstantly()
        {
            Content.IsVisible = false;
            Content.IsEnabled = false;

            Content.TranslationY = -Metrics.ScreenHeightPx;
            OnHide?.Invoke();
        }
    }
}
