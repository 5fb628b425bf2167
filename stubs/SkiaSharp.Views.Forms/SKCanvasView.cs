// Stand-in for the SkiaSharp.Views.Forms package, which is not served here. InvalidateSurface
// draws through PaintSurface on a real SkiaSharp raster surface of the view's size; the last
// drawing stays in Snapshot.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }
        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public SKImage Snapshot { get; private set; }

        public void InvalidateSurface()
        {
            int width = Math.Max(1, (int)(Width > 0 ? Width : WidthRequest > 0 ? WidthRequest : 1));
            int height = Math.Max(1, (int)(Height > 0 ? Height : HeightRequest > 0 ? HeightRequest : 1));
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                Snapshot?.Dispose();
                Snapshot = surface.Snapshot();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
                InvalidateSurface();
        }
    }
}
