/*
 * The query model the SQL translators work on: expressions (formula calls and literal values) and
 * conditions (a left expression, an operator and a right expression).
 */
using System.Collections.Generic;

namespace EvdeFen.Sql {
  internal abstract class SqlExpression {
  }

  internal abstract class SqlConditionNode {
  }

  internal sealed class SqlCollection<T> : List<T> {
    public int Size() {
      return Count;
    }

    public void AddAll(SqlCollection<T> items) {
      AddRange(items);
    }
  }

  internal enum SqlValueType {
    STRING
  }

  internal sealed class SqlValue {
    internal readonly SqlValueType Type;
    internal readonly object Value;

    public SqlValue(SqlValueType type, object value) {
      Type = type;
      Value = value;
    }
  }

  internal sealed class SqlValueExpression : SqlExpression {
    internal readonly SqlValue Value;

    public SqlValueExpression(SqlValue value) {
      Value = value;
    }
  }

  /// <summary>
  /// A call such as SEARCH(title, 'cat'): the formula name and its parameters.
  /// </summary>
  internal sealed class SqlFormulaColumn : SqlExpression {
    private string name;
    private SqlCollection<SqlExpression> parameters;

    public SqlFormulaColumn(string name, SqlCollection<SqlExpression> parameters) {
      this.name = name;
      this.parameters = parameters;
    }

    public string GetColumnName() {
      return name;
    }

    public SqlCollection<SqlExpression> GetParameters() {
      return parameters;
    }
  }

  /// <summary>
  /// A comparison: left, operator (such as "=" or ">") and right, with the predicate text the
  /// translator that made it attached.
  /// </summary>
  internal sealed class SqlCriteria : SqlConditionNode {
    private SqlExpression left;
    private string op;
    internal readonly string Predicate;
    private SqlExpression right;

    public SqlCriteria(SqlExpression left, string op, string predicate, SqlExpression right) {
      this.left = left;
      this.op = op;
      Predicate = predicate;
      this.right = right;
    }

    public SqlExpression GetLeft() {
      return left;
    }

    public string GetOperator() {
      return op;
    }

    public SqlExpression GetRight() {
      return right;
    }
  }
}
