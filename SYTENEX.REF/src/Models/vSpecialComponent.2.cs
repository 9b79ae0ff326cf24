/*
 * Maps rows of the vSpecialComponent view onto objects holding six columns (three integer and
 * three text) and builds SQL text from edits for a Database helper to run. Each column has a
 * current value, an _ORIG snapshot set when the object is loaded from a row, copied or saved, and
 * a dirty flag raised by its setter. The row constructors call ResolveColumns, which calls
 * GetAlias, to find each source column. CreateInsert and CreateUpdate pick columns by dirty flag,
 * while Update picks them by comparing values with the snapshots. Text values have single quotes
 * doubled before they are placed in quotes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
/*********************************************************************
**    Class: vSpecialComponent
**    Description: Database Object Program for vSpecialComponent
*********************************************************************/

public class vSpecialComponent
{
	/// <summary>
	/// The order matters: ResolveColumns matches these six names, in this order, against a
	/// consecutive run of source columns.
	/// </summary>
	private string[] ColumnNames = "ComponentTypeId,RootId,LocationId,Part,PartMetrics,LastTask".Split(',');
	#region Data Members

	/// <summary>
	/// Record-level flag; any column setter raises it, and CreateUpdate recomputes it from the
	/// column flags.
	/// </summary>
	private bool dirty = false;
	private bool markForDelete = false;
	/// <summary>
	/// Needed by the parameterless Insert, Update, InsertOrUpdate and Delete overloads, which throw
	/// when it is null.
	/// </summary>
	private Database mySQLObject = null;

	// ComponentTypeId
	private int _ComponentTypeId = Constants.UNDEFINEDINT;
	/// <summary>
	/// Snapshot that ResetRecord restores and that Update compares against; a successful Insert or
	/// UpdateNoWhereClause refreshes it.
	/// </summary>
	private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
	/// <summary>
	/// Chooses whether CreateInsert and CreateUpdate write this column.
	/// </summary>
	private bool ComponentTypeIdDirty = false;

	// RootId
	private int? _RootId = null;
	private int? _RootId_ORIG = null;
	private bool RootIdDirty = false;

	// LocationId
	private int? _LocationId = null;
	private int? _LocationId_ORIG = null;
	private bool LocationIdDirty = false;

	// Part
	private string _Part = null;
	private string _Part_ORIG = null;
	private bool PartDirty = false;

	// PartMetrics
	private string _PartMetrics = null;
	private string _PartMetrics_ORIG = null;
	private bool PartMetricsDirty = false;

	// LastTask
	private string _LastTask = null;
	private string _LastTask_ORIG = null;
	

	private bool LastTaskDirty = false;

	#endregion	
		#region validationFields
			public static readonly int PartMaxLength = -1;
		
			public static readonly int PartMetricsMaxLength = -1;
		
			public static readonly int LastTaskMaxLength = -1;
		
		#endregion


	#region Private Properties

	// Dirty
	private bool Dirty	
	{
		// Private here, so only code in this class reads the record flag; CreateUpdate reads it
		// through this getter both before and after building its SET list.
		get { return dirty; }
		
	}

	// MarkForDelete
	private bool MarkForDelete	
	{
		get { return markForDelete; }
		set { markForDelete = value; }
	}

	#endregion
		#region Public Properties

		// ComponentTypeId
		public int ComponentTypeId
		{
			get { return _ComponentTypeId; }
			// Any assignment, including one that repeats the current value, marks the column and
			// the record dirty.
			set
			{
				_ComponentTypeId = value;
				dirty = true;
				ComponentTypeIdDirty = true;
			}
		}
	
