/*
 * Small helpers shared by the payload builders. They look up a Pattern's numeric value or display
 * type through a repository created by Assembler on each call, and format values as upper-case hex
 * strings.
 */
using System.Text;
using Rendalor.SDK.Data.Tempt;
using Rendalor.SDK.Data.Tempt.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Payload
{
    /// <summary>
    /// PayloadUtils
    /// </summary>
    internal static class PayloadUtils
    {
        /// <summary>
        /// Get length
        /// </summary>
        /// <param name="tagId"></param>
        /// <param name="template"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetLength(string tagId, Pattern template, string data)
        {
            // Returns the character count of the tag id, hex pattern id and data joined together;
            // an 8-character tag, pattern id "0C" and 10 characters of data give 20.
            var templateId = GetPatternId(template);

            StringBuilder sb = new StringBuilder();
            sb.Append(tagId);
            sb.Append(templateId);
            sb.Append(data);
            return sb.Length;
        }

        /// <summary>
        /// Get template id
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public static string GetPatternId(Pattern template)
        {
            IPatternRepository templateRespository =
                    Assembler.CreatePatternRepository();
            var pattern = templateRespository.GetPatternValue(template);

            // X2 gives upper-case hex padded to at least two digits; a value of 10 becomes "0A".
            return pattern.Value.ToString("X2");
        }

        /// <summary>
        /// Get update station id list
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns></returns>
        public static string GetUpdateStationIdList(string stationId)
        {
            // Prefixes eight zeros, then puts the byte count (characters divided by 2, rounded
            // down) in front as two hex digits; station id "01" gives "0000000001", length 5,
            // result "050000000001".
            var hex = string.Format("00000000{0}", stationId);
            int length = hex.Length / 2;
            return string.Format("{0}{1}", length.ToString("X2"), hex);
        }

        /// <summary>
        /// Get screen type
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public static Display GetScreenType(Pattern template)
        {
            try 
            {
                IPatternRepository templateRespository = Assembler.CreatePatternRepository();
                return templateRespository.GetPatternValue(template).DisplayType;
            }
            catch (SdkException ex) 
            {
                // Any SdkException from the lookup is rewrapped with Result.InvalidPattern, and
                // the payload builders' own catch blocks wrap it again.
                throw new SdkException(Result.InvalidPattern, ex.ToString());
            }
        }
    }
}
