/*
 * Contract with two calls, one switching to portrait orientation and one to landscape.
 */
namespace evsaza
{
    public interface IOrientation
    {
        void SetPortrait();
        void SetLandscape();
    }
}
