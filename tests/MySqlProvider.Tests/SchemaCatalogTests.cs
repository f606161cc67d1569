/*
 * Checks SchemaCatalog's cached lookups: exact names match in any case, while a null name acts as
 * a wildcard and, like a missing name, gives null until the matching state is set to 3.
 */
using System.Linq;
using App.SqlBuilders;
using EvdeFen.Sql;
using Xunit;

public class SchemaCatalogTests {
  /// <summary>
  /// "SALES" and "public" find the registered "Sales" database and the added "Public" schema, so
  /// the catalog still holds only two databases.
  /// </summary>
  private static SchemaCatalog Catalog() {
    var catalog = new SchemaCatalog("source", "dbo");
    catalog.RegisterDatabases(new[] { "Sales", "hr" });
    DatabaseEntry sales = catalog.GetOrAddDatabase("SALES");
    sales.AddSchema(new SchemaInfo("Sales", "Public", null));
    SchemaEntry schema = sales.GetOrAddSchema("public");
    schema.AddTable(new TableInfo("Orders"));
    schema.AddView(new TableInfo("Recent"));
    schema.AddProcedure(new SpInfo("Refresh"));
    return catalog;
  }

  [Fact]
  public void FindsCachedObjectsByNameInAnyCase() {
    SchemaCatalog catalog = Catalog();
    Assert.Equal(2, catalog.GetAllDatabases().Count);
    Assert.Equal("Orders", catalog.GetTables("sales", "PUBLIC", "orders", 0).Single().GetTableName());
    Assert.Equal("Recent", catalog.GetViews("Sales", "Public", "RECENT", 0).Single().GetTableName());
    Assert.Equal("Refresh", catalog.GetProcedures("Sales", "public", "refresh", 0).Single().GetProcedureName());
    Assert.Equal("Public", catalog.GetSchemas("Sales", "public", 0).Single().GetSchemaName());
  }

  [Fact]
  public void WildcardsAnswerOnlyOnceTheStateIsThree() {
    SchemaCatalog catalog = Catalog();
    DatabaseEntry sales = catalog.GetOrAddDatabase("Sales");
    SchemaEntry schema = sales.GetOrAddSchema("Public");
    Assert.Null(catalog.GetDatabaseNames(0));
    Assert.Null(catalog.GetSchemas("Sales", null, 0));
    Assert.Null(catalog.GetTables("Sales", "Public", null, 0));
    // Before the states are set, a missing exact name also gives null rather than an empty list.
    Assert.Null(catalog.GetTables("Sales", "Public", "Missing", 0));
    catalog.Stage = 3;
    sales.State = 3;
    // After these two calls table wildcards answer, while view and procedure wildcards below still
    // give null.
    schema.SetFlag(4, 3);
    schema.SetFlag(4, 1);
    Assert.Equal(new[] { "Sales", "hr" }, catalog.GetDatabaseNames(0));
    // BypassCache makes a lookup give null even when the cache could answer it.
    Assert.Null(catalog.GetDatabaseNames(CatalogItem.BypassCache));
    Assert.Null(sales.FindSchemas("Public", CatalogItem.BypassCache));
    Assert.Equal("Orders", catalog.GetTables("Sales", null, null, 0).Single().GetTableName());
    Assert.Empty(catalog.GetTables("Sales", "Public", "Missing", 0));
    Assert.Empty(catalog.GetSchemas("Sales", "Missing", 0));
    Assert.Null(catalog.GetViews("Sales", null, null, 0));
    Assert.Null(catalog.GetProcedures(null, null, null, 0));
  }

  [Fact]
  public void ASchemaWithoutANameIsAddedAndFound() {
    var catalog = new SchemaCatalog("src", "def");
    catalog.RegisterDatabases(new[] { "shop" });
    DatabaseEntry shop = catalog.GetOrAddDatabase("shop");
    shop.AddSchema(new SchemaInfo("shop", null, null));
    shop.GetOrAddSchema(null).AddTable(new TableInfo("Orders"));
    // GetOrAddSchema(null) finds the null-named schema added above instead of adding a second one.
    Assert.Equal(1, shop.GetSchemaEntries().Count);
    Assert.Null(catalog.GetTables("shop", null, "orders", 0));
    shop.State = 3;
    Assert.Equal("Orders", catalog.GetTables("shop", null, "orders", 0).Single().GetTableName());
  }

  [Fact]
  public void RegisteringADatabaseAgainStartsItAfresh() {
    SchemaCatalog catalog = Catalog();
    // Registering a name already present replaces the entry with the new spelling, and the old
    // entry's cached tables no longer answer.
    catalog.RegisterDatabases(new[] { "SALES" });
    Assert.Equal("SALES", catalog.GetOrAddDatabase("sales").GetName());
    Assert.Null(catalog.GetTables("Sales", "Public", "Orders", 0));
  }
}
