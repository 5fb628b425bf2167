// Part of the phone stand-in: this machine's implementation of Frame's IDevice. The device id is
// made once and kept in the data folder; the receipt printer writes what it is sent to a file in
// printed/; pictures are stored in pictures/; messages go to the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Frame;
using SkiaSharp;

namespace Phone
{
    public class PhoneDevice : IDevice
    {
        static string Folder(string name)
        {
            var path = Path.Combine(PhonePlatform.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public Task<string> GetIdentifierAsync()
        {
            var file = Path.Combine(PhonePlatform.DataFolder, "device-id.txt");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            return Task.FromResult(File.ReadAllText(file).Trim());
        }

        /// <summary>The receipt printer: appends the text to printed/&lt;printer&gt;.txt and answers as a printer does.</summary>
        public Task<string> GetBlueList(PrinterConfig config, string printText)
        {
            var printer = config?.打印机?.打印机名称 ?? "receipt";
            var file = Path.Combine(Folder("printed"), printer + ".txt");
            File.AppendAllText(file, printText + Environment.NewLine);
            Console.WriteLine("[printer] " + file);
            return Task.FromResult("打印成功");
        }

        public bool GetIsOpenBlue() => true;

        public List<PrintSetting> getPrintSetting() => new List<PrintSetting> { new PrintSetting { 打印机名称 = "receipt" } };

        /// <summary>The app closed itself: the phone's start stops after the current touch.</summary>
        public void CloseApp()
        {
            PhonePlatform.Closed = true;
            Console.WriteLine("[phone] the app closed");
        }

        public byte[] CompressImage(byte[] ImageSourceByte)
        {
            using (var bitmap = SKBitmap.Decode(ImageSourceByte))
            {
                if (bitmap == null)
                    return ImageSourceByte;
                using (var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 60))
                    return data.ToArray();
            }
        }

        public bool is允许存储() => true;

        static string PicturePath(Service_硬件访问.SavePicture pic) =>
            Path.Combine(Folder("pictures"), $"{pic.图片分类}_{pic.关联ID}_{pic.图片ID}_{pic.图片长度}.jpg");

        public string Save_图片(Service_硬件访问.SavePicture pic)
        {
            var path = PicturePath(pic);
            File.WriteAllBytes(path, Convert.FromBase64String(pic.imageBase64));
            return path;
        }

        public string Get_图片路径(Service_硬件访问.SavePicture pic)
        {
            var path = PicturePath(pic);
            return File.Exists(path) ? path : "";
        }

        public void LongAlert(string message) => UserDialogs.Instance?.Toast(message, TimeSpan.FromSeconds(3.5));

        public void ShortAlert(string message) => UserDialogs.Instance?.Toast(message, TimeSpan.FromSeconds(2));

        IProgressDialog loading;

        public void ShortDiaLog(string message) => loading = UserDialogs.Instance?.Loading(message);

        public void DissDiaLog()
        {
            loading?.Dispose();
            loading = null;
        }

        public void HideSoftInputFromWindow() { }

        public bool GrantedCamera() => true;
    }
}
