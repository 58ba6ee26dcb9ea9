/*
 * Base page holding one Grid as Content; the constructor calls virtual Setup so subclasses build
 * their layout, and the transition hooks do nothing unless overridden.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evsaza
{
    public class GridPage
    {
        private readonly Grid _content = new Grid();
        public Grid Content => _content;

        public GridPage()
        {
            // Runs before any derived constructor body.
            Setup();
        }

        public virtual void Setup()
        {
            
        }

        public virtual async Task TransitionIn()
        {
            
        }

        public virtual async Task TransitionOut()
        {
            
        }

        public virtual void TransitionInImmediately()
        {
            
        }

        public virtual void TransitionOutImmediatley()
        {
            
        }
    }
}
