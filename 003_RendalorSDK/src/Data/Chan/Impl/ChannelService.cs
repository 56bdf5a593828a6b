/*
 * A thin service that passes channel lookups to an injected repository and returns whatever it
 * yields.
 */
namespace Rendalor.SDK.Data.Chan.Impl
{
    using SDK.Enum;

    internal class ChannelService : IChannelService
    {
        #region Fields

        private readonly IChannelRespository _channelRespository;

        #endregion

        #region Constructors and Destructors

        public ChannelService(IChannelRespository channelRespository)
        {
            // The argument is not checked for null, so a null repository only fails at the first
            // lookup.
            _channelRespository = channelRespository;
        }

        #endregion

        #region Public Methods and Operators

        public ChannelEntity GetChannelEntity(Channel channel)
        {
            return _channelRespository.GetChannle(channel);
        }

        #endregion
    }
}
