/*
 * VisualElement helpers. They compute a position by adding up X or Y values through the parent
 * chain, and apply translations given in dp after converting them with Metrics.Dp2Px.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evsaza
{
	public static class Extensions
	{
		public static double AbsoluteX(this VisualElement visualElement)
		{
			return Absolute(visualElement, ve => ve.X);
		}

		public static double AbsoluteY(this VisualElement visualElement)
		{
			return Absolute(visualElement, ve => ve.Y);
		}

		static double Absolute(this VisualElement visualElement, System.Func<VisualElement, double> getValue)
		{
			var v = getValue(visualElement);
			// Adds each ancestor's value but stops at an ancestor whose own parent is not a
			// VisualElement, so the topmost visual ancestor is left out. Example: Y 10 in a parent
			// at Y 30, inside a grandparent at Y 5 whose parent is not visual, gives 10 + 30 = 40.
			// Translations are never included.
			for (var element = visualElement.Parent as VisualElement; element != null && element.Parent is VisualElement; element = element.Parent as VisualElement)
			{
				v += getValue(element);
			}
			return v;
		}

		public static void TranslateInDpX(this VisualElement visualElement, int x)
		{
			visualElement.TranslationX = Metrics.Dp2Px(x);
		}

		public static void TranslateInDpY(this VisualElement visualElement, int y)
		{
			visualElement.TranslationY = Metrics.Dp2Px(y);
		}

		/// <summary>
		/// Same defaults as TranslateTo: a 250 ms length and a null easing, both passed straight
		/// through.
		/// </summary>
		public static async Task TranslateToInDp(
			this VisualElement visualElement,
			int x, int y, 
			uint length = 250, 
			Easing easing = null)
		{
			var elementX = Metrics.Dp2Px(x);
			var elementY = Metrics.Dp2Px(y);
			await visualElement.TranslateTo(elementX, elementY, length, easing);
		}
	}
}
