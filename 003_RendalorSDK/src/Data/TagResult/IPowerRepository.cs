/*
 * Internal contract looking up a PowerEntity from a single byte value.
 */
namespace Rendalor.SDK.Data.TagResult
{
    interface IPowerRepository
    {
        PowerEntity GetPower(byte value);
    }
}
