/*
 * Maps rows of the Root table to objects and turns pending changes back into SQL text for a
 * CommonLibrary database. Rows come in through the DataRow constructors, which call ResolveColumns
 * to find the source column for each of the eleven fields. Each column has a current value, an
 * _ORIG snapshot and its own dirty flag. Setters change the value and raise the flags,
 * CreateInsert and CreateUpdate emit only flagged columns, a successful Insert or Update copies
 * values into the snapshots and clears the flags, and ResetRecord rolls values back to the
 * snapshots. Overloads without a database argument use the stored mySQLObject and throw when it is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;

namespace SYTENEX.REF.Models;

/// <summary>
/// One instance stands for one Root row. Every column appears in four places that must stay in
/// step: its value field, its _ORIG snapshot, its dirty flag, and its entry in ColumnNames. Each
/// constructor, ResetRecord and the SQL builders handle the columns one by one, so adding a column
/// means editing every one of these places.
/// </summary>
public class Root
{
	//Member Variables
	private bool dirty;
	/// <summary>
	/// Read and written only through the private MarkForDelete property. ResetRecord sets it back
	/// to false.
	/// </summary>
	private bool markForDelete;
	/// <summary>
	/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads. It
	/// is set by the constructors that take a database, copied by the copy constructor, and
	/// assigned by SelectOne, SelectMax and SelectMany after they build each object.
	/// </summary>
	private CommonLibrary.Database.Database mySQLObject = null;
	/// <summary>
	/// Per-column change flags. A setter raises the flag, CreateInsert and CreateUpdate read it to
	/// decide which columns to write, and a successful Insert or Update, or a call to ResetRecord,
	/// clears it.
	/// </summary>
	private bool RootIdDirty = false;
	private bool RootNameDirty = false;
	private bool RootTypeIdDirty = false;
	private bool _IsActive = false;
	/// <summary>
	/// Each _ORIG field holds the value last loaded or last written. ResetRecord restores from it,
	/// and Update(database, where) compares the current value against it.
	/// </summary>
	private bool _IsActive_ORIG = false;
	private bool IsActiveDirty = false;
	private int? _LocationId = null;
	private int? _LocationId_ORIG = null;
	private bool LocationIdDirty = false;
	private int? _RootStateId = null;
	private int? _RootStateId_ORIG = null;
	private bool RootStateIdDirty = false;
	private string _StateComments = null;
	private string _StateComments_ORIG = null;
	private bool StateCommentsDirty = false;
	private bool _NeedsAttention = false;
	private bool _NeedsAttention_ORIG = false;
	private bool NeedsAttentionDirty = false;
	private string _AttentionComments = null;
	private string _AttentionComments_ORIG = null;
	private bool AttentionCommentsDirty = false;
	private string _SupervisorInstructions = null;
	private string _SupervisorInstructions_ORIG = null;
	private bool SupervisorInstructionsDirty = false;
	private string _WorkerComments = null;
	private string _WorkerComments_ORIG = null;
	private bool WorkerCommentsDirty = false;

	/// <summary>
	/// The order matters. ResolveColumns looks for source columns in exactly this sequence when it
	/// scans a wide table. The same names are also the keys of every column map that the
	/// constructors look up.
	/// </summary>
	private string[] ColumnNames = new string[] { "RootId", "RootName", "RootTypeId", "IsActive", "LocationId", "RootStateId", "StateComments", "NeedsAttention", "AttentionComments", "SupervisorInstructions", "WorkerComments" };

	#region "Constructors"
	/// <summary>
	/// Fields keep their initializers: RootId, RootName and RootTypeId start at the Constants
	/// values, and the others start at null or false. No database is stored, so the parameterless
	/// Insert, Update and Delete overloads will throw until one is supplied.
	/// </summary>
	public Root() { // Default constructor
	}

	public Root(CommonLibrary.Database.Database database) {
		mySQLObject = database;
	}

	/// <summary>
	/// Values are read through the source's getters and immediately become this object's snapshot.
	/// The copy therefore starts with no dirty flags, even when the source had unsaved edits. It
	/// refers to the same database object as the source.
	/// </summary>
	public Root(Root source) {
		this._RootId = source.RootId;
		this._RootId_ORIG = this._RootId;
		this._RootName = source.RootName;
		this._RootName_ORIG = this._RootName;
		this._RootTypeId = source.RootTypeId;
		this._RootTypeId_ORIG = this._RootTypeId;
		this._IsActive = source.IsActive;
		this._IsActive_ORIG = this._IsActive;
		this._LocationId = source.LocationId;
		this._LocationId_ORIG = this._LocationId;
		this._RootStateId = source.RootStateId;
		this._RootStateId_ORIG = this._RootStateId;
		this._StateComments = source.StateComments;
		this._StateComments_ORIG = this._StateComments;
		this._NeedsAttention = source.NeedsAttention;
		this._NeedsAttention_ORIG = this._NeedsAttention;
		this._AttentionComments = source.AttentionComments;
		this._AttentionComments_ORIG = this._AttentionComments;
		this._SupervisorInstructions = source.SupervisorInstructions;
		this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
		this._WorkerComments = source.WorkerComments;
		this._WorkerComments_ORIG = this._WorkerComments;
		this.mySQLObject = source.mySQLObject;
	}

	/// <summary>
	/// For each column, the value is read only when the map names a source column and the table
	/// actually has that column. Otherwise the field keeps its initializer. Field&lt;int&gt; and
	/// Field&lt;bool&gt; throw on DBNull, so RootId, RootTypeId, IsActive and NeedsAttention must
	/// not be null in the row, while the int? and string columns accept a DBNull as null. No
	/// database is stored here; the Select methods attach one afterwards.
	/// </summary>
	public Root(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases) {
		string sourceColumn = "";
		Dictionary<string,string> map = this.ResolveColumns(sourceRow, aliases);
	
		if (map != null) {
			if (map.TryGetValue("RootId", out sourceColumn)) {
				// The DataColumnCollection string indexer returns null for a name the table lacks,
				// so a mapped column that is missing is skipped rather than throwing.
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootId = (int)sourceRow.Field<int>(sourceColumn);
				}
			}
			// The snapshot is set whether or not the column was read, so a freshly loaded object
			// reports no changes and CreateUpdate returns an empty string.
			this._RootId_ORIG = this._RootId;
			if (map.TryGetValue("RootName", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootName = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._RootName_ORIG = this._RootName;
			if (map.TryGetValue("RootTypeId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootTypeId = (int)sourceRow.Field<int>(sourceColumn);
				}
			}
			this._RootTypeId_ORIG = this._RootTypeId;
			if (map.TryGetValue("IsActive", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._IsActive = (bool)sourceRow.Field<bool>(sourceColumn);
				}
			}
			this._IsActive_ORIG = this._IsActive;
			if (map.TryGetValue("LocationId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._LocationId = (int?)sourceRow.Field<int?>(sourceColumn);
				}
			}
			this._LocationId_ORIG = this._LocationId;
			if (map.TryGetValue("RootStateId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootStateId = (int?)sourceRow.Field<int?>(sourceColumn);
				}
			}
			this._RootStateId_ORIG = this._RootStateId;
			if (map.TryGetValue("StateComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._StateComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._StateComments_ORIG = this._StateComments;
			if (map.TryGetValue("NeedsAttention", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._NeedsAttention = (bool)sourceRow.Field<bool>(sourceColumn);
				}
			}
			this._NeedsAttention_ORIG = this._NeedsAttention;
			if (map.TryGetValue("AttentionComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._AttentionComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._AttentionComments_ORIG = this._AttentionComments;
			if (map.TryGetValue("SupervisorInstructions", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._SupervisorInstructions = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
			if (map.TryGetValue("WorkerComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._WorkerComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._WorkerComments_ORIG = this._WorkerComments;
		}
	}

	/// <summary>
	/// Same loading rules as the constructor without a database. The database is stored inside the
	/// map check, so it is kept only when ResolveColumns returns a map.
	/// </summary>
	public Root(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases) {
		string sourceColumn = "";
		Dictionary<string,string> map = this.ResolveColumns(sourceRow, aliases);
		if (map != null) {
			this.mySQLObject = database;
			if (map.TryGetValue("RootId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootId = (int)sourceRow.Field<int>(sourceColumn);
				}
			}
			this._RootId_ORIG = this._RootId;
			if (map.TryGetValue("RootName", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootName = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._RootName_ORIG = this._RootName;
			if (map.TryGetValue("RootTypeId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootTypeId = (int)sourceRow.Field<int>(sourceColumn);
				}
			}
			this._RootTypeId_ORIG = this._RootTypeId;
			if (map.TryGetValue("IsActive", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._IsActive = (bool)sourceRow.Field<bool>(sourceColumn);
				}
			}
			this._IsActive_ORIG = this._IsActive;
			if (map.TryGetValue("LocationId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._LocationId = (int?)sourceRow.Field<int?>(sourceColumn);
				}
			}
			this._LocationId_ORIG = this._LocationId;
			if (map.TryGetValue("RootStateId", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._RootStateId = (int?)sourceRow.Field<int?>(sourceColumn);
				}
			}
			this._RootStateId_ORIG = this._RootStateId;
			if (map.TryGetValue("StateComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._StateComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._StateComments_ORIG = this._StateComments;
			if (map.TryGetValue("NeedsAttention", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._NeedsAttention = (bool)sourceRow.Field<bool>(sourceColumn);
				}
			}
			this._NeedsAttention_ORIG = this._NeedsAttention;
			if (map.TryGetValue("AttentionComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._AttentionComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._AttentionComments_ORIG = this._AttentionComments;
			if (map.TryGetValue("SupervisorInstructions", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._SupervisorInstructions = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
			if (map.TryGetValue("WorkerComments", out sourceColumn)) {
				if (sourceRow.Table.Columns[sourceColumn] != null) {
					this._WorkerComments = (string)sourceRow.Field<string>(sourceColumn);
				}
			}
			this._WorkerComments_ORIG = this._WorkerComments;
		}

	}
	#endregion

	#region "Enumerables"
	#endregion

	#region "Operators"
	#endregion

	#region "Properties"
	#endregion

	#region "Properties - Fields"
	/// <summary>
	/// CreateUpdate and CreateDelete treat an _RootId_ORIG still equal to Constants.UNDEFINEDINT as
	/// having no loaded key, and then fall back to the current _RootId in their WHERE clause.
	/// </summary>
	private int _RootId = Constants.UNDEFINEDINT;
	private int _RootId_ORIG = Constants.UNDEFINEDINT;
	/// <summary>
	/// Like every setter here, it raises the flags even when the new value equals the old one.
	/// Changing RootId on a loaded object puts the new value in the SET clause, while the WHERE
	/// clause still targets the snapshot key.
	/// </summary>
	public int RootId {
		get { return _RootId; }
		set {
			this._RootId = value;
			this.dirty = true;
			this.RootIdDirty = true;
		}
	}

	/// <summary>
	/// CreateUpdate writes NULL for RootName while it still equals Constants.UNDEFINEDSTRING,
	/// instead of quoting that value.
	/// </summary>
	private string _RootName = Constants.UNDEFINEDSTRING;
	private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
	/// <summary>
	/// The setter passes its own literal 50 to Left rather than reading this field, so changing the
	/// length means editing both.
	/// </summary>
	public static readonly int RootNameMaxLength = 50;

	public string RootName {
		get { return _RootName; }
		set {
			// Left is a string extension from CommonLibrary. It is called on value directly.
			this._RootName = value.Left(50);
			this.dirty = true;
			this.RootNameDirty = true;
		}
	}

	private int _RootTypeId = Constants.UNDEFINEDINT;
	private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
	public int RootTypeId {
		get { return _RootTypeId; }
		set {
			this._RootTypeId = value;
			this.dirty = true;
			this.RootTypeIdDirty = true;
		}
	}

	public bool IsActive {
		get { return _IsActive; }
		set {
			this._IsActive = value;
			this.dirty = true;
			this.IsActiveDirty = true;
		}
	}

	/// <summary>
	/// Assigning null makes CreateInsert and CreateUpdate write the SQL keyword null for this
	/// column.
	/// </summary>
	public int? LocationId {
		get { return _LocationId; }
		set {
			this._LocationId = value;
			this.dirty = true;
			this.LocationIdDirty = true;
		}
	}

	public int? RootStateId {
		get { return _RootStateId; }
		set {
			this._RootStateId = value;
			this.dirty = true;
			this.RootStateIdDirty = true;
		}
	}

	/// <summary>
	/// The StateComments setter passes the same -1 to Left. The other comment columns follow the
	/// same pattern.
	/// </summary>
	public static readonly int StateCommentsMaxLength = -1;

	public string StateComments {
		get { return _StateComments; }
		set {
			this._StateComments = value.Left(-1);
			this.dirty = true;
			this.StateCommentsDirty = true;
		}
	}

	public bool NeedsAttention {
		get { return _NeedsAttention; }
		set {
			this._NeedsAttention = value;
			this.dirty = true;
			this.NeedsAttentionDirty = true;
		}
	}

	public static readonly int AttentionCommentsMaxLength = -1;

	public string AttentionComments {
		get { return _AttentionComments; }
		set {
			this._AttentionComments = value.Left(-1);
			this.dirty = true;
			this.AttentionCommentsDirty = true;
		}
	}

	public static readonly int SupervisorInstructionsMaxLength = -1;

	public string SupervisorInstructions {
		get { return _SupervisorInstructions; }
		set {
			this._SupervisorInstructions = value.Left(-1);
			this.dirty = true;
			this.SupervisorInstructionsDirty = true;
		}
	}

	public static readonly int WorkerCommentsMaxLength = -1;

	public string WorkerComments {
		get { return _WorkerComments; }
		set {
			this._WorkerComments = value.Left(-1);
			this.dirty = true;
			this.WorkerCommentsDirty = true;
		}
	}
	#endregion

	/// <summary>
	/// Property dirty set to true when an property is updated
	///</summary> 
	private bool Dirty {
		get { return dirty; }
	}

	/// <summary>
	/// Property MarkForDelete - if user wants to delete using object instead of
	/// using the DAL.Delete with where clause
	/// Could be useful to use in Business Logic
	///<para>
	///</para>
	///</summary> 
	private bool MarkForDelete {
		get { return markForDelete; }
		set { markForDelete = value; }
	}

	#region "Methods"
	/// <summary>
	/// Restores every column from its snapshot and clears each flag, the overall dirty flag and
	/// markForDelete. The stored database is left as it is. After loading, this discards local
	/// edits; after a successful Insert or Update, it returns to the values just written.
	/// </summary>
	public void ResetRecord() {
		this._RootId = this._RootId_ORIG;
		this.RootIdDirty = false;
		this._RootName = this._RootName_ORIG;
		this.RootNameDirty = false;
		this._RootTypeId = this._RootTypeId_ORIG;
		this.RootTypeIdDirty = false;
		this._IsActive = this._IsActive_ORIG;
		this.IsActiveDirty = false;
		this._LocationId = this._LocationId_ORIG;
		this.LocationIdDirty = false;
		this._RootStateId = this._RootStateId_ORIG;
		this.RootStateIdDirty = false;
		this._StateComments = this._StateComments_ORIG;
		this.StateCommentsDirty = false;
		this._NeedsAttention = this._NeedsAttention_ORIG;
		this.NeedsAttentionDirty = false;
		this._AttentionComments = this._AttentionComments_ORIG;
		this.AttentionCommentsDirty = false;
		this._SupervisorInstructions = this._SupervisorInstructions_ORIG;
		this.SupervisorInstructionsDirty = false;
		this._WorkerComments = this._WorkerComments_ORIG;
		this.WorkerCommentsDirty = false;

		this.dirty = false;
		this.markForDelete = false;
	}
	#endregion

	#region "Static Methods"
	/// <summary>
	/// Builds a map from each name in ColumnNames to the source column name that holds it. A table
	/// with more columns than ColumnNames, such as a join result, is scanned for an unbroken run of
	/// eleven columns whose names start with the expected (aliased) names in order. For example,
	/// columns [X, RootId, RootName, …, WorkerComments, Y] fail at X, so the scan moves one column
	/// right and then matches all eleven. When no full run is found, each name maps to its alias or
	/// to itself.
	/// </summary>
	public Dictionary<string,string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases) {
		string sourceColumn = "";
		Dictionary<string,string> columnToSourceMap = new();

		// The test is strict, so a table with exactly eleven columns, as from SELECT * FROM Root,
		// skips the scan and uses the fallback names.
		if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
			int sourceColumnIndex = 0;
			int sourceColumnCount = sourceRow.Table.Columns.Count;
			int destColumnIndex = 0;
			int destColumnCount = ColumnNames.Length;

			while(sourceColumnIndex < sourceColumnCount && destColumnIndex < destColumnCount) {
				sourceColumn = GetAlias(aliases, ColumnNames[destColumnIndex]);
				// This is a prefix test, so an expected name of RootId also matches a source
				// column named RootId2.
				if (sourceRow.Table.Columns[sourceColumnIndex].ColumnName.StartsWith(sourceColumn)) {
					columnToSourceMap.Add(ColumnNames[destColumnIndex], sourceRow.Table.Columns[sourceColumnIndex].ColumnName);
					sourceColumnIndex++;
					destColumnIndex++;
				} else {
					// A mismatch in the middle of a run resets to the first expected name without
					// moving the source index, so the column that broke the run is tried again as
					// the start of a new run. Only a mismatch against the first name moves past
					// the column.
					if (destColumnIndex == 0) sourceColumnIndex++;
					destColumnIndex = 0;
					columnToSourceMap.Clear();
				}
			}
			// A run cut off by the end of the table is discarded, so the map is either complete or
			// replaced by the fallback names below.
			if (destColumnIndex != this.ColumnNames.Length) {
				columnToSourceMap.Clear();
			}
		}

		// Either way, the result always has all eleven keys and is never null. Columns missing
		// from the table are then skipped by the Columns[] null check in the constructors.
		if (columnToSourceMap.Count == 0) {
			foreach (string destColumn in this.ColumnNames) {
				columnToSourceMap.Add(destColumn, GetAlias(aliases, destColumn));
			}
		}
		return columnToSourceMap;
	}

	/// <summary>
	/// Each alias pairs a target column name (Item1) with a source column name (Item2), and
	/// Array.Find takes the first pair that matches. For example, ("RootName", "Name") turns
	/// RootName into Name. A null array, an empty params array or no match returns columnName
	/// unchanged.
	/// </summary>
	public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
		if (aliases != null) {
			Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
			columnName = alias != null ? alias.Item2 : columnName;
		}
		return columnName;
	}

	#endregion

	/// <summary>
	/// Returns null when no row has that key, otherwise an object built from the first row.
	/// Attaching the database lets the parameterless overloads work on the result.
	/// </summary>
	public static Root SelectOne(CommonLibrary.Database.Database database, int RootId) {
		Root retVal = null;

		string sql = "SELECT * FROM Root WHERE ";
		sql += string.Format("RootId = {0}", RootId);
		System.Data.DataTable dataTable = database.ExecuteSelect(sql);
		if (dataTable.Rows.Count > 0) {
			retVal = new Root(dataTable.Rows[0]);
			retVal.mySQLObject = database;
		}

		return retVal;
	}

	/// <summary>
	/// Returns null when the table is empty, because MAX then yields NULL and nothing matches it.
	/// </summary>
	public static Root SelectMax(CommonLibrary.Database.Database database) {
		Root retVal = null;

		string sql = "SELECT * FROM Root WHERE RootId = (SELECT MAX(RootId) FROM Root) ";
		System.Data.DataTable dataTable = database.ExecuteSelect(sql);
		if (dataTable.Rows.Count > 0) {
			retVal = new Root(dataTable.Rows[0]);
			retVal.mySQLObject = database;
		}

		return retVal;
	}

	/// <summary>
	/// where and orderBy are placed into the SQL text as given, without their keywords, and must
	/// not be null because their Length is read. A rowCount of 0 or less means no TOP clause. For
	/// example, where "IsActive = 1", orderBy "RootName" and rowCount 5 give "SELECT TOP 5 * FROM
	/// Root WHERE IsActive = 1 ORDER BY RootName".
	/// </summary>
	public static List<Root> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0) {
		var retVal = new List<Root>();

		string sql = "";
		if (rowCount > 0) {
			if (where.Length > 0) {
				sql = string.Format("SELECT TOP {0} * FROM Root WHERE {1}", rowCount, where);
			} else {
				sql = string.Format("SELECT TOP {0} * FROM Root", rowCount);
			}
		} else {
			if (where.Length > 0) {
				sql = string.Format("SELECT * FROM Root WHERE {0}", where);
			} else {
				sql = string.Format("SELECT * FROM Root");
			}
		}

		if (orderBy.Length > 0) {
			sql += string.Format(" ORDER BY {0}", orderBy);
		}

		System.Data.DataTable dataTable = database.ExecuteSelect(sql);
		foreach (System.Data.DataRow dataRow in dataTable.Rows) {
			Root obj = new Root(dataRow);
			obj.mySQLObject = database;
			retVal.Add(obj);
		}

		return retVal;
	}

	/// <summary>
	/// ToDictionary throws ArgumentException if two rows share a RootId, such as from a join.
	/// Otherwise each object is keyed by its RootId.
	/// </summary>
	public static Dictionary<int, Root> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0) {
		List<Root> allItems = Root.SelectMany(database, where, orderBy, rowCount); //read all rows into a list

		//Convert the list of objects into a dictionary of objects
		Dictionary<int, Root> dictionary = allItems.ToDictionary(z => z.RootId, z => z);

		return dictionary.Count > 0 ? dictionary : new Dictionary<int, Root>();
	}

	/// <summary>
	/// Only flagged columns are written, and field names and values are appended in step with one
	/// shared separator. For example, setting only RootName to A'B and IsActive to true gives
	/// "INSERT INTO Root(RootName,IsActive) VALUES ('A''B',1)". RootId appears only when it was set
	/// explicitly; InsertOrUpdate copies a returned identity back into it.
	/// </summary>
	public string CreateInsert() {
		string retVal = "INSERT INTO Root";
		string sqlFields = "(";
		string sqlValues = " VALUES (";
		string separator = "";

		if (RootIdDirty) {
			sqlFields += string.Format("{0}RootId", separator);
			sqlValues += string.Format("{0}{1}", separator, _RootId);
			separator = ",";
		}
		if (RootNameDirty) {
			sqlFields += string.Format("{0}RootName", separator);
			string localVar = RootName;
			// Unlike the comment columns below, there is no null check here, so a flagged RootName
			// must be non-null or Replace throws. Single quotes are doubled to keep the SQL
			// literal intact.
			localVar = localVar.Replace("'", "''");
			sqlValues += string.Format("{0}'{1}'", separator, localVar);
			separator = ",";
		}
		if (RootTypeIdDirty) {
			sqlFields += string.Format("{0}RootTypeId", separator);
			sqlValues += string.Format("{0}{1}", separator, _RootTypeId);
			separator = ",";
		}
		if (IsActiveDirty) {
			sqlFields += string.Format("{0}IsActive", separator);
			// Booleans are written as 1 or 0.
			sqlValues += string.Format("{0}{1}", separator, _IsActive == true ? 1 : 0);
			separator = ",";
		}
		if (LocationIdDirty) {
			sqlFields += string.Format("{0}LocationId", separator);
			if (!_LocationId.HasValue) {
				sqlValues += string.Format("{0}null", separator);
			} else {
				sqlValues += string.Format("{0}{1}", separator, _LocationId);
			}
			separator = ",";
		}
		if (RootStateIdDirty) {
			sqlFields += string.Format("{0}RootStateId", separator);
			if (!_RootStateId.HasValue) {
				sqlValues += string.Format("{0}null", separator);
			} else {
				sqlValues += string.Format("{0}{1}", separator, _RootStateId);
			}
			separator = ",";
		}
		if (StateCommentsDirty) {
			sqlFields += string.Format("{0}StateComments", separator);
			string localVar = StateComments;
			localVar = localVar?.Replace("'", "''");
			// A null string becomes the bare keyword null; any other string is quoted with its
			// single quotes doubled.
			sqlValues += localVar == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, localVar);
			separator = ",";
		}
		if (NeedsAttentionDirty) {
			sqlFields += string.Format("{0}NeedsAttention", separator);
			sqlValues += string.Format("{0}{1}", separator, _NeedsAttention == true ? 1 : 0);
			separator = ",";
		}
		if (AttentionCommentsDirty) {
			sqlFields += string.Format("{0}AttentionComments", separator);
			string localVar = AttentionComments;
			localVar = localVar?.Replace("'", "''");
			sqlValues += localVar == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, localVar);
			separator = ",";
		}
		if (SupervisorInstructionsDirty) {
			sqlFields += string.Format("{0}SupervisorInstructions", separator);
			string localVar = SupervisorInstructions;
			localVar = localVar?.Replace("'", "''");
			sqlValues += localVar == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, localVar);
			separator = ",";
		}
		if (WorkerCommentsDirty) {
			sqlFields += string.Format("{0}WorkerComments", separator);
			string localVar = WorkerComments;
			localVar = localVar?.Replace("'", "''");
			sqlValues += localVar == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, localVar);
			separator = ",";
		}
		retVal += sqlFields + ")";
		retVal += sqlValues + ")";

		// An empty separator means no column was flagged. The method then returns an empty string
		// instead of an INSERT with empty lists, and Insert treats that as nothing to do.
		return separator.Length > 0 ? retVal : "";
	}

	/// <summary>
	/// Returns null when there is nothing to insert, otherwise the database result. Only when that
	/// result reports at least one row are the flags cleared and the snapshots moved to the current
	/// values. After a failed insert, the flags stay set so the same INSERT can be built again.
	/// </summary>
	public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database) {
		CommonLibrary.Database.InsertResults identity = null;
		string dmlStatement = this.CreateInsert();
		if (dmlStatement.Length > 0) {
			identity = database.ExecuteInsert(dmlStatement);
			if (identity != null && identity.RowCount > 0) {
				this.dirty = false;
				this.RootIdDirty = false;
				this.RootNameDirty = false;
				this.RootTypeIdDirty = false;
				this.IsActiveDirty = false;
				this.LocationIdDirty = false;
				this.RootStateIdDirty = false;
				this.StateCommentsDirty = false;
				this.NeedsAttentionDirty = false;
				this.AttentionCommentsDirty = false;
				this.SupervisorInstructionsDirty = false;
				this.WorkerCommentsDirty = false;
				this._RootId_ORIG = this._RootId;
				this._RootName_ORIG = this._RootName;
				this._RootTypeId_ORIG = this._RootTypeId;
				this._IsActive_ORIG = this._IsActive;
				this._LocationId_ORIG = this._LocationId;
				this._RootStateId_ORIG = this._RootStateId;
				this._StateComments_ORIG = this._StateComments;
				this._NeedsAttention_ORIG = this._NeedsAttention;
				this._AttentionComments_ORIG = this._AttentionComments;
				this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
				this._WorkerComments_ORIG = this._WorkerComments;
			}
		}
		return identity;
	}

	/// <summary>
	/// Throws when the object was built without a database. It does not fall back to any other
	/// connection.
	/// </summary>
	public CommonLibrary.Database.InsertResults Insert() {
		CommonLibrary.Database.InsertResults identity = null;

		if (mySQLObject != null) {
			identity = this.Insert(mySQLObject);
		} else {
			throw new System.Exception("SQLObject is null");

		}
		return identity;
	}


	/// <summary>
	/// The overall flag is recomputed as it goes: it is cleared here and raised again by each
	/// flagged column. Without a flagged column the method returns an empty string, and with one it
	/// ends with the flag set as before. Columns are emitted in ColumnNames order, separated by
	/// commas.
	/// </summary>
	public string CreateUpdate() {
		string retVal = "";
		if (this.dirty) {
			dirty = false;
			string separator = "";
			string statement = "";

			retVal = "UPDATE Root SET ";

			if (this.RootIdDirty) {
				dirty = true;
				statement = string.Format("{0}RootId = {1}", separator, _RootId);
				separator = ",";
				retVal += statement;
			}
			if (this.RootNameDirty) {
				dirty = true;
				if (_RootName == Constants.UNDEFINEDSTRING) {
					statement = string.Format("{0}RootName = NULL", separator, _RootName);
				} else {
					string localVar = RootName;
					localVar = localVar.Replace("'", "''");
					statement = string.Format("{0}RootName = '{1}'", separator, localVar);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.RootTypeIdDirty) {
				dirty = true;
				statement = string.Format("{0}RootTypeId = {1}", separator, _RootTypeId);
				separator = ",";
				retVal += statement;
			}
			if (this.IsActiveDirty) {
				dirty = true;
				statement = string.Format("{0}IsActive = {1}", separator, _IsActive == true ? 1 : 0);
				separator = ",";
				retVal += statement;
			}
			if (this.LocationIdDirty) {
				dirty = true;
				if (!_LocationId.HasValue) {
					statement = string.Format("{0}LocationId = NULL", separator, _LocationId);
				} else {
					statement = string.Format("{0}LocationId = {1}", separator, _LocationId);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.RootStateIdDirty) {
				dirty = true;
				if (!_RootStateId.HasValue) {
					statement = string.Format("{0}RootStateId = NULL", separator, _RootStateId);
				} else {
					statement = string.Format("{0}RootStateId = {1}", separator, _RootStateId);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.StateCommentsDirty) {
				dirty = true;
				if (_StateComments == null) {
					statement = string.Format("{0}StateComments = NULL", separator, _StateComments);
				} else {
					string localVar = StateComments;
					localVar = localVar.Replace("'", "''");
					statement = string.Format("{0}StateComments = '{1}'", separator, localVar);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.NeedsAttentionDirty) {
				dirty = true;
				statement = string.Format("{0}NeedsAttention = {1}", separator, _NeedsAttention == true ? 1 : 0);
				separator = ",";
				retVal += statement;
			}
			if (this.AttentionCommentsDirty) {
				dirty = true;
				if (_AttentionComments == null) {
					statement = string.Format("{0}AttentionComments = NULL", separator, _AttentionComments);
				} else {
					string localVar = AttentionComments;
					localVar = localVar.Replace("'", "''");
					statement = string.Format("{0}AttentionComments = '{1}'", separator, localVar);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.SupervisorInstructionsDirty) {
				dirty = true;
				if (_SupervisorInstructions == null) {
					statement = string.Format("{0}SupervisorInstructions = NULL", separator, _SupervisorInstructions);
				} else {
					string localVar = SupervisorInstructions;
					localVar = localVar.Replace("'", "''");
					statement = string.Format("{0}SupervisorInstructions = '{1}'", separator, localVar);
				}
				separator = ",";
				retVal += statement;
			}
			if (this.WorkerCommentsDirty) {
				dirty = true;
				if (_WorkerComments == null) {
					statement = string.Format("{0}WorkerComments = NULL", separator, _WorkerComments);
				} else {
					string localVar = WorkerComments;
					localVar = localVar.Replace("'", "''");
					statement = string.Format("{0}WorkerComments = '{1}'", separator, localVar);
				}
				separator = ",";
				retVal += statement;
			}
			retVal += " WHERE ";

			// The key comes from the snapshot, so a changed RootId updates the row it was loaded
			// from. For example, loading RootId 7 and then setting it to 9 gives "UPDATE Root SET
			// RootId = 9 WHERE RootId = 7". An object never loaded or written uses its current
			// RootId instead.
			statement = string.Format("RootId = {0}", _RootId_ORIG != Constants.UNDEFINEDINT ? _RootId_ORIG : _RootId);
			retVal += statement;
		}
		if (!dirty) {
			retVal = "";
		}
		return retVal;
	}

	/// <summary>
	/// Returns true without touching the database when CreateUpdate yields nothing. Otherwise it
	/// returns whether any row changed. On success the snapshots take the written values, so a
	/// later Update targets the new key.
	/// </summary>
	public bool Update(CommonLibrary.Database.Database database) {
		bool rowsAffected = true;

		string dmlStatement = this.CreateUpdate();
		if (dmlStatement.Length > 0) {
			rowsAffected = database.ExecuteUpdate(dmlStatement) > 0;
			if (rowsAffected) {
				this.dirty = false;
				this.RootIdDirty = false;
				this.RootNameDirty = false;
				this.RootTypeIdDirty = false;
				this.IsActiveDirty = false;
				this.LocationIdDirty = false;
				this.RootStateIdDirty = false;
				this.StateCommentsDirty = false;
				this.NeedsAttentionDirty = false;
				this.AttentionCommentsDirty = false;
				this.SupervisorInstructionsDirty = false;
				this.WorkerCommentsDirty = false;
				this._RootId_ORIG = this._RootId;
				this._RootName_ORIG = this._RootName;
				this._RootTypeId_ORIG = this._RootTypeId;
				this._IsActive_ORIG = this._IsActive;
				this._LocationId_ORIG = this._LocationId;
				this._RootStateId_ORIG = this._RootStateId;
				this._StateComments_ORIG = this._StateComments;
				this._NeedsAttention_ORIG = this._NeedsAttention;
				this._AttentionComments_ORIG = this._AttentionComments;
				this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
				this._WorkerComments_ORIG = this._WorkerComments;
			}
		}

		return rowsAffected;
	}

	/// <summary>
	/// Throws when no database is stored; otherwise it returns the result of Update(database).
	/// </summary>
	public bool Update() {
		bool retVal = false;

		if (mySQLObject != null) {
			retVal = this.Update(mySQLObject);
		} else {
			throw new System.Exception("SQLObject is null");
		}

		return retVal;
	}

	/// <summary>
	/// Detects changes by comparing each value with its snapshot rather than reading the flags, so
	/// a property set back to its original value is not written. where is appended after a space
	/// exactly as given and must carry its own WHERE keyword. Flags and snapshots are left
	/// unchanged, so a later Update(database) still writes the same columns. When nothing differs,
	/// it returns true without executing anything.
	/// </summary>
	public bool Update(CommonLibrary.Database.Database database, string where) {
		bool retVal = true;
		string separator = "";
		string statement = "";

		string sqlUpdateString = "UPDATE Root SET ";

		if (_RootId != _RootId_ORIG) {
			statement = string.Format("{0}RootId = {1}", separator, _RootId);
			separator = ",";
			sqlUpdateString += statement;
		}

		// No null check here either: a changed RootName of null would throw at Replace.
		if (_RootName != _RootName_ORIG) {
			string localVar = RootName;
			localVar = localVar.Replace("'", "''");
			statement = string.Format("{0}RootName = '{1}'", separator, localVar);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_RootTypeId != _RootTypeId_ORIG) {
			statement = string.Format("{0}RootTypeId = {1}", separator, _RootTypeId);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_IsActive != _IsActive_ORIG) {
			statement = string.Format("{0}IsActive = {1}", separator, _IsActive == true ? 1 : 0);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_LocationId != _LocationId_ORIG) {
			// HasValue false writes NULL; otherwise the number's ToString text is inlined.
			statement = string.Format("{0}LocationId = {1}", separator, _LocationId.HasValue ? _LocationId.ToString() : "NULL");
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_RootStateId != _RootStateId_ORIG) {
			statement = string.Format("{0}RootStateId = {1}", separator, _RootStateId.HasValue ? _RootStateId.ToString() : "NULL");
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_StateComments != _StateComments_ORIG) {
			string localVar = StateComments;
			localVar = localVar?.Replace("'", "''");
			statement = localVar == null ? string.Format("{0}StateComments = NULL", separator) : string.Format("{0}StateComments = '{1}'", separator, localVar);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_NeedsAttention != _NeedsAttention_ORIG) {
			statement = string.Format("{0}NeedsAttention = {1}", separator, _NeedsAttention == true ? 1 : 0);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_AttentionComments != _AttentionComments_ORIG) {
			string localVar = AttentionComments;
			localVar = localVar?.Replace("'", "''");
			statement = localVar == null ? string.Format("{0}AttentionComments = NULL", separator) : string.Format("{0}AttentionComments = '{1}'", separator, localVar);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_SupervisorInstructions != _SupervisorInstructions_ORIG) {
			string localVar = SupervisorInstructions;
			localVar = localVar?.Replace("'", "''");
			statement = localVar == null ? string.Format("{0}SupervisorInstructions = NULL", separator) : string.Format("{0}SupervisorInstructions = '{1}'", separator, localVar);
			separator = ",";
			sqlUpdateString += statement;
		}

		if (_WorkerComments != _WorkerComments_ORIG) {
			string localVar = WorkerComments;
			localVar = localVar?.Replace("'", "''");
			statement = localVar == null ? string.Format("{0}WorkerComments = NULL", separator) : string.Format("{0}WorkerComments = '{1}'", separator, localVar);
			separator = ",";
			sqlUpdateString += statement;
		}

		sqlUpdateString += " ";
		sqlUpdateString += where;

		if (separator.Length > 0) {
			retVal = database.ExecuteUpdate(sqlUpdateString) > 0;
		}

		return retVal;
	}

	/// <summary>
	/// Counts rows whose key equals the current RootId, not the snapshot key, and inserts when the
	/// count is zero, otherwise updates. After an insert that reports a valid identity, that
	/// identity becomes both RootId and its snapshot. The update path wraps the bool in
	/// InsertResults with a row count of 1 or 0, so an object with nothing to write also reports 1.
	/// </summary>
	public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database) {
		CommonLibrary.Database.InsertResults results = null;
		bool insertFlag = true;

		string sql = string.Format("SELECT COUNT(*) FROM Root ");
		sql += " WHERE ";
		sql += string.Format(string.Format("RootId = {0} ", RootId));
		System.Data.DataTable dataTable = database.ExecuteSelect(sql);

		if (dataTable.Rows.Count > 0) {
			// COUNT(*) comes back as a single cell, converted to int. An empty result table leaves
			// insertFlag true.
			insertFlag = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
		}

		if (insertFlag) {
			results = Insert(database);
			if (results != null && results.IdentityValid()) {
				this._RootId = (int)results.Identity32;
				this._RootId_ORIG = this._RootId;
			}
			if (results != null && results.RowCount > 0) {
				this.dirty = false;
			}
		} else {
			if (this.Update(database)) {
				results = new CommonLibrary.Database.InsertResults(1, null);
				this.dirty = false;
			} else {
				results = new CommonLibrary.Database.InsertResults(0, null);
			}
		}

		return results;
	}

	/// <summary>
	/// Throws when no database is stored; otherwise it delegates to InsertOrUpdate(database).
	/// </summary>
	public CommonLibrary.Database.InsertResults InsertOrUpdate() {
		CommonLibrary.Database.InsertResults results = null;

		if (mySQLObject != null) {
			results = InsertOrUpdate(mySQLObject);
		} else {
			throw new System.Exception("SQLObject is null");
		}

		return results;
	}

	/// <summary>
	/// Always returns a full statement, using the snapshot key when one was loaded or written and
	/// the current RootId otherwise. The length check in Delete therefore always passes.
	/// </summary>
	public string CreateDelete() {
		string retVal = "DELETE FROM Root ";
		string statement = "";

		retVal += " WHERE ";

		statement = string.Format("RootId = {0}", _RootId_ORIG != Constants.UNDEFINEDINT ? _RootId_ORIG : _RootId);
		retVal += statement;

		return retVal;
	}

	/// <summary>
	/// Returns whether at least one row was removed. The object's values, flags and snapshots are
	/// not changed, so it can still be inserted again from memory.
	/// </summary>
	public bool Delete(CommonLibrary.Database.Database database) {
		bool recordsAffected = true;
		string dmlStatement = this.CreateDelete();

		if (dmlStatement.Length > 0) {
			recordsAffected = database.ExecuteDelete(dmlStatement) > 0;
		}

		return recordsAffected;
	}

	/// <summary>
	/// Throws when no database is stored; otherwise it deletes by key through Delete(database).
	/// </summary>
	public bool Delete() {
		bool retVal = false;

		if (mySQLObject != null) {
			retVal = this.Delete(mySQLObject);
		} else {
			throw new System.Exception("SQLObject is null");
		}

		return retVal;
	}

	/// <summary>
	/// The format adds the WHERE keyword itself, so where holds only the condition. This is unlike
	/// Update(database, where), which expects the keyword in the argument. The statement is never
	/// empty, so the length check always passes.
	/// </summary>
	public static bool Delete(CommonLibrary.Database.Database database, string where) {
		bool recordsAffected = true;

		string dmlStatement = string.Format("DELETE FROM Root WHERE {0}", where);

		if (dmlStatement.Length > 0) {
			recordsAffected = database.ExecuteDelete(dmlStatement) > 0;
		}

		return recordsAffected;
	}

	/// <summary>
	/// Uses the stored database and delegates to the static overload with the same condition text.
	/// </summary>
	public bool Delete(string where) {
		bool retVal = false;

		if (mySQLObject != null) {
			retVal = Delete(mySQLObject, where);
		} else {
			throw new System.Exception("SQLObject is null");
		}

		return retVal;
	}
}
