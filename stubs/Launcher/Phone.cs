// Stand-in for the Android device: the phone that starts the app, shows its screen as text and takes touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Launcher
{
    public class Item
    {
        public int Number { get; internal set; }
        public string Kind { get; internal set; }
        public string Text { get; internal set; }
        public object Element { get; internal set; }
        internal Action Touch;

        public override string ToString() => Kind == "Title" ? "Title: " + Text : $"[{Number}] {Kind}: {Text}";
    }

    public class Phone
    {
        // Forms alerts (AlertArguments, ActionSheetArguments) shown and not answered, the last on top
        // (over the Android dialogs of AlertDialog.Shown).
        readonly List<object> alerts = new List<object>();
        // Row views made from a CollectionView's ItemTemplate, as the Android adapter makes them.
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> rowViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        // The pages on the display, which have appeared.
        readonly List<Page> shown = new List<Page>();
        // The renderer that the platform made for a page when it was first shown (null where the app registers none).
        readonly ConditionalWeakTable<Page, object> renderers = new ConditionalWeakTable<Page, object>();

        public void Start()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) => { if (OfRunningApp(page) && OnMainThread()) lock (alerts) alerts.Add(args); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, args) => { if (OfRunningApp(page) && OnMainThread()) lock (alerts) alerts.Add(args); });
            Launch();
        }

        // As Android's platform does, only a page of the running app shows an alert: not a page of the app
        // before a restart (a task of it may still run), nor a page already removed.
        static bool OfRunningApp(Element e) => e.Parent == null ? e == Application.Current : OfRunningApp(e.Parent);

        // As on Android, a dialog is made on the main thread only: elsewhere it throws and is not shown.
        static bool OnMainThread() => !Device.IsInvokeRequired ? true : throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");

        // The app is killed and started again in the same process.
        public void Restart()
        {
            // The app runs again in the same process, so static fields of the app and the
            // libraries keep their values, unlike after a real kill of the process.
            lock (alerts) alerts.Clear();
            Looper.MainLooper.Send(() =>
            {
                NORVAFEN.Droid.MainActivity.Instance?.Finish();
                shown.Clear();
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            });
            Launch();
        }

        void Launch() => OnMain(() => new NORVAFEN.Droid.MainActivity().PerformCreate(null));

        // Runs a touch on the main loop; then the display shows the new screen.
        void OnMain(Action action) => Looper.MainLooper.Send(() =>
        {
            action();
            Read();
        });

        public IReadOnlyList<Item> Screen() => Looper.MainLooper.Send(() => Read());

        public string Render() => string.Join(System.Environment.NewLine, Screen());

        public void Tap(int n) => Touch(items => At(items, n), item => item.Touch);

        // A finger looks for the text first: the screen may still be loading.
        public void Tap(string text)
        {
            WaitFor(() => Read().Any(i => i.Touch != null && Matches(i.Text, text)), TimeSpan.FromSeconds(10));
            Touch(items => Find(items.Where(i => i.Touch != null), text), item => item.Touch);
        }

        public void Check(int n) => Touch(items => At(items, n), item => item.Element is CheckBox || item.Element is Switch || item.Element is RadioButton ? item.Touch : null);

        // Typing sets the text; a text ending with "\n" also presses enter (Completed).
        public void Type(int n, string text) => Touch(items => At(items, n), item => TypeInto(item, text));

        public void Type(string placeholderOrLabel, string text) => Touch(items =>
        {
            for (int i = 0; i < items.Count; i++)
            {
                var search = items[i].Element is AndroidX.AppCompat.Widget.SearchView;
                var placeholder = search ? "Search" : (items[i].Element as InputView)?.Placeholder;
                if ((items[i].Element is InputView || search) && (Matches(placeholder, placeholderOrLabel) || i > 0 && items[i - 1].Kind == "Label" && Matches(items[i - 1].Text, placeholderOrLabel)))
                    return items[i];
            }
            throw new InvalidOperationException("No entry for " + placeholderOrLabel);
        }, item => TypeInto(item, text));

        /// <summary>
        /// The choice is set directly through SelectedIndex or SelectedItem, with no list dialog
        /// opened first as a real picker does; an index past the end of a combo box's data throws
        /// from ElementAt.
        /// </summary>
        public void Pick(int n, int index) => Touch(items => At(items, n), item =>
            item.Element is Picker picker ? () => picker.SelectedIndex = index
            : item.Element is SfComboBox combo ? () => combo.SelectedItem = combo.DataSource.Cast<object>().ElementAt(index)
            : (Action)null);

        /// <summary>
        /// On an Android AlertDialog, back does nothing here, while a real dialog, which is
        /// cancelable by default, is dismissed by it.
        /// </summary>
        public void Back() => OnMain(() =>
        {
            var alert = TopAlert();
            if (alert is AlertArguments a)
                Answer(a, a.Cancel);
            else if (alert is ActionSheetArguments s)
                Answer(s, s.Cancel);
            else if (alert != null)
                return;
            else if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                if (!PopupNavigation.Instance.PopupStack.Last().SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
            }
            else if (Chain().OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented) is FlyoutPage flyout)
                flyout.IsPresented = false;
            else
            {
                var main = Application.Current.MainPage;
                var modal = main.Navigation.ModalStack.LastOrDefault();
                if (modal == null)
                    main.SendBackButtonPressed();
                else if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
            }
        });

        public void ClosePopup() => OnMain(() =>
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        });

        public void Answer(string button) => OnMain(() =>
        {
            var alert = TopAlert() ?? throw new InvalidOperationException("No alert open");
            Answer(alert, button);
        });

        // The camera reads the code: the scanner view on screen reports it (from the camera's thread).
        public void Scan(string code)
        {
            var scanner = Looper.MainLooper.Send(() => Descendants(CurrentPage()).OfType<ZXingScannerView>().FirstOrDefault())
                ?? throw new InvalidOperationException("No scanner on screen");
            // Every code is reported as a QR code with no raw bytes or result points, whatever a
            // real camera would have read; a null code gives an empty text.
            scanner.RaiseScanResult(new ZXing.Result(code ?? "", null, null, ZXing.BarcodeFormat.QR_CODE));
        }

        // The phone's messaging part delivers a push message or a new token (from its own thread).
        public void Push(IDictionary<string, string> data) => new NORVAFEN.Droid.FCM.MyFirebaseMessagingService().OnMessageReceived(new Firebase.Messaging.RemoteMessage(data));

        public void NewToken(string token) => new NORVAFEN.Droid.FCM.MyFirebaseMessagingService().OnNewToken(token);

        public void TapNotification()
        {
            // Only the most recently posted notification can be tapped; earlier ones stay
            // reachable only once it is gone from Posted.
            var notification = Android.App.NotificationManager.Posted.LastOrDefault() ?? throw new InvalidOperationException("No notification");
            notification.ContentIntent.Send();
        }

        /// <summary>
        /// The condition is polled on the main loop every 100 ms; for example, with a ten-second
        /// timeout the check runs about a hundred times before false is returned.
        /// </summary>
        public bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!Looper.MainLooper.Send(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        public bool WaitFor(string text, TimeSpan timeout) => WaitFor(() => Read().Any(i => Matches(i.Text, text)), timeout);

        // Waits until the screen has not changed for half a second (at most ten seconds).
        public void WaitIdle()
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            string last = null;
            int same = 0;
            while (same < 5 && DateTime.UtcNow < end)
            {
                Thread.Sleep(100);
                var now = Render();
                same = now == last ? same + 1 : 0;
                last = now;
            }
        }

        void Touch(Func<IReadOnlyList<Item>, Item> find, Func<Item, Action> action) => OnMain(() =>
        {
            var item = find(Read());
            (action(item) ?? throw new InvalidOperationException("Nothing to do on " + item))();
        });

        static Item At(IReadOnlyList<Item> items, int n) => items.FirstOrDefault(i => i.Number == n && n > 0) ?? throw new InvalidOperationException("No item " + n);

        static Item Find(IEnumerable<Item> items, string text) => items.FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase))
            ?? items.FirstOrDefault(i => Matches(i.Text, text)) ?? throw new InvalidOperationException("Nothing to tap: " + text);

        static bool Matches(string text, string part) => text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// The whole text is set in one step, so TextChanged fires once with the full value instead
        /// of once per keystroke as typing on a soft keyboard does; a trailing "\n" is stripped and
        /// only then pressed as enter.
        /// </summary>
        static Action TypeInto(Item item, string text)
        {
            var enter = text.EndsWith("\n");
            text = text.TrimEnd('\n');
            if (item.Element is Entry entry)
                return () => { entry.Text = text; if (enter) ((IEntryController)entry).SendCompleted(); };
            if (item.Element is Editor editor)
                return () => { editor.Text = text; if (enter) ((IEditorController)editor).SendCompleted(); };
            if (item.Element is AndroidX.AppCompat.Widget.SearchView search)
                return () => search.SetQuery(text, enter);
            return null;
        }

        object TopAlert()
        {
            lock (alerts)
                return alerts.LastOrDefault() ?? Android.App.AlertDialog.Shown.LastOrDefault();
        }

        /// <summary>
        /// Only a recognised button settles the alert; for any other text a Forms alert is put back
        /// on the stack and the call throws, while an Android dialog answers only to its positive
        /// button here.
        /// </summary>
        void Answer(object alert, string button)
        {
            lock (alerts)
                alerts.Remove(alert);
            if (alert is AlertArguments a && (button == a.Accept || button == a.Cancel))
                a.SetResult(button == a.Accept);
            else if (alert is ActionSheetArguments s && (button == s.Cancel || button == s.Destruction || s.Buttons.Contains(button)))
                s.SetResult(button);
            else if (alert is Android.App.AlertDialog d && button == d.PositiveButtonText)
                d.ClickPositive();
            else
            {
                if (!(alert is Android.App.AlertDialog))
                    lock (alerts) alerts.Add(alert);
                throw new InvalidOperationException("No button " + button);
            }
        }

        // The page on top: the top popup, else the current page of the app.
        static Page CurrentPage()
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0)
                return stack[stack.Count - 1];
            return Chain().LastOrDefault();
        }

        // From the main page (or the top modal page) down to the page shown; an open flyout is shown over its detail.
        static List<Page> Chain(bool flyoutOver = true)
        {
            var page = Application.Current?.MainPage;
            page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
            var chain = new List<Page>();
            while (page != null)
            {
                chain.Add(page);
                if (page is FlyoutPage flyout)
                    page = flyoutOver && flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabbed)
                    page = tabbed.CurrentPage;
                else
                    break;
            }
            return chain;
        }

        // As the Android platform does for the pages it displays: enabled, Appearing when shown,
        // Disappearing when no longer shown (a popup leaves the page under it shown; a modal page does not).
        void Display()
        {
            var now = new List<Page>();
            foreach (var page in Chain(false))
            {
                now.Add(page);
                if (page is FlyoutPage flyout && flyout.Flyout != null)
                    now.Add(flyout.Flyout);
            }
            now.AddRange(PopupNavigation.Instance.PopupStack);
            foreach (var gone in shown.Where(p => !now.Contains(p)).Reverse().ToList())
                gone.SendDisappearing();
            foreach (var page in now.Where(p => !shown.Contains(p)).ToList())
            {
                page.IsPlatformEnabled = true;
                // The renderer is made once per page and kept with it, so a page shown again after
                // hiding reuses its first renderer.
                renderers.GetValue(page, p => Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(p, NORVAFEN.Droid.MainActivity.Instance));
                // The display gives the page its size (a phone's, in device-independent units).
                if (page.Width <= 0)
                    page.Layout(new Rectangle(0, 0, 360, 640));
                // Appearing is sent after the page is laid out at a fixed 360 by 640 units,
                // whatever its content would need on a real screen; a URL web view then reports
                // success at once, with no Navigating event and no network load.
                page.SendAppearing();
                // A web view shown loads its address and reports it loaded.
                foreach (var web in Descendants(page).OfType<WebView>().Where(w => w.Source is UrlWebViewSource))
                    ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, ((UrlWebViewSource)web.Source).Url, WebNavigationResult.Success));
            }
            shown.Clear();
            shown.AddRange(now);
        }

        List<Item> Read()
        {
            Display();
            var items = new List<Item>();
            var alert = TopAlert();
            if (alert is AlertArguments a)
            {
                Add(items, "Title", a.Title, a, null);
                Add(items, "Label", a.Message, a, null);
                foreach (var button in new[] { a.Accept, a.Cancel }.Where(b => b != null))
                    Add(items, "Alert button", button, a, () => Answer(a, button));
            }
            else if (alert is ActionSheetArguments s)
            {
                Add(items, "Title", s.Title, s, null);
                foreach (var button in s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null))
                    Add(items, "Alert button", button, s, () => Answer(s, button));
            }
            else if (alert is Android.App.AlertDialog d)
            {
                Add(items, "Title", d.Title, d, null);
                Add(items, "Label", d.Message, d, null);
                Add(items, "Alert button", d.PositiveButtonText, d, () => d.ClickPositive());
            }
            else if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                var popup = CurrentPage();
                Add(items, "Title", popup.Title ?? popup.GetType().Name, popup, null);
                Walk(popup, items, false);
            }
            else if (Chain().Count > 0)
            {
                var chain = Chain();
                var page = chain.Last();
                Add(items, "Title", page.Title ?? page.GetType().Name, page, null);
                // The drawer button, which a pushed detail page replaces by the back arrow.
                foreach (var flyout in chain.OfType<FlyoutPage>().Where(f => !f.IsPresented && !(f.Detail is NavigationPage n && n.Navigation.NavigationStack.Count > 1)))
                    Add(items, "Toolbar", "Menu", flyout, () => flyout.IsPresented = true);
                foreach (var toolbarItem in chain.SelectMany(p => p.ToolbarItems))
                    Add(items, "Toolbar", toolbarItem.Text, toolbarItem, () => ((IMenuItemController)toolbarItem).Activate());
                // Views that the app put into the toolbar: a search view is typed into.
                var toolbar = (AndroidX.AppCompat.Widget.Toolbar)NORVAFEN.Droid.MainActivity.Instance.FindViewById(NORVAFEN.Droid.Resource.Id.toolbar);
                for (int i = 0; toolbar != null && i < toolbar.ChildCount; i++)
                    if (toolbar.GetChildAt(i) is AndroidX.AppCompat.Widget.SearchView search)
                        Add(items, "Search", InputText(search.Query, "Search", false), search, null);
                foreach (var tabbed in chain.OfType<TabbedPage>())
                    foreach (var tab in tabbed.Children)
                        Add(items, "Tab", tab.Title, tab, () => tabbed.CurrentPage = tab);
                Walk(page, items, false);
            }
            int number = 1;
            foreach (var item in items.Where(i => i.Kind != "Title"))
                item.Number = number++;
            return items;
        }

        /// <summary>
        /// An empty label is dropped, but other kinds keep an empty text. For example, a
        /// private-use glyph U+E5CD becomes "&lt;e5cd&gt;", and a surrogate pair in the
        /// supplementary private area is turned into its single code point first.
        /// </summary>
        static void Add(List<Item> items, string kind, string text, object element, Action touch)
        {
            if (kind == "Label" && string.IsNullOrEmpty(text))
                return;
            // Icon-font glyphs are shown by their code.
            text = Regex.Replace(text ?? "", "[\uE000-\uF8FF]|[\uDB80-\uDBFF][\uDC00-\uDFFF]", m => $"<{char.ConvertToUtf32(m.Value, 0):x}>");
            items.Add(new Item { Kind = kind, Text = text, Element = element, Touch = touch });
        }

        // Adds the visible elements under e; inside a row or a tappable view (folded) the labels and
        // images are the row's text and are not listed again.
        void Walk(Element e, List<Item> items, bool folded)
        {
            // Only IsVisible hides an element here; an opacity of zero, a size of zero or a place
            // scrolled out of view still lists it, unlike what a real screen shows.
            if (e is VisualElement visual && !visual.IsVisible)
                return;
            if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                Add(items, "Tappable", Describe(view), view, () => SendTapped(tap, view));
                folded = true;
            }
            switch (e)
            {
                case Label label:
                    if (!folded)
                        Add(items, "Label", LabelText(label), label, null);
                    return;
                case Image image:
                    if (!folded)
                        Add(items, "Image", SourceText(image.Source), image, null);
                    return;
                case Entry entry:
                    Add(items, "Entry", InputText(entry.Text, entry.Placeholder, entry.IsPassword), entry, null);
                    return;
                case Editor editor:
                    Add(items, "Editor", InputText(editor.Text, editor.Placeholder, false), editor, null);
                    return;
                case Button button:
                    Add(items, "Button", button.Text ?? SourceText(button.ImageSource), button, () => ((IButtonController)button).SendClicked());
                    return;
                case ImageButton imageButton:
                    Add(items, "Button", SourceText(imageButton.Source), imageButton, () => ((IButtonController)imageButton).SendClicked());
                    return;
                case CheckBox checkBox:
                    Add(items, "CheckBox", checkBox.IsChecked ? "[x]" : "[ ]", checkBox, () => checkBox.IsChecked = !checkBox.IsChecked);
                    return;
                case RadioButton radio:
                    Add(items, "Radio", (radio.IsChecked ? "(o) " : "( ) ") + radio.Content, radio, () => radio.IsChecked = true);
                    return;
                case Switch toggle:
                    Add(items, "Switch", toggle.IsToggled ? "on" : "off", toggle, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Picker picker:
                    Add(items, "Picker", Choices(picker.Title, picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "", picker.Items), picker, null);
                    return;
                case SfComboBox combo:
                    var names = (combo.DataSource ?? new object[0]).Cast<object>().Select(o => ComboText(combo, o)).ToList();
                    Add(items, "Picker", Choices(null, ComboText(combo, combo.SelectedItem), names), combo, null);
                    return;
                case DatePicker datePicker:
                    Add(items, "DatePicker", datePicker.Date.ToString(datePicker.Format), datePicker, null);
                    return;
                case ListView list:
                    WalkList(list, items);
                    return;
                case StructuredItemsView collection:
                    WalkCollection(collection, items);
                    return;
                case WebView web:
                    Add(items, "Web", web.Source is HtmlWebViewSource html ? Regex.Replace(html.Html ?? "", "<[^>]+>|\\s+", " ").Trim() : (web.Source as UrlWebViewSource)?.Url, web, null);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, items, folded);
        }

        void WalkList(ListView list, List<Item> items)
        {
            if (list.HeaderElement != null)
                Walk(list.HeaderElement, items, false);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var index = i;
                if (cell is ViewCell viewCell)
                    AddRow(items, viewCell.View, () => list.NotifyRowTapped(index, cell));
                else
                    Add(items, "Row", (cell as TextCell)?.Text, cell, () => list.NotifyRowTapped(index, cell));
            }
        }

        // Like the Android adapter: the header, each row's view and the footer become logical children of the view.
        void WalkCollection(StructuredItemsView collection, List<Item> items)
        {
            if (collection.Header is View header)
            {
                if (header.Parent == null)
                    collection.AddLogicalChild(header);
                Walk(header, items, false);
            }
            var views = rowViews.GetOrCreateValue(collection);
            var shown = new HashSet<object>();
            foreach (var data in (collection.ItemsSource ?? new object[0]).Cast<object>())
            {
                shown.Add(data);
                if (collection.ItemTemplate == null)
                {
                    Add(items, "Row", data?.ToString(), data, Select(collection, data));
                    continue;
                }
                if (!views.TryGetValue(data, out var view))
                {
                    view = (View)collection.ItemTemplate.SelectDataTemplate(data, collection).CreateContent();
                    view.BindingContext = data;
                    collection.AddLogicalChild(view);
                    views[data] = view;
                }
                AddRow(items, view, Select(collection, data));
            }
            if (collection.Footer is View footer)
            {
                if (footer.Parent == null)
                    collection.AddLogicalChild(footer);
                Walk(footer, items, false);
            }
            foreach (var gone in views.Keys.Where(k => !shown.Contains(k)).ToList())
            {
                collection.RemoveLogicalChild(views[gone]);
                views.Remove(gone);
            }
        }

        static Action Select(ItemsView collection, object data) =>
            collection is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None ? () => selectable.SelectedItem = data : (Action)null;

        // A row: tapping it taps its view's gesture, else the list's own row tap.
        void AddRow(List<Item> items, View view, Action rowTap)
        {
            if (view == null || !view.IsVisible)
                return;
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            Add(items, "Row", Describe(view), view, tap != null ? () => SendTapped(tap, view) : rowTap);
            foreach (var child in ((IElementController)view).LogicalChildren.ToList())
                Walk(child, items, true);
        }

        // Forms raises Tapped and runs the Command through its internal SendTapped, as a finger does.
        static void SendTapped(TapGestureRecognizer tap, View view) =>
            typeof(TapGestureRecognizer).GetMethod("SendTapped", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(tap, new object[] { view });

        static string Describe(View view)
        {
            var visible = Descendants(view).ToList();
            var texts = visible.OfType<Label>().Select(LabelText).Where(t => !string.IsNullOrEmpty(t)).ToList();
            if (texts.Count > 0)
                return string.Join(" ", texts);
            var image = visible.OfType<Image>().FirstOrDefault();
            return image != null ? SourceText(image.Source) : visible.OfType<Button>().FirstOrDefault()?.Text ?? "";
        }

        // The visible element e and its visible descendants.
        static IEnumerable<Element> Descendants(Element e)
        {
            if (e == null || e is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return e;
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                foreach (var d in Descendants(child))
                    yield return d;
        }

        // "Title: chosen [choice|choice|...]": the choices are picked by their index.
        static string Choices(string title, string chosen, IEnumerable<string> choices) =>
            (string.IsNullOrEmpty(title) ? "" : title + ": ") + chosen + " [" + string.Join("|", choices) + "]";

        static string ComboText(SfComboBox combo, object data) =>
            data == null || string.IsNullOrEmpty(combo.DisplayMemberPath) ? data?.ToString() ?? "" : data.GetType().GetProperty(combo.DisplayMemberPath)?.GetValue(data)?.ToString() ?? "";

        static string LabelText(Label label) => label.Text ?? label.FormattedText?.ToString();

        /// <summary>
        /// For example, a password "abc" is shown as "***", and an empty entry with placeholder
        /// "Name" as "(Name)".
        /// </summary>
        static string InputText(string text, string placeholder, bool password) =>
            string.IsNullOrEmpty(text) ? "(" + placeholder + ")" : password ? new string('*', text.Length) : text;

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                case null: return "";
                default: return source.GetType().Name;
            }
        }
    }
}
