// Stand-in for Xam.Plugin.Media: the gallery and the camera are the device, which hands over the image file named by NORVAFEN_MEDIA_FILE (unset or empty: the user cancelled).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();
    }

    // The picture comes as the device stored it: no cropping, resizing or rotation is done here.
    class DeviceMedia : IMedia
    {
        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(ChosenFile());
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(ChosenFile());
        }

        static MediaFile ChosenFile()
        {
            string path = Environment.GetEnvironmentVariable("NORVAFEN_MEDIA_FILE");
            return string.IsNullOrEmpty(path) ? null : new MediaFile(System.IO.Path.GetFullPath(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public enum PhotoSize
    {
        Custom
    }

    public class PickMediaOptions
    {
    }

    public class StoreCameraMediaOptions
    {
        public bool? AllowCropping { get; set; }
        public int CustomPhotoSize { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile : IDisposable
    {
        bool disposed;

        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStreamWithImageRotatedForExternalStorage()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(MediaFile));
            return new MemoryStream(File.ReadAllBytes(Path));
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
