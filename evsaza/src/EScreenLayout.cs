/*
 * Bit flags choosing screen sections, so Logo | TitleBar = 3. All is int.MaxValue, which sets
 * every bit and so also covers flags added later.
 */
using System;
namespace evsaza
{
    [Flags]
    public enum EScreenLayout
    {
        None   = 0,
        Logo           = (1 << 0),
        TitleBar       = (1 << 1),
        FooterMenu     = (1 << 2),
        ContentSection = (1 << 3),
        StatusBar      = (1 << 4),

        All = int.MaxValue,
    }
}
