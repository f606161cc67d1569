/*
 * Small string helpers used by the translators and the connection string builder.
 */
using System;
using System.Globalization;

namespace App.SqlBuilders {
  internal static class StringHelper {
    /// <summary>
    /// True when a and b are equal ignoring case.
    /// </summary>
    public static bool EqualsIgnoreCase(string a, string b) {
      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
  }

  internal static class StringFormatter {
    public static string Format(string format, object[] args) {
      return string.Format(CultureInfo.InvariantCulture, format, args);
    }
  }
}
