using System;
using System.IO;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The phone stand-in in-process: its platform, screen and an application, booted once for
    /// all tests. Xamarin.Forms keeps global state, so every test runs in this one collection.
    /// </summary>
    public class AppFixture
    {
        public Screen Screen { get; }
        public UiThread Ui => PhonePlatform.Ui;

        public AppFixture()
        {
            PhonePlatform.Init(Path.Combine(Path.GetTempPath(), "stock-tests-" + Guid.NewGuid().ToString("N")));
            Screen = new Screen(PhonePlatform.Ui, TextWriter.Null);
            Ui.Invoke(() =>
            {
                var app = new Application();
                app.Resources["BackGroudBlueColor"] = Color.FromHex("#407AFF");
                app.Resources["LightGreenColor"] = Color.LightGreen;
                Screen.Attach(app);
                app.MainPage = new Frame.XamTabbedPage();
            });
        }

        /// <summary>Runs on the phone's main thread and waits until it is idle again.</summary>
        public T Run<T>(Func<T> func)
        {
            var result = Ui.Invoke(func);
            Ui.WaitIdle();
            return result;
        }

        public void Run(Action action) => Run(() => { action(); return true; });
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
