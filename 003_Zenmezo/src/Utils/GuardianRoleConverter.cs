/*
 * Shows a role text: a non-blank string passes through unchanged, while null, non-string, empty or
 * whitespace input is replaced by a fixed default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class GuardianRoleConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      var strval = value as string;
      if (string.IsNullOrWhiteSpace(strval)) {
        // The default is two literals joined into one string.
        var defaultRole = "b4a64cd4e3b114b45f"+"3c5015a0b21985";
        return defaultRole;
      } else {
        return strval;
      }
    }

    public object ConvertBack (object value, Type targetType, object parameter,
                               CultureInfo culture)
    {
      // DoNothing leaves the source untouched if the target changes.
      return System.Windows.Data.Binding.DoNothing;
    }
  }
}
