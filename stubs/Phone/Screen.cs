// Stand-in for the phone and Forms' renderer, which are not rebuilt: a headless Xamarin.Forms platform with a
// text screen. After each typed command it draws the page on top as text, every visible element numbered, with
// the side menu when open, the open alert or action sheet, loading dialogs, toasts, device notifications and
// opened files. Commands: tap N, type N TEXT, pick N INDEX, swipe N, menu, back, answer TEXT, scan TEXT, wait SECONDS,
// sleep, resume, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace TelneTo.Phone
{
    /// <summary>
    /// Each typed command goes through Do. Do turns a thrown CommandException into a notice and any
    /// other error into an app error. It then drains the MainLoop and replays page appearance until
    /// the pages on screen stop changing, for at most ten rounds, before Draw prints. Chain finds
    /// the pages on screen, Appear sends their Appearing and Disappearing, and Walk, Texts and List
    /// turn their elements into lines. Draw rebuilds the numbered items from scratch, so a number
    /// in tap, type, pick or swipe refers to the screen printed last.
    /// </summary>
    public static class Screen
    {
        class Item
        {
            public Element Element;
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
        }

        static MainLoop loop;
        static TextWriter output;
        static bool quit;
        static readonly List<Item> items = new List<Item>();
        static readonly List<string> lines = new List<string>();
        static readonly List<object> dialogs = new List<object>();
        static readonly List<string> notices = new List<string>();
        static readonly SortedDictionary<int, string> notifications = new SortedDictionary<int, string>();
        static List<Page> shown = new List<Page>();
        static readonly HashSet<NavigationPage> navigations = new HashSet<NavigationPage>();

        // The app's data folder: $TELNETO_DATA, else <LocalApplicationData>/TelneTo (decided by PCLStorage).
        public static string DataFolder => PCLStorage.FileSystem.Current.LocalStorage.Path;

        // Makes this thread the phone's main thread and sets up Forms; call before the app is created.
        // From here on the screen is standard output and what the app writes to the console goes to standard error.
        public static void Init(bool ios)
        {
            output = Console.Out;
            Console.SetOut(Console.Error);
            loop = new MainLoop();
            loop.Error += ex =>
            {
                Show("app error: " + ex.GetType().Name + ": " + ex.Message);
                Console.Error.WriteLine(ex);
            };
            SynchronizationContext.SetSynchronizationContext(loop);
            Device.PlatformServices = new PlatformServices(loop, ios ? Device.iOS : Device.Android);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesStore>();
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
        }

        // One line on the next screen only (a toast, an opened file or url, an error).
        public static void Show(string notice)
        {
            lock (notices)
                notices.Add(notice);
        }

        // A device notification, shown until cleared.
        public static void Notify(int id, string title, string body)
        {
            lock (notifications)
                notifications[id] = title + ": " + body;
        }

        public static void ClearNotifications()
        {
            lock (notifications)
                notifications.Clear();
        }

        public static void Quit() => quit = true;

        // Starts the app and carries out the commands read from input until quit or the end of input.
        public static void Run(Application app, TextReader input)
        {
            Do(() => app.SendStart());
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                output.WriteLine("> " + line);
                Do(() => Command(app, line));
            }
            output.Flush();
        }

        static void Do(Action command)
        {
            try
            {
                command();
            }
            catch (Exception ex)
            {
                Show(ex is CommandException ? ex.Message : "app error: " + ex.GetType().Name + ": " + ex.Message);
                if (!(ex is CommandException))
                    Console.Error.WriteLine(ex);
            }
            for (int i = 0; i < 10; i++)
            {
                loop.RunUntilIdle();
                if (!Appear())
                    break;
            }
            Draw();
        }

        class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        static void Command(Application app, string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            string verb = words[0].ToLowerInvariant();
            if (dialogs.Count > 0 && verb != "answer" && verb != "wait" && verb != "quit" && verb != "sleep" && verb != "resume")
                throw new CommandException("a dialog is open: answer it first");
            switch (verb)
            {
                case "tap":
                    (Find(rest).Tap ?? throw new CommandException("nothing to tap there"))();
                    break;
                case "type":
                    {
                        string[] parts = rest.Split(new[] { ' ' }, 2);
                        (Find(parts[0]).Type ?? throw new CommandException("nothing to type into there"))(parts.Length > 1 ? parts[1] : "");
                        break;
                    }
                case "pick":
                    {
                        string[] parts = rest.Split(' ');
                        if (parts.Length < 2 || !int.TryParse(parts[1], out int index))
                            throw new CommandException("pick N INDEX");
                        (Find(parts[0]).Pick ?? throw new CommandException("nothing to pick there"))(index);
                        break;
                    }
                case "menu":
                    {
                        var host = Chain().LastOrDefault(p => p is MasterDetailPage || p is FlyoutPage) ?? throw new CommandException("this page has no menu");
                        if (host is MasterDetailPage md)
                            md.IsPresented = !md.IsPresented;
                        else
                            ((FlyoutPage)host).IsPresented = !((FlyoutPage)host).IsPresented;
                        break;
                    }
                case "swipe":
                    {
                        // A finger drawn from right to left across the screen over N, through its pan gesture.
                        var view = Swipeable(Find(rest).Element) ?? throw new CommandException("nothing to swipe there");
                        var pan = view.GestureRecognizers.OfType<PanGestureRecognizer>().First();
                        pan.SendPanStarted(view, 1);
                        // A phone's renderer reports a drag as many pan updates with growing
                        // totals. Here the whole width, 360 units with PhoneDeviceInfo, arrives in
                        // a single update, so a handler sees only the final offset.
                        pan.SendPan(view, -Device.Info.ScaledScreenSize.Width, 0, 1);
                        pan.SendPanCompleted(view, 1);
                        break;
                    }
                case "back":
                    Back(app);
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "scan":
                    {
                        var scanner = Chain().OfType<ZXingScannerPage>().LastOrDefault() ?? throw new CommandException("no scanner on screen");
                        // The camera reports from its own thread, as on a phone.
                        loop.RunUntil(Task.Run(() => scanner.RaiseScanResult(new ZXing.Result(rest, null, null, ZXing.BarcodeFormat.QR_CODE))));
                        break;
                    }
                case "wait":
                    if (!double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double seconds))
                        throw new CommandException("wait SECONDS");
                    loop.RunFor(TimeSpan.FromSeconds(seconds));
                    break;
                case "sleep":
                    app.SendSleep();
                    break;
                case "resume":
                    app.SendResume();
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    throw new CommandException("commands: tap N, type N TEXT, pick N INDEX, swipe N, menu, back, answer TEXT, scan TEXT, wait SECONDS, sleep, resume, quit");
            }
        }

        // The view with a pan gesture at N or around it (a list row's view, or the row holding a button).
        static View Swipeable(Element e)
        {
            for (e = (e as ViewCell)?.View ?? e; e != null && !(e is Page); e = e.Parent)
                if (e is View view && view.GestureRecognizers.OfType<PanGestureRecognizer>().Any())
                    return view;
            return null;
        }

        static Item Find(string number)
        {
            if (!int.TryParse(number, out int n) || n < 1 || n > items.Count)
                throw new CommandException("no element " + number + " on screen");
            return items[n - 1];
        }

        static void Back(Application app)
        {
            var menuHost = Chain().LastOrDefault(p => (p as MasterDetailPage)?.IsPresented == true || (p as FlyoutPage)?.IsPresented == true);
            if (menuHost is MasterDetailPage md)
                md.IsPresented = false;
            else if (menuHost is FlyoutPage fp)
                fp.IsPresented = false;
            else
            {
                var modals = app.MainPage.Navigation.ModalStack;
                var top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
                // When the top page leaves the back press unhandled and no modal page is open, an
                // Android phone leaves the app through the activity's own back handling. Here the
                // command only fails, and the app keeps running with no Sleep sent.
                if (!top.SendBackButtonPressed())
                {
                    if (modals.Count > 0)
                        app.MainPage.Navigation.PopModalAsync();
                    else
                        throw new CommandException("nothing to go back to");
                }
            }
        }

        static void Answer(string text)
        {
            if (dialogs.Count == 0)
                throw new CommandException("no dialog is open");
            var dialog = dialogs[0];
            if (dialog is AlertArguments alert)
            {
                if (Same(text, alert.Accept))
                    alert.SetResult(true);
                else if (Same(text, alert.Cancel))
                    alert.SetResult(false);
                else
                    throw new CommandException("the alert has no button " + text);
            }
            else
            {
                var sheet = (ActionSheetArguments)dialog;
                string choice = new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).FirstOrDefault(b => Same(text, b))
                    ?? throw new CommandException("the action sheet has no button " + text);
                sheet.SetResult(choice);
            }
            dialogs.RemoveAt(0);
        }

        static bool Same(string a, string b) => b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        // The pages on screen, outermost first: the top modal page or the main page, then the pages each holds.
        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var app = Application.Current;
            if (app?.MainPage == null)
                return chain;
            var modals = app.MainPage.Navigation.ModalStack;
            for (Page page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage; page != null;)
            {
                chain.Add(page);
                switch (page)
                {
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    case MasterDetailPage md: if (md.IsPresented && md.Master != null) chain.Add(md.Master); page = md.Detail; break;
                    case FlyoutPage fp: if (fp.IsPresented && fp.Flyout != null) chain.Add(fp.Flyout); page = fp.Detail; break;
                    case TabbedPage tabbed: page = tabbed.CurrentPage; break;
                    default: page = null; break;
                }
            }
            return chain;
        }

        // Does what a renderer does when pages come and go: enables them for alerts and sends Appearing and
        // Disappearing. Returns whether the pages on screen changed.
        static bool Appear()
        {
            var chain = Chain();
            // A renderer's push ends later on the main loop, not inside the tap or selection that asked for it.
            foreach (var navigation in chain.OfType<NavigationPage>().Where(navigations.Add))
                ((INavigationPageController)navigation).PushRequested += (sender, e) => e.Task = Later();
            var stacks = chain.OfType<NavigationPage>().SelectMany(n => n.Navigation.NavigationStack)
                .Concat(Application.Current?.MainPage?.Navigation.ModalStack ?? new Page[0]);
            foreach (var page in chain.Concat(stacks))
            {
                page.IsPlatformEnabled = true;
                if (page is MasterDetailPage md && md.Master != null)
                    md.Master.IsPlatformEnabled = true;
                if (page is FlyoutPage fp && fp.Flyout != null)
                    fp.Flyout.IsPlatformEnabled = true;
            }
            if (chain.SequenceEqual(shown))
                return false;
            var old = shown;
            shown = chain;
            foreach (var page in old.Where(p => !chain.Contains(p)).Reverse())
                page.SendDisappearing();
            foreach (var page in chain.Where(p => !old.Contains(p)))
                page.SendAppearing();
            return true;
        }

        static async Task<bool> Later()
        {
            await Task.Yield();
            return true;
        }

        static void Draw()
        {
            items.Clear();
            lines.Clear();
            var chain = Chain();
            var page = chain.LastOrDefault();
            if (page == null)
                lines.Add("==== (no page) ====");
            else
            {
                var menuHost = chain.FirstOrDefault(p => (p as MasterDetailPage)?.IsPresented == true || (p as FlyoutPage)?.IsPresented == true);
                bool back = chain.OfType<NavigationPage>().Any(n => n.Navigation.NavigationStack.Count > 1) || Application.Current.MainPage.Navigation.ModalStack.Count > 0;
                lines.Add("==== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title) + " ====" + (back ? "  (back)" : ""));
                if (menuHost != null)
                {
                    lines.Add("-- menu --");
                    Walk(menuHost is MasterDetailPage md ? md.Master : ((FlyoutPage)menuHost).Flyout, "", false);
                }
                else
                    Walk(page, "", false);
            }
            if (UserDialogs.Instance is LoadingList loading)
                foreach (var title in loading.Titles)
                    lines.Add("!! loading: " + title);
            foreach (var dialog in dialogs.Take(1))
            {
                if (dialog is AlertArguments alert)
                    lines.Add("!! alert: " + Join(alert.Title, alert.Message) + " " + Buttons(alert.Accept, alert.Cancel));
                else if (dialog is ActionSheetArguments sheet)
                    lines.Add("!! action sheet: " + Join(sheet.Title) + " " + Buttons((sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray()));
            }
            lock (notifications)
                foreach (var n in notifications)
                    lines.Add("!! notification " + n.Key + ": " + n.Value);
            lock (notices)
            {
                foreach (var notice in notices)
                    lines.Add("!! " + notice);
                notices.Clear();
            }
            foreach (var line in lines)
                output.WriteLine(line);
            output.WriteLine();
            output.Flush();
        }

        static string Join(params string[] texts) => string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));

        static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => b != null).Select(b => "[" + b + "] "));

        static void Add(string indent, string text, Element element, Action tap = null, Action<string> type = null, Action<int> pick = null)
        {
            items.Add(new Item { Element = element, Tap = tap ?? Tapper(element), Type = type, Pick = pick });
            bool disabled = element is VisualElement v && !v.IsEnabled;
            lines.Add(indent + "[" + items.Count + "] " + text + (HasTap(element) ? " (tap)" : "") + (disabled ? " (disabled)" : ""));
        }

        // A tap reaches the nearest tap gesture from the element outwards, as on a phone; none: no tap.
        static Action Tapper(Element element)
        {
            for (var e = element; e != null && !(e is Page) && !(e is Cell); e = e.Parent)
            {
                var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps?.Count > 0)
                {
                    var view = (View)e;
                    // Every tap recognizer on the view fires, whatever its NumberOfTapsRequired. A
                    // phone's renderer counts the taps and fires a recognizer that needs two only
                    // on a double tap.
                    return () => Enabled(element, () => taps.ForEach(t => t.SendTapped(view)));
                }
            }
            return null;
        }

        static void Enabled(Element element, Action action)
        {
            if (element is VisualElement v && !v.IsEnabled)
                throw new CommandException("that is disabled");
            action();
        }

        static bool HasTap(Element e) => (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true;

        // Draws an element and what it holds. In a list row (inRow) only what can be used is numbered:
        // the row's texts are already on the row's line.
        static void Walk(Element e, string indent, bool inRow)
        {
            if (e == null || Hidden(e))
                return;
            switch (e)
            {
                case ZXingScannerPage _:
                    lines.Add(indent + "(camera: scanning for a QR code; type scan TEXT)");
                    return;
                case Label label:
                    if ((!inRow && !string.IsNullOrEmpty(Text(label))) || HasTap(label))
                        Add(indent, "label: " + Text(label), label);
                    return;
                case Button button:
                    Add(indent, "button: " + button.Text, button, () => Enabled(button, () =>
                    {
                        var controller = (IButtonController)button;
                        controller.SendPressed();
                        controller.SendReleased();
                        controller.SendClicked();
                    }));
                    return;
                case ImageButton imageButton:
                    // Only Clicked is sent, unlike the button above. A phone's image button
                    // renderer also raises Pressed and Released around it.
                    Add(indent, "image button: " + Source(imageButton.Source), imageButton, () => Enabled(imageButton, imageButton.SendClicked));
                    return;
                case InputView input:
                    string kind = input is Editor ? "editor" : input is SearchBar ? "search" : "entry";
                    string text = input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : input.Text;
                    // The whole text arrives in one assignment, so TextChanged fires once with the
                    // full value and Completed is never sent. Typing on a phone changes the text a
                    // keystroke at a time, and Completed comes with the return key.
                    Add(indent, kind + (string.IsNullOrEmpty(input.Placeholder) ? "" : " (" + input.Placeholder + ")") + ": " + text, input, null, value => Enabled(input, () => input.Text = value));
                    return;
                case Switch toggle:
                    Add(indent, "switch: " + (toggle.IsToggled ? "on" : "off"), toggle, () => Enabled(toggle, () => toggle.IsToggled = !toggle.IsToggled));
                    return;
                case CheckBox check:
                    Add(indent, "check: " + (check.IsChecked ? "[x]" : "[ ]"), check, () => Enabled(check, () => check.IsChecked = !check.IsChecked));
                    return;
                case Picker picker:
                    Add(indent, "picker" + (string.IsNullOrEmpty(picker.Title) ? "" : " " + picker.Title) + ": " + string.Join(" ", picker.Items.Select((s, i) => i + (i == picker.SelectedIndex ? "=>" : "=") + s)),
                        picker, null, null, index => Enabled(picker, () => picker.SelectedIndex = index));
                    return;
                case DatePicker date:
                    Add(indent, "date: " + date.Date.ToString(date.Format), date, null, value => Enabled(date, () => date.Date = DateTime.Parse(value)));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        lines.Add(indent + "(busy)");
                    return;
                case ProgressBar bar:
                    lines.Add(indent + "(progress " + Math.Round(bar.Progress * 100) + "%)");
                    return;
                case WebView web:
                    // The page is never loaded or run. An HTML source shows as its stripped text
                    // and a url source as the url itself, so no script or navigation event
                    // happens.
                    Add(indent, "web: " + (web.Source is HtmlWebViewSource html ? Html(html.Html) : (web.Source as UrlWebViewSource)?.Url), web);
                    return;
                case ListView list:
                    List(list, indent);
                    return;
            }
            if (ImageOf(e) is ImageSource source)
            {
                if (!inRow || HasTap(e))
                    Add(indent, "image: " + Source(source), e);
                return;
            }
            if (HasTap(e))
                Add(indent, "tap area: " + Join(Texts(e).ToArray()), e);
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, indent, inRow);
        }

        // Hidden, or collapsed to height 0 as the app hides views.
        static bool Hidden(Element e) => e is VisualElement v && (!v.IsVisible || v.HeightRequest == 0);

        static void List(ListView list, string indent)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            Walk(list.Header as View, indent, false);
            int rows = 0;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    lines.Add(indent + "-- " + Join(Texts(group.HeaderContent).ToArray()) + " --");
                    for (int i = 0; i < group.Count; i++, rows++)
                    {
                        int groupIndex = g, inGroup = i;
                        Row(list, group[i], indent, () => list.NotifyRowTapped(groupIndex, inGroup, group[inGroup]));
                    }
                }
            }
            else
            {
                // Every row of the list is built and listed, however long the list is. A phone's
                // list builds cells only for the rows that scroll into view, so cell code here
                // runs for all items at once.
                for (int i = 0; i < cells.Count; i++, rows++)
                {
                    int index = i;
                    Row(list, cells[i], indent, () => list.NotifyRowTapped(index, cells[index]));
                }
            }
            if (rows == 0)
                lines.Add(indent + "(empty list)");
            Walk(list.Footer as View, indent, false);
        }

        static void Row(ListView list, Cell cell, string indent, Action tap)
        {
            Add(indent, "row: " + Join(Texts(cell).ToArray()), cell, () => Enabled(list, tap));
            if (cell is ViewCell viewCell)
                Walk(viewCell.View, indent + "    ", true);
            foreach (var action in cell.ContextActions)
                Add(indent + "    ", "action: " + action.Text, action, ((IMenuItemController)action).Activate);
        }

        // The texts a cell or view shows, in order.
        static IEnumerable<string> Texts(Element e)
        {
            if (e == null || Hidden(e))
                yield break;
            string own = null;
            switch (e)
            {
                case TextCell textCell: own = Join(textCell.Text, textCell.Detail); break;
                case SwitchCell switchCell: own = switchCell.Text + (switchCell.On ? " (on)" : " (off)"); break;
                case EntryCell entryCell: own = entryCell.Label + ": " + entryCell.Text; break;
                case ViewCell viewCell: e = viewCell.View; break;
                case Label label: own = Text(label); break;
                case Button button: own = "[" + button.Text + "]"; break;
                case InputView input: own = input.Text; break;
                case Switch toggle: own = toggle.IsToggled ? "(on)" : "(off)"; break;
                case CheckBox check: own = check.IsChecked ? "[x]" : "[ ]"; break;
            }
            if (e is ImageCell imageCell)
                yield return "<" + Source(imageCell.ImageSource) + ">";
            if (own != null)
            {
                if (own.Length > 0)
                    yield return own;
                yield break;
            }
            if (ImageOf(e) is ImageSource source)
            {
                yield return "<" + Source(source) + ">";
                yield break;
            }
            if (e != null)
                foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                    foreach (var text in Texts(child))
                        yield return text;
        }

        // Image and the image views of packages (FFImageLoading's CachedImage) show their Source.
        static ImageSource ImageOf(Element e)
            => e?.GetType().GetProperties().FirstOrDefault(p => p.Name == "Source" && typeof(ImageSource).IsAssignableFrom(p.PropertyType))?.GetValue(e) as ImageSource;

        static string Text(Label label)
        {
            string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            return label.TextType == TextType.Html ? Html(text) : text;
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case null: return "(none)";
                case FileImageSource file: return string.IsNullOrEmpty(file.File) ? "(none)" : file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                default: return "(" + source.GetType().Name + ")";
            }
        }

        // The text of an HTML document, in one line.
        static string Html(string html)
        {
            if (html == null)
                return "";
            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", " ");
            return Regex.Replace(WebUtility.HtmlDecode(text), "\\s+", " ").Trim();
        }
    }
}
