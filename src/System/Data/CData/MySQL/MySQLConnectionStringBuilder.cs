/*
 * Keeps MySQL connection options both as typed backing fields and as text entries in the
 * DbConnectionStringBuilder store, and converts between them and a connection string. Every
 * property setter updates its field and then writes the text form into the base store under its
 * spaced display name. Reads go through TryGetValue, which strips whitespace from the keyword and
 * maps it to a property. Assigning ConnectionString re-encodes the input and hands it to the base
 * parser, which stores each pair back through the overridden indexer and so through TrySetValue.
 * Reading ConnectionString walks the display names in Keys, emits those present in the base store,
 * then adds any hidden options held in a separate dictionary. Clear, Remove and the DefaultValue
 * attributes carry the same defaults, so a changed default must be repeated in all three places.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Common;
using App.SqlBuilders;
using System.Globalization;
using System.Text.RegularExpressions;
using System.ComponentModel.Design;
using System.Drawing.Design;
namespace System.Data.CData.MySQL {
	/// <summary>
	/// DefaultProperty makes a property grid select Server first. The grid consults the
	/// TypeConverter named here when it works with this object as a whole.
	/// </summary>
	[DefaultProperty("Server")]
	[TypeConverter(typeof(MySQLConnectionStringBuilderPropertySorter))]
	public class MySQLConnectionStringBuilder : DbConnectionStringBuilder {
		/// <summary>
		/// Typed backing fields, one per documented option; the getters return these directly, and
		/// the base store only mirrors them as text. Most are strings even for numeric options such
		/// as ports and pool sizes. Only the bool fields and the int timeout are converted with
		/// Convert.ToBoolean or Convert.ToInt32 in TrySetValue.
		/// </summary>
		private string _ConnectionLifeTime;
		private string _Database;
		private string _FirewallPassword;
		private string _FirewallPort;
		private string _FirewallServer;
		private string _FirewallType;
		private string _FirewallUser;
		private bool _IntegratedSecurity;
		private string _Location;
		private string _Logfile;
		private string _MaxLogFileSize;
		private string _MaxRows;
		private string _Other;
		private string _Password;
		private string _PoolIdleTimeout;
		private string _PoolMaxSize;
		private string _PoolMinSize;
		private string _PoolWaitTime;
		private string _Port;
		private bool _QueryPassthrough;
		private bool _Readonly;
		private string _RTK;
		private string _Server;
		private string _SSHClientCert;
		private string _SSHClientCertPassword;
		private string _SSHClientCertSubject;
		private string _SSHClientCertType;
		private string _SSHPassword;
		private string _SSHPort;
		private string _SSHServer;
		private string _SSHServerFingerPrint;
		private string _SSHUser;
		private string _SSLClientCert;
		private string _SSLClientCertPassword;
		private string _SSLClientCertSubject;
		private string _SSLClientCertType;
		private string _SSLServerCert;
		private string _Tables;
		private int _Timeout;
		private bool _UseConnectionPooling;
		private string _User;
		private bool _UseSSH;
		private bool _UseSSL;
		private string _Verbosity;
		private string _Views;
		private bool _ZeroDatesToNull;
		/// <summary>
		/// Values of hidden options, keyed by lowercase compact name. UndocumentedProperties
		/// creates it on first use, and Clear drops it.
		/// </summary>
		private Dictionary<string, string> _undocumentedProperties;
		/// <summary>
		/// Names accepted as hidden options, filled once per instance from
		/// GetDefaultUndocumentedPropertyList and not reset by Clear.
		/// </summary>
		private List<string> _providerUndocumentedPropertyList;

		/// <summary>
		/// Chains to the string constructor with an empty string, which takes the empty-input path
		/// of the ConnectionString setter.
		/// </summary>
		public MySQLConnectionStringBuilder() : this("") { }

		/// <summary>
		/// Cache for Keys; it stays null until Keys is first read and is then reused for the life
		/// of the instance.
		/// </summary>
		private ReadOnlyCollection<string> _validKeyWords = null;
		/// <summary>
		/// Shared by all instances; it removes every run of whitespace from a keyword, so "Max Log
		/// File Size", "MaxLogFileSize" and "max logfile size" all reduce to one form before
		/// comparison.
		/// </summary>
		private static Regex regex = new Regex(@"\s+");
		/// <summary>
		/// Case-insensitive ordinal comparison used by every name match in this class. The
		/// hidden-option list and dictionary use default, case-sensitive equality instead.
		/// </summary>
		private StringComparer _comparer = StringComparer.OrdinalIgnoreCase;
		/// <summary>
		/// Fields are set to their defaults before the string is applied, so any option the string
		/// omits keeps its default.
		/// </summary>
		public MySQLConnectionStringBuilder(string connString) {
			Clear();
			// Example: "Server=db1;Port=3307" sets Server and Port through their setters and
			// leaves Timeout at 30 and Verbosity at "1".
			ConnectionString = connString;
		}

		/// <summary>
		/// Declared without override, so it hides the base property. Code holding a
		/// DbConnectionStringBuilder reference reaches the base getter, while code typed as this
		/// class gets the string rebuilt below.
		/// </summary>
		public string ConnectionString {
			get {
				// Build on this writer produces the final text from the pairs set on it.
				ConnectionStringWriter connString = new ConnectionStringWriter();
				string key;
				// Walks the documented display names from Keys. Keys outside that list that sit in
				// the base store are not emitted by this loop.
				foreach(object obj in Keys) {
					key = (string)obj;
					string lowerKey = key.ToLowerInvariant();
					object data;
					// ShouldSerialize asks the base store whether the keyword is present, so only
					// options that have been assigned through a setter are emitted. An option
					// untouched since construction is skipped even though its field holds a
					// default. The store matches keys case-insensitively, so the lowercased name
					// still finds the "Port" entry written by SetValue.
					if(ShouldSerialize(lowerKey) && TryGetValue(lowerKey, out data)) {
						// this[lowerKey] goes through TryGetValue, which strips the spaces, so
						// "use ssl" reaches UseSSL and yields a boxed bool that the invariant
						// conversion turns into "True" or "False". The key itself is written
						// lowercased with its spaces kept, for example "use ssl".
						connString.Set(lowerKey, this[lowerKey] == null ? null : Convert.ToString(this[lowerKey], CultureInfo.InvariantCulture));
					}
				}
				// Hidden options are set after the documented ones, and only those that have a
				// value in the dictionary.
				foreach(string obj in ProviderUndocumentedPropertyList) {
					key = obj;
					string lowerKey = key.ToLowerInvariant();
					// Both the list and the dictionary hold lowercase compact names, so
					// lowercasing again leaves the name unchanged.
					if(UndocumentedProperties.ContainsKey(lowerKey)) {
						connString.Set(lowerKey, UndocumentedProperties[lowerKey]);
					}
				}
				return connString.Build();
			}set {
				// Null or empty input skips the reader and writer and goes straight to the base,
				// which treats it as an empty connection string.
				if(string.IsNullOrEmpty(value)) {
					base.ConnectionString = value;
					return;
				}
				// The reader splits the input into key/value pairs, which ReadNext returns one at
				// a time until it returns null.
				ConnectionStringReader parsedConnString = new ConnectionStringReader(value);
				ConnectionStringWriter newConnString = new ConnectionStringWriter();
				ConnectionStringPair kvPair;
				while ((kvPair = parsedConnString.ReadNext()) != null) {
					// The pairs are copied one by one into a writer, so the string the base parses
					// is the writer's encoding of the input rather than the raw text.
					newConnString.Set(kvPair.Key, kvPair.Value);
				}
				// The base parser stores each keyword through the overridden indexer, so each one
				// lands in TrySetValue. A keyword that TrySetValue rejects raises the
				// ArgumentException from InvalidKeyword.
				base.ConnectionString = newConnString.Build();
			}
		}
		
		/// <summary>
		/// Every option follows this pattern. The getter returns the typed field, and the setter
		/// updates the field, then mirrors the value as text into the base store under the spaced
		/// display name so ShouldSerialize will pick it up. DefaultValue must match the value Clear
		/// and Remove restore. RefreshProperties.All makes a property grid re-read every property
		/// after this one changes.
		/// </summary>
		[DefaultValue("0")]
		[Description("The maximum lifetime of a connection in seconds. Once the time has elapsed, the connection object is disposed.")]
		[DisplayName("Connection Life Time")]
		[RefreshProperties(RefreshProperties.All)]
		[Category("")]
		public string ConnectionLifeTime {
			get {
				return _ConnectionLifeTime;
			}
			set {
				_ConnectionLifeTime = value;
				SetValue("Connection Life Time", value);
			}
		}
		/// <summary>
		/// Database, Password, Port, Server and User are the Authentication options that also carry
		/// MyBrowsable; UseSSL sits in the same category without it.
		/// </summary>
		[MyBrowsable]
		[Category("Authentication")]
		[DefaultValue("")]
		[Description("The name of the MySQL database.")]
		[DisplayName("Database")]
		[RefreshProperties(RefreshProperties.All)]
		public string Database {
			get {
				return _Database;
			}
			set {
				_Database = value;
				SetValue("Database", value);
			}
		}
		/// <summary>
		/// PasswordPropertyText makes a property grid mask the value on screen. The text is still
		/// held as an ordinary string in the field and in the base store.
		/// </summary>
		[Category("Firewall")]
		[DefaultValue("")]
		[Description("A password used to authenticate to a proxy-based firewall.")]
		[DisplayName("Firewall Password")]
		[PasswordPropertyText(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string FirewallPassword {
			get {
				return _FirewallPassword;
			}
			set {
				_FirewallPassword = value;
				SetValue("Firewall Password", value);
			}
		}
		[Category("Firewall")]
		[DefaultValue("")]
		[Description("The TCP port for a proxy-based firewall.")]
		[DisplayName("Firewall Port")]
		[RefreshProperties(RefreshProperties.All)]
		public string FirewallPort {
			get {
				return _FirewallPort;
			}
			set {
				_FirewallPort = value;
				SetValue("Firewall Port", value);
			}
		}
		[Category("Firewall")]
		[DefaultValue("")]
		[Description("The name or IP address of a proxy-based firewall.")]
		[DisplayName("Firewall Server")]
		[RefreshProperties(RefreshProperties.All)]
		public string FirewallServer {
			get {
				return _FirewallServer;
			}
			set {
				_FirewallServer = value;
				SetValue("Firewall Server", value);
			}
		}
		/// <summary>
		/// CandidateValue lists the accepted choices as one comma-separated string, paired with the
		/// converter named below. The setter itself does not check the value against that list, so
		/// any string is stored.
		/// </summary>
		[CandidateValue("NONE,TUNNEL,SOCKS4,SOCKS5")]
		[Category("Firewall")]
		[DefaultValue("NONE")]
		[Description("The protocol used by a proxy-based firewall.")]
		[DisplayName("Firewall Type")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(MySQLConnectionStringBuilderConverter))]
		public string FirewallType {
			get {
				return _FirewallType;
			}
			set {
				_FirewallType = value;
				SetValue("Firewall Type", value);
			}
		}
		[Category("Firewall")]
		[DefaultValue("")]
		[Description("The user name to use to authenticate with a proxy-based firewall.")]
		[DisplayName("Firewall User")]
		[RefreshProperties(RefreshProperties.All)]
		public string FirewallUser {
			get {
				return _FirewallUser;
			}
			set {
				_FirewallUser = value;
				SetValue("Firewall User", value);
			}
		}
		/// <summary>
		/// Bool options reach the base store as "True" or "False" via SetValue. TrySetValue reads
		/// them back with Convert.ToBoolean, which accepts those spellings in any case.
		/// </summary>
		[Category("")]
		[DefaultValue(false)]
		[Description("Whether or not to authenticate with Windows authentication.")]
		[DisplayName("Integrated Security")]
		[RefreshProperties(RefreshProperties.All)]
		public bool IntegratedSecurity {
			get {
				return _IntegratedSecurity;
			}
			set {
				_IntegratedSecurity = value;
				SetValue("Integrated Security", value);
			}
		}
		/// <summary>
		/// The Editor attribute attaches the FolderSelector editor to the grid cell. The value
		/// stays a plain string, and nothing here checks it.
		/// </summary>
		[Category("Schema")]
		[DefaultValue("")]
		[Description("A path to the directory that contains the schema files defining tables, views, and stored procedures.")]
		[DisplayName("Location")]
		[Editor(typeof(FolderSelector), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		public string Location {
			get {
				return _Location;
			}
			set {
				_Location = value;
				SetValue("Location", value);
			}
		}
		[Category("Logging")]
		[DefaultValue("")]
		[Description("A path to the log file.")]
		[DisplayName("Logfile")]
		[Editor(typeof(FileSelector), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		public string Logfile {
			get {
				return _Logfile;
			}
			set {
				_Logfile = value;
				SetValue("Logfile", value);
			}
		}
		/// <summary>
		/// The size is kept as text, such as "100MB"; nothing in this class parses it.
		/// </summary>
		[Category("Logging")]
		[DefaultValue("100MB")]
		[Description("A string specifying the maximum size in bytes for a log file (ex: 10MB).  When the limit is hit, a new log is created in the same folder with the date and time appended to the end.")]
		[DisplayName("Max Log File Size")]
		[RefreshProperties(RefreshProperties.All)]
		public string MaxLogFileSize {
			get {
				return _MaxLogFileSize;
			}
			set {
				_MaxLogFileSize = value;
				SetValue("Max Log File Size", value);
			}
		}
		/// <summary>
		/// Kept as a string, so "-1" is stored exactly as written; nothing here converts or
		/// range-checks it.
		/// </summary>
		[Category("")]
		[DefaultValue("-1")]
		[Description("Limits the number of rows returned rows when no aggregation or group by is used in the query.  This helps avoid performance issues at design time.")]
		[DisplayName("Max Rows")]
		[RefreshProperties(RefreshProperties.All)]
		public string MaxRows {
			get {
				return _MaxRows;
			}
			set {
				_MaxRows = value;
				SetValue("Max Rows", value);
			}
		}
		/// <summary>
		/// Stored like any other string option. The hidden keywords handled by TrySetValue are a
		/// separate path and neither read nor write this value.
		/// </summary>
		[Description("Hidden properties needed only in specific use cases.")]
		[Category("")]
		[DefaultValue("")]
		[DisplayName("Other")]
		[RefreshProperties(RefreshProperties.All)]
		public string Other {
			get {
				return _Other;
			}
			set {
				_Other = value;
				SetValue("Other", value);
			}
		}
		[MyBrowsable]
		[Category("Authentication")]
		[DefaultValue("")]
		[Description("The password required for authentication with the MySQL server.")]
		[DisplayName("Password")]
		[PasswordPropertyText(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Password {
			get {
				return _Password;
			}
			set {
				_Password = value;
				SetValue("Password", value);
			}
		}
		[Category("")]
		[DefaultValue("")]
		[Description("The allowed idle time for a connection before it is closed.")]
		[DisplayName("Pool Idle Timeout")]
		[RefreshProperties(RefreshProperties.All)]
		public string PoolIdleTimeout {
			get {
				return _PoolIdleTimeout;
			}
			set {
				_PoolIdleTimeout = value;
				SetValue("Pool Idle Timeout", value);
			}
		}
		[Category("")]
		[DefaultValue("100")]
		[Description("The maximum connections in the pool.")]
		[DisplayName("Pool Max Size")]
		[RefreshProperties(RefreshProperties.All)]
		public string PoolMaxSize {
			get {
				return _PoolMaxSize;
			}
			set {
				_PoolMaxSize = value;
				SetValue("Pool Max Size", value);
			}
		}
		[Category("")]
		[DefaultValue("1")]
		[Description("The minimum number of connections in the pool.")]
		[DisplayName("Pool Min Size")]
		[RefreshProperties(RefreshProperties.All)]
		public string PoolMinSize {
			get {
				return _PoolMinSize;
			}
			set {
				_PoolMinSize = value;
				SetValue("Pool Min Size", value);
			}
		}
		[Category("")]
		[DefaultValue("")]
		[Description("The max seconds to wait for an available connection.")]
		[DisplayName("Pool Wait Time")]
		[RefreshProperties(RefreshProperties.All)]
		public string PoolWaitTime {
			get {
				return _PoolWaitTime;
			}
			set {
				_PoolWaitTime = value;
				SetValue("Pool Wait Time", value);
			}
		}
		[MyBrowsable]
		[Category("Authentication")]
		[DefaultValue("3306")]
		[Description("The port of the MySQL server.")]
		[DisplayName("Port")]
		[RefreshProperties(RefreshProperties.All)]
		public string Port {
			get {
				return _Port;
			}
			set {
				_Port = value;
				SetValue("Port", value);
			}
		}
		/// <summary>
		/// The only bool option whose default is true. Clear and Remove both restore true, so
		/// removing it from the store does not switch it off.
		/// </summary>
		[Category("")]
		[DefaultValue(true)]
		[Description("This option passes the query to MySQL as-is.")]
		[DisplayName("Query Passthrough")]
		[RefreshProperties(RefreshProperties.All)]
		public bool QueryPassthrough {
			get {
				return _QueryPassthrough;
			}
			set {
				_QueryPassthrough = value;
				SetValue("Query Passthrough", value);
			}
		}
		[Category("")]
		[DefaultValue(false)]
		[Description("You can use this property to enforce read-only access to MySQL from the provider.")]
		[DisplayName("Readonly")]
		[RefreshProperties(RefreshProperties.All)]
		public bool Readonly {
			get {
				return _Readonly;
			}
			set {
				_Readonly = value;
				SetValue("Readonly", value);
			}
		}
		[Category("")]
		[DefaultValue("")]
		[Description("The runtime key used for licensing.")]
		[DisplayName("RTK")]
		[RefreshProperties(RefreshProperties.All)]
		public string RTK {
			get {
				return _RTK;
			}
			set {
				_RTK = value;
				SetValue("RTK", value);
			}
		}
		[MyBrowsable]
		[Category("Authentication")]
		[DefaultValue("")]
		[Description("The host name or IP address of the server.")]
		[DisplayName("Server")]
		[RefreshProperties(RefreshProperties.All)]
		public string Server {
			get {
				return _Server;
			}
			set {
				_Server = value;
				SetValue("Server", value);
			}
		}
		/// <summary>
		/// MultilineStringEditor lets the grid edit the value as several lines of text; the field
		/// keeps the line breaks as part of the string.
		/// </summary>
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The SSH client certificate store for SSH Client Authentication.")]
		[DisplayName("SSH Client Cert")]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHClientCert {
			get {
				return _SSHClientCert;
			}
			set {
				_SSHClientCert = value;
				SetValue("SSH Client Cert", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The password for the SSH client certificate.")]
		[DisplayName("SSH Client Cert Password")]
		[PasswordPropertyText(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHClientCertPassword {
			get {
				return _SSHClientCertPassword;
			}
			set {
				_SSHClientCertPassword = value;
				SetValue("SSH Client Cert Password", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("*")]
		[Description("The subject of the SSH client certificate.")]
		[DisplayName("SSH Client Cert Subject")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHClientCertSubject {
			get {
				return _SSHClientCertSubject;
			}
			set {
				_SSHClientCertSubject = value;
				SetValue("SSH Client Cert Subject", value);
			}
		}
		/// <summary>
		/// Shares its candidate list with SSLClientCertType. The default is an empty string, which
		/// is not among the candidates.
		/// </summary>
		[CandidateValue("USER,MACHINE,PFXFILE,PFXBLOB,JKSFILE,JKSBLOB,PEMKEY_FILE,PEMKEY_BLOB,PUBLIC_KEY_FILE,PUBLIC_KEY_BLOB,SSHPUBLIC_KEY_FILE,SSHPUBLIC_KEY_BLOB,P7BFILE,PPKFILE,XMLFILE,XMLBLOB")]
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The type of key store containing the SSH client certificate.")]
		[DisplayName("SSH Client Cert Type")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(MySQLConnectionStringBuilderConverter))]
		public string SSHClientCertType {
			get {
				return _SSHClientCertType;
			}
			set {
				_SSHClientCertType = value;
				SetValue("SSH Client Cert Type", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The SSH password.")]
		[DisplayName("SSH Password")]
		[PasswordPropertyText(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHPassword {
			get {
				return _SSHPassword;
			}
			set {
				_SSHPassword = value;
				SetValue("SSH Password", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("22")]
		[Description("The SSH port.")]
		[DisplayName("SSH Port")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHPort {
			get {
				return _SSHPort;
			}
			set {
				_SSHPort = value;
				SetValue("SSH Port", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The SSH server.")]
		[DisplayName("SSH Server")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHServer {
			get {
				return _SSHServer;
			}
			set {
				_SSHServer = value;
				SetValue("SSH Server", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The SSH server fingerprint.")]
		[DisplayName("SSH Server Finger Print")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHServerFingerPrint {
			get {
				return _SSHServerFingerPrint;
			}
			set {
				_SSHServerFingerPrint = value;
				SetValue("SSH Server Finger Print", value);
			}
		}
		[Category("SSH")]
		[DefaultValue("")]
		[Description("The SSH user.")]
		[DisplayName("SSH User")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSHUser {
			get {
				return _SSHUser;
			}
			set {
				_SSHUser = value;
				SetValue("SSH User", value);
			}
		}
		[Category("SSL")]
		[DefaultValue("")]
		[Description("The TLS/SSL client certificate store for SSL Client Authentication (2-way SSL).")]
		[DisplayName("SSL Client Cert")]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		public string SSLClientCert {
			get {
				return _SSLClientCert;
			}
			set {
				_SSLClientCert = value;
				SetValue("SSL Client Cert", value);
			}
		}
		[Category("SSL")]
		[DefaultValue("")]
		[Description("The password for the TLS/SSL client certificate.")]
		[DisplayName("SSL Client Cert Password")]
		[PasswordPropertyText(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string SSLClientCertPassword {
			get {
				return _SSLClientCertPassword;
			}
			set {
				_SSLClientCertPassword = value;
				SetValue("SSL Client Cert Password", value);
			}
		}
		[Category("SSL")]
		[DefaultValue("*")]
		[Description("The subject of the TLS/SSL client certificate.")]
		[DisplayName("SSL Client Cert Subject")]
		[RefreshProperties(RefreshProperties.All)]
		public string SSLClientCertSubject {
			get {
				return _SSLClientCertSubject;
			}
			set {
				_SSLClientCertSubject = value;
				SetValue("SSL Client Cert Subject", value);
			}
		}
		[CandidateValue("USER,MACHINE,PFXFILE,PFXBLOB,JKSFILE,JKSBLOB,PEMKEY_FILE,PEMKEY_BLOB,PUBLIC_KEY_FILE,PUBLIC_KEY_BLOB,SSHPUBLIC_KEY_FILE,SSHPUBLIC_KEY_BLOB,P7BFILE,PPKFILE,XMLFILE,XMLBLOB")]
		[Category("SSL")]
		[DefaultValue("")]
		[Description("The type of key store containing the TLS/SSL client certificate.")]
		[DisplayName("SSL Client Cert Type")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(MySQLConnectionStringBuilderConverter))]
		public string SSLClientCertType {
			get {
				return _SSLClientCertType;
			}
			set {
				_SSLClientCertType = value;
				SetValue("SSL Client Cert Type", value);
			}
		}
		[Category("")]
		[DefaultValue("")]
		[Description("The certificate to be accepted from the server when connecting using TLS/SSL.")]
		[DisplayName("SSL Server Cert")]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		public string SSLServerCert {
			get {
				return _SSLServerCert;
			}
			set {
				_SSLServerCert = value;
				SetValue("SSL Server Cert", value);
			}
		}
		[Category("Schema")]
		[DefaultValue("")]
		[Description("Restrict the tables reported to a subset of the available tables. For example: Tables=TableA,TableB,TableC.")]
		[DisplayName("Tables")]
		[RefreshProperties(RefreshProperties.All)]
		public string Tables {
			get {
				return _Tables;
			}
			set {
				_Tables = value;
				SetValue("Tables", value);
			}
		}
		/// <summary>
		/// The only int option. SetValue stores it as text, and TrySetValue converts incoming
		/// values with Convert.ToInt32, so "45" becomes 45 and a null value becomes 0.
		/// </summary>
		[Category("")]
		[DefaultValue(30)]
		[Description("The value in seconds until the connection timeout error is thrown.")]
		[DisplayName("Timeout")]
		[RefreshProperties(RefreshProperties.All)]
		public int Timeout {
			get {
				return _Timeout;
			}
			set {
				_Timeout = value;
				SetValue("Timeout", value);
			}
		}
		[Category("")]
		[DefaultValue(false)]
		[Description("Enables connection pooling.")]
		[DisplayName("Use Connection Pooling")]
		[RefreshProperties(RefreshProperties.All)]
		public bool UseConnectionPooling {
			get {
				return _UseConnectionPooling;
			}
			set {
				_UseConnectionPooling = value;
				SetValue("Use Connection Pooling", value);
			}
		}
		[MyBrowsable]
		[Category("Authentication")]
		[DefaultValue("")]
		[Description("The user to authenticate when connecting to MySQL.")]
		[DisplayName("User")]
		[RefreshProperties(RefreshProperties.All)]
		public string User {
			get {
				return _User;
			}
			set {
				_User = value;
				SetValue("User", value);
			}
		}
		[Category("SSH")]
		[DefaultValue(false)]
		[Description("Use SSH.")]
		[DisplayName("Use SSH")]
		[RefreshProperties(RefreshProperties.All)]
		public bool UseSSH {
			get {
				return _UseSSH;
			}
			set {
				_UseSSH = value;
				SetValue("Use SSH", value);
			}
		}
		[Category("Authentication")]
		[DefaultValue(false)]
		[Description("This field sets whether SSL is enabled.")]
		[DisplayName("Use SSL")]
		[RefreshProperties(RefreshProperties.All)]
		public bool UseSSL {
			get {
				return _UseSSL;
			}
			set {
				_UseSSL = value;
				SetValue("Use SSL", value);
			}
		}
		[Category("Logging")]
		[DefaultValue("1")]
		[Description("The verbosity level that determines the amount of detail included in the log file.")]
		[DisplayName("Verbosity")]
		[RefreshProperties(RefreshProperties.All)]
		public string Verbosity {
			get {
				return _Verbosity;
			}
			set {
				_Verbosity = value;
				SetValue("Verbosity", value);
			}
		}
		[Category("Schema")]
		[DefaultValue("")]
		[Description("Restrict the views reported to a subset of the available tables. For example: Views=ViewsA,ViewsB,ViewsC.")]
		[DisplayName("Views")]
		[RefreshProperties(RefreshProperties.All)]
		public string Views {
			get {
				return _Views;
			}
			set {
				_Views = value;
				SetValue("Views", value);
			}
		}
		[Category("")]
		[DefaultValue(false)]
		[Description("Whether or not to return Date and DateTime values consisting of all zeros as NULL.")]
		[DisplayName("Zero Dates To Null")]
		[RefreshProperties(RefreshProperties.All)]
		public bool ZeroDatesToNull {
			get {
				return _ZeroDatesToNull;
			}
			set {
				_ZeroDatesToNull = value;
				SetValue("Zero Dates To Null", value);
			}
		}
		/// <summary>
		/// Overrides the base indexer so that keyword reads and writes go through TryGetValue and
		/// TrySetValue rather than straight to the raw store.
		/// </summary>
		public override object this[string key] {
			get {
				object value = null;
				// Unknown keywords throw instead of returning null. A known hidden option that was
				// never set returns null without throwing.
				if (TryGetValue(key, out value)) {
					return value;
				} else {
					throw InvalidKeyword(key);
				}
			}
			set {
				// TrySetValue returns false only for keywords it does not recognize. Conversion
				// failures inside it surface as their own exceptions, not as this
				// ArgumentException.
				if (!TrySetValue(key, value)) {
					throw InvalidKeyword(key);
				}
			}
		}

		/// <summary>
		/// Empties the base store, resets every typed field to the default its DefaultValue
		/// attribute shows and drops the hidden-option dictionary, so ShouldSerialize reports no
		/// option until it is set again.
		/// </summary>
		public override void Clear() {
			base.Clear();
			_ConnectionLifeTime = "0";
			_Database = "";
			_FirewallPassword = "";
			_FirewallPort = "";
			_FirewallServer = "";
			_FirewallType = "NONE";
			_FirewallUser = "";
			_IntegratedSecurity = false;
			_Location = "";
			_Logfile = "";
			_MaxLogFileSize = "100MB";
			_MaxRows = "-1";
			_Other = "";
			_Password = "";
			_PoolIdleTimeout = "";
			_PoolMaxSize = "100";
			_PoolMinSize = "1";
			_PoolWaitTime = "";
			_Port = "3306";
			_QueryPassthrough = true;
			_Readonly = false;
			_RTK = "";
			_Server = "";
			_SSHClientCert = "";
			_SSHClientCertPassword = "";
			_SSHClientCertSubject = "*";
			_SSHClientCertType = "";
			_SSHPassword = "";
			_SSHPort = "22";
			_SSHServer = "";
			_SSHServerFingerPrint = "";
			_SSHUser = "";
			_SSLClientCert = "";
			_SSLClientCertPassword = "";
			_SSLClientCertSubject = "*";
			_SSLClientCertType = "";
			_SSLServerCert = "";
			_Tables = "";
			_Timeout = 30;
			_UseConnectionPooling = false;
			_User = "";
			_UseSSH = false;
			_UseSSL = false;
			_Verbosity = "1";
			_Views = "";
			_ZeroDatesToNull = false;
			// Setting the field to null rather than emptying it lets UndocumentedProperties build
			// a fresh dictionary on the next access.
			_undocumentedProperties = null;
		}

		/// <summary>
		/// Returns the documented options by display name, with spaces, in a fixed order; hidden
		/// options are not included. The ConnectionString getter relies on these names matching the
		/// keys SetValue writes, so a renamed option must change in both places.
		/// </summary>
		public override ICollection Keys {
			get {
				// Built once per instance on first read, then cached.
				if (_validKeyWords == null) {
					List<string> knownKeys = new List<string>();
					knownKeys.Add("Connection Life Time");
					knownKeys.Add("Database");
					knownKeys.Add("Firewall Password");
					knownKeys.Add("Firewall Port");
					knownKeys.Add("Firewall Server");
					knownKeys.Add("Firewall Type");
					knownKeys.Add("Firewall User");
					knownKeys.Add("Integrated Security");
					knownKeys.Add("Location");
					knownKeys.Add("Logfile");
					knownKeys.Add("Max Log File Size");
					knownKeys.Add("Max Rows");
					knownKeys.Add("Other");
					knownKeys.Add("Password");
					knownKeys.Add("Pool Idle Timeout");
					knownKeys.Add("Pool Max Size");
					knownKeys.Add("Pool Min Size");
					knownKeys.Add("Pool Wait Time");
					knownKeys.Add("Port");
					knownKeys.Add("Query Passthrough");
					knownKeys.Add("Readonly");
					knownKeys.Add("RTK");
					knownKeys.Add("Server");
					knownKeys.Add("SSH Client Cert");
					knownKeys.Add("SSH Client Cert Password");
					knownKeys.Add("SSH Client Cert Subject");
					knownKeys.Add("SSH Client Cert Type");
					knownKeys.Add("SSH Password");
					knownKeys.Add("SSH Port");
					knownKeys.Add("SSH Server");
					knownKeys.Add("SSH Server Finger Print");
					knownKeys.Add("SSH User");
					knownKeys.Add("SSL Client Cert");
					knownKeys.Add("SSL Client Cert Password");
					knownKeys.Add("SSL Client Cert Subject");
					knownKeys.Add("SSL Client Cert Type");
					knownKeys.Add("SSL Server Cert");
					knownKeys.Add("Tables");
					knownKeys.Add("Timeout");
					knownKeys.Add("Use Connection Pooling");
					knownKeys.Add("User");
					knownKeys.Add("Use SSH");
					knownKeys.Add("Use SSL");
					knownKeys.Add("Verbosity");
					knownKeys.Add("Views");
					knownKeys.Add("Zero Dates To Null");
					// Wrapped read-only so callers cannot add or remove keywords through the
					// returned collection.
					this._validKeyWords = new ReadOnlyCollection<string>(knownKeys.ToArray());
				}
				return _validKeyWords;
			}
		}

		/// <summary>
		/// Only the spaced display name is matched, case-insensitively: "port" or "PORT" works,
		/// while "ConnectionLifeTime" or a hidden name returns false. The field is reset only when
		/// base.Remove also succeeds, so an option absent from the store returns false and keeps
		/// its field. Example: after Port = "3307", Remove("port") drops the store entry and sets
		/// the field back to "3306".
		/// </summary>
		public override bool Remove(string key) {
			if (_comparer.Compare(key, "Connection Life Time") == 0 && base.Remove(key)) {
				_ConnectionLifeTime = "0";
				return true;
			} else if (_comparer.Compare(key, "Database") == 0 && base.Remove(key)) {
				_Database = "";
				return true;
			} else if (_comparer.Compare(key, "Firewall Password") == 0 && base.Remove(key)) {
				_FirewallPassword = "";
				return true;
			} else if (_comparer.Compare(key, "Firewall Port") == 0 && base.Remove(key)) {
				_FirewallPort = "";
				return true;
			} else if (_comparer.Compare(key, "Firewall Server") == 0 && base.Remove(key)) {
				_FirewallServer = "";
				return true;
			} else if (_comparer.Compare(key, "Firewall Type") == 0 && base.Remove(key)) {
				_FirewallType = "NONE";
				return true;
			} else if (_comparer.Compare(key, "Firewall User") == 0 && base.Remove(key)) {
				_FirewallUser = "";
				return true;
			} else if (_comparer.Compare(key, "Integrated Security") == 0 && base.Remove(key)) {
				_IntegratedSecurity = false;
				return true;
			} else if (_comparer.Compare(key, "Location") == 0 && base.Remove(key)) {
				_Location = "";
				return true;
			} else if (_comparer.Compare(key, "Logfile") == 0 && base.Remove(key)) {
				_Logfile = "";
				return true;
			} else if (_comparer.Compare(key, "Max Log File Size") == 0 && base.Remove(key)) {
				_MaxLogFileSize = "100MB";
				return true;
			} else if (_comparer.Compare(key, "Max Rows") == 0 && base.Remove(key)) {
				_MaxRows = "-1";
				return true;
			} else if (_comparer.Compare(key, "Other") == 0 && base.Remove(key)) {
				_Other = "";
				return true;
			} else if (_comparer.Compare(key, "Password") == 0 && base.Remove(key)) {
				_Password = "";
				return true;
			} else if (_comparer.Compare(key, "Pool Idle Timeout") == 0 && base.Remove(key)) {
				_PoolIdleTimeout = "";
				return true;
			} else if (_comparer.Compare(key, "Pool Max Size") == 0 && base.Remove(key)) {
				_PoolMaxSize = "100";
				return true;
			} else if (_comparer.Compare(key, "Pool Min Size") == 0 && base.Remove(key)) {
				_PoolMinSize = "1";
				return true;
			} else if (_comparer.Compare(key, "Pool Wait Time") == 0 && base.Remove(key)) {
				_PoolWaitTime = "";
				return true;
			} else if (_comparer.Compare(key, "Port") == 0 && base.Remove(key)) {
				_Port = "3306";
				return true;
			} else if (_comparer.Compare(key, "Query Passthrough") == 0 && base.Remove(key)) {
				_QueryPassthrough = true;
				return true;
			} else if (_comparer.Compare(key, "Readonly") == 0 && base.Remove(key)) {
				_Readonly = false;
				return true;
			} else if (_comparer.Compare(key, "RTK") == 0 && base.Remove(key)) {
				_RTK = "";
				return true;
			} else if (_comparer.Compare(key, "Server") == 0 && base.Remove(key)) {
				_Server = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Client Cert") == 0 && base.Remove(key)) {
				_SSHClientCert = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Client Cert Password") == 0 && base.Remove(key)) {
				_SSHClientCertPassword = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Client Cert Subject") == 0 && base.Remove(key)) {
				_SSHClientCertSubject = "*";
				return true;
			} else if (_comparer.Compare(key, "SSH Client Cert Type") == 0 && base.Remove(key)) {
				_SSHClientCertType = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Password") == 0 && base.Remove(key)) {
				_SSHPassword = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Port") == 0 && base.Remove(key)) {
				_SSHPort = "22";
				return true;
			} else if (_comparer.Compare(key, "SSH Server") == 0 && base.Remove(key)) {
				_SSHServer = "";
				return true;
			} else if (_comparer.Compare(key, "SSH Server Finger Print") == 0 && base.Remove(key)) {
				_SSHServerFingerPrint = "";
				return true;
			} else if (_comparer.Compare(key, "SSH User") == 0 && base.Remove(key)) {
				_SSHUser = "";
				return true;
			} else if (_comparer.Compare(key, "SSL Client Cert") == 0 && base.Remove(key)) {
				_SSLClientCert = "";
				return true;
			} else if (_comparer.Compare(key, "SSL Client Cert Password") == 0 && base.Remove(key)) {
				_SSLClientCertPassword = "";
				return true;
			} else if (_comparer.Compare(key, "SSL Client Cert Subject") == 0 && base.Remove(key)) {
				_SSLClientCertSubject = "*";
				return true;
			} else if (_comparer.Compare(key, "SSL Client Cert Type") == 0 && base.Remove(key)) {
				_SSLClientCertType = "";
				return true;
			} else if (_comparer.Compare(key, "SSL Server Cert") == 0 && base.Remove(key)) {
				_SSLServerCert = "";
				return true;
			} else if (_comparer.Compare(key, "Tables") == 0 && base.Remove(key)) {
				_Tables = "";
				return true;
			} else if (_comparer.Compare(key, "Timeout") == 0 && base.Remove(key)) {
				_Timeout = 30;
				return true;
			} else if (_comparer.Compare(key, "Use Connection Pooling") == 0 && base.Remove(key)) {
				_UseConnectionPooling = false;
				return true;
			} else if (_comparer.Compare(key, "User") == 0 && base.Remove(key)) {
				_User = "";
				return true;
			} else if (_comparer.Compare(key, "Use SSH") == 0 && base.Remove(key)) {
				_UseSSH = false;
				return true;
			} else if (_comparer.Compare(key, "Use SSL") == 0 && base.Remove(key)) {
				_UseSSL = false;
				return true;
			} else if (_comparer.Compare(key, "Verbosity") == 0 && base.Remove(key)) {
				_Verbosity = "1";
				return true;
			} else if (_comparer.Compare(key, "Views") == 0 && base.Remove(key)) {
				_Views = "";
				return true;
			} else if (_comparer.Compare(key, "Zero Dates To Null") == 0 && base.Remove(key)) {
				_ZeroDatesToNull = false;
				return true;
			}
			// Reached for unmatched names and for known names absent from the base store. Hidden
			// options in UndocumentedProperties are not removed by this method.
			return false;
		}

		/// <summary>
		/// Unlike the base version, this reports true for every documented option whether or not it
		/// has been set. It accepts either the compact or the spaced spelling in any case, and for
		/// one-word names both comparisons test the same string. Hidden option names fall through
		/// to the base, which only knows what is in its own store, so a hidden value held in the
		/// dictionary is not reported.
		/// </summary>
		public override bool ContainsKey(string keyword) {
			if (_comparer.Compare(keyword, "ConnectionLifeTime") == 0 || _comparer.Compare(keyword, "Connection Life Time") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Database") == 0 || _comparer.Compare(keyword, "Database") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "FirewallPassword") == 0 || _comparer.Compare(keyword, "Firewall Password") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "FirewallPort") == 0 || _comparer.Compare(keyword, "Firewall Port") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "FirewallServer") == 0 || _comparer.Compare(keyword, "Firewall Server") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "FirewallType") == 0 || _comparer.Compare(keyword, "Firewall Type") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "FirewallUser") == 0 || _comparer.Compare(keyword, "Firewall User") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "IntegratedSecurity") == 0 || _comparer.Compare(keyword, "Integrated Security") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Location") == 0 || _comparer.Compare(keyword, "Location") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Logfile") == 0 || _comparer.Compare(keyword, "Logfile") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "MaxLogFileSize") == 0 || _comparer.Compare(keyword, "Max Log File Size") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "MaxRows") == 0 || _comparer.Compare(keyword, "Max Rows") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Other") == 0 || _comparer.Compare(keyword, "Other") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Password") == 0 || _comparer.Compare(keyword, "Password") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "PoolIdleTimeout") == 0 || _comparer.Compare(keyword, "Pool Idle Timeout") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "PoolMaxSize") == 0 || _comparer.Compare(keyword, "Pool Max Size") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "PoolMinSize") == 0 || _comparer.Compare(keyword, "Pool Min Size") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "PoolWaitTime") == 0 || _comparer.Compare(keyword, "Pool Wait Time") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Port") == 0 || _comparer.Compare(keyword, "Port") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "QueryPassthrough") == 0 || _comparer.Compare(keyword, "Query Passthrough") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Readonly") == 0 || _comparer.Compare(keyword, "Readonly") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "RTK") == 0 || _comparer.Compare(keyword, "RTK") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Server") == 0 || _comparer.Compare(keyword, "Server") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHClientCert") == 0 || _comparer.Compare(keyword, "SSH Client Cert") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHClientCertPassword") == 0 || _comparer.Compare(keyword, "SSH Client Cert Password") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHClientCertSubject") == 0 || _comparer.Compare(keyword, "SSH Client Cert Subject") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHClientCertType") == 0 || _comparer.Compare(keyword, "SSH Client Cert Type") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHPassword") == 0 || _comparer.Compare(keyword, "SSH Password") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHPort") == 0 || _comparer.Compare(keyword, "SSH Port") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHServer") == 0 || _comparer.Compare(keyword, "SSH Server") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHServerFingerPrint") == 0 || _comparer.Compare(keyword, "SSH Server Finger Print") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSHUser") == 0 || _comparer.Compare(keyword, "SSH User") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSLClientCert") == 0 || _comparer.Compare(keyword, "SSL Client Cert") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSLClientCertPassword") == 0 || _comparer.Compare(keyword, "SSL Client Cert Password") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSLClientCertSubject") == 0 || _comparer.Compare(keyword, "SSL Client Cert Subject") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSLClientCertType") == 0 || _comparer.Compare(keyword, "SSL Client Cert Type") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "SSLServerCert") == 0 || _comparer.Compare(keyword, "SSL Server Cert") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Tables") == 0 || _comparer.Compare(keyword, "Tables") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Timeout") == 0 || _comparer.Compare(keyword, "Timeout") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "UseConnectionPooling") == 0 || _comparer.Compare(keyword, "Use Connection Pooling") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "User") == 0 || _comparer.Compare(keyword, "User") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "UseSSH") == 0 || _comparer.Compare(keyword, "Use SSH") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "UseSSL") == 0 || _comparer.Compare(keyword, "Use SSL") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Verbosity") == 0 || _comparer.Compare(keyword, "Verbosity") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "Views") == 0 || _comparer.Compare(keyword, "Views") == 0) {
				return true;
			} else if (_comparer.Compare(keyword, "ZeroDatesToNull") == 0 || _comparer.Compare(keyword, "Zero Dates To Null") == 0) {
				return true;
			}
			return base.ContainsKey(keyword);
		}

		/// <summary>
		/// Returns the exception instead of throwing it, and the indexer throws it. The message
		/// quotes the keyword as the caller passed it, before any whitespace was stripped.
		/// </summary>
		private Exception InvalidKeyword(string keyword) {
			return new ArgumentException(StringFormatter.Format("Keyword not supported: '{0}'", new object[] { keyword }));
		}

		/// <summary>
		/// Writes through base[key], the base indexer, not this class's override. The override
		/// would call TrySetValue, which calls the property setter, which calls SetValue again
		/// without end. Convert.ToString here uses the current culture, whereas the
		/// ConnectionString getter converts with the invariant culture.
		/// </summary>
		private void SetValue(string key, object value) {
			base[key] = value == null ? null : Convert.ToString(value);
		}

		/// <summary>
		/// Removes all whitespace from the keyword and then matches it case-insensitively against
		/// compact names, so "Use SSL", "usessl" and "USE SSL" all return UseSSL. Values come from
		/// the typed properties, so bools and the int Timeout come back boxed, not as text.
		/// </summary>
		public override bool TryGetValue(string key, out object value) {
			// A null key makes Regex.Replace throw ArgumentNullException before any matching
			// happens.
			key = regex.Replace(key, string.Empty);
			// value stays null on every path that returns false.
			value = null;
			// The spaced display names from Keys match these compact names only because of the
			// whitespace removal above.
			if (_comparer.Compare(key, "connectionlifetime") == 0) {
				value = ConnectionLifeTime;
				return true;
			} else if (_comparer.Compare(key, "database") == 0) {
				value = Database;
				return true;
			} else if (_comparer.Compare(key, "firewallpassword") == 0) {
				value = FirewallPassword;
				return true;
			} else if (_comparer.Compare(key, "firewallport") == 0) {
				value = FirewallPort;
				return true;
			} else if (_comparer.Compare(key, "firewallserver") == 0) {
				value = FirewallServer;
				return true;
			} else if (_comparer.Compare(key, "firewalltype") == 0) {
				value = FirewallType;
				return true;
			} else if (_comparer.Compare(key, "firewalluser") == 0) {
				value = FirewallUser;
				return true;
			} else if (_comparer.Compare(key, "integratedsecurity") == 0) {
				value = IntegratedSecurity;
				return true;
			} else if (_comparer.Compare(key, "location") == 0) {
				value = Location;
				return true;
			} else if (_comparer.Compare(key, "logfile") == 0) {
				value = Logfile;
				return true;
			} else if (_comparer.Compare(key, "maxlogfilesize") == 0) {
				value = MaxLogFileSize;
				return true;
			} else if (_comparer.Compare(key, "maxrows") == 0) {
				value = MaxRows;
				return true;
			} else if (_comparer.Compare(key, "other") == 0) {
				value = Other;
				return true;
			} else if (_comparer.Compare(key, "password") == 0) {
				value = Password;
				return true;
			} else if (_comparer.Compare(key, "poolidletimeout") == 0) {
				value = PoolIdleTimeout;
				return true;
			} else if (_comparer.Compare(key, "poolmaxsize") == 0) {
				value = PoolMaxSize;
				return true;
			} else if (_comparer.Compare(key, "poolminsize") == 0) {
				value = PoolMinSize;
				return true;
			} else if (_comparer.Compare(key, "poolwaittime") == 0) {
				value = PoolWaitTime;
				return true;
			} else if (_comparer.Compare(key, "port") == 0) {
				value = Port;
				return true;
			} else if (_comparer.Compare(key, "querypassthrough") == 0) {
				value = QueryPassthrough;
				return true;
			} else if (_comparer.Compare(key, "readonly") == 0) {
				value = Readonly;
				return true;
			} else if (_comparer.Compare(key, "rtk") == 0) {
				value = RTK;
				return true;
			} else if (_comparer.Compare(key, "server") == 0) {
				value = Server;
				return true;
			} else if (_comparer.Compare(key, "sshclientcert") == 0) {
				value = SSHClientCert;
				return true;
			} else if (_comparer.Compare(key, "sshclientcertpassword") == 0) {
				value = SSHClientCertPassword;
				return true;
			} else if (_comparer.Compare(key, "sshclientcertsubject") == 0) {
				value = SSHClientCertSubject;
				return true;
			} else if (_comparer.Compare(key, "sshclientcerttype") == 0) {
				value = SSHClientCertType;
				return true;
			} else if (_comparer.Compare(key, "sshpassword") == 0) {
				value = SSHPassword;
				return true;
			} else if (_comparer.Compare(key, "sshport") == 0) {
				value = SSHPort;
				return true;
			} else if (_comparer.Compare(key, "sshserver") == 0) {
				value = SSHServer;
				return true;
			} else if (_comparer.Compare(key, "sshserverfingerprint") == 0) {
				value = SSHServerFingerPrint;
				return true;
			} else if (_comparer.Compare(key, "sshuser") == 0) {
				value = SSHUser;
				return true;
			} else if (_comparer.Compare(key, "sslclientcert") == 0) {
				value = SSLClientCert;
				return true;
			} else if (_comparer.Compare(key, "sslclientcertpassword") == 0) {
				value = SSLClientCertPassword;
				return true;
			} else if (_comparer.Compare(key, "sslclientcertsubject") == 0) {
				value = SSLClientCertSubject;
				return true;
			} else if (_comparer.Compare(key, "sslclientcerttype") == 0) {
				value = SSLClientCertType;
				return true;
			} else if (_comparer.Compare(key, "sslservercert") == 0) {
				value = SSLServerCert;
				return true;
			} else if (_comparer.Compare(key, "tables") == 0) {
				value = Tables;
				return true;
			} else if (_comparer.Compare(key, "timeout") == 0) {
				value = Timeout;
				return true;
			} else if (_comparer.Compare(key, "useconnectionpooling") == 0) {
				value = UseConnectionPooling;
				return true;
			} else if (_comparer.Compare(key, "user") == 0) {
				value = User;
				return true;
			} else if (_comparer.Compare(key, "usessh") == 0) {
				value = UseSSH;
				return true;
			} else if (_comparer.Compare(key, "usessl") == 0) {
				value = UseSSL;
				return true;
			} else if (_comparer.Compare(key, "verbosity") == 0) {
				value = Verbosity;
				return true;
			} else if (_comparer.Compare(key, "views") == 0) {
				value = Views;
				return true;
			} else if (_comparer.Compare(key, "zerodatestonull") == 0) {
				value = ZeroDatesToNull;
				return true;
			} else if (ProviderUndocumentedPropertyList.Contains(key)) {
				if (UndocumentedProperties.ContainsKey(key)) {
					value = UndocumentedProperties[key];
				} else {
					// A recognized hidden option with no stored value still returns true, with
					// null.
					value = null;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Created lazily, so an instance that never uses hidden options allocates no dictionary,
		/// and Clear discards all hidden values at once by nulling the field. Lookups use default,
		/// case-sensitive string equality, and TrySetValue writes only lowercase compact names that
		/// passed the list check.
		/// </summary>
		internal Dictionary<string, string> UndocumentedProperties {
			get {
				if (_undocumentedProperties == null) {
					_undocumentedProperties = new Dictionary<string, string>();
				}
				return _undocumentedProperties;
			}
		}

		/// <summary>
		/// Loaded on first access, so each instance gets its own list from
		/// GetDefaultUndocumentedPropertyList.
		/// </summary>
		private List<string> ProviderUndocumentedPropertyList {
			get {
				if (_providerUndocumentedPropertyList == null) {
					_providerUndocumentedPropertyList = GetDefaultUndocumentedPropertyList();
				}
				return _providerUndocumentedPropertyList;
			}
		}

		/// <summary>
		/// Builds a new list on every call. Each name is lowercase with no spaces, so a caller's
		/// keyword matches only if it is already lowercase once its whitespace is gone.
		/// </summary>
		private static List<string> GetDefaultUndocumentedPropertyList() {
			return new List<string>(new string[] {
				"allowreadonlycolumnsinupdate",
				"batchsize",
				"booleanasbit",
				"cachecommandtimeout",
				"cacheconnection",
				"cachedriver",
				"cacheoptions",
				"cachestatusconnection",
				"cachestatusprovider",
				"cachetransactionsize",
				"callbackurl",
				"charset",
				"checkpromptmode",
				"clientculture",
				"connectionstring",
				"connectonopen",
				"connecttimeout",
				"contentbidiformatstr",
				"convertdatetimetogmt",
				"culture",
				"defaultcolumnsize",
				"defaultdecimalprecision",
				"defaultdecimalscale",
				"defaultdomain",
				"defaulttimestampscale",
				"directquerylimit",
				"driver",
				"enableforeignkeydetection",
				"enablemultipesyncs",
				"encalgo",
				"enciv",
				"enckey",
				"enckeylen",
				"excludeembeddedschemas",
				"executestoredprocforschema",
				"fulltextsearchmode",
				"hideconnectionstringinlog",
				"ignoretypeerrors",
				"ignoretypes",
				"includedualtable",
				"limitkeysize",
				"logprefix",
				"maptoint",
				"maptolongvarchar",
				"maptowvarchar",
				"maximumcolumnsize",
				"maxprecision",
				"maxthreads",
				"metadatabidiformatstr",
				"minimumdatetime",
				"oauthtokenleasetime",
				"odadriverclass",
				"odajndiname",
				"odapassword",
				"odapropertyconfigid",
				"odaurl",
				"odauser",
				"preferreddateformats",
				"preloaddatalocation",
				"prompt",
				"querycache",
				"replaceinvaliddateswithnull",
				"replaceinvalidtypeswithnull",
				"replicateignoredeletederrors",
				"replicateinterval",
				"replicatestartdate",
				"returnschema",
				"schemacacheduration",
				"selectmethod",
				"setbigstringtryclob",
				"sslcert",
				"supportaccesslinkedmode",
				"throwskeynotfound",
				"uppercaseidentifiers",
				"url",
				"usecacheinaccesslinkedmode",
				"username",
				"validatestoredprocedureparameters"
			});
		}

		/// <summary>
		/// Uses the same matching as TryGetValue and routes each documented keyword through its
		/// public setter, so the field and the base store stay in step. String options use
		/// Convert.ToString, which turns null into an empty string rather than storing null.
		/// </summary>
		private bool TrySetValue(string key, object value) {
			key = regex.Replace(key, string.Empty);
			if (_comparer.Compare(key, "connectionlifetime") == 0) {
				ConnectionLifeTime = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "database") == 0) {
				Database = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "firewallpassword") == 0) {
				FirewallPassword = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "firewallport") == 0) {
				FirewallPort = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "firewallserver") == 0) {
				FirewallServer = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "firewalltype") == 0) {
				FirewallType = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "firewalluser") == 0) {
				FirewallUser = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "integratedsecurity") == 0) {
				// Convert.ToBoolean accepts a bool or the text "true" or "false" in any case, and
				// null gives false. Other text such as "1" or "yes" throws FormatException, which
				// escapes this method instead of returning false.
				IntegratedSecurity = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "location") == 0) {
				Location = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "logfile") == 0) {
				Logfile = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "maxlogfilesize") == 0) {
				MaxLogFileSize = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "maxrows") == 0) {
				MaxRows = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "other") == 0) {
				Other = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "password") == 0) {
				Password = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "poolidletimeout") == 0) {
				PoolIdleTimeout = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "poolmaxsize") == 0) {
				PoolMaxSize = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "poolminsize") == 0) {
				PoolMinSize = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "poolwaittime") == 0) {
				PoolWaitTime = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "port") == 0) {
				Port = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "querypassthrough") == 0) {
				QueryPassthrough = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "readonly") == 0) {
				Readonly = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "rtk") == 0) {
				RTK = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "server") == 0) {
				Server = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshclientcert") == 0) {
				SSHClientCert = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshclientcertpassword") == 0) {
				SSHClientCertPassword = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshclientcertsubject") == 0) {
				SSHClientCertSubject = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshclientcerttype") == 0) {
				SSHClientCertType = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshpassword") == 0) {
				SSHPassword = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshport") == 0) {
				SSHPort = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshserver") == 0) {
				SSHServer = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshserverfingerprint") == 0) {
				SSHServerFingerPrint = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sshuser") == 0) {
				SSHUser = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sslclientcert") == 0) {
				SSLClientCert = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sslclientcertpassword") == 0) {
				SSLClientCertPassword = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sslclientcertsubject") == 0) {
				SSLClientCertSubject = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sslclientcerttype") == 0) {
				SSLClientCertType = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "sslservercert") == 0) {
				SSLServerCert = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "tables") == 0) {
				Tables = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "timeout") == 0) {
				// Example: "45" becomes 45, while "4.5" or "abc" throws FormatException out of
				// this method.
				Timeout = Convert.ToInt32(value);
				return true;
			} else if (_comparer.Compare(key, "useconnectionpooling") == 0) {
				UseConnectionPooling = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "user") == 0) {
				User = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "usessh") == 0) {
				UseSSH = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "usessl") == 0) {
				UseSSL = Convert.ToBoolean(value);
				return true;
			} else if (_comparer.Compare(key, "verbosity") == 0) {
				Verbosity = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "views") == 0) {
				Views = Convert.ToString(value);
				return true;
			} else if (_comparer.Compare(key, "zerodatestonull") == 0) {
				ZeroDatesToNull = Convert.ToBoolean(value);
				return true;
			} else if (ProviderUndocumentedPropertyList.Contains(key)) {
				// An existing value is replaced, so setting the same hidden option twice keeps the
				// last value. The text never reaches the base store, so only the dictionary loop
				// in the ConnectionString getter emits it.
				if (UndocumentedProperties.ContainsKey(key)) {
					UndocumentedProperties[key] = Convert.ToString(value);
				} else {
					UndocumentedProperties.Add(key, Convert.ToString(value));
				}
				return true;
			}
			// Returning false here makes the indexer throw the ArgumentException built by
			// InvalidKeyword.
			return false;
		}
	}
}
