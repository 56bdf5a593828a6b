/*
 * Produces an image element's hex data and its start and end coordinate strings; only the end
 * coordinate takes width and height.
 */
namespace Rendalor.SDK.Data.Image
{
    internal interface IImageRepository
    {
        string GetEndCoordinate(ImageEntity image, uint width,uint heigth);
        string GetHexData(ImageEntity digit);
        string GetStartCoordinate(ImageEntity image);
    }
}
