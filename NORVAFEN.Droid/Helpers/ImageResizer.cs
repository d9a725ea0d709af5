using System.IO;
using Android.Graphics;
using Android.OS;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class ImageResizer : IResizeImage
    {
        /// <summary>
        /// Scales to exactly width by height without keeping the aspect ratio, and always returns
        /// JPEG at quality 100. Fractions are truncated, so 120.7 by 80.2 gives 120 by 80.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height) 
        {
            // Load the bitmap
            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);

            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                // Frees the native pixels now. Recycling a bitmap twice does nothing, as when the
                // scaled bitmap is the original itself.
                originalImage.Recycle();
                resizedImage.Recycle();
                return ms.ToArray();
            }
        }
    }
}
