/*
 * Shows its text underlined, and a tap opens a detail dialog titled by StyleId.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 内容详情的提示标签
    /// </summary>
    public class DetailLabel : Label
    {
        public DetailLabel()
        {
            this.TextDecorations = TextDecorations.Underline;
            var labTap = new TapGestureRecognizer();
            labTap.Tapped += new EventHandler((s, e) =>
            {
                // For example, StyleId "Name" and Text "Name：x" give the content "x".
                Service_界面跳转.ShowDialog(null, typeof(DetailViewModel), new DetailContent(StyleId, Text.Replace(StyleId + "：", "")), "", false);
            });
            GestureRecognizers.Add(labTap);
        }
    }
}
