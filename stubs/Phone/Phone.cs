// Stand-in for the phone (Android with Xamarin.Forms' platform renderers), headless: it gives
// Xamarin.Forms its platform services and a main loop, registers the app's device services, starts
// the app, prints the screen as text and turns commands into touches. No renderer draws anything.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Briletec.Helper;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Briletec.Phone
{
    public class Phone : IDisposable, IPlatformServices, IDialer, IAppExit, IIPAddressManager, ISystemResourcesProvider
    {
        static int httpInFlight;
        static long lastHttp;
        static readonly object watchGate = new object();
        static bool watching;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly List<string> notes = new List<string>();
        readonly List<Timer> timers = new List<Timer>();
        long lastWork = Stopwatch.GetTimestamp();
        int busy;
        object pendingQuestion;
        Page shownPage;

        public App App { get; private set; }
        public bool Exited { get; private set; }

        public Phone()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        // ---- the main loop ----
        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LoopContext(this));
            foreach (var work in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref busy);
                try { work(); }
                catch (Exception e)
                {
                    // An exception nobody catches ends the app, as on a phone.
                    notes.Add("CRASH " + e.GetType().Name + ": " + e.Message);
                    Exited = true;
                }
                finally
                {
                    Interlocked.Exchange(ref lastWork, Stopwatch.GetTimestamp());
                    Interlocked.Decrement(ref busy);
                }
            }
        }

        void Post(Action work)
        {
            Interlocked.Exchange(ref lastWork, Stopwatch.GetTimestamp());
            try { queue.Add(work); }
            catch (InvalidOperationException) { }   // the phone is off
        }

        T Invoke<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Waits until nothing has run or been posted for a short while and no request is out.</summary>
        void Settle()
        {
            var deadline = Stopwatch.GetTimestamp() + Stopwatch.Frequency * 10;
            while (Stopwatch.GetTimestamp() < deadline)
            {
                Thread.Sleep(25);
                var idle = Stopwatch.GetTimestamp() - Math.Max(Interlocked.Read(ref lastWork), Interlocked.Read(ref lastHttp));
                if (queue.Count == 0 && busy == 0 && Volatile.Read(ref httpInFlight) <= 0 && ThreadPool.PendingWorkItemCount == 0 && idle > Stopwatch.Frequency * 3 / 10)
                    return;
            }
        }

        class LoopContext : SynchronizationContext
        {
            readonly Phone phone;
            public LoopContext(Phone phone) { this.phone = phone; }
            public override void Post(SendOrPostCallback d, object state) => phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => phone.Invoke(() => { d(state); return 0; });
            public override SynchronizationContext CreateCopy() => this;
        }

        // ---- start ----
        /// <summary>Sets up the platform, creates the app, sends it Start and returns the first screen.</summary>
        public string Start()
        {
            WatchHttp();
            // The phone keeps each app's data folder; the app's database and preferences live there.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Device.PlatformServices = this;
            Device.Info = new ScreenInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDialer>(this);
            DependencyService.RegisterSingleton<IAppExit>(this);
            DependencyService.RegisterSingleton<IIPAddressManager>(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, question) => Ask(question,
                "ALERT " + question.Title + ": " + question.Message + " [" + string.Join(", ", new[] { question.Accept, question.Cancel }.Where(b => b != null)) + "]"));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, question) => Ask(question,
                "ALERT " + question.Title + ": [" + string.Join(", ", question.Buttons.Concat(new[] { question.Destruction, question.Cancel }).Where(b => b != null)) + "]"));
            Invoke(() =>
            {
                App = new App();
                App.DescendantAdded += (s, e) => Enable(e.Element);
                App.ModalPushed += (s, e) => Enable(e.Modal);
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        NewMainPage();
                };
                Enable(App.MainPage);
                App.SendStart();
                return 0;
            });
            return Screen();
        }

        void Ask(object question, string line)
        {
            pendingQuestion = question;
            notes.Add(line);
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual && element is Page)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        /// <summary>A new main page takes the whole screen: the platform drops the modal pages.</summary>
        async void NewMainPage()
        {
            Enable(App.MainPage);
            while (App.MainPage.Navigation.ModalStack.Count > 0)
                await App.MainPage.Navigation.PopModalAsync(false);
        }

        // ---- commands ----
        /// <summary>Runs one command, waits until the app is quiet and returns the screen.</summary>
        public string Run(string command)
        {
            var words = command.TrimStart().TrimEnd('\r', '\n').Split(' ', 2);
            var rest = words.Length < 2 ? "" : words[0] == "type" ? words[1] : words[1].Trim();
            string error = null;
            if (Exited)
                return "The app has ended.";
            try
            {
                error = Invoke(() => Do(words[0], rest));
            }
            catch (Exception e)
            {
                error = "error: " + e.Message;
            }
            return (error != null ? error + Environment.NewLine : "") + Screen();
        }

        string Do(string verb, string rest)
        {
            switch (verb)
            {
                case "tap": return Tap(rest);
                case "type":
                    {
                        var split = SplitTarget(rest, out var text);
                        var input = Find(split, e => e is InputView) as InputView;
                        if (input == null) return "no field " + split;
                        ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        input.Text = text;
                        ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                        return null;
                    }
                case "pick": return Pick(rest);
                case "refresh":
                    {
                        var list = Find(rest, e => e is ListView) as ListView;
                        if (list == null) return "no list " + rest;
                        ((IListViewController)list).SendRefreshing();
                        return null;
                    }
                case "menu":
                    if (!(App.MainPage is FlyoutPage flyout)) return "no menu here";
                    flyout.IsPresented = true;
                    return null;
                case "back": return Back();
                case "link":
                    {
                        var web = Visible(TopPage()).Select(i => i.Element).OfType<WebView>().FirstOrDefault();
                        if (web == null) return "no web page shown";
                        var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, rest);
                        ((IWebViewController)web).SendNavigating(args);
                        if (!args.Cancel)
                        {
                            web.Source = rest;
                            ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, rest, WebNavigationResult.Success));
                        }
                        return null;
                    }
                case "answer":
                    {
                        var question = pendingQuestion;
                        pendingQuestion = null;
                        if (question is AlertArguments alert)
                            alert.SetResult(rest == alert.Accept);
                        else if (question is ActionSheetArguments sheet)
                            sheet.SetResult(rest);
                        else
                            return "no alert open";
                        return null;
                    }
                default:
                    return "commands: tap X, type X text, pick X n|text, refresh X, menu, back, link url, answer button, quit";
            }
        }

        string Back()
        {
            var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    modal.Navigation.PopModalAsync();
            }
            else if (!App.MainPage.SendBackButtonPressed() && !Exited)
            {
                notes.Add("EXIT");
                Exited = true;
            }
            return null;
        }

        static string SplitTarget(string rest, out string text)
        {
            var parts = rest.Split(' ', 2);
            text = parts.Length > 1 ? parts[1] : "";
            return parts[0];
        }

        string Tap(string target)
        {
            var page = TopPage();
            var named = Named(page, target);
            if (named != null && TapElement(named))
                return null;
            foreach (var item in Visible(page))
                if (item.Text == target || item.Name == target)
                {
                    if (TapElement(item.Element))
                        return null;
                    if (item.Row != null)
                    {
                        item.Row();
                        return null;
                    }
                }
            return "nothing to tap: " + target;
        }

        static bool TapElement(Element element)
        {
            // Only Clicked is sent, whereas a real tap on Android also raises Pressed and Released
            // first.
            if (element is Button button && button.IsEnabled)
            {
                ((IButtonController)button).SendClicked();
                return true;
            }
            for (var e = element; e != null && !(e is Page) && !(e is Cell); e = e.Parent)
                if (e is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        // Every tap recognizer on that view fires on one tap whatever its
                        // NumberOfTapsRequired, whereas on Android a recognizer needing two taps
                        // fires only on a double tap.
                        foreach (var tap in taps)
                            tap.SendTapped(view);
                        return true;
                    }
                }
            return false;
        }

        string Pick(string rest)
        {
            var name = SplitTarget(rest, out var choice);
            var element = Find(name, e => e is Picker || e is ListView || e is CollectionView);
            switch (element)
            {
                case Picker picker:
                    {
                        var items = picker.Items.ToList();
                        picker.SelectedIndex = int.TryParse(choice, out var n) ? n : items.IndexOf(choice);
                        return null;
                    }
                case ListView list:
                    {
                        var row = Visible(TopPage()).Where(i => i.List == list && i.Row != null)
                            .FirstOrDefault(i => i.Index.ToString() == choice || i.Text == choice);
                        if (row == null) return "no row " + choice;
                        row.Row();
                        return null;
                    }
                case CollectionView collection:
                    {
                        var items = ((IEnumerable)collection.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
                        var index = int.TryParse(choice, out var n) ? n
                            : Visible(TopPage()).FirstOrDefault(i => i.Collection == collection && i.Text == choice)?.Index ?? -1;
                        if (index < 0 || index >= items.Count) return "no item " + choice;
                        collection.SelectedItem = items[index];
                        return null;
                    }
            }
            return "nothing to pick in " + name;
        }

        Element Find(string target, Func<Element, bool> kind)
        {
            var page = TopPage();
            var named = Named(page, target);
            if (named != null && kind(named))
                return named;
            return Visible(page).Where(i => kind(i.Element))
                .FirstOrDefault(i => i.Text == target || i.Name == target || i.Hint == target)?.Element;
        }

        /// <summary>The element that the page's XAML names so, if any.</summary>
        static Element Named(Page page, string name)
        {
            for (var type = page.GetType(); type != null && type != typeof(Page); type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null && typeof(Element).IsAssignableFrom(field.FieldType))
                    return field.GetValue(page) as Element;
            }
            return null;
        }

        static string NameOf(Page page, Element element)
        {
            for (var type = page.GetType(); type != null && type != typeof(Page); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && ReferenceEquals(field.GetValue(page), element))
                        return field.Name;
            return null;
        }

        // ---- the screen ----
        Page TopPage()
        {
            Page page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
            while (true)
            {
                if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage navigation) page = navigation.CurrentPage;
                else return page;
            }
        }

        /// <summary>The shown page appears, as the platform tells it.</summary>
        int ShowTopPage()
        {
            var page = TopPage();
            if (page != shownPage)
            {
                shownPage?.SendDisappearing();
                shownPage = page;
                page.SendAppearing();
            }
            return 0;
        }

        public string Screen()
        {
            if (!Exited)
            {
                Settle();
                Invoke(ShowTopPage);
                Settle();
            }
            return Invoke(() =>
            {
                var text = new StringBuilder();
                if (!Exited)
                {
                    var page = TopPage();
                    text.AppendLine("== " + page.GetType().Name + " \"" + (string.IsNullOrEmpty(page.Title) ? (page.Parent as Page)?.Title : page.Title) + "\"");
                    foreach (var item in Visible(page))
                        if (item.Line != null)
                            text.AppendLine(item.Line);
                }
                foreach (var note in notes)
                    text.AppendLine(note);
                notes.Clear();
                return text.ToString().TrimEnd();
            });
        }

        class Item
        {
            public Element Element;
            public string Name, Text, Hint, Line;
            public int Index;
            public ListView List;
            public CollectionView Collection;
            public Action Row;
        }

        IEnumerable<Item> Visible(Page page)
        {
            var items = new List<Item>();
            Walk(page, page, items, "");
            return items;
        }

        static void Walk(Page page, Element element, List<Item> items, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var item = new Item { Element = element, Name = NameOf(page, element) };
            var label = item.Name != null ? " " + item.Name : "";
            switch (element)
            {
                case Label l:
                    item.Text = l.FormattedText?.ToString() ?? l.Text;
                    if (!string.IsNullOrEmpty(item.Text)) item.Line = indent + item.Text;
                    break;
                case Button b:
                    item.Text = b.Text;
                    item.Line = indent + "[" + b.Text + "]" + (b.ImageSource != null ? " " + Source(b.ImageSource) : "");
                    break;
                case InputView input:
                    item.Text = input.Text;
                    item.Hint = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    item.Line = indent + input.GetType().Name + label + ": " + (string.IsNullOrEmpty(input.Text) ? "(" + item.Hint + ")" : (input as Entry)?.IsPassword == true ? new string((char)0x2022, input.Text.Length) : input.Text);
                    break;
                case Picker picker:
                    item.Line = indent + "Picker" + label + ": " + (picker.SelectedItem ?? "(" + picker.Title + ")") + " {" + string.Join(" | ", picker.Items) + "}";
                    break;
                case WebView web:
                    item.Line = indent + "WebView" + label + ": " + (web.Source is HtmlWebViewSource html ? "HTML " + html.Html : (web.Source as UrlWebViewSource)?.Url);
                    break;
                case ZXingBarcodeImageView qr:
                    item.Line = indent + "QR" + label + ": " + (qr.Matrix != null ? qr.BarcodeValue + " (" + qr.Matrix.Width + "x" + qr.Matrix.Height + ")" : "(none)");
                    break;
                case Image image:
                    if (image.Source != null) item.Line = indent + "Image" + label + ": " + Source(image.Source);
                    break;
                case SfPdfViewer pdf:
                    item.Line = indent + "PDF" + label + ": " + (pdf.DocumentSize > 0 ? pdf.DocumentSize + " bytes, " + pdf.PageCount + " pages" : "(empty)");
                    break;
                case Slider slider:
                    item.Line = indent + "Slider" + label + ": " + Math.Round(slider.Value, 1) + " of " + slider.Maximum;
                    break;
            }
            items.Add(item);
            if (element is ListView list)
                WalkList(page, list, items, indent);
            else if (element is CollectionView collection)
                WalkCollection(page, collection, items, indent);
            else if (!(element is Page p && p != page))
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                    Walk(page, child, items, indent);
        }

        static void WalkList(Page page, ListView list, List<Item> items, string indent)
        {
            var source = ((IEnumerable)list.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
            var index = 0;
            for (var group = 0; group < (list.IsGroupingEnabled ? source.Count : 1); group++)
            {
                var rows = list.IsGroupingEnabled ? ((IEnumerable)source[group]).Cast<object>().ToList() : source;
                if (list.IsGroupingEnabled)
                    items.Add(new Item { Element = list, Line = indent + "  -- " + ((IListViewController)list).GetDisplayTextFromGroup(source[group]) });
                for (var inGroup = 0; inGroup < rows.Count; inGroup++, index++)
                {
                    var cell = CreateCell(list, rows[inGroup]);
                    var cellItems = new List<Item>();
                    if (cell is ViewCell viewCell) Walk(page, viewCell.View, cellItems, "");
                    else if (cell is TextCell textCell) cellItems.Add(new Item { Element = textCell, Text = textCell.Text, Line = textCell.Text });
                    int g = group, i = inGroup, n = index;
                    Action tapRow = () => { if (list.IsGroupingEnabled) list.NotifyRowTapped(g, i, cell); else list.NotifyRowTapped(n, cell); };
                    items.Add(new Item { Element = list, List = list, Index = n, Row = tapRow, Text = string.Join(" | ", cellItems.Where(c => c.Line != null).Select(c => c.Text ?? c.Line)),
                        Line = indent + "  #" + n + " " + string.Join(" | ", cellItems.Where(c => c.Line != null).Select(c => c.Line)) });
                    foreach (var cellItem in cellItems)
                    {
                        cellItem.List = list; cellItem.Index = n; cellItem.Row = tapRow; cellItem.Line = null;
                        items.Add(cellItem);
                    }
                }
            }
        }

        static Cell CreateCell(ListView list, object row)
        {
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(row, list) : list.ItemTemplate;
            var cell = template != null ? (Cell)template.CreateContent() : new TextCell { Text = row?.ToString() };
            cell.BindingContext = row;
            cell.Parent = list;
            return cell;
        }

        static void WalkCollection(Page page, CollectionView collection, List<Item> items, string indent)
        {
            var source = ((IEnumerable)collection.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
            for (var n = 0; n < source.Count; n++)
            {
                var view = collection.ItemTemplate?.CreateContent() as View ?? new Label { Text = source[n]?.ToString() };
                view.BindingContext = source[n];
                view.Parent = collection;
                var viewItems = new List<Item>();
                Walk(page, view, viewItems, "");
                var row = source[n];
                Action select = () => collection.SelectedItem = row;
                items.Add(new Item { Element = collection, Collection = collection, Index = n, Row = select, Text = string.Join(" | ", viewItems.Where(c => c.Text != null).Select(c => c.Text)),
                    Line = indent + "  #" + n + " " + string.Join(" | ", viewItems.Where(c => c.Line != null).Select(c => c.Line)) });
                foreach (var viewItem in viewItems)
                {
                    viewItem.Collection = collection; viewItem.Index = n; viewItem.Row = select; viewItem.Line = null;
                    items.Add(viewItem);
                }
            }
        }

        static string Source(ImageSource source) => source switch
        {
            UriImageSource uri => uri.Uri?.ToString(),
            FileImageSource file => file.File,
            _ => source.GetType().Name
        };

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            lock (timers) timers.ForEach(t => t.Dispose());
            queue.CompleteAdding();
        }

        // ---- HTTP requests in flight (so a screen is not printed while the app waits for one) ----
        static void WatchHttp()
        {
            lock (watchGate)
            {
                if (watching) return;
                watching = true;
                DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            }
        }

        class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, (name, a, b) => true);
            }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref httpInFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref httpInFlight);
                Interlocked.Exchange(ref lastHttp, Stopwatch.GetTimestamp());
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        // ---- the app's device services ----
        public bool Dial(string number)
        {
            notes.Add("DIAL " + number);
            return true;
        }

        public void MakeAppExit()
        {
            notes.Add("EXIT");
            Exited = true;
        }

        public string GetIPAddress() =>
            Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? IPAddress.Loopback.ToString();

        /// <summary>
        /// Returns an empty dictionary, so Device.Styles keys such as TitleStyle find nothing,
        /// whereas Android supplies those styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        // ---- Xamarin.Forms' platform services ----
        public bool IsInvokeRequired => Thread.CurrentThread != thread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, while Android reports the system's light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Post(action);
        public Ticker CreateTicker() => new IdleTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Every named size is 14 here, while Android gives different sizes for Micro, Small,
        /// Medium, Large and the rest.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        /// <summary>
        /// Every name gives Color.Default here, whereas Android looks the name up among its system
        /// colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        /// <summary>
        /// Only notes the address, while Android hands it to another app to open.
        /// </summary>
        public void OpenUriAction(Uri uri) => notes.Add("OPEN " + uri);
        /// <summary>
        /// Only sets Exited, which makes Run refuse later commands, whereas Android finishes the
        /// activity.
        /// </summary>
        public void QuitApplication() => Exited = true;
        /// <summary>
        /// Every view measures a fixed 100 by 20 whatever the constraints, whereas Android measures
        /// the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var stopped = false;
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!stopped && !callback()) { stopped = true; timer.Dispose(); }
            }), null, interval, interval);
            lock (timers) timers.Add(timer);
        }

        /// <summary>The app's cache folder, where Xamarin.Forms keeps downloaded images.</summary>
        class Store : IIsolatedStorageFile
        {
            static string At(string path) => Path.Combine(Path.GetTempPath(), "briletec-phone-cache", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTime(At(path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(At(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(At(path), mode, access, share));
        }

        class IdleTicker : Ticker
        {
            /// <summary>
            /// Both are empty, so the ticker never signals and timed animations get no frames,
            /// unlike Android, whose ticker runs with the display.
            /// </summary>
            protected override void DisableTimer() { }
            protected override void EnableTimer() { }
        }

        class ScreenInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 1080 by 1920 screen at scale 3, while Android reports the device's own size
            /// and density.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }
    }
}
