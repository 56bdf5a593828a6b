/*
 * Looks up the ChannelEntity for a Channel value.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Chan
{
    internal interface IChannelRespository
    {
        ChannelEntity GetChannle(Channel channel);
    }
}
