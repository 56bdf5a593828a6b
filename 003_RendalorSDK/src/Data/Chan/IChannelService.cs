/*
 * Service-level lookup of the ChannelEntity for a Channel.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Chan
{
    internal interface IChannelService
    {
        ChannelEntity GetChannelEntity(Channel channel);
    }
}
