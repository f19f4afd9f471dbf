/*
 * Contract taking image bytes plus target width and height, returning new bytes.
 */
using Acr.UserDialogs;

namespace TelneTo
{
    public interface IImageResizer
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
