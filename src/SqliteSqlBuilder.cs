/*
 * Configures a SQLite builder: no dialect object, SQLite build options and the default dialect
 * name.
 */
using CData.Sql;

namespace App.SqlBuilders {
	internal sealed class SqliteSqlBuilder : SqlBuilder {
		public SqliteSqlBuilder() : base(null) {
			SetBuildOptions(RebuildOptions.SQLite.Clone());
		}

		/// <summary>
		/// Returns the dialect name for the current database.
		/// </summary>
		public override string GetDialect() {
			return SqliteSqlBuilder.DEFAULT_DIALECT;
		}

		/// <summary>
		/// Builds afresh through the constructor, so build options changed on this instance
		/// afterwards are not carried over.
		/// </summary>
		public override SqlBuilder Clone() {
			return new SqliteSqlBuilder();
		}
	}
}
