/*
 * Public description of one tag update: the tag id, the Pattern to apply, elements to draw or a
 * whole bitmap, size and type, and whether to update the station id. It has no logic, so DataList
 * is null until the caller sets it.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Entity
{
    public sealed class TagEntity
    {
        #region  Fields

        public IList<DataEntity> DataList { get; set; }

        public Pattern Pattern { get; set; }

        public bool UpdateStationId { get; set; }

        public string TagId { get; set; }

        public Bitmap DataImage { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int TagType { get; set; }

        #endregion
    }
}
