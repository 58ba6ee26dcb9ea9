/*
 * Animates a swap between two views by sliding both of them horizontally by one screen width at
 * the same time, using 100 ms linear moves. A push slides the new view in from the right and the
 * old one out to the left, and a pop mirrors this.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evsaza
{
    public static class Transition
    {
        private const int TRANSITION_TIME = 100;

        public static async Task ChangeView( View viewToHide, View viewToShow, ETransitionType transitionType )
        {
            switch(transitionType)
            {
                case ETransitionType.PushView:
                    // Both slides run together, and ChangeView completes when the slower one ends;
                    // any other transition type falls through the switch with no animation.
                    await Task.WhenAll(ShowViewFromRight(viewToShow), HideViewToLeft(viewToHide));
                    break;
                case ETransitionType.PopView:
                    await Task.WhenAll(ShowViewFromLeft(viewToShow), HideViewToRight(viewToHide));
                    break;
            }
        }

        private static async Task HideViewToRight(View view)
        {
			await view.TranslateTo(Metrics.ScreenWidthPx, 0, TRANSITION_TIME, Easing.Linear);
        }

        private static async Task HideViewToLeft(View view)
        {
			await view.TranslateTo(-Metrics.ScreenWidthPx, 0, TRANSITION_TIME, Easing.Linear);
        }

        private static async Task ShowViewFromRight(View view)
        {
			// The view is placed off screen before it slides to 0, so it always enters from the
			// edge wherever it was left before.
			view.TranslationX = Metrics.ScreenWidthPx;
            await view.TranslateTo(0, 0, TRANSITION_TIME, Easing.Linear);
        }

        private static async Task ShowViewFromLeft(View view)
        {
            view.TranslationX = -Metrics.ScreenWidthPx;
            await view.TranslateTo(0, 0, TRANSITION_TIME, Easing.Linear);
        }
    }
}
