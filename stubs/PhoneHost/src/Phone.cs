// Stands in for the phone: runs the app headless, shows its top page as text after each command once the
// main loop is idle, and takes a finger's work as typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace PhoneHost
{
    public sealed partial class Phone : IDisposable
    {
        public static string DataDir => Environment.GetEnvironmentVariable("STOCK_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "StockPhone");
        public static Phone Current { get; private set; }

        /// <summary>A screen is shown once nothing has run for this long.</summary>
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(100);
        /// <summary>The longest wait for the app to settle after a command.</summary>
        static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(30);
        /// <summary>How long after a command busy worker threads and new timers can hold the screen back.</summary>
        static readonly TimeSpan SoftWait = TimeSpan.FromSeconds(4);
        /// <summary>A finger's pace: a command acts no sooner than this after the last new page was shown
        /// (a person reads a new page first, and the app drops a second window opened within a second).</summary>
        public TimeSpan Pace { get; set; } = TimeSpan.FromSeconds(1.1);
        public MainLoop Loop { get; }
        public bool HasQuit { get; private set; }

        static readonly FieldInfo nameScopeValues = typeof(NameScope).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly Func<Application> createApp;
        readonly List<string> events = new List<string>();
        readonly List<object> dialogs = new List<object>();
        readonly List<string> toasts = new List<string>();
        PlatformServices services;
        TextWriter consoleOut;
        List<Page> shown = new List<Page>();
        VisualElement focused;
        Cell held;
        int baseline;
        long timerBaseline;
        string startToast;
        DateTime lastPage;

        public Phone(Func<Application> createApp)
        {
            this.createApp = createApp;
            Loop = new MainLoop(Crash);
        }

        partial void StartServices();
        partial void StopServices();

        /// <summary>Starts the platform and the app; returns the first screen.</summary>
        public string Start()
        {
            Current = this;
            UserDialogs.Instance.Toast(null, TimeSpan.Zero); // a new phone shows no toast of an app run before it
            Directory.CreateDirectory(DataDir);
            consoleOut = Console.Out;
            Console.SetOut(new LineWriter(this));
            StartServices();
            baseline = BusyWorkers();
            timerBaseline = Timer.ActiveCount;
            services = new PlatformServices(this);
            Loop.Invoke(() =>
            {
                Device.PlatformServices = services;
                Device.Info = new PhoneDeviceInfo();
                Ticker.SetDefault(services.CreateTicker());
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, PropertiesStore>();
                // A new app process: no page of an app run before it still listens to its messages.
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Hold(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Hold(a));
                MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => Hold(a));
                var app = createApp();
                // As on Android, a new main page starts a new navigation: modal pages over the old one go with it.
                app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName != nameof(Application.MainPage)) return;
                    for (int n = app.MainPage?.Navigation.ModalStack.Count ?? 0; n > 0; n--) app.MainPage.Navigation.PopModalAsync(false);
                };
                app.SendStart();
            }, MaxWait);
            return Finish(null);
        }

        /// <summary>Runs one command and returns what it printed followed by the screen.</summary>
        public string Do(string command)
        {
            command = command.Trim();
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space), arg = space < 0 ? "" : command.Substring(space + 1).Trim();
            if (HasQuit) return Drain() + "error: the app has quit\n";
            if (verb == "quit") { Quit(); return Drain(); }
            if (verb != "show")
            {
                var wait = lastPage + Pace - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            }
            baseline = BusyWorkers();
            timerBaseline = Timer.ActiveCount;
            lock (toasts)
            {
                toasts.Clear();
                startToast = UserDialogs.CurrentToast;
            }
            string error = null;
            if (verb != "show" && verb != "")
                try
                {
                    if (!Loop.Invoke(() => error = Run(verb, arg), MaxWait)) error = "the main thread does not answer";
                }
                catch (Exception e) { Crash(e); }
            return Finish(error);
        }

        string Finish(string error)
        {
            WaitIdle();
            string screen = "error: the main thread does not answer\n";
            Loop.Invoke(() => screen = Render(), MaxWait);
            return Drain() + (error == null ? "" : "error: " + error + "\n") + screen;
        }

        public void Emit(string line) { lock (events) events.Add(line); }

        /// <summary>An exception nothing caught: on the phone the app would stop; here it is shown and the app goes on.</summary>
        void Crash(Exception e)
        {
            Console.Error.WriteLine(e);
            Emit("crash " + e.GetType().Name + ": " + e.Message);
        }

        string Drain()
        {
            lock (events) { var text = string.Concat(events.Select(e => e + "\n")); events.Clear(); return text; }
        }

        /// <summary>
        /// This only marks the app as gone and prints a line. The app gets no sleep call, the main
        /// loop keeps running, and Do refuses every later command, where Android would close the
        /// activity.
        /// </summary>
        public void Quit()
        {
            if (!HasQuit) Emit("app closed");
            HasQuit = true;
        }

        void Hold(object dialog) { lock (dialogs) dialogs.Add(dialog); }

        /// <summary>An alert, confirm, prompt or sheet waits for the user: a loading shown under it holds nothing back.</summary>
        bool AwaitsAnswer() { lock (dialogs) return dialogs.Count > 0; }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Loop.Stop();
            StopServices();
            if (consoleOut != null) Console.SetOut(consoleOut);
            if (Current == this) Current = null;
        }

        #region waiting
        static int BusyWorkers()
        {
            ThreadPool.GetAvailableThreads(out int available, out _);
            ThreadPool.GetMaxThreads(out int max, out _);
            return max - available;
        }

        void PollToast()
        {
            string t = UserDialogs.CurrentToast;
            lock (toasts) if (t != null && (toasts.Count == 0 || toasts[toasts.Count - 1] != t)) toasts.Add(t);
        }

        /// <summary>Waits until the main loop, timers, animations and loading dialogs have been still for Quiet;
        /// worker threads and new timers (Thread.Sleep, Task.Delay in the app) hold it back only for SoftWait.</summary>
        void WaitIdle()
        {
            var start = DateTime.UtcNow;
            DateTime? quietSince = null;
            long seen = -1;
            bool settled = false;
            for (; DateTime.UtcNow - start < MaxWait && !HasQuit; Thread.Sleep(10))
            {
                PollToast();
                bool busy = Loop.Busy || Loop.Executed != seen || services.Ticker?.Running == true || services.TimerDueWithin(Quiet + Quiet)
                    || ThreadPool.PendingWorkItemCount > 0 || UserDialogs.OpenLoadings.Count > 0 && !AwaitsAnswer();
                if (Loop.Executed != seen) { seen = Loop.Executed; settled = false; }
                if (!busy && !settled)
                {
                    long before = Loop.Executed;
                    bool changed = true;
                    Loop.Invoke(() => changed = Settle(), MaxWait);
                    settled = !changed;
                    seen = changed ? -1 : before + 1;
                    continue;
                }
                busy = busy || DateTime.UtcNow - start < SoftWait && (BusyWorkers() > baseline || Timer.ActiveCount > timerBaseline);
                if (busy) quietSince = null;
                else if (quietSince == null) quietSince = DateTime.UtcNow;
                else if (DateTime.UtcNow - quietSince >= Quiet) return;
            }
        }

        /// <summary>What the platform does for shown pages: enables them, lays them out, sends appearing.</summary>
        bool Settle()
        {
            var app = Application.Current;
            if (app?.MainPage == null) return false;
            bool changed = false;
            foreach (var root in new[] { app.MainPage }.Concat(app.MainPage.Navigation.ModalStack))
            {
                foreach (var ve in Descendants(root).OfType<VisualElement>())
                    if (!ve.IsPlatformEnabled) { ve.IsPlatformEnabled = true; changed = true; }
                // A root is laid out only while it has no width, at the scaled screen size. Its
                // size never changes after that, so a rotation is not imitated.
                if (root.Width <= 0) { root.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize)); changed = true; }
            }
            var chain = Chain();
            if (!chain.SequenceEqual(shown))
            {
                foreach (var p in shown.Except(chain).Reverse()) p.SendDisappearing();
                foreach (var p in chain.Except(shown)) { p.SendAppearing(); lastPage = DateTime.UtcNow; }
                shown = chain;
                changed = true;
            }
            return changed;
        }

        static IEnumerable<Element> Descendants(Element e)
        {
            yield return e;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList())
                foreach (var d in Descendants(c)) yield return d;
            if (e is ListView lv)
                foreach (var cell in lv.TemplatedItems.ToList())
                    foreach (var d in Descendants(cell)) yield return d;
        }

        /// <summary>The shown page and its containers: top modal (else the main page), down through current pages.</summary>
        static List<Page> Chain()
        {
            var list = new List<Page>();
            var main = Application.Current?.MainPage;
            for (Page p = main?.Navigation.ModalStack.LastOrDefault() ?? main; p != null; p = (p as IPageContainer<Page>)?.CurrentPage)
                list.Add(p);
            return list;
        }
        #endregion

        #region the screen
        sealed class Item
        {
            public Element E;
            public string Line;
            public ListView List;
            public int Row = -1;
        }

        /// <summary>Visible elements in screen order; an open small dialog comes after the page, in its own list.</summary>
        (List<Item> page, List<Item> dialog) Visible(Page leaf)
        {
            var page = new List<Item>();
            var dialog = new List<Item>();
            foreach (var t in Chain().SelectMany(p => p.ToolbarItems))
                page.Add(new Item { E = t, Line = "toolbar " + Q(t.Text) + " " + FileOf(t.IconImageSource) });
            Walk(leaf, page, dialog, null, -1);
            return (page, dialog);
        }

        void Walk(Element e, List<Item> items, List<Item> dialog, ListView list, int row)
        {
            if (e is VisualElement ve && (!ve.IsVisible || OffScreen(ve))) return;
            if (dialog != null && NameOf(e) == "grid_Dialog") { Walk(e, dialog, null, list, row); return; }
            items.Add(new Item { E = e, Line = row < 0 ? LineOf(e) : null, List = list, Row = row });
            if (e is ListView lv)
            {
                if (lv.HeaderElement != null) Walk(lv.HeaderElement, items, dialog, list, row);
                var cells = lv.TemplatedItems;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cell = cells[i];
                    var texts = new List<string>();
                    if (cell is TextCell tc) texts.AddRange(new[] { tc.Text, tc.Detail }.Where(s => !string.IsNullOrEmpty(s)));
                    int first = items.Count;
                    if (cell is ViewCell vc && vc.View != null) Walk(vc.View, items, dialog, lv, i);
                    texts.AddRange(items.Skip(first).Select(x => x.E).OfType<Label>().Select(TextOf).Where(s => !string.IsNullOrEmpty(s)));
                    items.Insert(first, new Item { E = cell, Line = "row " + (i + 1) + ": " + string.Join(" ", texts).Replace("\n", " "), List = lv, Row = i });
                }
                if (lv.FooterElement != null) Walk(lv.FooterElement, items, dialog, list, row);
                return;
            }
            if (e is Label || e is InputView || e is Button || e is Picker || e is DatePicker || e is Image || e is WebView) return;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList()) Walk(c, items, dialog, list, row);
        }

        string LineOf(Element e)
        {
            string name = NameOf(e) is string n ? " #" + n : "";
            switch (e)
            {
                case Label l: return string.IsNullOrEmpty(TextOf(l)) ? null : "label " + Q(TextOf(l));
                case Entry en: return "entry" + name + " " + Q(en.Text) + " (" + en.Placeholder + ")";
                case Editor ed: return "entry" + name + " " + Q(ed.Text) + " (" + ed.Placeholder + ")";
                case SearchBar sb: return "entry" + name + " " + Q(sb.Text) + " (" + sb.Placeholder + ")";
                case Button b:
                    string label = !string.IsNullOrEmpty(b.Text) ? Q(b.Text) : FileOf(b.ImageSource);
                    return label == "" ? null : "button " + label + (b.IsEnabled ? "" : " disabled");
                case Switch s: return "switch" + name + (s.IsToggled ? " on" : " off");
                case CheckBox cb: return "check" + name + (cb.IsChecked ? " on" : " off");
                case Picker p: return "picker" + name + " " + Q(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "") + " [" + string.Join("|", p.Items) + "]";
                case DatePicker d: return "date" + name + " " + d.Date.ToString("yyyy-MM-dd");
                case Image i: return Tappable(i) && FileOf(i.Source) != "" ? "image " + FileOf(i.Source) : null;
                case WebView w: return "web " + ((w.Source as UrlWebViewSource)?.Url ?? "(page)");
                case ActivityIndicator a: return a.IsRunning ? "busy" : null;
                case ZXingScannerView z: return "camera" + (z.IsScanning ? " scanning" : "");
                default: return null;
            }
        }

        string Render()
        {
            var sb = new StringBuilder();
            var chain = Chain();
            if (chain.Count == 0) sb.AppendLine("page (none)");
            else
            {
                var leaf = chain.Last();
                var appAssembly = Application.Current.GetType().Assembly;
                var view = leaf.GetType().Assembly == appAssembly ? null : Descendants(leaf).OfType<ContentView>().FirstOrDefault(v => v.GetType().Assembly == appAssembly);
                sb.AppendLine("page " + leaf.GetType().Name + (view == null ? "" : "/" + view.GetType().Name) + " " + Q(leaf.Title));
                foreach (var tp in chain.OfType<TabbedPage>())
                    sb.AppendLine("tabs " + Q(tp.CurrentPage?.Title) + " [" + string.Join("|", tp.Children.Select(c => c.Title)) + "]");
                var (page, dialog) = Visible(leaf);
                foreach (var item in page.Where(i => i.Line != null)) sb.AppendLine(item.Line);
                if (dialog.Count > 0)
                {
                    sb.AppendLine("dialog");
                    foreach (var item in dialog.Where(i => i.Line != null)) sb.AppendLine("  " + item.Line);
                }
            }
            if (held != null) sb.AppendLine("menu [" + string.Join("|", held.ContextActions.Select(m => m.Text)) + "]");
            foreach (var l in UserDialogs.OpenLoadings) sb.AppendLine("loading " + Q(l));
            PollToast();
            lock (toasts)
                foreach (var t in toasts.Where((t, i) => i > 0 || t != startToast || t == UserDialogs.CurrentToast))
                    sb.AppendLine("toast " + Q(t));
            lock (dialogs)
                foreach (var d in dialogs)
                    switch (d)
                    {
                        case AlertArguments a:
                            sb.AppendLine((a.Accept == null ? "alert " : "confirm ") + Q(a.Title) + " " + Q(a.Message) + " [" + string.Join("|", new[] { a.Accept, a.Cancel }.Where(s => s != null)) + "]");
                            break;
                        case ActionSheetArguments s: sb.AppendLine("sheet " + Q(s.Title) + " [" + string.Join("|", SheetButtons(s)) + "]"); break;
                        case PromptArguments p: sb.AppendLine("prompt " + Q(p.Title) + " " + Q(p.Message) + " [" + p.Accept + "|" + p.Cancel + "]"); break;
                    }
            return sb.ToString();
        }

        static IEnumerable<string> SheetButtons(ActionSheetArguments s)
            => (s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null);

        static string Q(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        static string TextOf(Label l) => l.Text ?? l.FormattedText?.ToString();
        static string FileOf(ImageSource source) => (source as FileImageSource)?.File ?? "";

        static string NameOf(Element e)
        {
            for (Element s = e; s != null; s = s.Parent)
                if (NameScope.GetNameScope(s) is NameScope ns && nameScopeValues.GetValue(ns) is IDictionary values && values.Contains(e))
                    return (string)values[e];
            return string.IsNullOrEmpty(e.AutomationId) ? null : e.AutomationId;
        }
        #endregion

        #region commands
        string Run(string verb, string arg)
        {
            var leaf = Chain().LastOrDefault();
            if (leaf == null) return "no page";
            var (page, dialog) = Visible(leaf);
            var all = dialog.Concat(page).ToList();
            var menu = held;
            held = null;
            switch (verb)
            {
                case "tap":
                    {
                        if (menu?.ContextActions.FirstOrDefault(m => m.Text == arg) is MenuItem item)
                        {
                            ((IMenuItemController)item).Activate();
                            return null;
                        }
                        var found = Find(all, arg, e => true, e => TapText(e) == arg);
                        return found == null ? "nothing is " + Q(arg) : Tap(found);
                    }
                case "type":
                    {
                        int space = arg.IndexOf(' ');
                        string target = space < 0 ? arg : arg.Substring(0, space), text = space < 0 ? "" : arg.Substring(space + 1);
                        if (!((Find(all, target, e => e is InputView || e is SearchBar, e => (e as Entry)?.Placeholder == target || (e as Editor)?.Placeholder == target || (e as SearchBar)?.Placeholder == target) ?? ControlAfter(all, target, e => e is InputView || e is SearchBar)) is VisualElement input))
                            return "no entry " + Q(target);
                        if (!input.IsEnabled || (input as InputView)?.IsReadOnly == true) return "the entry does not take text";
                        Focus(input);
                        switch (input)
                        {
                            // A keyboard changes the text key by key and sends Completed only on
                            // the return key. Here the whole text is set at once, so TextChanged
                            // fires at most once, and Completed or the search is always sent.
                            case Entry en: en.Text = text; ((IEntryController)en).SendCompleted(); break;
                            case Editor ed: ed.Text = text; ((IEditorController)ed).SendCompleted(); break;
                            case SearchBar sb: sb.Text = text; ((ISearchBarController)sb).OnSearchButtonPressed(); break;
                        }
                        Focus(null);
                        return null;
                    }
                case "pick":
                    {
                        var (target, item) = Split(arg);
                        if (!((Find(all, target, e => e is Picker, e => ((Picker)e).Title == target) ?? ControlAfter(all, target, e => e is Picker)) is Picker picker)) return "no picker " + Q(target);
                        if (!picker.IsEnabled) return "disabled";
                        int index = picker.Items.IndexOf(item);
                        if (index < 0) return "no item " + Q(item);
                        // No chooser opens as it would on Android. The index is set directly, so
                        // SelectedIndexChanged fires only when the item differs from the one
                        // already chosen.
                        picker.SelectedIndex = index;
                        return null;
                    }
                case "toggle":
                    {
                        var found = Find(all, arg, e => e is Switch || e is CheckBox, e => false) ?? Find(all, arg, e => true, e => false);
                        return found == null ? "no switch " + Q(arg) : Tap(found);
                    }
                case "date":
                    {
                        var (target, text) = Split(arg);
                        if (!((Find(all, target, e => e is DatePicker, e => false) ?? ControlAfter(all, target, e => e is DatePicker)) is DatePicker picker)) return "no date " + Q(target);
                        if (!picker.IsEnabled) return "disabled";
                        if (!DateTime.TryParseExact(text, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime date)) return "not a date " + Q(text);
                        // No date dialog opens. The parsed date, at midnight, is set directly, and
                        // DateSelected follows only if it differs from the current date.
                        picker.Date = date;
                        return null;
                    }
                case "row":
                case "hold":
                case "scroll":
                    {
                        var (target, which) = Split(arg);
                        var lists = page.Concat(dialog).Select(i => i.E).OfType<ListView>().ToList();
                        var list = target.StartsWith("#") ? Find(all, target, e => e is ListView, e => false) as ListView
                            : int.TryParse(target, out int n) && n >= 1 && n <= lists.Count ? lists[n - 1] : null;
                        if (list == null) return "no list " + Q(target);
                        if (verb == "scroll")
                        {
                            // A swipe to the list's end: its last row comes into sight.
                            if (list.TemplatedItems.Count == 0) return "the list is empty";
                            // Only the last row gets ItemAppearing, and no row gets
                            // ItemDisappearing. A real swipe raises these for each row passing
                            // into and out of sight.
                            list.SendCellAppearing(list.TemplatedItems[list.TemplatedItems.Count - 1]);
                            return null;
                        }
                        var rows = all.Where(i => i.List == list && i.E is Cell).ToList();
                        var row = int.TryParse(which, out int r) ? rows.FirstOrDefault(i => i.Row == r - 1) : rows.FirstOrDefault(i => i.Line.Contains(which));
                        if (row == null) return "no row " + Q(which);
                        var cell = (Cell)row.E;
                        // NotifyRowTapped selects the row and raises ItemTapped as a touch would.
                        // Hold stands in for a long press: it keeps the cell so the next screen
                        // prints its context actions as a menu. Run clears held first, so only the
                        // very next tap can pick one.
                        if (verb == "row") list.NotifyRowTapped(row.Row, cell);
                        else if (cell.ContextActions.Count > 0) held = cell;
                        else return "no menu on that row";
                        return null;
                    }
                case "swipe":
                    {
                        var (target, way) = Split(arg);
                        if (!Enum.TryParse(way, true, out SwipeDirection direction)) return "not a direction " + Q(way);
                        var found = Find(all, target, e => true, e => TapText(e) == target);
                        if (found == null) return "nothing is " + Q(target);
                        for (Element p = found; p != null && !(p is Page); p = p.Parent)
                            if (p is View v && v.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(g => g.Direction.HasFlag(direction)) is SwipeGestureRecognizer swipe)
                            {
                                if (!v.IsEnabled) return "disabled";
                                // The swipe goes straight to the first recognizer, on the element
                                // or its nearest ancestor, whose direction includes the one asked.
                                // None of the finger travel a screen needs is involved.
                                swipe.SendSwiped(v, direction);
                                return null;
                            }
                        return "nothing there takes a swipe " + way;
                    }
                case "answer":
                    {
                        object d;
                        lock (dialogs) d = dialogs.LastOrDefault();
                        switch (d)
                        {
                            // The held argument objects stand in for Android's dialogs, and
                            // SetResult completes the task that DisplayAlert, DisplayActionSheet
                            // or DisplayPromptAsync awaits. An alert gives true for its accept
                            // text. A prompt gives null for its cancel text and otherwise the
                            // answer as typed.
                            case AlertArguments a when arg == a.Accept || arg == a.Cancel: a.SetResult(arg == a.Accept); break;
                            case ActionSheetArguments s when SheetButtons(s).Contains(arg): s.SetResult(arg); break;
                            case PromptArguments p: p.SetResult(arg == p.Cancel ? null : arg); break;
                            case null: return "nothing to answer";
                            default: return "no answer " + Q(arg);
                        }
                        lock (dialogs) dialogs.Remove(d);
                        return null;
                    }
                case "back":
                    {
                        var main = Application.Current.MainPage;
                        var root = main.Navigation.ModalStack.LastOrDefault() ?? main;
                        if (root.SendBackButtonPressed()) return null;
                        if (main.Navigation.ModalStack.Count > 0) main.Navigation.PopModalAsync();
                        else if (Chain().OfType<NavigationPage>().LastOrDefault() is NavigationPage nav && nav.StackDepth > 1) nav.PopAsync();
                        else Quit();
                        return null;
                    }
                case "tab":
                    {
                        var tabs = Chain().OfType<TabbedPage>().LastOrDefault();
                        var child = tabs?.Children.FirstOrDefault(c => c.Title == arg);
                        if (child == null) return "no tab " + Q(arg);
                        tabs.CurrentPage = child;
                        return null;
                    }
                case "scan":
                    {
                        if (!(all.Select(i => i.E).OfType<ZXingScannerView>().FirstOrDefault() is ZXingScannerView camera)) return "no camera on screen";
                        // No camera runs. The result is what ZXing reads back from the code drawn
                        // as a barcode, and it is raised as if the scanner had seen it, whatever
                        // IsScanning is.
                        camera.RaiseScanResult(Barcode(arg));
                        return null;
                    }
                default: return "unknown command " + Q(verb);
            }
        }

        static (string, string) Split(string arg)
        {
            int space = arg.IndexOf(' ');
            return space < 0 ? (arg, "") : (arg.Substring(0, space), arg.Substring(space + 1).Trim());
        }

        /// <summary>By #name (then the first fitting element inside it), else by the text test; tappable ones first.</summary>
        static Element Find(List<Item> items, string target, Func<Element, bool> fits, Func<Element, bool> byText)
        {
            if (target.StartsWith("#"))
            {
                string name = target.Substring(1);
                var named = items.FirstOrDefault(i => NameOf(i.E) == name)?.E;
                if (named == null || fits(named)) return named;
                return items.Select(i => i.E).FirstOrDefault(e => fits(e) && IsInside(e, named));
            }
            var matches = items.Select(i => i.E).Where(e => fits(e) && byText(e)).ToList();
            return matches.FirstOrDefault(Tappable) ?? matches.FirstOrDefault();
        }

        /// <summary>The first fitting control after the label that captions it (the label's text, less a trailing colon).</summary>
        static Element ControlAfter(List<Item> items, string caption, Func<Element, bool> fits)
        {
            int i = items.FindIndex(x => x.E is Label l && TextOf(l)?.TrimEnd(':', '：') == caption);
            return i < 0 ? null : items.Skip(i + 1).Select(x => x.E).FirstOrDefault(fits);
        }

        static bool IsInside(Element e, Element outer)
        {
            for (; e != null; e = e.Parent) if (e == outer) return true;
            return false;
        }

        static string TapText(Element e)
        {
            switch (e)
            {
                case Button b: return string.IsNullOrEmpty(b.Text) ? FileOf(b.ImageSource) : b.Text;
                case Label l: return TextOf(l);
                case Image i: return FileOf(i.Source);
                case ImageButton ib: return FileOf(ib.Source);
                case ToolbarItem t: return string.IsNullOrEmpty(t.Text) ? FileOf(t.IconImageSource) : t.Text;
                default: return null;
            }
        }

        static bool Tappable(Element e)
        {
            if (e is Button || e is ImageButton || e is ToolbarItem || e is InputView) return true;
            for (; e != null && !(e is Page); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || e is Cell) return true;
            return false;
        }

        /// <summary>Where an element sits on the page (null when not laid out, as inside list rows).</summary>
        static Rectangle? Bounds(VisualElement v)
        {
            if (v.Width <= 0 || v.Height <= 0) return null;
            double x = 0, y = 0;
            for (Element e = v; e != null && !(e is Page); e = e.Parent)
            {
                if (e is Cell) return null;
                if (e is VisualElement ve) { x += ve.X + ve.TranslationX; y += ve.Y + ve.TranslationY; }
                if (e.Parent is ScrollView sv) { x -= sv.ScrollX; y -= sv.ScrollY; }
            }
            return new Rectangle(x, y, v.Width, v.Height);
        }

        /// <summary>Wholly left or right of the screen (a slid-away side menu); below it is only scrolled away.</summary>
        static bool OffScreen(VisualElement v)
            => !(v is Page) && Bounds(v) is Rectangle r && (r.Right <= 0 || r.Left >= Device.Info.ScaledScreenSize.Width);

        static bool TakesTaps(Element e)
            => e is Button || e is ImageButton || e is InputView || e is Switch || e is CheckBox || e is Picker || e is DatePicker
               || e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>The topmost element taking a touch at the point: later children lie over earlier ones and their parent.</summary>
        static Element HitTest(Element e, Point p)
        {
            if (e is VisualElement ve)
            {
                if (!ve.IsVisible || ve.InputTransparent) return null;
                if (!(e is Page) && !(Bounds(ve) is Rectangle r && r.Contains(p))) return null;
            }
            if (e is ListView) return null;
            foreach (var c in ((IElementController)e).LogicalChildren.Reverse())
                if (HitTest(c, p) is Element hit) return hit;
            return TakesTaps(e) ? e : null;
        }

        /// <summary>Where the element sits once its scroll view has brought it into sight, as a finger scrolls before it taps.</summary>
        static Rectangle? ScrolledIntoView(VisualElement v)
        {
            Element e = v.Parent;
            while (e != null && !(e is ScrollView)) e = e.Parent;
            if (e is ScrollView sv && Bounds(v) is Rectangle r && Bounds(sv) is Rectangle view)
            {
                double by = r.Bottom > view.Bottom ? r.Bottom - view.Bottom : r.Top < view.Top ? r.Top - view.Top : 0;
                if (by != 0) ((IScrollViewController)sv).SetScrolledPosition(sv.ScrollX, sv.ScrollY + by);
            }
            return Bounds(v);
        }

        /// <summary>A finger on the middle of the element: what lies on top there takes it.</summary>
        string Tap(Element e)
        {
            // A finger touches whatever lies on top. An element that takes no taps itself, such as
            // a label, is first scrolled into sight. Then the topmost tap-taking element at its
            // centre replaces it, so a button lying over the label takes the tap.
            if (!TakesTaps(e) && e is VisualElement ve && ScrolledIntoView(ve) is Rectangle r)
            {
                Element page = e;
                while (page != null && !(page is Page)) page = page.Parent;
                if (page != null && HitTest(page, r.Center) is Element hit) e = hit;
            }
            switch (e)
            {
                case Button b: if (!b.IsEnabled) return "disabled"; ((IButtonController)b).SendClicked(); return null;
                case ImageButton ib: if (!ib.IsEnabled) return "disabled"; ((IButtonController)ib).SendClicked(); return null;
                case ToolbarItem t: ((IMenuItemController)t).Activate(); return null;
                case InputView iv: Focus(iv); return null;
                case Switch s: if (!s.IsEnabled) return "disabled"; s.IsToggled = !s.IsToggled; return null;
                case CheckBox c: if (!c.IsEnabled) return "disabled"; c.IsChecked = !c.IsChecked; return null;
                case Picker _: case DatePicker _: return "a chooser: use pick or date";
            }
            for (Element p = e; p != null && !(p is Page); p = p.Parent)
            {
                if (p is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    if (!v.IsEnabled) return "disabled";
                    tap.SendTapped(v);
                    return null;
                }
                if (p is Cell cell && cell.Parent is ListView lv)
                {
                    lv.NotifyRowTapped(lv.TemplatedItems.IndexOf(cell), cell);
                    return null;
                }
            }
            return "nothing to tap there";
        }

        /// <summary>Moves the focus (the soft keyboard) to an element, or takes it away.</summary>
        public void Focus(VisualElement element)
        {
            if (focused == element) return;
            // With no renderer to take a focus request, IsFocused is set through its property key.
            // The previous element loses focus first, and no keyboard is shown.
            focused?.SetValue(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            focused?.SetValue(VisualElement.IsFocusedPropertyKey, true);
        }

        /// <summary>The camera's reading of a code: the code drawn as a barcode and decoded back.</summary>
        static Result Barcode(string code)
        {
            // Printable ASCII is drawn as Code 128 at 600 by 150 pixels; for example, "A1" becomes
            // Code 128. Anything else, such as a code holding a newline or a Chinese character,
            // becomes a 600 by 600 QR code in UTF-8.
            var format = code.All(c => c >= ' ' && c < 127) ? BarcodeFormat.CODE_128 : BarcodeFormat.QR_CODE;
            var writer = new BarcodeWriterPixelData
            {
                Format = format,
                Options = new ZXing.QrCode.QrCodeEncodingOptions { Width = 600, Height = format == BarcodeFormat.QR_CODE ? 600 : 150, Margin = 10, CharacterSet = "UTF-8" }
            };
            var pixels = writer.Write(code);
            var reader = new BarcodeReaderGeneric();
            reader.Options.PossibleFormats = new List<BarcodeFormat> { format };
            reader.Options.CharacterSet = "UTF-8";
            return reader.Decode(new RGBLuminanceSource(pixels.Pixels, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32));
        }
        #endregion

        /// <summary>Console output of the app and the server, line by line (a line per thread), into what the phone prints.</summary>
        sealed class LineWriter : TextWriter
        {
            readonly Phone phone;
            readonly ThreadLocal<StringBuilder> line = new ThreadLocal<StringBuilder>(() => new StringBuilder());
            public LineWriter(Phone phone) { this.phone = phone; }
            public override Encoding Encoding => Encoding.UTF8;
            public override void Write(char value)
            {
                // Only Write(char) is overridden, and TextWriter's other Write methods end in it.
                // Each thread builds its own line, so lines from different threads don't mix. Text
                // reaches the events only when its newline arrives.
                if (value != '\n') { line.Value.Append(value); return; }
                phone.Emit(line.Value.ToString().TrimEnd('\r'));
                line.Value.Clear();
            }
        }
    }
}
