/*
 * The base of the per-dialect SQL builders: it holds the dialect object and the build options a
 * builder was made with. The named dialects carry no settings of their own.
 */
namespace CData.Sql {
  internal class SqlBuilder {
    public const string MYSQL_DIALECT = "MySQL";
    public const string ORACLE_DIALECT = "Oracle";
    public const string DEFAULT_DIALECT = "Default";
    internal object Dialect;
    internal RebuildOptions BuildOptions;

    public SqlBuilder(object dialect) {
      Dialect = dialect;
    }

    public void SetBuildOptions(RebuildOptions options) {
      BuildOptions = options;
    }

    public virtual string GetDialect() {
      return DEFAULT_DIALECT;
    }

    /// <summary>
    /// A builder with the same dialect and its own copy of the build options.
    /// </summary>
    public virtual SqlBuilder Clone() {
      SqlBuilder copy = new SqlBuilder(Dialect);
      copy.SetBuildOptions(BuildOptions == null ? null : BuildOptions.Clone());
      return copy;
    }
  }

  /// <summary>
  /// The shared options of each dialect; a builder takes a Clone, so it never changes these.
  /// </summary>
  internal sealed class RebuildOptions {
    public static readonly RebuildOptions MySQL = new RebuildOptions();
    public static readonly RebuildOptions Oracle = new RebuildOptions();
    public static readonly RebuildOptions SQLite = new RebuildOptions();

    public RebuildOptions Clone() {
      return (RebuildOptions)MemberwiseClone();
    }
  }

  internal sealed class MySQLDialect {
  }

  internal sealed class OracleDialect {
  }
}
