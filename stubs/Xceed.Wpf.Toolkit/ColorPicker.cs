// Stand-in for Xceed's Extended WPF Toolkit, which NuGet does not serve here. It holds only the
// ColorPicker that ProjectMap's window uses: a drop-down of the named Colors whose selection is
// SelectedColor.
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ColorPicker : ComboBox
    {
        public ColorPicker()
        {
            ItemsSource = typeof(Colors).GetProperties().Select(p => p.Name).ToList();
        }

        public Color? SelectedColor
        {
            get { return SelectedItem == null ? (Color?)null : (Color)ColorConverter.ConvertFromString((string)SelectedItem); }
            set { SelectedItem = ((System.Collections.Generic.List<string>)ItemsSource).FirstOrDefault(n => (Color)ColorConverter.ConvertFromString(n) == value); }
        }
    }
}
