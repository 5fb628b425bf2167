/*
 * Loads a paged list of stock-warning records, shows their totals and lets the user choose which
 * columns the list displays. The page is set up in InitializeAsync: it fills the column lists,
 * starts loading the first page in the background behind a loading dialog, and subscribes to
 * column-selection messages. RefreshWarnings_Command tracks the page number 页号: passing false
 * restarts at page 1 with an empty collection, and passing true appends the next page. The menu
 * command opens a sheet whose entries either send a search message or run the totals and column
 * commands. The column-name properties are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class NowLibWarningViewModel : ListViewModelBase
    {
        public ICommand RefreshWarnings_Command
        {
            get
            {
                // Each read of the property builds a new Command, so it holds no state of its own;
                // paging state lives in 页号 and NowLibWarnings.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (!is追加数据)
                    {
                        页号 = 1;
                        NowLibWarnings = new ObservableCollection<NowLibYuJing>() { };
                    }
                    // Once the first page has loaded, 页号 is 2. If that page came back shorter than
                    // the page length, no more rows exist and an append is skipped. For example,
                    // with a page length of 20, a first page of 12 rows ends paging here.
                    if (页号 == 2 && NowLibWarnings != null && NowLibWarnings.Count < global_Set.Instance.页长)
                        return;
                    var r = Biz_所有业务.nowLib_查询.库存预警_查询(查询条件, 页号, global_Set.Instance.页长);

                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }

                    // An empty result leaves 页号 unchanged, so the next append asks for the same
                    // page again.
                    if (r.Result_Data == null || r.Result_Data.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        ToolHepler.AddRange(NowLibWarnings, r.Result_Data);

                        // The page number moves on only after rows were actually added.
                        页号++;
                    }
                });
            }
        }

        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<dynamic>((info=>
                {
                    var r = Biz_所有业务.nowLib_查询.库存预警_查询_合计(查询条件);

                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }

                    // The "0.##" format keeps at most two decimals and drops trailing zeros, so
                    // 12.50 is shown as "12.5" and 3.00 as "3".
                    string str1 = "总条数:" + r.Result_Data.总条数.ToString("0.##");
                    string str2 = "库存数量:" + r.Result_Data.库存数量.ToString("0.##");
                   
                    ActionSheet(TitleView, "合计信息", new ActionSheetOption(str1),
                        new ActionSheetOption(str2));
                }));
            }
        }

        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<dynamic>((async info =>
                {
                    // Reloads the saved column choice, which is stored under the full type name,
                    // and falls back to all columns when nothing has been saved.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
                    await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
                }));
            }
        }

        public ICommand Menu_Command
        {
            get
            {
                return new Command<dynamic>((async info =>
                {
                    Service_对话框.ActionSheet(GetType(), "",
                        new ActionSheetOption("查询库存", () =>
                       {
                           // The search entry only broadcasts a message; whatever opens the search
                           // is subscribed elsewhere.
                           MessagingCenter.Send(this, "NowLibWarningSearch");
                       }),
                        new ActionSheetOption("合计信息", () =>
                        {
                            OpenDialog_HeJi_Command.Execute(null);
                        }),
                    new ActionSheetOption("自定义列", () =>
                       {
                           OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                       }));
                }));
            }
        }

        int _页号;
        public int 页号
        {
            get
            {
                return _页号;
            }
            set
            {
                _页号 = value; OnPropertyChanged("页号");
            }
        }

        string _查询条件;
        public string 查询条件
        {
            get { return _查询条件; }
            set
            {
                _查询条件 = value;
                OnPropertyChanged("查询条件");
            }
        }

        ObservableCollection<NowLibYuJing> _NowLibWarnings;
        public ObservableCollection<NowLibYuJing> NowLibWarnings
        {
            get
            {
                return _NowLibWarnings;
            }
            set
            {
                _NowLibWarnings = value;
                OnPropertyChanged("NowLibWarnings");
            }
        }

        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));

            // A comma-separated list of the columns the user can pick from.
            AllColumnNames = "规格,单位,库存数量,预警下限,分类,品牌,商品备注,条码,拼音码";
           
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);

            // The column lists are copied into the base fields before base initialization and read
            // back afterward, so the statics end up matching the base values.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);

            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            SetListViewRowHeight();

            // Assigning the backing field skips the property-changed notification.
            _页号 = 1;
            IsShowMenu = true;

            var progress = UserDialogs.Instance.Loading("加载中···");

            // The command's query runs synchronously inside Execute, so the loading dialog is
            // disposed only once the first page has loaded or failed.
            var t = new Task(async () =>
            {
                using(progress)
                {
                    RefreshWarnings_Command.Execute(false);
                }
            });
            t.Start();

            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) =>
            {
                // Ignores selections made in column dialogs opened by other view model types.
                if (sender.parentWindowType != GetType())
                    return;

                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;

                SetListViewRowHeight();

                // Saves the choice under the same key that is read at start-up, then scrolls to
                // the top and reloads from page 1.
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);

                MessagingCenter.Send(this, "ScrollTop");

                RefreshWarnings_Command.Execute(false);
            });

            // Sends "InitEvent" about two seconds after initialization, on a background thread.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }
        public override bool OnEvent_关闭页()
        {
            // Removes the column subscription so the closed page stops reacting to selections.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");

            return base.OnEvent_关闭页();
        }
    }
}
