/*
 * Caches a three-level catalog: SchemaCatalog holds DatabaseEntry objects keyed by CatalogItem.ToKey
 * of the database name, each DatabaseEntry holds SchemaEntry objects keyed the same way, and each
 * SchemaEntry keeps separate ObjectMaps for tables, views and procedures. Every level carries an
 * int state that starts at 1, and a lookup for everything (a null name) is answered only when that
 * state is 3. Queries run top-down: SchemaCatalog picks the databases, DatabaseEntry picks the
 * schemas, and SchemaEntry answers through Collect. A null result at any level means the cache
 * cannot answer, while an empty list means nothing was found. Several lookups create empty entries
 * for names they have not seen, so querying also grows the cache.
 */
namespace App.SqlBuilders {
    internal sealed class SchemaCatalog : CatalogItem {
        /// <summary>
        /// Starts at 1, and every wildcard-database query returns null until this equals 3; nothing
        /// in this class assigns it after the constructor.
        /// </summary>
        public int Stage;
        /// <summary>
        /// Keys are CatalogItem.ToKey of the database name, while each DatabaseEntry keeps the name as
        /// it was given.
        /// </summary>
        public LookupTable<string, DatabaseEntry> Entries;

        public SchemaCatalog(string sourceName, string defaultName) : base(sourceName, defaultName) {
            this.Stage = 1;
            this.Entries = new LookupTable<string, DatabaseEntry>();
        }

        /// <summary>
        /// Both branches build a fresh DatabaseEntry with State 1 and no schemas, so registering a
        /// name again does not copy anything cached under the earlier entry into the new one. For a
        /// key already present, Entries.Remove runs on that key first. A duplicate inside names goes
        /// through the same path on its second occurrence, and a null array throws at names.Length.
        /// </summary>
        public void RegisterDatabases(string[] names) {
            for (int i = 0; i < names.Length; i++) {
                string name = names[i];
                string key = CatalogItem.ToKey(name);
                if (!this.Entries.ContainsKey(key)) {
                    this.Entries.Put(key, new DatabaseEntry(name, base.SourceName, base.DefaultName));
                }
                else {
                    this.Entries.Remove(key);
                    this.Entries.Put(key, new DatabaseEntry(name, base.SourceName, base.DefaultName));
                }
            }
        }

        /// <summary>
        /// Returns null when BypassesCache(options) is true or Stage is not 3; otherwise the result comes from
        /// names.ToArray() over the GetName of each entry, which is the spelling passed in rather than
        /// the key.
        /// </summary>
        public string[] GetDatabaseNames(int options) {
            string[] result = null;
            if (!this.BypassesCache(options)) {
                if (this.Stage == 3) {
                    ResultList<string> names = new ResultList<string>();
                    // The cursor from Entries.GetKeys() yields keys through Next(), which are cast to
                    // string and looked up again with Entries.Get to reach the entry.
                    KeyCursor cursor = this.Entries.GetKeys();
                    while (cursor.HasNext()) {
                        string text = (string)cursor.Next();
                        DatabaseEntry entry = this.Entries.Get(text);
                        names.Add(entry.GetName());
                    }
                    result = names.ToArray();
                }
            }
            return result;
        }

        /// <summary>
        /// Never returns null. An unknown name gets a new DatabaseEntry with State 1 stored under
        /// its key, and every later FindSchemas on that entry returns null until schemas are added
        /// or its State reaches 3.
        /// </summary>
        public DatabaseEntry GetOrAddDatabase(string name) {
            DatabaseEntry entry = null;
            string text = CatalogItem.ToKey(name);
            DatabaseEntry result;
            if (this.Entries.ContainsKey(text)) {
                entry = this.Entries.Get(text);
                result = entry;
            }
            else {
                entry = new DatabaseEntry(name, base.SourceName, base.DefaultName);
                this.Entries.Put(text, entry);
                result = entry;
            }
            return result;
        }

