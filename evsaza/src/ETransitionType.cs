/*
 * Kind of view transition: none, pushing a view or popping one.
 */
namespace evsaza
{
    public enum ETransitionType
    {
        None,
        PushView,
        PopView
    }
}
