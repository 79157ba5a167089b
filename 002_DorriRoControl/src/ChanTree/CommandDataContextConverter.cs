using System;
using System.Globalization;
using System.Windows.Data;
using DorriRo.Core.Commands;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Makes a command's CommandDataContext in XAML: the bound control is the SourceControl and
    /// the converter parameter the action name.
    /// </summary>
    public class CommandDataContextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new CommandDataContext { Parameter = parameter, SourceControl = value };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
