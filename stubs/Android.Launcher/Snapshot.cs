// The launcher's screen: what a user of the app sees, as text, with a number before each thing
// that can be acted on. The loading indicator and popups come first (the top one first), then the
// application's page; only what is on top can be acted on. A list shows 10 rows at a time; rows coming into view raise the
// list's ItemAppearing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Android.App;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace AndroidLauncher
{
    enum Gesture { Tap, Type, Pick, Toggle, Scroll }

    sealed class Target
    {
        public Gesture Gesture;
        public Element Element;
        public string Line;
        // For a list row: its index and cell.
        public int Row;
        public Cell Cell;
    }

    sealed class Snapshot
    {
        const double Width = 640, Height = 360;
        internal const int Rows = 10;

        sealed class ListState
        {
            public object Source;
            public int Offset;
            public readonly HashSet<int> Shown = new HashSet<int>();
        }

        static readonly ConditionalWeakTable<ListView, ListState> Lists = new ConditionalWeakTable<ListView, ListState>();

        internal readonly List<Target> Targets = new List<Target>();
        readonly List<string> _lines = new List<string>();
        // The texts of the tap target or row being walked; null outside one.
        List<string> _summary;
        int _depth;
        // True below the top popup, where a touch does not reach.
        bool _covered;
        internal bool RowsAppeared;

        internal string Text => string.Join("\n", _lines);

        // Runs on the main thread.
        internal static Snapshot Build()
        {
            var screen = new Snapshot();
            if (AndroidSystem.Activity == null)
            {
                screen.Line("(no activity: the app has quit)");
                return screen;
            }
            // The loading indicator's mask takes the touches while it shows.
            if (UserDialogs.LoadingTitle is string loading)
            {
                screen.Line("loading" + (loading == "" ? "" : ": " + loading));
                screen._covered = true;
            }
            foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse())
            {
                screen.Page(popup, "popup");
                // Everything below a popup counts as out of reach, without reading the popup's
                // settings; Rg.Plugins.Popup lets touches pass through to the page below when
                // BackgroundInputTransparent is set.
                screen._covered = true;
            }
            screen.Page(Application.Current?.MainPage, "page");
            return screen;
        }

        internal static void Scroll(ListView list)
        {
            var state = Lists.GetOrCreateValue(list);
            if (state.Offset + Rows < list.TemplatedItems.Count) state.Offset += Rows;
        }

        void Line(string line) => _lines.Add(new string(' ', 2 * _depth) + line);

        void Page(Page page, string mark)
        {
            switch (page)
            {
                case null:
                    return;
                case FlyoutPage fp:
                    // An open menu drawer covers the detail.
                    var covered = _covered;
                    // An open flyout always hides the detail here; in Xamarin.Forms with a split
                    // layout, the flyout and detail show side by side and both take touches.
                    if (fp.IsPresented)
                    {
                        Page(fp.Flyout, "menu");
                        _covered = true;
                    }
                    Page(fp.Detail, mark);
                    _covered = covered;
                    return;
                case IPageContainer<Page> container when container.CurrentPage != null:
                    Page(container.CurrentPage, mark);
                    return;
            }
            Line("# " + mark + " " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title));
            Children(page, 0, 0);
        }

        void Children(Element element, double x, double y)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList()) Visit(child, x, y);
        }

        // x and y: how far the element's ancestors have slid it.
        void Visit(Element element, double x, double y)
        {
            if (element is VisualElement ve)
            {
                if (!ve.IsVisible || ve.Opacity <= 0) return;
                x += ve.TranslationX;
                y += ve.TranslationY;
                // Only translations decide whether an element is off screen; its laid-out position
                // and size are not used, unlike on a device, where an element placed past the
                // display edge cannot be seen or touched.
                if (Math.Abs(x) >= Width || Math.Abs(y) >= Height) return;
            }
            if (element is View view && !(view is Button) && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                Group(Gesture.Tap, element, "tap", () => Content(element, x, y));
            else
                Content(element, x, y);
        }

        void Content(Element element, double x, double y)
        {
            switch (element)
            {
                case Label l:
                    Show(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text);
                    return;
                case Button b:
                    Act(Gesture.Tap, b, "button", string.Join(" ", new[] { b.Text, Name(b.ImageSource) }.Where(s => !string.IsNullOrEmpty(s))));
                    return;
                case ImageButton ib:
                    Act(Gesture.Tap, ib, "button", Name(ib.Source));
                    return;
                case Entry e:
                    Act(Gesture.Type, e, "entry" + Hint(e.Placeholder), e.IsPassword ? new string('*', e.Text?.Length ?? 0) : e.Text);
                    return;
                case Editor ed:
                    Act(Gesture.Type, ed, "editor" + Hint(ed.Placeholder), ed.Text);
                    return;
                case Picker p:
                    var selected = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "";
                    Act(Gesture.Pick, p, "picker" + Hint(p.Title), selected + " {" + string.Join(" | ", p.Items) + "}");
                    return;
                case DatePicker d:
                    Act(Gesture.Type, d, "date", d.Date.ToString(d.Format));
                    return;
                case TimePicker t:
                    Act(Gesture.Type, t, "time", DateTime.Today.Add(t.Time).ToString(t.Format));
                    return;
                case Switch s:
                    Act(Gesture.Toggle, s, "switch", s.IsToggled ? "on" : "off");
                    return;
                case CheckBox c:
                    Act(Gesture.Toggle, c, "checkbox", c.IsChecked ? "on" : "off");
                    return;
                case Image i:
                    Show(Name(i.Source), "image: ");
                    return;
                case WebView w:
                    Show(w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource ? "(html)" : null, "web: ");
                    return;
                case ActivityIndicator a:
                    if (a.IsRunning) Show("busy");
                    return;
                case ListView list:
                    List(list, x, y);
                    return;
            }
            Children(element, x, y);
        }

        static string Name(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case FontImageSource f: return f.Glyph;
                case null: return null;
                default: return "(image)";
            }
        }

        // A text: its own line, or part of the line of the tap target or row it is in.
        void Show(string text, string prefix = "")
        {
            if (string.IsNullOrEmpty(text)) return;
            if (_summary != null) _summary.Add(text);
            else Line(prefix + text);
        }

        // A covered target gets no number.
        Target Add(Gesture gesture, Element element)
        {
            var target = new Target { Gesture = gesture, Element = element };
            if (!_covered) Targets.Add(target);
            return target;
        }

        string Number() => _covered ? "" : "[" + Targets.Count + "] ";

        static string Hint(string text) => string.IsNullOrEmpty(text) ? "" : " (" + text + ")";

        static string Disabled(Element element) => element is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "";

        void Act(Gesture gesture, Element element, string kind, string value)
        {
            var target = Add(gesture, element);
            target.Line = Number() + kind + ": " + value + Disabled(element);
            Line(target.Line);
        }

        // A target with content: its line shows the content's texts; what can be acted on inside it
        // gets lines of its own below it.
        Target Group(Gesture gesture, Element element, string kind, Action walk)
        {
            var target = Add(gesture, element);
            var number = Number();
            var index = _lines.Count;
            _lines.Add(null);
            var outer = _summary;
            _summary = new List<string>();
            _depth++;
            walk();
            _depth--;
            target.Line = number + kind + ": " + string.Join(" | ", _summary) + Disabled(element);
            _summary = outer;
            _lines[index] = new string(' ', 2 * _depth) + target.Line;
            return target;
        }

        void List(ListView list, double x, double y)
        {
            var state = Lists.GetOrCreateValue(list);
            var items = list.TemplatedItems;
            var count = items.Count;
            if (!ReferenceEquals(state.Source, list.ItemsSource))
            {
                state.Source = list.ItemsSource;
                state.Shown.Clear();
            }
            if (state.Offset >= count) state.Offset = Math.Max(0, (count - 1) / Rows * Rows);
            // A window of 10 rows counts as on screen, whatever the rows' heights; a real ListView
            // raises ItemAppearing for the cells its renderer lays out in the visible area.
            var end = Math.Min(count, state.Offset + Rows);
            Act(Gesture.Scroll, list, "list", count == 0 ? "empty" : "rows " + (state.Offset + 1) + "-" + end + " of " + count);
            foreach (var gone in state.Shown.Where(i => i < state.Offset || i >= end).ToList())
            {
                state.Shown.Remove(gone);
                if (gone < count) list.SendCellDisappearing(items[gone]);
            }
            _depth++;
            for (var i = state.Offset; i < end; i++)
            {
                var cell = items[i];
                if (state.Shown.Add(i))
                {
                    RowsAppeared = true;
                    list.SendCellAppearing(cell);
                }
                var row = Group(Gesture.Tap, list, "row " + (i + 1), () => Cell(cell, x, y));
                row.Row = i;
                row.Cell = cell;
            }
            _depth--;
        }

        void Cell(Cell cell, double x, double y)
        {
            switch (cell)
            {
                case ViewCell vc:
                    if (vc.View != null) Visit(vc.View, x, y);
                    break;
                case TextCell tc:
                    Show(tc.Text);
                    Show(tc.Detail);
                    if (tc is ImageCell ic) Show(Name(ic.ImageSource));
                    break;
                case SwitchCell sc:
                    Show(sc.Text);
                    Show(sc.On ? "on" : "off");
                    break;
                case EntryCell ec:
                    Show(ec.Label);
                    Show(ec.Text);
                    break;
            }
        }
    }
}
