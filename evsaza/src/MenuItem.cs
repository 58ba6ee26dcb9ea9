/*
 * Describes the app's fixed menu entries as shared static instances, and packages a click on one
 * of them for event handlers. Each entry carries its caption, an optional layout width and icon,
 * the video category it filters by, and whether choosing it should trigger video population. All
 * properties have private setters, so their values are fixed once the constructors, or the
 * in-class initializer for Competitions, have run.
 */
using System;

namespace evsaza
{
    public class MenuItem
    {
        public string Text
        {
            get;
            private set;
        }

        public double Width
        {
            get;
            private set;
        }

        public string Icon
        {
            get;
            private set;
        }

        public EVideoCategory Categories
        {
            get;
            private set;
        }

        public bool InvokesVideoPopulation
        {
            get;
            private set;
        }

        public bool CompetitionScreen
        {
            get;
            private set;
        }

        /// <summary>
        /// Entries built with the long constructor carry a width and icon. Those from Classic
        /// onward use the short one, which leaves Width at 0 and Icon null. MORE passes false, so
        /// selecting it does not trigger video population.
        /// </summary>
        public static readonly MenuItem MostRecent = new MenuItem("MOST RECENT", 1.3, OBLELINImage.GetImageSource(EImage.MenuMostRecent), EVideoCategory.All, true);
        public static readonly MenuItem Matches = new MenuItem("MATCHES", 1.0, OBLELINImage.GetImageSource(EImage.MenuMatches), EVideoCategory.Match, true);
        public static readonly MenuItem Interviews = new MenuItem("INTERVIEWS", 1.2, OBLELINImage.GetImageSource(EImage.MenuInterviews), EVideoCategory.Interview, true);
        public static readonly MenuItem More = new MenuItem("MORE", 0.8, OBLELINImage.GetImageSource(EImage.MenuMore), EVideoCategory.All, false);
        public static readonly MenuItem Features = new MenuItem("FEATURES", 1.0, OBLELINImage.GetImageSource(EImage.MenuFeatures), EVideoCategory.Feature, true);
        public static readonly MenuItem Classic = new MenuItem("CLASSIC", EVideoCategory.Classic, true);
        /// <summary>
        /// CompetitionScreen can be set in this initializer only because it runs inside the class.
        /// It stays false on every other entry.
        /// </summary>
        public static readonly MenuItem Competitions = new MenuItem("COMPETITIONS", EVideoCategory.Competition, true) { CompetitionScreen = true };
        public static readonly MenuItem Home = new MenuItem("HOME", EVideoCategory.None, true);
        public static readonly MenuItem Logout = new MenuItem("LOGOUT", EVideoCategory.None, true);

        /// <summary>
        /// Categories defaults to None here, whereas the long constructor defaults it to All.
        /// </summary>
        public MenuItem(string text, EVideoCategory categories = EVideoCategory.None, bool invokesVideoPopulation = true)
        {
            InvokesVideoPopulation = invokesVideoPopulation;
            Categories = categories;
            Text = text;
        }

        /// <summary>
        /// Chains to the short constructor for the text, categories and population flag, then adds
        /// the width and icon.
        /// </summary>
        public MenuItem(string text, double width, string icon, EVideoCategory categories = EVideoCategory.All, bool invokesVideoPopulation = true) : this(text, categories, invokesVideoPopulation)
        {
            Width = width;
            Icon = icon;
        }
    }

    public class MenuItemClickedEventArgs : EventArgs
    {
        public MenuItem MenuItem
        {
            get;
            private set;
        }

        public EventArgs ClickedEventArgs
        {
            get;
            private set;
        }

        /// <summary>
        /// clickedEventArgs may be null when no underlying click event is passed along.
        /// </summary>
        public MenuItemClickedEventArgs(MenuItem menuItem, EventArgs clickedEventArgs = null)
        {
            MenuItem = menuItem;
            ClickedEventArgs = clickedEventArgs;
        }
    }
}
