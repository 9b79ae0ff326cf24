/*
 * Maps one row of vTask to an object with one property per column, and turns that object back into
 * SQL text for select, insert, update and delete through a CommonLibrary.Database.Database
 * instance. Each column keeps three pieces of state: its current value, an _ORIG copy taken when
 * the row was loaded or last written, and a per-column dirty flag that every property setter sets.
 * CreateInsert and CreateUpdate build their statements from the dirty flags, while
 * Update(database, where) compares current values with the _ORIG copies. After a successful Insert
 * or UpdateNoWhereClause the flags are cleared and the copies refreshed, and ResetRecord rolls
 * back to those copies. Rows are read from a DataRow through ResolveColumns, which can find this
 * type's columns inside a wider joined result, and values are written into the SQL as literals
 * with single quotes doubled in strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
/// <summary>
/// Instances returned by SelectOne or SelectMany carry the database they were read from, so the
/// parameterless Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause and Delete overloads work
/// on them. Instances from the default constructor or the DataRow-only constructor have no
/// database, and those overloads throw.
/// </summary>
public class vTask
{

#region DataColumnNames

/// <summary>
/// Order matters. ResolveColumns looks for these names as a consecutive run of source columns in
/// exactly this order, and also uses the list as its fallback mapping. Adding or reordering a name
/// here must be matched by the column order the queries return and by every per-column block below.
/// </summary>
private string[] ColumnNames = { "TaskId","RootId","ComponentTypeId","TaskGroupInstanceId","PerformTime","PartId","Comments","Quantity","RemoveComments","IsRepair","Part","TaskGroupInstance","Workers" };
#endregion

public static readonly int CommentsMaxLength = -1;
public static readonly int RemoveCommentsMaxLength = -1;
public static readonly int PartMaxLength = -1;
public static readonly int TaskGroupInstanceMaxLength = -1;
public static readonly int WorkersMaxLength = -1;



#region State Members

// Private state flags
private bool dirty = false;
/// <summary>
/// Set by any property setter. CreateUpdate recomputes it from the per-column flags, and Insert,
/// UpdateNoWhereClause and ResetRecord clear it.
/// </summary>
private bool Dirty
{
	get { return dirty; }
}
private bool markForDelete = false;
private bool MarkForDelete
{
	get { return markForDelete; }
	set { markForDelete = value; }
}
/// <summary>
/// Database used by the parameterless overloads. It is set by the database constructors, carried
/// over by the copy constructor and assigned by SelectOne and SelectMany. It stays null after the
/// default or DataRow-only constructor.
/// </summary>
private CommonLibrary.Database.Database mySQLObject = null;
#endregion

#region PublicMembers

/// <summary>
/// Starts at Constants.UNDEFINEDINT and keeps that value if the source row has no TaskId column.
/// Once TaskIdDirty is set, CreateInsert writes whatever value is held, with no check for that
/// sentinel.
/// </summary>
private int _TaskId = Constants.UNDEFINEDINT;
/// <summary>
/// Value as last loaded or successfully written. Update(database, where) compares _TaskId against
/// it, and ResetRecord copies it back. Every column below follows the same current, _ORIG and
/// dirty-flag pattern.
/// </summary>
private int _TaskId_ORIG = Constants.UNDEFINEDINT;
private bool TaskIdDirty = false;
public int TaskId
{
	get
	{
		return _TaskId;
	}
	// Marks the column dirty even when the new value equals the old one, so CreateInsert and
	// CreateUpdate will include it. Update(database, where) would skip such a column because it
	// compares values instead of flags.
	set
	{
		_TaskId = value;
		dirty = true;
		TaskIdDirty = true;
	}
}


/// <summary>
/// Null is a real value here, not "unset". The insert and update builders write it as SQL null or
/// NULL.
/// </summary>
private int? _RootId = null;
private int? _RootId_ORIG = null;
private bool RootIdDirty = false;
public int? RootId
{
	get
	{
		return _RootId;
	}
	set
	{
		_RootId = value;
		dirty = true;
		RootIdDirty = true;
	}
}


private int _ComponentTypeId = Constants.UNDEFINEDINT;
private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
private bool ComponentTypeIdDirty = false;
public int ComponentTypeId
{
	get
	{
		return _ComponentTypeId;
	}
	set
	{
		_ComponentTypeId = value;
		dirty = true;
		ComponentTypeIdDirty = true;
	}
}


private int? _TaskGroupInstanceId = null;
private int? _TaskGroupInstanceId_ORIG = null;
private bool TaskGroupInstanceIdDirty = false;
public int? TaskGroupInstanceId
{
	get
	{
		return _TaskGroupInstanceId;
	}
	set
	{
		_TaskGroupInstanceId = value;
		dirty = true;
		TaskGroupInstanceIdDirty = true;
	}
}


/// <summary>
/// Written as quoted text in yyyy-MM-ddTHH:mm:ss.fff form with millisecond precision. The
/// DateTime's Kind is not written out, so no time-zone conversion takes place.
/// </summary>
private DateTime? _PerformTime = null;
private DateTime? _PerformTime_ORIG = null;
private bool PerformTimeDirty = false;
public DateTime? PerformTime
{
	get
	{
		return _PerformTime;
	}
	set
	{
		_PerformTime = value;
		dirty = true;
		PerformTimeDirty = true;
	}
}


private int? _PartId = null;
private int? _PartId_ORIG = null;
private bool PartIdDirty = false;
public int? PartId
{
	get
	{
		return _PartId;
	}
	set
	{
		_PartId = value;
		dirty = true;
		PartIdDirty = true;
	}
}


private string _Comments = null;
private string _Comments_ORIG = null;
public string Comments
{
	get
	{
		return _Comments;
	}
	set
	{
		// Unlike the non-string setters, this one passes the incoming value through
		// StringExtention.Left before storing it. Values loaded from a DataRow or by the copy
		// constructor go straight into the field and skip this call.
		_Comments = StringExtention.Left(value, -1);
		dirty = true;
		CommentsDirty = true;
	}
}
private bool CommentsDirty = false;


/// <summary>
/// Every SQL builder formats this with the invariant culture, so 2.5 is written as 2.5 and not 2,5
/// under cultures that use a comma decimal separator.
/// </summary>
private double? _Quantity = null;
private double? _Quantity_ORIG = null;
private bool QuantityDirty = false;
public double? Quantity
{
	get
	{
		return _Quantity;
	}
	set
	{
		_Quantity = value;
		dirty = true;
		QuantityDirty = true;
	}
}


private string _RemoveComments = null;
private string _RemoveComments_ORIG = null;
public string RemoveComments
{
	get
	{
		return _RemoveComments;
	}
	set
	{
		_RemoveComments = StringExtention.Left(value, -1);
		dirty = true;
		RemoveCommentsDirty = true;
	}
}
private bool RemoveCommentsDirty = false;


/// <summary>
/// Three states reach the SQL: true becomes 1, false becomes 0 and null becomes NULL.
/// </summary>
private bool? _IsRepair = null;
private bool? _IsRepair_ORIG = null;
private bool IsRepairDirty = false;
public bool? IsRepair
{
	get
	{
		return _IsRepair;
	}
	set
	{
		_IsRepair = value;
		dirty = true;
		IsRepairDirty = true;
	}
}


private string _Part = null;
private string _Part_ORIG = null;
public string Part
{
	get
	{
		return _Part;
	}
	set
	{
		_Part = StringExtention.Left(value, -1);
		dirty = true;
		PartDirty = true;
	}
}
private bool PartDirty = false;


private string _TaskGroupInstance = null;
private string _TaskGroupInstance_ORIG = null;
public string TaskGroupInstance
{
	get
	{
		return _TaskGroupInstance;
	}
	set
	{
		_TaskGroupInstance = StringExtention.Left(value, -1);
		dirty = true;
		TaskGroupInstanceDirty = true;
	}
}
private bool TaskGroupInstanceDirty = false;


private string _Workers = null;
private string _Workers_ORIG = null;
public string Workers
{
	get
	{
		return _Workers;
	}
	set
	{
		_Workers = StringExtention.Left(value, -1);
		dirty = true;
		WorkersDirty = true;
	}
}
private bool WorkersDirty = false;

/// <summary>
/// Rolls every column back to its _ORIG copy and clears all flags, so the object again matches the
/// row as loaded or as last written by Insert or UpdateNoWhereClause. Nothing is sent to the
/// database. Example: load Quantity 2, set it to 5, call ResetRecord; Quantity is 2 again and
/// CreateUpdate returns an empty string.
/// </summary>
public void ResetRecord()
{
	_TaskId = _TaskId_ORIG;
	TaskIdDirty = false;
	_RootId = _RootId_ORIG;
	RootIdDirty = false;
	_ComponentTypeId = _ComponentTypeId_ORIG;
	ComponentTypeIdDirty = false;
	_TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
	TaskGroupInstanceIdDirty = false;
	_PerformTime = _PerformTime_ORIG;
	PerformTimeDirty = false;
	_PartId = _PartId_ORIG;
	PartIdDirty = false;
	_Comments = _Comments_ORIG;
	CommentsDirty = false;
	_Quantity = _Quantity_ORIG;
	QuantityDirty = false;
	_RemoveComments = _RemoveComments_ORIG;
	RemoveCommentsDirty = false;
	_IsRepair = _IsRepair_ORIG;
	IsRepairDirty = false;
	_Part = _Part_ORIG;
	PartDirty = false;
	_TaskGroupInstance = _TaskGroupInstance_ORIG;
	TaskGroupInstanceDirty = false;
	_Workers = _Workers_ORIG;
	WorkersDirty = false;
	dirty = false;
	markForDelete = false;
}

#endregion PublicMembers


#region ConstructorLogic

/// <summary>
/// Leaves the two non-nullable ints at Constants.UNDEFINEDINT and everything else null, with no
/// database attached, so the parameterless data-access overloads throw.
/// </summary>
public vTask()
{
}


/// <summary>
/// Starts empty like the default constructor but keeps the database for the parameterless
/// overloads.
/// </summary>
public vTask(CommonLibrary.Database.Database database)
{
	mySQLObject = database;
}
/// <summary>
/// Copies the source's current values and also uses them as the new _ORIG copies, so the copy
/// starts with no dirty flags even if the source had unsaved edits. ResetRecord on the copy returns
/// to these copied values, not to the source's originals. The source's database is carried over as
/// well.
/// </summary>
public vTask(vTask source)
{
	_TaskId = source.TaskId;
	_TaskId_ORIG = _TaskId;
	_RootId = source.RootId;
	_RootId_ORIG = _RootId;
	_ComponentTypeId = source.ComponentTypeId;
	_ComponentTypeId_ORIG = _ComponentTypeId;
	_TaskGroupInstanceId = source.TaskGroupInstanceId;
	_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
	_PerformTime = source.PerformTime;
	_PerformTime_ORIG = _PerformTime;
	_PartId = source.PartId;
	_PartId_ORIG = _PartId;
	_Comments = source.Comments;
	_Comments_ORIG = _Comments;
	_Quantity = source.Quantity;
	_Quantity_ORIG = _Quantity;
	_RemoveComments = source.RemoveComments;
	_RemoveComments_ORIG = _RemoveComments;
	_IsRepair = source.IsRepair;
	_IsRepair_ORIG = _IsRepair;
	_Part = source.Part;
	_Part_ORIG = _Part;
	_TaskGroupInstance = source.TaskGroupInstance;
	_TaskGroupInstance_ORIG = _TaskGroupInstance;
	_Workers = source.Workers;
	_Workers_ORIG = _Workers;
	mySQLObject = source.mySQLObject;
}

/// <summary>
/// Reads each column through the name ResolveColumns mapped it to, assigning fields directly so no
/// dirty flag is set and each _ORIG copy equals the loaded value. A mapped name that is missing
/// from the table leaves that field at its default. Field&lt;int&gt; throws on a DBNull in TaskId
/// or ComponentTypeId, while the nullable and string reads turn DBNull into null. Each alias pairs
/// a column name (Item1) with the source name or prefix to look for (Item2).
/// </summary>
public vTask(DataRow sourceRow, params Tuple<string,string>[] aliases)
{
	string columnName = "";
	Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
	if (columns != null)
	{
		columns.TryGetValue("TaskId", out columnName);
		// DataColumnCollection's string indexer returns null for an unknown name, which is what
		// lets absent columns be skipped instead of throwing.
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskId = sourceRow.Field<int>(columnName);
		}
		_TaskId_ORIG = _TaskId;
		columns.TryGetValue("RootId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RootId = sourceRow.Field<int?>(columnName);
		}
		_RootId_ORIG = _RootId;
		columns.TryGetValue("ComponentTypeId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_ComponentTypeId = sourceRow.Field<int>(columnName);
		}
		_ComponentTypeId_ORIG = _ComponentTypeId;
		columns.TryGetValue("TaskGroupInstanceId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
		}
		_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
		columns.TryGetValue("PerformTime", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PerformTime = sourceRow.Field<DateTime?>(columnName);
		}
		_PerformTime_ORIG = _PerformTime;
		columns.TryGetValue("PartId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PartId = sourceRow.Field<int?>(columnName);
		}
		_PartId_ORIG = _PartId;
		columns.TryGetValue("Comments", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Comments = sourceRow.Field<string>(columnName);
		}
		_Comments_ORIG = _Comments;
		columns.TryGetValue("Quantity", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Quantity = sourceRow.Field<double?>(columnName);
		}
		_Quantity_ORIG = _Quantity;
		columns.TryGetValue("RemoveComments", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RemoveComments = sourceRow.Field<string>(columnName);
		}
		_RemoveComments_ORIG = _RemoveComments;
		columns.TryGetValue("IsRepair", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_IsRepair = sourceRow.Field<bool?>(columnName);
		}
		_IsRepair_ORIG = _IsRepair;
		columns.TryGetValue("Part", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Part = sourceRow.Field<string>(columnName);
		}
		_Part_ORIG = _Part;
		columns.TryGetValue("TaskGroupInstance", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskGroupInstance = sourceRow.Field<string>(columnName);
		}
		_TaskGroupInstance_ORIG = _TaskGroupInstance;
		columns.TryGetValue("Workers", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Workers = sourceRow.Field<string>(columnName);
		}
		_Workers_ORIG = _Workers;
	}
}
/// <summary>
/// Same column mapping as the DataRow-only constructor, plus it keeps the database. The columns !=
/// null branch is always taken, because ResolveColumns returns a new dictionary.
/// </summary>
public vTask(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
{
	string columnName = "";
	Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
	if (columns != null)
	{
		mySQLObject = database;
		columns.TryGetValue("TaskId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskId = sourceRow.Field<int>(columnName);
		}
		_TaskId_ORIG = _TaskId;
		columns.TryGetValue("RootId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RootId = sourceRow.Field<int?>(columnName);
		}
		_RootId_ORIG = _RootId;
		columns.TryGetValue("ComponentTypeId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_ComponentTypeId = sourceRow.Field<int>(columnName);
		}
		_ComponentTypeId_ORIG = _ComponentTypeId;
		columns.TryGetValue("TaskGroupInstanceId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
		}
		_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
		columns.TryGetValue("PerformTime", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PerformTime = sourceRow.Field<DateTime?>(columnName);
		}
		_PerformTime_ORIG = _PerformTime;
		columns.TryGetValue("PartId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PartId = sourceRow.Field<int?>(columnName);
		}
		_PartId_ORIG = _PartId;
		columns.TryGetValue("Comments", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Comments = sourceRow.Field<string>(columnName);
		}
		_Comments_ORIG = _Comments;
		columns.TryGetValue("Quantity", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Quantity = sourceRow.Field<double?>(columnName);
		}
		_Quantity_ORIG = _Quantity;
		columns.TryGetValue("RemoveComments", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RemoveComments = sourceRow.Field<string>(columnName);
		}
		_RemoveComments_ORIG = _RemoveComments;
		columns.TryGetValue("IsRepair", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_IsRepair = sourceRow.Field<bool?>(columnName);
		}
		_IsRepair_ORIG = _IsRepair;
		columns.TryGetValue("Part", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Part = sourceRow.Field<string>(columnName);
		}
		_Part_ORIG = _Part;
		columns.TryGetValue("TaskGroupInstance", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_TaskGroupInstance = sourceRow.Field<string>(columnName);
		}
		_TaskGroupInstance_ORIG = _TaskGroupInstance;
		columns.TryGetValue("Workers", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Workers = sourceRow.Field<string>(columnName);
		}
		_Workers_ORIG = _Workers;
	}
}
/// <summary>
/// Maps each name in ColumnNames to the source column to read. When the table has more columns than
/// ColumnNames, as with a join, it scans for 13 consecutive source columns whose names start, in
/// order, with each column's alias or own name. A mismatch clears the partial map and restarts at
/// ColumnNames[0]. If no full run is found, or the table has 13 or fewer columns, each name maps to
/// its alias or to itself.
/// </summary>
public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
{
	string tableName = "";
	Dictionary<string, string> columnMap = new Dictionary<string, string>();
	if (sourceRow.Table.Columns.Count > ColumnNames.Length)
	{
		int sourceColIndex = 0;
		int sourceColCount = sourceRow.Table.Columns.Count;
		int columnIndex = 0;
		int columnCount = ColumnNames.Length;
		// Example: a 15-column result X, Y, TaskId, RootId and so on through Workers. X fails
		// against TaskId with columnIndex 0, so sourceColIndex moves to 1; Y fails the same way;
		// columns 2 to 14 then match TaskId through Workers, and all 13 entries are kept.
		while (sourceColIndex < sourceColCount && columnIndex < columnCount)
		{
			tableName = GetAlias(aliases, ColumnNames[columnIndex]);
			// StartsWith is a prefix test using the current culture, so a source column named
			// TaskId2 still matches TaskId.
			if (sourceRow.Table.Columns[sourceColIndex].ColumnName.StartsWith(tableName))
			{
				columnMap.Add(ColumnNames[columnIndex], sourceRow.Table.Columns[sourceColIndex].ColumnName);
				sourceColIndex++;
				columnIndex++;
			}
			else
			{
				// After a partial run fails, the current source column is not skipped. It is
				// retried as a possible start by comparing it with TaskId, and only a failure at
				// columnIndex 0 advances the source index.
				if (columnIndex == 0) sourceColIndex++;
				columnIndex = 0;
				columnMap.Clear();
			}

		}
		// A run cut short by the end of the source columns leaves columnIndex below 13. The
		// partial map is dropped so the fallback below applies.
		if (columnIndex != ColumnNames.Length)
		{
			columnMap.Clear();
		}
	}
	if (columnMap.Count == 0)
	{
		foreach (string column in ColumnNames)
		{
			columnMap.Add(column, GetAlias(aliases, column));
		}
	}
	return columnMap;
}
/// <summary>
/// Returns Item2 of the first alias whose Item1 equals columnName exactly (ordinal,
/// case-sensitive), or columnName itself when aliases is null or has no match. Example: the alias
/// ("TaskId", "t_TaskId") turns TaskId into t_TaskId and leaves RootId unchanged.
/// </summary>
public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
{
	if (aliases != null)
	{
		Tuple<string, string>? targetAlias = Array.Find(aliases, x => x.Item1 == columnName);
		columnName = targetAlias != null ? targetAlias.Item2 : columnName;
	}
	return columnName; 
}
#endregion ConstructorLogic

#region DataAccessLogic
/// <summary>
/// Reads the whole of vTask with no WHERE or ORDER BY and wraps only the first row returned, so
/// which row comes back is up to the database. Returns null when the result is empty.
/// </summary>
public static vTask? SelectOne(CommonLibrary.Database.Database database) 
{
	vTask target = null;
	string sql = @"SELECT * FROM vTask";

	System.Data.DataTable selectResult = database.ExecuteSelect(sql);
	if (selectResult.Rows.Count > 0)
	{
		target = new vTask(selectResult.Rows[0]);
		target.mySQLObject = database;
	}
	return target;
}

public static void SelectMax() 
{
}



/// <summary>
/// Where and orderBy are inserted into the SQL exactly as given; this method adds the WHERE and
/// ORDER BY keywords, and a rowCount above zero adds TOP n. Example: rowCount 5, where "PartId = 3"
/// and orderBy "PerformTime DESC" give SELECT TOP 5 * FROM vTask WHERE PartId = 3 ORDER BY
/// PerformTime DESC. Each row becomes an object with no dirty flags, bound to the same database.
/// </summary>
public static List<vTask> SelectMany(CommonLibrary.Database.Database database, string where = @"", string orderBy = @"", Int32 rowCount = 0) 
{
	List<vTask> targets = new List<vTask>();
	string sql = @"";
	if(rowCount > 0)
	{
		if(where.Length > 0)
		{
			sql = String.Format(@"SELECT TOP {0} * FROM vTask WHERE {1}", rowCount, where );
		}
		else
		{
			sql = String.Format(@"SELECT TOP {0} * FROM vTask", rowCount);
		}
	}
	else
	{
		if(@where.Length > 0)
		{
			sql = String.Format(@"SELECT * FROM vTask WHERE {0}", where );
		}
		else
		{
			sql = String.Format(@"SELECT * FROM vTask");
		}
	}
	if(orderBy.Length > 0)
	{
		sql += String.Format(@" ORDER BY {0}", orderBy);
	}
	System.Data.DataTable selectResult = database.ExecuteSelect(sql);
	foreach (System.Data.DataRow row in selectResult.Rows)
	{
		vTask target = new vTask(row);
		target.mySQLObject = database;
		targets.Add(target);
	}
	return targets;
}

/// <summary>
/// Lists only columns whose dirty flag is set, leaving the rest out of the statement. The delimiter
/// doubles as a marker that something was added, and an empty string is returned when no column is
/// dirty. Example: after setting TaskId to 7 and Comments to it's, the result is INSERT INTO
/// vTask(TaskId,Comments) VALUES (7,'it''s').
/// </summary>
public string CreateInsert()
{
	string sql = "INSERT INTO vTask";
	string columns = "(";
	string values = " VALUES (";
	string delimiter = "";
	if (TaskIdDirty == true)
	{
		columns += String.Format("{0}TaskId", delimiter);
		values += String.Format("{0}{1}", delimiter, TaskId);
		delimiter = ",";
	}
	if (RootIdDirty == true)
	{
		columns += String.Format("{0}RootId", delimiter);
		if (RootId == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format("{0}{1}", delimiter, RootId);
		}
		delimiter = ",";
	}
	if (ComponentTypeIdDirty == true)
	{
		columns += String.Format("{0}ComponentTypeId", delimiter);
		values += String.Format("{0}{1}", delimiter, ComponentTypeId);
		delimiter = ",";
	}
	if (TaskGroupInstanceIdDirty == true)
	{
		columns += String.Format("{0}TaskGroupInstanceId", delimiter);
		if (TaskGroupInstanceId == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format("{0}{1}", delimiter, TaskGroupInstanceId);
		}
		delimiter = ",";
	}
	if (PerformTimeDirty == true)
	{
		columns += String.Format("{0}PerformTime", delimiter);
		if (PerformTime == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format("{0}'{1}'", delimiter, PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
		}
		delimiter = ",";
	}
	if (PartIdDirty == true)
	{
		columns += String.Format("{0}PartId", delimiter);
		if (PartId == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format("{0}{1}", delimiter, PartId);
		}
		delimiter = ",";
	}
	if (CommentsDirty == true)
	{
		columns += String.Format("{0}Comments", delimiter);
		string commentsVal = Comments;
		// The ?. operator keeps null as null, so the next line can write SQL null instead of a
		// quoted string.
		commentsVal = commentsVal?.Replace("'", "''");
		values += commentsVal == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, commentsVal);
		delimiter = ",";
	}
	if (QuantityDirty == true)
	{
		columns += String.Format("{0}Quantity", delimiter);
		if (Quantity == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, Quantity);
		}
		delimiter = ",";
	}
	if (RemoveCommentsDirty == true)
	{
		columns += String.Format("{0}RemoveComments", delimiter);
		string removeCommentsVal = RemoveComments;
		removeCommentsVal = removeCommentsVal?.Replace("'", "''");
		values += removeCommentsVal == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, removeCommentsVal);
		delimiter = ",";
	}
	if (IsRepairDirty == true)
	{
		columns += String.Format("{0}IsRepair", delimiter);
		if (IsRepair == null)
		{
			values += String.Format("{0}null",delimiter);
		}
		else
		{
			values += String.Format("{0}{1}", delimiter, IsRepair == true ? 1 : 0);
		}
		delimiter = ",";
	}
	if (PartDirty == true)
	{
		columns += String.Format("{0}Part", delimiter);
		string partVal = Part;
		partVal = partVal?.Replace("'", "''");
		values += partVal == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, partVal);
		delimiter = ",";
	}
	if (TaskGroupInstanceDirty == true)
	{
		columns += String.Format("{0}TaskGroupInstance", delimiter);
		string taskGroupInstanceVal = TaskGroupInstance;
		taskGroupInstanceVal = taskGroupInstanceVal?.Replace("'", "''");
		values += taskGroupInstanceVal == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, taskGroupInstanceVal);
		delimiter = ",";
	}
	if (WorkersDirty == true)
	{
		columns += String.Format("{0}Workers", delimiter);
		string workersVal = Workers;
		workersVal = workersVal?.Replace("'", "''");
		values += workersVal == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, workersVal);
		delimiter = ",";
	}
	sql += columns + ")";
	sql += values + ")";
	return delimiter.Length > 0 ? sql : "";
}
/// <summary>
/// Runs the statement only when CreateInsert produced one; with no dirty columns it returns null
/// without touching the database. When the reported row count is above zero, it clears every flag
/// and snapshots current values into the _ORIG copies, so a later CreateUpdate returns empty and
/// Update(database, where) finds no changes. A zero-row or null result leaves every flag set.
/// </summary>
public InsertResults Insert(CommonLibrary.Database.Database database)
{
	InsertResults results = null;
	string sqlInsert = CreateInsert();
	if (sqlInsert.Length > 0)
	{
		results = database.ExecuteInsert(sqlInsert);
		if (((results != null) && (results.RowCount > 0)))
		{
			dirty = false;
			TaskIdDirty = false;
			RootIdDirty = false;
			ComponentTypeIdDirty = false;
			TaskGroupInstanceIdDirty = false;
			PerformTimeDirty = false;
			PartIdDirty = false;
			CommentsDirty = false;
			QuantityDirty = false;
			RemoveCommentsDirty = false;
			IsRepairDirty = false;
			PartDirty = false;
			TaskGroupInstanceDirty = false;
			WorkersDirty = false;
			_TaskId_ORIG = _TaskId;
			_RootId_ORIG = _RootId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_PerformTime_ORIG = _PerformTime;
			_PartId_ORIG = _PartId;
			_Comments_ORIG = _Comments;
			_Quantity_ORIG = _Quantity;
			_RemoveComments_ORIG = _RemoveComments;
			_IsRepair_ORIG = _IsRepair;
			_Part_ORIG = _Part;
			_TaskGroupInstance_ORIG = _TaskGroupInstance;
			_Workers_ORIG = _Workers;
		}
	}
	return results;
}
/// <summary>
/// Uses the database attached at construction or selection, and throws when none is attached.
/// </summary>
public InsertResults Insert()
{
	InsertResults results = null;
	if (mySQLObject != null)
	{
		results = Insert(mySQLObject);
	}
	else{
		throw new System.Exception("SQLObject is null");
	}
	return results;
}
/// <summary>
/// Builds UPDATE vTask SET from the dirty-flagged columns with no WHERE clause, so running it
/// affects every row in vTask. It also changes state: dirty is cleared and set again only when some
/// column flag is set, so a call with no flagged columns leaves dirty false and returns an empty
/// string. Example: with only QuantityDirty set and Quantity 2.5, the result is UPDATE vTask SET
/// Quantity = 2.5.
/// </summary>
public string CreateUpdate()
{
	string sql = "";
	if (dirty == true)
	{
		// Cleared first so that, after the blocks below, the outer flag reflects only the
		// per-column flags.
		dirty = false;
		string delimiter = "";
		string columnSql = "";
		sql = "UPDATE vTask SET ";
		if (TaskIdDirty == true)
		{
			dirty = true;
			columnSql = String.Format("{0}TaskId = {1}", delimiter, TaskId);
			delimiter = ",";
			sql += columnSql;
		}
		if (RootIdDirty == true)
		{
			dirty = true;
			if(RootId == null)
			{
				columnSql = String.Format("{0}RootId = NULL", delimiter, RootId);
			}
			else
			{
				columnSql = String.Format("{0}RootId = {1}", delimiter, RootId);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (ComponentTypeIdDirty == true)
		{
			dirty = true;
			columnSql = String.Format("{0}ComponentTypeId = {1}", delimiter, ComponentTypeId);
			delimiter = ",";
			sql += columnSql;
		}
		if (TaskGroupInstanceIdDirty == true)
		{
			dirty = true;
			if(TaskGroupInstanceId == null)
			{
				columnSql = String.Format("{0}TaskGroupInstanceId = NULL", delimiter, TaskGroupInstanceId);
			}
			else
			{
				columnSql = String.Format("{0}TaskGroupInstanceId = {1}", delimiter, TaskGroupInstanceId);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (PerformTimeDirty == true)
		{
			dirty = true;
			if(PerformTime == null)
			{
				columnSql = String.Format("{0}PerformTime = NULL", delimiter, PerformTime);
			}
			else
			{
				columnSql = String.Format("{0}PerformTime = '{1}'", delimiter, PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (PartIdDirty == true)
		{
			dirty = true;
			if(PartId == null)
			{
				columnSql = String.Format("{0}PartId = NULL", delimiter, PartId);
			}
			else
			{
				columnSql = String.Format("{0}PartId = {1}", delimiter, PartId);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (CommentsDirty == true)
		{
			dirty = true;
			if(Comments == null)
			{
				columnSql = String.Format("{0}Comments = NULL", delimiter, Comments);
			}
			else
			{
				string commentsVal = Comments;
				// Comments is known to be non-null in this branch, so a plain Replace is used.
				// Doubling the quotes keeps the text inside one SQL string literal.
				commentsVal = commentsVal.Replace("'", "''");
				columnSql = String.Format("{0}Comments = '{1}'", delimiter, commentsVal);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (QuantityDirty == true)
		{
			dirty = true;
			if(Quantity == null)
			{
				columnSql = String.Format("{0}Quantity = NULL", delimiter, Quantity);
			}
			else
			{
				columnSql = String.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delimiter, Quantity);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (RemoveCommentsDirty == true)
		{
			dirty = true;
			if(RemoveComments == null)
			{
				columnSql = String.Format("{0}RemoveComments = NULL", delimiter, RemoveComments);
			}
			else
			{
				string removeCommentsVal = RemoveComments;
				removeCommentsVal = removeCommentsVal.Replace("'", "''");
				columnSql = String.Format("{0}RemoveComments = '{1}'", delimiter, removeCommentsVal);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (IsRepairDirty == true)
		{
			dirty = true;
			if(IsRepair == null)
			{
				columnSql = String.Format("{0}IsRepair = NULL", delimiter, IsRepair);
			}
			else
			{
				columnSql = String.Format("{0}IsRepair = {1}", delimiter, IsRepair == true ? 1 : 0);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (PartDirty == true)
		{
			dirty = true;
			if(Part == null)
			{
				columnSql = String.Format("{0}Part = NULL", delimiter, Part);
			}
			else
			{
				string partVal = Part;
				partVal = partVal.Replace("'", "''");
				columnSql = String.Format("{0}Part = '{1}'", delimiter, partVal);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (TaskGroupInstanceDirty == true)
		{
			dirty = true;
			if(TaskGroupInstance == null)
			{
				columnSql = String.Format("{0}TaskGroupInstance = NULL", delimiter, TaskGroupInstance);
			}
			else
			{
				string taskGroupInstanceVal = TaskGroupInstance;
				taskGroupInstanceVal = taskGroupInstanceVal.Replace("'", "''");
				columnSql = String.Format("{0}TaskGroupInstance = '{1}'", delimiter, taskGroupInstanceVal);
			}
			delimiter = ",";
			sql += columnSql;
		}
		if (WorkersDirty == true)
		{
			dirty = true;
			if(Workers == null)
			{
				columnSql = String.Format("{0}Workers = NULL", delimiter, Workers);
			}
			else
			{
				string workersVal = Workers;
				workersVal = workersVal.Replace("'", "''");
				columnSql = String.Format("{0}Workers = '{1}'", delimiter, workersVal);
			}
			delimiter = ",";
			sql += columnSql;
		}
	}
	if(dirty == false)
	{
		sql = "";
	}
	return sql;
}
/// <summary>
/// Returns true without contacting the database when CreateUpdate yields nothing. Otherwise true
/// means the database reported at least one changed row, after which flags are cleared and _ORIG
/// copies refreshed as in Insert. A false result keeps the edits flagged.
/// </summary>
public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
{
	bool result = true;
	string sqlUpdate = CreateUpdate();
	if (sqlUpdate.Length > 0)
	{
		result = (database.ExecuteUpdate(sqlUpdate) > 0);
		if (result == true)
		{
			dirty = false;
			TaskIdDirty = false;
			RootIdDirty = false;
			ComponentTypeIdDirty = false;
			TaskGroupInstanceIdDirty = false;
			PerformTimeDirty = false;
			PartIdDirty = false;
			CommentsDirty = false;
			QuantityDirty = false;
			RemoveCommentsDirty = false;
			IsRepairDirty = false;
			PartDirty = false;
			TaskGroupInstanceDirty = false;
			WorkersDirty = false;
			_TaskId_ORIG = _TaskId;
			_RootId_ORIG = _RootId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_PerformTime_ORIG = _PerformTime;
			_PartId_ORIG = _PartId;
			_Comments_ORIG = _Comments;
			_Quantity_ORIG = _Quantity;
			_RemoveComments_ORIG = _RemoveComments;
			_IsRepair_ORIG = _IsRepair;
			_Part_ORIG = _Part;
			_TaskGroupInstance_ORIG = _TaskGroupInstance;
			_Workers_ORIG = _Workers;
		}
	}
	return result;
}
/// <summary>
/// Throws when no database is attached; otherwise it delegates to the overload above.
/// </summary>
public bool UpdateNoWhereClause()
{
	bool result = false;
	if (mySQLObject != null)
	{
		result = UpdateNoWhereClause(mySQLObject);
	}
	else{
		throw new System.Exception("SQLObject is null");
	}
	return result;
}
/// <summary>
/// Chooses columns by comparing each current value with its _ORIG copy rather than by dirty flags,
/// so a property set back to its loaded value is left out. The where text is appended after one
/// space exactly as given, so it has to carry its own WHERE keyword, whereas the static Delete adds
/// the keyword itself. Example: after Quantity goes from 2 to 2.5, where "WHERE TaskId = 7" gives
/// UPDATE vTask SET Quantity = 2.5 WHERE TaskId = 7.
/// </summary>
public bool Update(CommonLibrary.Database.Database database, string where)
{
	bool result = true;
	string delimiter = "";
	string columnSql = "";
	string sqlUpdate = "UPDATE vTask SET ";
	if (_TaskId != _TaskId_ORIG)
	{
		columnSql = String.Format("{0}TaskId = {1}", delimiter, TaskId);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	// Comparisons on nullable columns are lifted: null against null counts as unchanged, and null
	// against a value counts as changed.
	if (_RootId != _RootId_ORIG)
	{
		columnSql = String.Format("{0}RootId = {1}", delimiter, RootId?.ToString() ?? "NULL");
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_ComponentTypeId != _ComponentTypeId_ORIG)
	{
		columnSql = String.Format("{0}ComponentTypeId = {1}", delimiter, ComponentTypeId);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
	{
		columnSql = String.Format("{0}TaskGroupInstanceId = {1}", delimiter, TaskGroupInstanceId?.ToString() ?? "NULL");
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_PerformTime != _PerformTime_ORIG)
	{
		columnSql = PerformTime == null ? String.Format("{0}PerformTime = NULL", delimiter) : String.Format("{0}PerformTime = '{1}'", delimiter, PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_PartId != _PartId_ORIG)
	{
		columnSql = String.Format("{0}PartId = {1}", delimiter, PartId?.ToString() ?? "NULL");
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	// String != compares content, so an equal string from another instance counts as unchanged.
	if (_Comments != _Comments_ORIG)
	{
		string commentsVal = Comments;
		commentsVal = commentsVal?.Replace("'", "''");
		columnSql = commentsVal == null ? String.Format("{0}Comments = NULL", delimiter) : String.Format("{0}Comments = '{1}'", delimiter, commentsVal);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_Quantity != _Quantity_ORIG)
	{
		columnSql = Quantity == null ? String.Format("{0}Quantity = NULL", delimiter) : String.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delimiter, Quantity);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_RemoveComments != _RemoveComments_ORIG)
	{
		string removeCommentsVal = RemoveComments;
		removeCommentsVal = removeCommentsVal?.Replace("'", "''");
		columnSql = removeCommentsVal == null ? String.Format("{0}RemoveComments = NULL", delimiter) : String.Format("{0}RemoveComments = '{1}'", delimiter, removeCommentsVal);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_IsRepair != _IsRepair_ORIG)
	{
		columnSql = String.Format("{0}IsRepair = {1}", delimiter, IsRepair == null ? "NULL" : (IsRepair == true ? "1" : "0"));
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_Part != _Part_ORIG)
	{
		string partVal = Part;
		partVal = partVal?.Replace("'", "''");
		columnSql = partVal == null ? String.Format("{0}Part = NULL", delimiter) : String.Format("{0}Part = '{1}'", delimiter, partVal);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_TaskGroupInstance != _TaskGroupInstance_ORIG)
	{
		string taskGroupInstanceVal = TaskGroupInstance;
		taskGroupInstanceVal = taskGroupInstanceVal?.Replace("'", "''");
		columnSql = taskGroupInstanceVal == null ? String.Format("{0}TaskGroupInstance = NULL", delimiter) : String.Format("{0}TaskGroupInstance = '{1}'", delimiter, taskGroupInstanceVal);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	if (_Workers != _Workers_ORIG)
	{
		string workersVal = Workers;
		workersVal = workersVal?.Replace("'", "''");
		columnSql = workersVal == null ? String.Format("{0}Workers = NULL", delimiter) : String.Format("{0}Workers = '{1}'", delimiter, workersVal);
		delimiter = ",";
		sqlUpdate += columnSql;
	}
	sqlUpdate += " ";
	sqlUpdate += where;
	// The delimiter is non-empty only if some column was appended. With no changed columns nothing
	// is sent and true is returned.
	if (delimiter.Length > 0)
	{
		result = (database.ExecuteUpdate(sqlUpdate) > 0);
	}
	return result;
}
/// <summary>
/// Counts every row in vTask, not rows matching this object. When the table is empty it inserts;
/// otherwise it runs the WHERE-less update from UpdateNoWhereClause against all existing rows. The
/// update branch reports InsertResults(1) on success or InsertResults(0) on failure. Success
/// includes the case where nothing was dirty and no SQL ran.
/// </summary>
public InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
{
	InsertResults results = null;
	bool needsInsert = true;
	string sql = String.Format("SELECT COUNT(*) FROM vTask ");
	System.Data.DataTable selectResult = database.ExecuteSelect(sql);
	if (selectResult.Rows.Count > 0)
	{
		// A count of 0 selects the insert path; Convert.ToInt32 accepts whichever integer type the
		// provider returns for COUNT(*).
		needsInsert = (Convert.ToInt32(selectResult.Rows[0][0]) == 0);
	}
	if (needsInsert == true)
	{
		results = Insert(database);
		results?.IdentityValid();
		if (((results != null) && (results.RowCount > 0)))
		{
			this.dirty = false;
		}
	}
	else
	{
		if (UpdateNoWhereClause(database))
		{
			results = new InsertResults(1);
			this.dirty = false;
		}
		else
		{
			results = new InsertResults(0);
		}
	}
	return results;
}
/// <summary>
/// Throws when no database is attached; otherwise it delegates to the overload above.
/// </summary>
public InsertResults InsertOrUpdateNoWhereClause()
{
	InsertResults results = null;
	if (mySQLObject != null)
	{
		results = InsertOrUpdateNoWhereClause(mySQLObject);
	}else{
		throw new System.Exception("SQLObject is null");
	};
	return results;
}
/// <summary>
/// The local where is always empty, so this method throws before returning. DeleteNoWhereClause and
/// its parameterless overload therefore pass that exception on without sending any SQL.
/// </summary>
public string CreateDelete()
{
	string sql = "DELETE FROM vTask ";
	string where = "";
	if (where.Length == 0)
	{
		throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
	}
	return sql;
}
public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
{
	bool result = true;
	string sqlDelete = CreateDelete();
	if (sqlDelete.Length > 0)
	{
		result = (database.ExecuteDelete(sqlDelete) > 0);
	}
	return result;
}
public bool DeleteNoWhereClause()
{
	bool result = false;
	if (mySQLObject != null)
	{
		result = DeleteNoWhereClause(mySQLObject);
	}
	else{
		throw new System.Exception("SQLObject is null");
	}
	return result;
}
/// <summary>
/// Adds the WHERE keyword itself, so where holds only the condition: "TaskId = 7" gives DELETE FROM
/// vTask WHERE TaskId = 7. Returns true when the database reports at least one deleted row, and
/// does not change any in-memory object.
/// </summary>
public static bool Delete(CommonLibrary.Database.Database database, string where)
{
	bool result = true;
	string sqlDelete = String.Format("DELETE FROM vTask WHERE {0}", where);
	if (sqlDelete.Length > 0)
	{
		result = (database.ExecuteDelete(sqlDelete) > 0);
	}
	return result;
}
/// <summary>
/// Instance form of the static Delete that uses the attached database. The object's own values play
/// no part in choosing which rows are deleted.
/// </summary>
public bool Delete(string where)
{
	bool result = false;
	if (mySQLObject != null)
	{
		result = Delete(mySQLObject, where);
	}
	else{
		throw new System.Exception("SQLObject is null");
	}
	return result;
}
#endregion
}
}
