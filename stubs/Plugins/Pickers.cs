// Stand-ins for Plugin.FilePicker and Plugin.Media: the phone's pickers answer with the file
// that the start program's `pick PATH` names (Headless.Phone.PickedFile), or with nothing
// (the user cancelled) when none is named.
using System;
using System.IO;
using System.Threading.Tasks;
using Headless;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData : IDisposable
    {
        public FileData() { }
        public FileData(string filePath, string fileName, byte[] dataArray)
        {
            FilePath = filePath;
            FileName = fileName;
            DataArray = dataArray;
        }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public byte[] DataArray { get; set; }
        public Stream GetStream() => new MemoryStream(DataArray ?? new byte[0]);
        public void Dispose() { }
    }

    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }
}

namespace Plugin.FilePicker
{
    using Plugin.FilePicker.Abstractions;

    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new PhoneFilePicker();
    }

    class PhoneFilePicker : IFilePicker
    {
        /// <summary>
        /// allowedTypes is ignored in this stub, while the real plugin uses it to limit which file
        /// types the picker offers.
        /// </summary>
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = Phone.TakePickedFile();
            if (path == null) return Task.FromResult<FileData>(null);
            return Task.FromResult(new FileData(path, Path.GetFileName(path), File.ReadAllBytes(path)));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        readonly Func<Stream> open;
        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            open = streamGetter;
        }
        public string Path { get; }
        public Stream GetStream() => open();
        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PhoneMedia();
    }

    class PhoneMedia : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);
        /// <summary>
        /// This is fixed to true here, while the real plugin reports whether the device can pick
        /// photos.
        /// </summary>
        public bool IsPickPhotoSupported => true;
        public Task<MediaFile> PickPhotoAsync()
        {
            var path = Phone.TakePickedFile();
            return Task.FromResult(path == null ? null : new MediaFile(path, () => File.OpenRead(path)));
        }
    }
}
