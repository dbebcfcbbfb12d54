using System.Globalization;

namespace PrideTro
{
    /// <summary>
    /// Inverts a bool, for showing one view while another is hidden.
    /// </summary>
    public class TrueFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// Turns a button's height into the corner radius that makes its ends round.
    /// </summary>
    public class RoundButtonCornerRadiusConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is double height && height > 0 ? (int)(height / 2) : 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>
    /// The colour of a machine's signal light: 1 running (green), 2 idle (yellow), 3 alarm (red),
    /// anything else off (grey).
    /// </summary>
    public class MachineLightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = value is int light ? light switch
            {
                1 => Colors.LimeGreen,
                2 => Colors.Gold,
                3 => Colors.Red,
                _ => Colors.Gray,
            } : Colors.Gray;
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Shows a program's size in bytes as B, KB or MB.
    /// </summary>
    public class ProgramSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!double.TryParse(value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var size))
            {
                return value;
            }
            if (size < 1024) return $"{size:0} B";
            if (size < 1024 * 1024) return $"{size / 1024:0.#} KB";
            return $"{size / 1024 / 1024:0.#} MB";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
