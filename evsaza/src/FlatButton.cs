/*
 * Button subclass adding nothing: an empty constructor and no members of its own.
 */
using Xamarin.Forms;

namespace evsaza
{
    public class FlatButton : Button
    {
        public FlatButton()
        {
        }
    }
}
