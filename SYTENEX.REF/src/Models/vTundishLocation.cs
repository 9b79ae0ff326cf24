/*
 * Loads rows of the vTundishLocation view into objects and writes edits back as SQL text built
 * from those objects. Rows come in through the DataRow constructors. These use ResolveColumns and
 * GetAlias to find each column, fill the backing fields directly and copy each value into a
 * matching _ORIG field as the load-time baseline. Property setters raise the shared dirty flag
 * and, for twelve fields, a per-field flag; CreateInsert and CreateUpdate read those flags, while
 * Update compares each field with its _ORIG value instead. A successful Insert or
 * UpdateNoWhereClause clears the flags and moves the baseline, and ResetRecord rolls tracked
 * fields back to it. The parameterless overloads use the database stored by a constructor or
 * Select method and throw when none is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CommonLibrary;

namespace SYTENEX.REF.Models;

public class vTundishLocation
	{
	/// <summary>
	/// The order matters. When a row has extra columns, ResolveColumns looks for source columns in
	/// exactly this sequence. Its fallback maps every entry here, so each DataRow constructor gets
	/// a lookup entry for all nineteen names.
	/// </summary>
	string[] ColumnNames = {"LocationId", "LocationName", "RootId", "SequenceId", "SequenceName", "LocationStateId", "LocationStateName", "TundishFinalSince", "ReadyForUseSince", "AimDeskullTime", "SupervisorComments", "OperatorComments", "RefurbishRequiredDate", "RefurbishRequiredByWorkerName", "RefurbishVendorName", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "VendorStatusId"};
	/// <summary>
	/// Shared flag, set by every property setter, including the seven fields that have no per-field
	/// flag. It is cleared by ResetRecord, by a successful Insert or UpdateNoWhereClause, and by
	/// CreateUpdate when no per-field flag is set.
	/// </summary>
	private bool dirty;
	public bool Dirty
		{
		get { return dirty; }
		}
	/// <summary>
	/// Only stored here; no code in this class reads it, and ResetRecord sets it back to false.
	/// </summary>
	private bool markForDelete;
	public bool MarkForDelete
		{
		get { return markForDelete; }
		set { markForDelete = value; }
		}
		/// <summary>
		/// Database used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string) overloads. It is set
		/// by two constructors, copied by the copy constructor, and assigned by SelectOne and
		/// SelectMany to each record they build.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;
	
	/// <summary>
	/// Each column has a current value and an _ORIG baseline, and the first twelve also have a flag
	/// raised by the setter. The baseline feeds ResetRecord and Update's change test; the flag
	/// feeds CreateInsert and CreateUpdate.
	/// </summary>
	int _LocationId = Constants.UNDEFINEDINT;
	int _LocationId_ORIG = Constants.UNDEFINEDINT;
	private bool LocationIdDirty;
	string _LocationName = Constants.UNDEFINEDSTRING;
	string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
	private bool LocationNameDirty;
	int? _RootId;
	int? _RootId_ORIG;
	private bool RootIdDirty;
	int? _SequenceId;
	int? _SequenceId_ORIG;
	private bool SequenceIdDirty;
	string _SequenceName;
	string _SequenceName_ORIG;
	private bool SequenceNameDirty;
	int _LocationStateId = Constants.UNDEFINEDINT;
	int _LocationStateId_ORIG = Constants.UNDEFINEDINT;
	private bool LocationStateIdDirty;
	string _LocationStateName;
	string _LocationStateName_ORIG;
	private bool LocationStateNameDirty;
	DateTime? _TundishFinalSince;
	DateTime? _TundishFinalSince_ORIG;
	private bool TundishFinalSinceDirty;
	DateTime? _ReadyForUseSince;
	DateTime? _ReadyForUseSince_ORIG;
	private bool ReadyForUseSinceDirty;
	DateTime? _AimDeskullTime;
	DateTime? _AimDeskullTime_ORIG;
	private bool AimDeskullTimeDirty;
	string _SupervisorComments;
	string _SupervisorComments_ORIG;
	private bool SupervisorCommentsDirty;
	string _OperatorComments;
	string _OperatorComments_ORIG;
	private bool OperatorCommentsDirty;
	/// <summary>
	/// From here on the fields have no per-field flag. CreateInsert, CreateUpdate and Update never
	/// write them, and ResetRecord leaves them as they are; they are only loaded, copied and read
	/// back.
	/// </summary>
	DateTime? _RefurbishRequiredDate;
	DateTime? _RefurbishRequiredDate_ORIG;
	string _RefurbishRequiredByWorkerName;
	string _RefurbishRequiredByWorkerName_ORIG;
	string _RefurbishVendorName;
	string _RefurbishVendorName_ORIG;
	DateTime? _DepartureDate;
	DateTime? _DepartureDate_ORIG;
	DateTime? _EstimatedArrivalDate;
	DateTime? _EstimatedArrivalDate_ORIG;
	DateTime? _ArrivalDate;
	DateTime? _ArrivalDate_ORIG;
	int? _VendorStatusId;
	int? _VendorStatusId_ORIG;
	/// <summary>
	/// Every setter marks its field even when the new value equals the old one, so assigning an
	/// unchanged value still puts the column into the next CreateInsert or CreateUpdate output.
	/// </summary>
	public int LocationId
		{
		get { return _LocationId; }
		set
			{
			_LocationId = value;
			dirty = true;
			LocationIdDirty = true;
			}
		}
		public string LocationName
		{
		get { return _LocationName; }
		set
			{
			// The value goes through the Left helper with 50, the same number as
			// LocationNameMaxLength. The DataRow constructors write _LocationName directly and
			// skip this step.
			_LocationName = value.Left(50);
			dirty = true;
			LocationNameDirty = true;
			}
		}
		public static readonly int LocationNameMaxLength = 50;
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
		public int? SequenceId
		{
		get { return _SequenceId; }
		set
			{
			_SequenceId = value;
			dirty = true;
			SequenceIdDirty = true;
			}
		}
		public string SequenceName
		{
		get { return _SequenceName; }
		set
			{
			// Same Left call with 50 as LocationName, matching SequenceNameMaxLength below; loaded
			// values bypass it.
			_SequenceName = value.Left(50);
			dirty = true;
			SequenceNameDirty = true;
			}
		}
		public static readonly int SequenceNameMaxLength = 50;
		public int LocationStateId
		{
		get { return _LocationStateId; }
		set
			{
			// Like LocationId, this is a non-nullable int that starts at Constants.UNDEFINEDINT.
			// CreateInsert and both update paths write it as a bare number, with no NULL case.
			_LocationStateId = value;
			dirty = true;
			LocationStateIdDirty = true;
			}
		}
		public string LocationStateName
		{
		get { return _LocationStateName; }
		set
			{
			_LocationStateName = value.Left(50);
			dirty = true;
			LocationStateNameDirty = true;
			}
		}
		public static readonly int LocationStateNameMaxLength = 50;
		public DateTime? TundishFinalSince
		{
		get { return _TundishFinalSince; }
		set
			{
			_TundishFinalSince = value;
			dirty = true;
			TundishFinalSinceDirty = true;
			}
		}
		public DateTime? ReadyForUseSince
		{
		get { return _ReadyForUseSince; }
		set
			{
			_ReadyForUseSince = value;
			dirty = true;
			ReadyForUseSinceDirty = true;
			}
		}
		public DateTime? AimDeskullTime
		{
		get { return _AimDeskullTime; }
		set
			{
			_AimDeskullTime = value;
			dirty = true;
			AimDeskullTimeDirty = true;
			}
		}
		public string SupervisorComments
		{
		get { return _SupervisorComments; }
		set
			{
			// Passed through Left with -1, the same number as SupervisorCommentsMaxLength below.
			_SupervisorComments = value.Left(-1);
			dirty = true;
			SupervisorCommentsDirty = true;
			}
		}
		public static readonly int SupervisorCommentsMaxLength = -1;
		public string OperatorComments
		{
		get { return _OperatorComments; }
		set
			{
			_OperatorComments = value.Left(-1);
			dirty = true;
			OperatorCommentsDirty = true;
			}
		}
		public static readonly int OperatorCommentsMaxLength = -1;
		/// <summary>
		/// This setter raises only the shared dirty flag. Dirty turns true, yet no SQL built by
		/// this class includes the column; the same holds for the six setters that follow.
		/// </summary>
		public DateTime? RefurbishRequiredDate
		{
		get { return _RefurbishRequiredDate; }
		set
			{
			_RefurbishRequiredDate = value;
			dirty = true;
			}
		}
		public string RefurbishRequiredByWorkerName
		{
		get { return _RefurbishRequiredByWorkerName; }
		set
			{
			_RefurbishRequiredByWorkerName = value;
			dirty = true;
			}
		}
		public string RefurbishVendorName
		{
		get { return _RefurbishVendorName; }
		set
			{
			_RefurbishVendorName = value;
			dirty = true;
			}
		}
		public DateTime? DepartureDate
		{
		get { return _DepartureDate; }
		set
			{
			_DepartureDate = value;
			dirty = true;
			}
		}
		public DateTime? EstimatedArrivalDate
		{
		get { return _EstimatedArrivalDate; }
		set
			{
			_EstimatedArrivalDate = value;
			dirty = true;
			}
		}
		public DateTime? ArrivalDate
		{
		get { return _ArrivalDate; }
		set
			{
			_ArrivalDate = value;
			dirty = true;
			}
		}
		public int? VendorStatusId
		{
		get { return _VendorStatusId; }
		set
			{
			_VendorStatusId = value;
			dirty = true;
			}
		}
		/// <summary>
		/// Restores the twelve tracked fields from their _ORIG baselines and clears their flags,
		/// dirty and markForDelete. The seven untracked fields keep their current values. For
		/// example, after RefurbishVendorName is set and ResetRecord runs, Dirty is false but the
		/// new vendor name remains.
		/// </summary>
		public void ResetRecord()
		{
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
						dirty = false;
			markForDelete = false;
		}
	
	/// <summary>
	/// Returns a map from each class column name to the source column name to read. If the source
	/// has more columns than the nineteen names, it searches for a contiguous run of source columns
	/// that start with the aliased names in ColumnNames order, and uses that map if a full run is
	/// found. Otherwise, and whenever the source has nineteen or fewer columns, each name maps to
	/// its alias or to itself, whether or not such a column exists.
	/// </summary>
	public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			String searchColumn = "";
			Dictionary<string, string> availableColumns = new Dictionary<string, string>();
			if(sourceRow.Table.Columns.Count > ColumnNames.Length)
				{
				// see if we are in the case of when the source row has more rows than this class has columns.
				// this happens with lazy sp's and it is allowed in cases when the extra columns are known entity columns used for filtering the result.
				int i = 0, iCount = sourceRow.Table.Columns.Count;
				int j = 0, jCount = ColumnNames.Length;
				// i walks the source columns and j walks ColumnNames. Example: 20 source columns,
				// where column 0 is extra and columns 1 to 19 are the view's columns in order. At
				// i=0 there is no match with j=0, so i becomes 1. Nineteen matches then move i to
				// 20 and j to 19, the loop stops, and the map is kept.
				while(i < iCount && j < jCount)
					{
					searchColumn = GetAlias(aliases, ColumnNames[j]);
					// This uses StartsWith rather than equality, so a source column whose name
					// only begins with the searched name also counts as a match.
					if(sourceRow.Table.Columns[i].ColumnName.StartsWith(searchColumn))
						{
						availableColumns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						++i;
						++j;
						}
					else
						{
						// On a mismatch partway through a run, i is not advanced, so the same
						// source column is tested again as the possible start of a new run against
						// ColumnNames[0]. Only a mismatch at j == 0 moves past the column, which
						// keeps the loop from stalling.
						if (j == 0) ++i;
						j = 0;
						// The partial map must go, because the restarted run adds the same keys
						// again and Dictionary.Add throws on a duplicate key.
						availableColumns.Clear();
						}
					}
				// if we ran out of source columns the columns in this class were never found, so start over
				if(j != ColumnNames.Length)
					{
					// Example: with 20 source columns and a run starting at i=5, only 15 names
					// match before i reaches 20. j stops at 15, so the partial map is dropped and
					// the alias fallback below takes over.
					availableColumns.Clear();
					}
				}
			// The map is empty here when the scan was skipped or failed. The fallback does not
			// check that the columns exist; the constructors' Columns[...] != null test handles
			// missing ones.
			if(availableColumns.Count == 0)
				{
				// load availableColumns from misc columns passed in as aliases
				foreach(string str in ColumnNames)
					{
					availableColumns.Add(str, GetAlias(aliases, str));
					}
				}
			return availableColumns;
		}
		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName exactly, by
		/// case-sensitive comparison. For example, aliases of ("LocationId","LocId") turn
		/// "LocationId" into "LocId". A null array, or no match, returns the name unchanged. When a
		/// constructor is called without aliases, params supplies an empty array, Array.Find
		/// returns null, and the name passes through.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if(aliases != null)
				{
				Tuple<string, string>? matchedAlias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = matchedAlias != null ? matchedAlias.Item2 : columnName;
				}
			return columnName;
		}
	
	/// <summary>
	/// Leaves every field at its initializer and no database stored, so the parameterless Insert,
	/// update and delete overloads throw on this instance.
	/// </summary>
	public vTundishLocation()
		{
		}
	
	/// <summary>
	/// Stores only the database; fields stay at their initializers and no flag is set, so
	/// CreateInsert returns an empty string until a setter runs.
	/// </summary>
	public vTundishLocation(CommonLibrary.Database.Database database)
		{
		mySQLObject = database;
		}
	
	/// <summary>
	/// Reads the source through its getters and sets each _ORIG to the copied value, so the copy's
	/// baseline is the source's current values, not the source's own baseline. Flags and dirty
	/// start false, so Update and CreateUpdate on the copy send nothing until a field changes. Both
	/// objects hold the same database reference.
	/// </summary>
	public vTundishLocation(vTundishLocation source)
		{
		this._LocationId = source.LocationId;
			this._LocationId_ORIG = this._LocationId;
			this._LocationName = source.LocationName;
			this._LocationName_ORIG = this._LocationName;
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._SequenceId = source.SequenceId;
			this._SequenceId_ORIG = this._SequenceId;
			this._SequenceName = source.SequenceName;
			this._SequenceName_ORIG = this._SequenceName;
			this._LocationStateId = source.LocationStateId;
			this._LocationStateId_ORIG = this._LocationStateId;
			this._LocationStateName = source.LocationStateName;
			this._LocationStateName_ORIG = this._LocationStateName;
			this._TundishFinalSince = source.TundishFinalSince;
			this._TundishFinalSince_ORIG = this._TundishFinalSince;
			this._ReadyForUseSince = source.ReadyForUseSince;
			this._ReadyForUseSince_ORIG = this._ReadyForUseSince;
			this._AimDeskullTime = source.AimDeskullTime;
			this._AimDeskullTime_ORIG = this._AimDeskullTime;
			this._SupervisorComments = source.SupervisorComments;
			this._SupervisorComments_ORIG = this._SupervisorComments;
			this._OperatorComments = source.OperatorComments;
			this._OperatorComments_ORIG = this._OperatorComments;
			this._RefurbishRequiredDate = source.RefurbishRequiredDate;
			this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
			this._RefurbishRequiredByWorkerName = source.RefurbishRequiredByWorkerName;
			this._RefurbishRequiredByWorkerName_ORIG = this._RefurbishRequiredByWorkerName;
			this._RefurbishVendorName = source.RefurbishVendorName;
			this._RefurbishVendorName_ORIG = this._RefurbishVendorName;
			this._DepartureDate = source.DepartureDate;
			this._DepartureDate_ORIG = this._DepartureDate;
			this._EstimatedArrivalDate = source.EstimatedArrivalDate;
			this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
			this._ArrivalDate = source.ArrivalDate;
			this._ArrivalDate_ORIG = this._ArrivalDate;
			this._VendorStatusId = source.VendorStatusId;
			this._VendorStatusId_ORIG = this._VendorStatusId;
			this.mySQLObject = source.mySQLObject;
		}
	
	/// <summary>
	/// Fills fields straight from a row, using aliases to rename columns. SelectMany and SelectOne
	/// call this with no aliases, so their result sets must use the ColumnNames names themselves,
	/// or contain them as one contiguous run when extra columns are present.
	/// </summary>
	public vTundishLocation(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			String searchColumn = "";
		// ResolveColumns returns a dictionary with an entry for every ColumnNames name on both of
		// its paths, so this block runs and each TryGetValue below finds its key.
		Dictionary<string, string>? columnLookup = ResolveColumns(sourceRow, aliases);
		if(columnLookup != null)
			{
			columnLookup.TryGetValue("LocationId", out searchColumn);
	        // The DataColumnCollection name indexer returns null for an unknown name. A missing
	        // column therefore leaves the field at its initializer, for example
	        // Constants.UNDEFINEDINT for LocationId, instead of throwing.
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            // Field<int> throws on a DBNull cell, so a row needs a non-null LocationId. The
	            // nullable and string fields below read DBNull as null.
	            _LocationId = sourceRow.Field<int>(searchColumn);
	            }
			// The baseline is set whether or not the column was found, so Update treats the loaded
			// or default value as unchanged.
			_LocationId_ORIG = _LocationId;
			columnLookup.TryGetValue("LocationName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            // Writing the field directly bypasses the setter: no Left call and no dirty flag,
	            // so Dirty is false right after loading.
	            _LocationName = sourceRow.Field<string>(searchColumn);
	            }
			_LocationName_ORIG = _LocationName;
			columnLookup.TryGetValue("RootId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RootId = sourceRow.Field<int?>(searchColumn);
	            }
			_RootId_ORIG = _RootId;
			columnLookup.TryGetValue("SequenceId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SequenceId = sourceRow.Field<int?>(searchColumn);
	            }
			_SequenceId_ORIG = _SequenceId;
			columnLookup.TryGetValue("SequenceName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SequenceName = sourceRow.Field<string>(searchColumn);
	            }
			_SequenceName_ORIG = _SequenceName;
			columnLookup.TryGetValue("LocationStateId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            // Read as a non-nullable int, so a DBNull LocationStateId throws, just as
	            // LocationId does.
	            _LocationStateId = sourceRow.Field<int>(searchColumn);
	            }
			_LocationStateId_ORIG = _LocationStateId;
			columnLookup.TryGetValue("LocationStateName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _LocationStateName = sourceRow.Field<string>(searchColumn);
	            }
			_LocationStateName_ORIG = _LocationStateName;
			columnLookup.TryGetValue("TundishFinalSince", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _TundishFinalSince = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_TundishFinalSince_ORIG = _TundishFinalSince;
			columnLookup.TryGetValue("ReadyForUseSince", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _ReadyForUseSince = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_ReadyForUseSince_ORIG = _ReadyForUseSince;
			columnLookup.TryGetValue("AimDeskullTime", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _AimDeskullTime = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_AimDeskullTime_ORIG = _AimDeskullTime;
			columnLookup.TryGetValue("SupervisorComments", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SupervisorComments = sourceRow.Field<string>(searchColumn);
	            }
			_SupervisorComments_ORIG = _SupervisorComments;
			columnLookup.TryGetValue("OperatorComments", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _OperatorComments = sourceRow.Field<string>(searchColumn);
	            }
			_OperatorComments_ORIG = _OperatorComments;
			columnLookup.TryGetValue("RefurbishRequiredDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishRequiredDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
			columnLookup.TryGetValue("RefurbishRequiredByWorkerName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishRequiredByWorkerName = sourceRow.Field<string>(searchColumn);
	            }
			_RefurbishRequiredByWorkerName_ORIG = _RefurbishRequiredByWorkerName;
			columnLookup.TryGetValue("RefurbishVendorName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishVendorName = sourceRow.Field<string>(searchColumn);
	            }
			_RefurbishVendorName_ORIG = _RefurbishVendorName;
			columnLookup.TryGetValue("DepartureDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _DepartureDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_DepartureDate_ORIG = _DepartureDate;
			columnLookup.TryGetValue("EstimatedArrivalDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _EstimatedArrivalDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
			columnLookup.TryGetValue("ArrivalDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _ArrivalDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_ArrivalDate_ORIG = _ArrivalDate;
			columnLookup.TryGetValue("VendorStatusId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _VendorStatusId = sourceRow.Field<int?>(searchColumn);
	            }
			_VendorStatusId_ORIG = _VendorStatusId;
			}
		}
	
	
	/// <summary>
	/// Loads exactly as the constructor above and also stores the database, so the parameterless
	/// overloads work without a separate assignment.
	/// </summary>
	public vTundishLocation(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			String searchColumn = "";
		Dictionary<string, string>? columnLookup = ResolveColumns(sourceRow, aliases);
		if(columnLookup != null)
			{
			this.mySQLObject = database;
			columnLookup.TryGetValue("LocationId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _LocationId = sourceRow.Field<int>(searchColumn);
	            }
			_LocationId_ORIG = _LocationId;
			columnLookup.TryGetValue("LocationName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _LocationName = sourceRow.Field<string>(searchColumn);
	            }
			_LocationName_ORIG = _LocationName;
			columnLookup.TryGetValue("RootId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RootId = sourceRow.Field<int?>(searchColumn);
	            }
			_RootId_ORIG = _RootId;
			columnLookup.TryGetValue("SequenceId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SequenceId = sourceRow.Field<int?>(searchColumn);
	            }
			_SequenceId_ORIG = _SequenceId;
			columnLookup.TryGetValue("SequenceName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SequenceName = sourceRow.Field<string>(searchColumn);
	            }
			_SequenceName_ORIG = _SequenceName;
			columnLookup.TryGetValue("LocationStateId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _LocationStateId = sourceRow.Field<int>(searchColumn);
	            }
			_LocationStateId_ORIG = _LocationStateId;
			columnLookup.TryGetValue("LocationStateName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _LocationStateName = sourceRow.Field<string>(searchColumn);
	            }
			_LocationStateName_ORIG = _LocationStateName;
			columnLookup.TryGetValue("TundishFinalSince", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _TundishFinalSince = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_TundishFinalSince_ORIG = _TundishFinalSince;
			columnLookup.TryGetValue("ReadyForUseSince", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _ReadyForUseSince = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_ReadyForUseSince_ORIG = _ReadyForUseSince;
			columnLookup.TryGetValue("AimDeskullTime", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _AimDeskullTime = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_AimDeskullTime_ORIG = _AimDeskullTime;
			columnLookup.TryGetValue("SupervisorComments", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _SupervisorComments = sourceRow.Field<string>(searchColumn);
	            }
			_SupervisorComments_ORIG = _SupervisorComments;
			columnLookup.TryGetValue("OperatorComments", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _OperatorComments = sourceRow.Field<string>(searchColumn);
	            }
			_OperatorComments_ORIG = _OperatorComments;
			columnLookup.TryGetValue("RefurbishRequiredDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishRequiredDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
			columnLookup.TryGetValue("RefurbishRequiredByWorkerName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishRequiredByWorkerName = sourceRow.Field<string>(searchColumn);
	            }
			_RefurbishRequiredByWorkerName_ORIG = _RefurbishRequiredByWorkerName;
			columnLookup.TryGetValue("RefurbishVendorName", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _RefurbishVendorName = sourceRow.Field<string>(searchColumn);
	            }
			_RefurbishVendorName_ORIG = _RefurbishVendorName;
			columnLookup.TryGetValue("DepartureDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _DepartureDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_DepartureDate_ORIG = _DepartureDate;
			columnLookup.TryGetValue("EstimatedArrivalDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _EstimatedArrivalDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
			columnLookup.TryGetValue("ArrivalDate", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _ArrivalDate = sourceRow.Field<DateTime?>(searchColumn);
	            }
			_ArrivalDate_ORIG = _ArrivalDate;
			columnLookup.TryGetValue("VendorStatusId", out searchColumn);
	        if(sourceRow.Table.Columns[searchColumn] != null)
	            {
	            _VendorStatusId = sourceRow.Field<int?>(searchColumn);
	            }
			_VendorStatusId_ORIG = _VendorStatusId;
			}
		}
	
	/// <summary>
	/// Reads every row of the view and keeps only the first; with no ORDER BY, the database decides
	/// which row comes first. Returns null when the view is empty, and otherwise stores the
	/// database on the record.
	/// </summary>
	public static vTundishLocation? SelectOne(CommonLibrary.Database.Database database)
		{
		vTundishLocation? rec = null;
		string sqlSelect = "SELECT * FROM vTundishLocation";
		DataTable result = database.ExecuteSelect(sqlSelect);
		if(result.Rows.Count > 0)
			{
			rec = new vTundishLocation(result.Rows[0]);
			rec.mySQLObject = database;
			}
		return rec;
		}
	
	public static void SelectMax()
		{
		}
	
	/// <summary>
	/// Builds SELECT * with optional TOP, WHERE and ORDER BY parts; where and orderBy are pasted in
	/// verbatim after their keywords. Example: rowCount 5, where "LocationStateId = 2" and orderBy
	/// "LocationName" give "SELECT TOP 5 * FROM vTundishLocation WHERE LocationStateId = 2 ORDER BY
	/// LocationName". Returns an empty list when no row matches.
	/// </summary>
	public static List<vTundishLocation> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
		List<vTundishLocation> recList = new List<vTundishLocation>();
		string sqlSelect = "";
		// TOP is added only for a positive rowCount; zero or a negative value returns all matching
		// rows.
		if(rowCount > 0)
			{
			if(where.Length > 0)
				{
                sqlSelect = String.Format("SELECT TOP {0} * FROM vTundishLocation WHERE {1}", rowCount, where);
                }
			else
				{
				sqlSelect = String.Format("SELECT TOP {0} * FROM vTundishLocation", rowCount);
				}
			}
		else
			{
			if(where.Length > 0)
			    {
			    sqlSelect = String.Format("SELECT * FROM vTundishLocation WHERE {0}", where);
			    }
			else
			    {
			    sqlSelect = String.Format("SELECT * FROM vTundishLocation");
			    }
			}
		// check if ORDER BY clause was specified.
		if(orderBy.Length > 0)
			{
			sqlSelect += String.Format(" ORDER BY {0}", orderBy);
			}
		// see what we get...
		DataTable result = database.ExecuteSelect(sqlSelect);
		foreach(DataRow row in result.Rows)
			{
			// Assigning the database after construction lets each returned record use the
			// parameterless Insert and update overloads.
			vTundishLocation rec = new vTundishLocation(row);
			rec.mySQLObject = database;
			recList.Add(rec);
			}
		return recList;
		}
	
	/// <summary>
	/// Lists only the columns whose per-field flag is set, so unflagged and untracked columns are
	/// left to the database. Example: after setting LocationId to 7 and SequenceName to "A'B" on a
	/// fresh object, the result is "INSERT INTO vTundishLocation(LocationId,SequenceName) VALUES
	/// (7,'A''B')". With no flag set, it returns an empty string.
	/// </summary>
	public string CreateInsert()
		{
		string sqlInsert = "INSERT INTO vTundishLocation";
		string siFieldList = "(";
		string siValueList = " VALUES (";
		const string clm = ",";
		string delimiter = "";
		if(LocationIdDirty)
		{
		siFieldList += String.Format("{0}LocationId", delimiter);
		// LocationId and LocationStateId go in as bare numbers; the nullable ints below write the
		// literal null when they have no value.
		siValueList += String.Format("{0}{1}", delimiter, _LocationId);
			delimiter = clm;
		}
		if(LocationNameDirty)
		{
		siFieldList += String.Format("{0}LocationName", delimiter);
		string sqlValLocationName = LocationName;
		// Doubling single quotes keeps a quote inside the value from ending the SQL string
		// literal, so A'B is sent as 'A''B'.
		sqlValLocationName = sqlValLocationName.Replace("'", "''");
		siValueList += String.Format("{0}'{1}'", delimiter, sqlValLocationName);
			delimiter = clm;
		}
		if(RootIdDirty)
		{
		siFieldList += String.Format("{0}RootId", delimiter);
		siValueList += String.Format("{0}{1}", delimiter, _RootId?.ToString() ?? "null");
			delimiter = clm;
		}
		if(SequenceIdDirty)
		{
		siFieldList += String.Format("{0}SequenceId", delimiter);
		siValueList += String.Format("{0}{1}", delimiter, _SequenceId?.ToString() ?? "null");
			delimiter = clm;
		}
		if(SequenceNameDirty)
		{
		siFieldList += String.Format("{0}SequenceName", delimiter);
		string sqlValSequenceName = SequenceName;
		// The null-conditional call means a null SequenceName is written as an unquoted null
		// rather than the quoted text 'null'.
		sqlValSequenceName = sqlValSequenceName?.Replace("'", "''");
		siValueList += sqlValSequenceName == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, sqlValSequenceName);
			delimiter = clm;
		}
		if(LocationStateIdDirty)
		{
		siFieldList += String.Format("{0}LocationStateId", delimiter);
		siValueList += String.Format("{0}{1}", delimiter, _LocationStateId);
			delimiter = clm;
		}
		if(LocationStateNameDirty)
		{
		siFieldList += String.Format("{0}LocationStateName", delimiter);
		string sqlValLocationStateName = LocationStateName;
		sqlValLocationStateName = sqlValLocationStateName?.Replace("'", "''");
		siValueList += sqlValLocationStateName == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, sqlValLocationStateName);
			delimiter = clm;
		}
		if(TundishFinalSinceDirty)
		{
		siFieldList += String.Format("{0}TundishFinalSince", delimiter);
		// The format gives a four-digit year, a T separator and milliseconds, built with the
		// invariant culture so the text does not change with the thread's culture. The DateTime
		// Kind is not written.
		siValueList += _TundishFinalSince.HasValue ? String.Format("{0}'{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", delimiter);
			delimiter = clm;
		}
		if(ReadyForUseSinceDirty)
		{
		siFieldList += String.Format("{0}ReadyForUseSince", delimiter);
		siValueList += _ReadyForUseSince.HasValue ? String.Format("{0}'{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", delimiter);
			delimiter = clm;
		}
		if(AimDeskullTimeDirty)
		{
		siFieldList += String.Format("{0}AimDeskullTime", delimiter);
		siValueList += _AimDeskullTime.HasValue ? String.Format("{0}'{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", delimiter);
			delimiter = clm;
		}
		if(SupervisorCommentsDirty)
		{
		siFieldList += String.Format("{0}SupervisorComments", delimiter);
		string sqlValSupervisorComments = SupervisorComments;
		sqlValSupervisorComments = sqlValSupervisorComments?.Replace("'", "''");
		siValueList += sqlValSupervisorComments == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, sqlValSupervisorComments);
			delimiter = clm;
		}
		if(OperatorCommentsDirty)
		{
		siFieldList += String.Format("{0}OperatorComments", delimiter);
		string sqlValOperatorComments = OperatorComments;
		sqlValOperatorComments = sqlValOperatorComments?.Replace("'", "''");
		siValueList += sqlValOperatorComments == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, sqlValOperatorComments);
			delimiter = clm;
		}
		sqlInsert += siFieldList + ")";
		sqlInsert += siValueList + ")";
		// The delimiter stays empty only when no flag was set, so an empty string tells Insert
		// that there is nothing to send.
		return delimiter.Length > 0 ? sqlInsert : "";
		}
		
		/// <summary>
		/// Calls ExecuteInsert only when CreateInsert produced text, and returns null otherwise.
		/// When RowCount is above zero, it clears the flags and moves the tracked baselines, so a
		/// later CreateUpdate returns an empty string and ResetRecord rolls back to the inserted
		/// values. On a failed insert the flags remain, so a retry sends the same columns.
		/// </summary>
		public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database)
		{
		CommonLibrary.Database.InsertResults? results = null;
		string sqlInsert = CreateInsert();
		if (sqlInsert.Length > 0)
			{
			results = database.ExecuteInsert(sqlInsert);
			if (results != null && results.RowCount > 0)
				{
				dirty = false;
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
		return results;
		}
		
		/// <summary>
		/// Runs Insert against the stored database and throws when none was set by a constructor or
		/// Select method.
		/// </summary>
		public CommonLibrary.Database.InsertResults? Insert()
		{
		CommonLibrary.Database.InsertResults? results = null;
		if (mySQLObject != null)
			{
			results = Insert(mySQLObject);
			}
			else
			{
			throw new Exception("SQLObject is null");
			}
		return results;
		}
		
	/// <summary>
	/// Builds UPDATE with a SET entry for each flagged field and no WHERE, so the statement applies
	/// to every row of the view. Example: with LocationId set to 7 and RootId set to null, it
	/// returns "UPDATE vTundishLocation SET LocationId = 7,RootId = NULL". The per-field flags are
	/// not changed here.
	/// </summary>
	public string CreateUpdate()
		{
		string result = "";
		if (dirty)
			{
			// dirty is cleared first and raised again by each flagged field. If Dirty was true
			// only because an untracked field was set, the method returns an empty string and
			// leaves Dirty false.
			dirty = false;
			string delimiter = "";
			string setClause = "";
			result = "UPDATE vTundishLocation SET ";
			if (LocationIdDirty == true)
				{
				dirty = true;
				setClause = String.Format("{0}LocationId = {1}",delimiter, _LocationId);
				delimiter = ",";
				result += setClause;
				}
			if (LocationNameDirty == true)
				{
				dirty = true;
				// LocationName is checked against Constants.UNDEFINEDSTRING, its initial value,
				// rather than null, and a match is written as NULL. The other string fields test
				// for null instead.
				if (_LocationName == CommonLibrary.Constants.UNDEFINEDSTRING)
					{
					setClause = String.Format("{0}LocationName = NULL", delimiter, _LocationName);
					}
				else
					{
					string sqlValLocationName = LocationName;
					sqlValLocationName = sqlValLocationName.Replace("'", "''");
					setClause = String.Format("{0}LocationName = '{1}'", delimiter, sqlValLocationName);
					}
				delimiter = ",";
				result += setClause;
				}
			if (RootIdDirty == true)
				{
				dirty = true;
				if (_RootId == null)
					{
					setClause = String.Format("{0}RootId = NULL", delimiter, _RootId);
					}
				else
					{
					setClause = String.Format("{0}RootId = {1}", delimiter, _RootId);
					}
				delimiter = ",";
				result += setClause;
				}
			if (SequenceIdDirty == true)
				{
				dirty = true;
				if (_SequenceId == null)
					{
					setClause = String.Format("{0}SequenceId = NULL", delimiter, _SequenceId);
					}
				else
					{
					setClause = String.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
					}
				delimiter = ",";
				result += setClause;
				}
			if (SequenceNameDirty == true)
				{
				dirty = true;
				if (_SequenceName == null)
					{
					setClause = String.Format("{0}SequenceName = NULL", delimiter, _SequenceName);
					}
				else
					{
					string sqlValSequenceName = SequenceName;
					sqlValSequenceName = sqlValSequenceName.Replace("'", "''");
					setClause = String.Format("{0}SequenceName = '{1}'", delimiter, sqlValSequenceName);
					}
				delimiter = ",";
				result += setClause;
				}
			if (LocationStateIdDirty == true)
				{
				dirty = true;
				setClause = String.Format("{0}LocationStateId = {1}",delimiter, _LocationStateId);
				delimiter = ",";
				result += setClause;
				}
			if (LocationStateNameDirty == true)
				{
				dirty = true;
				if (_LocationStateName == null)
					{
					setClause = String.Format("{0}LocationStateName = NULL", delimiter, _LocationStateName);
					}
				else
					{
					string sqlValLocationStateName = LocationStateName;
					sqlValLocationStateName = sqlValLocationStateName.Replace("'", "''");
					setClause = String.Format("{0}LocationStateName = '{1}'", delimiter, sqlValLocationStateName);
					}
				delimiter = ",";
				result += setClause;
				}
			if (TundishFinalSinceDirty == true)
				{
				dirty = true;
				if (_TundishFinalSince == null)
					{
					setClause = String.Format("{0}TundishFinalSince = NULL", delimiter, _TundishFinalSince);
					}
				else
					{
					setClause = String.Format("{0}TundishFinalSince = '{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
				delimiter = ",";
				result += setClause;
				}
			if (ReadyForUseSinceDirty == true)
				{
				dirty = true;
				if (_ReadyForUseSince == null)
					{
					setClause = String.Format("{0}ReadyForUseSince = NULL", delimiter, _ReadyForUseSince);
					}
				else
					{
					setClause = String.Format("{0}ReadyForUseSince = '{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
				delimiter = ",";
				result += setClause;
				}
			if (AimDeskullTimeDirty == true)
				{
				dirty = true;
				if (_AimDeskullTime == null)
					{
					setClause = String.Format("{0}AimDeskullTime = NULL", delimiter, _AimDeskullTime);
					}
				else
					{
					setClause = String.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
				delimiter = ",";
				result += setClause;
				}
			if (SupervisorCommentsDirty == true)
				{
				dirty = true;
				if (_SupervisorComments == null)
					{
					setClause = String.Format("{0}SupervisorComments = NULL", delimiter, _SupervisorComments);
					}
				else
					{
					string sqlValSupervisorComments = SupervisorComments;
					sqlValSupervisorComments = sqlValSupervisorComments.Replace("'", "''");
					setClause = String.Format("{0}SupervisorComments = '{1}'", delimiter, sqlValSupervisorComments);
					}
				delimiter = ",";
				result += setClause;
				}
			if (OperatorCommentsDirty == true)
				{
				dirty = true;
				if (_OperatorComments == null)
					{
					setClause = String.Format("{0}OperatorComments = NULL", delimiter, _OperatorComments);
					}
				else
					{
					string sqlValOperatorComments = OperatorComments;
					sqlValOperatorComments = sqlValOperatorComments.Replace("'", "''");
					setClause = String.Format("{0}OperatorComments = '{1}'", delimiter, sqlValOperatorComments);
					}
				delimiter = ",";
				result += setClause;
				}
			}
		// Covers both cases: the object was not dirty on entry, or no per-field flag was set.
		// Either way nothing is sent.
		if (dirty == false)
			{
			result = "";
			}
		return result;
		}
	
	/// <summary>
	/// Returns true without touching the database when CreateUpdate has nothing to send. Otherwise
	/// it returns true only if ExecuteUpdate reports more than zero rows.
	/// </summary>
	public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
		bool result = true;
		string sqlUpdate = CreateUpdate();
		if (sqlUpdate.Length > 0)
			{
			result = database.ExecuteUpdate(sqlUpdate) > 0;
			if (result == true)
			    {
			    // On success, flags are cleared and baselines moved exactly as in Insert. On
			    // failure both are kept, so the next call rebuilds the same statement.
			    dirty = false;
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
		return result;
		}
		
		/// <summary>
		/// Runs UpdateNoWhereClause against the stored database and throws when none is set.
		/// </summary>
		public bool UpdateNoWhereClause()
		{
		bool result = false;
		if (mySQLObject != null)
			{
			result = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
			throw new Exception("SQLObject is null");
			}
		return result;
		}
		
	/// <summary>
	/// Decides which columns to set by comparing each tracked field with its baseline, not by the
	/// flags. A field set and then set back to its loaded value is left out. Flags and baselines
	/// are not changed afterwards, so a second call resends the same SET list. Returns true without
	/// a query when nothing differs.
	/// </summary>
	public bool Update(CommonLibrary.Database.Database database, string where)
		{
		bool result = true;
		string delimiter = "";
		string setClause = "";

		string sqlUpdate = "UPDATE vTundishLocation SET ";
		// Nullable fields compare by HasValue and value, and strings by content, so only a real
		// change from the loaded value produces a clause.
		if (_LocationId != _LocationId_ORIG)
			{
			setClause = String.Format("{0}LocationId = {1}", delimiter, _LocationId);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_LocationName != _LocationName_ORIG)
			{
			string sqlValLocationName = LocationName;
			sqlValLocationName = sqlValLocationName.Replace("'", "''");
			setClause = String.Format("{0}LocationName = '{1}'", delimiter, sqlValLocationName);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_RootId != _RootId_ORIG)
			{
			// A null RootId becomes NULL; otherwise its number is written as is.
			setClause = String.Format("{0}RootId = {1}", delimiter, _RootId?.ToString() ?? "NULL");
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_SequenceId != _SequenceId_ORIG)
			{
			setClause = String.Format("{0}SequenceId = {1}", delimiter, _SequenceId?.ToString() ?? "NULL");
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_SequenceName != _SequenceName_ORIG)
			{
			string sqlValSequenceName = SequenceName;
			sqlValSequenceName = sqlValSequenceName?.Replace("'", "''");
			setClause = sqlValSequenceName == null ? String.Format("{0}SequenceName = NULL", delimiter) : String.Format("{0}SequenceName = '{1}'", delimiter, sqlValSequenceName);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_LocationStateId != _LocationStateId_ORIG)
			{
			setClause = String.Format("{0}LocationStateId = {1}", delimiter, _LocationStateId);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_LocationStateName != _LocationStateName_ORIG)
			{
			string sqlValLocationStateName = LocationStateName;
			sqlValLocationStateName = sqlValLocationStateName?.Replace("'", "''");
			setClause = sqlValLocationStateName == null ? String.Format("{0}LocationStateName = NULL", delimiter) : String.Format("{0}LocationStateName = '{1}'", delimiter, sqlValLocationStateName);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_TundishFinalSince != _TundishFinalSince_ORIG)
			{
			setClause = _TundishFinalSince.HasValue ? String.Format("{0}TundishFinalSince = '{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}TundishFinalSince = NULL", delimiter);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_ReadyForUseSince != _ReadyForUseSince_ORIG)
			{
			setClause = _ReadyForUseSince.HasValue ? String.Format("{0}ReadyForUseSince = '{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}ReadyForUseSince = NULL", delimiter);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_AimDeskullTime != _AimDeskullTime_ORIG)
			{
			setClause = _AimDeskullTime.HasValue ? String.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}AimDeskullTime = NULL", delimiter);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_SupervisorComments != _SupervisorComments_ORIG)
			{
			string sqlValSupervisorComments = SupervisorComments;
			sqlValSupervisorComments = sqlValSupervisorComments?.Replace("'", "''");
			setClause = sqlValSupervisorComments == null ? String.Format("{0}SupervisorComments = NULL", delimiter) : String.Format("{0}SupervisorComments = '{1}'", delimiter, sqlValSupervisorComments);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		if (_OperatorComments != _OperatorComments_ORIG)
			{
			string sqlValOperatorComments = OperatorComments;
			sqlValOperatorComments = sqlValOperatorComments?.Replace("'", "''");
			setClause = sqlValOperatorComments == null ? String.Format("{0}OperatorComments = NULL", delimiter) : String.Format("{0}OperatorComments = '{1}'", delimiter, sqlValOperatorComments);
			delimiter = ",";
			sqlUpdate += setClause;
			}
		// where is appended after a single space with no keyword, so the caller must include
		// WHERE, as in "WHERE LocationId = 7". An empty where leaves the update unfiltered.
		sqlUpdate += " ";
		sqlUpdate += where;
		// The delimiter is non-empty only when at least one SET clause was added.
		if (delimiter.Length > 0)
			{
			result = database.ExecuteUpdate(sqlUpdate) > 0;
			}
		return result;
		}
	
	/// <summary>
	/// Counts all rows of the view with no filter. When the count is zero it inserts; otherwise it
	/// runs UpdateNoWhereClause, which touches every row.
	/// </summary>
	public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
		CommonLibrary.Database.InsertResults? results = null;
		bool performInsert = true;
		string sqlExists = String.Format("SELECT COUNT(*) FROM vTundishLocation ");
		DataTable existsResult = database.ExecuteSelect(sqlExists);
		if (existsResult.Rows.Count > 0)
			{
			// The first cell of the count query holds the row count; any non-zero count selects
			// the update branch.
			performInsert = Convert.ToInt32(existsResult.Rows[0][0]) == 0;
			}
		if (performInsert == true)
			{
			results = Insert(database);
			// Insert returns null when no field is flagged, so the null-conditional call skips
			// IdentityValid in that case.
			results?.IdentityValid();
			if (results != null && results.RowCount > 0)
			    {
			    dirty = false;
			    }
			}
		else
			{
			if (UpdateNoWhereClause(database) == true)
			    {
			    // The update branch builds a new InsertResults, with 1 on success and with no
			    // argument on failure, so it never returns null.
			    results = new CommonLibrary.Database.InsertResults(1);
			    dirty = false;
			    }
			else
			    {
			    results = new CommonLibrary.Database.InsertResults();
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
		
	public string CreateDelete()
		{
		string result = "DELETE FROM vTundishLocation ";
		string where = ""; // uniqueWhereClause
		// If session contains no unique where clause, don't can't do create delete SQL.
		if (where.Length == 0)
			{
			throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
		return result;
		}
	
	public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
		bool result = true;
		string sqlDelete = CreateDelete();
		if (sqlDelete.Length > 0)
			{
			result = database.ExecuteDelete(sqlDelete) > 0;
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
			else
			{
			throw new Exception("SQLObject is null");
			}
		return result;
		}
		
	/// <summary>
	/// where is placed after the WHERE keyword already in the string, so the caller passes only the
	/// condition, such as "LocationId = 7". This differs from Update, which expects its own WHERE.
	/// Returns true only when ExecuteDelete reports more than zero rows removed.
	/// </summary>
	public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
		bool result = true;
		string sqlDelete = string.Format("DELETE FROM vTundishLocation WHERE {0}", where);
		if (sqlDelete.Length > 0)
			{
			result = database.ExecuteDelete(sqlDelete) > 0;
			}
		return result;
		}
		
		/// <summary>
		/// Runs the static Delete against the stored database and throws when none is set.
		/// </summary>
		public bool Delete(string where)
		{
		bool result = false;
		if (mySQLObject != null)
			{
			result = Delete(mySQLObject, where);
			}
			else
			{
			throw new Exception("SQLObject is null");
			}
		return result;
		}
		
	/// <summary>
	/// Runs SelectMany with the same arguments and keys the records by LocationId. ToDictionary
	/// throws ArgumentException if two rows share a LocationId. That includes rows loaded without a
	/// LocationId column, which all keep the same initial value. When no row matches, the result is
	/// an empty dictionary.
	/// </summary>
	public static Dictionary<int, vTundishLocation>? SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
		List<vTundishLocation> data = SelectMany(database, where, orderBy, rowCount);
		return data.ToDictionary(z => z._LocationId, z => z);
		}
	}
