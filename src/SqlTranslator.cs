/*
 * Base of the SQL translators: conditions it is not told how to rewrite stay as they are, and
 * ConnectionContext answers for the options of the connection the translator works for.
 */
using System;
using System.Data.CData.MySQL;
using System.Globalization;

namespace App.SqlBuilders {
  internal class SqlTranslator {
    public ConnectionContext ConnectionContext { get; set; }

    protected internal virtual EvdeFen.Sql.SqlConditionNode TranslateCondition(EvdeFen.Sql.SqlCriteria criteria) {
      return criteria;
    }
  }

  /// <summary>
  /// The connection's settings, as its connection string builder holds them.
  /// </summary>
  internal sealed class ConnectionContext {
    private MySQLConnectionStringBuilder settings;

    public ConnectionContext(MySQLConnectionStringBuilder settings) {
      this.settings = settings;
    }

    /// <summary>
    /// The option's value as text, or null when it is not set. Hidden options are held under
    /// lowercase names, so the name is lowercased first.
    /// </summary>
    public string GetConnectionProperty(string name) {
      object value;
      settings.TryGetValue(name.ToLowerInvariant(), out value);
      return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
  }
}
