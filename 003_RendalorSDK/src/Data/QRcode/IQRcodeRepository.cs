/*
 * Internal contract for string results from a QREntity; GetEndCoordinate also takes an unsigned
 * width and height.
 */
namespace Rendalor.SDK.Data.QRcode
{
    interface IQRcodeRepository
    {
        string GetStartCoordinate(QREntity qrEntity);

        string GetEndCoordinate(QREntity qrEntity, uint width, uint heigth);

        string GetHexData(QREntity qrEntity);
    }
}
