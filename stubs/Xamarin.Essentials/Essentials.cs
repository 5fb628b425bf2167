// Stand-in for the phone side of Xamarin.Essentials: the served package is only a reference
// assembly off a phone and its calls throw. Holds what the app calls: the main thread runs
// through Xamarin.Forms' Device, the browser records (and prints) the address it was asked to
// open, the clipboard keeps its text.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class Browser
    {
        public static List<string> Opened { get; } = new List<string>();

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Opened.Add(uri.ToString());
            Console.WriteLine("[browser] " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Clipboard
    {
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            return Task.CompletedTask;
        }
    }

    public static class Permissions { }
}
