// Part of the launcher stand-in: the screen as text, one shown element a line, indented under the
// shown element that holds it. An element is shown unless it or an ancestor is invisible, fully
// transparent, moved off screen by a translation, or in a grid row collapsed to height 0. Each
// element that takes a tap is numbered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Octane.Xamarin.Forms.VideoPlayer;
using Xamarin.Forms;

namespace Launcher
{
    /// <summary>
    /// Unlike a touch screen, which finds what a tap hits by its position, Tap reaches an element
    /// only by its number or by its text or image name, and it calls the element's Clicked and tap
    /// recognizers directly. Nothing drawn over an element stops the tap, except a visible button
    /// placed later in the same grid cell, which takes it instead.
    /// </summary>
    public class Screen
    {
        readonly double _width;
        readonly double _height;
        readonly StringBuilder _text = new StringBuilder("--- screen ---\n");
        readonly List<VisualElement> _tappable = new List<VisualElement>();
        readonly List<(VisualElement element, string name)> _named = new List<(VisualElement, string)>();
        readonly List<Entry> _entries = new List<Entry>();

        public string Text => _text.ToString();

        public Screen(Page page, double width, double height)
        {
            _width = width;
            _height = height;
            if (page != null)
            {
                Visit(page, 0, true);
            }
        }

        /// <summary>
        /// Taps the numbered element, or the topmost shown element of that text or image name.
        /// </summary>
        public bool Tap(string what)
        {
            VisualElement target;
            if (int.TryParse(what, out int number))
            {
                target = number >= 1 && number <= _tappable.Count ? _tappable[number - 1] : null;
            }
            else
            {
                var named = _named.LastOrDefault(n => n.name == what).element;
                target = named == null ? null : TapTarget(named);
            }
            if (target == null || !IsEnabled(target))
            {
                return false;
            }
            if (target is Button button)
            {
                ((IButtonController)button).SendClicked();
            }
            foreach (var gesture in ((View)target).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                gesture.SendTapped((View)target);
            }
            return true;
        }

        public bool Type(string placeholder, string text)
        {
            var entry = _entries.LastOrDefault(e => e.Placeholder == placeholder);
            if (entry == null)
            {
                return false;
            }
            entry.Text = text;
            return true;
        }

        /// <summary>
        /// What takes a tap on element: itself, a button laid over it later in the same grid
        /// cell, or else the same for its parent, up to the page.
        /// </summary>
        static VisualElement TapTarget(VisualElement element)
        {
            for (Element current = element; current is VisualElement visual; current = current.Parent)
            {
                if (TakesTap(visual))
                {
                    return visual;
                }
                if (visual.Parent is Grid grid)
                {
                    var over = grid.Children.Skip(grid.Children.IndexOf((View)visual) + 1)
                        .OfType<Button>()
                        .FirstOrDefault(b => b.IsVisible && SameCell(b, visual));
                    if (over != null)
                    {
                        return over;
                    }
                }
            }
            return null;
        }

        static bool SameCell(BindableObject a, BindableObject b)
        {
            return Overlap(Grid.GetRow(a), Grid.GetRowSpan(a), Grid.GetRow(b), Grid.GetRowSpan(b))
                && Overlap(Grid.GetColumn(a), Grid.GetColumnSpan(a), Grid.GetColumn(b), Grid.GetColumnSpan(b));
        }

        static bool Overlap(int start, int span, int otherStart, int otherSpan)
        {
            return start < otherStart + otherSpan && otherStart < start + span;
        }

        static bool TakesTap(VisualElement element)
        {
            return element is Button || (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
        }

        static bool IsEnabled(VisualElement element)
        {
            for (Element current = element; current != null; current = current.Parent)
            {
                if (current is VisualElement visual && !visual.IsEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        void Visit(Element element, int indent, bool enabled)
        {
            if (element is VisualElement visual)
            {
                if (!IsShown(visual))
                {
                    return;
                }
                enabled &= visual.IsEnabled;
                string description = Describe(visual);
                bool takesTap = enabled && TakesTap(visual);
                if (description != null || takesTap)
                {
                    _text.Append(' ', indent * 2);
                    if (takesTap)
                    {
                        _tappable.Add(visual);
                        _text.Append($"[{_tappable.Count}] ");
                    }
                    _text.Append(description ?? "tap area").Append('\n');
                    indent++;
                }
            }
            foreach (var child in Children(element).Where(c => c != null))
            {
                Visit(child, indent, enabled);
            }
        }

        bool IsShown(VisualElement visual)
        {
            if (!visual.IsVisible || visual.Opacity <= 0 || Math.Abs(visual.TranslationX) >= _width || Math.Abs(visual.TranslationY) >= _height)
            {
                return false;
            }
            if (visual.Parent is Grid grid)
            {
                int row = Grid.GetRow(visual);
                if (row < grid.RowDefinitions.Count && grid.RowDefinitions[row].Height.IsAbsolute && grid.RowDefinitions[row].Height.Value == 0)
                {
                    return false;
                }
            }
            return true;
        }

        string Describe(VisualElement visual)
        {
            switch (visual)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    return Named(visual, label.Text, "label: " + label.Text.Replace("\n", " / "));
                case Button button:
                    return string.IsNullOrEmpty(button.Text) ? "button" : Named(visual, button.Text, "button: " + button.Text);
                case Entry entry:
                    _entries.Add(entry);
                    string text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    return $"entry: {entry.Placeholder} = {text}";
                case Image image when ImageName(image.Source) is string name:
                    return Named(visual, name, "image: " + name);
                case VideoPlayer player:
                    return $"video: {player.Source} ({player.State})";
                default:
                    return null;
            }
        }

        string Named(VisualElement visual, string name, string description)
        {
            _named.Add((visual, name));
            return description;
        }

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                default:
                    return null;
            }
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ContentPage page:
                    return new Element[] { page.Content };
                case ScrollView scroll:
                    return new Element[] { scroll.Content };
                case ContentView content:
                    return new Element[] { content.Content };
                case Layout<View> layout:
                    return layout.Children;
                default:
                    return Enumerable.Empty<Element>();
            }
        }
    }
}
