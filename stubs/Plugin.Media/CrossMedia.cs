// Stand-in for the Plugin.Media package, which is not served here, and for the phone's camera
// and gallery: taking or picking a photo returns the newest image file in GalleryFolder, which
// the phone stand-in sets; an empty gallery answers as a cancelled pick (null).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new GalleryMedia();
        public static string GalleryFolder { get; set; }

        class GalleryMedia : IMedia
        {
            public bool IsCameraAvailable => GalleryFolder != null;
            public bool IsTakePhotoSupported => GalleryFolder != null;
            public bool IsPickPhotoSupported => GalleryFolder != null;
            /// <summary>
            /// The options are ignored here, so Directory, Name and PhotoSize never shape the
            /// returned file, unlike Plugin.Media, where they set where a taken photo is stored and
            /// how it is scaled.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Newest());
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Newest());

            static MediaFile Newest()
            {
                if (GalleryFolder == null || !Directory.Exists(GalleryFolder))
                    return null;
                var file = new DirectoryInfo(GalleryFolder).GetFiles()
                    .Where(f => new[] { ".png", ".jpg", ".jpeg" }.Contains(f.Extension.ToLowerInvariant()))
                    .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                return file == null ? null : new MediaFile(file.FullName);
            }
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }
}
