/*
 * Holds a table mapping each Channel to a byte, loaded once from the embedded Channel.xml. The
 * static constructor builds the list the first time the type is used. Each Item element becomes a
 * ChannelEntity whose key is parsed through Channel.GetType and whose value is read as a
 * hexadecimal byte. GetChannle then searches the list linearly. Any failure while loading is
 * wrapped in SdkException. Because it is thrown from a static constructor, callers receive a
 * TypeInitializationException, and every later use of the type fails the same way.
 */
namespace Rendalor.SDK.Data.Chan.Impl
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Rendalor.SDK.Common.Utilities;
    using Rendalor.SDK.Enum;
    using Rendalor.SDK.Exceptions;

    #endregion

    internal class ChannelRespository : IChannelRespository
    {
        #region Constants

        private const string ITEM = "Item";
        private const string KEY = "key";
        private const string RESOURCENAME = "Channel.xml";

        private const string VALUE = "value";

        #endregion

        #region Static Fields

        private static readonly IList<ChannelEntity> ChannelList;

        #endregion

        #region Constructors and Destructors

        static ChannelRespository()
        {
            ChannelList = InitChannelList();
        }

        #endregion

        #region Public Methods and Operators

        public ChannelEntity GetChannle(Channel channel)
        {
            // Returns null when no entry matches; if the file repeats a key, the first entry in
            // file order wins.
            return ChannelList.FirstOrDefault(p => p.Key.Equals(channel));
        }

        #endregion

        #region Methods

        private static IList<ChannelEntity> InitChannelList()
        {
            try
            {
                XElement rootElement = EmbeddedResources.GetXmlElement(RESOURCENAME);
                // Only direct children of the root named Item are read; other elements are
                // ignored.
                List<XElement> elements = rootElement.Elements(ITEM).ToList();
                IList<ChannelEntity> channelList = new List<ChannelEntity>();
                foreach (XElement channelElement in elements)
                {
                    var entity = new ChannelEntity();
                    XAttribute keyAttribute = channelElement.Attribute(KEY);
                    // A missing attribute leaves that property at its default rather than failing.
                    if (keyAttribute != null)
                    {
                        entity.Key = SDK.Enum.Channel.GetType(keyAttribute.Value);
                    }
                    XAttribute valueAttribute = channelElement.Attribute(VALUE);
                    if (valueAttribute != null)
                    {
                        // Parsed as base 16, so "1A" gives 26; anything above "FF" throws
                        // OverflowException, which the catch below wraps.
                        entity.Value = Convert.ToByte(valueAttribute.Value, 16);
                    }
                    channelList.Add(entity);
                }
                return channelList;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new SdkException("Channel.Xml资源配置不正确", ex);
            }
        }

        #endregion
    }
}
