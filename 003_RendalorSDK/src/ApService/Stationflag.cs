/*
 * Two station flags: Idle at 0, and Busy, which takes 1.
 */
namespace Rendalor.SDK.ApService
{
    internal enum Stationflag
    {
        Idle=0,
        Busy
    }
}
