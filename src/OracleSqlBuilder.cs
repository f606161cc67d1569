/*
 * Configures an Oracle builder with an OracleDialect, Oracle build options and the Oracle dialect
 * name.
 */
using CData.Sql;

namespace App.SqlBuilders {
	internal sealed class OracleSqlBuilder : SqlBuilder {
		public OracleSqlBuilder() : base(new OracleDialect()) {
			SetBuildOptions(RebuildOptions.Oracle.Clone());
		}

		/// <summary>
		/// Returns the dialect name for the current database.
		/// </summary>
		public override string GetDialect() {
			return OracleSqlBuilder.ORACLE_DIALECT;
		}

		/// <summary>
		/// Returns a fresh builder with the constructor's options, so build options changed on this
		/// instance are not copied.
		/// </summary>
		public override SqlBuilder Clone() {
			return new OracleSqlBuilder();
		}
	}
}
