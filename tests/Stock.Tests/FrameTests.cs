/*
 * Exercises the Frame layer: Service_界面跳转 opening pages by view-model type, running a page's close
 * hook and passing a dialog's return value back, along with the DataType number helpers,
 * JsonUtil's date and null handling, and global_Set's persisted settings. Page calls are wrapped
 * in app.Run, and pages are checked through the type and binding context of the top page.
 */
using System;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>A view model whose page refuses to close while it holds unsaved work.</summary>
    public class KeepOpenViewModel : ViewModelBase
    {
        public bool 有未保存;
        public int 关闭次数;
        /// <summary>
        /// Asked before the page closes; returning false keeps it open, and 关闭次数 records how many
        /// times it was asked.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            关闭次数++;
            return !有未保存;
        }
    }

    /// <summary>
    /// ShowWindows for KeepOpenViewModel yields this page type, which the cast in the close-hook
    /// test relies on.
    /// </summary>
    public class KeepOpenView : BaseContentPage { }

    [Collection("app")]
    public class FrameTests
    {
        readonly AppFixture app;
        public FrameTests(AppFixture app) { this.app = app; }

        [Fact]
        public void A_window_opened_by_view_model_type_gets_its_data_and_title()
        {
            // The content object becomes vm.Data and the last argument becomes vm.Title, as the
            // asserts below show.
            app.Run(() => Service_界面跳转.ShowWindows(typeof(DetailViewModel), new DetailContent("备注", "明天送货"), false, "详情"));

            var page = app.Run(() => app.Screen.TopPage);
            var vm = Assert.IsType<DetailViewModel>(page.BindingContext);
            Assert.IsType<ModalPage>(page);
            Assert.Equal("详情", vm.Title);
            Assert.Equal("明天送货", vm.Data.content);
            var screen = app.Screen.Show();
            Assert.Contains("详情", screen);
            Assert.Contains("明天送货", screen);

            app.Run(() => Service_界面跳转.CloseWindows());
            Assert.NotSame(page, app.Run(() => app.Screen.TopPage));
        }

        [Fact]
        public void Closing_a_page_runs_its_close_hook_which_can_keep_it_open()
        {
            app.Run(() => Service_界面跳转.ShowWindows(typeof(KeepOpenViewModel), null, false, "开单"));
            var page = (KeepOpenView)app.Run(() => app.Screen.TopPage);
            var vm = (KeepOpenViewModel)page.BindingContext;
            vm.有未保存 = true;

            // Close on the title view asks OnEvent_关闭页 first; with unsaved work it returns false,
            // so the page stays on top.
            app.Run(() => Service_界面跳转.Close(vm.TitleView));
            Assert.Equal(1, vm.关闭次数);
            Assert.Same(page, app.Run(() => app.Screen.TopPage));

            vm.有未保存 = false;
            app.Run(() => Service_界面跳转.Close(vm.TitleView));
            Assert.Equal(2, vm.关闭次数);
            Assert.NotSame(page, app.Run(() => app.Screen.TopPage));
        }

        [Fact]
        public void A_dialog_shows_in_the_title_bar_and_its_return_value_reaches_the_caller()
        {
            app.Run(() => Service_界面跳转.ShowWindows(typeof(KeepOpenViewModel), null, false, "开单"));
            var owner = (KeepOpenViewModel)app.Run(() => app.Screen.TopPage).BindingContext;
            object returned = null;

            var dialog = app.Run(() => Service_界面跳转.ShowDialog(owner.TitleView, typeof(DetailViewModel), new DetailContent("地址", "东街1号"), "地址"));
            dialog.Event_CloseWindow += value => returned = value;
            Assert.True(owner.TitleView.IsShowDialog);
            Assert.Contains("东街1号", app.Screen.Show());

            // SetReturnValue comes before CloseDialog, so the value is set when closing raises
            // Event_CloseWindow.
            app.Run(() => { dialog.SetReturnValue("东街1号"); return Service_界面跳转.CloseDialog(); });
            Assert.Equal("东街1号", returned);
            Assert.False(owner.TitleView.IsShowDialog);

            // The title bar's back arrow closes the page once no dialog is open on it.
            owner.有未保存 = false;
            app.Run(() => Service_界面跳转.Close(owner.TitleView));
            Assert.Equal(1, owner.关闭次数);
        }

        [Fact]
        public void Number_checks_and_conversions_of_DataType()
        {
            var dt = new DataType();
            Assert.True(dt.IsNumber("-12.5"));
            Assert.False(dt.IsNumber("1.2.3"));
            Assert.False(dt.IsNumber("12a"));
            Assert.False(dt.IsNumber(""));
            // A decimal string gives 0 rather than a rounded or truncated 1.
            Assert.Equal(0, dt.int_from_obj("1.5"));
            Assert.Equal(2.5m, dt.decimal_from_obj("2.5"));
            // Formats to three decimal places, rounding 1.23456 to 1.235.
            Assert.Equal("1.235", dt.string_from_decimal(1.23456m));
        }

        [Fact]
        public void JsonUtil_round_trips_a_model_with_dates_and_empty_strings()
        {
            var piao = new SavePiaoOut { 日期 = new DateTime(2026, 12, 1, 8, 30, 0), 备注 = null };
            string json = JsonUtil.SerializeObject(piao);
            // Dates are written as year-month-day and hour:minute:second separated by a space,
            // without an ISO 8601 T.
            Assert.Contains("\"2026-12-01 08:30:00\"", json);

            var back = JsonUtil.DeserializeObject<SavePiaoOut>(json);
            Assert.Equal(piao.日期, back.日期);
            // A null string comes back as an empty string after the round trip.
            Assert.Equal("", back.备注);
        }

        [Fact]
        public void Settings_are_kept_through_the_properties_store_across_a_restart()
        {
            app.Run(() =>
            {
                global_Set.Instance.LastCardName = "8001";
                global_Set.Instance.IsRemenberPass = true;
                global_Set.Instance.ChainModeLibID = 3;
            });

            // A restarted app reads its properties back from the phone's store.
            var restarted = app.Run(() =>
            {
                // Constructing an Application replaces Application.Current, so the old one is
                // saved here and put back for the other tests.
                var old = Application.Current;
                var fresh = new Application();
                // Read while the fresh app is current, so the values must come from the stored
                // properties.
                var values = (global_Set.Instance.LastCardName, global_Set.Instance.IsRemenberPass, global_Set.Instance.ChainModeLibID);
                Application.Current = old;
                return values;
            });
            Assert.Equal(("8001", true, 3), restarted);
        }
    }
}