		// RootId
		public int? RootId
		{
			get { return _RootId; }
			set
			{
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}
	
		// LocationId
		public int? LocationId
		{
			get { return _LocationId; }
			set
			{
				_LocationId = value;
				dirty = true;
				LocationIdDirty = true;
			}
		}
	
		// Part
		public string Part
		{
			get { return _Part; }
			set
			{
				// The value goes through Left(-1) before it is stored, and the column is flagged
				// dirty whatever text results.
				_Part = value.Left(-1);
				dirty = true;
				PartDirty = true;
			}
		}
	
		// PartMetrics
		public string PartMetrics
		{
			get { return _PartMetrics; }
			set
			{
				_PartMetrics = value.Left(-1);
				dirty = true;
				PartMetricsDirty = true;
			}
		}
	
		// LastTask
		public string LastTask
		{
			get { return _LastTask; }
			set
			{
				_LastTask = value.Left(-1);
				dirty = true;
				LastTaskDirty = true;
			}
		}

			#endregion

	#region Reset Record
	/// <summary>
	/// Discards unsaved edits by copying every snapshot back and clearing all dirty flags and the
	/// delete mark; no SQL is run.
	/// </summary>
	public void ResetRecord()
	{
		// ComponentTypeId
		_ComponentTypeId = _ComponentTypeId_ORIG;
		ComponentTypeIdDirty = false;

		// RootId
		_RootId = _RootId_ORIG;
		RootIdDirty = false;

		// LocationId
		_LocationId = _LocationId_ORIG;
		LocationIdDirty = false;

		// Part
		_Part = _Part_ORIG;
		PartDirty = false;

		// PartMetrics
		_PartMetrics = _PartMetrics_ORIG;
		PartMetricsDirty = false;

		// LastTask
		_LastTask = _LastTask_ORIG;
		

		LastTaskDirty = false;

		
		dirty = false;
		markForDelete = false;
	}
	#endregion

	#region Resolve Columns
	/// <summary>
	/// Returns a map from each of the six target names to the source column name to read. For
	/// example, source columns X, ComponentTypeId, RootId, LocationId, Part, PartMetrics, LastTask
	/// miss once on X, then match six times in a row, leaving j at 6 and the map full.
	/// </summary>
	public Dictionary<string, string> ResolveColumns(DataRow sourceRow, System.Tuple<string, string>[] aliases)
	{
		string columnName = "";
		Dictionary<string, string> resolvedColumnNames = new Dictionary<string, string>();

		// With six or fewer source columns the positional scan is skipped and names are used as
		// given or aliased.
		if (sourceRow.Table.Columns.Count > ColumnNames.Length)
		{
			// try going through the list from beginning to end
			int i = 0;
			int numColumns = sourceRow.Table.Columns.Count;
			int j = 0;
			int numColumnNames = ColumnNames.Length;
			while (i < numColumns && j < numColumnNames)
			{
				// get the alias if it has one
				columnName = GetAlias(aliases, ColumnNames[j]);

				// StartsWith lets a suffixed source name such as LocationId2 match the target
				// LocationId.
				if (sourceRow.Table.Columns[i].ColumnName.StartsWith(columnName))
				{
					// Found match
					resolvedColumnNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
					i++;
					j++;
				}
				else
				{
					// On a miss at the first target the source index moves on; on a later miss the
					// same source column is tried again as the start of a new run.
					if (j == 0) i++;
					j = 0; // start over
					resolvedColumnNames.Clear();
				}
			}
			// Did we find all the columns
			if (j != ColumnNames.Length)
			{
				// A scan that runs out of source columns before matching all six targets keeps
				// nothing.
				resolvedColumnNames.Clear();
			}

		}

		// The fallback map may name columns the row does not have; the constructors check each
		// name before reading.
		if (resolvedColumnNames.Count == 0)
		{
			// it's a strict match
			foreach(string resolvedColumnName in ColumnNames)
			{
				resolvedColumnNames.Add(resolvedColumnName, GetAlias(aliases, resolvedColumnName));
			}
		}

		return resolvedColumnNames;
	}

	/// <summary>
	/// check for a tuple alias with a match to the given column name.  
	/// If not found, just return the given column name.
	/// </summary>
	/// <param name="aliases"></param>
	/// <param name="columnName"></param>
	/// <returns></returns>
	public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
	{
		// The first pair whose Item1 equals the name wins; a null array or no match leaves the
		// name unchanged.
		if (aliases != null)
		{
			Tuple<string, string> alias = Array.Find(aliases, (x) => (x.Item1 == columnName));
			columnName = (alias != null) ? alias.Item2 : columnName;
		}
		return columnName;
	}

#endregion

	#region Constructors
	public vSpecialComponent()
	{
	}

	/// <summary>
	/// Values stay at their initial defaults, equal to their snapshots, so the object starts clean.
	/// </summary>
	public vSpecialComponent(Database database)
	{
		mySQLObject = database;
	}

	/// <summary>
	/// Current and snapshot fields both take the source's current values, so the copy starts clean
	/// even if the source had unsaved edits; the Database reference is shared.
	/// </summary>
	public vSpecialComponent(vSpecialComponent source)
	{
		_ComponentTypeId = source.ComponentTypeId;
		_ComponentTypeId_ORIG = _ComponentTypeId;

		_RootId = source.RootId;
		_RootId_ORIG = _RootId;

		_LocationId = source.LocationId;
		_LocationId_ORIG = _LocationId;

		_Part = source.Part;
		_Part_ORIG = _Part;

		_PartMetrics = source.PartMetrics;
		_PartMetrics_ORIG = _PartMetrics;

		_LastTask = source.LastTask;
		_LastTask_ORIG = _LastTask;

		mySQLObject = source.mySQLObject;
	}

	/// <summary>
	/// No Database is attached here, so the parameterless write overloads throw until one is set.
	/// </summary>
	public vSpecialComponent(DataRow sourceRow, params System.Tuple<string, string>[] aliases)
	{
		string columnName = "";
		Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);

		if (resolvedColumnNames != null)
		{
		// ComponentTypeId
		resolvedColumnNames.TryGetValue("ComponentTypeId", out columnName);
		// The DataColumnCollection indexer returns null for an absent name, so a missing column
		// keeps its default and the snapshot still matches it.
		if (sourceRow.Table.Columns[columnName] != null)
		{
			// Field<int> cannot read DBNull, so a null ComponentTypeId in the row makes this
			// throw.
			_ComponentTypeId = sourceRow.Field<int>(columnName);
		}
		
		_ComponentTypeId_ORIG = _ComponentTypeId;

		// RootId
		resolvedColumnNames.TryGetValue("RootId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RootId = sourceRow.Field<int?>(columnName);
		}
		
		_RootId_ORIG = _RootId;

		// LocationId
		resolvedColumnNames.TryGetValue("LocationId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_LocationId = sourceRow.Field<int?>(columnName);
		}
		
		_LocationId_ORIG = _LocationId;

		// Part
		resolvedColumnNames.TryGetValue("Part", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			// Field<string> turns DBNull into null, which CreateInsert and CreateUpdate later
			// write as NULL.
			_Part = sourceRow.Field<string>(columnName);
		}
		
		_Part_ORIG = _Part;

		// PartMetrics
		resolvedColumnNames.TryGetValue("PartMetrics", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PartMetrics = sourceRow.Field<string>(columnName);
		}
		
		_PartMetrics_ORIG = _PartMetrics;

		// LastTask
		resolvedColumnNames.TryGetValue("LastTask", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_LastTask = sourceRow.Field<string>(columnName);
		}
		
		_LastTask_ORIG = _LastTask;
		}

	}	

