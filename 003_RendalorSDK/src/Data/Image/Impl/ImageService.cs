/*
 * Hands image encoding straight to the repository given at construction; a null repository fails
 * on the first GetHexData call.
 */
namespace Rendalor.SDK.Data.Image.Impl
{
    internal class ImageService : IImageService
    {
        private readonly IImageRepository _imageRepository;

        public ImageService(IImageRepository imageRepository)
        {
            _imageRepository = imageRepository;
        }

        public virtual string GetHexData(ImageEntity image)
        {
            return _imageRepository.GetHexData(image);
        }
    }
}
