/*
 * Internal contract mapping a single BaseSign to a string through GetHexSign.
 */
namespace Rendalor.SDK.Data.Segment
{
    interface IBaseSignRespository
    {
        string GetHexSign(BaseSign BaseSigns);
    }
}
