/*
 * Maps one row of the vTundishLocation view to an object that tracks its own changes, and builds
 * SQL text to read and write it through a CommonLibrary Database. Rows come in through SelectOne
 * or SelectMany, which resolve column names (optionally aliased) and load each value together with
 * an _ORIG snapshot. Setters mark the record as dirty and, for twelve columns, set a per-column
 * flag; CreateInsert and CreateUpdate emit only flagged columns, while Update(database, where)
 * compares current values against the snapshots. A successful Insert or UpdateNoWhereClause clears
 * the flags and retakes the snapshots, and ResetRecord rolls the tracked columns back to them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Holds one record of the view. Instances built by SelectOne, SelectMany or a database-taking
	/// constructor carry a database reference. The parameterless constructor and the plain DataRow
	/// constructor leave it null, so the overloads without a database argument throw on those
	/// instances.
	/// </summary>
	public class vTundishLocation
	{
		/// <summary>
		/// Length limits for the text columns. The setters pass the literal numbers 50 and -1 to
		/// Left themselves rather than reading these fields, so changing a value here does not
		/// change what the setters keep.
		/// </summary>
		public static readonly int LocationNameMaxLength = 50;
		public static readonly int SequenceNameMaxLength = 50;
		public static readonly int LocationStateNameMaxLength = 50;
		public static readonly int SupervisorCommentsMaxLength = -1;
		public static readonly int OperatorCommentsMaxLength = -1;

		/// <summary>
		/// Record-level change flag, set by every property setter, including the refurbish and
		/// vendor ones that have no per-column flag. It is cleared by ResetRecord, by a successful
		/// Insert or UpdateNoWhereClause, and by CreateUpdate when no per-column flag is set.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Only stored: ResetRecord clears it, the copy constructor does not copy it, and no method
		/// in this class acts on it.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the overloads that take no database argument; those throw when it is
		/// null. It is set by the database-taking constructors, copied by the copy constructor, and
		/// assigned by SelectOne and SelectMany.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject = null;

		#region Parameters

		/// <summary>
		/// Is true if any values have changed.
		/// </summary>
		public bool Dirty
		{
			get { return dirty; }
		}

		/// <summary>
		/// Set the row to be deleted.
		/// </summary>
		public bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

		/// <summary>
		/// Each tracked column keeps three members: the current value, an _ORIG snapshot taken at
		/// load, copy or successful write, and a per-column dirty flag set by the setter.
		/// CreateInsert and CreateUpdate read the flags, Update compares the value with _ORIG, and
		/// ResetRecord copies _ORIG back.
		/// </summary>
		private int _LocationId = Constants.UNDEFINEDINT;
		private int _LocationId_ORIG = Constants.UNDEFINEDINT;
		private bool LocationIdDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// LocationId
		/// </summary>
		public int LocationId
		{
			get { return _LocationId; }
			// The flag is set on every assignment, even when the new value equals the old one, so
			// CreateInsert and CreateUpdate still emit the column.
			set { _LocationId = value; dirty = true; LocationIdDirty = true; }
		}

		private string _LocationName = Constants.UNDEFINEDSTRING;
		private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
		private bool LocationNameDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// LocationName
		/// </summary>
		public string LocationName
		{
			get { return _LocationName; }
			// The value passes through Left(50), the same number as LocationNameMaxLength, before
			// it is stored and the flags are set.
			set { _LocationName = value.Left(50); dirty = true; LocationNameDirty = true; }
		}

		/// <summary>
		/// A null id is written as the unquoted literal NULL by CreateInsert, CreateUpdate and
		/// Update.
		/// </summary>
		private int? _RootId = null;
		private int? _RootId_ORIG = null;
		private bool RootIdDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// RootId
		/// </summary>
		public int? RootId
		{
			get { return _RootId; }
			set { _RootId = value; dirty = true; RootIdDirty = true; }
		}

		private int? _SequenceId = null;
		private int? _SequenceId_ORIG = null;
		private bool SequenceIdDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// SequenceId
		/// </summary>
		public int? SequenceId
		{
			get { return _SequenceId; }
			set { _SequenceId = value; dirty = true; SequenceIdDirty = true; }
		}

		private string _SequenceName = Constants.UNDEFINEDSTRING;
		private string _SequenceName_ORIG = Constants.UNDEFINEDSTRING;
		private bool SequenceNameDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// SequenceName
		/// </summary>
		public string SequenceName
		{
			get { return _SequenceName; }
			set { _SequenceName = value.Left(50); dirty = true; SequenceNameDirty = true; }
		}

		/// <summary>
		/// Non-nullable like LocationId. The row constructors read it with Field&lt;int&gt;, so a
		/// DBNull in that column makes Field throw instead of leaving the default.
		/// </summary>
		private int _LocationStateId = Constants.UNDEFINEDINT;
		private int _LocationStateId_ORIG = Constants.UNDEFINEDINT;
		private bool LocationStateIdDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// LocationStateId
		/// </summary>
		public int LocationStateId
		{
			get { return _LocationStateId; }
			set { _LocationStateId = value; dirty = true; LocationStateIdDirty = true; }
		}

		private string _LocationStateName = Constants.UNDEFINEDSTRING;
		private string _LocationStateName_ORIG = Constants.UNDEFINEDSTRING;
		private bool LocationStateNameDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// LocationStateName
		/// </summary>
		public string LocationStateName
		{
			get { return _LocationStateName; }
			set { _LocationStateName = value.Left(50); dirty = true; LocationStateNameDirty = true; }
		}

		/// <summary>
		/// The three date columns are written as quoted invariant-culture text with millisecond
		/// precision (yyyy-MM-ddTHH:mm:ss.fff), so ticks below a millisecond are not sent.
		/// </summary>
		private DateTime? _TundishFinalSince = null;
		private DateTime? _TundishFinalSince_ORIG = null;
		private bool TundishFinalSinceDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// TundishFinalSince
		/// </summary>
		public DateTime? TundishFinalSince
		{
			get { return _TundishFinalSince; }
			set { _TundishFinalSince = value; dirty = true; TundishFinalSinceDirty = true; }
		}

		private DateTime? _ReadyForUseSince = null;
		private DateTime? _ReadyForUseSince_ORIG = null;
		private bool ReadyForUseSinceDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// ReadyForUseSince
		/// </summary>
		public DateTime? ReadyForUseSince
		{
			get { return _ReadyForUseSince; }
			set { _ReadyForUseSince = value; dirty = true; ReadyForUseSinceDirty = true; }
		}

		private DateTime? _AimDeskullTime = null;
		private DateTime? _AimDeskullTime_ORIG = null;
		private bool AimDeskullTimeDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// AimDeskullTime
		/// </summary>
		public DateTime? AimDeskullTime
		{
			get { return _AimDeskullTime; }
			set { _AimDeskullTime = value; dirty = true; AimDeskullTimeDirty = true; }
		}

		private string _SupervisorComments = Constants.UNDEFINEDSTRING;
		private string _SupervisorComments_ORIG = Constants.UNDEFINEDSTRING;
		private bool SupervisorCommentsDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// SupervisorComments
		/// </summary>
		public string SupervisorComments
		{
			get { return _SupervisorComments; }
			// Left gets the same -1 as SupervisorCommentsMaxLength.
			set { _SupervisorComments = value.Left(-1); dirty = true; SupervisorCommentsDirty = true; }
		}

		private string _OperatorComments = Constants.UNDEFINEDSTRING;
		private string _OperatorComments_ORIG = Constants.UNDEFINEDSTRING;
		private bool OperatorCommentsDirty = false;

		/// <summary>
		/// Gets or Sets the value.
		/// OperatorComments
		/// </summary>
		public string OperatorComments
		{
			get { return _OperatorComments; }
			set { _OperatorComments = value.Left(-1); dirty = true; OperatorCommentsDirty = true; }
		}

		/// <summary>
		/// From here on the properties have no per-column flag. Setting one marks only the record
		/// as dirty. CreateInsert, CreateUpdate and Update never write these columns, ResetRecord
		/// does not restore them, and Insert or UpdateNoWhereClause do not refresh their _ORIG
		/// copies. They are filled only from rows and by the copy constructor.
		/// </summary>
		DateTime? _RefurbishRequiredDate = null;
		DateTime? _RefurbishRequiredDate_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for RefurbishRequiredDate.
		/// </summary>
		public DateTime? RefurbishRequiredDate
		{
			get { return _RefurbishRequiredDate; }
			set { _RefurbishRequiredDate = value; dirty = true; }
		}

		String _RefurbishRequiredByWorkerName = null;
		String _RefurbishRequiredByWorkerName_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for RefurbishRequiredByWorkerName.
		/// </summary>
		public String RefurbishRequiredByWorkerName
		{
			get { return _RefurbishRequiredByWorkerName; }
			set { _RefurbishRequiredByWorkerName = value; dirty = true; }
		}

		String _RefurbishVendorName = null;
		String _RefurbishVendorName_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for RefurbishVendorName.
		/// </summary>
		public String RefurbishVendorName
		{
			get { return _RefurbishVendorName; }
			set { _RefurbishVendorName = value; dirty = true; }
		}

		DateTime? _DepartureDate = null;
		DateTime? _DepartureDate_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for DepartureDate.
		/// </summary>
		public DateTime? DepartureDate
		{
			get { return _DepartureDate; }
			set { _DepartureDate = value; dirty = true; }
		}

		DateTime? _EstimatedArrivalDate = null;
		DateTime? _EstimatedArrivalDate_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for EstimatedArrivalDate.
		/// </summary>
		public DateTime? EstimatedArrivalDate
		{
			get { return _EstimatedArrivalDate; }
			set { _EstimatedArrivalDate = value; dirty = true; }
		}

		DateTime? _ArrivalDate = null;
		DateTime? _ArrivalDate_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for ArrivalDate.
		/// </summary>
		public DateTime? ArrivalDate
		{
			get { return _ArrivalDate; }
			set { _ArrivalDate = value; dirty = true; }
		}

		int? _VendorStatusId = null;
		int? _VendorStatusId_ORIG = null;
		/// <summary>
		/// Gets or Sets the value for VendorStatusId.
		/// </summary>
		public int? VendorStatusId
		{
			get { return _VendorStatusId; }
			set { _VendorStatusId = value; dirty = true; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Resets the record to before it was loaded or inserted.
		/// </summary>
		public void ResetRecord()
		{
			// Copies each tracked column's snapshot back and clears its flag. The seven refurbish
			// and vendor values keep whatever was last assigned to them.
			_LocationId = _LocationId_ORIG;
			LocationIdDirty = false;

			_LocationName = _LocationName_ORIG;
			LocationNameDirty = false;

			_RootId = _RootId_ORIG;
			RootIdDirty = false;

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

			// Clearing the record flag as well makes CreateUpdate return an empty string, and with
			// all column flags false CreateInsert returns one too, until a setter runs again.
			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// The nineteen column names in the order ResolveColumns expects them to appear
		/// consecutively in a wide result. They are also the keys of the dictionary it returns and
		/// the keys the row constructors look up.
		/// </summary>
		String[] ColumnNames = new string[] { "LocationId","LocationName","RootId","SequenceId","SequenceName","LocationStateId","LocationStateName","TundishFinalSince","ReadyForUseSince","AimDeskullTime","SupervisorComments","OperatorComments","RefurbishRequiredDate","RefurbishRequiredByWorkerName","RefurbishVendorName","DepartureDate","EstimatedArrivalDate","ArrivalDate","VendorStatusId" };

		/// <summary>
		/// Looks at aliases to see if a column has been aliased. 
		/// </summary>
		/// <param name="aliases"></param>
		/// <returns>Key is the name of the column in the row. Value is the actual name.</returns>
		public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<String, String>[] aliases)
		{
			// The result maps each of the nineteen names to the table column to read. When the
			// table has more than nineteen columns, the loop below looks for a run of consecutive
			// columns that match the names in order. Otherwise, or when no full run exists, each
			// name maps to its alias or to itself.
			String columnName = "";
			Dictionary<String, String> keyValuePairs = new Dictionary<String, String>();

			// Check to see if the first few rows match.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{


				// outerIdx walks the table columns and innerIdx walks ColumnNames; the pairs
				// collected so far form the current candidate run.
				Int32 outerIdx = 0;
				Int32 outerCount = sourceRow.Table.Columns.Count;
				Int32 innerIdx = 0;
				Int32 innerCount = ColumnNames.Length;

				while (outerIdx < outerCount && innerIdx < innerCount)
				{
					// The match uses StartsWith on the aliased name, so a table column named
					// LocationId1 also matches LocationId.
					columnName = GetAlias(aliases, ColumnNames[innerIdx]);

					if (sourceRow.Table.Columns[outerIdx].ColumnName.StartsWith(columnName))
					{
						keyValuePairs.Add(ColumnNames[innerIdx], sourceRow.Table.Columns[outerIdx].ColumnName);
						outerIdx++;
						innerIdx++;
					}
					else
					{
						// On a mismatch the run restarts. If nothing had matched yet, the table
						// column is skipped; if a partial run broke, the same table column is
						// retried as a possible first column. Example: columns X, LocationId,
						// LocationName, then all nineteen in order. X fails and is skipped,
						// LocationId and LocationName match, the next column (LocationId) fails
						// against RootId, the run is cleared, and that column is retried against
						// LocationId and starts the full run.
						if (innerIdx == 0) outerIdx++;
						innerIdx = 0;
						keyValuePairs.Clear();
					}
				}

				// Reaching the last table column mid-run leaves innerIdx short of nineteen, so the
				// partial pairs are dropped and the fallback below applies.
				if (innerIdx != ColumnNames.Length)
				{
					keyValuePairs.Clear();
				}
			}


			// Check if any aliases.
			if (keyValuePairs.Count == 0)
			{
				// Fallback: every name maps to its alias, or to itself when no alias names it,
				// whether or not the table holds that column. The constructors check whether the
				// column is present on their own.
				foreach (String name in ColumnNames)
				{
					keyValuePairs.Add(name, GetAlias(aliases, name));
				}
			}

			return keyValuePairs;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName (exact, case-sensitive
		/// string equality), or columnName unchanged when aliases is null or no tuple names it.
		/// Example: the tuple (LocationName, Name) turns LocationName into Name.
		/// </summary>
		public static String GetAlias(Tuple<String, String>[] aliases, String columnName)
		{

			if (aliases != null)
			{
				Tuple<String, String> aliasExchange = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = aliasExchange != null ? aliasExchange.Item2 : columnName;
			}

			return columnName;

		}






		/// <summary>
		/// Leaves every column at its default with no flags set, so CreateInsert returns an empty
		/// string until properties are assigned.
		/// </summary>
		public vTundishLocation() { }

		public vTundishLocation(CommonLibrary.Database.Database database)
		{
			this.mySQLObject = database;
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">Source object to make a copy from.</param>
		public vTundishLocation(vTundishLocation source)
		{
			// Reads through the source's getters into the backing fields, bypassing the setters.
			// The copy therefore starts with every flag false and each _ORIG equal to the copied
			// value, even when the source had unsaved changes, and ResetRecord on the copy returns
			// to these values rather than to the source's snapshots.
			_LocationId = source.LocationId;
			_LocationId_ORIG = _LocationId;
			_LocationName = source.LocationName;
			_LocationName_ORIG = _LocationName;
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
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
			_RefurbishRequiredDate = source.RefurbishRequiredDate;
			_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
			_RefurbishRequiredByWorkerName = source.RefurbishRequiredByWorkerName;
			_RefurbishRequiredByWorkerName_ORIG = _RefurbishRequiredByWorkerName;
			_RefurbishVendorName = source.RefurbishVendorName;
			_RefurbishVendorName_ORIG = _RefurbishVendorName;
			_DepartureDate = source.DepartureDate;
			_DepartureDate_ORIG = _DepartureDate;
			_EstimatedArrivalDate = source.EstimatedArrivalDate;
			_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
			_ArrivalDate = source.ArrivalDate;
			_ArrivalDate_ORIG = _ArrivalDate;
			_VendorStatusId = source.VendorStatusId;
			_VendorStatusId_ORIG = _VendorStatusId;
			// The copy shares the source's database reference.
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Initializer.
		/// </summary>
		/// <param name="sourceRow">DataRow to load.</param>
		public vTundishLocation(DataRow sourceRow, params Tuple<String, String>[] aliases)
		{
			// Each column is read only when its resolved name exists in the table. A missing
			// column leaves the field at its default, and the snapshot is taken either way, so the
			// new object starts with no flags set.
			string columnName = "";
			Dictionary<String, String> keyValuePairs = ResolveColumns(sourceRow, aliases);
			// ResolveColumns never returns null and always holds all nineteen names, so this
			// branch always runs and each TryGetValue finds its key.
			if (keyValuePairs != null)
			{

				keyValuePairs.TryGetValue("LocationId", out columnName);
				// The string indexer of the column collection returns null for an unknown name,
				// which is how absent columns are skipped.
				if (sourceRow.Table.Columns[columnName] != null)
				{
					// Field<int> throws on DBNull, whereas the nullable reads below return null.
					_LocationId = sourceRow.Field<int>(columnName);
				}
				_LocationId_ORIG = _LocationId;

				keyValuePairs.TryGetValue("LocationName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationName = sourceRow.Field<string>(columnName);
				}
				_LocationName_ORIG = _LocationName;

				keyValuePairs.TryGetValue("RootId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootId = sourceRow.Field<int?>(columnName);
				}
				_RootId_ORIG = _RootId;

				keyValuePairs.TryGetValue("SequenceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceId = sourceRow.Field<int?>(columnName);
				}
				_SequenceId_ORIG = _SequenceId;

				keyValuePairs.TryGetValue("SequenceName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceName = sourceRow.Field<string>(columnName);
				}
				_SequenceName_ORIG = _SequenceName;

				keyValuePairs.TryGetValue("LocationStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationStateId = sourceRow.Field<int>(columnName);
				}
				_LocationStateId_ORIG = _LocationStateId;

				keyValuePairs.TryGetValue("LocationStateName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationStateName = sourceRow.Field<string>(columnName);
				}
				_LocationStateName_ORIG = _LocationStateName;

				keyValuePairs.TryGetValue("TundishFinalSince", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishFinalSince = sourceRow.Field<DateTime?>(columnName);
				}
				_TundishFinalSince_ORIG = _TundishFinalSince;

				keyValuePairs.TryGetValue("ReadyForUseSince", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_ReadyForUseSince = sourceRow.Field<DateTime?>(columnName);
				}
				_ReadyForUseSince_ORIG = _ReadyForUseSince;

				keyValuePairs.TryGetValue("AimDeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_AimDeskullTime_ORIG = _AimDeskullTime;

				keyValuePairs.TryGetValue("SupervisorComments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SupervisorComments = sourceRow.Field<string>(columnName);
				}
				_SupervisorComments_ORIG = _SupervisorComments;

				keyValuePairs.TryGetValue("OperatorComments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_OperatorComments = sourceRow.Field<string>(columnName);
				}
				_OperatorComments_ORIG = _OperatorComments;

				keyValuePairs.TryGetValue("RefurbishRequiredDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				keyValuePairs.TryGetValue("RefurbishRequiredByWorkerName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishRequiredByWorkerName = sourceRow.Field<string>(columnName);
				}
				_RefurbishRequiredByWorkerName_ORIG = _RefurbishRequiredByWorkerName;

				keyValuePairs.TryGetValue("RefurbishVendorName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishVendorName = sourceRow.Field<string>(columnName);
				}
				_RefurbishVendorName_ORIG = _RefurbishVendorName;

				keyValuePairs.TryGetValue("DepartureDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(columnName);
				}
				_DepartureDate_ORIG = _DepartureDate;

				keyValuePairs.TryGetValue("EstimatedArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				keyValuePairs.TryGetValue("ArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(columnName);
				}
				_ArrivalDate_ORIG = _ArrivalDate;

				keyValuePairs.TryGetValue("VendorStatusId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_VendorStatusId = sourceRow.Field<int?>(columnName);
				}
				_VendorStatusId_ORIG = _VendorStatusId;
			}
		}

		/// <summary>
		/// Initializer.
		/// </summary>
		/// <param name="sourceRow">DataRow to load.</param>
		public vTundishLocation(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<String, String>[] aliases)
		{
			// Loads the row exactly as the constructor above does and also stores the database, so
			// the instance write methods can be called without passing one.
			string columnName = "";
			Dictionary<String, String> keyValuePairs = ResolveColumns(sourceRow, aliases);
			if (keyValuePairs != null)
			{
				this.mySQLObject = database;

				keyValuePairs.TryGetValue("LocationId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationId = sourceRow.Field<int>(columnName);
				}
				_LocationId_ORIG = _LocationId;

				keyValuePairs.TryGetValue("LocationName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationName = sourceRow.Field<string>(columnName);
				}
				_LocationName_ORIG = _LocationName;

				keyValuePairs.TryGetValue("RootId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootId = sourceRow.Field<int?>(columnName);
				}
				_RootId_ORIG = _RootId;

				keyValuePairs.TryGetValue("SequenceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceId = sourceRow.Field<int?>(columnName);
				}
				_SequenceId_ORIG = _SequenceId;

				keyValuePairs.TryGetValue("SequenceName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceName = sourceRow.Field<string>(columnName);
				}
				_SequenceName_ORIG = _SequenceName;

				keyValuePairs.TryGetValue("LocationStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationStateId = sourceRow.Field<int>(columnName);
				}
				_LocationStateId_ORIG = _LocationStateId;

				keyValuePairs.TryGetValue("LocationStateName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LocationStateName = sourceRow.Field<string>(columnName);
				}
				_LocationStateName_ORIG = _LocationStateName;

				keyValuePairs.TryGetValue("TundishFinalSince", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishFinalSince = sourceRow.Field<DateTime?>(columnName);
				}
				_TundishFinalSince_ORIG = _TundishFinalSince;

				keyValuePairs.TryGetValue("ReadyForUseSince", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_ReadyForUseSince = sourceRow.Field<DateTime?>(columnName);
				}
				_ReadyForUseSince_ORIG = _ReadyForUseSince;

				keyValuePairs.TryGetValue("AimDeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_AimDeskullTime_ORIG = _AimDeskullTime;

				keyValuePairs.TryGetValue("SupervisorComments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SupervisorComments = sourceRow.Field<string>(columnName);
				}
				_SupervisorComments_ORIG = _SupervisorComments;

				keyValuePairs.TryGetValue("OperatorComments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_OperatorComments = sourceRow.Field<string>(columnName);
				}
				_OperatorComments_ORIG = _OperatorComments;

				keyValuePairs.TryGetValue("RefurbishRequiredDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				keyValuePairs.TryGetValue("RefurbishRequiredByWorkerName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishRequiredByWorkerName = sourceRow.Field<string>(columnName);
				}
				_RefurbishRequiredByWorkerName_ORIG = _RefurbishRequiredByWorkerName;

				keyValuePairs.TryGetValue("RefurbishVendorName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RefurbishVendorName = sourceRow.Field<string>(columnName);
				}
				_RefurbishVendorName_ORIG = _RefurbishVendorName;

				keyValuePairs.TryGetValue("DepartureDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(columnName);
				}
				_DepartureDate_ORIG = _DepartureDate;

				keyValuePairs.TryGetValue("EstimatedArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				keyValuePairs.TryGetValue("ArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(columnName);
				}
				_ArrivalDate_ORIG = _ArrivalDate;

				keyValuePairs.TryGetValue("VendorStatusId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_VendorStatusId = sourceRow.Field<int?>(columnName);
				}
				_VendorStatusId_ORIG = _VendorStatusId;
			}
		}

		/// <summary>
		/// Select a single row based on the unique key.
		/// </summary>
		/// <param name="database">MySQLObject to use for select.</param>
		public static vTundishLocation SelectOne(CommonLibrary.Database.Database database)
		{
			// Takes the first row the view returns, or null when the view is empty. The query has
			// neither WHERE nor ORDER BY, so the database decides which row comes first.
			vTundishLocation retVal = null;
			string sqlStatement = string.Format("SELECT * FROM vTundishLocation");
			DataTable dt = database.ExecuteSelect(sqlStatement);
			if (dt.Rows.Count > 0)
			{
				retVal = new vTundishLocation(dt.Rows[0]);
				retVal.mySQLObject = database;
			}

			return retVal;
		}

		/// <summary>
		/// Selects a record with the highest unique id.
		/// </summary>
		public static void SelectMax()
		{
		}



		public static List<vTundishLocation> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			// where and orderBy are inserted verbatim after WHERE and ORDER BY, and a rowCount
			// above zero adds TOP. Example: rowCount 5, where LocationStateId = 3 and orderBy
			// LocationName give SELECT TOP 5 * FROM vTundishLocation WHERE LocationStateId = 3
			// ORDER BY LocationName. Passing null for where or orderBy throws at the Length
			// checks.
			List<vTundishLocation> records = new List<vTundishLocation>();

			string sqlStatement = "";

			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlStatement = $"SELECT TOP {rowCount} * FROM vTundishLocation WHERE {where}";
				}
				else
				{
					sqlStatement = $"SELECT TOP {rowCount} * FROM vTundishLocation";
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sqlStatement = $"SELECT * FROM vTundishLocation WHERE {where}";
				}
				else
				{
					sqlStatement = $"SELECT * FROM vTundishLocation";
				}
			}

			if (orderBy.Length > 0)
			{
				sqlStatement += $" ORDER BY {orderBy}";
			}

			DataTable dt = database.ExecuteSelect(sqlStatement);

			foreach (DataRow row in dt.Rows)
			{
				// Rows load with no aliases, so column names must match ColumnNames or, in a wider
				// result, appear as one consecutive run.
				vTundishLocation newRow = new vTundishLocation(row);
				newRow.mySQLObject = database;
				records.Add(newRow);
			}

			return records;
		}


		public string CreateInsert()
		{
			// Lists only the flagged columns, in the order below, and puts a comma before every
			// column after the first. Example: with only LocationId 7 and LocationName Bay's end
			// set, the result is INSERT INTO vTundishLocation(LocationId,LocationName) VALUES
			// (7,'Bay''s end').
			string sqlStatement = "INSERT INTO vTundishLocation";
			string columns = "(";
			string values = " VALUES (";
			string comma = "";

			if (LocationIdDirty)
			{
				columns += string.Format("{0}LocationId", comma);
				values += string.Format("{0}{1}", comma, _LocationId);
				comma = ",";
			}

			if (LocationNameDirty)
			{
				columns += string.Format("{0}LocationName", comma);
				// Replace is called on LocationName directly, so it must be non-null whenever its
				// flag is set.
				String escapedLocationName = this.LocationName.Replace("'", "''");
				values += string.Format("{0}'{1}'", comma, escapedLocationName);
				comma = ",";
			}

			if (RootIdDirty)
			{
				columns += string.Format("{0}RootId", comma);
				// A null id becomes the unquoted literal NULL.
				values += string.Format("{0}{1}", comma, _RootId?.ToString() ?? "NULL");
				comma = ",";
			}

			if (SequenceIdDirty)
			{
				columns += string.Format("{0}SequenceId", comma);
				values += string.Format("{0}{1}", comma, _SequenceId?.ToString() ?? "NULL");
				comma = ",";
			}

			if (SequenceNameDirty)
			{
				columns += string.Format("{0}SequenceName", comma);
				String escapedSequenceName = this.SequenceName?.Replace("'", "''");
				// A null text value becomes an unquoted null; otherwise single quotes are doubled
				// and the text is wrapped in quotes.
				values += escapedSequenceName == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, escapedSequenceName);
				comma = ",";
			}

			if (LocationStateIdDirty)
			{
				columns += string.Format("{0}LocationStateId", comma);
				values += string.Format("{0}{1}", comma, _LocationStateId);
				comma = ",";
			}

			if (LocationStateNameDirty)
			{
				columns += string.Format("{0}LocationStateName", comma);
				String escapedLocationStateName = this.LocationStateName?.Replace("'", "''");
				values += escapedLocationStateName == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, escapedLocationStateName);
				comma = ",";
			}

			if (TundishFinalSinceDirty)
			{
				columns += string.Format("{0}TundishFinalSince", comma);
				// A null date becomes null; otherwise it is written in the quoted invariant format
				// with milliseconds.
				values += _TundishFinalSince == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
			}

			if (ReadyForUseSinceDirty)
			{
				columns += string.Format("{0}ReadyForUseSince", comma);
				values += _ReadyForUseSince == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
			}

			if (AimDeskullTimeDirty)
			{
				columns += string.Format("{0}AimDeskullTime", comma);
				values += _AimDeskullTime == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
			}

			if (SupervisorCommentsDirty)
			{
				columns += string.Format("{0}SupervisorComments", comma);
				String escapedSupervisorComments = this.SupervisorComments?.Replace("'", "''");
				values += escapedSupervisorComments == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, escapedSupervisorComments);
				comma = ",";
			}

			if (OperatorCommentsDirty)
			{
				columns += string.Format("{0}OperatorComments", comma);
				String escapedOperatorComments = this.OperatorComments?.Replace("'", "''");
				values += escapedOperatorComments == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, escapedOperatorComments);
				comma = ",";
			}

			// comma is still empty only when no column was flagged, and the empty string tells
			// Insert to send nothing.
			if (comma.Length == 0) return "";
			sqlStatement += columns + ")";
			sqlStatement += values + ")";
			return sqlStatement;
		}

		/// <summary>
		/// Performs a database insert.
		/// </summary>
		/// <returns>Number of records affected.</returns>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			// Returns null when nothing is flagged. When ExecuteInsert reports at least one row,
			// it clears the flags and retakes the snapshots, so later CreateUpdate and ResetRecord
			// work from the inserted values. On a null result or zero rows the flags stay set and
			// the same insert can be built again.
			CommonLibrary.Database.InsertResults retVal = null;
			string sqlStatement = CreateInsert();

			if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteInsert(sqlStatement);
				if (retVal != null && retVal.RowCount > 0)
				{
					this.dirty = false;

					LocationIdDirty = false;
					LocationNameDirty = false;
					RootIdDirty = false;
					SequenceIdDirty = false;
					SequenceNameDirty = false;
					LocationStateIdDirty = false;
					LocationStateNameDirty = false;
					TundishFinalSinceDirty = false;
					ReadyForUseSinceDirty = false;
					AimDeskullTimeDirty = false;
					SupervisorCommentsDirty = false;
					OperatorCommentsDirty = false;
					_LocationId_ORIG = _LocationId;
					_LocationName_ORIG = _LocationName;
					_RootId_ORIG = _RootId;
					_SequenceId_ORIG = _SequenceId;
					_SequenceName_ORIG = _SequenceName;
					_LocationStateId_ORIG = _LocationStateId;
					_LocationStateName_ORIG = _LocationStateName;
					_TundishFinalSince_ORIG = _TundishFinalSince;
					_ReadyForUseSince_ORIG = _ReadyForUseSince;
					_AimDeskullTime_ORIG = _AimDeskullTime;
					_SupervisorComments_ORIG = _SupervisorComments;
					_OperatorComments_ORIG = _OperatorComments;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Performs a database insert.
		/// </summary>
		/// <returns>Number of records affected.</returns>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults retVal = null;

			// Delegates to the overload above with the stored database.
			if (mySQLObject != null)
			{
				retVal = Insert(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}

			return retVal;
		}

		public string CreateUpdate()
		{
			// Clears dirty first and sets it back for each flagged column, so dirty ends true only
			// when at least one column was emitted. The statement has no WHERE clause, and
			// UpdateNoWhereClause sends it as built. Example: with only RootId flagged and null,
			// the result is UPDATE vTundishLocation SET RootId = NULL.
			string sqlStatement = "";
			if (dirty)
			{
				// This call changes state. When dirty was set only by the untracked refurbish or
				// vendor properties, it stays false from here on and the method returns an empty
				// string.
				dirty = false;
				string comma = "";
				string sqlColumnPair = "";

				sqlStatement = "UPDATE vTundishLocation SET ";
				if (LocationIdDirty)
				{
					dirty = true;
					// Integer values go in unquoted.
					sqlColumnPair = $"{comma}LocationId = {_LocationId}";
					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (LocationNameDirty)
				{
					dirty = true;
					// LocationName is written as NULL when it equals Constants.UNDEFINEDSTRING;
					// the other text columns test for null instead.
					if (this._LocationName == Constants.UNDEFINEDSTRING)
					{
						sqlColumnPair = $"{comma}LocationName = NULL";
					}
					else
					{
						String escapedLocationName = this.LocationName.Replace("'", "''");
						sqlColumnPair = $"{comma}LocationName = '{escapedLocationName}'";
					}
					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (RootIdDirty)
				{
					dirty = true;
					if (this._RootId == null)
					{
						sqlColumnPair = $"{comma}RootId = NULL";
					}
					else
					{
						sqlColumnPair = $"{comma}RootId = {_RootId}";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (SequenceIdDirty)
				{
					dirty = true;
					if (this._SequenceId == null)
					{
						sqlColumnPair = $"{comma}SequenceId = NULL";
					}
					else
					{
						sqlColumnPair = $"{comma}SequenceId = {_SequenceId}";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (SequenceNameDirty)
				{
					dirty = true;
					if (this._SequenceName == null)
					{
						sqlColumnPair = $"{comma}SequenceName = NULL";
					}
					else
					{
						// Single quotes are doubled before the value is quoted, as in
						// CreateInsert.
						String escapedSequenceName = this.SequenceName.Replace("'", "''");
						sqlColumnPair = $"{comma}SequenceName = '{escapedSequenceName}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (LocationStateIdDirty)
				{
					dirty = true;
					sqlColumnPair = $"{comma}LocationStateId = {_LocationStateId}";
					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (LocationStateNameDirty)
				{
					dirty = true;
					if (this._LocationStateName == null)
					{
						sqlColumnPair = $"{comma}LocationStateName = NULL";
					}
					else
					{
						String escapedLocationStateName = this.LocationStateName.Replace("'", "''");
						sqlColumnPair = $"{comma}LocationStateName = '{escapedLocationStateName}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (TundishFinalSinceDirty)
				{
					dirty = true;
					if (this._TundishFinalSince == null)
					{
						sqlColumnPair = $"{comma}TundishFinalSince = NULL";
					}
					else
					{
						// Dates use the same invariant, millisecond-precision format as
						// CreateInsert.
						sqlColumnPair = $"{comma}TundishFinalSince = '{_TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (ReadyForUseSinceDirty)
				{
					dirty = true;
					if (this._ReadyForUseSince == null)
					{
						sqlColumnPair = $"{comma}ReadyForUseSince = NULL";
					}
					else
					{
						sqlColumnPair = $"{comma}ReadyForUseSince = '{_ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (AimDeskullTimeDirty)
				{
					dirty = true;
					if (this._AimDeskullTime == null)
					{
						sqlColumnPair = $"{comma}AimDeskullTime = NULL";
					}
					else
					{
						sqlColumnPair = $"{comma}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (SupervisorCommentsDirty)
				{
					dirty = true;
					if (this._SupervisorComments == null)
					{
						sqlColumnPair = $"{comma}SupervisorComments = NULL";
					}
					else
					{
						String escapedSupervisorComments = this.SupervisorComments.Replace("'", "''");
						sqlColumnPair = $"{comma}SupervisorComments = '{escapedSupervisorComments}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

				if (OperatorCommentsDirty)
				{
					dirty = true;
					if (this._OperatorComments == null)
					{
						sqlColumnPair = $"{comma}OperatorComments = NULL";
					}
					else
					{
						String escapedOperatorComments = this.OperatorComments.Replace("'", "''");
						sqlColumnPair = $"{comma}OperatorComments = '{escapedOperatorComments}'";
					}

					comma = ",";

					sqlStatement += sqlColumnPair;
				}

			}

			// Covers both entry while not dirty and the case where no column flag was set.
			if (dirty == false)
			{
				sqlStatement = "";
			}

			return sqlStatement;
		}

		/// <summary>
		/// Updates data to database based on whether or not the values have changed.
		/// </summary>
		/// <param name="database">Database class used to update record.</param>
		/// <returns>true if record was updated otherwise false if there were no dirty fields.</returns>
		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Starts as true, so the method returns true when CreateUpdate yields nothing and no
			// statement is sent. Otherwise it returns true only when ExecuteUpdate reports more
			// than zero rows. Success clears the flags and retakes the snapshots as Insert does;
			// on failure they remain, and CreateUpdate has already set dirty back to true.
			bool retVal = true;
			string sqlStatement = CreateUpdate();

			if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteUpdate(sqlStatement) > 0 ? true : false;
				if (retVal)
				{
					this.dirty = false;

					LocationIdDirty = false;
					LocationNameDirty = false;
					RootIdDirty = false;
					SequenceIdDirty = false;
					SequenceNameDirty = false;
					LocationStateIdDirty = false;
					LocationStateNameDirty = false;
					TundishFinalSinceDirty = false;
					ReadyForUseSinceDirty = false;
					AimDeskullTimeDirty = false;
					SupervisorCommentsDirty = false;
					OperatorCommentsDirty = false;
					_LocationId_ORIG = _LocationId;
					_LocationName_ORIG = _LocationName;
					_RootId_ORIG = _RootId;
					_SequenceId_ORIG = _SequenceId;
					_SequenceName_ORIG = _SequenceName;
					_LocationStateId_ORIG = _LocationStateId;
					_LocationStateName_ORIG = _LocationStateName;
					_TundishFinalSince_ORIG = _TundishFinalSince;
					_ReadyForUseSince_ORIG = _ReadyForUseSince;
					_AimDeskullTime_ORIG = _AimDeskullTime;
					_SupervisorComments_ORIG = _SupervisorComments;
					_OperatorComments_ORIG = _OperatorComments;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Updates data to database based on whether or not the values have changed.
		/// </summary>
		/// <returns>true if record was updated otherwise false if there were no dirty fields.</returns>
		public bool UpdateNoWhereClause()
		{
			bool retVal = false;
			// Uses the stored database and throws when none is held.
			if (mySQLObject != null)
			{
				retVal = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}

			return retVal;
		}

		/// <summary>
		/// Updates record in database based upon differences of all fields.
		/// </summary>
		/// <param name="where">Where clause that identifies record to update.</param>
		/// <returns>true if the update wass successful otherwise false.</returns>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			// Picks columns by comparing each tracked value with its snapshot rather than by the
			// flags, so a value changed and then set back is skipped. where is appended after a
			// space and must carry its own WHERE keyword. Example: LocationStateId changed to 4
			// and where WHERE LocationId = 7 give UPDATE vTundishLocation SET LocationStateId = 4
			// WHERE LocationId = 7.
			bool retVal = true;

			string comma = "";
			string sqlColumnPair = "";
			string sqlStatement = "UPDATE vTundishLocation SET ";

			if (_LocationId != _LocationId_ORIG)
			{
				sqlColumnPair = $"{comma}LocationId = {_LocationId}";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			// Replace is called directly on LocationName, so it must be non-null when it differs
			// from its snapshot.
			if (_LocationName != _LocationName_ORIG)
			{
				String escapedLocationName = this.LocationName.Replace("'", "''");
				sqlColumnPair = $"{comma}LocationName = '{escapedLocationName}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_RootId != _RootId_ORIG)
			{
				sqlColumnPair = $"{comma}RootId = {_RootId?.ToString() ?? "NULL"}";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_SequenceId != _SequenceId_ORIG)
			{
				sqlColumnPair = $"{comma}SequenceId = {_SequenceId?.ToString() ?? "NULL"}";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_SequenceName != _SequenceName_ORIG)
			{
				String escapedSequenceName = this.SequenceName?.Replace("'", "''");
				sqlColumnPair = escapedSequenceName == null ? $"{comma}SequenceName = NULL" : $"{comma}SequenceName = '{escapedSequenceName}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_LocationStateId != _LocationStateId_ORIG)
			{
				sqlColumnPair = $"{comma}LocationStateId = {_LocationStateId}";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_LocationStateName != _LocationStateName_ORIG)
			{
				String escapedLocationStateName = this.LocationStateName?.Replace("'", "''");
				sqlColumnPair = escapedLocationStateName == null ? $"{comma}LocationStateName = NULL" : $"{comma}LocationStateName = '{escapedLocationStateName}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_TundishFinalSince != _TundishFinalSince_ORIG)
			{
				sqlColumnPair = _TundishFinalSince == null ? $"{comma}TundishFinalSince = NULL" : $"{comma}TundishFinalSince = '{_TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_ReadyForUseSince != _ReadyForUseSince_ORIG)
			{
				sqlColumnPair = _ReadyForUseSince == null ? $"{comma}ReadyForUseSince = NULL" : $"{comma}ReadyForUseSince = '{_ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_AimDeskullTime != _AimDeskullTime_ORIG)
			{
				sqlColumnPair = _AimDeskullTime == null ? $"{comma}AimDeskullTime = NULL" : $"{comma}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_SupervisorComments != _SupervisorComments_ORIG)
			{
				String escapedSupervisorComments = this.SupervisorComments?.Replace("'", "''");
				sqlColumnPair = escapedSupervisorComments == null ? $"{comma}SupervisorComments = NULL" : $"{comma}SupervisorComments = '{escapedSupervisorComments}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			if (_OperatorComments != _OperatorComments_ORIG)
			{
				String escapedOperatorComments = this.OperatorComments?.Replace("'", "''");
				sqlColumnPair = escapedOperatorComments == null ? $"{comma}OperatorComments = NULL" : $"{comma}OperatorComments = '{escapedOperatorComments}'";
				comma = ",";

				sqlStatement += sqlColumnPair;
			}

			sqlStatement += " ";
			sqlStatement += where;

			// comma is non-empty only when at least one column was added; otherwise the method
			// returns true without contacting the database.
			if (comma.Length > 0)
			{
				// Neither flags nor snapshots change here, so a second call sends the same columns
				// again until a reload, ResetRecord, or a successful Insert or
				// UpdateNoWhereClause.
				retVal = database.ExecuteUpdate(sqlStatement) > 0 ? true : false;
			}

			return retVal;
		}

		/// <summary>
		/// InsertOrUpdate
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Counts every row in the view and inserts when there are none; otherwise it updates
			// without a WHERE clause. An empty result from the count query also leads to the
			// insert path.
			CommonLibrary.Database.InsertResults retVal = null;
			bool insertOperation = true;

			string sqlStatement = $"SELECT COUNT(*) FROM vTundishLocation ";
			DataTable dt = database.ExecuteSelect(sqlStatement);
			if (dt.Rows.Count > 0)
			{
				insertOperation = Convert.ToInt32(dt.Rows[0][0]) == 0;
			}

			if (insertOperation)
			{
				retVal = this.Insert(database);
				// IdentityValid is called on the insert result only when that result is not null.
				if (retVal != null) retVal.IdentityValid();
				if (retVal != null && retVal.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else
			{
				// The bool from UpdateNoWhereClause is wrapped as InsertResults(1) or
				// InsertResults(0). Because that method returns true when nothing was flagged,
				// that case also yields 1.
				if (UpdateNoWhereClause(database))
				{
					retVal = new CommonLibrary.Database.InsertResults(1);
					this.dirty = false;
				}
				else
				{
					retVal = new CommonLibrary.Database.InsertResults(0);
				}
			}

			return retVal;
		}

		/// <summary>
		/// InsertOrUpdate
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults retVal = null;
			// Uses the stored database and throws when none is held.
			if (mySQLObject != null)
			{
				retVal = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}

			return retVal;
		}


		/// <summary>
		/// Generates a delete statement using the unique key.
		/// </summary>
		/// <returns>Sql delete statement.</returns>
		public string CreateDelete()
		{
			string sqlStatement = "DELETE FROM vTundishLocation ";
			string where = "";

			if (where.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sqlStatement;
		}

		/// <summary>
		/// Deletes a row from the database using the unique key.
		/// </summary>
		/// <param name="database">Database to use for delete.</param>
		/// <returns>true if successful.</returns>
		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Turns the row count from ExecuteDelete into true when it is above zero. The
			// statement comes from CreateDelete, and any exception raised there propagates to the
			// caller.
			bool retVal = true;
			string sqlStatement = CreateDelete();

			if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteDelete(sqlStatement) > 0 ? true : false;
			}

			return retVal;
		}

		/// <summary>
		/// Deletes a row from the database using the unique key.
		/// </summary>
		/// <returns>true if successful.</returns>
		public bool DeleteNoWhereClause()
		{
			bool retVal = false;
			if (mySQLObject != null)
			{
				retVal = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}

			return retVal;
		}

		/// <summary>
		/// Deletes one or more records based on a where clause.
		/// </summary>
		/// <param name="database">The mysqldatabase</param>
		/// <param name="where">Fields to include in delete where clause.</param>
		/// <returns></returns>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			// Unlike Update, this method adds the WHERE keyword itself, so where holds only the
			// condition. Example: LocationId = 7 gives DELETE FROM vTundishLocation WHERE
			// LocationId = 7. The statement is never empty, so the database is always called, and
			// the result is true when at least one row was removed.
			bool retVal = true;

			string sqlStatement = $"DELETE FROM vTundishLocation WHERE {where}";

			if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteDelete(sqlStatement) > 0 ? true : false;
			}

			return retVal;
		}

		/// <summary>
		/// Deletes one or more records based on a where clause.
		/// </summary>
		/// <param name="where">Fields to include in delete where clause.</param>
		/// <returns></returns>
		public bool Delete(string where)
		{
			bool retVal = false;
			// Only the stored database comes from this instance; its column values play no part in
			// which rows are deleted.
			if (mySQLObject != null)
			{
				retVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}

			return retVal;
		}

		/// <summary>
		/// Selects one or more records depending on the specified criteria.
		/// </summary>
		/// <param name="database">Database to perform the select.</param>
		/// <param name="where">Where clause.</param>
		/// <param name="orderBy">Order by clause.</param>
		/// <param name="rowCount">Number of rows to select.</param>
		/// <returns>A collection of objects</returns>
		public static Dictionary<int, vTundishLocation> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			// The dictionary is keyed by LocationId. ToDictionary throws ArgumentException when
			// two selected rows share an id, and a result without a LocationId column leaves every
			// key at Constants.UNDEFINEDINT, which collides as soon as two rows are returned.
			List<vTundishLocation> records = SelectMany(database, where, orderBy, rowCount);

			return records.ToDictionary(z => z._LocationId, z => z);
		}

		#endregion
	}
}
