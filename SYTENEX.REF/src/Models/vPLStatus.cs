/*
 * Maps rows of vPLStatus to objects and builds the SQL text that reads and writes them through a
 * Database object. SelectOne and SelectMany pass each DataRow to a constructor. That constructor
 * resolves column names with ResolveColumns and GetAlias, then stores each value twice: once as
 * the current value and once as its _ORIG copy. Property setters change the current value and
 * raise both the record-wide dirty flag and a per-column flag. CreateInsert and CreateUpdate turn
 * those flags into INSERT or UPDATE text, while Update(where) compares current values with _ORIG
 * instead. A successful Insert or UpdateNoWhereClause clears the flags and makes the current
 * values the new _ORIG set.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
namespace SYTENEX.REF.Models
{
public class vPLStatus
{	public static readonly int RootNameMaxLength = 50;
	public static readonly int LocationNameMaxLength = 50;
	public static readonly int SequenceNameMaxLength = 50;
	public static readonly int LocationStateNameMaxLength = 50;
	public static readonly int SupervisorCommentsMaxLength = -1;
	public static readonly int OperatorCommentsMaxLength = -1;
	public static readonly int MetricsMaxLength = -1;
	public static readonly int LastRefurbishmentMaxLength = -1;
	/// <summary>
	/// Record-wide change flag. Every property setter raises it, and ResetRecord and a successful
	/// Insert or UpdateNoWhereClause lower it. CreateUpdate recomputes it from the per-column
	/// flags, and the insert/update path also lowers it on success.
	/// </summary>
	private bool dirty = false;
	private bool markForDelete = false;
	/// <summary>
	/// Database used by the parameterless Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause,
	/// DeleteNoWhereClause and Delete overloads, all of which throw when it is null. It is set by
	/// the constructors that take a Database, by the copy constructor, and by SelectOne and
	/// SelectMany after construction.
	/// </summary>
	private Database mySQLObject;
	// RootId 
	private int _RootId = Constants.UNDEFINEDINT;
	private int _RootId_ORIG = Constants.UNDEFINEDINT;
	private bool RootIdDirty = false;
	// RootName 
	private string _RootName = Constants.UNDEFINEDSTRING;
	private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
	private bool RootNameDirty = false;
	// IsActive 
	private bool _IsActive = false;
	private bool _IsActive_ORIG = false;
	private bool IsActiveDirty = false;
	// RootStateId 
	private int? _RootStateId = null;
	private int? _RootStateId_ORIG = null;
	private bool RootStateIdDirty = false;
	// LocationId 
	private int _LocationId = Constants.UNDEFINEDINT;
	private int _LocationId_ORIG = Constants.UNDEFINEDINT;
	private bool LocationIdDirty = false;
	// LocationName 
	private string _LocationName = Constants.UNDEFINEDSTRING;
	private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
	private bool LocationNameDirty = false;
	// SequenceId 
	private int? _SequenceId = null;
	private int? _SequenceId_ORIG = null;
	private bool SequenceIdDirty = false;
	// SequenceName 
	private string _SequenceName = null;
	private string _SequenceName_ORIG = null;
	private bool SequenceNameDirty = false;
	// LocationStateId 
	private int _LocationStateId = Constants.UNDEFINEDINT;
	private int _LocationStateId_ORIG = Constants.UNDEFINEDINT;
	private bool LocationStateIdDirty = false;
	// LocationStateName 
	private string _LocationStateName = null;
	private string _LocationStateName_ORIG = null;
	private bool LocationStateNameDirty = false;
	// TundishFinalSince 
	private DateTime? _TundishFinalSince = null;
	private DateTime? _TundishFinalSince_ORIG = null;
	private bool TundishFinalSinceDirty = false;
	// ReadyForUseSince 
	private DateTime? _ReadyForUseSince = null;
	private DateTime? _ReadyForUseSince_ORIG = null;
	private bool ReadyForUseSinceDirty = false;
	// AimDeskullTime 
	private DateTime? _AimDeskullTime = null;
	private DateTime? _AimDeskullTime_ORIG = null;
	private bool AimDeskullTimeDirty = false;
	// SupervisorComments 
	private string _SupervisorComments = null;
	private string _SupervisorComments_ORIG = null;
	private bool SupervisorCommentsDirty = false;
	// OperatorComments 
	private string _OperatorComments = null;
	private string _OperatorComments_ORIG = null;
	private bool OperatorCommentsDirty = false;
	// Metrics 
	private string _Metrics = null;
	private string _Metrics_ORIG = null;
	private bool MetricsDirty = false;
	// LastRefurbishment 
	private string _LastRefurbishment = null;
	private string _LastRefurbishment_ORIG = null;
	private bool LastRefurbishmentDirty = false;
	private bool Dirty
	{	get { return dirty; }
	}
	private bool MarkForDelete
	{	set	{ markForDelete = value; }
		get	{ return markForDelete; }
	}
	/// <summary>
	/// A setter marks its column dirty even when the new value equals the old one, so CreateInsert
	/// and CreateUpdate still emit that column. Update(where) skips any column whose value matches
	/// its _ORIG copy.
	/// </summary>
	public int RootId
	{	get	{ return _RootId; }
		set
		{	_RootId = value; 
			dirty = true;
			RootIdDirty = true;
		}
	}
	public string RootName
	{	get	{ return _RootName; }
		set
		{	_RootName = value;
			// What later goes into the SQL text is the value Left returned for RootNameMaxLength.
			// Reading the property back therefore gives that result, not the string that was
			// assigned.
			_RootName = _RootName.Left(RootNameMaxLength);
			dirty = true;
			RootNameDirty = true;
		}
	}
	public bool IsActive
	{	get	{ return _IsActive; }
		set
		{	_IsActive = value; 
			dirty = true;
			IsActiveDirty = true;
		}
	}
	/// <summary>
	/// A null here becomes the SQL keyword null in CreateInsert and NULL in both update builders. A
	/// non-null value is written as a bare number.
	/// </summary>
	public int? RootStateId
	{	get	{ return _RootStateId; }
		set
		{	_RootStateId = value; 
			dirty = true;
			RootStateIdDirty = true;
		}
	}
	/// <summary>
	/// Stays at Constants.UNDEFINEDINT until a row or a setter supplies a value. CreateInsert and
	/// CreateUpdate write whatever number is held, including that marker, whenever the flag is set.
	/// </summary>
	public int LocationId
	{	get	{ return _LocationId; }
		set
		{	_LocationId = value; 
			dirty = true;
			LocationIdDirty = true;
		}
	}
	public string LocationName
	{	get	{ return _LocationName; }
		set
		{	_LocationName = value;
			_LocationName = _LocationName.Left(LocationNameMaxLength);
			dirty = true;
			LocationNameDirty = true;
		}
	}
	public int? SequenceId
	{	get	{ return _SequenceId; }
		set
		{	_SequenceId = value; 
			dirty = true;
			SequenceIdDirty = true;
		}
	}
	public string SequenceName
	{	get	{ return _SequenceName; }
		set
		{	_SequenceName = value;
			// Unlike RootName and LocationName, a null SequenceName is written as SQL NULL by
			// CreateInsert, CreateUpdate and Update(where), because each of them tests this column
			// for null before quoting.
			_SequenceName = _SequenceName.Left(SequenceNameMaxLength);
			dirty = true;
			SequenceNameDirty = true;
		}
	}
	public int LocationStateId
	{	get	{ return _LocationStateId; }
		set
		{	_LocationStateId = value; 
			dirty = true;
			LocationStateIdDirty = true;
		}
	}
	public string LocationStateName
	{	get	{ return _LocationStateName; }
		set
		{	_LocationStateName = value;
			_LocationStateName = _LocationStateName.Left(LocationStateNameMaxLength);
			dirty = true;
			LocationStateNameDirty = true;
		}
	}
	/// <summary>
	/// The three DateTime columns are nullable. Each builder writes null or NULL for them, or
	/// otherwise a quoted invariant-culture timestamp.
	/// </summary>
	public DateTime? TundishFinalSince
	{	get	{ return _TundishFinalSince; }
		set
		{	_TundishFinalSince = value; 
			dirty = true;
			TundishFinalSinceDirty = true;
		}
	}
	public DateTime? ReadyForUseSince
	{	get	{ return _ReadyForUseSince; }
		set
		{	_ReadyForUseSince = value; 
			dirty = true;
			ReadyForUseSinceDirty = true;
		}
	}
	public DateTime? AimDeskullTime
	{	get	{ return _AimDeskullTime; }
		set
		{	_AimDeskullTime = value; 
			dirty = true;
			AimDeskullTimeDirty = true;
		}
	}
	public string SupervisorComments
	{	get	{ return _SupervisorComments; }
		set
		{	_SupervisorComments = value;
			_SupervisorComments = _SupervisorComments.Left(SupervisorCommentsMaxLength);
			dirty = true;
			SupervisorCommentsDirty = true;
		}
	}
	public string OperatorComments
	{	get	{ return _OperatorComments; }
		set
		{	_OperatorComments = value;
			_OperatorComments = _OperatorComments.Left(OperatorCommentsMaxLength);
			dirty = true;
			OperatorCommentsDirty = true;
		}
	}
	/// <summary>
	/// Metrics and LastRefurbishment are treated as plain text by this class. They are quoted and
	/// have their single quotes doubled exactly like the two comment columns.
	/// </summary>
	public string Metrics
	{	get	{ return _Metrics; }
		set
		{	_Metrics = value;
			_Metrics = _Metrics.Left(MetricsMaxLength);
			dirty = true;
			MetricsDirty = true;
		}
	}
	public string LastRefurbishment
	{	get	{ return _LastRefurbishment; }
		set
		{	_LastRefurbishment = value;
			_LastRefurbishment = _LastRefurbishment.Left(LastRefurbishmentMaxLength);
			dirty = true;
			LastRefurbishmentDirty = true;
		}
	}
	/// <summary>
	/// Undoes unsaved edits by copying each _ORIG value back and lowering every flag, including
	/// markForDelete. The _ORIG values come from a constructor or the last successful Insert or
	/// UpdateNoWhereClause. Update(where) never moves them, so after that call this method returns
	/// to values from before the update.
	/// </summary>
	public void ResetRecord()
	{	_RootId = _RootId_ORIG;
		RootIdDirty = false;
		_RootName = _RootName_ORIG;
		RootNameDirty = false;
		_IsActive = _IsActive_ORIG;
		IsActiveDirty = false;
		_RootStateId = _RootStateId_ORIG;
		RootStateIdDirty = false;
		_LocationId = _LocationId_ORIG;
		LocationIdDirty = false;
		_LocationName = _LocationName_ORIG;
		LocationNameDirty = false;
		_SequenceId = _SequenceId_ORIG;
		SequenceIdDirty = false;
		_SequenceName = _SequenceName_ORIG;
		SequenceNameDirty = false;
		_LocationStateId = _LocationStateId_ORIG;
		LocationStateIdDirty = false;
		_LocationStateName = _LocationStateName_ORIG;
		LocationStateNameDirty = false;
		_TundishFinalSince = _TundishFinalSince_ORIG;
		TundishFinalSinceDirty = false;
		_ReadyForUseSince = _ReadyForUseSince_ORIG;
		ReadyForUseSinceDirty = false;
		_AimDeskullTime = _AimDeskullTime_ORIG;
		AimDeskullTimeDirty = false;
		_SupervisorComments = _SupervisorComments_ORIG;
		SupervisorCommentsDirty = false;
		_OperatorComments = _OperatorComments_ORIG;
		OperatorCommentsDirty = false;
		_Metrics = _Metrics_ORIG;
		MetricsDirty = false;
		_LastRefurbishment = _LastRefurbishment_ORIG;
		LastRefurbishmentDirty = false;
		dirty = false;
		markForDelete = false;
	}

    /// <summary>
    /// Resolves column names to handle both alias and original column names
    /// Returns dictionary mapping logical column names to actual column names in DataRow
    /// If columns contain a field it uses these names over the alias names
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
			string outString = "";
            // Keys are the logical names from ColumnNames. Values are the names the constructors
            // look up in sourceRow.
            Dictionary<string, string> columnMapping = new Dictionary<string, string>();
			// The prefix search runs only when the row has more columns than the 17 logical names,
			// for example when the view's columns sit among the columns of a join. It looks for 17
			// consecutive source columns whose names start with the aliased logical names, in
			// ColumnNames order.
			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length) {
				int sourceColumn = 0;
				int columnsLength = sourceRow.Table.Columns.Count;
				int logicalColumn = 0;
				int logicalColumnsLength = this.ColumnNames.Length;
				// Worked case: the source columns are A, B, then the 17 view columns. A and B each
				// fail against RootId while logicalColumn is 0, so sourceColumn moves on. From
				// index 2, each column matches the next logical name, and both indexes advance
				// until logicalColumn reaches 17 and the loop stops.
				while (sourceColumn < columnsLength && logicalColumn < logicalColumnsLength) {
					// The alias replaces the logical name before the test, so the prefix check
					// uses the alias whenever one is given for that column.
					outString = GetAlias(aliases, this.ColumnNames[logicalColumn]);
					// StartsWith lets a source name carry a suffix. A column named RootId1, for
					// instance, still maps to RootId.
					if (sourceRow.Table.Columns[sourceColumn].ColumnName.StartsWith(outString)) {
						columnMapping.Add(this.ColumnNames[logicalColumn], sourceRow.Table.Columns[sourceColumn].ColumnName);
						sourceColumn += 1;
						logicalColumn += 1;
					} else {
						// A mismatch in the middle of a run discards the partial mapping and
						// retries the same source column against RootId. Only a mismatch on the
						// first logical name advances the source index, which keeps the loop
						// moving without skipping a possible run start.
						if (logicalColumn == 0) sourceColumn += 1;
						logicalColumn = 0;
						columnMapping.Clear();
					}
				}
				// A run cut off by the end of the row leaves fewer than 17 matches, so the partial
				// mapping is dropped and the fallback below applies.
				if (logicalColumn != this.ColumnNames.Length) {
					columnMapping.Clear();
				}
			}
			// Fallback, also taken when the row has 17 or fewer columns. Each logical name maps to
			// its alias, or to itself, whether or not the row really has that column; the
			// constructors check existence afterwards.
			if (columnMapping.Count == 0) {
				foreach(string columnName in this.ColumnNames) {
					columnMapping.Add(columnName, GetAlias(aliases, columnName));
				}
			}
            
            return columnMapping;
	}
	
	/// <summary>
    /// Gets the database column name for a logical column name, checking aliases first
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
        // Returns the second item of the first pair whose first item equals columnName exactly,
        // using case-sensitive ordinal string equality. With null aliases or no match, the name
        // comes back unchanged. Example: the pair (RootId, rid) gives rid for RootId and leaves
        // RootName as RootName.
        if (aliases != null)
        {
            var alias = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = alias != null ? alias.Item2 : columnName;
        }
        return columnName;
    }
		
	/// <summary>
	/// Logical names in the order ResolveColumns expects them in the source row, and the keys of
	/// its mapping. Being an instance field initializer, it is assigned before any constructor body
	/// runs, which the DataRow constructors rely on when they call ResolveColumns.
	/// </summary>
	private string[] ColumnNames = { "RootId", "RootName", "IsActive", "RootStateId", "LocationId", "LocationName", "SequenceId", "SequenceName", "LocationStateId", "LocationStateName", "TundishFinalSince", "ReadyForUseSince", "AimDeskullTime", "SupervisorComments", "OperatorComments", "Metrics", "LastRefurbishment"};
	
	/// <summary>
	/// Leaves every column at its default and mySQLObject null. Only the overloads that take a
	/// Database can write a record built this way.
	/// </summary>
	public vPLStatus() { }
	public vPLStatus(Database database)
	{
		mySQLObject = database;
	}
	/// <summary>
	/// Copies the values through the source's public getters and makes them this copy's _ORIG
	/// values. The copy therefore starts with no flags raised, even if the source had unsaved
	/// edits. It keeps the same Database reference as the source.
	/// </summary>
	public vPLStatus(vPLStatus source)
	{	_RootId = source.RootId;
		_RootId_ORIG = _RootId;
		_RootName = source.RootName;
		_RootName_ORIG = _RootName;
		_IsActive = source.IsActive;
		_IsActive_ORIG = _IsActive;
		_RootStateId = source.RootStateId;
		_RootStateId_ORIG = _RootStateId;
		_LocationId = source.LocationId;
		_LocationId_ORIG = _LocationId;
		_LocationName = source.LocationName;
		_LocationName_ORIG = _LocationName;
		_SequenceId = source.SequenceId;
		_SequenceId_ORIG = _SequenceId;
		_SequenceName = source.SequenceName;
		_SequenceName_ORIG = _SequenceName;
		_LocationStateId = source.LocationStateId;
		_LocationStateId_ORIG = _LocationStateId;
		_LocationStateName = source.LocationStateName;
		_LocationStateName_ORIG = _LocationStateName;
		_TundishFinalSince = source.TundishFinalSince;
		_TundishFinalSince_ORIG = _TundishFinalSince;
		_ReadyForUseSince = source.ReadyForUseSince;
		_ReadyForUseSince_ORIG = _ReadyForUseSince;
		_AimDeskullTime = source.AimDeskullTime;
		_AimDeskullTime_ORIG = _AimDeskullTime;
		_SupervisorComments = source.SupervisorComments;
		_SupervisorComments_ORIG = _SupervisorComments;
		_OperatorComments = source.OperatorComments;
		_OperatorComments_ORIG = _OperatorComments;
		_Metrics = source.Metrics;
		_Metrics_ORIG = _Metrics;
		_LastRefurbishment = source.LastRefurbishment;
		_LastRefurbishment_ORIG = _LastRefurbishment;
		mySQLObject = source.mySQLObject;
	}
    /// <summary>
    /// Loads each mapped column that the row really has and copies it to _ORIG, leaving all flags
    /// clear; a column missing from the row keeps its field default. Field&lt;int?&gt;,
    /// Field&lt;string&gt; and Field&lt;DateTime?&gt; turn DBNull into null, but Field&lt;int&gt;
    /// and Field&lt;bool&gt; throw on DBNull. RootId, IsActive, LocationId and LocationStateId must
    /// therefore hold values when present.
    /// </summary>
    public vPLStatus(DataRow sourceRow, params Tuple<string, string>[] aliases)
	{
		string outString = "";
		// The map always holds all 17 logical keys, so each TryGetValue below finds a name to look
		// up.
		Dictionary<string, string> columnMap = this.ResolveColumns(sourceRow, aliases);
		if (columnMap != null) {
			columnMap.TryGetValue("RootId", out outString);
			// The DataColumnCollection indexer returns null for a name the table lacks. That is
			// how a missing column is skipped instead of read.
			if (sourceRow.Table.Columns[outString] != null) _RootId = sourceRow.Field<int> (outString);
			_RootId_ORIG = _RootId;
			columnMap.TryGetValue("RootName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _RootName = sourceRow.Field<string> (outString);
			_RootName_ORIG = _RootName;
			columnMap.TryGetValue("IsActive", out outString);
			if (sourceRow.Table.Columns[outString] != null) _IsActive = sourceRow.Field<bool> (outString);
			_IsActive_ORIG = _IsActive;
			columnMap.TryGetValue("RootStateId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _RootStateId = sourceRow.Field<int?> (outString);
			_RootStateId_ORIG = _RootStateId;
			columnMap.TryGetValue("LocationId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationId = sourceRow.Field<int> (outString);
			_LocationId_ORIG = _LocationId;
			columnMap.TryGetValue("LocationName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationName = sourceRow.Field<string> (outString);
			_LocationName_ORIG = _LocationName;
			columnMap.TryGetValue("SequenceId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SequenceId = sourceRow.Field<int?> (outString);
			_SequenceId_ORIG = _SequenceId;
			columnMap.TryGetValue("SequenceName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SequenceName = sourceRow.Field<string> (outString);
			_SequenceName_ORIG = _SequenceName;
			columnMap.TryGetValue("LocationStateId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationStateId = sourceRow.Field<int> (outString);
			_LocationStateId_ORIG = _LocationStateId;
			columnMap.TryGetValue("LocationStateName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationStateName = sourceRow.Field<string> (outString);
			_LocationStateName_ORIG = _LocationStateName;
			columnMap.TryGetValue("TundishFinalSince", out outString);
			if (sourceRow.Table.Columns[outString] != null) _TundishFinalSince = sourceRow.Field<DateTime?> (outString);
			_TundishFinalSince_ORIG = _TundishFinalSince;
			columnMap.TryGetValue("ReadyForUseSince", out outString);
			if (sourceRow.Table.Columns[outString] != null) _ReadyForUseSince = sourceRow.Field<DateTime?> (outString);
			_ReadyForUseSince_ORIG = _ReadyForUseSince;
			columnMap.TryGetValue("AimDeskullTime", out outString);
			if (sourceRow.Table.Columns[outString] != null) _AimDeskullTime = sourceRow.Field<DateTime?> (outString);
			_AimDeskullTime_ORIG = _AimDeskullTime;
			columnMap.TryGetValue("SupervisorComments", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SupervisorComments = sourceRow.Field<string> (outString);
			_SupervisorComments_ORIG = _SupervisorComments;
			columnMap.TryGetValue("OperatorComments", out outString);
			if (sourceRow.Table.Columns[outString] != null) _OperatorComments = sourceRow.Field<string> (outString);
			_OperatorComments_ORIG = _OperatorComments;
			columnMap.TryGetValue("Metrics", out outString);
			if (sourceRow.Table.Columns[outString] != null) _Metrics = sourceRow.Field<string> (outString);
			_Metrics_ORIG = _Metrics;
			columnMap.TryGetValue("LastRefurbishment", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LastRefurbishment = sourceRow.Field<string> (outString);
			_LastRefurbishment_ORIG = _LastRefurbishment;
		}
	}
	/// <summary>
	/// Same loading as the constructor above, but also binds the Database. The parameterless write
	/// overloads then work on the new record without further setup.
	/// </summary>
	public vPLStatus(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
	{
		string outString = "";
		Dictionary<string, string> columnMap = this.ResolveColumns(sourceRow, aliases);
		if (columnMap != null) {
			mySQLObject = database;
			columnMap.TryGetValue("RootId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _RootId = sourceRow.Field<int> (outString);
			_RootId_ORIG = _RootId;
			columnMap.TryGetValue("RootName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _RootName = sourceRow.Field<string> (outString);
			_RootName_ORIG = _RootName;
			columnMap.TryGetValue("IsActive", out outString);
			if (sourceRow.Table.Columns[outString] != null) _IsActive = sourceRow.Field<bool> (outString);
			_IsActive_ORIG = _IsActive;
			columnMap.TryGetValue("RootStateId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _RootStateId = sourceRow.Field<int?> (outString);
			_RootStateId_ORIG = _RootStateId;
			columnMap.TryGetValue("LocationId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationId = sourceRow.Field<int> (outString);
			_LocationId_ORIG = _LocationId;
			columnMap.TryGetValue("LocationName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationName = sourceRow.Field<string> (outString);
			_LocationName_ORIG = _LocationName;
			columnMap.TryGetValue("SequenceId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SequenceId = sourceRow.Field<int?> (outString);
			_SequenceId_ORIG = _SequenceId;
			columnMap.TryGetValue("SequenceName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SequenceName = sourceRow.Field<string> (outString);
			_SequenceName_ORIG = _SequenceName;
			columnMap.TryGetValue("LocationStateId", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationStateId = sourceRow.Field<int> (outString);
			_LocationStateId_ORIG = _LocationStateId;
			columnMap.TryGetValue("LocationStateName", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LocationStateName = sourceRow.Field<string> (outString);
			_LocationStateName_ORIG = _LocationStateName;
			columnMap.TryGetValue("TundishFinalSince", out outString);
			if (sourceRow.Table.Columns[outString] != null) _TundishFinalSince = sourceRow.Field<DateTime?> (outString);
			_TundishFinalSince_ORIG = _TundishFinalSince;
			columnMap.TryGetValue("ReadyForUseSince", out outString);
			if (sourceRow.Table.Columns[outString] != null) _ReadyForUseSince = sourceRow.Field<DateTime?> (outString);
			_ReadyForUseSince_ORIG = _ReadyForUseSince;
			columnMap.TryGetValue("AimDeskullTime", out outString);
			if (sourceRow.Table.Columns[outString] != null) _AimDeskullTime = sourceRow.Field<DateTime?> (outString);
			_AimDeskullTime_ORIG = _AimDeskullTime;
			columnMap.TryGetValue("SupervisorComments", out outString);
			if (sourceRow.Table.Columns[outString] != null) _SupervisorComments = sourceRow.Field<string> (outString);
			_SupervisorComments_ORIG = _SupervisorComments;
			columnMap.TryGetValue("OperatorComments", out outString);
			if (sourceRow.Table.Columns[outString] != null) _OperatorComments = sourceRow.Field<string> (outString);
			_OperatorComments_ORIG = _OperatorComments;
			columnMap.TryGetValue("Metrics", out outString);
			if (sourceRow.Table.Columns[outString] != null) _Metrics = sourceRow.Field<string> (outString);
			_Metrics_ORIG = _Metrics;
			columnMap.TryGetValue("LastRefurbishment", out outString);
			if (sourceRow.Table.Columns[outString] != null) _LastRefurbishment = sourceRow.Field<string> (outString);
			_LastRefurbishment_ORIG = _LastRefurbishment;
		}
	}
	/// <summary>
	/// Selects the whole view with no filter and no order and wraps only the first row. Returns
	/// null when the view is empty; which row comes first is left to the database.
	/// </summary>
	public static vPLStatus SelectOne(Database database)
	{
		vPLStatus selectItem = null;
		string sqlCommand = "SELECT * FROM vPLStatus";
		DataTable selectResults = database.ExecuteSelect(sqlCommand);
		if (selectResults.Rows.Count	> 0)
		{	selectItem = new vPLStatus(selectResults.Rows[0]);
	        // The DataRow constructor used here leaves mySQLObject null, so the database is
	        // attached afterwards.
	        selectItem.mySQLObject = database;
		}
		return selectItem;
	}
  	public static void SelectMax()
  	{
  	}
	/// <summary>
	/// Builds a SELECT with optional TOP, WHERE and ORDER BY. The where and orderBy text are
	/// inserted verbatim, without their keywords, and a rowCount of 0 or less means no TOP.
	/// Example: rowCount 5, where LocationId = 3 and orderBy RootName give SELECT TOP 5 * FROM
	/// vPLStatus WHERE LocationId = 3 ORDER BY RootName.
	/// </summary>
	public static List<vPLStatus> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
	{
		List<vPLStatus> Results = new List<vPLStatus>();
		string sqlCommand = "";
		if (rowCount > 0)
		{
		    sqlCommand = (where.Length > 0) ? $"SELECT TOP {rowCount} * FROM vPLStatus WHERE {where}" : $"SELECT TOP {rowCount} * FROM vPLStatus";
		}
		else
		{
		    sqlCommand = (where.Length > 0) ? $"SELECT * FROM vPLStatus WHERE {where}" : $"SELECT * FROM vPLStatus";
		};
		if (orderBy.Length > 0)
		{	sqlCommand += $" ORDER BY {orderBy}";
		}
		DataTable selectResults = database.ExecuteSelect(sqlCommand);
		foreach (DataRow selectRow in selectResults.Rows)
		{
			vPLStatus selectItem = new vPLStatus(selectRow);
	        // Attached after construction for the same reason as in SelectOne, so each returned
	        // record can use the parameterless write overloads.
	        selectItem.mySQLObject = database;
			Results.Add(selectItem);
		}
		return Results;
	}

	/// <summary>
	/// Lists only the columns whose flag is set, in declaration order, with values in matching
	/// positions. The first listed column gets no comma because the separator starts empty.
	/// Example: after setting only RootId = 7 and IsActive = true, the text is INSERT INTO
	/// vPLStatus(RootId,IsActive) VALUES (7,1).
	/// </summary>
	public string CreateInsert()
	{	string sqlStatement = "INSERT INTO vPLStatus";
		string sqlColumns = "(";
		string sqlValues  = " VALUES (";
		string sqlSeperator = "";
		
		if (RootIdDirty == true)
		{	sqlColumns += $"{sqlSeperator}RootId";
			sqlValues += $"{sqlSeperator}{_RootId}";
 			sqlSeperator = ",";
		}
		if (RootNameDirty == true)
		{	sqlColumns += $"{sqlSeperator}RootName";
			string rootNameString = RootName;
			// Single quotes are doubled so the value stays one SQL literal. For example, the text
			// it's is written as 'it''s'.
			rootNameString = rootNameString.Replace("'", "''");
			sqlValues += $"{sqlSeperator}'{rootNameString}'";
 			sqlSeperator = ",";
		}
		if (IsActiveDirty == true)
		{	sqlColumns += $"{sqlSeperator}IsActive";
			// The bool is written as 1 for true and 0 for false.
			sqlValues += $"{sqlSeperator}{(_IsActive == true ? 1 : 0)}";
 			sqlSeperator = ",";
		}
		if (RootStateIdDirty == true)
		{	sqlColumns += $"{sqlSeperator}RootStateId";
			if (_RootStateId == null)
			{	sqlValues += $"{sqlSeperator}null";
			}
			else
			{	sqlValues += $"{sqlSeperator}{_RootStateId}";
			}
 			sqlSeperator = ",";
		}
		if (LocationIdDirty == true)
		{	sqlColumns += $"{sqlSeperator}LocationId";
			sqlValues += $"{sqlSeperator}{_LocationId}";
 			sqlSeperator = ",";
		}
		if (LocationNameDirty == true)
		{	sqlColumns += $"{sqlSeperator}LocationName";
			string locationNameString = LocationName;
			locationNameString = locationNameString.Replace("'", "''");
			sqlValues += $"{sqlSeperator}'{locationNameString}'";
 			sqlSeperator = ",";
		}
		if (SequenceIdDirty == true)
		{	sqlColumns += $"{sqlSeperator}SequenceId";
			if (_SequenceId == null)
			{	sqlValues += $"{sqlSeperator}null";
			}
			else
			{	sqlValues += $"{sqlSeperator}{_SequenceId}";
			}
 			sqlSeperator = ",";
		}
		if (SequenceNameDirty == true)
		{	sqlColumns += $"{sqlSeperator}SequenceName";
			string sequenceNameString = SequenceName;
			// For the nullable text columns, ?. lets a null pass through Replace. The test after
			// it then writes the bare keyword null instead of a quoted string.
			sequenceNameString = sequenceNameString?.Replace("'", "''");
			sqlValues += sequenceNameString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{sequenceNameString}'";
 			sqlSeperator = ",";
		}
		if (LocationStateIdDirty == true)
		{	sqlColumns += $"{sqlSeperator}LocationStateId";
			sqlValues += $"{sqlSeperator}{_LocationStateId}";
 			sqlSeperator = ",";
		}
		if (LocationStateNameDirty == true)
		{	sqlColumns += $"{sqlSeperator}LocationStateName";
			string locationStateNameString = LocationStateName;
			locationStateNameString = locationStateNameString?.Replace("'", "''");
			sqlValues += locationStateNameString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{locationStateNameString}'";
 			sqlSeperator = ",";
		}
		if (TundishFinalSinceDirty == true)
		{	sqlColumns += $"{sqlSeperator}TundishFinalSince";
			if (_TundishFinalSince == null)
			{	sqlValues += $"{sqlSeperator}null";
			}
			else
			{	sqlValues += $"{sqlSeperator}'{_TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			}
 			sqlSeperator = ",";
		}
		if (ReadyForUseSinceDirty == true)
		{	sqlColumns += $"{sqlSeperator}ReadyForUseSince";
			if (_ReadyForUseSince == null)
			{	sqlValues += $"{sqlSeperator}null";
			}
			else
			{	sqlValues += $"{sqlSeperator}'{_ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			}
 			sqlSeperator = ",";
		}
		if (AimDeskullTimeDirty == true)
		{	sqlColumns += $"{sqlSeperator}AimDeskullTime";
			if (_AimDeskullTime == null)
			{	sqlValues += $"{sqlSeperator}null";
			}
			else
			{	sqlValues += $"{sqlSeperator}'{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			}
 			sqlSeperator = ",";
		}
		if (SupervisorCommentsDirty == true)
		{	sqlColumns += $"{sqlSeperator}SupervisorComments";
			string supervisorCommentsString = SupervisorComments;
			supervisorCommentsString = supervisorCommentsString?.Replace("'", "''");
			sqlValues += supervisorCommentsString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{supervisorCommentsString}'";
 			sqlSeperator = ",";
		}
		if (OperatorCommentsDirty == true)
		{	sqlColumns += $"{sqlSeperator}OperatorComments";
			string operatorCommentsString = OperatorComments;
			operatorCommentsString = operatorCommentsString?.Replace("'", "''");
			sqlValues += operatorCommentsString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{operatorCommentsString}'";
 			sqlSeperator = ",";
		}
		if (MetricsDirty == true)
		{	sqlColumns += $"{sqlSeperator}Metrics";
			string metricsString = Metrics;
			metricsString = metricsString?.Replace("'", "''");
			sqlValues += metricsString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{metricsString}'";
 			sqlSeperator = ",";
		}
		if (LastRefurbishmentDirty == true)
		{	sqlColumns += $"{sqlSeperator}LastRefurbishment";
			string lastRefurbishmentString = LastRefurbishment;
			lastRefurbishmentString = lastRefurbishmentString?.Replace("'", "''");
			sqlValues += lastRefurbishmentString == null ? $"{sqlSeperator}null" : $"{sqlSeperator}'{lastRefurbishmentString}'";
 			sqlSeperator = ",";
		}
 		sqlStatement += sqlColumns + ")";
		sqlStatement += sqlValues + ")";
		// The separator becomes non-empty at the first flagged column, so it doubles as the test
		// for whether anything was listed. With no flag set, an empty string is returned.
		return sqlSeperator.Length > 0 ? sqlStatement : "";
	}
	/// <summary>
	/// Runs CreateInsert and returns null without calling the database when nothing is flagged.
	/// Only when the result reports at least one row does it lower every flag and take the current
	/// values as the new _ORIG set.
	/// </summary>
	public InsertResults Insert(Database database)
	{	InsertResults results = null;
		string sqlStatement = CreateInsert();
        if (sqlStatement.Length > 0)
		{	results = database.ExecuteInsert(sqlStatement);
			// A null result or a row count of zero leaves the flags and _ORIG untouched, so the
			// same INSERT can be rebuilt and retried.
			if (results != null && results.RowCount > 0)
			{	dirty = false;
				RootIdDirty = false;
				RootNameDirty = false;
				IsActiveDirty = false;
				RootStateIdDirty = false;
				LocationIdDirty = false;
				LocationNameDirty = false;
				SequenceIdDirty = false;
				SequenceNameDirty = false;
				LocationStateIdDirty = false;
				LocationStateNameDirty = false;
				TundishFinalSinceDirty = false;
				ReadyForUseSinceDirty = false;
				AimDeskullTimeDirty = false;
				SupervisorCommentsDirty = false;
				OperatorCommentsDirty = false;
				MetricsDirty = false;
				LastRefurbishmentDirty = false;
				_RootId_ORIG = _RootId;
				_RootName_ORIG = _RootName;
				_IsActive_ORIG = _IsActive;
				_RootStateId_ORIG = _RootStateId;
				_LocationId_ORIG = _LocationId;
				_LocationName_ORIG = _LocationName;
				_SequenceId_ORIG = _SequenceId;
				_SequenceName_ORIG = _SequenceName;
				_LocationStateId_ORIG = _LocationStateId;
				_LocationStateName_ORIG = _LocationStateName;
				_TundishFinalSince_ORIG = _TundishFinalSince;
				_ReadyForUseSince_ORIG = _ReadyForUseSince;
				_AimDeskullTime_ORIG = _AimDeskullTime;
				_SupervisorComments_ORIG = _SupervisorComments;
				_OperatorComments_ORIG = _OperatorComments;
				_Metrics_ORIG = _Metrics;
				_LastRefurbishment_ORIG = _LastRefurbishment;
			}
		}
		return results;
	}
	/// <summary>
	/// Uses the bound Database and throws when none is bound.
	/// </summary>
	public InsertResults Insert()
	{	InsertResults results = null;
		if (mySQLObject != null)
		{	results = Insert(mySQLObject);
		}
		else
		{	throw new System.Exception("SQLObject is null");
		}
		return results;
	}
	/// <summary>
	/// Lowers dirty first and raises it again for each flagged column, so dirty ends true only if
	/// at least one column flag is set. With none set, an empty string is returned. The statement
	/// has no WHERE clause and so applies to every row of vPLStatus. Example: with only LocationId
	/// = 4 flagged, the text is UPDATE vPLStatus SET LocationId = 4.
	/// </summary>
	public string CreateUpdate()
	{	string sqlCommand = "";
		if (dirty == true)
		{	dirty = false;
			string sqlSeperator = "";
			string sqlClause = "";
			sqlCommand = "UPDATE vPLStatus SET ";
			if (RootIdDirty == true)
			{	dirty = true;
				sqlClause = $"{sqlSeperator}RootId = {_RootId}";
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (RootNameDirty == true)
			{	dirty = true;
				// RootName and LocationName are written as NULL only while they still equal
				// Constants.UNDEFINEDSTRING, the value they start with. The other text columns use
				// null for this test instead.
				if (_RootName == Constants.UNDEFINEDSTRING)
				{	sqlClause = $"{sqlSeperator}RootName = NULL";
				}
				else
				{	string rootNameString = RootName;
					rootNameString = rootNameString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}RootName = '{rootNameString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (IsActiveDirty == true)
			{	dirty = true;
				sqlClause = $"{sqlSeperator}IsActive = {(_IsActive == true ? 1 : 0)}";
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (RootStateIdDirty == true)
			{	dirty = true;
				if (_RootStateId == null)
				{	sqlClause = $"{sqlSeperator}RootStateId = NULL";
				}
				else
				{	sqlClause = $"{sqlSeperator}RootStateId = {_RootStateId}";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (LocationIdDirty == true)
			{	dirty = true;
				sqlClause = $"{sqlSeperator}LocationId = {_LocationId}";
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (LocationNameDirty == true)
			{	dirty = true;
				if (_LocationName == Constants.UNDEFINEDSTRING)
				{	sqlClause = $"{sqlSeperator}LocationName = NULL";
				}
				else
				{	string locationNameString = LocationName;
					locationNameString = locationNameString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}LocationName = '{locationNameString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (SequenceIdDirty == true)
			{	dirty = true;
				if (_SequenceId == null)
				{	sqlClause = $"{sqlSeperator}SequenceId = NULL";
				}
				else
				{	sqlClause = $"{sqlSeperator}SequenceId = {_SequenceId}";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (SequenceNameDirty == true)
			{	dirty = true;
				if (_SequenceName == null)
				{	sqlClause = $"{sqlSeperator}SequenceName = NULL";
				}
				else
				{	string sequenceNameString = SequenceName;
					sequenceNameString = sequenceNameString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}SequenceName = '{sequenceNameString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (LocationStateIdDirty == true)
			{	dirty = true;
				sqlClause = $"{sqlSeperator}LocationStateId = {_LocationStateId}";
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (LocationStateNameDirty == true)
			{	dirty = true;
				if (_LocationStateName == null)
				{	sqlClause = $"{sqlSeperator}LocationStateName = NULL";
				}
				else
				{	string locationStateNameString = LocationStateName;
					locationStateNameString = locationStateNameString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}LocationStateName = '{locationStateNameString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (TundishFinalSinceDirty == true)
			{	dirty = true;
				if (_TundishFinalSince == null)
				{	sqlClause = $"{sqlSeperator}TundishFinalSince = NULL";
				}
				else
				{	sqlClause = $"{sqlSeperator}TundishFinalSince = '{_TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (ReadyForUseSinceDirty == true)
			{	dirty = true;
				if (_ReadyForUseSince == null)
				{	sqlClause = $"{sqlSeperator}ReadyForUseSince = NULL";
				}
				else
				{	sqlClause = $"{sqlSeperator}ReadyForUseSince = '{_ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (AimDeskullTimeDirty == true)
			{	dirty = true;
				if (_AimDeskullTime == null)
				{	sqlClause = $"{sqlSeperator}AimDeskullTime = NULL";
				}
				else
				{	sqlClause = $"{sqlSeperator}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (SupervisorCommentsDirty == true)
			{	dirty = true;
				if (_SupervisorComments == null)
				{	sqlClause = $"{sqlSeperator}SupervisorComments = NULL";
				}
				else
				{	string supervisorCommentsString = SupervisorComments;
					supervisorCommentsString = supervisorCommentsString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}SupervisorComments = '{supervisorCommentsString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (OperatorCommentsDirty == true)
			{	dirty = true;
				if (_OperatorComments == null)
				{	sqlClause = $"{sqlSeperator}OperatorComments = NULL";
				}
				else
				{	string operatorCommentsString = OperatorComments;
					operatorCommentsString = operatorCommentsString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}OperatorComments = '{operatorCommentsString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (MetricsDirty == true)
			{	dirty = true;
				if (_Metrics == null)
				{	sqlClause = $"{sqlSeperator}Metrics = NULL";
				}
				else
				{	string metricsString = Metrics;
					metricsString = metricsString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}Metrics = '{metricsString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
			if (LastRefurbishmentDirty == true)
			{	dirty = true;
				if (_LastRefurbishment == null)
				{	sqlClause = $"{sqlSeperator}LastRefurbishment = NULL";
				}
				else
				{	string lastRefurbishmentString = LastRefurbishment;
					lastRefurbishmentString = lastRefurbishmentString.Replace("'", "''");
					sqlClause = $"{sqlSeperator}LastRefurbishment = '{lastRefurbishmentString}'";
				}
				sqlSeperator = ",";
				sqlCommand = sqlCommand + sqlClause;
			}
		}
		if (dirty == false)
		{	sqlCommand = "";
		}
		return sqlCommand;
	}
	/// <summary>
	/// Returns true without calling the database when CreateUpdate yields nothing. Otherwise,
	/// success means more than zero affected rows, after which the flags are lowered and _ORIG
	/// takes the current values, as in Insert.
	/// </summary>
	public bool UpdateNoWhereClause(Database database)
	{	bool results = true;
		string sqlCommand = CreateUpdate();
		if (sqlCommand.Length > 0)
		{	results = (database.ExecuteUpdate(sqlCommand) > 0);
			if (results == true)
			{	dirty = false;
				RootIdDirty = false;
				RootNameDirty = false;
				IsActiveDirty = false;
				RootStateIdDirty = false;
				LocationIdDirty = false;
				LocationNameDirty = false;
				SequenceIdDirty = false;
				SequenceNameDirty = false;
				LocationStateIdDirty = false;
				LocationStateNameDirty = false;
				TundishFinalSinceDirty = false;
				ReadyForUseSinceDirty = false;
				AimDeskullTimeDirty = false;
				SupervisorCommentsDirty = false;
				OperatorCommentsDirty = false;
				MetricsDirty = false;
				LastRefurbishmentDirty = false;
				_RootId_ORIG = _RootId;
				_RootName_ORIG = _RootName;
				_IsActive_ORIG = _IsActive;
				_RootStateId_ORIG = _RootStateId;
				_LocationId_ORIG = _LocationId;
				_LocationName_ORIG = _LocationName;
				_SequenceId_ORIG = _SequenceId;
				_SequenceName_ORIG = _SequenceName;
				_LocationStateId_ORIG = _LocationStateId;
				_LocationStateName_ORIG = _LocationStateName;
				_TundishFinalSince_ORIG = _TundishFinalSince;
				_ReadyForUseSince_ORIG = _ReadyForUseSince;
				_AimDeskullTime_ORIG = _AimDeskullTime;
				_SupervisorComments_ORIG = _SupervisorComments;
				_OperatorComments_ORIG = _OperatorComments;
				_Metrics_ORIG = _Metrics;
				_LastRefurbishment_ORIG = _LastRefurbishment;
			}
		}
		return results;
	}
	/// <summary>
	/// Uses the bound Database and throws when none is bound.
	/// </summary>
	public bool UpdateNoWhereClause()
	{	bool results = false;
		if (mySQLObject != null)
		{	results = UpdateNoWhereClause(mySQLObject);
		}
		else
		{	throw new System.Exception("SQLObject is null");
		}
		return results;
	}
	/// <summary>
	/// Chooses columns by comparing each value with its _ORIG copy, not by the flags. A column set
	/// back to its loaded value is therefore left out. Afterwards, the flags and _ORIG are left as
	/// they were, so a later CreateUpdate or ResetRecord still sees these edits as unsaved.
	/// </summary>
	public bool Update(Database database, string where)
	{	bool results = true;
		string sqlSeperator = "";
		string sqlClause = "";
		string sqlCommand = "UPDATE vPLStatus SET ";
		if (_RootId != _RootId_ORIG)
		{	sqlClause = $"{sqlSeperator}RootId = {_RootId}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_RootName != _RootName_ORIG)
		{	string rootNameString = RootName;
			rootNameString = rootNameString.Replace("'", "''");
			sqlClause = $"{sqlSeperator}RootName = '{rootNameString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_IsActive != _IsActive_ORIG)
		{	sqlClause = $"{sqlSeperator}IsActive = {(_IsActive == true ? 1 : 0)}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_RootStateId != _RootStateId_ORIG)
		{	sqlClause = $"{sqlSeperator}RootStateId = {_RootStateId?.ToString() ?? "NULL"}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_LocationId != _LocationId_ORIG)
		{	sqlClause = $"{sqlSeperator}LocationId = {_LocationId}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_LocationName != _LocationName_ORIG)
		{	string locationNameString = LocationName;
			locationNameString = locationNameString.Replace("'", "''");
			sqlClause = $"{sqlSeperator}LocationName = '{locationNameString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_SequenceId != _SequenceId_ORIG)
		{	sqlClause = $"{sqlSeperator}SequenceId = {_SequenceId?.ToString() ?? "NULL"}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_SequenceName != _SequenceName_ORIG)
		{	string sequenceNameString = SequenceName;
			sequenceNameString = sequenceNameString?.Replace("'", "''");
			sqlClause = sequenceNameString == null ? $"{sqlSeperator}SequenceName = NULL" : $"{sqlSeperator}SequenceName = '{sequenceNameString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_LocationStateId != _LocationStateId_ORIG)
		{	sqlClause = $"{sqlSeperator}LocationStateId = {_LocationStateId}";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_LocationStateName != _LocationStateName_ORIG)
		{	string locationStateNameString = LocationStateName;
			locationStateNameString = locationStateNameString?.Replace("'", "''");
			sqlClause = locationStateNameString == null ? $"{sqlSeperator}LocationStateName = NULL" : $"{sqlSeperator}LocationStateName = '{locationStateNameString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_TundishFinalSince != _TundishFinalSince_ORIG)
		{	sqlClause = _TundishFinalSince == null ? $"{sqlSeperator}TundishFinalSince = NULL" : $"{sqlSeperator}TundishFinalSince = '{_TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_ReadyForUseSince != _ReadyForUseSince_ORIG)
		{	sqlClause = _ReadyForUseSince == null ? $"{sqlSeperator}ReadyForUseSince = NULL" : $"{sqlSeperator}ReadyForUseSince = '{_ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_AimDeskullTime != _AimDeskullTime_ORIG)
		{	sqlClause = _AimDeskullTime == null ? $"{sqlSeperator}AimDeskullTime = NULL" : $"{sqlSeperator}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_SupervisorComments != _SupervisorComments_ORIG)
		{	string supervisorCommentsString = SupervisorComments;
			supervisorCommentsString = supervisorCommentsString?.Replace("'", "''");
			sqlClause = supervisorCommentsString == null ? $"{sqlSeperator}SupervisorComments = NULL" : $"{sqlSeperator}SupervisorComments = '{supervisorCommentsString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_OperatorComments != _OperatorComments_ORIG)
		{	string operatorCommentsString = OperatorComments;
			operatorCommentsString = operatorCommentsString?.Replace("'", "''");
			sqlClause = operatorCommentsString == null ? $"{sqlSeperator}OperatorComments = NULL" : $"{sqlSeperator}OperatorComments = '{operatorCommentsString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_Metrics != _Metrics_ORIG)
		{	string metricsString = Metrics;
			metricsString = metricsString?.Replace("'", "''");
			sqlClause = metricsString == null ? $"{sqlSeperator}Metrics = NULL" : $"{sqlSeperator}Metrics = '{metricsString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		if (_LastRefurbishment != _LastRefurbishment_ORIG)
		{	string lastRefurbishmentString = LastRefurbishment;
			lastRefurbishmentString = lastRefurbishmentString?.Replace("'", "''");
			sqlClause = lastRefurbishmentString == null ? $"{sqlSeperator}LastRefurbishment = NULL" : $"{sqlSeperator}LastRefurbishment = '{lastRefurbishmentString}'";
			sqlSeperator = ",";
			sqlCommand = sqlCommand + sqlClause;
		}
		// The where text follows a single space exactly as given, so the caller must include the
		// WHERE keyword. Example: with RootName changed to it's and where set to WHERE RootId = 7,
		// the text is UPDATE vPLStatus SET RootName = 'it''s' WHERE RootId = 7.
		sqlCommand = sqlCommand + " ";
		sqlCommand = sqlCommand + where;
		// Runs only when at least one column differed. With no differences, the method returns
		// true and the database is not contacted.
		if (sqlSeperator.Length > 0)
		{	results = (database.ExecuteUpdate(sqlCommand) > 0);
		}
		return results;
	}
	/// <summary>
	/// Counts the rows of vPLStatus. A count of zero leads to Insert; any other count leads to
	/// UpdateNoWhereClause, whose bool is wrapped as InsertResults(1) or InsertResults(0). Because
	/// UpdateNoWhereClause returns true when nothing is flagged, a clean record on a non-empty view
	/// yields InsertResults(1). On the insert branch, the result is null when no column is flagged.
	/// </summary>
	public InsertResults InsertOrUpdateNoWhereClause(Database database)
	{	InsertResults results = null;
   		bool status = true;
   		string sqlCommand = $"SELECT COUNT(*) FROM vPLStatus ";
		DataTable selectResults = database.ExecuteSelect(sqlCommand);
		// If the count query returns no row at all, status keeps its initial true and the insert
		// branch is taken.
		if (selectResults.Rows.Count	> 0)
		{	status = (System.Convert.ToInt32(selectResults.Rows[0][0]) == 0);
		}
		if (status	== true)
		{	results = Insert(database);
 			results?.IdentityValid();
			if (results != null && results.RowCount > 0)
			{	dirty = false;
			}
		}
		else
		{	if (UpdateNoWhereClause(database) == true)
			{	results = new InsertResults(1);
				dirty = false;
			}
			else
			{	results = new InsertResults(0);
			}
   		}
		return results;
	}
	/// <summary>
	/// Uses the bound Database and throws when none is bound.
	/// </summary>
	public InsertResults InsertOrUpdateNoWhereClause()
	{	InsertResults results = null;
		if (mySQLObject != null)
		{	results = InsertOrUpdateNoWhereClause(mySQLObject);
		}
		else
		{	throw new System.Exception("SQLObject is null");
		}
		return results;
	}
	public string CreateDelete()
	{	string sqlCommand = "DELETE FROM vPLStatus ";
		string  sqlClause = "";
		if (sqlClause.Length == 0)
   		{	throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
		}
		return sqlCommand;
	}
	public bool DeleteNoWhereClause(Database database)
	{	bool results = true;
		string sqlCommand = CreateDelete();
		if (sqlCommand.Length > 0)
		{	results = (database.ExecuteDelete(sqlCommand) > 0);
		}
		return results;
	}
	public bool DeleteNoWhereClause()
	{	bool results = false;
		if (mySQLObject != null)
		{	results = DeleteNoWhereClause(mySQLObject);
		}
		else
		{	throw new System.Exception("SQLObject is null");
		}
		return results;
	}
	/// <summary>
	/// Unlike Update(where), this method adds the WHERE keyword itself, so where must be only the
	/// condition. The result is true when the database reports at least one deleted row.
	/// </summary>
	public static bool Delete(Database database, string where)
	{	bool results = true;
		string sqlCommand = $"DELETE FROM vPLStatus WHERE {where}";
		if (sqlCommand.Length > 0)
		{	results = (database.ExecuteDelete(sqlCommand) > 0);
		}
		return results;
	}
	/// <summary>
	/// Instance form of the static Delete, using the bound Database. It throws when none is bound.
	/// </summary>
	public bool Delete(string where)
	{	bool results = false;
		if (mySQLObject != null)
		{	results = Delete(mySQLObject, where);
		}
		else
		{	throw new System.Exception("SQLObject is null");
		}
		return results;
	}
}}
