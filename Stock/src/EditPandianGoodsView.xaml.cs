/*
 * Code-behind view that puts keyboard focus on Entry_盘点数量 whenever an EditPandianGoodsViewModel
 * sends the "SelectAll盘点数量" message.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Business;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

using SkiaSharp;

using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPandianGoodsView : ContentView
    {
        public EditPandianGoodsView()
        {
            InitializeComponent();

            // This subscription comes after InitializeComponent, so Entry_盘点数量 already exists when
            // the handler focuses it.
            MessagingCenter.Subscribe<EditPandianGoodsViewModel>(this, "SelectAll盘点数量", async (sender) => {

                Entry_盘点数量.Focus();

            });


        }
    }
}
