/*
 * Maps one row of the Root table to an object, and builds and runs the SQL that reads, inserts,
 * updates and deletes such rows through a Database object. Each column is held three ways: a
 * current value, an _ORIG snapshot taken when the object is built, and a per-column dirty flag.
 * Property setters raise that flag together with the object-wide dirty flag. The DataRow
 * constructors load values through ResolveColumns, and the static select methods attach the
 * Database so that the parameterless Insert, Update and Delete can reuse it. CreateInsert and
 * CreateUpdate emit only flagged columns, Insert and Update clear the flags once rows are
 * affected, and ResetRecord rolls values back to the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Database;
using System.Data;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
	public class Root
	{
		/// <summary>
		/// Matches the 50 passed to Left in the RootName setter, so keep the two in step if the
		/// column width changes.
		/// </summary>
		public static readonly int RootNameMaxLength = 50;
		/// <summary>
		/// These -1 values mirror the Left(-1) calls in the matching setters; change both together.
		/// </summary>
		public static readonly int StateCommentsMaxLength = -1;
		public static readonly int AttentionCommentsMaxLength = -1;
		public static readonly int SupervisorInstructionsMaxLength = -1;
		public static readonly int WorkerCommentsMaxLength = -1;

		// members for each table column
		private bool dirty = false;
		/// <summary>
		/// Set only through the private MarkForDelete property and cleared by ResetRecord; none of
		/// the SQL builders read it.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads,
		/// which throw when it is null. The select methods and the Database-taking constructors set
		/// it.
		/// </summary>
		private Database mySQLObject;
		/// <summary>
		/// Order matters: ResolveColumns expects a result set's Root columns to appear contiguously
		/// in exactly this order when it searches a wider table, and both DataRow constructors look
		/// up each of these names.
		/// </summary>
		private string[] ColumnNames = { "RootId","RootName","RootTypeId","IsActive","LocationId","RootStateId","StateComments","NeedsAttention","AttentionComments","SupervisorInstructions","WorkerComments"};
		/// <summary>
		/// Each column follows the same triple: the current value, an _ORIG copy fixed at
		/// construction, and a flag raised by the setter. CreateUpdate and CreateInsert use the
		/// flags; Update(database, where) and ResetRecord use the _ORIG copies.
		/// </summary>
		private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT;
		private bool RootIdDirty = false;
		private string _RootName = Constants.UNDEFINEDSTRING;
		private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
		private bool RootNameDirty = false;
		private int _RootTypeId = Constants.UNDEFINEDINT;
		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
		private bool RootTypeIdDirty = false;
		private bool _IsActive;
		private bool _IsActive_ORIG;
		private bool IsActiveDirty = false;
		private int? _LocationId;
		private int? _LocationId_ORIG;
		private bool LocationIdDirty = false;
		private int? _RootStateId;
		private int? _RootStateId_ORIG;
		private bool RootStateIdDirty = false;
		private string _StateComments;
		private string _StateComments_ORIG;
		private bool StateCommentsDirty = false;
		private bool _NeedsAttention;
		private bool _NeedsAttention_ORIG;
		private bool NeedsAttentionDirty = false;
		private string _AttentionComments;
		private string _AttentionComments_ORIG;
		private bool AttentionCommentsDirty = false;
		private string _SupervisorInstructions;
		private string _SupervisorInstructions_ORIG;
		private bool SupervisorInstructionsDirty = false;
		private string _WorkerComments;
		private string _WorkerComments_ORIG;
		private bool WorkerCommentsDirty = false;

		// constructors
		public Root()
		{

		}

		/// <summary>
		/// Starts an empty record bound to a database, so a caller can set properties and then call
		/// the parameterless Insert.
		/// </summary>
		public Root(Database database)
		{
			mySQLObject = database;
		}


		/// <summary>
		/// Copies current values from the source through its getters and makes them the new
		/// snapshot. Dirty flags are not copied, so the copy starts clean even if the source had
		/// unsaved edits, and it shares the source's Database.
		/// </summary>
		public Root(Root source)
		{
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_RootName = source.RootName;
			_RootName_ORIG = _RootName;
			_RootTypeId = source.RootTypeId;
			_RootTypeId_ORIG = _RootTypeId;
			_IsActive = source.IsActive;
			_IsActive_ORIG = _IsActive;
			_LocationId = source.LocationId;
			_LocationId_ORIG = _LocationId;
			_RootStateId = source.RootStateId;
			_RootStateId_ORIG = _RootStateId;
			_StateComments = source.StateComments;
			_StateComments_ORIG = _StateComments;
			_NeedsAttention = source.NeedsAttention;
			_NeedsAttention_ORIG = _NeedsAttention;
			_AttentionComments = source.AttentionComments;
			_AttentionComments_ORIG = _AttentionComments;
			_SupervisorInstructions = source.SupervisorInstructions;
			_SupervisorInstructions_ORIG = _SupervisorInstructions;
			_WorkerComments = source.WorkerComments;
			_WorkerComments_ORIG = _WorkerComments;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Loads a row without binding a Database, so the parameterless save and delete methods
		/// throw until mySQLObject is set, as the select methods do right after construction.
		/// </summary>
		public Root(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string resolvedColumnName = "";
			// ResolveColumns always returns a dictionary holding all eleven names, so this block
			// always runs and every TryGetValue below finds an entry.
			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
			if (columns != null)
			{
				columns.TryGetValue("RootId", out resolvedColumnName);
				// DataColumnCollection returns null for an unknown name, so a column absent from
				// the row leaves the field at its default. Field<int> and Field<bool> throw on
				// DBNull, so those columns must hold values; the int? and string columns accept
				// nulls.
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootId = sourceRow.Field<int>(resolvedColumnName); }
				// Each _ORIG copy is taken straight after its read, so the snapshot equals the
				// loaded row, or the default when the column was absent.
				_RootId_ORIG = _RootId;
				columns.TryGetValue("RootName", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootName = sourceRow.Field<string>(resolvedColumnName); }
				_RootName_ORIG = _RootName;
				columns.TryGetValue("RootTypeId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootTypeId = sourceRow.Field<int>(resolvedColumnName); }
				_RootTypeId_ORIG = _RootTypeId;
				columns.TryGetValue("IsActive", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _IsActive = sourceRow.Field<bool>(resolvedColumnName); }
				_IsActive_ORIG = _IsActive;
				columns.TryGetValue("LocationId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _LocationId = sourceRow.Field<int?>(resolvedColumnName); }
				_LocationId_ORIG = _LocationId;
				columns.TryGetValue("RootStateId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootStateId = sourceRow.Field<int?>(resolvedColumnName); }
				_RootStateId_ORIG = _RootStateId;
				columns.TryGetValue("StateComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _StateComments = sourceRow.Field<string>(resolvedColumnName); }
				_StateComments_ORIG = _StateComments;
				columns.TryGetValue("NeedsAttention", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _NeedsAttention = sourceRow.Field<bool>(resolvedColumnName); }
				_NeedsAttention_ORIG = _NeedsAttention;
				columns.TryGetValue("AttentionComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _AttentionComments = sourceRow.Field<string>(resolvedColumnName); }
				_AttentionComments_ORIG = _AttentionComments;
				columns.TryGetValue("SupervisorInstructions", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _SupervisorInstructions = sourceRow.Field<string>(resolvedColumnName); }
				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columns.TryGetValue("WorkerComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _WorkerComments = sourceRow.Field<string>(resolvedColumnName); }
				_WorkerComments_ORIG = _WorkerComments;
			}
		}

		/// <summary>
		/// Same loading as the constructor above, but it also binds the Database so that the
		/// parameterless Insert, Update and Delete work at once.
		/// </summary>
		public Root(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string resolvedColumnName = "";
			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				// Inside the block, but ResolveColumns never returns null, so the database is
				// always assigned.
				mySQLObject = database;
				columns.TryGetValue("RootId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootId = sourceRow.Field<int>(resolvedColumnName); }
				_RootId_ORIG = _RootId;
				columns.TryGetValue("RootName", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootName = sourceRow.Field<string>(resolvedColumnName); }
				_RootName_ORIG = _RootName;
				columns.TryGetValue("RootTypeId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootTypeId = sourceRow.Field<int>(resolvedColumnName); }
				_RootTypeId_ORIG = _RootTypeId;
				columns.TryGetValue("IsActive", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _IsActive = sourceRow.Field<bool>(resolvedColumnName); }
				_IsActive_ORIG = _IsActive;
				columns.TryGetValue("LocationId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _LocationId = sourceRow.Field<int?>(resolvedColumnName); }
				_LocationId_ORIG = _LocationId;
				columns.TryGetValue("RootStateId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _RootStateId = sourceRow.Field<int?>(resolvedColumnName); }
				_RootStateId_ORIG = _RootStateId;
				columns.TryGetValue("StateComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _StateComments = sourceRow.Field<string>(resolvedColumnName); }
				_StateComments_ORIG = _StateComments;
				columns.TryGetValue("NeedsAttention", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _NeedsAttention = sourceRow.Field<bool>(resolvedColumnName); }
				_NeedsAttention_ORIG = _NeedsAttention;
				columns.TryGetValue("AttentionComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _AttentionComments = sourceRow.Field<string>(resolvedColumnName); }
				_AttentionComments_ORIG = _AttentionComments;
				columns.TryGetValue("SupervisorInstructions", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _SupervisorInstructions = sourceRow.Field<string>(resolvedColumnName); }
				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columns.TryGetValue("WorkerComments", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null) { _WorkerComments = sourceRow.Field<string>(resolvedColumnName); }
				_WorkerComments_ORIG = _WorkerComments;
			}
		}

		/// <summary>
		/// Maps each entry of ColumnNames to the actual column name to read. An alias tuple (column
		/// name, prefix) replaces the expected name with a prefix. When the table has more columns
		/// than ColumnNames, a contiguous run of matching columns is searched for; otherwise, or
		/// when no full run exists, each name maps to its alias or to itself.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string columnAlias = "";
			Dictionary<string, string> columns = new Dictionary<string, string>();
			// The search runs only for strictly wider tables; a table with eleven or fewer columns
			// goes straight to the direct mapping below.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int i = 0, j = 0;
				// i walks the table's columns and j walks ColumnNames; the loop ends when either
				// runs out.
				for (; i < sourceRow.Table.Columns.Count && j < ColumnNames.Length; /* intentionally blank */)
				{
					columnAlias = GetAlias(aliases, ColumnNames[j]);
					// The test is a prefix match, so with alias ("RootId", "r_") a column named
					// "r_RootId" matches ColumnNames[0].
					if (sourceRow.Table.Columns[i].ColumnName.StartsWith(columnAlias))
					{
						columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					}
					else
					{
						i++;
						j = 0;
						columns.Clear();
					}
				}
				// Only a run covering all eleven names counts; a run cut short by the end of the
				// table is discarded.
				if (j != ColumnNames.Length) { columns.Clear(); }
			}
			// Fallback when the scan did not run or failed. For example, with no aliases every
			// name maps to itself, and the constructors then read columns by those exact names.
			if (columns.Count == 0)
			{
				foreach (string columnName in ColumnNames)
				{
					columns.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return columns;
		}

		/// <summary>
		/// Returns the Item2 of the first tuple whose Item1 equals columnName, or columnName
		/// unchanged when aliases is null or has no match. For example, aliases [("RootName","rn")]
		/// turn "RootName" into "rn".
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string> item = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (item != null) ? item.Item2 : columnName;
			}
			return columnName;
		}



		// Properties for each column

		public int RootId
		{
			get { return this._RootId; }
			// Every setter marks its column and the whole record dirty even when the value does
			// not change, so assigning the same value still makes that column part of the next
			// insert or update.
			set
			{
				this._RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}

		public string RootName
		{
			get { return this._RootName; }
			set
			{
				// The value goes through the library's Left with 50, matching RootNameMaxLength;
				// the setter calls it on value directly.
				this._RootName = value.Left(50);
				dirty = true;
				RootNameDirty = true;
			}
		}

		public int RootTypeId
		{
			get { return this._RootTypeId; }
			set
			{
				this._RootTypeId = value;
				dirty = true;
				RootTypeIdDirty = true;
			}
		}

		public bool IsActive
		{
			get  {
				return _IsActive;
			}
			set
			{
				_IsActive = value;
				dirty = true;
				IsActiveDirty = true;
			}
		}

		public int? LocationId
		{
			get  {
				return _LocationId;
			}
			set
			{
				_LocationId = value;
				dirty = true;
				LocationIdDirty = true;
			}
		}

		public int? RootStateId
		{
			get  {
				return _RootStateId;
			}
			set
			{
				_RootStateId = value;
				dirty = true;
				RootStateIdDirty = true;
			}
		}

		public string StateComments
		{
			get { return this._StateComments; }
			set
			{
				// Left(-1) here matches StateCommentsMaxLength; the same pattern follows in the
				// other comment setters.
				this._StateComments = value.Left(-1);
				dirty = true;
				StateCommentsDirty = true;
			}
		}

		public bool NeedsAttention
		{
			get  {
				return _NeedsAttention;
			}
			set
			{
				_NeedsAttention = value;
				dirty = true;
				NeedsAttentionDirty = true;
			}
		}

		public string AttentionComments
		{
			get { return this._AttentionComments; }
			set
			{
				this._AttentionComments = value.Left(-1);
				dirty = true;
				AttentionCommentsDirty = true;
			}
		}

		public string SupervisorInstructions
		{
			get { return this._SupervisorInstructions; }
			set
			{
				this._SupervisorInstructions = value.Left(-1);
				dirty = true;
				SupervisorInstructionsDirty = true;
			}
		}

		public string WorkerComments
		{
			get { return this._WorkerComments; }
			set
			{
				this._WorkerComments = value.Left(-1);
				dirty = true;
				WorkerCommentsDirty = true;
			}
		}
	
		/// <summary>
		/// Read-only view of the object-wide flag; CreateUpdate reads and writes the backing field
		/// directly.
		/// </summary>
		private bool Dirty
		{
			get { return dirty; }
		}

		bool MarkForDelete
		{
			set { markForDelete = value; }
			get { return markForDelete; }
		}

		/// <summary>
		/// Rolls every column back to its snapshot and clears all flags. The snapshots are taken
		/// only at construction and, for RootId, after an identity-returning insert, so after a
		/// successful Update this restores the values as they were loaded, not those saved.
		/// </summary>
		public void ResetRecord()
		{
			_RootId = _RootId_ORIG;
			RootIdDirty = false;
			_RootName = _RootName_ORIG;
			RootNameDirty = false;
			_RootTypeId = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			_IsActive = _IsActive_ORIG;
			IsActiveDirty = false;
			_LocationId = _LocationId_ORIG;
			LocationIdDirty = false;
			_RootStateId = _RootStateId_ORIG;
			RootStateIdDirty = false;
			_StateComments = _StateComments_ORIG;
			StateCommentsDirty = false;
			_NeedsAttention = _NeedsAttention_ORIG;
			NeedsAttentionDirty = false;
			_AttentionComments = _AttentionComments_ORIG;
			AttentionCommentsDirty = false;
			_SupervisorInstructions = _SupervisorInstructions_ORIG;
			SupervisorInstructionsDirty = false;
			_WorkerComments = _WorkerComments_ORIG;
			WorkerCommentsDirty = false;

			dirty = false;
			markForDelete = false;
		}


		#region "static select methods"

		/// <summary>
		/// Builds "SELECT * FROM Root WHERE RootId = 7" for RootId 7, wraps the first returned row,
		/// and returns null when nothing matches.
		/// </summary>
		public static Root SelectOne(Database database,
				int RootId)
		{
			Root root = null;
			string selectSQL = "SELECT * FROM Root WHERE ";
			selectSQL += String.Format("RootId = {0}", RootId);
			DataTable dt = database.ExecuteSelect(selectSQL);
			if (dt.Rows.Count > 0)
			{
				root = new Root(dt.Rows[0]);
				// Set after construction because the DataRow constructor used here does not bind a
				// database.
				root.mySQLObject = database;
			}
			return root;
		}

		/// <summary>
		/// The subquery picks the largest RootId, so this returns the row with the highest id, or
		/// null for an empty table.
		/// </summary>
		public static Root SelectMax(Database database)
		{
			Root root = null;
			string selectSQL = "SELECT * FROM Root WHERE RootId = (SELECT MAX(RootId) FROM Root) ";
			DataTable dt = database.ExecuteSelect(selectSQL);
			if (dt.Rows.Count > 0)
			{
				root = new Root(dt.Rows[0]);
				root.mySQLObject = database;
			}
			return root;
		}

		/// <summary>
		/// The where and orderBy text is inserted verbatim, so callers pass SQL fragments without
		/// the WHERE or ORDER BY keywords. For example, rowCount 5, where "IsActive = 1" and
		/// orderBy "RootName" give "SELECT TOP 5 * FROM Root WHERE IsActive = 1 ORDER BY RootName".
		/// A rowCount of zero or less omits TOP.
		/// </summary>
		public static List<Root> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<Root> rootList = new List<Root>();
			string selectSQL = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectSQL = String.Format("SELECT TOP {0} * FROM Root WHERE {1}", rowCount, where);
				}
				else
				{
					selectSQL = String.Format("SELECT TOP {0} * FROM Root", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectSQL = String.Format("SELECT * FROM Root WHERE {0}", where);
				}
				else
				{
					selectSQL = String.Format("SELECT * FROM Root");
				}
			}
			if (orderBy.Length > 0)
			{
				selectSQL += String.Format(" ORDER BY {0}", orderBy);
			}
			DataTable dt = database.ExecuteSelect(selectSQL);
			// Each row becomes a bound Root in result-set order, so orderBy controls the list
			// order; an empty result gives an empty list, not null.
			foreach (DataRow dr in dt.Rows)
			{
				Root root = new Root(dr);
				root.mySQLObject = database;
				rootList.Add(root);
			}
			return rootList;
		}

		/// <summary>
		/// Keys by RootId through ToDictionary, which throws if two rows share a RootId.
		/// </summary>
		public static Dictionary<int, Root> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<Root> rootList = Root.SelectMany(database, where, orderBy, rowCount);
			return rootList.ToDictionary(z => z.RootId, z => z);
		}

		#endregion

		#region "Insert, update, delete methods"


		/// <summary>
		/// Builds an INSERT naming only flagged columns. For example, with RootName set to "A'B"
		/// and IsActive set to true: "INSERT INTO Root(RootName,IsActive) VALUES ('A''B',1)".
		/// Unflagged columns are left out of the statement entirely.
		/// </summary>
		public string CreateInsert()
		{
			string insertSQL = "INSERT INTO Root";
			string sqlColumns = "(";
			string sqlValues = " VALUES (";
			// sqlDelimiter is empty until the first column is added, so it both prevents a leading
			// comma and signals whether anything was flagged.
			string sqlDelimiter = "";
			if (RootIdDirty == true)
			{
				sqlColumns += String.Format("{0}RootId", sqlDelimiter);
				sqlValues += String.Format("{0}{1}", sqlDelimiter, _RootId);
				sqlDelimiter = ",";
			}
			if (RootNameDirty == true)
			{
				sqlColumns += String.Format("{0}RootName", sqlDelimiter);
				var FixedRootName = RootName;
				// Doubling single quotes lets the text sit inside the quoted SQL literal built on
				// the next line; the other string columns do the same.
				FixedRootName = FixedRootName.Replace("'", "''");
				sqlValues += String.Format("{0}'{1}'", sqlDelimiter, FixedRootName);
				sqlDelimiter = ",";
			}
			if (RootTypeIdDirty == true)
			{
				sqlColumns += String.Format("{0}RootTypeId", sqlDelimiter);
				sqlValues += String.Format("{0}{1}", sqlDelimiter, _RootTypeId);
				sqlDelimiter = ",";
			}
			if (IsActiveDirty == true)
			{
				sqlColumns += String.Format("{0}IsActive", sqlDelimiter);
				// Booleans are written as 1 or 0.
				sqlValues += String.Format("{0}{1}", sqlDelimiter, _IsActive == true ? 1 : 0);
				sqlDelimiter = ",";
			}
			if (LocationIdDirty == true)
			{
				sqlColumns += String.Format("{0}LocationId", sqlDelimiter);
				// A null nullable id is written as the keyword null instead of an empty value.
				if (_LocationId == null)
				{
					sqlValues += String.Format("{0}null", sqlDelimiter);
				}
				else
				{
					sqlValues += String.Format("{0}{1}", sqlDelimiter, _LocationId);
				}
				sqlDelimiter = ",";
			}
			if (RootStateIdDirty == true)
			{
				sqlColumns += String.Format("{0}RootStateId", sqlDelimiter);
				if (_RootStateId == null)
				{
					sqlValues += String.Format("{0}null", sqlDelimiter);
				}
				else
				{
					sqlValues += String.Format("{0}{1}", sqlDelimiter, _RootStateId);
				}
				sqlDelimiter = ",";
			}
			if (StateCommentsDirty == true)
			{
				sqlColumns += String.Format("{0}StateComments", sqlDelimiter);
				var FixedStateComments = StateComments;
				FixedStateComments = FixedStateComments.Replace("'", "''");
				sqlValues += String.Format("{0}'{1}'", sqlDelimiter, FixedStateComments);
				sqlDelimiter = ",";
			}
			if (NeedsAttentionDirty == true)
			{
				sqlColumns += String.Format("{0}NeedsAttention", sqlDelimiter);
				sqlValues += String.Format("{0}{1}", sqlDelimiter, _NeedsAttention == true ? 1 : 0);
				sqlDelimiter = ",";
			}
			if (AttentionCommentsDirty == true)
			{
				sqlColumns += String.Format("{0}AttentionComments", sqlDelimiter);
				var FixedAttentionComments = AttentionComments;
				FixedAttentionComments = FixedAttentionComments.Replace("'", "''");
				sqlValues += String.Format("{0}'{1}'", sqlDelimiter, FixedAttentionComments);
				sqlDelimiter = ",";
			}
			if (SupervisorInstructionsDirty == true)
			{
				sqlColumns += String.Format("{0}SupervisorInstructions", sqlDelimiter);
				var FixedSupervisorInstructions = SupervisorInstructions;
				FixedSupervisorInstructions = FixedSupervisorInstructions.Replace("'", "''");
				sqlValues += String.Format("{0}'{1}'", sqlDelimiter, FixedSupervisorInstructions);
				sqlDelimiter = ",";
			}
			if (WorkerCommentsDirty == true)
			{
				sqlColumns += String.Format("{0}WorkerComments", sqlDelimiter);
				var FixedWorkerComments = WorkerComments;
				FixedWorkerComments = FixedWorkerComments.Replace("'", "''");
				sqlValues += String.Format("{0}'{1}'", sqlDelimiter, FixedWorkerComments);
				sqlDelimiter = ",";
			}
			// With no flagged column the method returns an empty string, which Insert treats as
			// "nothing to do".
			if (sqlDelimiter.Length == 0)
			{
				return "";
			}
			insertSQL += sqlColumns + ")";
			insertSQL += sqlValues + ")";

			return insertSQL;
		}

		/// <summary>
		/// Runs CreateInsert and returns null without touching the database when there is nothing
		/// to insert. Flags are cleared only when the result reports at least one affected row; the
		/// _ORIG snapshot is not refreshed here.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults results = null;
			String insertSQL = CreateInsert();
			if (insertSQL.Length > 0)
			{
				results = database.ExecuteInsert(insertSQL);
				if (results != null && results.RowCount > 0)
				{
					dirty = false;
					RootIdDirty = false;
					RootNameDirty = false;
					RootTypeIdDirty = false;
					IsActiveDirty = false;
					LocationIdDirty = false;
					RootStateIdDirty = false;
					StateCommentsDirty = false;
					NeedsAttentionDirty = false;
					AttentionCommentsDirty = false;
					SupervisorInstructionsDirty = false;
					WorkerCommentsDirty = false;
				}
			}
			return results;
		}

		/// <summary>
		/// Delegates to Insert(Database) using the bound database, and throws when none was bound.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults results = null;
			if (mySQLObject != null)
			{
				results = this.Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}



		/// <summary>
		/// Builds an UPDATE for flagged columns keyed on the current _RootId, for example "UPDATE
		/// Root SET IsActive = 0,LocationId = NULL WHERE RootId = 7". dirty is cleared first and
		/// raised again by each flagged column, so a record with no flagged column yields an empty
		/// string and ends with dirty false.
		/// </summary>
		public string CreateUpdate()
		{
			string updateSQL = "";
			if (dirty == true)
			{
				dirty = false;
				string sqlDelimiter = "";
				string sqlSET = "";
				updateSQL = "UPDATE Root SET ";
				if (RootIdDirty == true)
				{
					dirty = true;
					sqlSET = String.Format("{0}RootId = {1}", sqlDelimiter, _RootId);
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (RootNameDirty == true)
				{
					dirty = true;
					// A RootName still equal to Constants.UNDEFINEDSTRING is written as SQL NULL
					// instead of a quoted value.
					if (_RootName == Constants.UNDEFINEDSTRING)
					{
						sqlSET = String.Format("{0}RootName = NULL", sqlDelimiter, _RootName);
					}
					else
					{
						var FixedRootName = RootName;
						FixedRootName = FixedRootName.Replace("'", "''");
						sqlSET = String.Format("{0}RootName = '{1}'", sqlDelimiter, FixedRootName);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (RootTypeIdDirty == true)
				{
					dirty = true;
					sqlSET = String.Format("{0}RootTypeId = {1}", sqlDelimiter, _RootTypeId);
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (IsActiveDirty == true)
				{
					dirty = true;
						sqlSET = String.Format("{0}IsActive = {1}", sqlDelimiter, _IsActive == true ? 1 : 0);
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (LocationIdDirty == true)
				{
					dirty = true;
					if (_LocationId == null)
					{
						sqlSET = String.Format("{0}LocationId = NULL", sqlDelimiter, _LocationId);
					}
					else
					{
						sqlSET = String.Format("{0}LocationId = {1}", sqlDelimiter, _LocationId);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (RootStateIdDirty == true)
				{
					dirty = true;
					if (_RootStateId == null)
					{
						sqlSET = String.Format("{0}RootStateId = NULL", sqlDelimiter, _RootStateId);
					}
					else
					{
						sqlSET = String.Format("{0}RootStateId = {1}", sqlDelimiter, _RootStateId);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (StateCommentsDirty == true)
				{
					dirty = true;
					// For the comment columns a null field becomes SQL NULL, and any other value
					// is quoted after single quotes are doubled.
					if (_StateComments == null)
					{
						sqlSET = String.Format("{0}StateComments = NULL", sqlDelimiter, _StateComments);
					}
					else
					{
						var FixedStateComments = StateComments;
						FixedStateComments = FixedStateComments.Replace("'", "''");
						sqlSET = String.Format("{0}StateComments = '{1}'", sqlDelimiter, FixedStateComments);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (NeedsAttentionDirty == true)
				{
					dirty = true;
						sqlSET = String.Format("{0}NeedsAttention = {1}", sqlDelimiter, _NeedsAttention == true ? 1 : 0);
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (AttentionCommentsDirty == true)
				{
					dirty = true;
					if (_AttentionComments == null)
					{
						sqlSET = String.Format("{0}AttentionComments = NULL", sqlDelimiter, _AttentionComments);
					}
					else
					{
						var FixedAttentionComments = AttentionComments;
						FixedAttentionComments = FixedAttentionComments.Replace("'", "''");
						sqlSET = String.Format("{0}AttentionComments = '{1}'", sqlDelimiter, FixedAttentionComments);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (SupervisorInstructionsDirty == true)
				{
					dirty = true;
					if (_SupervisorInstructions == null)
					{
						sqlSET = String.Format("{0}SupervisorInstructions = NULL", sqlDelimiter, _SupervisorInstructions);
					}
					else
					{
						var FixedSupervisorInstructions = SupervisorInstructions;
						FixedSupervisorInstructions = FixedSupervisorInstructions.Replace("'", "''");
						sqlSET = String.Format("{0}SupervisorInstructions = '{1}'", sqlDelimiter, FixedSupervisorInstructions);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}

				if (WorkerCommentsDirty == true)
				{
					dirty = true;
					if (_WorkerComments == null)
					{
						sqlSET = String.Format("{0}WorkerComments = NULL", sqlDelimiter, _WorkerComments);
					}
					else
					{
						var FixedWorkerComments = WorkerComments;
						FixedWorkerComments = FixedWorkerComments.Replace("'", "''");
						sqlSET = String.Format("{0}WorkerComments = '{1}'", sqlDelimiter, FixedWorkerComments);
					}
					sqlDelimiter = ",";
					updateSQL += sqlSET;
				}


				// The key is the current _RootId, so the row targeted is whatever id the object
				// holds at this moment.
				updateSQL += " WHERE ";
				sqlSET = String.Format("RootId = {0}", _RootId);
				updateSQL += sqlSET;
			}
			// Turns the built text back into an empty string when no flag was set, which is how
			// Update knows to skip execution.
			if (dirty == false)
			{
				updateSQL = "";
			}
			return updateSQL;
		}

		/// <summary>
		/// Returns true without running anything when CreateUpdate yields no SQL. Otherwise success
		/// means the database reported at least one affected row, and only then are the flags
		/// cleared.
		/// </summary>
		public bool Update(Database database)
		{
			bool bSuccess = true;
			String UpdateSQL = CreateUpdate();
			if (UpdateSQL.Length > 0)
			{
				bSuccess = (database.ExecuteUpdate(UpdateSQL) > 0);
				if (bSuccess == true)
				{
					dirty = false;
					RootIdDirty = false;
					RootNameDirty = false;
					RootTypeIdDirty = false;
					IsActiveDirty = false;
					LocationIdDirty = false;
					RootStateIdDirty = false;
					StateCommentsDirty = false;
					NeedsAttentionDirty = false;
					AttentionCommentsDirty = false;
					SupervisorInstructionsDirty = false;
					WorkerCommentsDirty = false;
				}
			}
			return bSuccess;
		}

		/// <summary>
		/// Delegates to Update(Database) using the bound database, and throws when none was bound.
		/// </summary>
		public bool Update()
		{
			bool bSuccess = false;
			if (mySQLObject != null)
			{
				bSuccess = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return bSuccess;
		}

		/// <summary>
		/// Unlike Update(Database), this compares current values to the _ORIG snapshot instead of
		/// reading the flags, and it leaves the flags unchanged.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool bSuccess = true;
			string sqlDelimiter = "";
			string sqlSET = "";
			string sqlUpdate = "UPDATE Root SET ";
			// only update the columns that changed
			if (_RootId != _RootId_ORIG)
			{
				sqlSET = String.Format("{0}RootId = {1}", sqlDelimiter, _RootId);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_RootName != _RootName_ORIG)
			{
				var FixedRootName = RootName;
				FixedRootName = FixedRootName.Replace("'", "''");
				sqlSET = String.Format("{0}RootName = '{1}'", sqlDelimiter, FixedRootName);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_RootTypeId != _RootTypeId_ORIG)
			{
				sqlSET = String.Format("{0}RootTypeId = {1}", sqlDelimiter, _RootTypeId);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_IsActive != _IsActive_ORIG)
			{
				sqlSET = String.Format("{0}IsActive = {1}", sqlDelimiter, _IsActive == true ? 1 : 0);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_LocationId != _LocationId_ORIG)
			{
				// The lifted != on int? treats null as a value, so a change from 5 to null is
				// detected and written as NULL.
				sqlSET = String.Format("{0}LocationId = {1}", sqlDelimiter, _LocationId == null ? "NULL" : _LocationId.ToString());
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_RootStateId != _RootStateId_ORIG)
			{
				sqlSET = String.Format("{0}RootStateId = {1}", sqlDelimiter, _RootStateId == null ? "NULL" : _RootStateId.ToString());
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_StateComments != _StateComments_ORIG)
			{
				var FixedStateComments = StateComments;
				FixedStateComments = FixedStateComments.Replace("'", "''");
				sqlSET = String.Format("{0}StateComments = '{1}'", sqlDelimiter, FixedStateComments);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_NeedsAttention != _NeedsAttention_ORIG)
			{
				sqlSET = String.Format("{0}NeedsAttention = {1}", sqlDelimiter, _NeedsAttention == true ? 1 : 0);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_AttentionComments != _AttentionComments_ORIG)
			{
				var FixedAttentionComments = AttentionComments;
				FixedAttentionComments = FixedAttentionComments.Replace("'", "''");
				sqlSET = String.Format("{0}AttentionComments = '{1}'", sqlDelimiter, FixedAttentionComments);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_SupervisorInstructions != _SupervisorInstructions_ORIG)
			{
				var FixedSupervisorInstructions = SupervisorInstructions;
				FixedSupervisorInstructions = FixedSupervisorInstructions.Replace("'", "''");
				sqlSET = String.Format("{0}SupervisorInstructions = '{1}'", sqlDelimiter, FixedSupervisorInstructions);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}
			if (_WorkerComments != _WorkerComments_ORIG)
			{
				var FixedWorkerComments = WorkerComments;
				FixedWorkerComments = FixedWorkerComments.Replace("'", "''");
				sqlSET = String.Format("{0}WorkerComments = '{1}'", sqlDelimiter, FixedWorkerComments);
				sqlDelimiter = ",";
				sqlUpdate += sqlSET;
			}

			// The caller's text follows a single space verbatim, so it must carry its own WHERE
			// keyword, for example "WHERE RootTypeId = 3"; an empty string updates without a
			// condition.
			sqlUpdate += " ";
			// append where clause set be caller
			sqlUpdate += where;
			// With no changed column nothing runs and the method returns true.
			if (sqlDelimiter.Length > 0)
			{
				bSuccess = (database.ExecuteUpdate(sqlUpdate) > 0);
			}
			return bSuccess;
		}

		/// <summary>
		/// Counts rows with the current RootId, inserts when the count is zero and updates
		/// otherwise. Either way it returns an InsertResults, so callers can treat both paths
		/// alike.
		/// </summary>
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults results = null;
			bool doInsert = true;
			string selectSQL = String.Format("SELECT COUNT(*) FROM Root ");
			selectSQL += " WHERE ";
			selectSQL += String.Format(String.Format("RootId = {0} ", RootId));
			DataTable dt = database.ExecuteSelect(selectSQL);
			if (dt.Rows.Count > 0)
			{
				doInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
			}
			if (doInsert == true)
			{
				results = Insert(database);
				// After an insert that reports a valid identity, that value becomes both the
				// current and the snapshot RootId, so later updates and deletes target the new
				// row.
				if (results != null && results.IdentityValid())
				{
				_RootId = results.Identity32.Value;
				_RootId_ORIG = _RootId;
				}
				if (results != null && results.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if (Update(database) == true)
				{
					// The update path has no identity, so it wraps the boolean outcome in an
					// InsertResults built with 1 on success and 0 on failure.
					results = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					results = new InsertResults(0, null, false);
				}
			}
			return results;
		}

		/// <summary>
		/// Delegates to InsertOrUpdate(Database) using the bound database, and throws when none was
		/// bound.
		/// </summary>
		public InsertResults InsertOrUpdate()
		{
			InsertResults results = null;
			if (mySQLObject != null)
			{
				results = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}


		/// <summary>
		/// Always returns a statement keyed on the current _RootId, for example "DELETE FROM Root
		/// WHERE RootId = 7", so Delete(Database) always executes it.
		/// </summary>
		public string CreateDelete()
		{
			string deleteSQL = "DELETE FROM Root ";
			string sqlWhere = "";
			deleteSQL += " WHERE ";
			sqlWhere = String.Format("RootId = {0}", _RootId);
			deleteSQL += sqlWhere;
			return deleteSQL;

		}

		/// <summary>
		/// Success means at least one row was removed; deleting an id that no longer exists returns
		/// false. The object's values and flags are left as they were.
		/// </summary>
		public bool Delete(Database database)
		{
			bool bSuccess = true;
			String deleteSQL = CreateDelete();
			if (deleteSQL.Length > 0)
			{
				bSuccess = (database.ExecuteDelete(deleteSQL) > 0);
			}
			return bSuccess;

		}

		/// <summary>
		/// Delegates to Delete(Database) using the bound database, and throws when none was bound.
		/// </summary>
		public bool Delete()
		{
			bool bSuccess = false;
			if (mySQLObject != null)
			{
				bSuccess = Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return bSuccess;
		}

		/// <summary>
		/// Unlike Update(Database, where), the WHERE keyword is supplied here, so callers pass only
		/// the condition, for example "IsActive = 0". The length check always passes because the
		/// fixed prefix is never empty.
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool bSuccess = true;
			string deleteSQL = String.Format("DELETE FROM Root WHERE {0}", where);
			if (deleteSQL.Length > 0)
			{
				bSuccess = (database.ExecuteDelete(deleteSQL) > 0);
			}
			return bSuccess;
		}

		/// <summary>
		/// Runs the static conditional delete against the bound database and throws when none was
		/// bound; the condition need not involve this record's RootId.
		/// </summary>
		public bool Delete(String where)
		{
			bool bSuccess = false;
			if (mySQLObject != null)
			{
				bSuccess = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return bSuccess;
		}

		#endregion
	}
}
