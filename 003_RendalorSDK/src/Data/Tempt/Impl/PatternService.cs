/*
 * Passes pattern lookups unchanged to the repository given in the constructor. Results come back
 * as the same entities the repository returns, and its InvalidPattern exceptions reach the caller
 * without being caught. The service holds no state of its own beyond that reference.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Tempt.Impl
{
    internal class PatternService : IPatternService
    {
        #region Private Fields

        private readonly IPatternRepository _templateRespository;

        #endregion

        #region Constructors

        public PatternService(IPatternRepository templateRespository)
        {
            _templateRespository = templateRespository;
        }

        #endregion

        #region IPatternService Members

        public PatternEntity GetPatternName(byte value)
        {
            return _templateRespository.GetPatternName(value);
        }

        public PatternEntity GetPatternValue(Pattern template)
        {
            return _templateRespository.GetPatternValue(template);
        }

        #endregion
    }
}
