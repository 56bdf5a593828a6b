using System;
using System.Collections.Generic;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Event
{
    /// <summary>
    /// The tag results of one pack, with its work and the extdata given to Process.
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(Work work, IList<ResultEntity> resultList, object extData)
        {
            Work = work;
            ResultList = resultList;
            ExtData = extData;
        }

        public Work Work { get; private set; }
        public IList<ResultEntity> ResultList { get; private set; }
        public object ExtData { get; private set; }
    }
}