        /// <summary>
        /// Returns every cached entry whatever Stage or each entry's State is, so it never signals
        /// an incomplete cache the way the Get queries do; with no entries the list is empty.
        /// </summary>
        public ResultList<DatabaseEntry> GetAllDatabases() {
            ResultList<DatabaseEntry> list = new ResultList<DatabaseEntry>();
            KeyCursor cursor = this.Entries.GetKeys();
            while (cursor.HasNext()) {
                list.Add(this.Entries.Get((string)cursor.Next()));
            }
            return list;
        }

        /// <summary>
        /// With database null the call is all-or-nothing. It needs Stage 3, and a single database
        /// whose FindSchemas returns null makes the whole result null even if others answered. With
        /// a database given, GetOrAddDatabase creates the entry if it is missing. An unknown
        /// database therefore always yields null, because its new entry has State 1, and it also
        /// leaves that empty entry in Entries.
        /// </summary>
        public ResultList<EvdeFen.Sql.SchemaInfo> GetSchemas(string database, string schema, int options) {
            ResultList<EvdeFen.Sql.SchemaInfo> list = new ResultList<EvdeFen.Sql.SchemaInfo>();
            ResultList<EvdeFen.Sql.SchemaInfo> result;
            if (database == null) {
                if (this.Stage != 3) {
                    result = null;
                }
                else {
                    KeyCursor cursor = this.Entries.GetKeys();
                    while (cursor.HasNext()) {
                        string text = (string)cursor.Next();
                        DatabaseEntry entry = this.Entries.Get(text);
                        // schema passes through unchanged, so a null schema asks each database for
                        // all of its schemas and needs each database's State to be 3.
                        ResultList<EvdeFen.Sql.SchemaInfo> schemas = entry.FindSchemas(schema, options);
                        if (schemas == null) {
                            result = null;
                            return result;
                        }
                        list.AddRange(schemas);
                    }
                    result = list;
                }
            }
            else {
                DatabaseEntry entry = this.GetOrAddDatabase(database);
                ResultList<EvdeFen.Sql.SchemaInfo> schemas = entry.FindSchemas(schema, options);
                if (schemas == null) {
                    result = null;
                }
                else {
                    list.AddRange(schemas);
                    result = list;
                }
            }
            return result;
        }

