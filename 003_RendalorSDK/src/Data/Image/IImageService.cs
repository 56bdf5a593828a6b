/*
 * Exposes only the hex data conversion of an ImageEntity.
 */
namespace Rendalor.SDK.Data.Image
{
    internal interface IImageService
    {
        string GetHexData(ImageEntity digit);
    }
}
