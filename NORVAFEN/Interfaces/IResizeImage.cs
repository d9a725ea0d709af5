/*
 * Takes image bytes and a target width and height, and returns new bytes.
 */
namespace NORVAFEN.Interfaces
{
    public interface IResizeImage
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