        /// <summary>
        /// Four paths, chosen by whether database and schema are null. A null database needs Stage
        /// 3 and walks every entry; a given database is fetched or created. A null schema walks the
        /// database's schema entries and tolerates some of them being incomplete. A given schema is
        /// fetched or created and must answer by itself. Any path that cannot decide returns null
        /// so the caller fetches again.
        /// </summary>
        public ResultList<EvdeFen.Sql.TableInfo> GetTables(string database, string schema, string table, int options) {
            ResultList<EvdeFen.Sql.TableInfo> list = new ResultList<EvdeFen.Sql.TableInfo>();
            ResultList<EvdeFen.Sql.TableInfo> result;
            if (database == null) {
                if (this.Stage != 3) {
                    result = null;
                }
                else {
                    KeyCursor cursor = this.Entries.GetKeys();
                    while (cursor.HasNext()) {
                        string text = (string)cursor.Next();
                        DatabaseEntry entry = this.Entries.Get(text);
                        if (schema == null) {
                            // A wildcard schema needs the database's own State to be 3, since only
                            // then is its schema list taken as complete; otherwise the whole call
                            // returns null.
                            if (entry.GetState() != 3) {
                                result = null;
                                return result;
                            }
                            // Schemas whose TableState is not 3 do not fail the call by
                            // themselves, because their FindTables can still answer a named table
                            // that is already cached.
                            bool incomplete = false;
                            ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                            for (int i = 0; i < schemaEntries.Count; i++) {
                                SchemaEntry schemaEntry = schemaEntries[i];
                                if (schemaEntry.TableState != 3) {
                                    incomplete = true;
                                }
                                // table passes through unchanged. With table null, a schema whose
                                // TableState is not 3 returns null here and adds nothing.
                                ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindTables(table, options);
                                if (found != null) {
                                    list.AddRange(found);
                                }
                            }
                            // Worked case: schema A has TableState 3 and schema B has TableState
                            // 1, and table is null. Collect returns null for B, so only A's result
                            // reaches list.AddRange, and incomplete becomes true. Null is returned only
                            // if list.Count is 0 at this point. Because list is shared across the
                            // database loop, results from earlier databases also count in this
                            // check.
                            if (incomplete && list.Count == 0) {
                                result = null;
                                return result;
                            }
                        }
                        else {
                            // A named schema is created in each database walked if it is absent. A
                            // new SchemaEntry has TableState 1 and an empty map, so its FindTables
                            // returns null and ends the whole call with null.
                            SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                            ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindTables(table, options);
                            if (found == null) {
                                result = null;
                                return result;
                            }
                            list.AddRange(found);
                        }
                    }
                    result = list;
                }
            }
            else {
                // Same rules as the wildcard-database branch, applied to the single entry from
                // GetOrAddDatabase, so an unknown database is added with State 1.
                DatabaseEntry entry = this.GetOrAddDatabase(database);
                if (schema == null) {
                    if (entry.GetState() != 3) {
                        result = null;
                    }
                    else {
                        bool incomplete = false;
                        ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                        for (int i = 0; i < schemaEntries.Count; i++) {
                            SchemaEntry schemaEntry = schemaEntries[i];
                            if (schemaEntry.TableState != 3) {
                                incomplete = true;
                            }
                            ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindTables(table, options);
                            if (found != null) {
                                list.AddRange(found);
                            }
                        }
                        // Here list holds only this database's results. An incomplete schema set
                        // with nothing found yields null, while any hit returns the partial list
                        // without marking it partial.
                        if (incomplete && list.Count == 0) {
                            result = null;
                        }
                        else {
                            result = list;
                        }
                    }
                }
                else {
                    // Creating the schema when it is absent means a query for an unknown schema
                    // returns null and leaves an empty SchemaEntry behind.
                    SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                    ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindTables(table, options);
                    if (found == null) {
                        result = null;
                    }
                    else {
                        list.AddRange(found);
                        result = list;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows GetTables step for step but reads ViewState and calls FindViews; views come back
        /// as TableInfo objects, the same type used for tables.
        /// </summary>
        public ResultList<EvdeFen.Sql.TableInfo> GetViews(string database, string schema, string view, int options) {
            ResultList<EvdeFen.Sql.TableInfo> list = new ResultList<EvdeFen.Sql.TableInfo>();
            ResultList<EvdeFen.Sql.TableInfo> result;
            if (database == null) {
                if (this.Stage != 3) {
                    result = null;
                }
                else {
                    KeyCursor cursor = this.Entries.GetKeys();
                    while (cursor.HasNext()) {
                        string text = (string)cursor.Next();
                        DatabaseEntry entry = this.Entries.Get(text);
                        if (schema == null) {
                            if (entry.GetState() != 3) {
                                result = null;
                                return result;
                            }
                            bool incomplete = false;
                            ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                            for (int i = 0; i < schemaEntries.Count; i++) {
                                SchemaEntry schemaEntry = schemaEntries[i];
                                // Only ViewState matters here; a schema whose tables are fully
                                // cached can still make the view result incomplete.
                                if (schemaEntry.ViewState != 3) {
                                    incomplete = true;
                                }
                                ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindViews(view, options);
                                if (found != null) {
                                    list.AddRange(found);
                                }
                            }
                            // As with tables, list is shared across databases, so a hit in an
                            // earlier database keeps this check from returning null.
                            if (incomplete && list.Count == 0) {
                                result = null;
                                return result;
                            }
                        }
                        else {
                            // Adds the schema to each database walked if it is absent, and any
                            // database without a cached answer makes the whole result null.
                            SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                            ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindViews(view, options);
                            if (found == null) {
                                result = null;
                                return result;
                            }
                            list.AddRange(found);
                        }
                    }
                    result = list;
                }
            }
            else {
                DatabaseEntry entry = this.GetOrAddDatabase(database);
                if (schema == null) {
                    if (entry.GetState() != 3) {
                        result = null;
                    }
                    else {
                        bool incomplete = false;
                        ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                        for (int i = 0; i < schemaEntries.Count; i++) {
                            SchemaEntry schemaEntry = schemaEntries[i];
                            if (schemaEntry.ViewState != 3) {
                                incomplete = true;
                            }
                            ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindViews(view, options);
                            if (found != null) {
                                list.AddRange(found);
                            }
                        }
                        // An incomplete schema set returns null only when no schema produced a
                        // view; otherwise the views found so far are returned.
                        if (incomplete && list.Count == 0) {
                            result = null;
                        }
                        else {
                            result = list;
                        }
                    }
                }
                else {
                    SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                    ResultList<EvdeFen.Sql.TableInfo> found = schemaEntry.FindViews(view, options);
                    if (found == null) {
                        result = null;
                    }
                    else {
                        list.AddRange(found);
                        result = list;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows GetTables step for step but reads ProcedureState, calls FindProcedures, and
        /// returns SpInfo objects.
        /// </summary>
        public ResultList<EvdeFen.Sql.SpInfo> GetProcedures(string database, string schema, string procedure, int options) {
            ResultList<EvdeFen.Sql.SpInfo> list = new ResultList<EvdeFen.Sql.SpInfo>();
            ResultList<EvdeFen.Sql.SpInfo> result;
            if (database == null) {
                if (this.Stage != 3) {
                    result = null;
                }
                else {
                    KeyCursor cursor = this.Entries.GetKeys();
                    while (cursor.HasNext()) {
                        string text = (string)cursor.Next();
                        DatabaseEntry entry = this.Entries.Get(text);
                        if (schema == null) {
                            if (entry.GetState() != 3) {
                                result = null;
                                return result;
                            }
                            bool incomplete = false;
                            ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                            for (int i = 0; i < schemaEntries.Count; i++) {
                                SchemaEntry schemaEntry = schemaEntries[i];
                                // Only ProcedureState matters here; the table and view states of
                                // the same schema are ignored.
                                if (schemaEntry.ProcedureState != 3) {
                                    incomplete = true;
                                }
                                ResultList<EvdeFen.Sql.SpInfo> found = schemaEntry.FindProcedures(procedure, options);
                                if (found != null) {
                                    list.AddRange(found);
                                }
                            }
                            // The shared list means procedures found in earlier databases also
                            // count toward the list.Count check.
                            if (incomplete && list.Count == 0) {
                                result = null;
                                return result;
                            }
                        }
                        else {
                            SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                            ResultList<EvdeFen.Sql.SpInfo> found = schemaEntry.FindProcedures(procedure, options);
                            if (found == null) {
                                result = null;
                                return result;
                            }
                            list.AddRange(found);
                        }
                    }
                    result = list;
                }
            }
            else {
                DatabaseEntry entry = this.GetOrAddDatabase(database);
                if (schema == null) {
                    if (entry.GetState() != 3) {
                        result = null;
                    }
                    else {
                        bool incomplete = false;
                        ResultList<SchemaEntry> schemaEntries = entry.GetSchemaEntries();
                        for (int i = 0; i < schemaEntries.Count; i++) {
                            SchemaEntry schemaEntry = schemaEntries[i];
                            if (schemaEntry.ProcedureState != 3) {
                                incomplete = true;
                            }
                            ResultList<EvdeFen.Sql.SpInfo> found = schemaEntry.FindProcedures(procedure, options);
                            if (found != null) {
                                list.AddRange(found);
                            }
                        }
                        // Null here means at least one schema lacked procedure state 3 and no
                        // schema produced anything; a single hit returns the list instead.
                        if (incomplete && list.Count == 0) {
                            result = null;
                        }
                        else {
                            result = list;
                        }
                    }
                }
                else {
                    SchemaEntry schemaEntry = entry.GetOrAddSchema(schema);
                    ResultList<EvdeFen.Sql.SpInfo> found = schemaEntry.FindProcedures(procedure, options);
                    if (found == null) {
                        result = null;
                    }
                    else {
                        list.AddRange(found);
                        result = list;
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Holds one database's schemas keyed by CatalogItem.ToKey of the schema name; State starts at 1
    /// and decides whether FindSchemas can answer a wildcard query or treat a miss as known
    /// absence.
    /// </summary>
    internal sealed class DatabaseEntry : CatalogItem {
        /// <summary>
        /// Nothing in this class assigns it after the constructor; GetState returns it to
        /// SchemaCatalog.
        /// </summary>
        public int State;
        private string name;
        private LookupTable<string, SchemaEntry> schemas;

        public DatabaseEntry(string name, string sourceName, string defaultName) : base(sourceName, defaultName) {
            this.name = name;
            this.State = 1;
            // base.Key gets the same key form that SchemaCatalog.Entries uses for this database.
            base.Key = CatalogItem.ToKey(name);
            this.schemas = new LookupTable<string, SchemaEntry>();
        }

        public int GetState() {
            return this.State;
        }

        public string GetName() {
            return this.name;
        }

        /// <summary>
        /// The new entry is built from the given SchemaInfo and starts with all three states at 1
        /// and empty maps; nothing from an earlier entry under that key is copied into it.
        /// </summary>
        public void AddSchema(EvdeFen.Sql.SchemaInfo schemaInfo) {
            string schemaName = schemaInfo.GetSchemaName();
            string text = CatalogItem.ToKey(schemaName);
            if (!this.schemas.ContainsKey(text)) {
                this.schemas.Put(text, new SchemaEntry(schemaInfo, base.SourceName, base.DefaultName));
            }
            else {
                this.schemas.Remove(text);
                this.schemas.Put(text, new SchemaEntry(schemaInfo, base.SourceName, base.DefaultName));
            }
        }

        /// <summary>
        /// Null when BypassesCache(options) is true or the cache cannot tell. With schema null and State 3, it
        /// returns every cached SchemaInfo. With a named schema, it returns a one-item list when
        /// the schema is cached, an empty list when it is missing but State is 3, and null when it
        /// is missing and State is not 3.
        /// </summary>
        public ResultList<EvdeFen.Sql.SchemaInfo> FindSchemas(string schema, int options) {
            ResultList<EvdeFen.Sql.SchemaInfo> result;
            if (this.BypassesCache(options)) {
                result = null;
            }
            else {
                ResultList<EvdeFen.Sql.SchemaInfo> list = new ResultList<EvdeFen.Sql.SchemaInfo>();
                if (schema == null) {
                    if (this.State != 3) {
                        result = null;
                    }
                    else {
                        KeyCursor cursor = this.schemas.GetKeys();
                        while (cursor.HasNext()) {
                            string text = (string)cursor.Next();
                            SchemaEntry schemaEntry = this.schemas.Get(text);
                            list.Add(schemaEntry.GetSchemaInfo());
                        }
                        result = list;
                    }
                }
                else {
                    string text = CatalogItem.ToKey(schema);
                    // A missing key counts as an answer only when State is 3; otherwise the schema
                    // may exist but is not cached yet.
                    if (!this.schemas.ContainsKey(text) && this.State != 3) {
                        result = null;
                    }
                    else {
                        if (this.schemas.ContainsKey(text)) {
                            list.Add(this.schemas.Get(text).GetSchemaInfo());
                        }
                        result = list;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The created SchemaInfo carries this database's name, the schema as given, and null as
        /// its third argument. Its entry starts with all states at 1, so its Find calls return null
        /// until its maps are filled or its states reach 3.
        /// </summary>
        public SchemaEntry GetOrAddSchema(string schema) {
            SchemaEntry schemaEntry = null;
            string text = CatalogItem.ToKey(schema);
            SchemaEntry result;
            if (this.schemas.ContainsKey(text)) {
                schemaEntry = this.schemas.Get(text);
                result = schemaEntry;
            }
            else {
                schemaEntry = new SchemaEntry(new EvdeFen.Sql.SchemaInfo(this.name, schema, null), base.SourceName, base.DefaultName);
                this.schemas.Put(text, schemaEntry);
                result = schemaEntry;
            }
            return result;
        }

        /// <summary>
        /// Returns the entries themselves rather than their SchemaInfo, so SchemaCatalog can read
        /// the per-kind states and call the Find methods on each one.
        /// </summary>
        public ResultList<SchemaEntry> GetSchemaEntries() {
            ResultList<SchemaEntry> list = new ResultList<SchemaEntry>();
            KeyCursor cursor = this.schemas.GetKeys();
            while (cursor.HasNext()) {
                list.Add(this.schemas.Get((string)cursor.Next()));
            }
            return list;
        }
    }

    /// <summary>
    /// Caches one schema's tables, views and procedures in three ObjectMaps, each with its own
    /// state starting at 1. SetFlag moves those states, and Collect uses them to choose between an
    /// answer and null.
    /// </summary>
    internal sealed class SchemaEntry : CatalogItem {
        private EvdeFen.Sql.SchemaInfo schemaInfo;
        public int ViewState;
        public int TableState;
        public int ProcedureState;
        public ObjectMap Views;
        public ObjectMap Tables;
        public ObjectMap Procedures;

        public SchemaEntry(EvdeFen.Sql.SchemaInfo schemaInfo, string sourceName, string defaultName) : base(sourceName, defaultName) {
            this.schemaInfo = schemaInfo;
            // A SchemaInfo without a schema name takes its key from base.DefaultName instead of from the
            // name.
            if (schemaInfo.GetSchemaName() == null) {
                base.Key = CatalogItem.ToKey(base.DefaultName);
            }
            else {
                base.Key = CatalogItem.ToKey(schemaInfo.GetSchemaName());
            }
            this.ViewState = 1;
            this.TableState = 1;
            this.ProcedureState = 1;
            this.Views = new ObjectMap();
            this.Tables = new ObjectMap();
            this.Procedures = new ObjectMap();
        }

        public EvdeFen.Sql.SchemaInfo GetSchemaInfo() {
            return this.schemaInfo;
        }

        /// <summary>
        /// Keys by CatalogItem.ToKey of the table name; an existing key goes through Tables.Remove before
        /// Tables.Put. TableState is left unchanged, so adding tables alone never makes a wildcard
        /// query answerable.
        /// </summary>
        public void AddTable(EvdeFen.Sql.TableInfo tableInfo) {
            string tableName = tableInfo.GetTableName();
            string text = CatalogItem.ToKey(tableName);
            if (!this.Tables.ContainsKey(text)) {
                this.Tables.Put(text, tableInfo);
            }
            else {
                this.Tables.Remove(text);
                this.Tables.Put(text, tableInfo);
            }
        }

        /// <summary>
        /// Collect makes the null-or-result decision from TableState. The loop then casts each
        /// items[i] to TableInfo, so any other type stored in Tables would throw
        /// InvalidCastException here.
        /// </summary>
        public ResultList<EvdeFen.Sql.TableInfo> FindTables(string table, int options) {
            ObjectList items = Collect(table, options, this.TableState, this.Tables);
            ResultList<EvdeFen.Sql.TableInfo> result;
            if (items != null) {
                ResultList<EvdeFen.Sql.TableInfo> list = new ResultList<EvdeFen.Sql.TableInfo>();
                for (int i = 0; i < items.Count; i++) {
                    EvdeFen.Sql.TableInfo tableInfo = (EvdeFen.Sql.TableInfo)items[i];
                    list.Add(tableInfo);
                }
                result = list;
            }
            else {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Views use TableInfo like tables but live in their own map, so a view and a table with
        /// the same name do not share a key.
        /// </summary>
        public void AddView(EvdeFen.Sql.TableInfo tableInfo) {
            string tableName = tableInfo.GetTableName();
            string text = CatalogItem.ToKey(tableName);
            if (!this.Views.ContainsKey(text)) {
                this.Views.Put(text, tableInfo);
            }
            else {
                this.Views.Remove(text);
                this.Views.Put(text, tableInfo);
            }
        }

        /// <summary>
        /// Same conversion as FindTables, with the decision driven by ViewState and the Views map.
        /// </summary>
        public ResultList<EvdeFen.Sql.TableInfo> FindViews(string view, int options) {
            ObjectList items = Collect(view, options, this.ViewState, this.Views);
            ResultList<EvdeFen.Sql.TableInfo> result;
            if (items != null) {
                ResultList<EvdeFen.Sql.TableInfo> list = new ResultList<EvdeFen.Sql.TableInfo>();
                for (int i = 0; i < items.Count; i++) {
                    EvdeFen.Sql.TableInfo tableInfo = (EvdeFen.Sql.TableInfo)items[i];
                    list.Add(tableInfo);
                }
                result = list;
            }
            else {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Keys by CatalogItem.ToKey of the procedure name; ProcedureState is not changed by adding a
        /// procedure.
        /// </summary>
        public void AddProcedure(EvdeFen.Sql.SpInfo spInfo) {
            string procedureName = spInfo.GetProcedureName();
            string text = CatalogItem.ToKey(procedureName);
            if (!this.Procedures.ContainsKey(text)) {
                this.Procedures.Put(text, spInfo);
            }
            else {
                this.Procedures.Remove(text);
                this.Procedures.Put(text, spInfo);
            }
        }

        /// <summary>
        /// Same conversion as FindTables, driven by ProcedureState, with each item cast to SpInfo.
        /// </summary>
        public ResultList<EvdeFen.Sql.SpInfo> FindProcedures(string procedure, int options) {
            ObjectList items = Collect(procedure, options, this.ProcedureState, this.Procedures);
            ResultList<EvdeFen.Sql.SpInfo> result;
            if (items != null) {
                ResultList<EvdeFen.Sql.SpInfo> list = new ResultList<EvdeFen.Sql.SpInfo>();
                for (int i = 0; i < items.Count; i++) {
                    EvdeFen.Sql.SpInfo spInfo = (EvdeFen.Sql.SpInfo)items[i];
                    list.Add(spInfo);
                }
                result = list;
            }
            else {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// kind 4 targets TableState, 8 targets ViewState and 16 targets ProcedureState, and any
        /// other kind changes nothing. A state already at 3 is never changed here. For example,
        /// with TableState at 3, SetFlag(4, 1) leaves it at 3, so this method cannot lower a state
        /// once it has reached 3.
        /// </summary>
        public void SetFlag(int kind, int state) {
            switch (kind) {
                case 4: {
                    if (this.TableState != 3) {
                        this.TableState = state;
                    }
                    break;
                }
                case 8: {
                    if (this.ViewState != 3) {
                        this.ViewState = state;
                    }
                    break;
                }
                case 16: {
                    if (this.ProcedureState != 3) {
                        this.ProcedureState = state;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Shared by the three Find methods; options is passed in but not read. Worked cases with
        /// state 1: a null name returns null, a cached "X" returns a one-item list, and a missing
        /// "X" returns null. With state 3: a null name returns every value from the map, and a
        /// missing "X" returns an empty list instead of null.
        /// </summary>
        private static ObjectList Collect(string name, int options, int state, ObjectMap map) {
            ObjectList items = new ObjectList();
            ObjectList result;
            if (name == null) {
                if (state != 3) {
                    result = null;
                    return result;
                }
                // The cursor from map.GetKeys() yields keys through Next(), each passed to map.Get to get
                // the stored value.
                KeyCursor cursor = map.GetKeys();
                while (cursor.HasNext()) {
                    object key = cursor.Next();
                    items.Add(map.Get(key));
                }
            }
            else {
                string text = CatalogItem.ToKey(name);
                if (!map.ContainsKey(text) && state != 3) {
                    result = null;
                    return result;
                }
                // Reached when the key is present or state is 3, so a cached name yields one item
                // even while state is not 3.
                if (map.ContainsKey(text)) {
                    items.Add(map.Get(text));
                }
            }
            result = items;
            return result;
        }
    }
}
