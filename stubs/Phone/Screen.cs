// Part of the phone stand-in: the phone's screen and touch. After each change it prints the page
// on top (its title, then numbered lines for labels, entries, pickers, buttons, list rows,
// switches, tabs, home tiles) and takes the user's touches: tap N, type N TEXT, pick N ITEM,
// swipe N DIRECTION, back, show, scan FILE. Alerts (the app's and a page's DisplayAlert),
// confirms, action sheets and toasts are printed and answered with the next line. It also does
// the platform's part of showing pages: lays the page out at the phone's screen size before it
// appears and tells a page when it appears or disappears.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Phone
{
    public class Screen : IUserDialogs
    {
        public const double Width = 360, Height = 640, TabBarHeight = 60;

        /// <summary>A dialog waiting for the user's answer.</summary>
        public class Dialog
        {
            public string Text;
            public string[] Options;
            public TaskCompletionSource<string> Answer = new TaskCompletionSource<string>();
        }

        readonly UiThread ui;
        readonly TextWriter output;
        readonly List<(string Text, Element Element)> items = new List<(string, Element)>();
        Application app;

        public Screen(UiThread ui, TextWriter output)
        {
            this.ui = ui;
            this.output = output;
            UserDialogs.Instance = this;
            // A page's DisplayAlert / DisplayActionSheet reach the platform as these messages.
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName, async (page, a) =>
                a.SetResult(a.Accept == null ? await AlertAsync(a.Message, a.Title, a.Cancel).ContinueWith(t => false)
                    : await ConfirmAsync(a.Message, a.Title, a.Accept, a.Cancel)));
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.ActionSheetArguments>(this, Page.ActionSheetSignalName, async (page, a) =>
                a.SetResult(await ActionSheetAsync(a.Title, a.Cancel, a.Destruction, a.Buttons.ToArray())));
        }

        public Dialog Pending { get; private set; }
        public List<string> Messages { get; } = new List<string>();
        public IReadOnlyList<string> Lines => items.Select((item, i) => $"{i + 1}. {item.Text}").ToList();

        /// <summary>Hosts the app: pages get Appearing/Disappearing as a phone's platform sends them.</summary>
        public void Attach(Application application)
        {
            app = application;
            app.ModalPushing += (s, e) => TopPage?.SendDisappearing();
            app.ModalPushed += (s, e) => { Fit(e.Modal); e.Modal.SendAppearing(); };
            app.ModalPopping += (s, e) => e.Modal.SendDisappearing();
            app.ModalPopped += (s, e) => TopPage?.SendAppearing();
            Page shown = null;
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage) || app.MainPage == shown)
                    return;
                shown?.SendDisappearing();
                shown = app.MainPage;
                Fit(shown);
                if (app.MainPage.Navigation.ModalStack.Count == 0)
                    shown?.SendAppearing();
            };
        }

        /// <summary>Lays the page out at the screen size, as the phone does before showing it; the tabs' pages sit above the tab bar.</summary>
        static void Fit(Page page)
        {
            if (page == null)
                return;
            // What a renderer does for each element it draws; Xamarin.Forms measures and lays out only such elements.
            foreach (var element in Walk(page).OfType<VisualElement>())
                element.IsPlatformEnabled = true;
            page.Layout(new Rectangle(0, 0, Width, Height));
            if (page is TabbedPage tabs)
                foreach (var tab in tabs.Children)
                    tab.Layout(new Rectangle(0, 0, Width, Height - TabBarHeight));
        }

        public Page TopPage
        {
            get
            {
                var page = app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null && !(page is TabbedPage))
                    page = container.CurrentPage;
                return page;
            }
        }

        // ---- touch -------------------------------------------------------------------------

        /// <summary>Runs one line the user typed; answers the pending dialog first.</summary>
        public void Execute(string line)
        {
            line = line?.Trim() ?? "";
            if (Pending != null)
            {
                Answer(line);
                return;
            }
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            int n = parts.Length > 1 && int.TryParse(parts[1], out var k) ? k : 0;
            switch (parts[0])
            {
                case "tap": Tap(n); break;
                case "type": Type(n, parts.Length > 2 ? parts[2] : ""); break;
                case "pick": Pick(n, parts.Length > 2 ? parts[2] : ""); break;
                case "swipe": Swipe(n, parts.Length > 2 ? parts[2] : "down"); break;
                case "hold": Hold(n, parts.Length > 2 ? parts[2] : ""); break;
                case "back": Back(); break;
                case "scan": Scan(line.Substring(4).Trim()); break;
                case "show": break;
                default: output.WriteLine("? tap N | type N TEXT | pick N ITEM | swipe N up|down|left|right | hold N ITEM | back | show | scan FILE | quit"); return;
            }
            Show();
        }

        Element Item(int n)
        {
            if (n < 1 || n > items.Count)
                throw new ArgumentException($"no line {n} on the screen");
            return items[n - 1].Element;
        }

        public void Tap(int n) => Touch(() =>
        {
            var element = Item(n);
            switch (element)
            {
                case Button b: ((IButtonController)b).SendClicked(); return;
                case Switch s: s.IsToggled = !s.IsToggled; return;
                case Xamarin.Forms.CheckBox c: c.IsChecked = !c.IsChecked; return;
                case Cell cell when cell.Parent is ListView list:
                    var index = list.TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext);
                    list.NotifyRowTapped(index, cell);
                    return;
                case Page tab when tab.Parent is TabbedPage tabs:
                    tabs.CurrentPage?.SendDisappearing();
                    tabs.CurrentPage = tab;
                    Fit(tabs);
                    tab.SendAppearing();
                    return;
            }
            for (var e = element; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(v);
                    return;
                }
            if (element is Entry entry)
                entry.Focus();
        });

        public void Type(int n, string text) => Touch(() =>
        {
            var element = Item(n);
            if (element is InputView input)
                input.Text = text;
            if (element is Entry entry)
                entry.SendCompleted();
            if (element is SearchBar bar)
                bar.OnSearchButtonPressed();
        });

        public void Pick(int n, string text) => Touch(() =>
        {
            switch (Item(n))
            {
                case Picker picker:
                    var names = Enumerable.Range(0, picker.Items.Count).Select(i => picker.Items[i]).ToList();
                    int index = names.IndexOf(text);
                    if (index < 0 && int.TryParse(text, out var number))
                        index = number - 1;
                    if (index < 0 || index >= names.Count)
                        throw new ArgumentException($"'{text}' is not in the list: {string.Join(", ", names)}");
                    picker.SelectedIndex = index;
                    break;
                case DatePicker date:
                    date.Date = DateTime.Parse(text);
                    break;
                default:
                    throw new ArgumentException($"line {n} is not a picker");
            }
        });

        /// <summary>A finger sliding over line N: the nearest swipe recognizer for that direction gets it.</summary>
        public void Swipe(int n, string direction) => Touch(() =>
        {
            var dir = (SwipeDirection)Enum.Parse(typeof(SwipeDirection), direction, true);
            for (var e = Item(n); e != null; e = e.Parent)
                if (e is View v)
                    foreach (var swipe in v.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(g => g.Direction.HasFlag(dir)).ToList())
                    {
                        swipe.SendSwiped(v, dir);
                        return;
                    }
        });

        /// <summary>A long press on list row N: runs its context menu's item of that text.</summary>
        public void Hold(int n, string text) => Touch(() =>
        {
            var actions = (Item(n) as Cell)?.ContextActions ?? throw new ArgumentException($"line {n} is not a list row");
            var item = actions.FirstOrDefault(a => a.Text == text)
                ?? throw new ArgumentException($"'{text}' is not in the row's menu: {string.Join(", ", actions.Select(a => a.Text))}");
            ((IMenuItemController)item).Activate();
        });

        /// <summary>The phone's back key: the page may take it; otherwise the top modal page closes.</summary>
        public void Back() => Touch(() =>
        {
            // With no modal page open, the key does nothing here. On Android the key then goes to
            // the main page, and a NavigationPage there pops its top page.
            var top = app.MainPage.Navigation.ModalStack.LastOrDefault();
            if (top != null && !top.SendBackButtonPressed())
                app.MainPage.Navigation.PopModalAsync();
        });

        /// <summary>The camera: shows the barcode image to the scanner on the page on top.</summary>
        public void Scan(string imageFile) => Touch(() =>
        {
            var scanner = Walk(TopPage).OfType<ZXing.Net.Mobile.Forms.ZXingScannerView>().FirstOrDefault()
                ?? throw new InvalidOperationException("no scanner is open");
            if (scanner.ScanImage(imageFile) == null)
                output.WriteLine("[camera] no barcode found in " + imageFile);
        });

        void Touch(Action action)
        {
            ui.Invoke(action);
            ui.WaitIdle();
        }

        // ---- dialogs (Acr.UserDialogs) -------------------------------------------------------

        public void Answer(string text)
        {
            var dialog = Pending;
            if (dialog == null)
                throw new InvalidOperationException("no dialog is waiting for an answer");
            Pending = null;
            dialog.Answer.SetResult(text);
            ui.WaitIdle();
        }

        Task<string> Ask(string text, params string[] options)
        {
            var dialog = new Dialog { Text = text, Options = options };
            Pending = dialog;
            Messages.Add(text);
            output.WriteLine(text);
            for (int i = 0; i < options.Length; i++)
                output.WriteLine($"  {i + 1}) {options[i]}");
            return dialog.Answer.Task;
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            output.WriteLine("[loading] " + title);
            // The loading dialog is only printed: the returned object's Dispose does nothing and
            // onCancel is never called. Acr.UserDialogs instead shows a progress dialog until it
            // is disposed.
            return new Progress();
        }

        class Progress : IProgressDialog { public void Dispose() { } }

        public Task AlertAsync(string message, string title = null, string okText = null) =>
            Ask($"[alert] {title}: {message}  (any line: {okText ?? "OK"})");

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var answer = await Ask($"[confirm] {title}: {message}  (y: {okText ?? "OK"} / n: {cancelText ?? "Cancel"})");
            // Only y, yes or the ok text count as acceptance; any other line, including an empty
            // one, is a cancel.
            return answer == "y" || answer == "yes" || answer == okText;
        }

        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            var options = buttons.Concat(new[] { destructive, cancel }).Where(o => o != null).ToArray();
            var answer = await Ask($"[choose] {title}", options);
            if (int.TryParse(answer, out var i) && i >= 1 && i <= options.Length)
                return options[i - 1];
            // An answer that is neither a valid number nor an option's text gives the cancel text,
            // which may be null.
            return options.Contains(answer) ? answer : cancel;
        }

        public void Toast(string message, TimeSpan? dismissTimer = null)
        {
            // dismissTimer is ignored: the toast is only printed and added to Messages.
            Messages.Add(message);
            output.WriteLine("[toast] " + message);
        }

        // ---- the picture on the screen -------------------------------------------------------

        /// <summary>Lays the page on top out at the screen size and prints it.</summary>
        public string Show() => ui.Invoke(() =>
        {
            items.Clear();
            var page = TopPage;
            if (page == null)
                return "";
            Fit(page);
            var shown = page is TabbedPage tabs && tabs.CurrentPage != null ? tabs.CurrentPage : page;
            var title = Walk(shown).OfType<Frame.TopTitleButtonView>().Select(t => t.Title).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            var text = $"==== {title ?? shown.Title} ({page.GetType().Name})";
            Collect(page);
            text += Environment.NewLine + string.Join(Environment.NewLine, Lines);
            output.WriteLine(text);
            return text;
        });

        static IEnumerable<Element> Walk(Element root)
        {
            if (root == null)
                yield break;
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren)
                foreach (var e in Walk(child))
                    yield return e;
        }

        void Add(string text, Element element) => items.Add((text, element));

        void Collect(Element element)
        {
            if (element is VisualElement visual && (!visual.IsVisible || OffScreen(visual)))
                return;
            switch (element)
            {
                case Frame.Menubutton tile:
                    if (!string.IsNullOrEmpty(tile.Title))
                        Add($"[tile] {tile.Title}", Walk(tile).OfType<Button>().First());
                    return;
                case TabbedPage tabs:
                    foreach (var tab in tabs.Children)
                        Add($"[tab{(tab == tabs.CurrentPage ? "*" : "")}] {tab.Title}", tab);
                    Collect(tabs.CurrentPage);
                    return;
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        Add(text.Replace("\n", " "), label);
                    return;
                case Button button:
                    Add($"[button] {button.Text}", button);
                    return;
                case Entry entry:
                    Add($"[entry {entry.Placeholder}] {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text)}", entry);
                    return;
                case Editor editor:
                    Add($"[editor] {editor.Text}", editor);
                    return;
                case Picker picker:
                    Add($"[picker {picker.Title}] {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}", picker);
                    return;
                case DatePicker date:
                    Add($"[date] {date.Date:yyyy-MM-dd}", date);
                    return;
                case Switch toggle:
                    Add($"[switch {(toggle.IsToggled ? "on" : "off")}]", toggle);
                    return;
                case Xamarin.Forms.CheckBox box:
                    Add($"[check {(box.IsChecked ? "x" : " ")}]", box);
                    return;
                case Frame.CheckBox box:
                    Add($"[check {(box.Checked ? "x" : " ")}]", box);
                    return;
                case Image image when Tappable(image):
                    Add($"[image {(image.Source as FileImageSource)?.File}]", image);
                    return;
                case ListView list:
                    foreach (var cell in list.TemplatedItems)
                    {
                        Add("[row] " + string.Join(" ", CellText(cell)), cell);
                        if (cell is ViewCell row)
                            foreach (var box in Walk(row.View).Where(e => e is Frame.CheckBox || e is Xamarin.Forms.CheckBox || e is Entry))
                                Collect(box);
                    }
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Collect(child);
        }

        /// <summary>An image that takes a tap itself, or the only thing to see in the area that takes it.</summary>
        static bool Tappable(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return e == element || !Walk(e).Any(x => x is Label || x is Button);
            return false;
        }

        /// <summary>Laid out with no room (a row of height 0) or slid wholly beside the screen, as a closed side menu is.</summary>
        static bool OffScreen(VisualElement visual)
        {
            if (visual is Page || visual.Width < 0)
                return false;
            if (visual.Width == 0 || visual.Height == 0)
                return true;
            double x = 0;
            for (Element e = visual; e is VisualElement v && !(e is Page); e = e.Parent)
                x += v.X + v.TranslationX;
            return x + visual.Width <= 0 || x >= Width;
        }

        static IEnumerable<string> CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell t: return new[] { t.Text, t.Detail };
                case ViewCell v:
                    return Walk(v.View).Where(e => !(e is VisualElement ve) || ve.IsVisible)
                        .OfType<Label>().Select(l => l.FormattedText?.ToString() ?? l.Text)
                        .Where(s => !string.IsNullOrWhiteSpace(s));
                default: return new string[0];
            }
        }
    }
}
