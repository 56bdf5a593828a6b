/*
 * Internal service contract exposing only GetHexData from IQRcodeRepository's member set.
 */
namespace Rendalor.SDK.Data.QRcode
{
    interface IQRcodeService
    {
        string GetHexData(QREntity qrEntity);
    }
}
