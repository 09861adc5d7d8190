// Stand-in of the phone's screen and touch (done on a device by the Forms renderers and the
// window manager): shows the page in view as text, sends Appearing/Disappearing, shows alerts,
// links, intents and notifications, and turns typed lines into taps and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;

namespace AndroidHost
{
    /// <summary>
    /// Shows the page in front as text each time the UI thread goes idle, and acts on typed
    /// commands. Refresh follows the main page through its last modal, a flyout's detail and open
    /// flyout, and navigation pages to the page in front. It sends Appearing or Disappearing to
    /// pages that joined or left that chain, then prints the whole page if the front page changed,
    /// or else only lines not printed before. Contents lists toolbar items, then visible views,
    /// each with the x:Name read from the page's fields, its texts and its tap; Command matches a
    /// typed name or text against that list. While an alert or action sheet is open, only a button
    /// of the newest one is accepted.
    /// </summary>
    internal sealed class Screen
    {
        /// <summary>One thing shown on the page: its printed line, x:Name, texts and its tap.</summary>
        private sealed class Shown
        {
            public string Line;
            public string Name;
            public Element Element;
            public string[] Texts = new string[0];
            public Action Tap;
        }

        /// <summary>An open alert or action sheet: its buttons and how a button answers it.</summary>
        private sealed class Alert
        {
            public string[] Buttons;
            public Action<string> Answer;
        }

        private List<Page> inView = new List<Page>();
        private Page shown;
        private string[] printed = new string[0];
        private readonly List<Alert> alerts = new List<Alert>();

        public Screen()
        {
            Phone.Idle += Refresh;
            Phone.UriOpened += uri => Print($"-> link {uri}");
            Phone.IntentStarted += intent => Print($"-> intent {intent.Action} {intent.Type}".TrimEnd() + Extras(intent.Extras));
            Phone.NotificationPosted += (id, n) => Print($"-> notification {id}" + Extras(n.Extras));
            Phone.AlarmChanged += (operation, at) => Print(at == null ? "-> alarm cancelled" : $"-> alarm at {at:yyyy-MM-dd HH:mm}");
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
                Open(a.Title, a.Message, new[] { a.Accept, a.Cancel }, b => a.SetResult(b == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
                Open(a.Title, null, new[] { a.Destruction }.Concat(a.Buttons).Append(a.Cancel).ToArray(), b => a.SetResult(b)));
        }

        private static void Print(string text) => Console.Out.Write(text.TrimEnd('\n') + "\n");

        /// <summary>Each extra on a line of its own: short name, value (lists joined).</summary>
        private static string Extras(Android.OS.Bundle extras) => string.Concat(extras.KeySet().Select(key =>
            $"\n   {key.Substring(key.LastIndexOf('.') + 1).ToLowerInvariant()}: " + Indent(extras.Get(key) is string[] list ? string.Join(", ", list) : extras.Get(key)?.ToString())));

        /// <summary>Continues a many-line text indented under its first line.</summary>
        private static string Indent(string text) => text?.Replace("\n", "\n      ");

        private void Open(string title, string message, string[] buttons, Action<string> answer)
        {
            var alert = new Alert { Buttons = buttons.Where(b => b != null).ToArray(), Answer = answer };
            alerts.Add(alert);
            Print($"!! {title}\n" + (message == null ? "" : $"   {Indent(message)}\n") + "   " + string.Join(" ", alert.Buttons.Select(b => $"[{b}]")));
        }

        /// <summary>
        /// Sends Appearing to the pages that came into view and Disappearing to those that left,
        /// and prints the page in front when it is another than the last one printed, else the
        /// lines of it that changed.
        /// </summary>
        public void Refresh()
        {
            Page main = Application.Current?.MainPage;
            if (main == null)
                return;
            var chain = new List<Page>();
            Page front = Add(chain, main.Navigation.ModalStack.LastOrDefault() ?? main);
            foreach (Page gone in Enumerable.Reverse(inView).Except(chain).ToList())
                gone.SendDisappearing();
            List<Page> before = inView;
            inView = chain;
            foreach (Page come in chain.Except(before))
                come.SendAppearing();
            string[] lines = Describe(front).Split('\n');
            if (front != shown)
                Print(string.Join("\n", lines));
            else
                foreach (string line in lines.Except(printed))
                    Print(line);
            shown = front;
            printed = lines;
        }

        /// <summary>
        /// Adds the page and the pages in view inside it; returns the one in front. A flyout's
        /// detail stays in view behind the open flyout.
        /// </summary>
        private static Page Add(List<Page> chain, Page page)
        {
            chain.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    Page detail = Add(chain, flyout.Detail);
                    return flyout.IsPresented ? Add(chain, flyout.Flyout) : detail;
                case NavigationPage nav when nav.CurrentPage != null:
                    return Add(chain, nav.CurrentPage);
                default:
                    return page;
            }
        }

