/*
 * Groups the payloads sent together in one pack. Channel cannot be set and always reports
 * Channel.Main, whatever the payloads contain.
 */
#region

using System;
using System.Collections.Generic;
using Rendalor.SDK.Data.Payload;
using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Pack
{
    [Serializable]
    internal class PackEntity
    {
        internal Channel Channel
        {
            get
            {
                return Channel.Main;
            }
        }

        internal IList<IPayloadEntity> LoadEntity { get; set; }
    }
}
