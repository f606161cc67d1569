/*
 * Configures a MySQL builder with a MySQLDialect, MySQL build options and the MySQL dialect name.
 */
using CData.Sql;

namespace App.SqlBuilders {
	internal sealed class MySqlSqlBuilder : SqlBuilder {
		public MySqlSqlBuilder() : base(new MySQLDialect()) {
			SetBuildOptions(RebuildOptions.MySQL.Clone());
		}

		/// <summary>
		/// Returns the dialect name for the current database.
		/// </summary>
		public override string GetDialect() {
			return MySqlSqlBuilder.MYSQL_DIALECT;
		}

		/// <summary>
		/// Copies come from the constructor, so build options changed after construction are not
		/// kept.
		/// </summary>
		public override SqlBuilder Clone() {
			return new MySqlSqlBuilder();
		}
	}
}
