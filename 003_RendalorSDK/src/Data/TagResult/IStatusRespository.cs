/*
 * Internal contract looking up a StatusEntity from a single byte value.
 */
namespace Rendalor.SDK.Data.TagResult
{
    interface IStatusRespository
    {
        StatusEntity GetStatus(byte value);
    }
}
