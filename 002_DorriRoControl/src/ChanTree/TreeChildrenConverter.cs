using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Joins the bound lists into one list of a tree node's children, e.g. a group's child groups
    /// followed by its channels; null lists are skipped.
    /// </summary>
    public class TreeChildrenConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<object> children = new List<object>();
            foreach (object value in values)
            {
                IEnumerable list = value as IEnumerable;
                if (list != null)
                {
                    foreach (object child in list)
                    {
                        children.Add(child);
                    }
                }
            }
            return children;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
