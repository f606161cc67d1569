/*
 * Rewrites a SEARCH(...) condition into a MySQL MATCH call carrying a full-text mode clause, and
 * hands every other condition to the base translator. The mode text comes from the connection
 * property FullTextSearchMode through GetSearchModeClause, which throws for values it cannot map.
 */
namespace App.SqlBuilders {
  internal sealed class FullTextSqlTranslator : SqlTranslator {
    protected internal override EvdeFen.Sql.SqlConditionNode TranslateCondition(EvdeFen.Sql.SqlCriteria criteria) {
      if (criteria.GetLeft() is EvdeFen.Sql.SqlFormulaColumn) {
        EvdeFen.Sql.SqlFormulaColumn column = (EvdeFen.Sql.SqlFormulaColumn) criteria.GetLeft();
        if (StringHelper.EqualsIgnoreCase("SEARCH", column.GetColumnName())) {
          EvdeFen.Sql.SqlCollection<EvdeFen.Sql.SqlExpression> parameters = column.GetParameters();
          // At least two parameters are required; otherwise the base class translates the
          // criteria. Example: SEARCH(title, 'cat') with mode BOOLEAN builds a MATCH formula whose
          // arguments are title, 'cat' and the string value IN BOOLEAN MODE, keeping the original
          // operator and right-hand side.
          if (parameters.Size() >= 2) {
            string mode = GetSearchModeClause(ConnectionContext.GetConnectionProperty("FullTextSearchMode"));
            EvdeFen.Sql.SqlCollection<EvdeFen.Sql.SqlExpression> arguments =
              new EvdeFen.Sql.SqlCollection<EvdeFen.Sql.SqlExpression>();
            arguments.AddAll(parameters);
            arguments.Add(new EvdeFen.Sql.SqlValueExpression(new EvdeFen.Sql.SqlValue(EvdeFen.Sql.SqlValueType.STRING, mode)));
            EvdeFen.Sql.SqlFormulaColumn match = new EvdeFen.Sql.SqlFormulaColumn("MATCH", arguments);
            return new EvdeFen.Sql.SqlCriteria(match, criteria.GetOperator(), "PREDICT TRUE", criteria.GetRight());
          }
        }
      }
      return base.TranslateCondition(criteria);
    }
    /// <summary>
    /// NATURAL and BOOLEAN are tested through EqualsIgnoreCase. A value for which IsNullOrEmpty is true also yields natural
    /// language mode, and any other value raises an exception whose message includes it.
    /// </summary>
    private static string GetSearchModeClause(string mode) {
      string naturalMode = "IN NATURAL LANGUAGE MODE";
      string booleanMode = "IN BOOLEAN MODE";
      string clause;
      if (StringHelper.EqualsIgnoreCase("NATURAL", mode)) {
        clause = naturalMode;
      }
      else if (StringHelper.EqualsIgnoreCase("BOOLEAN", mode))
      {
        clause = booleanMode;
      } else if (string.IsNullOrEmpty(mode)) {
        clause = naturalMode;
      }
      else
      {
        string format = "Unrecognized full text search mode was found: [{0}].";
        string message = StringFormatter.Format(format, new string[] {
                                           mode
                                         });
        throw new System.Exception(message);
      }
      return clause;
    }
  }
}
