// Part of the phone stand-in: the platform's side of Xamarin.Forms on this machine (main thread,
// timers, named font sizes, an animation ticker, text measuring for layout, the store behind
// Application.Properties) and the phone's device services (IDevice).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Frame;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;



namespace Phone
{
    public static class PhonePlatform
    {
        public static UiThread Ui { get; private set; }
        public static string DataFolder { get; private set; }
        public static bool Closed { get; set; }

        /// <summary>Boots the platform once per process; a later call only changes the data folder.</summary>
        public static void Init(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Plugin.Media.CrossMedia.GalleryFolder = Path.Combine(DataFolder, "gallery");
            if (Ui != null)
                return;
            Ui = new UiThread();
            Device.PlatformServices = new PhonePlatformServices(Ui);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            DependencyService.Register<IDeserializer, PhoneProperties>();
            DependencyService.Register<IDevice, PhoneDevice>();
        }
    }

    class PhonePlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        public PhonePlatformServices(UiThread ui) { this.ui = ui; }

        public bool IsInvokeRequired => !ui.IsCurrent;
        /// <summary>
        /// The theme is always Light in this stub, while a phone's platform reports the device's
        /// own setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ui.Enqueue(action);
        public Ticker CreateTicker() => new PhoneTicker(ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 19;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            new System.Net.Http.HttpClient().GetStreamAsync(uri);

        /// <summary>
        /// Isolated storage throws NotSupportedException in this stub, while the phone platforms
        /// return the app's own store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Browser.OpenAsync(uri, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Enqueue(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>What a phone's native control would ask for: text at about 0.6 of the font size a character, CJK twice that.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14, minHeight = 0, pad = 0;
            switch (view)
            {
                case Label l: text = l.Text ?? l.FormattedText?.ToString(); fontSize = l.FontSize; break;
                case Button b: text = b.Text; fontSize = b.FontSize; minHeight = 40; pad = 16; break;
                case Entry e: text = string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text; fontSize = e.FontSize; minHeight = 40; pad = 8; break;
                case Editor ed: text = ed.Text; fontSize = ed.FontSize; minHeight = 80; break;
                case Picker p: text = p.SelectedItem?.ToString() ?? p.Title; fontSize = p.FontSize; minHeight = 40; pad = 8; break;
                case DatePicker d: text = d.Date.ToString(d.Format); fontSize = d.FontSize; minHeight = 40; break;
                case Switch _: return new SizeRequest(new Size(50, 30));
                case Image _: return new SizeRequest(new Size(24, 24));
                case ActivityIndicator _: return new SizeRequest(new Size(30, 30));
                default: return new SizeRequest(new Size(40, 40));
            }
            if (fontSize <= 0) fontSize = 14;
            double units = (text ?? "").Sum(c => c > 0x2E80 ? 2.0 : 1.0);
            double width = units * fontSize * 0.6 + pad;
            int lines = 1;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = (int)Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            double height = Math.Max(minHeight, lines * fontSize * 1.3);
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>The screen a phone's platform reports: 360×640 at scale 1, portrait.</summary>
    class PhoneInfo : DeviceInfo
    {
        public PhoneInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
        /// <summary>
        /// The screen is always 360×640 at scale 1 here, while a phone reports its own size and
        /// density.
        /// </summary>
        public override Size PixelScreenSize => new Size(Screen.Width, Screen.Height);
        public override Size ScaledScreenSize => PixelScreenSize;
        public override double ScalingFactor => 1;
    }

    class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;
        public PhoneTicker(UiThread ui) { this.ui = ui; }
        protected override void EnableTimer() =>
            timer = new Timer(_ => ui.Enqueue(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class PhoneResources : ISystemResourcesProvider
    {
        /// <summary>
        /// System resources are an empty dictionary in this stub. The Device.Styles keys that a
        /// phone's platform supplies, such as BodyStyle, are therefore not defined.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties kept in a file in the phone's data folder, each value with its type.</summary>
    class PhoneProperties : IDeserializer
    {
        static string FilePath => Path.Combine(PhonePlatform.DataFolder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                    result[kv.Key] = kv.Value[1] == null ? null : Convert.ChangeType(kv.Value[1], Type.GetType(kv.Value[0]), System.Globalization.CultureInfo.InvariantCulture);
            return Task.FromResult(result);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var stored = properties.ToDictionary(kv => kv.Key, kv => new[]
            {
                kv.Value?.GetType().FullName ?? typeof(string).FullName,
                kv.Value == null ? null : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)
            });
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
            return Task.CompletedTask;
        }
    }
}