        private string Describe(Page page)
        {
            var text = new StringBuilder($"== {(string.IsNullOrWhiteSpace(page.Title) ? page.GetType().Name : page.Title)} ==\n");
            foreach (Shown s in Contents(page).Where(s => s.Line != null))
                text.Append(s.Line).Append('\n');
            return text.ToString();
        }

        /// <summary>What the page shows, in order: toolbar items, then its visible elements.</summary>
        private static List<Shown> Contents(Page page)
        {
            var list = new List<Shown>();
            for (Element e = page; e is Page p; e = e.Parent)
                foreach (ToolbarItem item in p.ToolbarItems)
                    list.Add(new Shown { Line = $"  ToolbarItem: {item.Text}", Element = item, Texts = new[] { item.Text }, Tap = ((IMenuItemController)item).Activate });
            Walk(page, Names(page), list);
            return list;
        }

        /// <summary>x:Name of each element: the fields XAML generates in the page's class.</summary>
        private static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            for (Type t = page.GetType(); t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(page) is Element e && !names.ContainsKey(e))
                        names[e] = f.Name;
            return names;
        }

        private static void Walk(Element element, Dictionary<Element, string> names, List<Shown> list)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                if (!(child is View view) || !view.IsVisible)
                    continue;
                names.TryGetValue(view, out string name);
                if (view is ListView listView)
                {
                    list.Add(new Shown { Line = $"  ListView {name}".TrimEnd(), Name = name, Element = view });
                    var cells = listView.TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                        Row(listView, i, cells[i], list);
                    continue;
                }
                string value = Value(view);
                Action tap = Tapper(view);
                bool tappable = view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
                if (value != null || name != null || tappable)
                    list.Add(new Shown { Line = $"  {view.GetType().Name}{(name == null ? "" : " " + name)}{(value == null ? "" : ": " + Indent(value))}", Name = name, Element = view, Texts = value == null ? new string[0] : new[] { value }, Tap = tap });
                Walk(view, names, list);
            }
        }

        /// <summary>
        /// A list item, one line, rendered from its cell; a tap on it taps the row. A button in the
        /// row is tapped by its text, alone or after another text of the row ("Item heart.png").
        /// </summary>
        private static void Row(ListView listView, int index, Cell cell, List<Shown> list)
        {
            var parts = new List<Shown>();
            if (cell is TextCell textCell)
                parts.Add(new Shown { Texts = new[] { textCell.Text, textCell.Detail } });
            else
                Walk(cell, new Dictionary<Element, string>(), parts);
            foreach (Shown part in parts)
                part.Texts = part.Texts.Where(t => !string.IsNullOrEmpty(t)).ToArray();
            string[] texts = parts.SelectMany(p => p.Texts).ToArray();
            list.Add(new Shown
            {
                Line = "    - " + Indent(string.Join(" | ", texts)),
                Element = cell,
                Texts = parts.Where(p => !(p.Element is Button)).SelectMany(p => p.Texts).ToArray(),
                Tap = () => listView.NotifyRowTapped(index, cell),
            });
            foreach (Shown button in parts.Where(p => p.Element is Button && p.Texts.Length > 0))
                list.Add(new Shown { Element = button.Element, Tap = button.Tap, Texts = button.Texts.Concat(texts.Except(button.Texts).Select(t => t + " " + button.Texts[0])).ToArray() });
        }

        /// <summary>The text or value an element shows.</summary>
        private static string Value(View view)
        {
            switch (view)
            {
                case Entry e:
                    return string.IsNullOrEmpty(e.Text) ? $"({e.Placeholder})" : e.Text;
                case Switch s:
                    return s.IsToggled ? "on" : "off";
                case Slider s:
                    return s.Value.ToString("0.##", CultureInfo.InvariantCulture);
                case TimePicker t:
                    return t.Time.ToString(@"hh\:mm");
                case Label l:
                    return l.Text ?? l.FormattedText?.ToString();
                case Button b:
                    return string.IsNullOrEmpty(b.Text) ? Source(b.ImageSource) : b.Text;
                case Image i:
                    return Source(i.Source);
                case WebView w:
                    return Source(w.Source);
            }
            PropertyInfo p = view.GetType().GetProperty("Text") ?? view.GetType().GetProperty("Source");
            return p == null ? null : Source(p.GetValue(view));
        }

        private static string Source(object source)
        {
            switch (source)
            {
                case null:
                    return null;
                case FileImageSource f:
                    return f.File;
                case UriImageSource u:
                    return u.Uri?.ToString();
                case UrlWebViewSource w:
                    return w.Url;
                case HtmlWebViewSource _:
                    return "(html)";
                default:
                    return source.ToString()?.Replace('\n', ' ');
            }
        }

        /// <summary>A touch on the view: a button's click, else the tap gesture of it or of the
        /// nearest element around it that has one.</summary>
        private static Action Tapper(View view)
        {
            if (view is Button b)
                return b.SendClicked;
            if (view is ImageButton ib)
                return ib.SendClicked;
            for (Element e = view; e is View v; e = e.Parent)
            {
                var taps = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps.Count > 0)
                    return () => taps.ForEach(t => t.SendTapped(v));
            }
            return null;
        }

        /// <summary>Runs one typed line.</summary>
        public void Command(string line)
        {
            Refresh();
            if (alerts.Count > 0)
            {
                Alert alert = alerts[alerts.Count - 1];
                if (alert.Buttons.Contains(line))
                {
                    alerts.Remove(alert);
                    alert.Answer(line);
                }
                else
                    Print("# answer the alert: " + string.Join(" ", alert.Buttons.Select(b => $"[{b}]")));
                Refresh();
                return;
            }

            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0], what = line.Substring(verb.Length).Trim();
            FlyoutPage flyout = Application.Current?.MainPage as FlyoutPage;
            List<Shown> contents = shown == null ? new List<Shown>() : Contents(shown);
            Shown named = words.Length > 1 ? contents.FirstOrDefault(s => s.Name == words[1]) : null;

            if (verb == "tap" && what.Length > 0)
            {
                Shown target = contents.FirstOrDefault(s => s.Tap != null && (s.Name == what || s.Texts.Contains(what)))
                    ?? contents.FirstOrDefault(s => s.Name == what || s.Texts.Contains(what));
                if (target == null)
                    Print($"# nothing called \"{what}\" on this page");
                else if (target.Tap == null)
                    Print($"# \"{what}\" takes no tap");
                else
                    target.Tap();
            }
            else if (verb == "enter" && words.Length == 3 && named?.Element is InputView input)
                input.Text = words[2];
            else if (verb == "toggle" && named?.Element is Switch toggle)
                toggle.IsToggled = !toggle.IsToggled;
            else if (verb == "slide" && words.Length == 3 && named?.Element is Slider slider && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                slider.Value = value;
            else if (verb == "time" && words.Length == 3 && named?.Element is TimePicker picker && TimeSpan.TryParseExact(words[2], @"h\:mm", CultureInfo.InvariantCulture, out TimeSpan time))
                picker.Time = time;
            else if (verb == "menu" && flyout != null)
                flyout.IsPresented = true;
            else if (verb == "back")
            {
                Page main = Application.Current.MainPage;
                if (flyout != null && flyout.IsPresented && main.Navigation.ModalStack.Count == 0)
                    flyout.IsPresented = false;
                else if (!(main.Navigation.ModalStack.LastOrDefault() ?? main).SendBackButtonPressed())
                    Print("# nothing to go back to");
            }
            else
                Print("# type: tap TEXT|NAME, enter NAME TEXT, toggle NAME, slide NAME VALUE, time NAME HH:MM, menu, back");
            Refresh();
        }
    }
}
