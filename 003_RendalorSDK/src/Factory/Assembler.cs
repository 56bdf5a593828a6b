/*
 * Creates the SDK's implementation objects by reflection: each factory method builds a full type
 * name from the assembly name, and CreateObject loads that type from this assembly and caches it
 * by that name. Repeated calls return the same shared instance while it stays in the cache, so
 * these types serve many callers at once. Each method casts with as, so a missing type, or one
 * lacking the interface, gives null instead of an exception.
 */
using System.Reflection;
using Rendalor.SDK.Common.Cache;
using Rendalor.SDK.Data.Chan;
using Rendalor.SDK.Data.Digit;
using Rendalor.SDK.Data.Image;
using Rendalor.SDK.Data.Pack;
using Rendalor.SDK.Data.Payload;
using Rendalor.SDK.Data.Payload.Digit;
using Rendalor.SDK.Data.Payload.Segment;
using Rendalor.SDK.Data.Payload.Wakeup;
using Rendalor.SDK.Data.QRcode;
using Rendalor.SDK.Data.Segment;
using Rendalor.SDK.Data.Segment.Epop;
using Rendalor.SDK.Data.Segment.Esl170;
using Rendalor.SDK.Data.TagResult;
using Rendalor.SDK.Data.Tempt;
using Rendalor.SDK.Data.Wakeup;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Factory
{
    internal class Assembler
    {
        /// <summary>
        /// The simple name of this assembly, used both to load it and as the prefix of every type
        /// name, so the root namespace must equal the assembly name.
        /// </summary>
        private static readonly string AssemblyPath;
        private static readonly ICacheManager CacheManager;

        /// <summary>
        /// Runs once before first use; GetExecutingAssembly names the SDK assembly itself, not the
        /// calling application.
        /// </summary>
        static Assembler()
        {
            AssemblyPath = string.Empty;
            AssemblyPath = Assembly.GetExecutingAssembly().GetName().Name;
            // One cache for all factory methods, keyed by full type name.
            CacheManager = new MemoryCacheManager();
        }

        #region SegmentRepository

        /// <summary>
        /// Each string must match the implementing class's full name exactly; a mismatch surfaces
        /// only as a null result at run time.
        /// </summary>
        public static IBaseSegmentRespository CreateBaseSegmentRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Impl.BaseSegmentRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IBaseSegmentRespository;
        }

        #endregion

        #region BaseSignRepository

        public static IBaseSignRespository CreateBaseSignRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Impl.BaseSignRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IBaseSignRespository;
        }

        #endregion

        #region ChannelRepository

        public static IChannelRespository CreateChannelRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Chan.Impl.ChannelRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IChannelRespository;
        }

        #endregion

        #region FontRepository

        /// <summary>
        /// Yields the same BaseDigitRepository object to every caller; its font list is static, so
        /// all digit repositories see the same fonts anyway.
        /// </summary>
        public static IFontRepository CreateFontRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Digit.Impl.BaseDigitRepository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IFontRepository;
        }

        /// <summary>
        /// The GB2312, Unicode1 and Unicode2 digit repositories are cached under separate names, so
        /// each encoding gets its own instance.
        /// </summary>
        public static IDigitRepository CreateGB2312DigitRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Digit.Impl.DigitGB2312Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IDigitRepository;
        }

        #endregion

        #region ImageRepository

        /// <summary>
        /// BaseDigitRepository asks for this on every image entry; after the first call it comes
        /// from the cache.
        /// </summary>
        public static IImageRepository CreateImageRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Image.Impl.ImageRepository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IImageRepository;
        }

        #endregion

        /// <summary>
        /// Returns the cached instance when present; otherwise loads the assembly by name, creates
        /// the type through its public parameterless constructor, and stores it.
        /// </summary>
        public static object CreateObject(string assemblyPath, string classNamespace)
        {
            // A type that cannot be found gives null, which this lookup treats as a miss, so every
            // later call searches again.
            var obj = CacheManager.Get<object>(classNamespace);
            if (obj != null)
            {
                return obj;
            }
            try
            {
                obj = Assembly.Load(assemblyPath).CreateInstance(classNamespace);
                CacheManager.Set(classNamespace, obj, int.MaxValue);
                return obj;
            }
            catch (SdkException e)
            {
                throw new SdkException(Result.Abord, e.ToString());
            }
        }

        #region PackRepository

        public static IPackRespository CreatePackRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Pack.Impl.PackRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPackRespository;
        }

        #endregion

        #region PatternRepository

        public static IPatternRepository CreatePatternRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Tempt.Impl.PatternRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPatternRepository;
        }

        #endregion

        #region PatternTypedigitRepository

        /// <summary>
        /// The payload digit and segment repositories come from Payload namespaces, separate from
        /// the Data.Digit and Data.Segment types above.
        /// </summary>
        public static IPayloadDigitRepository CreatePayloadDigitRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Payload.Digit.Impl.PayloadDigitRepository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPayloadDigitRepository;
        }

        #endregion

        #region PatternTypeSegmentRepository

        public static IPayloadSegmentRepository CreatePayloadSegmentRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Payload.Segment.Impl.PayloadSegmentRepository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPayloadSegmentRepository;
        }

        #endregion

        #region QRcodeRepository

        public static IQRcodeRepository CreateQRcodeRepository()
        {
            string nameSpace = AssemblyPath + ".Data.QRcode.Impl.QRcodeRepository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IQRcodeRepository;
        }

        #endregion

        #region ResultResository

        public static IResultRespository CreateResultRespository()
        {
            string nameSpace = AssemblyPath + ".Data.TagResult.Impl.ResultRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IResultRespository;
        }

        #endregion

        #region Segment170Repository

        public static ISegment170Repository CreateSegment170Repository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Esl170.Impl.Segment170Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as ISegment170Repository;
        }

        #endregion

        #region SegmentEpop100Repository1

        /// <summary>
        /// The three Epop100 models share one interface but are distinct types, each cached under
        /// its own name.
        /// </summary>
        public static ISegmentEpop100Repository CreateSegmentEpop100Model0Repository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Epop.Impl.SegmentEpop100Model0Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as ISegmentEpop100Repository;
        }

        public static ISegmentEpop100Repository CreateSegmentEpop100Model1Repository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Epop.Impl.SegmentEpop100Model1Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as ISegmentEpop100Repository;
        }

        public static ISegmentEpop100Repository CreateSegmentEpop100Model2Repository()
        {
            string nameSpace = AssemblyPath + ".Data.Segment.Epop.Impl.SegmentEpop100Model2Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as ISegmentEpop100Repository;
        }

        #endregion

        #region TypeNumericRepository

        public static IDigitRepository CreateUnicode1DigitRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Digit.Impl.DigitUnicode1Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IDigitRepository;
        }

        public static IDigitRepository CreateUnicode2DigitRepository()
        {
            string nameSpace = AssemblyPath + ".Data.Digit.Impl.DigitUnicode2Repository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IDigitRepository;
        }

        #endregion

        #region WakeupRepository

        public static IWakeupRespository CreateWakeupRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Wakeup.Impl.WakeupRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IWakeupRespository;
        }

        #endregion

        #region WakeupRepository

        /// <summary>
        /// Shares the Wakeup region label with the method above but builds the Payload.Wakeup type.
        /// </summary>
        public static IPayloadWakeupRespository CreatePayloadWakeupRespository()
        {
            string nameSpace = AssemblyPath + ".Data.Payload.Wakeup.Impl.PayloadWakeupRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPayloadWakeupRespository;
        }

        #endregion

        #region PayloadRepository

        public static IPayloadRespository CreatePayloadRespository()
        {
            // This name has no Impl segment, unlike the others, and must match the class's
            // namespace as it is.
            string nameSpace = AssemblyPath + ".Data.Payload.PayloadRespository";
            object obj = CreateObject(AssemblyPath, nameSpace);
            return obj as IPayloadRespository;
        }

        #endregion
    }
}
