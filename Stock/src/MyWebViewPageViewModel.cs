/*
 * Holds the address a web-view page shows: the string form of the navigation data becomes webUri,
 * and each set raises a property-changed notification.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using System.Diagnostics.Contracts;

namespace Stock
{
    public class MyWebViewPageViewModel : ViewModelBase
    {
        #region Model数据
        private string _webUri;
        public string webUri
        {
            get { return _webUri; }
            set
            {
                _webUri = value;
                OnPropertyChanged("webUri");
            }
        }
        #endregion
        public override void InitializeAsync(object navigationData)
        {
            // navigationData must not be null, because ToString is called on it directly.
            webUri = navigationData.ToString();
        }
    }
}
