/*
 * Catalog descriptions of a schema, a table or view, and a stored procedure, as the schema cache
 * stores them.
 */
namespace EvdeFen.Sql {
  internal sealed class SchemaInfo {
    private string database;
    private string schema;
    private string description;

    public SchemaInfo(string database, string schema, string description) {
      this.database = database;
      this.schema = schema;
      this.description = description;
    }

    public string GetSchemaName() {
      return schema;
    }
  }

  internal sealed class TableInfo {
    private string name;

    public TableInfo(string name) {
      this.name = name;
    }

    public string GetTableName() {
      return name;
    }
  }

  internal sealed class SpInfo {
    private string name;

    public SpInfo(string name) {
      this.name = name;
    }

    public string GetProcedureName() {
      return name;
    }
  }
}
