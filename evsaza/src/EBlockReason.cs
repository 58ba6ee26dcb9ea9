/*
 * Bit flags naming the reasons for a block; None (0) means no reason is set.
 */
using System;

namespace evsaza
{
    [Flags]
    public enum EBlockReason
    {
        None = 0,
        LogginIn = 1
    }
}
