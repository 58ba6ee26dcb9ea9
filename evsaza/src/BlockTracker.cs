/*
 * Keeps a process-wide set of block reasons as bit flags and raises events when the set changes.
 * SetFlags adds flags and UnsetFlags removes them; neither raises anything when the set ends up
 * unchanged.
 */
namespace evsaza
{
    public static class BlockTracker
    {
        public delegate void BlockedStateMutationDelegate(EBlockReason preMutation, EBlockReason postMutation);

        public static event BlockedStateMutationDelegate OnBlockedStateMutation;
        public static event BlockedStateMutationDelegate OnBecomeBlocked;
        public static event BlockedStateMutationDelegate OnBecomeFree;

        public static EBlockReason Reasons { get; private set; }
        public static bool IsBlocked => Reasons != EBlockReason.None;

        public static void SetFlags(EBlockReason reasons)
        {
            EBlockReason preMutation = Reasons;
            Reasons |= reasons;

            if (preMutation == Reasons) { return; }

            OnPostFlagMutation(preMutation, Reasons);
        }

        public static void UnsetFlags(EBlockReason reasons)
        {
            EBlockReason preMutation = Reasons;
            Reasons &= ~reasons;

            if (preMutation == Reasons) { return; }

            OnPostFlagMutation(preMutation, Reasons);
        }

        /// <summary>
        /// OnBlockedStateMutation fires on every change, while the other two fire only on a
        /// crossing to or from None. With one reason set, adding a second fires only
        /// OnBlockedStateMutation; clearing both later fires it and then OnBecomeFree.
        /// </summary>
        private static void OnPostFlagMutation(EBlockReason preMutation, EBlockReason postMutation)
        {
            OnBlockedStateMutation?.Invoke(preMutation, postMutation);

            if (preMutation != EBlockReason.None && postMutation == EBlockReason.None)
            {
                OnBecomeFree?.Invoke(preMutation, postMutation);
            }
            else if (preMutation == EBlockReason.None && postMutation != EBlockReason.None)
            {
                OnBecomeBlocked?.Invoke(preMutation, postMutation);
            }
        }
    }
}
