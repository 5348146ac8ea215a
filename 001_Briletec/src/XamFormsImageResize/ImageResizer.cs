/*
 * Static helper whose ResizeImage takes image bytes and a target width and height, and returns
 * null.
 */
namespace XamFormsImageResize
{
    public static class ImageResizer
    {
        public static byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            return null;
        }
    }
}
