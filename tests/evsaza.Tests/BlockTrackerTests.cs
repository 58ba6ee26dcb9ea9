/*
 * Checks that BlockTracker raises its events only on changes of the combined state:
 * OnBecomeBlocked when the first reason is set, and OnBecomeFree when the last one is cleared.
 */
using System.Collections.Generic;
using evsaza;
using Xunit;

namespace evsaza.Tests
{
    public class BlockTrackerTests
    {
        [Fact]
        public void BlockedAndFreeFireOnlyOnTheFirstFlagAndTheLastClear()
        {
            var events = new List<string>();
            BlockTracker.BlockedStateMutationDelegate blocked = (pre, post) => events.Add("blocked");
            BlockTracker.BlockedStateMutationDelegate free = (pre, post) => events.Add("free");
            BlockTracker.OnBecomeBlocked += blocked;
            BlockTracker.OnBecomeFree += free;
            try
            {
                // The test holds only if 2 is a reason other than LogginIn, since clearing
                // LogginIn must leave the tracker blocked.
                var second = (EBlockReason)2;
                BlockTracker.SetFlags(EBlockReason.LogginIn);
                BlockTracker.SetFlags(EBlockReason.LogginIn);
                BlockTracker.SetFlags(second);
                Assert.Equal(new[] { "blocked" }, events);

                BlockTracker.UnsetFlags(EBlockReason.LogginIn);
                Assert.True(BlockTracker.IsBlocked);
                Assert.Equal(new[] { "blocked" }, events);

                BlockTracker.UnsetFlags(second);
                BlockTracker.UnsetFlags(second);
                Assert.False(BlockTracker.IsBlocked);
                Assert.Equal(new[] { "blocked", "free" }, events);
            }
            finally
            {
                // The events are static, so the handlers are removed even when an assertion fails,
                // keeping them out of other tests.
                BlockTracker.OnBecomeBlocked -= blocked;
                BlockTracker.OnBecomeFree -= free;
            }
        }
    }
}
