// Stand-in for Xceed.Wpf.Toolkit (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A plain control (not a ComboBox, as the canvases tell their senders apart by type) showing
    /// a drop-down list of colour swatches. The chosen colour is <see cref="SelectedColor"/>
    /// (null when none); every change of it raises <see cref="SelectedColorChanged"/>, whether it
    /// came from the list or from code. Setting a colour that is not in the list adds a swatch for
    /// it at the top.
    /// </summary>
    public class ColorPicker : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedColorChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        // The named colours of System.Windows.Media.Colors, in name order.
        private static readonly KeyValuePair<string, Color>[] NamedColors = typeof(Colors)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(Color))
            .Select(p => new KeyValuePair<string, Color>(p.Name, (Color)p.GetValue(null, null)))
            .OrderBy(p => p.Key, System.StringComparer.Ordinal)
            .ToArray();

        // Set while the list selection is being made to follow SelectedColor, so that the
        // selection change does not write the colour back.
        private bool syncingSelection;

        // The swatch list shown as the content.
        private readonly ComboBox list = new ComboBox();

        public ColorPicker()
        {
            foreach (var named in NamedColors)
                list.Items.Add(CreateSwatch(named.Value, named.Key));
            list.SelectedIndex = -1;
            list.SelectionChanged += OnSelectionChanged;
            Content = list;
        }

        /// <summary>The chosen colour, or null when none is chosen.</summary>
        public Color? SelectedColor
        {
            get => (Color?)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        /// <summary>Raised after <see cref="SelectedColor"/> has changed, with the old and new colour.</summary>
        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add => AddHandler(SelectedColorChangedEvent, value);
            remove => RemoveHandler(SelectedColorChangedEvent, value);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            var oldColor = (Color?)e.OldValue;
            var newColor = (Color?)e.NewValue;

            picker.SelectSwatchFor(newColor);

            var args = new RoutedPropertyChangedEventArgs<Color?>(oldColor, newColor)
            {
                RoutedEvent = SelectedColorChangedEvent
            };
            picker.RaiseEvent(args);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list's own change is not the picker's: it does not reach the picker's parents.
            e.Handled = true;
            if (syncingSelection)
                return;
            if (list.SelectedItem is ComboBoxItem item && item.Tag is Color color)
                SelectedColor = color;
        }

        private void SelectSwatchFor(Color? color)
        {
            syncingSelection = true;
            try
            {
                if (color == null)
                {
                    list.SelectedIndex = -1;
                    return;
                }

                // Some names share a colour (Aqua and Cyan): keep the swatch the user picked.
                if (list.SelectedItem is ComboBoxItem current && current.Tag is Color picked && picked == color.Value)
                    return;

                var swatch = list.Items.OfType<ComboBoxItem>().FirstOrDefault(i => i.Tag is Color c && c == color.Value);
                if (swatch == null)
                {
                    swatch = CreateSwatch(color.Value, color.Value.ToString(CultureInfo.InvariantCulture));
                    list.Items.Insert(0, swatch);
                }
                list.SelectedItem = swatch;
            }
            finally
            {
                syncingSelection = false;
            }
        }

        private static ComboBoxItem CreateSwatch(Color color, string name)
        {
            var sample = new Border
            {
                Width = 24,
                Height = 14,
                Margin = new Thickness(0, 0, 6, 0),
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Background = new SolidColorBrush(color),
                VerticalAlignment = VerticalAlignment.Center
            };
            var label = new TextBlock { Text = name, VerticalAlignment = VerticalAlignment.Center };

            var content = new StackPanel { Orientation = Orientation.Horizontal };
            content.Children.Add(sample);
            content.Children.Add(label);

            return new ComboBoxItem { Content = content, Tag = color, ToolTip = color.ToString(CultureInfo.InvariantCulture) };
        }
    }
}
