/*
 * Forwards digit and font calls to the two repositories given to its constructor, adding no checks
 * or state of its own.
 */
namespace Rendalor.SDK.Data.Digit.Impl
{
    internal class DigitService : IDigitService
    {
        private readonly IDigitRepository _digitRepository;
        private readonly IFontRepository _fontRepository;

        /// <summary>
        /// BaseDigitRepository implements both interfaces, so one object may fill both parameters;
        /// a null argument fails only when the matching method is first called.
        /// </summary>
        public DigitService(IDigitRepository digitRepository, IFontRepository fontRepository)
        {
            _digitRepository = digitRepository;
            _fontRepository = fontRepository;
        }

        #region IDigitService 成员

        public string GetDigitData(DigitEntity digit)
        {
            return _digitRepository.GetDigitData(digit);
        }

        #endregion

        #region IFontService 成员

        public FontEntity GetFontEntity(Enum.Feild feild, Enum.Font font)
        {
            return _fontRepository.GetFontEntity(feild, font);
        }

        public bool IsCorrectPriceData(DigitEntity digit)
        {
            return _digitRepository.IsCorrectPriceData(digit);
        }

        #endregion

        #region IFontService 成员

        public FontEntity GetFontEntity(Enum.Font font)
        {
            return _fontRepository.GetFontEntity(font);
        }

        #endregion
    }
}
