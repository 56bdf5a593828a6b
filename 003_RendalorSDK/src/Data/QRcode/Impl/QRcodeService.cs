/*
 * Thin service that passes a QREntity to the repository injected in its constructor and returns
 * the hex string it builds, with no checks or changes of its own.
 */
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.QRcode.Impl
{
    internal class QRcodeService : IQRcodeService
    {
        #region Private Fields

        private readonly IQRcodeRepository qRcodeRepository;

        #endregion

        #region Public Constructors

        public QRcodeService(IQRcodeRepository qRcodeRepository)
        {
            this.qRcodeRepository = qRcodeRepository;
        }

        #endregion

        #region Public Methods

        public string GetHexData(QREntity qrEntity)
        {
            return qRcodeRepository.GetHexData(qrEntity);
        }
        #endregion
    }
}
