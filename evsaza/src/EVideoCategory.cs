/*
 * Bit flags for video categories, from Match = 1 to Live = 64, so several can combine in one
 * value; All sets every bit.
 */
using System;

namespace evsaza
{
    [Flags]
    public enum EVideoCategory
    {
        None        = 0,
        Match       = (1 << 0),
		Interview   = (1 << 1),
		Feature     = (1 << 2),
		Youth       = (1 << 3),
		Competition = (1 << 4),
		Classic     = (1 << 5),
        Live        = (1 << 6),
        All         = int.MaxValue,
    }
}
