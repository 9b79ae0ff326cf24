/*
 * Maps rows of vTGIWithMetrics to an object of thirteen columns and builds the SQL text that
 * selects, inserts, updates and deletes them through CommonLibrary.Database. Each column keeps its
 * current value, an _ORIG snapshot and a dirty flag raised by its setter, while the object-wide
 * dirty flag records that any setter ran. Rows enter through the DataRow constructors, which map
 * model columns to result columns with ResolveColumns and aliases and then snapshot the values, so
 * loaded records start unchanged. CreateInsert and CreateUpdate emit only flagged columns, whereas
 * Update(database, where) compares against the snapshots; a successful Insert or
 * UpdateNoWhereClause clears the flags and re-snapshots, and ResetRecord restores the snapshots.
 * The parameterless save and delete methods need a database supplied by a constructor, SelectOne
 * or SelectMany.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Models
{
	public class vTGIWithMetrics
	{
		/// <summary>
		/// Object-wide change flag: set by every property setter, cleared by ResetRecord and after
		/// a successful Insert or UpdateNoWhereClause; CreateUpdate also reuses it as a scratch
		/// flag while building its statement.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Only written through the private MarkForDelete property, and cleared by ResetRecord
		/// together with dirty.
		/// </summary>
		private bool markForDelete;
		/// <summary>
		/// Database used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(where); it is set by the
		/// database-taking constructors, the copy constructor, SelectOne and SelectMany, and those
		/// wrappers throw when it is null.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;
		private bool TaskGroupInstanceIdDirty;
		/// <summary>
		/// Each column is held as a triple: the current value, an _ORIG snapshot taken at load or
		/// after a successful save, and a per-column dirty flag raised by the setter.
		/// </summary>
		private int? _TaskId;
		private int? _TaskId_ORIG;
		private bool TaskIdDirty;
		private bool RootIdDirty;
		private int? _ComponentTypeId;
		private int? _ComponentTypeId_ORIG;
		private bool ComponentTypeIdDirty;
		private int? _PartId;
		private int? _PartId_ORIG;
		private bool PartIdDirty;
		private DateTime? _PerformTime;
		private DateTime? _PerformTime_ORIG;
		private bool PerformTimeDirty;
		private string? _ComponentTypeName;
		private string? _ComponentTypeName_ORIG;
		private bool ComponentTypeNameDirty;
		private bool? _IsRepair;
		private bool? _IsRepair_ORIG;
		private bool IsRepairDirty;
		private bool? _IsOrphan;
		private bool? _IsOrphan_ORIG;
		private bool IsOrphanDirty;
		private DateTime? _Timestamp;
		private DateTime? _Timestamp_ORIG;
		private bool TimestampDirty;
		private string? _Metrics;
		private string? _Metrics_ORIG;
		private bool MetricsDirty;
		private string? _Workers;
		private string? _Workers_ORIG;
		private bool WorkersDirty;
		private string? _Part;
		private string? _Part_ORIG;
		private bool PartDirty;

		/// <summary>
		/// Model column names in the order ResolveColumns expects to find them as a consecutive run
		/// in a wider result set; the same names are the keys of its returned dictionary.
		/// </summary>
		private string[] ColumnNames = new string[] { "TaskGroupInstanceId", "TaskId", "RootId", "ComponentTypeId", "PartId", "PerformTime", "ComponentTypeName", "IsRepair", "IsOrphan", "Timestamp", "Metrics", "Workers", "Part" };
		/// <summary>
		/// The two non-nullable columns start at Constants.UNDEFINEDINT rather than 0, and keep
		/// that value when a loaded row has no matching column.
		/// </summary>
		private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
		private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
		private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT;

		/// <summary>
		/// Published limits for the text columns; ComponentTypeName's 50 and the -1 of the others
		/// are the same numbers their setters pass to CommonLibrary.StringExtention.Left.
		/// </summary>
		public static readonly int ComponentTypeNameMaxLength = 50;
		public static readonly int MetricsMaxLength = -1;
		public static readonly int WorkersMaxLength = -1;
		public static readonly int PartMaxLength = -1;

		private bool Dirty
		{
			get
			{
				return dirty;
			}
		}

		private bool MarkForDelete
		{
			get
			{
				return markForDelete;
			}
			set
			{
				markForDelete = value;
			}
		}

		//Start SimpleFields
		public int TaskGroupInstanceId
		{
			get
			{
				return _TaskGroupInstanceId;
			}

			set
			{
				// Setters record the change twice: the column flag decides what CreateInsert and
				// CreateUpdate emit, and dirty lets CreateUpdate skip work when nothing was set.
				// Assigning the same value as before still counts as a change.
				_TaskGroupInstanceId = value;
				dirty = true;
				TaskGroupInstanceIdDirty = true;
			}
		}

		public int? TaskId
		{
			get
			{
				return _TaskId;
			}

			set
			{
				_TaskId = value;
				dirty = true;
				TaskIdDirty = true;
			}
		}

		public int RootId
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

		public int? ComponentTypeId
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

		public string? ComponentTypeName
		{
			get
			{
				return _ComponentTypeName;
			}

			set
			{
				// The value goes through CommonLibrary.StringExtention.Left with 50, matching
				// ComponentTypeNameMaxLength, before it is stored.
				_ComponentTypeName = CommonLibrary.StringExtention.Left(value, 50);
				dirty = true;
				ComponentTypeNameDirty = true;
			}
		}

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

		public bool? IsOrphan
		{
			get
			{
				return _IsOrphan;
			}

			set
			{
				_IsOrphan = value;
				dirty = true;
				IsOrphanDirty = true;
			}
		}

		public DateTime? Timestamp
		{
			get
			{
				return _Timestamp;
			}

			set
			{
				_Timestamp = value;
				dirty = true;
				TimestampDirty = true;
			}
		}

		public string? Metrics
		{
			get
			{
				return _Metrics;
			}

			set
			{
				// Metrics, Workers and Part pass -1 to Left, the value of their MaxLength fields.
				_Metrics = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				MetricsDirty = true;
			}
		}

		public string? Workers
		{
			get
			{
				return _Workers;
			}

			set
			{
				_Workers = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				WorkersDirty = true;
			}
		}

		public string? Part
		{
			get
			{
				return _Part;
			}

			set
			{
				_Part = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				PartDirty = true;
			}
		}
		//End SimpleFields

		//Start CancelUpdate
		public void ResetRecord()
		{
			// Restores every column from its _ORIG snapshot, so after a load this undoes all
			// setter calls and after a successful Insert or UpdateNoWhereClause it returns to the
			// saved values; clearing the flags means a following CreateInsert or CreateUpdate
			// returns an empty string.
			_TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
			TaskGroupInstanceIdDirty = false;
			_TaskId = _TaskId_ORIG;
			TaskIdDirty = false;
			_RootId = _RootId_ORIG;
			RootIdDirty = false;
			_ComponentTypeId = _ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			_PartId = _PartId_ORIG;
			PartIdDirty = false;
			_PerformTime = _PerformTime_ORIG;
			PerformTimeDirty = false;
			_ComponentTypeName = _ComponentTypeName_ORIG;
			ComponentTypeNameDirty = false;
			_IsRepair = _IsRepair_ORIG;
			IsRepairDirty = false;
			_IsOrphan = _IsOrphan_ORIG;
			IsOrphanDirty = false;
			_Timestamp = _Timestamp_ORIG;
			TimestampDirty = false;
			_Metrics = _Metrics_ORIG;
			MetricsDirty = false;
			_Workers = _Workers_ORIG;
			WorkersDirty = false;
			_Part = _Part_ORIG;
			PartDirty = false;

			// Both object-wide flags are cleared last, including the delete mark.
			dirty = false;
			markForDelete = false;
		}
		//End CancelUpdate

		//Start ResolveColumns
		public Dictionary<string, string>? ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string tempColumnName = "";
			Dictionary<string, string>? resolvedColumns = new Dictionary<string, string>();

			// The prefix search only runs when the result set has more columns than the thirteen
			// model columns; otherwise the plain or aliased names are used directly.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				//compare the prefix off sql column names
				int sqlIndex = 0;
				int sqlLength = sourceRow.Table.Columns.Count;
				int modelIndex = 0;
				int modelLength = ColumnNames.Count();

				// Walks the result columns looking for thirteen consecutive ones whose names
				// start, in order, with each model name or its alias. A match advances both
				// indexes. On a mismatch the partial run is dropped and matching restarts at the
				// first model name; the result column is only skipped when it failed as the first
				// name, so a column that broke a run is retried as a possible start. Example:
				// columns X, TaskGroupInstanceId_1, TaskId_1 … Part_1 give a miss on X (skipped),
				// then thirteen hits mapping TaskGroupInstanceId to TaskGroupInstanceId_1 and so
				// on.
				while (sqlIndex < sqlLength && modelIndex < modelLength)
				{
					tempColumnName = GetAlias(aliases, ColumnNames[modelIndex]);
					// StartsWith here is culture-sensitive and case-sensitive, so a prefix must
					// match the model name or alias exactly in case.
					if (sourceRow.Table.Columns[sqlIndex].ColumnName.StartsWith(tempColumnName))
					{
						resolvedColumns.Add(ColumnNames[modelIndex], sourceRow.Table.Columns[sqlIndex].ColumnName);
						sqlIndex++;
						modelIndex++;
					}
					else
					{
						if (modelIndex == 0) sqlIndex++;
						modelIndex = 0;
						resolvedColumns.Clear();
					}
				}

				// If the loop stopped because the result columns ran out before all thirteen
				// matched, the partial mapping is discarded.
				if (modelIndex != ColumnNames.Length)
				{
					resolvedColumns.Clear();
				}

			}

			// Fallback for narrow result sets or a failed prefix search: each model name maps to
			// its alias, or to itself, so the returned dictionary always holds all thirteen keys.
			if (resolvedColumns.Count == 0)
			{
				foreach (string colName in ColumnNames)
				{
					resolvedColumns.Add(colName, GetAlias(aliases, colName));
				}
			}

			return resolvedColumns;
		}

		/// <summary>
		/// Returns the Item2 of the first alias whose Item1 equals the model column name exactly
		/// (ordinal, case-sensitive), or the name unchanged when aliases is null or has no match.
		/// Example: aliases [("Part","PartText")] turn Part into PartText and leave TaskId as
		/// TaskId.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string>? found = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (found != null ? found.Item2 : columnName);
			}

			return columnName;
		}
		//End ResolveColumns

		//Start OpenRecord
		public vTGIWithMetrics()
		{ }

		/// <summary>
		/// Stores a database handle only; all columns stay at their defaults and no flags are set,
		/// so CreateInsert on it returns an empty string until a property is assigned.
		/// </summary>
		public vTGIWithMetrics(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		// "Copy Constructor"
		public vTGIWithMetrics(vTGIWithMetrics source)
		{
			// Values are read through the source's public getters, and each _ORIG is set to the
			// copied value, so the copy starts with every flag cleared even when the source had
			// unsaved changes; ResetRecord on the copy returns to those copied values.
			_TaskGroupInstanceId = source.TaskGroupInstanceId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_TaskId = source.TaskId;
			_TaskId_ORIG = _TaskId;
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_ComponentTypeId = source.ComponentTypeId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_PartId = source.PartId;
			_PartId_ORIG = _PartId;
			_PerformTime = source.PerformTime;
			_PerformTime_ORIG = _PerformTime;
			_ComponentTypeName = source.ComponentTypeName;
			_ComponentTypeName_ORIG = _ComponentTypeName;
			_IsRepair = source.IsRepair;
			_IsRepair_ORIG = _IsRepair;
			_IsOrphan = source.IsOrphan;
			_IsOrphan_ORIG = _IsOrphan;
			_Timestamp = source.Timestamp;
			_Timestamp_ORIG = _Timestamp;
			_Metrics = source.Metrics;
			_Metrics_ORIG = _Metrics;
			_Workers = source.Workers;
			_Workers_ORIG = _Workers;
			_Part = source.Part;
			_Part_ORIG = _Part;
			// The copy shares the source's database reference, so the parameterless save methods
			// work on it too.
			mySQLObject = source.mySQLObject;
		}

		public vTGIWithMetrics(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string tempColumnName = "";
			// ResolveColumns as shown always returns a dictionary with all thirteen keys, so every
			// TryGetValue below finds a result column name, honouring aliases and prefixed column
			// runs.
			Dictionary<string, string>? resolvedColumns = ResolveColumns(sourceRow, aliases);

			if (resolvedColumns != null)
			{
				resolvedColumns.TryGetValue("TaskGroupInstanceId", out tempColumnName);
				// DataColumnCollection's string indexer returns null for an unknown name, so a
				// column missing from the result leaves the field at its default. Field<int>
				// throws on a database NULL because the property is non-nullable; the Field<int?>,
				// Field<bool?>, Field<DateTime?> and Field<string> calls below turn NULL into
				// null.
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<int>(tempColumnName);
				}
				// Each _ORIG is set after the read whether or not the column existed, so a freshly
				// loaded record has no changes and no dirty flags.
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				resolvedColumns.TryGetValue("TaskId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_TaskId = sourceRow.Field<int?>(tempColumnName);
				}
				_TaskId_ORIG = _TaskId;

				resolvedColumns.TryGetValue("RootId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_RootId = sourceRow.Field<int>(tempColumnName);
				}
				_RootId_ORIG = _RootId;

				resolvedColumns.TryGetValue("ComponentTypeId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_ComponentTypeId = sourceRow.Field<int?>(tempColumnName);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				resolvedColumns.TryGetValue("PartId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_PartId = sourceRow.Field<int?>(tempColumnName);
				}
				_PartId_ORIG = _PartId;

				resolvedColumns.TryGetValue("PerformTime", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_PerformTime = sourceRow.Field<DateTime?>(tempColumnName);
				}
				_PerformTime_ORIG = _PerformTime;

				resolvedColumns.TryGetValue("ComponentTypeName", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_ComponentTypeName = sourceRow.Field<string>(tempColumnName);
				}
				_ComponentTypeName_ORIG = _ComponentTypeName;

				resolvedColumns.TryGetValue("IsRepair", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_IsRepair = sourceRow.Field<bool?>(tempColumnName);
				}
				_IsRepair_ORIG = _IsRepair;

				resolvedColumns.TryGetValue("IsOrphan", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_IsOrphan = sourceRow.Field<bool?>(tempColumnName);
				}
				_IsOrphan_ORIG = _IsOrphan;

				resolvedColumns.TryGetValue("Timestamp", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Timestamp = sourceRow.Field<DateTime?>(tempColumnName);
				}
				_Timestamp_ORIG = _Timestamp;

				resolvedColumns.TryGetValue("Metrics", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Metrics = sourceRow.Field<string>(tempColumnName);
				}
				_Metrics_ORIG = _Metrics;

				resolvedColumns.TryGetValue("Workers", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Workers = sourceRow.Field<string>(tempColumnName);
				}
				_Workers_ORIG = _Workers;

				resolvedColumns.TryGetValue("Part", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Part = sourceRow.Field<string>(tempColumnName);
				}
				_Part_ORIG = _Part;
			} //ResolvedColumns != null
		}

		public vTGIWithMetrics(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string tempColumnName = "";
			Dictionary<string, string>? resolvedColumns;

			// Same load as the DataRow-only constructor, except the database handle is stored too,
			// and only inside the resolved-columns branch.
			resolvedColumns = ResolveColumns(sourceRow, aliases);

			if (resolvedColumns != null)
			{
				mySQLObject = database;

				resolvedColumns.TryGetValue("TaskGroupInstanceId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<int>(tempColumnName);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				resolvedColumns.TryGetValue("TaskId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_TaskId = sourceRow.Field<int?>(tempColumnName);
				}
				_TaskId_ORIG = _TaskId;

				resolvedColumns.TryGetValue("RootId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_RootId = sourceRow.Field<int>(tempColumnName);
				}
				_RootId_ORIG = _RootId;

				resolvedColumns.TryGetValue("ComponentTypeId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_ComponentTypeId = sourceRow.Field<int?>(tempColumnName);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				resolvedColumns.TryGetValue("PartId", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_PartId = sourceRow.Field<int?>(tempColumnName);
				}
				_PartId_ORIG = _PartId;

				resolvedColumns.TryGetValue("PerformTime", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_PerformTime = sourceRow.Field<DateTime?>(tempColumnName);
				}
				_PerformTime_ORIG = _PerformTime;

				resolvedColumns.TryGetValue("ComponentTypeName", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_ComponentTypeName = sourceRow.Field<string>(tempColumnName);
				}
				_ComponentTypeName_ORIG = _ComponentTypeName;

				resolvedColumns.TryGetValue("IsRepair", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_IsRepair = sourceRow.Field<bool?>(tempColumnName);
				}
				_IsRepair_ORIG = _IsRepair;

				resolvedColumns.TryGetValue("IsOrphan", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_IsOrphan = sourceRow.Field<bool?>(tempColumnName);
				}
				_IsOrphan_ORIG = _IsOrphan;

				resolvedColumns.TryGetValue("Timestamp", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Timestamp = sourceRow.Field<DateTime?>(tempColumnName);
				}
				_Timestamp_ORIG = _Timestamp;

				resolvedColumns.TryGetValue("Metrics", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Metrics = sourceRow.Field<string>(tempColumnName);
				}
				_Metrics_ORIG = _Metrics;

				resolvedColumns.TryGetValue("Workers", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Workers = sourceRow.Field<string>(tempColumnName);
				}
				_Workers_ORIG = _Workers;

				resolvedColumns.TryGetValue("Part", out tempColumnName);
				if (sourceRow.Table.Columns[tempColumnName] != null)
				{
					_Part = sourceRow.Field<string>(tempColumnName);
				}
				_Part_ORIG = _Part;
			} //ResolvedColumns != null
		}

		public static vTGIWithMetrics? SelectOne(CommonLibrary.Database.Database database)
		{
			vTGIWithMetrics? temp = null;
			// Returns the first row of an unfiltered, unordered select, or null when the view
			// returns no rows; which row comes first is left to the database.
			string commandText = "SELECT * FROM vTGIWithMetrics";
			DataTable resultDT = database.ExecuteSelect(commandText);
			if (resultDT.Rows.Count > 0)
			{
				// The DataRow constructor runs without aliases, so plain or prefixed column names
				// are expected; the handle is attached afterwards to enable the parameterless save
				// methods.
				temp = new vTGIWithMetrics(resultDT.Rows[0]);
				temp.mySQLObject = database;
			}

			return temp;
		}

		public static void SelectMax()
		{
		}

		/// <summary>
		/// where and orderBy are placed into the statement as given, without their keywords, and
		/// rowCount above 0 adds TOP. Example: rowCount 5, where "PartId = 3", orderBy "Timestamp
		/// DESC" build SELECT TOP 5 * FROM vTGIWithMetrics WHERE PartId = 3 ORDER BY Timestamp
		/// DESC. An empty result gives an empty list, never null.
		/// </summary>
		public static System.Collections.Generic.List<vTGIWithMetrics> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			System.Collections.Generic.List<vTGIWithMetrics> results = new();
			string commandText = "";

			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					commandText = $"SELECT TOP {rowCount} * FROM vTGIWithMetrics WHERE {where}";
				}
				else
				{
					commandText = $"SELECT TOP {rowCount} * FROM vTGIWithMetrics";
				}
			}
			else
			{
				if (where.Length > 0)
				{
					commandText = $"SELECT * FROM vTGIWithMetrics WHERE {where}";
				}
				else
				{
					commandText = $"SELECT * FROM vTGIWithMetrics";
				}
			}

			if (orderBy.Length > 0)
			{
				commandText += $" ORDER BY {orderBy}";
			}

			DataTable resultDT = database.ExecuteSelect(commandText);

			foreach (DataRow row in resultDT.Rows)
			{
				// Each row is loaded without aliases and gets the same database handle.
				vTGIWithMetrics temp = new vTGIWithMetrics(row);
				temp.mySQLObject = database;
				results.Add(temp);
			}

			return results;
		}
		//End OpenRecord

		//Start SaveNew
		public string CreateInsert()
		{
			// Builds an INSERT naming only columns whose flags are raised, so unset columns are
			// left to the database. Strings have single quotes doubled, nullable nulls become
			// null, booleans become 0 or 1, and dates use the invariant yyyy-MM-dd'T'HH:mm:ss.fff
			// pattern in quotes. Example: after TaskId = 7 and Metrics = "a'b" the result is
			// INSERT INTO vTGIWithMetrics(TaskId,Metrics) VALUES (7,'a''b').
			string columnNames = "INSERT INTO vTGIWithMetrics";
			string columnList = "(";
			string values = " VALUES (";
			string seperator = "";


			if (TaskGroupInstanceIdDirty)
			{
				columnList += $"{seperator}TaskGroupInstanceId";
				values += $"{seperator}{_TaskGroupInstanceId}";
				// seperator doubles as a count check: it becomes a comma once a column is written,
				// and stays empty only when none was.
				seperator = ",";
			}

			if (TaskIdDirty)
			{
				columnList += $"{seperator}TaskId";
				if (_TaskId == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}{_TaskId}";
				}
				seperator = ",";
			}

			if (RootIdDirty)
			{
				columnList += $"{seperator}RootId";
				values += $"{seperator}{_RootId}";
				seperator = ",";
			}

			if (ComponentTypeIdDirty)
			{
				columnList += $"{seperator}ComponentTypeId";
				if (_ComponentTypeId == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}{_ComponentTypeId}";
				}
				seperator = ",";
			}

			if (PartIdDirty)
			{
				columnList += $"{seperator}PartId";
				if (_PartId == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}{_PartId}";
				}
				seperator = ",";
			}

			if (PerformTimeDirty)
			{
				columnList += $"{seperator}PerformTime";
				if (_PerformTime == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}'{_PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				seperator = ",";
			}

			if (ComponentTypeNameDirty)
			{
				columnList += $"{seperator}ComponentTypeName";
				string tempLocalVar = ComponentTypeName;
				tempLocalVar = tempLocalVar?.Replace("'", "''");
				values += tempLocalVar == null ? $"{seperator}null" : $"{seperator}'{tempLocalVar}'";
				seperator = ",";
			}

			if (IsRepairDirty)
			{
				columnList += $"{seperator}IsRepair";
				if (_IsRepair == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}{(_IsRepair == false ? 0 : 1)}";
				}
				seperator = ",";
			}

			if (IsOrphanDirty)
			{
				columnList += $"{seperator}IsOrphan";
				if (_IsOrphan == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}{(_IsOrphan == false ? 0 : 1)}";
				}
				seperator = ",";
			}

			if (TimestampDirty)
			{
				columnList += $"{seperator}Timestamp";
				if (_Timestamp == null)
				{
					values += $"{seperator}null";
				}
				else
				{
					values += $"{seperator}'{_Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				seperator = ",";
			}

			if (MetricsDirty)
			{
				columnList += $"{seperator}Metrics";
				string tempLocalVar1 = Metrics;
				tempLocalVar1 = tempLocalVar1?.Replace("'", "''");
				values += tempLocalVar1 == null ? $"{seperator}null" : $"{seperator}'{tempLocalVar1}'";
				seperator = ",";
			}

			if (WorkersDirty)
			{
				columnList += $"{seperator}Workers";
				string tempLocalVar2 = Workers;
				tempLocalVar2 = tempLocalVar2?.Replace("'", "''");
				values += tempLocalVar2 == null ? $"{seperator}null" : $"{seperator}'{tempLocalVar2}'";
				seperator = ",";
			}

			if (PartDirty)
			{
				columnList += $"{seperator}Part";
				string tempLocalVar3 = Part;
				tempLocalVar3 = tempLocalVar3?.Replace("'", "''");
				values += tempLocalVar3 == null ? $"{seperator}null" : $"{seperator}'{tempLocalVar3}'";
				seperator = ",";
			}

			columnNames = columnNames + columnList + ")";
			columnNames = columnNames + values + ")";

			// With no flagged column the method returns an empty string, which Insert treats as
			// nothing to do.
			return seperator.Length > 0 ? columnNames : "";
		}

		public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults? results = null;
			// Only a non-empty statement reaches the database; otherwise the method returns null
			// without executing anything.
			string commandText = CreateInsert();

			if (commandText.Length > 0)
			{
				results = database.ExecuteInsert(commandText);
				// Flags are cleared and the snapshots refreshed only when at least one row was
				// reported inserted, so a failed insert keeps the pending changes for a retry or
				// ResetRecord.
				if (results != null && results.RowCount > 0)
				{
					//if insert was successful, reset the dirty flag
					dirty = false;
					TaskGroupInstanceIdDirty = false;
					TaskIdDirty = false;
					RootIdDirty = false;
					ComponentTypeIdDirty = false;
					PartIdDirty = false;
					PerformTimeDirty = false;
					ComponentTypeNameDirty = false;
					IsRepairDirty = false;
					IsOrphanDirty = false;
					TimestampDirty = false;
					MetricsDirty = false;
					WorkersDirty = false;
					PartDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_TaskId_ORIG = _TaskId;
					_RootId_ORIG = _RootId;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_PartId_ORIG = _PartId;
					_PerformTime_ORIG = _PerformTime;
					_ComponentTypeName_ORIG = _ComponentTypeName;
					_IsRepair_ORIG = _IsRepair;
					_IsOrphan_ORIG = _IsOrphan;
					_Timestamp_ORIG = _Timestamp;
					_Metrics_ORIG = _Metrics;
					_Workers_ORIG = _Workers;
					_Part_ORIG = _Part;
				}
			}
			return results;
		}

		public CommonLibrary.Database.InsertResults? Insert()
		{
			CommonLibrary.Database.InsertResults? results = null;

			if (mySQLObject != null)
			{
				results = Insert(mySQLObject);
			}
			else
			{
				// Parameterless wrappers need the handle set by a constructor or select method;
				// without it they throw instead of returning null.
				throw new Exception("SQLObject is null");
			}

			return results;
		}
		//End SaveNew

		//Start Save
		public string CreateUpdate()
		{
			// Builds an UPDATE with a SET list of flagged columns and no WHERE clause, so the
			// statement applies to every row of vTGIWithMetrics.
			string commandText = "";

			if (dirty)
			{
				string seperator = "";
				string tempFieldText = "";
				// dirty is cleared here and raised again for each flagged column, so afterwards it
				// says whether any SET item was written; when none was, the command is blanked
				// below. Calling this therefore leaves dirty false if no column flag is set.
				dirty = false;

				commandText += $"UPDATE vTGIWithMetrics SET ";

				if (TaskGroupInstanceIdDirty)
				{
					dirty = true;
					tempFieldText = $"{seperator}TaskGroupInstanceId = {_TaskGroupInstanceId}";
					seperator = ",";
					commandText += tempFieldText;
				}

				if (TaskIdDirty)
				{
					dirty = true;
					if (_TaskId == null)
					{
						tempFieldText = $"{seperator}TaskId = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}TaskId = {_TaskId}";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (RootIdDirty)
				{
					dirty = true;
					tempFieldText = $"{seperator}RootId = {_RootId}";
					seperator = ",";
					commandText += tempFieldText;
				}

				if (ComponentTypeIdDirty)
				{
					dirty = true;
					if (_ComponentTypeId == null)
					{
						tempFieldText = $"{seperator}ComponentTypeId = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}ComponentTypeId = {_ComponentTypeId}";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (PartIdDirty)
				{
					dirty = true;
					if (_PartId == null)
					{
						tempFieldText = $"{seperator}PartId = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}PartId = {_PartId}";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (PerformTimeDirty)
				{
					dirty = true;
					if (_PerformTime == null)
					{
						tempFieldText = $"{seperator}PerformTime = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}PerformTime = '{_PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (ComponentTypeNameDirty)
				{
					dirty = true;
					if (_ComponentTypeName == null)
					{
						tempFieldText = $"{seperator}ComponentTypeName = NULL";
					}
					else
					{
						// Unlike CreateInsert, the null check comes first, so Replace is only
						// called on a non-null value; quotes are doubled the same way.
						string tempLocalVar = ComponentTypeName;
						tempLocalVar = tempLocalVar.Replace("'", "''");
						tempFieldText = $"{seperator}ComponentTypeName = '{tempLocalVar}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (IsRepairDirty)
				{
					dirty = true;
					if (_IsRepair == null)
					{
						tempFieldText = $"{seperator}IsRepair = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}IsRepair = {(_IsRepair == false ? 0 : 1)}";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (IsOrphanDirty)
				{
					dirty = true;
					if (_IsOrphan == null)
					{
						tempFieldText = $"{seperator}IsOrphan = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}IsOrphan = {(_IsOrphan == false ? 0 : 1)}";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (TimestampDirty)
				{
					dirty = true;
					if (_Timestamp == null)
					{
						tempFieldText = $"{seperator}Timestamp = NULL";
					}
					else
					{
						tempFieldText = $"{seperator}Timestamp = '{_Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (MetricsDirty)
				{
					dirty = true;
					if (_Metrics == null)
					{
						tempFieldText = $"{seperator}Metrics = NULL";
					}
					else
					{
						string tempLocalVar1 = Metrics;
						tempLocalVar1 = tempLocalVar1.Replace("'", "''");
						tempFieldText = $"{seperator}Metrics = '{tempLocalVar1}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (WorkersDirty)
				{
					dirty = true;
					if (_Workers == null)
					{
						tempFieldText = $"{seperator}Workers = NULL";
					}
					else
					{
						string tempLocalVar2 = Workers;
						tempLocalVar2 = tempLocalVar2.Replace("'", "''");
						tempFieldText = $"{seperator}Workers = '{tempLocalVar2}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

				if (PartDirty)
				{
					dirty = true;
					if (_Part == null)
					{
						tempFieldText = $"{seperator}Part = NULL";
					}
					else
					{
						string tempLocalVar3 = Part;
						tempLocalVar3 = tempLocalVar3.Replace("'", "''");
						tempFieldText = $"{seperator}Part = '{tempLocalVar3}'";
					}
					seperator = ",";
					commandText += tempFieldText;
				}

			}

			if (dirty == false)
			{
				commandText = "";
			}

			return commandText;
		}

		public Boolean UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Starts as true so that a record with nothing to update reports success without
			// touching the database.
			Boolean results = true;
			string commandText = CreateUpdate();

			if (commandText.Length > 0)
			{
				// Success means at least one affected row; only then are flags cleared and
				// snapshots refreshed.
				results = database.ExecuteUpdate(commandText) > 0;

				if (results)
				{
					//if update was successful, reset the dirty flag
					dirty = false;
					TaskGroupInstanceIdDirty = false;
					TaskIdDirty = false;
					RootIdDirty = false;
					ComponentTypeIdDirty = false;
					PartIdDirty = false;
					PerformTimeDirty = false;
					ComponentTypeNameDirty = false;
					IsRepairDirty = false;
					IsOrphanDirty = false;
					TimestampDirty = false;
					MetricsDirty = false;
					WorkersDirty = false;
					PartDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_TaskId_ORIG = _TaskId;
					_RootId_ORIG = _RootId;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_PartId_ORIG = _PartId;
					_PerformTime_ORIG = _PerformTime;
					_ComponentTypeName_ORIG = _ComponentTypeName;
					_IsRepair_ORIG = _IsRepair;
					_IsOrphan_ORIG = _IsOrphan;
					_Timestamp_ORIG = _Timestamp;
					_Metrics_ORIG = _Metrics;
					_Workers_ORIG = _Workers;
					_Part_ORIG = _Part;
				}
			}

			return results;
		}

		public Boolean UpdateNoWhereClause()
		{
			Boolean results = false;

			if (mySQLObject != null)
			{
				results = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}

		/// <summary>
		/// Chooses columns by comparing each value with its _ORIG snapshot rather than by flags, so
		/// a value set back to its original is skipped, and nothing is cleared or re-snapshotted
		/// afterwards; a second call sends the same changes again.
		/// </summary>
		public Boolean Update(CommonLibrary.Database.Database database, string where)
		{
			Boolean results = true;
			string seperator = "";
			string tempUpdateClause = "";
			string commandText = $"UPDATE vTGIWithMetrics SET ";


			if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
			{
				tempUpdateClause = $"{seperator}TaskGroupInstanceId = {_TaskGroupInstanceId}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_TaskId != _TaskId_ORIG)
			{
				// Nullable values become NULL through ?? when absent, otherwise their plain
				// number.
				tempUpdateClause = $"{seperator}TaskId = {_TaskId?.ToString() ?? "NULL"}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_RootId != _RootId_ORIG)
			{
				tempUpdateClause = $"{seperator}RootId = {_RootId}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_ComponentTypeId != _ComponentTypeId_ORIG)
			{
				tempUpdateClause = $"{seperator}ComponentTypeId = {_ComponentTypeId?.ToString() ?? "NULL"}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_PartId != _PartId_ORIG)
			{
				tempUpdateClause = $"{seperator}PartId = {_PartId?.ToString() ?? "NULL"}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_PerformTime != _PerformTime_ORIG)
			{
				tempUpdateClause = _PerformTime == null ? $"{seperator}PerformTime = NULL" : $"{seperator}PerformTime = '{_PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_ComponentTypeName != _ComponentTypeName_ORIG)
			{
				string tempLocalVar = ComponentTypeName;
				tempLocalVar = tempLocalVar?.Replace("'", "''");
				tempUpdateClause = tempLocalVar == null ? $"{seperator}ComponentTypeName = NULL" : $"{seperator}ComponentTypeName = '{tempLocalVar}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_IsRepair != _IsRepair_ORIG)
			{
				// Booleans map to NULL, 1 or 0.
				tempUpdateClause = $"{seperator}IsRepair = {(_IsRepair == null ? "NULL" : (_IsRepair == true ? "1" : "0"))}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_IsOrphan != _IsOrphan_ORIG)
			{
				tempUpdateClause = $"{seperator}IsOrphan = {(_IsOrphan == null ? "NULL" : (_IsOrphan == true ? "1" : "0"))}";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_Timestamp != _Timestamp_ORIG)
			{
				tempUpdateClause = _Timestamp == null ? $"{seperator}Timestamp = NULL" : $"{seperator}Timestamp = '{_Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_Metrics != _Metrics_ORIG)
			{
				string tempLocalVar1 = Metrics;
				tempLocalVar1 = tempLocalVar1?.Replace("'", "''");
				tempUpdateClause = tempLocalVar1 == null ? $"{seperator}Metrics = NULL" : $"{seperator}Metrics = '{tempLocalVar1}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_Workers != _Workers_ORIG)
			{
				string tempLocalVar2 = Workers;
				tempLocalVar2 = tempLocalVar2?.Replace("'", "''");
				tempUpdateClause = tempLocalVar2 == null ? $"{seperator}Workers = NULL" : $"{seperator}Workers = '{tempLocalVar2}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			if (_Part != _Part_ORIG)
			{
				string tempLocalVar3 = Part;
				tempLocalVar3 = tempLocalVar3?.Replace("'", "''");
				tempUpdateClause = tempLocalVar3 == null ? $"{seperator}Part = NULL" : $"{seperator}Part = '{tempLocalVar3}'";
				seperator = ",";
				commandText += tempUpdateClause;
			}

			// where may be given with or without its keyword. Example: "PartId = 3" becomes …
			// WHERE PartId = 3, "where PartId = 3" is appended after a space, and an empty where
			// leaves the update without a filter.
			commandText += ((string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ") + where;


			// With no changed column the statement is never sent and the method returns true.
			if (seperator.Length > 0)
			{
				results = database.ExecuteUpdate(commandText) > 0;
			}

			return results;
		}
		//End Save

		//Start InsertOrUpdate
		public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults? results = null;
			bool foundPrimaryKey = true;

			// Counts all rows of the view. foundPrimaryKey is true when the count is 0, so an
			// empty view gets an Insert of the flagged columns and a non-empty one gets
			// UpdateNoWhereClause, which changes every row.
			string commandText = $@"SELECT COUNT(*) FROM vTGIWithMetrics ";
			DataTable resultDT = database.ExecuteSelect(commandText);

			if (resultDT.Rows.Count > 0)
			{
				foundPrimaryKey = Convert.ToInt32(resultDT.Rows[0][0]) == 0;
			}

			if (foundPrimaryKey)
			{
				results = Insert(database);
				results?.IdentityValid();
				if (results != null && results.RowCount > 0)
				{
					//if insert was successful, reset the dirty flag
					dirty = false;
				}
			}
			else
			{
				if (UpdateNoWhereClause(database))
				{
					// The update branch reports through an InsertResults built with 1 on success
					// and 0 on failure, so callers test one result type for both branches.
					results = new CommonLibrary.Database.InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					results = new CommonLibrary.Database.InsertResults(0, null, false);
				}
			}

			return results;
		}

		public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults? results = null;

			if (mySQLObject != null)
			{
				results = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}
		//End InsertOrUpdate

		//Start Delete
		public string CreateDelete()
		{
			// No key columns are appended, so seperator is still empty at the check and every call
			// throws; DeleteNoWhereClause and its wrapper therefore always end in this exception.
			string commandText = "DELETE FROM vTGIWithMetrics ";
			string seperator = "";


			if (seperator.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}


			return commandText;
		}

		public Boolean DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			Boolean results = true;
			string commandText = CreateDelete();

			if (commandText.Length > 0)
			{
				results = database.ExecuteDelete(commandText) > 0;
			}

			return results;
		}

		public Boolean DeleteNoWhereClause()
		{
			Boolean results = false;

			if (mySQLObject != null)
			{
				results = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}

		public static Boolean Delete(CommonLibrary.Database.Database database, string where)
		{
			Boolean results = true;
			// The caller passes only the condition; the WHERE keyword is fixed here, unlike
			// Update, which accepts either form. Example: "PartId = 3" gives DELETE FROM
			// vTGIWithMetrics WHERE PartId = 3. Returns true when at least one row was deleted.
			string commandText = $"DELETE FROM vTGIWithMetrics WHERE {where}";

			if (commandText.Length > 0)
			{
				results = database.ExecuteDelete(commandText) > 0;
			}

			return results;
		}

		/// <summary>
		/// Instance form of the static Delete, using the stored handle; it leaves the record's own
		/// fields and flags untouched.
		/// </summary>
		public Boolean Delete(string where)
		{
			Boolean results = false;

			if (mySQLObject != null)
			{
				results = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}
		//End Delete
	}
}
