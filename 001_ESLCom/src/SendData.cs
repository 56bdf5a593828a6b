/*
 * Holds one batch of tag entities, the station string they go to, its timer mode and a nullable
 * update flag, with no validation or logic.
 */
using Rendalor.SDK.Entity;
using System;
using System.Collections.Generic;

namespace ESL_Com
{
    /// <summary>
    /// The fixed Guid keeps the class identity stable for COM interop.
    /// </summary>
    [System.Runtime.InteropServices.Guid("1B871384-87C2-4958-881E-3511BC06CA41")]
    public class SendData
    {
        /// <summary>
        /// 标签
        /// </summary>
        private List<TagEntity> tagEntity;
        /// <summary>
        /// 基站
        /// </summary>
        private string station;
        /// <summary>
        /// 是否为更新标签
        /// </summary>
        private bool? isUpdateTag;
        /// <summary>
        /// 计时模式：0 为 T10，1 为 T40
        /// </summary>
        private int sendTimeMode;

        public List<TagEntity> TagEntity { get { return tagEntity; } set { tagEntity = value; } }

        /// <summary>
        /// Nothing here checks that this station matches the tags.
        /// </summary>
        public string Station { get { return station; } set { station = value; } }

        /// <summary>
        /// 是否为更新标签
        /// </summary>
        public bool? isUpdate { get { return isUpdateTag; } set { isUpdateTag = value; } }

        /// <summary>
        /// 计时模式：0 为 T10，1 为 T40
        /// </summary>
        public int SendTimeMode { get { return sendTimeMode; } set { sendTimeMode = value; } }
    }
}
