// Stand-in for the ZXing.Net.Mobile.Forms package, which is not served here, and for the
// phone's camera: ScanImage decodes a barcode image file with the served ZXing.Net and raises
// OnScanResult, as the camera would.
using System;
using System.Collections.Generic;
using SkiaSharp;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);
        public event ScanResultDelegate OnScanResult;

        public bool IsAnalyzing { get; set; } = true; // the camera analyses frames until told not to, as ZXing.Net.Mobile does
        public bool IsScanning { get; set; }
        public bool IsTorchOn { get; set; }
        public bool HasTorch => false;

        /// <summary>The camera: decodes the image file; returns the text read, or null.</summary>
        public string ScanImage(string imageFile)
        {
            using (var bitmap = SKBitmap.Decode(imageFile))
            {
                if (bitmap == null)
                    return null;
                var rgb = new byte[bitmap.Width * bitmap.Height * 3];
                int i = 0;
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        var c = bitmap.GetPixel(x, y);
                        rgb[i++] = c.Red; rgb[i++] = c.Green; rgb[i++] = c.Blue;
                    }
                var reader = new BarcodeReaderGeneric { AutoRotate = true, Options = { TryHarder = true } };
                var result = reader.Decode(new RGBLuminanceSource(rgb, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.RGB24));
                if (result == null || !IsScanning || !IsAnalyzing)
                    return result?.Text;
                OnScanResult?.Invoke(result);
                return result.Text;
            }
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public string TopText { get; set; }
        public string BottomText { get; set; }
        public bool ShowFlashButton { get; set; }
        public event EventHandler FlashButtonClicked;
    }
}
