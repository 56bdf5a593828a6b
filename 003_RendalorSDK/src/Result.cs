/*
 * Outcome of an SDK call. Each outcome is one static instance compared by reference; Success is
 * true for Ok alone, and ToString gives the field name that ResultDescriptor recorded for it.
 */
namespace Rendalor.SDK
{
    public sealed class Result
    {
        #region Static Fields

        public static readonly Result Ok = new Result();
        public static readonly Result Fail = new Result();
        public static readonly Result Abord = new Result();
        public static readonly Result InvalidArg = new Result();
        public static readonly Result InvalidData = new Result();
        public static readonly Result InvalidStationId = new Result();
        public static readonly Result UnregisteredStation = new Result();
        public static readonly Result StartFailed = new Result();
        public static readonly Result InvalidDisplay = new Result();
        public static readonly Result InvalidResources = new Result();
        public static readonly Result InvalidBarcodeSize = new Result();
        public static readonly Result InvalidFlashCount = new Result();
        public static readonly Result InvalidFont = new Result();
        public static readonly Result InvalidOffset = new Result();
        public static readonly Result InvalidTagId = new Result();
        public static readonly Result DuplicateTagId = new Result();
        public static readonly Result InvalidPattern = new Result();
        public static readonly Result InvalidFilePath = new Result();

        #endregion

        #region Constructors

        private Result()
        {
        }

        #endregion

        #region Properties

        public bool Success
        {
            get { return ReferenceEquals(this, Ok); }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return ResultDescriptor.GetName(this);
        }

        #endregion
    }
}