	public vSpecialComponent(Database database, DataRow sourceRow, params System.Tuple<string, string>[] aliases)
	{
		string columnName = "";
		Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);

		if (resolvedColumnNames != null)
		{
		// The Database is stored before any field is read.
		mySQLObject = database;

		// ComponentTypeId
		resolvedColumnNames.TryGetValue("ComponentTypeId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_ComponentTypeId = sourceRow.Field<int>(columnName);
		}
		
		_ComponentTypeId_ORIG = _ComponentTypeId;

		// RootId
		resolvedColumnNames.TryGetValue("RootId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_RootId = sourceRow.Field<int?>(columnName);
		}
		
		_RootId_ORIG = _RootId;

		// LocationId
		resolvedColumnNames.TryGetValue("LocationId", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_LocationId = sourceRow.Field<int?>(columnName);
		}
		
		_LocationId_ORIG = _LocationId;

		// Part
		resolvedColumnNames.TryGetValue("Part", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_Part = sourceRow.Field<string>(columnName);
		}
		
		_Part_ORIG = _Part;

		// PartMetrics
		resolvedColumnNames.TryGetValue("PartMetrics", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_PartMetrics = sourceRow.Field<string>(columnName);
		}
		
		_PartMetrics_ORIG = _PartMetrics;

		// LastTask
		resolvedColumnNames.TryGetValue("LastTask", out columnName);
		if (sourceRow.Table.Columns[columnName] != null)
		{
			_LastTask = sourceRow.Field<string>(columnName);
		}
		
		_LastTask_ORIG = _LastTask;
		}

	}	
	#endregion

	#region SelectOne
	/// <summary>
	/// Runs an unfiltered select and keeps only the first row, or returns null when the view is
	/// empty.
	/// </summary>
	static public vSpecialComponent SelectOne(Database database)
	{
		vSpecialComponent objectInstance = null;
		string sqlStatement = "SELECT * FROM vSpecialComponent";

		DataTable selectResults = database.ExecuteSelect(sqlStatement);
		if (selectResults.Rows.Count > 0)
		{
			objectInstance = new vSpecialComponent(selectResults.Rows[0]);
			objectInstance.mySQLObject = database;
		}
		return objectInstance;
	}
	#endregion

	#region SelectMax

	static public void SelectMax()
	{
	}
	#endregion



	#region SelectMany	
	/// <summary>
	/// where and orderBy are inserted verbatim after the keywords this method adds. For example,
	/// where "RootId = 2", orderBy "Part" and rowCount 5 give SELECT TOP 5 * FROM vSpecialComponent
	/// WHERE RootId = 2 ORDER BY Part.
	/// </summary>
	static public List<vSpecialComponent> SelectMany(Database database, string where = "", string orderBy="", int rowCount = 0)
	{
		List<vSpecialComponent> objectList = new List<vSpecialComponent>();
		string sqlStatement = "";
		if (rowCount > 0)
		{
			if (where.Length > 0)
			{
				sqlStatement = string.Format("SELECT TOP {0} * FROM vSpecialComponent WHERE {1}", rowCount, where);
			}
			else
			{
				sqlStatement = string.Format("SELECT TOP {0} * FROM vSpecialComponent", rowCount);
			}
		}
		else if (where.Length > 0)
		{
			sqlStatement = string.Format("SELECT * FROM vSpecialComponent WHERE {0}", where);
		}
		else
		{
			sqlStatement = string.Format("SELECT * FROM vSpecialComponent");
		}

		if (orderBy.Length > 0)
		{
			sqlStatement += string.Format(" ORDER BY {0}", orderBy);
		}

		DataTable selectResults = database.ExecuteSelect(sqlStatement);
		foreach (DataRow row in selectResults.Rows)
		{
			vSpecialComponent objectInstance = new vSpecialComponent(row);
			objectInstance.mySQLObject = database;
			objectList.Add(objectInstance);
		}
		return objectList;
	}
	#endregion


	#region Database Methods
		
	/// <summary>
	/// Lists only dirty columns. For example, after setting Part to O'Neil and LocationId to null,
	/// the result is INSERT INTO vSpecialComponent(LocationId,Part) VALUES (null,'O''Neil').
	/// </summary>
	public string CreateInsert()
	{
		string insertStatement = "INSERT INTO vSpecialComponent";
		string columnClause = "(";
		string valueClause = " VALUES (";
		string delimiter = "";

		string temp = "";

		if (ComponentTypeIdDirty)
		{
			columnClause += string.Format("{0}ComponentTypeId", delimiter);
			valueClause += string.Format("{0}{1}", delimiter, _ComponentTypeId);
			delimiter = ",";
		}

		if (RootIdDirty)
		{
			columnClause += string.Format("{0}RootId", delimiter);
			if (!_RootId.HasValue)
			{
				// A nullable integer with no value is written as the literal null rather than a
				// number.
				valueClause += string.Format("{0}null", delimiter);
			}
			else
			{
				valueClause += string.Format("{0}{1}", delimiter, _RootId);
			}

			delimiter = ",";
		}

		if (LocationIdDirty)
		{
			columnClause += string.Format("{0}LocationId", delimiter);
			if (!_LocationId.HasValue)
			{
				valueClause += string.Format("{0}null", delimiter);
			}
			else
			{
				valueClause += string.Format("{0}{1}", delimiter, _LocationId);
			}

			delimiter = ",";
		}

		if (PartDirty)
		{
			columnClause += string.Format("{0}Part", delimiter);
			temp = Part;
			// Doubling single quotes keeps the text inside its quoted literal; a null stays null
			// and is written unquoted.
			temp = temp?.Replace("'", "''");
			valueClause += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
			delimiter = ",";
		}

		if (PartMetricsDirty)
		{
			columnClause += string.Format("{0}PartMetrics", delimiter);
			temp = PartMetrics;
			temp = temp?.Replace("'", "''");
			valueClause += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
			delimiter = ",";
		}

		if (LastTaskDirty)
		{
			columnClause += string.Format("{0}LastTask", delimiter);
			temp = LastTask;
			temp = temp?.Replace("'", "''");
			valueClause += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
			delimiter = ",";
		}

		// With no dirty column the delimiter is still empty and no statement is produced.
		if (delimiter.Length == 0) return "";
		insertStatement += columnClause + ")";
		insertStatement += valueClause + ")";
		return insertStatement;
	}
	
	/// <summary>
	/// Flags are cleared and snapshots refreshed only when the helper returns a result with at
	/// least one row, so a failed insert can be rebuilt unchanged.
	/// </summary>
	public InsertResults Insert(Database database)
	{
		InsertResults insertResults = null;

		string insertStatement = CreateInsert();
		if (insertStatement.Length > 0)
		{
			insertResults = database.ExecuteInsert(insertStatement);
			if (insertResults != null && insertResults.RowCount > 0)
			{

				dirty = false;
				ComponentTypeIdDirty = false;
				RootIdDirty = false;
				LocationIdDirty = false;
				PartDirty = false;
				PartMetricsDirty = false;
				LastTaskDirty = false;
				_ComponentTypeId_ORIG = _ComponentTypeId;
				_RootId_ORIG = _RootId;
				_LocationId_ORIG = _LocationId;
				_Part_ORIG = _Part;
				_PartMetrics_ORIG = _PartMetrics;
				_LastTask_ORIG = _LastTask;
			}
		}
		return insertResults;
	}

	public InsertResults Insert()
	{
		InsertResults insertResults = null;

		if (mySQLObject != null)
		{
			insertResults = Insert(mySQLObject);
		}
		else
		{
			throw new System.Exception("SQLObject is null");
		}
		return insertResults;
	}

	/// <summary>
	/// Builds a SET list with no WHERE clause from the dirty columns, or returns an empty string
	/// when there is nothing to set.
	/// </summary>
	public string CreateUpdate()
	{
		string updateStatement = "";
		if (Dirty == true)
		{
			// Cleared here and raised again by each dirty column, so a record flagged dirty with
			// no column flags yields no statement and ends clean.
			dirty = false;

			string delimiter = "";
			string fullColumn = "";
			updateStatement = "UPDATE vSpecialComponent SET ";

			if (ComponentTypeIdDirty)
			{
				dirty = true;
				fullColumn = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
				delimiter = ",";
				updateStatement += fullColumn;
			}

			if (RootIdDirty)
			{
				dirty = true;
				if (!_RootId.HasValue)
				{
					fullColumn = string.Format("{0}RootId = NULL", delimiter, _RootId);
				}
				else
				{
					fullColumn = string.Format("{0}RootId = {1}", delimiter, _RootId);
				}

				delimiter = ",";
				updateStatement += fullColumn;
			}

			if (LocationIdDirty)
			{
				dirty = true;
				if (!_LocationId.HasValue)
				{
					fullColumn = string.Format("{0}LocationId = NULL", delimiter, _LocationId);
				}
				else
				{
					fullColumn = string.Format("{0}LocationId = {1}", delimiter, _LocationId);
				}

				delimiter = ",";
				updateStatement += fullColumn;
			}

			if (PartDirty)
			{
				dirty = true;
				if (_Part == null)
				{
					fullColumn = string.Format("{0}Part = NULL", delimiter, _Part);
				}
				else
				{
					string temp = Part;
					temp = temp.Replace("'", "''");
					fullColumn = string.Format("{0}Part = '{1}'", delimiter, temp);
				}

				delimiter = ",";
				updateStatement += fullColumn;
			}

			if (PartMetricsDirty)
			{
				dirty = true;
				if (_PartMetrics == null)
				{
					fullColumn = string.Format("{0}PartMetrics = NULL", delimiter, _PartMetrics);
				}
				else
				{
					string temp = PartMetrics;
					temp = temp.Replace("'", "''");
					fullColumn = string.Format("{0}PartMetrics = '{1}'", delimiter, temp);
				}

				delimiter = ",";
				updateStatement += fullColumn;
			}

			if (LastTaskDirty)
			{
				dirty = true;
				if (_LastTask == null)
				{
					fullColumn = string.Format("{0}LastTask = NULL", delimiter, _LastTask);
				}
				else
				{
					string temp = LastTask;
					temp = temp.Replace("'", "''");
					fullColumn = string.Format("{0}LastTask = '{1}'", delimiter, temp);
				}

				delimiter = ",";
				updateStatement += fullColumn;
			}

		}

		if (!Dirty)
		{
			updateStatement = "";
		}
		return updateStatement;
	}

	/// <summary>
	/// Returns true without touching the database when there is nothing to update; otherwise true
	/// only when rows were affected, which also clears the flags and refreshes the snapshots.
	/// </summary>
	public bool UpdateNoWhereClause(Database database)
	{
		bool returnValue = true;

		string updateStatement = CreateUpdate();
		if (updateStatement.Length > 0)
		{
			returnValue = database.ExecuteUpdate(updateStatement) > 0;
			if (returnValue)
				{
					dirty = false;
					ComponentTypeIdDirty = false;
					RootIdDirty = false;
					LocationIdDirty = false;
					PartDirty = false;
					PartMetricsDirty = false;
					LastTaskDirty = false;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_RootId_ORIG = _RootId;
					_LocationId_ORIG = _LocationId;
					_Part_ORIG = _Part;
					_PartMetrics_ORIG = _PartMetrics;
					_LastTask_ORIG = _LastTask;
				}
		}
		return returnValue;
	}

	public bool UpdateNoWhereClause()
	{
		bool returnValue = false;

		if (mySQLObject != null)
		{
			returnValue = UpdateNoWhereClause(mySQLObject);
		}
		else
		{
			throw new System.Exception("SQLObject is null");
		}
		return returnValue;
	}

	/// <summary>
	/// Compares values with snapshots rather than reading dirty flags, and clears neither. The
	/// where text is added after a space and must carry its own WHERE keyword. For example,
	/// LocationId changing from 3 to null with "WHERE RootId = 1" gives UPDATE vSpecialComponent
	/// SET LocationId = NULL WHERE RootId = 1.
	/// </summary>
	public bool Update(Database database, string where)
	{
		bool returnValue = true;
		
		string delimiter = "";
		string fullColumn = "";
		string updateStatement = "UPDATE vSpecialComponent SET ";

		// Setting a column back to its snapshot value leaves it out here, even though its dirty
		// flag is still set.
		if (ComponentTypeId != _ComponentTypeId_ORIG)
		{
			fullColumn = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
			delimiter = ",";
			updateStatement += fullColumn;
		}

		if (RootId != _RootId_ORIG)
		{
			fullColumn = string.Format("{0}RootId = {1}", delimiter, _RootId?.ToString() ?? "NULL");
			delimiter = ",";
			updateStatement += fullColumn;
		}

		if (LocationId != _LocationId_ORIG)
		{
			fullColumn = string.Format("{0}LocationId = {1}", delimiter, _LocationId?.ToString() ?? "NULL");
			delimiter = ",";
			updateStatement += fullColumn;
		}

		// String != compares by value, so equal text loaded and then reassigned is not written.
		if (Part != _Part_ORIG)
		{
			string temp = Part;
			temp = temp?.Replace("'", "''");
			fullColumn = temp == null ? string.Format("{0}Part = NULL", delimiter) : string.Format("{0}Part = '{1}'", delimiter, temp);
			delimiter = ",";
			updateStatement += fullColumn;
		}

		if (PartMetrics != _PartMetrics_ORIG)
		{
			string temp = PartMetrics;
			temp = temp?.Replace("'", "''");
			fullColumn = temp == null ? string.Format("{0}PartMetrics = NULL", delimiter) : string.Format("{0}PartMetrics = '{1}'", delimiter, temp);
			delimiter = ",";
			updateStatement += fullColumn;
		}

		if (LastTask != _LastTask_ORIG)
		{
			string temp = LastTask;
			temp = temp?.Replace("'", "''");
			fullColumn = temp == null ? string.Format("{0}LastTask = NULL", delimiter) : string.Format("{0}LastTask = '{1}'", delimiter, temp);
			delimiter = ",";
			updateStatement += fullColumn;
		}

		updateStatement += " ";
		updateStatement += where;

		// With no changed column the statement is never run and the result stays true.
		if (delimiter.Length > 0)
		{
			returnValue = database.ExecuteUpdate(updateStatement) > 0;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Counts every row in the view, not rows matching this record: an empty view leads to Insert,
	/// any row to an unfiltered UpdateNoWhereClause.
	/// </summary>
	public InsertResults InsertOrUpdateNoWhereClause(Database database)
	{
		InsertResults results = null;
		bool doInsert = true;
		string sqlStatement = string.Format("SELECT COUNT(*) FROM vSpecialComponent ");
		DataTable selectResults = database.ExecuteSelect(sqlStatement);
		if (selectResults.Rows.Count > 0)
		{
			// If the count query returns no row, doInsert stays true and an insert is attempted.
			doInsert = Convert.ToInt32(selectResults.Rows[0][0]) == 0;
		}
		if (doInsert)
		{
			results = Insert(database);
			if (results != null) results.IdentityValid();
			if (results != null && results.RowCount > 0)
			{
				dirty = false;
			}
		}
		else
		{
			if (UpdateNoWhereClause(database))
			{
				// The update outcome is wrapped in an InsertResults built from 1 on success or 0
				// on failure, so both branches return the same type.
				results = new InsertResults(1);
				dirty = false;
			}
			else
			{
				results = new InsertResults(0);
			}
		}
		return results;
	}

	
	public InsertResults InsertOrUpdateNoWhereClause()
	{
		InsertResults results = null;

		if (mySQLObject != null)
		{
			results = InsertOrUpdateNoWhereClause(mySQLObject);
		}
		else
		{
			throw new System.Exception("SQLObject is null");
		}
		return results;
	}
	
	/// <summary>
	/// where is always empty, so this always throws and never returns the statement.
	/// </summary>
	public string CreateDelete()
	{
		string deleteStatement = "DELETE FROM vSpecialComponent ";
		string where = "";

		if (where.Length == 0)
		{
			throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
		}

		return deleteStatement;
	}

	/// <summary>
	/// Because CreateDelete throws, the exception reaches the caller before any delete is sent.
	/// </summary>
	public bool DeleteNoWhereClause(Database database)
	{
		bool returnValue = true;

		string deleteStatement = CreateDelete();
		if (deleteStatement.Length > 0)
		{
			returnValue = database.ExecuteDelete(deleteStatement) > 0;
		}
		return returnValue;
	}

	public bool DeleteNoWhereClause()
	{
		bool returnValue = false;

		if (mySQLObject != null)
		{
			returnValue = DeleteNoWhereClause(mySQLObject);
		}
		else
		{
			throw new System.Exception("SQLObject is null");
		}
		return returnValue;
	}
	
	/// <summary>
	/// where is placed after WHERE as given; the result is true only when at least one row was
	/// deleted.
	/// </summary>
	static public bool Delete(Database database, string where)
	{
		bool returnValue = true;
		string deleteStatement = string.Format("DELETE FROM vSpecialComponent WHERE {0}", where);

		if (deleteStatement.Length > 0)
		{
			returnValue = database.ExecuteDelete(deleteStatement) > 0;
		}
		return returnValue;
	}

	/// <summary>
	/// Instance form of Delete using the stored Database; throws when none was supplied.
	/// </summary>
	public bool Delete(string where)
	{
		bool returnValue = false;

		if (mySQLObject != null)
		{
			returnValue = Delete(mySQLObject, where);
		}
		else
		{
			throw new System.Exception("SQLObject is null");
		}
		return returnValue;
	}
	#endregion
}
}
