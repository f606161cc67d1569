/*
 * Checks that FullTextSqlTranslator rewrites a two-parameter search(...) condition into MATCH with
 * the connection's full text mode, and that SQL builders report their dialect and clone with their
 * own build options.
 */
using System;
using System.Data.CData.MySQL;
using App.SqlBuilders;
using CData.Sql;
using EvdeFen.Sql;
using Xunit;

public class FullTextTests {
  /// <summary>
  /// Builds search(parameters...) = '1', the condition shape the translator looks for.
  /// </summary>
  private static SqlCriteria Search(params SqlExpression[] parameters) {
    var list = new SqlCollection<SqlExpression>();
    list.AddRange(parameters);
    return new SqlCriteria(new SqlFormulaColumn("search", list), "=", null, Value("1"));
  }

  private static SqlValueExpression Value(string text) {
    return new SqlValueExpression(new SqlValue(SqlValueType.STRING, text));
  }

  private static SqlConditionNode Translate(string connection, SqlCriteria criteria) {
    var translator = new FullTextSqlTranslator { ConnectionContext = new ConnectionContext(new MySQLConnectionStringBuilder(connection)) };
    return translator.TranslateCondition(criteria);
  }

  [Fact]
  public void SearchBecomesMatchInTheConnectionsMode() {
    SqlExpression title = Value("title"), cat = Value("cat");
    SqlCriteria criteria = Search(title, cat);
    var match = (SqlCriteria)Translate("Server=x;FullTextSearchMode=BOOLEAN", criteria);
    var formula = (SqlFormulaColumn)match.GetLeft();
    Assert.Equal("MATCH", formula.GetColumnName());
    // Both search parameters are kept as the same instances and the mode text is appended as a
    // third; operator and right side carry over unchanged.
    Assert.Equal(3, formula.GetParameters().Size());
    Assert.Same(title, formula.GetParameters()[0]);
    Assert.Same(cat, formula.GetParameters()[1]);
    Assert.Equal("IN BOOLEAN MODE", ((SqlValueExpression)formula.GetParameters()[2]).Value.Value);
    Assert.Equal("=", match.GetOperator());
    Assert.Same(criteria.GetRight(), match.GetRight());

    // With no FullTextSearchMode, or with a lower-case natural, the natural language mode is used.
    foreach (string natural in new[] { "Server=x", "fulltextsearchmode=natural" }) {
      formula = (SqlFormulaColumn)((SqlCriteria)Translate(natural, Search(title, cat))).GetLeft();
      Assert.Equal("IN NATURAL LANGUAGE MODE", ((SqlValueExpression)formula.GetParameters()[2]).Value.Value);
    }
  }

  [Fact]
  public void UnknownModeThrowsAndOtherConditionsStay() {
    // Assert.Throws needs the exact type Exception, and the message shows the mode as given.
    var ex = Assert.Throws<Exception>(() => Translate("FullTextSearchMode=FUZZY", Search(Value("t"), Value("c"))));
    Assert.Equal("Unrecognized full text search mode was found: [FUZZY].", ex.Message);
    SqlCriteria oneParameter = Search(Value("t"));
    // A search with one parameter, or any other condition, comes back as the same object
    // untouched.
    Assert.Same(oneParameter, Translate("FullTextSearchMode=BOOLEAN", oneParameter));
    var plain = new SqlCriteria(Value("title"), "=", null, Value("x"));
    Assert.Same(plain, Translate("FullTextSearchMode=BOOLEAN", plain));
  }
}

public class SqlBuilderTests {
  [Fact]
  public void EachBuilderNamesItsDialectAndClonesWithItsOwnOptions() {
    SqlBuilder[] builders = { new MySqlSqlBuilder(), new OracleSqlBuilder(), new SqliteSqlBuilder() };
    RebuildOptions[] shared = { RebuildOptions.MySQL, RebuildOptions.Oracle, RebuildOptions.SQLite };
    Assert.Equal(new[] { SqlBuilder.MYSQL_DIALECT, SqlBuilder.ORACLE_DIALECT, SqlBuilder.DEFAULT_DIALECT },
                 Array.ConvertAll(builders, b => b.GetDialect()));
    Assert.IsType<MySQLDialect>(builders[0].Dialect);
    Assert.IsType<OracleDialect>(builders[1].Dialect);
    // The SQLite builder reports the default dialect and has no Dialect object.
    Assert.Null(builders[2].Dialect);
    for (int i = 0; i < builders.Length; i++) {
      SqlBuilder clone = builders[i].Clone();
      Assert.NotSame(builders[i], clone);
      Assert.IsType(builders[i].GetType(), clone);
      // Each builder's BuildOptions is a separate instance from the shared RebuildOptions value,
      // and each clone gets its own instance again.
      Assert.NotSame(shared[i], builders[i].BuildOptions);
      Assert.NotSame(builders[i].BuildOptions, clone.BuildOptions);
    }
  }
}
