/*
 * Maps one row of the vTundish database object onto a change-tracking record and builds the SQL
 * text that reads, inserts, updates and deletes such rows. Every column has three fields: the
 * current value, an _ORIG snapshot taken when the record was loaded or last saved, and a
 * per-column flag that its property setter raises together with the record-wide dirty flag.
 * Loading runs through ResolveColumns and GetAlias to find which DataTable column feeds each
 * property, then writes values and snapshots directly so a fresh record is clean. CreateInsert and
 * CreateUpdate emit only flagged columns, while Update emits columns whose value differs from its
 * snapshot; Insert and UpdateNoWhereClause clear flags and refresh snapshots only after the
 * database reports affected rows. Every statement is concatenated text run through a Database
 * object, either passed in or held in mySQLObject after a constructor or a Select method stored
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;
using static System.Math;
using System.Security.Cryptography;

using CommonLibrary;
using CommonLibrary.Database;
namespace SYTENEX.REF.Models
{
	public class  vTundish
	{
		/// <summary>
		/// Record-wide change flag. Every property setter raises it, and ResetRecord and a
		/// successful Insert or UpdateNoWhereClause lower it. CreateUpdate also recomputes it from
		/// the per-column flags, so it ends false there when no column flag is set.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;

		/// <summary>
		/// Database used by the overloads that take no Database argument (Insert,
		/// UpdateNoWhereClause, InsertOrUpdateNoWhereClause, DeleteNoWhereClause and
		/// Delete(string)); each throws an Exception with the text "SQLObject is null" when it was
		/// never set. The database constructors, the copy constructor, SelectOne, SelectMany and
		/// SelectSpecificColumns fill it, while the parameterless and DataRow-only constructors
		/// leave it null.
		/// </summary>
		private Database mySQLObject = null;

		/// <summary>
		/// Each column follows the same triple: the working value, an _ORIG copy of the value last
		/// read from or written to the database, and a flag recording that the setter ran. RootId
		/// starts at the Constants.UNDEFINEDINT sentinel because it is a non-nullable int, while
		/// the nullable columns start at null.
		/// </summary>
		private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT;
		private bool RootIdDirty = false;
		/// <summary>
		/// RootName is the one string column that starts at the Constants.UNDEFINEDSTRING sentinel
		/// instead of null; CreateUpdate compares against that sentinel to decide when to write
		/// NULL for this column.
		/// </summary>
		private string _RootName = Constants.UNDEFINEDSTRING;
		private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
		private bool RootNameDirty = false;
		private int? _LocationId = null;
		private int? _LocationId_ORIG = null;
		private bool LocationIdDirty = false;
		private int? _RootStateId = null;
		private int? _RootStateId_ORIG = null;
		private bool RootStateIdDirty = false;
		private string _StateComments = null;
		private string _StateComments_ORIG = null;
		private bool StateCommentsDirty = false;
		/// <summary>
		/// NeedsAttention has no initializer, so it starts at false like any bool field;
		/// CreateInsert, CreateUpdate and Update all write it as 1 or 0.
		/// </summary>
		private bool _NeedsAttention;
		private bool _NeedsAttention_ORIG;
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
		private int? _SequenceId = null;
		private int? _SequenceId_ORIG = null;
		private bool SequenceIdDirty = false;
		private string _SequenceName = null;
		private string _SequenceName_ORIG = null;
		private bool SequenceNameDirty = false;
		private DateTime? _StopperRodOpen = null;
		private DateTime? _StopperRodOpen_ORIG = null;
		private bool StopperRodOpenDirty = false;
		private DateTime? _StopperRodClose = null;
		private DateTime? _StopperRodClose_ORIG = null;
		private bool StopperRodCloseDirty = false;
		private int? _SequenceStateId = null;
		private int? _SequenceStateId_ORIG = null;
		private bool SequenceStateIdDirty = false;
		private int? _Heats = null;
		private int? _Heats_ORIG = null;
		private bool HeatsDirty = false;
		private DateTime? _DeskullTime = null;
		private DateTime? _DeskullTime_ORIG = null;
		private bool DeskullTimeDirty = false;
		private DateTime? _AimDeskullTime = null;
		private DateTime? _AimDeskullTime_ORIG = null;
		private bool AimDeskullTimeDirty = false;
		private int? _TundishCar = null;
		private int? _TundishCar_ORIG = null;
		private bool TundishCarDirty = false;
		private decimal? _SkullWeight = null;
		private decimal? _SkullWeight_ORIG = null;
		private bool SkullWeightDirty = false;
		private decimal? _SlagDepth = null;
		private decimal? _SlagDepth_ORIG = null;
		private bool SlagDepthDirty = false;
		private decimal? _HoldMinutes = null;
		private decimal? _HoldMinutes_ORIG = null;
		private bool HoldMinutesDirty = false;
		private string _CasterName = null;
		private string _CasterName_ORIG = null;
		private bool CasterNameDirty = false;
		private int? _MandrelUsed = null;
		private int? _MandrelUsed_ORIG = null;
		private bool MandrelUsedDirty = false;
		private string _FirstHeatName = null;
		private string _FirstHeatName_ORIG = null;
		private bool FirstHeatNameDirty = false;
		private string _LastHeatName = null;
		private string _LastHeatName_ORIG = null;
		private bool LastHeatNameDirty = false;
		private int? _TaskGroupInstanceId = null;
		private int? _TaskGroupInstanceId_ORIG = null;
		private bool TaskGroupInstanceIdDirty = false;
		private string _Components = null;
		private string _Components_ORIG = null;
		private bool ComponentsDirty = false;
		/// <summary>
		/// LocationStateId is the second non-nullable int column besides RootId, so it also starts
		/// at Constants.UNDEFINEDINT and can never be written as NULL.
		/// </summary>
		private int _LocationStateId = Constants.UNDEFINEDINT;
		private int _LocationStateId_ORIG = Constants.UNDEFINEDINT;
		private bool LocationStateIdDirty = false;
		private DateTime? _TundishFinalSince = null;
		private DateTime? _TundishFinalSince_ORIG = null;
		private bool TundishFinalSinceDirty = false;
		private DateTime? _ReadyForUseSince = null;
		private DateTime? _ReadyForUseSince_ORIG = null;
		private bool ReadyForUseSinceDirty = false;
		private DateTime? _PreviousDeskullTime = null;
		private DateTime? _PreviousDeskullTime_ORIG = null;
		private bool PreviousDeskullTimeDirty = false;

    /// <summary>
    /// Read-only view of the record-wide flag; callers change it only indirectly, through setters,
    /// ResetRecord, CreateUpdate or a successful save.
    /// </summary>
    public bool Dirty {
      get { return dirty; }
    }
    public bool MarkForDelete
		{
			get{ return markForDelete; }
			set{ markForDelete = value;}
		}


    public int RootId
    {
      get { return _RootId; }
      // Setters never compare with the current value: assigning the same number still raises both
      // flags, so CreateInsert and CreateUpdate will send the column even though Update, which
      // compares against _RootId_ORIG, would not.
      set { _RootId = value; dirty=true; RootIdDirty=true;}
    }
    public string RootName
    {
      get { return _RootName; }
      // Passes the value through the Left extension with limit 50, the same figure as
      // RootNameMaxLength, before storing it; the DataRow and copy constructors write the field
      // directly and skip that step.
      set { _RootName = (value).Left(50); dirty=true; RootNameDirty=true;}
    }
    public int? LocationId
    {
      get { return _LocationId; }
      set { _LocationId = value; dirty=true; LocationIdDirty=true;}
    }
    public int? RootStateId
    {
      get { return _RootStateId; }
      set { _RootStateId = value; dirty=true; RootStateIdDirty=true;}
    }
    public string StateComments
    {
      get { return _StateComments; }
      // StateComments and the other columns whose limit is -1 also go through Left with the value
      // held in their MaxLength field; what Left does with a negative limit is decided by that
      // extension.
      set { _StateComments = (value).Left(-1); dirty=true; StateCommentsDirty=true;}
    }
    public bool NeedsAttention
    {
      get { return _NeedsAttention; }
      set { _NeedsAttention = value; dirty=true; NeedsAttentionDirty=true;}
    }
    public string AttentionComments
    {
      get { return _AttentionComments; }
      set { _AttentionComments = (value).Left(-1); dirty=true; AttentionCommentsDirty=true;}
    }
    public string SupervisorInstructions
    {
      get { return _SupervisorInstructions; }
      set { _SupervisorInstructions = (value).Left(-1); dirty=true; SupervisorInstructionsDirty=true;}
    }
    public string WorkerComments
    {
      get { return _WorkerComments; }
      set { _WorkerComments = (value).Left(-1); dirty=true; WorkerCommentsDirty=true;}
    }
    public int? SequenceId
    {
      get { return _SequenceId; }
      set { _SequenceId = value; dirty=true; SequenceIdDirty=true;}
    }
    public string SequenceName
    {
      get { return _SequenceName; }
      set { _SequenceName = (value).Left(50); dirty=true; SequenceNameDirty=true;}
    }
    public DateTime? StopperRodOpen
    {
      get { return _StopperRodOpen; }
      set { _StopperRodOpen = value; dirty=true; StopperRodOpenDirty=true;}
    }
    public DateTime? StopperRodClose
    {
      get { return _StopperRodClose; }
      set { _StopperRodClose = value; dirty=true; StopperRodCloseDirty=true;}
    }
    public int? SequenceStateId
    {
      get { return _SequenceStateId; }
      set { _SequenceStateId = value; dirty=true; SequenceStateIdDirty=true;}
    }
    public int? Heats
    {
      get { return _Heats; }
      set { _Heats = value; dirty=true; HeatsDirty=true;}
    }
    public DateTime? DeskullTime
    {
      get { return _DeskullTime; }
      set { _DeskullTime = value; dirty=true; DeskullTimeDirty=true;}
    }
    public DateTime? AimDeskullTime
    {
      get { return _AimDeskullTime; }
      set { _AimDeskullTime = value; dirty=true; AimDeskullTimeDirty=true;}
    }
    public int? TundishCar
    {
      get { return _TundishCar; }
      set { _TundishCar = value; dirty=true; TundishCarDirty=true;}
    }
    public decimal? SkullWeight
    {
      get { return _SkullWeight; }
      set { _SkullWeight = value; dirty=true; SkullWeightDirty=true;}
    }
    public decimal? SlagDepth
    {
      get { return _SlagDepth; }
      set { _SlagDepth = value; dirty=true; SlagDepthDirty=true;}
    }
    public decimal? HoldMinutes
    {
      get { return _HoldMinutes; }
      set { _HoldMinutes = value; dirty=true; HoldMinutesDirty=true;}
    }
    public string CasterName
    {
      get { return _CasterName; }
      // CasterName is passed to Left with a limit of 4, the smallest of the string limits,
      // matching CasterNameMaxLength.
      set { _CasterName = (value).Left(4); dirty=true; CasterNameDirty=true;}
    }
    public int? MandrelUsed
    {
      get { return _MandrelUsed; }
      set { _MandrelUsed = value; dirty=true; MandrelUsedDirty=true;}
    }
    public string FirstHeatName
    {
      get { return _FirstHeatName; }
      set { _FirstHeatName = (value).Left(50); dirty=true; FirstHeatNameDirty=true;}
    }
    public string LastHeatName
    {
      get { return _LastHeatName; }
      set { _LastHeatName = (value).Left(50); dirty=true; LastHeatNameDirty=true;}
    }
    public int? TaskGroupInstanceId
    {
      get { return _TaskGroupInstanceId; }
      set { _TaskGroupInstanceId = value; dirty=true; TaskGroupInstanceIdDirty=true;}
    }
    public string Components
    {
      get { return _Components; }
      set { _Components = (value).Left(-1); dirty=true; ComponentsDirty=true;}
    }
    public int LocationStateId
    {
      get { return _LocationStateId; }
      // As a plain int this column has no null state; CreateInsert, CreateUpdate and Update send
      // the stored number as digits whenever it is flagged or differs from its snapshot.
      set { _LocationStateId = value; dirty=true; LocationStateIdDirty=true;}
    }
    public DateTime? TundishFinalSince
    {
      get { return _TundishFinalSince; }
      set { _TundishFinalSince = value; dirty=true; TundishFinalSinceDirty=true;}
    }
    public DateTime? ReadyForUseSince
    {
      get { return _ReadyForUseSince; }
      set { _ReadyForUseSince = value; dirty=true; ReadyForUseSinceDirty=true;}
    }
    public DateTime? PreviousDeskullTime
    {
      get { return _PreviousDeskullTime; }
      set { _PreviousDeskullTime = value; dirty=true; PreviousDeskullTimeDirty=true;}
    }


		/// <summary>
		/// Rolls every column back to its _ORIG snapshot and lowers all column flags, the
		/// record-wide flag and the delete mark. Example: a row loaded with RootName "A" and then
		/// set to "B" returns to "A", and CreateUpdate afterwards yields an empty string because no
		/// flag remains. The snapshots themselves are untouched, so a later Update still compares
		/// against the loaded values.
		/// </summary>
		public void ResetRecord()
		{
			this._RootId = this._RootId_ORIG;
		 	 this.RootIdDirty=false;
			this._RootName = this._RootName_ORIG;
		 	 this.RootNameDirty=false;
			this._LocationId = this._LocationId_ORIG;
		 	 this.LocationIdDirty=false;
			this._RootStateId = this._RootStateId_ORIG;
		 	 this.RootStateIdDirty=false;
			this._StateComments = this._StateComments_ORIG;
		 	 this.StateCommentsDirty=false;
			this._NeedsAttention = this._NeedsAttention_ORIG;
		 	 this.NeedsAttentionDirty=false;
			this._AttentionComments = this._AttentionComments_ORIG;
		 	 this.AttentionCommentsDirty=false;
			this._SupervisorInstructions = this._SupervisorInstructions_ORIG;
		 	 this.SupervisorInstructionsDirty=false;
			this._WorkerComments = this._WorkerComments_ORIG;
		 	 this.WorkerCommentsDirty=false;
			this._SequenceId = this._SequenceId_ORIG;
		 	 this.SequenceIdDirty=false;
			this._SequenceName = this._SequenceName_ORIG;
		 	 this.SequenceNameDirty=false;
			this._StopperRodOpen = this._StopperRodOpen_ORIG;
		 	 this.StopperRodOpenDirty=false;
			this._StopperRodClose = this._StopperRodClose_ORIG;
		 	 this.StopperRodCloseDirty=false;
			this._SequenceStateId = this._SequenceStateId_ORIG;
		 	 this.SequenceStateIdDirty=false;
			this._Heats = this._Heats_ORIG;
		 	 this.HeatsDirty=false;
			this._DeskullTime = this._DeskullTime_ORIG;
		 	 this.DeskullTimeDirty=false;
			this._AimDeskullTime = this._AimDeskullTime_ORIG;
		 	 this.AimDeskullTimeDirty=false;
			this._TundishCar = this._TundishCar_ORIG;
		 	 this.TundishCarDirty=false;
			this._SkullWeight = this._SkullWeight_ORIG;
		 	 this.SkullWeightDirty=false;
			this._SlagDepth = this._SlagDepth_ORIG;
		 	 this.SlagDepthDirty=false;
			this._HoldMinutes = this._HoldMinutes_ORIG;
		 	 this.HoldMinutesDirty=false;
			this._CasterName = this._CasterName_ORIG;
		 	 this.CasterNameDirty=false;
			this._MandrelUsed = this._MandrelUsed_ORIG;
		 	 this.MandrelUsedDirty=false;
			this._FirstHeatName = this._FirstHeatName_ORIG;
		 	 this.FirstHeatNameDirty=false;
			this._LastHeatName = this._LastHeatName_ORIG;
		 	 this.LastHeatNameDirty=false;
			this._TaskGroupInstanceId = this._TaskGroupInstanceId_ORIG;
		 	 this.TaskGroupInstanceIdDirty=false;
			this._Components = this._Components_ORIG;
		 	 this.ComponentsDirty=false;
			this._LocationStateId = this._LocationStateId_ORIG;
		 	 this.LocationStateIdDirty=false;
			this._TundishFinalSince = this._TundishFinalSince_ORIG;
		 	 this.TundishFinalSinceDirty=false;
			this._ReadyForUseSince = this._ReadyForUseSince_ORIG;
		 	 this.ReadyForUseSinceDirty=false;
			this._PreviousDeskullTime = this._PreviousDeskullTime_ORIG;
		 	 this.PreviousDeskullTimeDirty=false;
			this.dirty = false;
			this.markForDelete = false;
		}

    /// <summary>
    /// Published limits matching the numbers the string setters pass to Left, so callers can read
    /// them to size input before assignment. Changing one here does not change the setter, which
    /// holds its own literal.
    /// </summary>
    public static readonly int RootNameMaxLength = 50;
    public static readonly int StateCommentsMaxLength = -1;
    public static readonly int AttentionCommentsMaxLength = -1;
    public static readonly int SupervisorInstructionsMaxLength = -1;
    public static readonly int WorkerCommentsMaxLength = -1;
    public static readonly int SequenceNameMaxLength = 50;
    public static readonly int CasterNameMaxLength = 4;
    public static readonly int FirstHeatNameMaxLength = 50;
    public static readonly int LastHeatNameMaxLength = 50;
    public static readonly int ComponentsMaxLength = -1;

    /// <summary>
    /// Logical column names in the order ResolveColumns expects to find them in a wide result set;
    /// that scan matches names position by position, so reordering this array changes which source
    /// columns feed which property. It is also the key set of every dictionary ResolveColumns
    /// returns, which the DataRow constructors rely on when they look each name up.
    /// </summary>
    string[] ColumnNames = { 
          "RootId"
          , "RootName"
          , "LocationId"
          , "RootStateId"
          , "StateComments"
          , "NeedsAttention"
          , "AttentionComments"
          , "SupervisorInstructions"
          , "WorkerComments"
          , "SequenceId"
          , "SequenceName"
          , "StopperRodOpen"
          , "StopperRodClose"
          , "SequenceStateId"
          , "Heats"
          , "DeskullTime"
          , "AimDeskullTime"
          , "TundishCar"
          , "SkullWeight"
          , "SlagDepth"
          , "HoldMinutes"
          , "CasterName"
          , "MandrelUsed"
          , "FirstHeatName"
          , "LastHeatName"
          , "TaskGroupInstanceId"
          , "Components"
          , "LocationStateId"
          , "TundishFinalSince"
          , "ReadyForUseSince"
          , "PreviousDeskullTime"
    };

    /// <summary>
    /// Returns a map from each logical column name to the DataTable column that holds it. When the
    /// source table has more columns than ColumnNames, it looks for a run of consecutive source
    /// columns whose names start with the expected names in order, after alias substitution;
    /// otherwise, or when no full run exists, every name maps straight to its alias or itself.
    /// Either way the result holds one entry per ColumnNames item, so callers never miss a key.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string originalName = "";
			Dictionary<string, string> resolvedColumns = new Dictionary<string, string>();
	
			//Build on the common case of us getting all columns
			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
			{
				// The test above is strictly greater than, so a table with exactly the 31 named
				// columns skips this scan and uses the direct mapping below. i walks the source
				// columns and j the expected names; a run only counts if all of ColumnNames is
				// matched in one unbroken stretch.
				int i = 0;
				int sourceRowCount = sourceRow.Table.Columns.Count;
				int j = 0;
				int columnNamesCount = this.ColumnNames.Length;
	
				// Example: a join returning columns X, RootId, RootName and the rest, 32 in all.
				// At i=0, j=0 the name X fails, and since j is 0 i moves to 1; from there each
				// source column starts with the next expected name, so both indexes advance
				// together until j reaches 31 and the loop stops with a full run.
				while((i < sourceRowCount) && (j < columnNamesCount))
				{
					originalName = GetAlias(aliases, this.ColumnNames[j]);
					// StartsWith rather than equality means a source column named, for example,
					// RootId2 matches the expected RootId; within a run, the column at the current
					// position is taken as soon as its name begins with the expected text.
					if (sourceRow.Table.Columns[i].ColumnName.StartsWith(originalName))
					{
						resolvedColumns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					}
					else
					{
						// On a mismatch partway through a run, i is not advanced, so the same
						// source column is retried as the start of a new run against
						// ColumnNames[0]; only when the very first name fails does i move on.
						// Clearing the dictionary drops the partial run so its keys cannot collide
						// with the next attempt's Add calls, which would throw on a duplicate key.
						if (j == 0) i++;
						j = 0;
						resolvedColumns.Clear();
					}
				}
	
				// The loop can also stop because i ran off the end midway through a run; a partial
				// map is then discarded so the fallback below builds a complete one.
				if (j != ColumnNames.Length)
				{
					resolvedColumns.Clear();
				}
			}
	
			// Fallback mapping: each logical name maps to its alias, or to itself when no alias is
			// given. Nothing checks here that those columns exist; the constructors test each one
			// against the table.
			if (resolvedColumns.Count == 0)
			{
				foreach(string columnName in ColumnNames)
				{
					resolvedColumns.Add(columnName, GetAlias(aliases, columnName));
				}
			}
	
			return resolvedColumns;
		}
	
		/// <summary>
		/// Finds the first alias pair whose Item1 equals columnName by ordinal, case-sensitive
		/// string equality and returns its Item2; a null alias array or no matching pair returns
		/// columnName unchanged. Example: with the single pair (RootId, TID), GetAlias(pairs,
		/// "RootId") gives "TID" and GetAlias(pairs, "RootName") gives "RootName".
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string> result = Array.Find(aliases, x => (x.Item1 == columnName));
				columnName = (result != null) ? result.Item2 : columnName;
			}
			return columnName;
		}

      /// <summary>
      /// Empty record with every field at its initializer and no database, so the overloads that
      /// take no Database throw for it; use the overloads that take one.
      /// </summary>
      public vTundish()
      {}

      /// <summary>
      /// Same as the empty record but with a database stored, so the overloads without a Database
      /// argument can run; all columns still hold their initial values and no flag is raised.
      /// </summary>
      public vTundish(Database database)
      {
        mySQLObject = database;
      }

      /// <summary>
      /// Copies the source's current values through its getters and makes them this record's
      /// snapshots, so the copy starts clean even if the source had unsaved changes: ResetRecord on
      /// the copy returns to the source's current values, not to the source's snapshots. Dirty
      /// flags and the delete mark are not copied; the database reference is.
      /// </summary>
      public vTundish(vTundish source)
      {
        this._RootId = source.RootId;
        this._RootId_ORIG = this._RootId;

        this._RootName = source.RootName;
        this._RootName_ORIG = this._RootName;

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

        this._SequenceId = source.SequenceId;
        this._SequenceId_ORIG = this._SequenceId;

        this._SequenceName = source.SequenceName;
        this._SequenceName_ORIG = this._SequenceName;

        this._StopperRodOpen = source.StopperRodOpen;
        this._StopperRodOpen_ORIG = this._StopperRodOpen;

        this._StopperRodClose = source.StopperRodClose;
        this._StopperRodClose_ORIG = this._StopperRodClose;

        this._SequenceStateId = source.SequenceStateId;
        this._SequenceStateId_ORIG = this._SequenceStateId;

        this._Heats = source.Heats;
        this._Heats_ORIG = this._Heats;

        this._DeskullTime = source.DeskullTime;
        this._DeskullTime_ORIG = this._DeskullTime;

        this._AimDeskullTime = source.AimDeskullTime;
        this._AimDeskullTime_ORIG = this._AimDeskullTime;

        this._TundishCar = source.TundishCar;
        this._TundishCar_ORIG = this._TundishCar;

        this._SkullWeight = source.SkullWeight;
        this._SkullWeight_ORIG = this._SkullWeight;

        this._SlagDepth = source.SlagDepth;
        this._SlagDepth_ORIG = this._SlagDepth;

        this._HoldMinutes = source.HoldMinutes;
        this._HoldMinutes_ORIG = this._HoldMinutes;

        this._CasterName = source.CasterName;
        this._CasterName_ORIG = this._CasterName;

        this._MandrelUsed = source.MandrelUsed;
        this._MandrelUsed_ORIG = this._MandrelUsed;

        this._FirstHeatName = source.FirstHeatName;
        this._FirstHeatName_ORIG = this._FirstHeatName;

        this._LastHeatName = source.LastHeatName;
        this._LastHeatName_ORIG = this._LastHeatName;

        this._TaskGroupInstanceId = source.TaskGroupInstanceId;
        this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;

        this._Components = source.Components;
        this._Components_ORIG = this._Components;

        this._LocationStateId = source.LocationStateId;
        this._LocationStateId_ORIG = this._LocationStateId;

        this._TundishFinalSince = source.TundishFinalSince;
        this._TundishFinalSince_ORIG = this._TundishFinalSince;

        this._ReadyForUseSince = source.ReadyForUseSince;
        this._ReadyForUseSince_ORIG = this._ReadyForUseSince;

        this._PreviousDeskullTime = source.PreviousDeskullTime;
        this._PreviousDeskullTime_ORIG = this._PreviousDeskullTime;

				this.mySQLObject = source.mySQLObject;
      }

      /// <summary>
      /// Fills a record from a DataRow using the names ResolveColumns chose. For each column it
      /// reads the value only when the resolved name exists in the table, leaving the initializer
      /// otherwise, and then copies the result into the _ORIG field. Values go into the backing
      /// fields directly, so setters, Left limits and flags are bypassed and the new record reports
      /// Dirty as false. No database is stored here; SelectMany and SelectOne set mySQLObject
      /// afterwards.
      /// </summary>
      public vTundish(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
          string originalName = "";
          Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);
	
          if (resolvedColumns != null)
          {
            // TryGetValue always finds the key because ResolveColumns returns every ColumnNames
            // entry; the DataColumnCollection indexer returns null for an unknown name, which is
            // how a column absent from the query is skipped without an exception.
            resolvedColumns.TryGetValue("RootId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               // Field<int> throws when the cell holds DBNull, unlike the Field<int?> reads below
               // that turn DBNull into null; RootId, NeedsAttention (Field<bool>) and
               // LocationStateId are read this way, so their cells must hold values.
               this._RootId = sourceRow.Field<int>(originalName);
            }
            this._RootId_ORIG = this._RootId;

            resolvedColumns.TryGetValue("RootName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               // Field<string> turns DBNull into null, and the 50-character Left limit of the
               // setter is not applied to values loaded here.
               this._RootName = sourceRow.Field<string>(originalName);
            }
            this._RootName_ORIG = this._RootName;

            resolvedColumns.TryGetValue("LocationId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LocationId = sourceRow.Field<int?>(originalName);
            }
            this._LocationId_ORIG = this._LocationId;

            resolvedColumns.TryGetValue("RootStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._RootStateId = sourceRow.Field<int?>(originalName);
            }
            this._RootStateId_ORIG = this._RootStateId;

            resolvedColumns.TryGetValue("StateComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StateComments = sourceRow.Field<string>(originalName);
            }
            this._StateComments_ORIG = this._StateComments;

            resolvedColumns.TryGetValue("NeedsAttention", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._NeedsAttention = sourceRow.Field<bool>(originalName);
            }
            this._NeedsAttention_ORIG = this._NeedsAttention;

            resolvedColumns.TryGetValue("AttentionComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._AttentionComments = sourceRow.Field<string>(originalName);
            }
            this._AttentionComments_ORIG = this._AttentionComments;

            resolvedColumns.TryGetValue("SupervisorInstructions", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SupervisorInstructions = sourceRow.Field<string>(originalName);
            }
            this._SupervisorInstructions_ORIG = this._SupervisorInstructions;

            resolvedColumns.TryGetValue("WorkerComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._WorkerComments = sourceRow.Field<string>(originalName);
            }
            this._WorkerComments_ORIG = this._WorkerComments;

            resolvedColumns.TryGetValue("SequenceId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceId = sourceRow.Field<int?>(originalName);
            }
            this._SequenceId_ORIG = this._SequenceId;

            resolvedColumns.TryGetValue("SequenceName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceName = sourceRow.Field<string>(originalName);
            }
            this._SequenceName_ORIG = this._SequenceName;

            resolvedColumns.TryGetValue("StopperRodOpen", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StopperRodOpen = sourceRow.Field<DateTime?>(originalName);
            }
            this._StopperRodOpen_ORIG = this._StopperRodOpen;

            resolvedColumns.TryGetValue("StopperRodClose", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StopperRodClose = sourceRow.Field<DateTime?>(originalName);
            }
            this._StopperRodClose_ORIG = this._StopperRodClose;

            resolvedColumns.TryGetValue("SequenceStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceStateId = sourceRow.Field<int?>(originalName);
            }
            this._SequenceStateId_ORIG = this._SequenceStateId;

            resolvedColumns.TryGetValue("Heats", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._Heats = sourceRow.Field<int?>(originalName);
            }
            this._Heats_ORIG = this._Heats;

            resolvedColumns.TryGetValue("DeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._DeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._DeskullTime_ORIG = this._DeskullTime;

            resolvedColumns.TryGetValue("AimDeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._AimDeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._AimDeskullTime_ORIG = this._AimDeskullTime;

            resolvedColumns.TryGetValue("TundishCar", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TundishCar = sourceRow.Field<int?>(originalName);
            }
            this._TundishCar_ORIG = this._TundishCar;

            resolvedColumns.TryGetValue("SkullWeight", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               // Decimal columns arrive through Field<decimal?> as stored, with no culture
               // conversion, so a DBNull cell becomes null.
               this._SkullWeight = sourceRow.Field<decimal?>(originalName);
            }
            this._SkullWeight_ORIG = this._SkullWeight;

            resolvedColumns.TryGetValue("SlagDepth", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SlagDepth = sourceRow.Field<decimal?>(originalName);
            }
            this._SlagDepth_ORIG = this._SlagDepth;

            resolvedColumns.TryGetValue("HoldMinutes", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._HoldMinutes = sourceRow.Field<decimal?>(originalName);
            }
            this._HoldMinutes_ORIG = this._HoldMinutes;

            resolvedColumns.TryGetValue("CasterName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._CasterName = sourceRow.Field<string>(originalName);
            }
            this._CasterName_ORIG = this._CasterName;

            resolvedColumns.TryGetValue("MandrelUsed", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._MandrelUsed = sourceRow.Field<int?>(originalName);
            }
            this._MandrelUsed_ORIG = this._MandrelUsed;

            resolvedColumns.TryGetValue("FirstHeatName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._FirstHeatName = sourceRow.Field<string>(originalName);
            }
            this._FirstHeatName_ORIG = this._FirstHeatName;

            resolvedColumns.TryGetValue("LastHeatName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LastHeatName = sourceRow.Field<string>(originalName);
            }
            this._LastHeatName_ORIG = this._LastHeatName;

            resolvedColumns.TryGetValue("TaskGroupInstanceId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TaskGroupInstanceId = sourceRow.Field<int?>(originalName);
            }
            this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;

            resolvedColumns.TryGetValue("Components", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._Components = sourceRow.Field<string>(originalName);
            }
            this._Components_ORIG = this._Components;

            resolvedColumns.TryGetValue("LocationStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LocationStateId = sourceRow.Field<int>(originalName);
            }
            this._LocationStateId_ORIG = this._LocationStateId;

            resolvedColumns.TryGetValue("TundishFinalSince", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TundishFinalSince = sourceRow.Field<DateTime?>(originalName);
            }
            this._TundishFinalSince_ORIG = this._TundishFinalSince;

            resolvedColumns.TryGetValue("ReadyForUseSince", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._ReadyForUseSince = sourceRow.Field<DateTime?>(originalName);
            }
            this._ReadyForUseSince_ORIG = this._ReadyForUseSince;

            resolvedColumns.TryGetValue("PreviousDeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._PreviousDeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._PreviousDeskullTime_ORIG = this._PreviousDeskullTime;

          }
        }

        /// <summary>
        /// Same loading steps as the DataRow constructor above, with the given database stored
        /// before any column is read so the record can use the overloads without a Database
        /// argument. SelectSpecificColumns uses this overload; because a narrow column list makes
        /// ResolveColumns fall back to direct names, the columns left out of the query keep their
        /// initial values and snapshots.
        /// </summary>
        public vTundish(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
          string originalName = "";
          Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);
	
          if (resolvedColumns != null)
          {
						mySQLObject = database;

            resolvedColumns.TryGetValue("RootId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._RootId = sourceRow.Field<int>(originalName);
            }
            this._RootId_ORIG = this._RootId;

            resolvedColumns.TryGetValue("RootName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._RootName = sourceRow.Field<string>(originalName);
            }
            this._RootName_ORIG = this._RootName;

            resolvedColumns.TryGetValue("LocationId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LocationId = sourceRow.Field<int?>(originalName);
            }
            this._LocationId_ORIG = this._LocationId;

            resolvedColumns.TryGetValue("RootStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._RootStateId = sourceRow.Field<int?>(originalName);
            }
            this._RootStateId_ORIG = this._RootStateId;

            resolvedColumns.TryGetValue("StateComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StateComments = sourceRow.Field<string>(originalName);
            }
            this._StateComments_ORIG = this._StateComments;

            resolvedColumns.TryGetValue("NeedsAttention", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._NeedsAttention = sourceRow.Field<bool>(originalName);
            }
            this._NeedsAttention_ORIG = this._NeedsAttention;

            resolvedColumns.TryGetValue("AttentionComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._AttentionComments = sourceRow.Field<string>(originalName);
            }
            this._AttentionComments_ORIG = this._AttentionComments;

            resolvedColumns.TryGetValue("SupervisorInstructions", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SupervisorInstructions = sourceRow.Field<string>(originalName);
            }
            this._SupervisorInstructions_ORIG = this._SupervisorInstructions;

            resolvedColumns.TryGetValue("WorkerComments", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._WorkerComments = sourceRow.Field<string>(originalName);
            }
            this._WorkerComments_ORIG = this._WorkerComments;

            resolvedColumns.TryGetValue("SequenceId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceId = sourceRow.Field<int?>(originalName);
            }
            this._SequenceId_ORIG = this._SequenceId;

            resolvedColumns.TryGetValue("SequenceName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceName = sourceRow.Field<string>(originalName);
            }
            this._SequenceName_ORIG = this._SequenceName;

            resolvedColumns.TryGetValue("StopperRodOpen", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StopperRodOpen = sourceRow.Field<DateTime?>(originalName);
            }
            this._StopperRodOpen_ORIG = this._StopperRodOpen;

            resolvedColumns.TryGetValue("StopperRodClose", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._StopperRodClose = sourceRow.Field<DateTime?>(originalName);
            }
            this._StopperRodClose_ORIG = this._StopperRodClose;

            resolvedColumns.TryGetValue("SequenceStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SequenceStateId = sourceRow.Field<int?>(originalName);
            }
            this._SequenceStateId_ORIG = this._SequenceStateId;

            resolvedColumns.TryGetValue("Heats", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._Heats = sourceRow.Field<int?>(originalName);
            }
            this._Heats_ORIG = this._Heats;

            resolvedColumns.TryGetValue("DeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._DeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._DeskullTime_ORIG = this._DeskullTime;

            resolvedColumns.TryGetValue("AimDeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._AimDeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._AimDeskullTime_ORIG = this._AimDeskullTime;

            resolvedColumns.TryGetValue("TundishCar", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TundishCar = sourceRow.Field<int?>(originalName);
            }
            this._TundishCar_ORIG = this._TundishCar;

            resolvedColumns.TryGetValue("SkullWeight", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SkullWeight = sourceRow.Field<decimal?>(originalName);
            }
            this._SkullWeight_ORIG = this._SkullWeight;

            resolvedColumns.TryGetValue("SlagDepth", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._SlagDepth = sourceRow.Field<decimal?>(originalName);
            }
            this._SlagDepth_ORIG = this._SlagDepth;

            resolvedColumns.TryGetValue("HoldMinutes", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._HoldMinutes = sourceRow.Field<decimal?>(originalName);
            }
            this._HoldMinutes_ORIG = this._HoldMinutes;

            resolvedColumns.TryGetValue("CasterName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._CasterName = sourceRow.Field<string>(originalName);
            }
            this._CasterName_ORIG = this._CasterName;

            resolvedColumns.TryGetValue("MandrelUsed", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._MandrelUsed = sourceRow.Field<int?>(originalName);
            }
            this._MandrelUsed_ORIG = this._MandrelUsed;

            resolvedColumns.TryGetValue("FirstHeatName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._FirstHeatName = sourceRow.Field<string>(originalName);
            }
            this._FirstHeatName_ORIG = this._FirstHeatName;

            resolvedColumns.TryGetValue("LastHeatName", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LastHeatName = sourceRow.Field<string>(originalName);
            }
            this._LastHeatName_ORIG = this._LastHeatName;

            resolvedColumns.TryGetValue("TaskGroupInstanceId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TaskGroupInstanceId = sourceRow.Field<int?>(originalName);
            }
            this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;

            resolvedColumns.TryGetValue("Components", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._Components = sourceRow.Field<string>(originalName);
            }
            this._Components_ORIG = this._Components;

            resolvedColumns.TryGetValue("LocationStateId", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._LocationStateId = sourceRow.Field<int>(originalName);
            }
            this._LocationStateId_ORIG = this._LocationStateId;

            resolvedColumns.TryGetValue("TundishFinalSince", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._TundishFinalSince = sourceRow.Field<DateTime?>(originalName);
            }
            this._TundishFinalSince_ORIG = this._TundishFinalSince;

            resolvedColumns.TryGetValue("ReadyForUseSince", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._ReadyForUseSince = sourceRow.Field<DateTime?>(originalName);
            }
            this._ReadyForUseSince_ORIG = this._ReadyForUseSince;

            resolvedColumns.TryGetValue("PreviousDeskullTime", out originalName);
            if (sourceRow.Table.Columns[originalName] != null)
            {
               this._PreviousDeskullTime = sourceRow.Field<DateTime?>(originalName);
            }
            this._PreviousDeskullTime_ORIG = this._PreviousDeskullTime;

          }
        }

        /// <summary>
        /// Runs an unfiltered SELECT * and wraps only the first returned row, with the database
        /// attached; an empty result gives null. Which row comes first is left to the database,
        /// since no ORDER BY is sent.
        /// </summary>
        public static vTundish SelectOne(Database database)
        {
					vTundish results = null;
          string sqlSELECT = "SELECT * FROM vTundish";

          DataTable table = database.ExecuteSelect(sqlSELECT); 
					if (table.Rows.Count > 0)
					{
						// The row constructor leaves mySQLObject null, so it is assigned
						// afterwards to let the returned record call the save methods that take no
						// Database.
						results = new vTundish(table.Rows[0]);
						results.mySQLObject = database;
					}

					return results;
        }

				public static void SelectMax()
				{}

        /// <summary>
        /// Builds one SELECT from up to three caller-supplied pieces and wraps every returned row
        /// with the database attached. A rowCount of 0 or less means no TOP clause; where and
        /// orderBy are inserted as raw SQL text after WHERE and ORDER BY, so they must be valid
        /// fragments and must not be null, because their Length is read. Example: rowCount 5, where
        /// "Heats &gt; 3" and orderBy "RootName" give SELECT TOP 5 * FROM vTundish WHERE Heats &gt;
        /// 3 ORDER BY RootName.
        /// </summary>
        public static List<vTundish> SelectMany(
                                                Database database,
                                                string where = "",
                                                string orderBy = "",
                                                int rowCount = 0)

        {
          List<vTundish> collection = new List<vTundish>();
          string sqlSELECT = "";
	
					if (rowCount > 0) { 
							if(where.Length > 0){
				            sqlSELECT = string.Format("SELECT TOP {0} * FROM vTundish WHERE {1}", rowCount, where); 
							} else {
								sqlSELECT = string.Format("SELECT TOP {0} * FROM vTundish", rowCount);
							}
	        } else {
							if(where.Length > 0){
					      		sqlSELECT = string.Format("SELECT * FROM vTundish WHERE {0}", where);
							} else {
									sqlSELECT = string.Format("SELECT * FROM vTundish");
							}
						}
					// ORDER BY is appended last so it follows the WHERE clause in every one of the
					// four query shapes built above.
					if (orderBy.Length > 0)
					{
						sqlSELECT += string.Format(" ORDER BY {0}", orderBy);
					}

          // The row constructor runs ResolveColumns once per row against the same table; the
          // database is then set on each record so its save methods without a Database argument
          // work.
          DataTable table = database.ExecuteSelect(sqlSELECT); 
          foreach (DataRow row in table.Rows)
            {
              vTundish record = new vTundish(row);
							record.mySQLObject = database;
              collection.Add(record);
            }

					return collection;
        }



        /// <summary>
        /// Builds an INSERT naming only the columns whose flag is raised, in ColumnNames order, and
        /// returns an empty string when none is raised. Strings are quoted with single quotes
        /// doubled, nullable values that are null become the literal null, bools become 1 or 0,
        /// decimals use invariant formatting and dates are written as quoted
        /// yyyy-MM-dd'T'HH:mm:ss.fff text. Example: after setting RootId to 7 and NeedsAttention to
        /// true, the result is INSERT INTO vTundish(RootId,NeedsAttention) VALUES (7,1).
        /// </summary>
        public string CreateInsert()
        {
          string sqlINSERT = "INSERT INTO vTundish";
          string strColumns = "(";
          string strInsert = " VALUES (";
          // strSeparator doubles as the marker for anything written: it stays empty until the
          // first flagged column and is a comma after, which both places commas correctly and
          // drives the empty-string check at the end.
          string strSeparator = "";


          if(RootIdDirty)
          {
              strColumns += string.Format("{0}RootId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._RootId);
            strSeparator = ",";
          }


          if(RootNameDirty)
          {
              strColumns += string.Format("{0}RootName", strSeparator);
            // Doubling each single quote keeps the value inside one SQL string literal, so the
            // text ab'c is written as 'ab''c'; a null name becomes the unquoted null literal
            // instead.
            string rootName = RootName?.Replace("'", "''");
              strInsert += rootName == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, rootName);
            strSeparator = ",";
          }


          if(LocationIdDirty)
          {
              strColumns += string.Format("{0}LocationId", strSeparator);
              // A null LocationId makes ?. yield null, and ?? then supplies the word null, so the
              // column is inserted as SQL NULL rather than as empty text.
              strInsert += string.Format("{0}{1}", strSeparator, this._LocationId?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(RootStateIdDirty)
          {
              strColumns += string.Format("{0}RootStateId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._RootStateId?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(StateCommentsDirty)
          {
              strColumns += string.Format("{0}StateComments", strSeparator);
            string stateComments = StateComments?.Replace("'", "''");
              strInsert += stateComments == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, stateComments);
            strSeparator = ",";
          }


          if(NeedsAttentionDirty)
          {
              strColumns += string.Format("{0}NeedsAttention", strSeparator);
              // The bool is written as the digit 1 or 0 rather than the .NET True or False text.
              strInsert += string.Format("{0}{1}", strSeparator, this._NeedsAttention ? 1 : 0);
            strSeparator = ",";
          }


          if(AttentionCommentsDirty)
          {
              strColumns += string.Format("{0}AttentionComments", strSeparator);
            string attentionComments = AttentionComments?.Replace("'", "''");
              strInsert += attentionComments == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, attentionComments);
            strSeparator = ",";
          }


          if(SupervisorInstructionsDirty)
          {
              strColumns += string.Format("{0}SupervisorInstructions", strSeparator);
            string supervisorInstructions = SupervisorInstructions?.Replace("'", "''");
              strInsert += supervisorInstructions == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, supervisorInstructions);
            strSeparator = ",";
          }


          if(WorkerCommentsDirty)
          {
              strColumns += string.Format("{0}WorkerComments", strSeparator);
            string workerComments = WorkerComments?.Replace("'", "''");
              strInsert += workerComments == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, workerComments);
            strSeparator = ",";
          }


          if(SequenceIdDirty)
          {
              strColumns += string.Format("{0}SequenceId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._SequenceId?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(SequenceNameDirty)
          {
              strColumns += string.Format("{0}SequenceName", strSeparator);
            string sequenceName = SequenceName?.Replace("'", "''");
              strInsert += sequenceName == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, sequenceName);
            strSeparator = ",";
          }


          if(StopperRodOpenDirty)
          {
              strColumns += string.Format("{0}StopperRodOpen", strSeparator);
              // Dates are formatted with the invariant culture as year-month-day, a literal T,
              // then hours, minutes, seconds and three millisecond digits, inside quotes; no
              // offset or time zone is written, so the value's Kind does not reach the statement.
              strInsert += this._StopperRodOpen.HasValue ? string.Format("{0}'{1}'", strSeparator, this._StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(StopperRodCloseDirty)
          {
              strColumns += string.Format("{0}StopperRodClose", strSeparator);
              strInsert += this._StopperRodClose.HasValue ? string.Format("{0}'{1}'", strSeparator, this._StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(SequenceStateIdDirty)
          {
              strColumns += string.Format("{0}SequenceStateId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._SequenceStateId?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(HeatsDirty)
          {
              strColumns += string.Format("{0}Heats", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._Heats?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(DeskullTimeDirty)
          {
              strColumns += string.Format("{0}DeskullTime", strSeparator);
              strInsert += this._DeskullTime.HasValue ? string.Format("{0}'{1}'", strSeparator, this._DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(AimDeskullTimeDirty)
          {
              strColumns += string.Format("{0}AimDeskullTime", strSeparator);
              strInsert += this._AimDeskullTime.HasValue ? string.Format("{0}'{1}'", strSeparator, this._AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(TundishCarDirty)
          {
              strColumns += string.Format("{0}TundishCar", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._TundishCar?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(SkullWeightDirty)
          {
              strColumns += string.Format("{0}SkullWeight", strSeparator);
              // Decimals use the invariant culture so the separator is always a dot; under a
              // culture with a decimal comma, 12.5 would otherwise become 12,5, which the VALUES
              // list would read as two values.
              strInsert += string.Format("{0}{1}", strSeparator, this._SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "null");
            strSeparator = ",";
          }


          if(SlagDepthDirty)
          {
              strColumns += string.Format("{0}SlagDepth", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "null");
            strSeparator = ",";
          }


          if(HoldMinutesDirty)
          {
              strColumns += string.Format("{0}HoldMinutes", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "null");
            strSeparator = ",";
          }


          if(CasterNameDirty)
          {
              strColumns += string.Format("{0}CasterName", strSeparator);
            string casterName = CasterName?.Replace("'", "''");
              strInsert += casterName == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, casterName);
            strSeparator = ",";
          }


          if(MandrelUsedDirty)
          {
              strColumns += string.Format("{0}MandrelUsed", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._MandrelUsed?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(FirstHeatNameDirty)
          {
              strColumns += string.Format("{0}FirstHeatName", strSeparator);
            string firstHeatName = FirstHeatName?.Replace("'", "''");
              strInsert += firstHeatName == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, firstHeatName);
            strSeparator = ",";
          }


          if(LastHeatNameDirty)
          {
              strColumns += string.Format("{0}LastHeatName", strSeparator);
            string lastHeatName = LastHeatName?.Replace("'", "''");
              strInsert += lastHeatName == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, lastHeatName);
            strSeparator = ",";
          }


          if(TaskGroupInstanceIdDirty)
          {
              strColumns += string.Format("{0}TaskGroupInstanceId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._TaskGroupInstanceId?.ToString() ?? "null");
            strSeparator = ",";
          }


          if(ComponentsDirty)
          {
              strColumns += string.Format("{0}Components", strSeparator);
            string components = Components?.Replace("'", "''");
              strInsert += components == null ? string.Format("{0}null", strSeparator) : string.Format("{0}'{1}'", strSeparator, components);
            strSeparator = ",";
          }


          // LocationStateId is written with its plain int value and has no null case, like RootId.
          if(LocationStateIdDirty)
          {
              strColumns += string.Format("{0}LocationStateId", strSeparator);
              strInsert += string.Format("{0}{1}", strSeparator, this._LocationStateId);
            strSeparator = ",";
          }


          if(TundishFinalSinceDirty)
          {
              strColumns += string.Format("{0}TundishFinalSince", strSeparator);
              strInsert += this._TundishFinalSince.HasValue ? string.Format("{0}'{1}'", strSeparator, this._TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(ReadyForUseSinceDirty)
          {
              strColumns += string.Format("{0}ReadyForUseSince", strSeparator);
              strInsert += this._ReadyForUseSince.HasValue ? string.Format("{0}'{1}'", strSeparator, this._ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


          if(PreviousDeskullTimeDirty)
          {
              strColumns += string.Format("{0}PreviousDeskullTime", strSeparator);
              strInsert += this._PreviousDeskullTime.HasValue ? string.Format("{0}'{1}'", strSeparator, this._PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strSeparator);
            strSeparator = ",";
          }


            // The column list and value list are closed and joined only after all flags are
            // checked; the text is built even when nothing was flagged and is then dropped by the
            // check below.
            sqlINSERT += strColumns + ")";
            sqlINSERT += strInsert + ")";

					// With no flagged column the half-built text with empty parentheses is dropped
					// and an empty string returned, which Insert treats as nothing to do.
					return strSeparator.Length > 0 ? sqlINSERT : "";
        }

        /// <summary>
        /// Executes CreateInsert's statement and, only when the result reports at least one
        /// affected row, lowers every flag and copies each current value into its _ORIG snapshot so
        /// the record counts as saved. With nothing flagged it returns null without touching the
        /// database; a null or zero-row result leaves flags and snapshots as they were, so the same
        /// statement is produced on the next attempt.
        /// </summary>
        public InsertResults Insert(Database database)
        {
					InsertResults results = null;

          string sqlINSERT = CreateInsert();

            if (sqlINSERT.Length > 0)
            {
								results = database.ExecuteInsert(sqlINSERT);
                
								// Snapshots are refreshed together with the flags so that a later
								// ResetRecord or Update compares against what was just written,
								// not the values loaded earlier.
								if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                    RootIdDirty = false;
                    RootNameDirty = false;
                    LocationIdDirty = false;
                    RootStateIdDirty = false;
                    StateCommentsDirty = false;
                    NeedsAttentionDirty = false;
                    AttentionCommentsDirty = false;
                    SupervisorInstructionsDirty = false;
                    WorkerCommentsDirty = false;
                    SequenceIdDirty = false;
                    SequenceNameDirty = false;
                    StopperRodOpenDirty = false;
                    StopperRodCloseDirty = false;
                    SequenceStateIdDirty = false;
                    HeatsDirty = false;
                    DeskullTimeDirty = false;
                    AimDeskullTimeDirty = false;
                    TundishCarDirty = false;
                    SkullWeightDirty = false;
                    SlagDepthDirty = false;
                    HoldMinutesDirty = false;
                    CasterNameDirty = false;
                    MandrelUsedDirty = false;
                    FirstHeatNameDirty = false;
                    LastHeatNameDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    ComponentsDirty = false;
                    LocationStateIdDirty = false;
                    TundishFinalSinceDirty = false;
                    ReadyForUseSinceDirty = false;
                    PreviousDeskullTimeDirty = false;
                    _RootId_ORIG = _RootId;
                    _RootName_ORIG = _RootName;
                    _LocationId_ORIG = _LocationId;
                    _RootStateId_ORIG = _RootStateId;
                    _StateComments_ORIG = _StateComments;
                    _NeedsAttention_ORIG = _NeedsAttention;
                    _AttentionComments_ORIG = _AttentionComments;
                    _SupervisorInstructions_ORIG = _SupervisorInstructions;
                    _WorkerComments_ORIG = _WorkerComments;
                    _SequenceId_ORIG = _SequenceId;
                    _SequenceName_ORIG = _SequenceName;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _Heats_ORIG = _Heats;
                    _DeskullTime_ORIG = _DeskullTime;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CasterName_ORIG = _CasterName;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _FirstHeatName_ORIG = _FirstHeatName;
                    _LastHeatName_ORIG = _LastHeatName;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _Components_ORIG = _Components;
                    _LocationStateId_ORIG = _LocationStateId;
                    _TundishFinalSince_ORIG = _TundishFinalSince;
                    _ReadyForUseSince_ORIG = _ReadyForUseSince;
                    _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                }
										
            }

						return results;
        }

        /// <summary>
        /// Delegates to Insert(Database) with the stored database, throwing when none was stored.
        /// </summary>
        public InsertResults Insert()
        {
					InsertResults results = null;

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
    /// Builds an UPDATE whose SET list holds every column with a raised flag and returns it without
    /// any WHERE clause, so the database applies it to all rows of vTundish. The record-wide flag
    /// is cleared first and raised again by each flagged column, so when nothing is flagged the
    /// method returns an empty string and leaves Dirty false as a side effect. It reads flags only
    /// and does not compare values with their snapshots.
    /// </summary>
    public string CreateUpdate()
    {
      string sqlUPDATE = "";
      if(dirty)
      {
        // Clearing the flag here is what lets the check at the end tell a record marked dirty with
        // no column flag from one with a real change.
        dirty=false;
        string strSeparator = "";
        string strColumnValue = "";
        sqlUPDATE = "UPDATE vTundish SET ";

        if(RootIdDirty)
        {
          dirty=true;
          strColumnValue = string.Format("{0}RootId = {1}", strSeparator, this._RootId);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(RootNameDirty)
        {
          dirty=true;
					// RootName is tested against the Constants.UNDEFINEDSTRING start value, so
					// assigning that sentinel writes NULL; any value not equal to the sentinel
					// goes through the quote-doubling branch, which writes NULL for a null name
					// and a quoted literal otherwise.
					if(_RootName == Constants.UNDEFINEDSTRING) {
						strColumnValue = string.Format("{0}RootName = NULL", strSeparator, this._RootName);
          } else { 
					  string rootName = RootName?.Replace("'", "''");
						strColumnValue = rootName == null ? string.Format("{0}RootName = NULL", strSeparator) : string.Format("{0}RootName = '{1}'", strSeparator, rootName);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(LocationIdDirty)
        {
          dirty=true;
					// Nullable numbers without a value are written as NULL; with a value, the
					// default formatting yields plain digits, so a LocationId of 12 gives
					// LocationId = 12.
					if(!_LocationId.HasValue) {
						strColumnValue = string.Format("{0}LocationId = NULL", strSeparator, this._LocationId);
          } else { 
					  strColumnValue = string.Format("{0}LocationId = {1}", strSeparator, this._LocationId);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(RootStateIdDirty)
        {
          dirty=true;
					if(!_RootStateId.HasValue) {
						strColumnValue = string.Format("{0}RootStateId = NULL", strSeparator, this._RootStateId);
          } else { 
					  strColumnValue = string.Format("{0}RootStateId = {1}", strSeparator, this._RootStateId);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(StateCommentsDirty)
        {
          dirty=true;
					if(_StateComments == null) {
						strColumnValue = string.Format("{0}StateComments = NULL", strSeparator, this._StateComments);
          } else { 
					  // The null test above guarantees StateComments is non-null here, so Replace
					  // is called directly; single quotes are doubled so the text stays one
					  // literal.
					  string stateComments = StateComments.Replace("'", "''");
						strColumnValue = string.Format("{0}StateComments = '{1}'", strSeparator, stateComments);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(NeedsAttentionDirty)
        {
          dirty=true;
          // NeedsAttention has no NULL case because its field is a plain bool; it is sent as 1 or
          // 0.
          strColumnValue = string.Format("{0}NeedsAttention = {1}", strSeparator, this._NeedsAttention ? 1 : 0);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(AttentionCommentsDirty)
        {
          dirty=true;
					if(_AttentionComments == null) {
						strColumnValue = string.Format("{0}AttentionComments = NULL", strSeparator, this._AttentionComments);
          } else { 
					  string attentionComments = AttentionComments.Replace("'", "''");
						strColumnValue = string.Format("{0}AttentionComments = '{1}'", strSeparator, attentionComments);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SupervisorInstructionsDirty)
        {
          dirty=true;
					if(_SupervisorInstructions == null) {
						strColumnValue = string.Format("{0}SupervisorInstructions = NULL", strSeparator, this._SupervisorInstructions);
          } else { 
					  string supervisorInstructions = SupervisorInstructions.Replace("'", "''");
						strColumnValue = string.Format("{0}SupervisorInstructions = '{1}'", strSeparator, supervisorInstructions);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(WorkerCommentsDirty)
        {
          dirty=true;
					if(_WorkerComments == null) {
						strColumnValue = string.Format("{0}WorkerComments = NULL", strSeparator, this._WorkerComments);
          } else { 
					  string workerComments = WorkerComments.Replace("'", "''");
						strColumnValue = string.Format("{0}WorkerComments = '{1}'", strSeparator, workerComments);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SequenceIdDirty)
        {
          dirty=true;
					if(!_SequenceId.HasValue) {
						strColumnValue = string.Format("{0}SequenceId = NULL", strSeparator, this._SequenceId);
          } else { 
					  strColumnValue = string.Format("{0}SequenceId = {1}", strSeparator, this._SequenceId);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SequenceNameDirty)
        {
          dirty=true;
					if(_SequenceName == null) {
						strColumnValue = string.Format("{0}SequenceName = NULL", strSeparator, this._SequenceName);
          } else { 
					  string sequenceName = SequenceName.Replace("'", "''");
						strColumnValue = string.Format("{0}SequenceName = '{1}'", strSeparator, sequenceName);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(StopperRodOpenDirty)
        {
          dirty=true;
					if(!_StopperRodOpen.HasValue) {
						strColumnValue = string.Format("{0}StopperRodOpen = NULL", strSeparator, this._StopperRodOpen);
          } else { 
					  // Same quoted date text as CreateInsert, so both statements send identical
					  // date strings for the same value.
					  strColumnValue = string.Format("{0}StopperRodOpen = '{1}'", strSeparator, this._StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(StopperRodCloseDirty)
        {
          dirty=true;
					if(!_StopperRodClose.HasValue) {
						strColumnValue = string.Format("{0}StopperRodClose = NULL", strSeparator, this._StopperRodClose);
          } else { 
					  strColumnValue = string.Format("{0}StopperRodClose = '{1}'", strSeparator, this._StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SequenceStateIdDirty)
        {
          dirty=true;
					if(!_SequenceStateId.HasValue) {
						strColumnValue = string.Format("{0}SequenceStateId = NULL", strSeparator, this._SequenceStateId);
          } else { 
					  strColumnValue = string.Format("{0}SequenceStateId = {1}", strSeparator, this._SequenceStateId);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(HeatsDirty)
        {
          dirty=true;
					if(!_Heats.HasValue) {
						strColumnValue = string.Format("{0}Heats = NULL", strSeparator, this._Heats);
          } else { 
					  strColumnValue = string.Format("{0}Heats = {1}", strSeparator, this._Heats);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(DeskullTimeDirty)
        {
          dirty=true;
					if(!_DeskullTime.HasValue) {
						strColumnValue = string.Format("{0}DeskullTime = NULL", strSeparator, this._DeskullTime);
          } else { 
					  strColumnValue = string.Format("{0}DeskullTime = '{1}'", strSeparator, this._DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(AimDeskullTimeDirty)
        {
          dirty=true;
					if(!_AimDeskullTime.HasValue) {
						strColumnValue = string.Format("{0}AimDeskullTime = NULL", strSeparator, this._AimDeskullTime);
          } else { 
					  strColumnValue = string.Format("{0}AimDeskullTime = '{1}'", strSeparator, this._AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(TundishCarDirty)
        {
          dirty=true;
					if(!_TundishCar.HasValue) {
						strColumnValue = string.Format("{0}TundishCar = NULL", strSeparator, this._TundishCar);
          } else { 
					  strColumnValue = string.Format("{0}TundishCar = {1}", strSeparator, this._TundishCar);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SkullWeightDirty)
        {
          dirty=true;
					if(!_SkullWeight.HasValue) {
						strColumnValue = string.Format("{0}SkullWeight = NULL", strSeparator, this._SkullWeight);
          } else { 
					  // Passing CultureInfo.InvariantCulture to string.Format formats the decimal
					  // argument with a dot separator, so a SkullWeight of 3.75 becomes
					  // SkullWeight = 3.75 even where the current culture uses a decimal comma,
					  // which would otherwise split the value inside the SET list.
					  strColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}SkullWeight = {1}", strSeparator, this._SkullWeight);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(SlagDepthDirty)
        {
          dirty=true;
					if(!_SlagDepth.HasValue) {
						strColumnValue = string.Format("{0}SlagDepth = NULL", strSeparator, this._SlagDepth);
          } else { 
					  strColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}SlagDepth = {1}", strSeparator, this._SlagDepth);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(HoldMinutesDirty)
        {
          dirty=true;
					if(!_HoldMinutes.HasValue) {
						strColumnValue = string.Format("{0}HoldMinutes = NULL", strSeparator, this._HoldMinutes);
          } else { 
					  strColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", strSeparator, this._HoldMinutes);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(CasterNameDirty)
        {
          dirty=true;
					if(_CasterName == null) {
						strColumnValue = string.Format("{0}CasterName = NULL", strSeparator, this._CasterName);
          } else { 
					  string casterName = CasterName.Replace("'", "''");
						strColumnValue = string.Format("{0}CasterName = '{1}'", strSeparator, casterName);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(MandrelUsedDirty)
        {
          dirty=true;
					if(!_MandrelUsed.HasValue) {
						strColumnValue = string.Format("{0}MandrelUsed = NULL", strSeparator, this._MandrelUsed);
          } else { 
					  strColumnValue = string.Format("{0}MandrelUsed = {1}", strSeparator, this._MandrelUsed);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(FirstHeatNameDirty)
        {
          dirty=true;
					if(_FirstHeatName == null) {
						strColumnValue = string.Format("{0}FirstHeatName = NULL", strSeparator, this._FirstHeatName);
          } else { 
					  string firstHeatName = FirstHeatName.Replace("'", "''");
						strColumnValue = string.Format("{0}FirstHeatName = '{1}'", strSeparator, firstHeatName);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(LastHeatNameDirty)
        {
          dirty=true;
					if(_LastHeatName == null) {
						strColumnValue = string.Format("{0}LastHeatName = NULL", strSeparator, this._LastHeatName);
          } else { 
					  string lastHeatName = LastHeatName.Replace("'", "''");
						strColumnValue = string.Format("{0}LastHeatName = '{1}'", strSeparator, lastHeatName);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(TaskGroupInstanceIdDirty)
        {
          dirty=true;
					if(!_TaskGroupInstanceId.HasValue) {
						strColumnValue = string.Format("{0}TaskGroupInstanceId = NULL", strSeparator, this._TaskGroupInstanceId);
          } else { 
					  strColumnValue = string.Format("{0}TaskGroupInstanceId = {1}", strSeparator, this._TaskGroupInstanceId);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(ComponentsDirty)
        {
          dirty=true;
					if(_Components == null) {
						strColumnValue = string.Format("{0}Components = NULL", strSeparator, this._Components);
          } else { 
					  string components = Components.Replace("'", "''");
						strColumnValue = string.Format("{0}Components = '{1}'", strSeparator, components);
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        // LocationStateId, like RootId and NeedsAttention, has no NULL branch because its field
        // cannot hold null.
        if(LocationStateIdDirty)
        {
          dirty=true;
          strColumnValue = string.Format("{0}LocationStateId = {1}", strSeparator, this._LocationStateId);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(TundishFinalSinceDirty)
        {
          dirty=true;
					if(!_TundishFinalSince.HasValue) {
						strColumnValue = string.Format("{0}TundishFinalSince = NULL", strSeparator, this._TundishFinalSince);
          } else { 
					  strColumnValue = string.Format("{0}TundishFinalSince = '{1}'", strSeparator, this._TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(ReadyForUseSinceDirty)
        {
          dirty=true;
					if(!_ReadyForUseSince.HasValue) {
						strColumnValue = string.Format("{0}ReadyForUseSince = NULL", strSeparator, this._ReadyForUseSince);
          } else { 
					  strColumnValue = string.Format("{0}ReadyForUseSince = '{1}'", strSeparator, this._ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }
        if(PreviousDeskullTimeDirty)
        {
          dirty=true;
					if(!_PreviousDeskullTime.HasValue) {
						strColumnValue = string.Format("{0}PreviousDeskullTime = NULL", strSeparator, this._PreviousDeskullTime);
          } else { 
					  strColumnValue = string.Format("{0}PreviousDeskullTime = '{1}'", strSeparator, this._PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					} 
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        }

      }

			// When no column flag was found, dirty is still false from the reset at the top, and
			// the partial "UPDATE vTundish SET " text is replaced by an empty string; a record
			// that was never dirty skips the block and also returns empty.
			if (!dirty) {
				sqlUPDATE = "";
			}

      return sqlUPDATE;
      }

      /// <summary>
      /// Runs CreateUpdate's statement and reports whether the database changed at least one row.
      /// When there is nothing to send it returns true without a database call. On success it
      /// lowers every flag and refreshes every snapshot; on a zero-row result flags and snapshots
      /// stay as they were, so the same SET list is produced next time.
      /// </summary>
      public Boolean UpdateNoWhereClause(Database database)
      {
        Boolean results = true;

        string sqlUPDATE = CreateUpdate();

				if (sqlUPDATE.Length > 0) {
        	results = (database.ExecuteUpdate(sqlUPDATE) > 0);

					if (results)
					{
						dirty=false;
            RootIdDirty = false;
            RootNameDirty = false;
            LocationIdDirty = false;
            RootStateIdDirty = false;
            StateCommentsDirty = false;
            NeedsAttentionDirty = false;
            AttentionCommentsDirty = false;
            SupervisorInstructionsDirty = false;
            WorkerCommentsDirty = false;
            SequenceIdDirty = false;
            SequenceNameDirty = false;
            StopperRodOpenDirty = false;
            StopperRodCloseDirty = false;
            SequenceStateIdDirty = false;
            HeatsDirty = false;
            DeskullTimeDirty = false;
            AimDeskullTimeDirty = false;
            TundishCarDirty = false;
            SkullWeightDirty = false;
            SlagDepthDirty = false;
            HoldMinutesDirty = false;
            CasterNameDirty = false;
            MandrelUsedDirty = false;
            FirstHeatNameDirty = false;
            LastHeatNameDirty = false;
            TaskGroupInstanceIdDirty = false;
            ComponentsDirty = false;
            LocationStateIdDirty = false;
            TundishFinalSinceDirty = false;
            ReadyForUseSinceDirty = false;
            PreviousDeskullTimeDirty = false;
            _RootId_ORIG = _RootId;
            _RootName_ORIG = _RootName;
            _LocationId_ORIG = _LocationId;
            _RootStateId_ORIG = _RootStateId;
            _StateComments_ORIG = _StateComments;
            _NeedsAttention_ORIG = _NeedsAttention;
            _AttentionComments_ORIG = _AttentionComments;
            _SupervisorInstructions_ORIG = _SupervisorInstructions;
            _WorkerComments_ORIG = _WorkerComments;
            _SequenceId_ORIG = _SequenceId;
            _SequenceName_ORIG = _SequenceName;
            _StopperRodOpen_ORIG = _StopperRodOpen;
            _StopperRodClose_ORIG = _StopperRodClose;
            _SequenceStateId_ORIG = _SequenceStateId;
            _Heats_ORIG = _Heats;
            _DeskullTime_ORIG = _DeskullTime;
            _AimDeskullTime_ORIG = _AimDeskullTime;
            _TundishCar_ORIG = _TundishCar;
            _SkullWeight_ORIG = _SkullWeight;
            _SlagDepth_ORIG = _SlagDepth;
            _HoldMinutes_ORIG = _HoldMinutes;
            _CasterName_ORIG = _CasterName;
            _MandrelUsed_ORIG = _MandrelUsed;
            _FirstHeatName_ORIG = _FirstHeatName;
            _LastHeatName_ORIG = _LastHeatName;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _Components_ORIG = _Components;
            _LocationStateId_ORIG = _LocationStateId;
            _TundishFinalSince_ORIG = _TundishFinalSince;
            _ReadyForUseSince_ORIG = _ReadyForUseSince;
            _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
    				}
				}
        return results;
      }

      /// <summary>
      /// Forwards to UpdateNoWhereClause(Database) using mySQLObject, raising an Exception when the
      /// record holds no database.
      /// </summary>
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
      /// Builds and runs an UPDATE whose SET list holds each column whose current value differs
      /// from its _ORIG snapshot, ignoring the flags, then appends where after a single space, so
      /// where must carry its own WHERE keyword, unlike the static Delete, which adds it. Example:
      /// after loading a row and setting Heats from 4 to 5, where "WHERE RootId = 7" gives UPDATE
      /// vTundish SET Heats = 5 WHERE RootId = 7. It returns true without a database call when
      /// nothing differs, and it never lowers flags or refreshes snapshots, so a later call sends
      /// the same columns again.
      /// </summary>
      public Boolean Update(Database database, string where)
      {
        Boolean results = true;

				string sqlUPDATE = "";
        string strSeparator = "";
        string strColumnValue = "";
				sqlUPDATE = "UPDATE vTundish SET ";

				// Because the comparison is by value, setting a property back to its loaded value
				// removes it from this statement even though its flag stays raised; nullable
				// comparisons treat two nulls as equal and null against a number as a difference.
				if(this._RootId != this._RootId_ORIG) { 
					strColumnValue = string.Format("{0}RootId = {1}", strSeparator, this._RootId);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				// There is no Constants.UNDEFINEDSTRING test here as there is in CreateUpdate;
				// only a null name is written as NULL, and string != compares text content, not
				// references.
				if(this._RootName != this._RootName_ORIG) { 
					string rootName = RootName?.Replace("'", "''");
					strColumnValue = rootName == null ? string.Format("{0}RootName = NULL", strSeparator) : string.Format("{0}RootName = '{1}'", strSeparator, rootName);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._LocationId != this._LocationId_ORIG) { 
          // For nullable ints, ?. and ?? produce either the digits or the word NULL, so one format
          // string covers both cases.
          strColumnValue = string.Format("{0}LocationId = {1}", strSeparator, this._LocationId?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._RootStateId != this._RootStateId_ORIG) { 
          strColumnValue = string.Format("{0}RootStateId = {1}", strSeparator, this._RootStateId?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._StateComments != this._StateComments_ORIG) { 
					string stateComments = StateComments?.Replace("'", "''");
					strColumnValue = stateComments == null ? string.Format("{0}StateComments = NULL", strSeparator) : string.Format("{0}StateComments = '{1}'", strSeparator, stateComments);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._NeedsAttention != this._NeedsAttention_ORIG) { 
          strColumnValue = string.Format("{0}NeedsAttention = {1}", strSeparator, this._NeedsAttention ? 1 : 0);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._AttentionComments != this._AttentionComments_ORIG) { 
					string attentionComments = AttentionComments?.Replace("'", "''");
					strColumnValue = attentionComments == null ? string.Format("{0}AttentionComments = NULL", strSeparator) : string.Format("{0}AttentionComments = '{1}'", strSeparator, attentionComments);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SupervisorInstructions != this._SupervisorInstructions_ORIG) { 
					string supervisorInstructions = SupervisorInstructions?.Replace("'", "''");
					strColumnValue = supervisorInstructions == null ? string.Format("{0}SupervisorInstructions = NULL", strSeparator) : string.Format("{0}SupervisorInstructions = '{1}'", strSeparator, supervisorInstructions);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._WorkerComments != this._WorkerComments_ORIG) { 
					string workerComments = WorkerComments?.Replace("'", "''");
					strColumnValue = workerComments == null ? string.Format("{0}WorkerComments = NULL", strSeparator) : string.Format("{0}WorkerComments = '{1}'", strSeparator, workerComments);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SequenceId != this._SequenceId_ORIG) { 
          strColumnValue = string.Format("{0}SequenceId = {1}", strSeparator, this._SequenceId?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SequenceName != this._SequenceName_ORIG) { 
					string sequenceName = SequenceName?.Replace("'", "''");
					strColumnValue = sequenceName == null ? string.Format("{0}SequenceName = NULL", strSeparator) : string.Format("{0}SequenceName = '{1}'", strSeparator, sequenceName);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._StopperRodOpen != this._StopperRodOpen_ORIG) { 
          strColumnValue = this._StopperRodOpen.HasValue ? string.Format("{0}StopperRodOpen = '{1}'", strSeparator, this._StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}StopperRodOpen = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._StopperRodClose != this._StopperRodClose_ORIG) { 
          strColumnValue = this._StopperRodClose.HasValue ? string.Format("{0}StopperRodClose = '{1}'", strSeparator, this._StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}StopperRodClose = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SequenceStateId != this._SequenceStateId_ORIG) { 
          strColumnValue = string.Format("{0}SequenceStateId = {1}", strSeparator, this._SequenceStateId?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._Heats != this._Heats_ORIG) { 
          strColumnValue = string.Format("{0}Heats = {1}", strSeparator, this._Heats?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._DeskullTime != this._DeskullTime_ORIG) { 
          strColumnValue = this._DeskullTime.HasValue ? string.Format("{0}DeskullTime = '{1}'", strSeparator, this._DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DeskullTime = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._AimDeskullTime != this._AimDeskullTime_ORIG) { 
          strColumnValue = this._AimDeskullTime.HasValue ? string.Format("{0}AimDeskullTime = '{1}'", strSeparator, this._AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}AimDeskullTime = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._TundishCar != this._TundishCar_ORIG) { 
          strColumnValue = string.Format("{0}TundishCar = {1}", strSeparator, this._TundishCar?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SkullWeight != this._SkullWeight_ORIG) { 
          // ToString with the invariant culture keeps a dot as the decimal separator, matching
          // CreateInsert and CreateUpdate.
          strColumnValue = string.Format("{0}SkullWeight = {1}", strSeparator, this._SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._SlagDepth != this._SlagDepth_ORIG) { 
          strColumnValue = string.Format("{0}SlagDepth = {1}", strSeparator, this._SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._HoldMinutes != this._HoldMinutes_ORIG) { 
          strColumnValue = string.Format("{0}HoldMinutes = {1}", strSeparator, this._HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._CasterName != this._CasterName_ORIG) { 
					string casterName = CasterName?.Replace("'", "''");
					strColumnValue = casterName == null ? string.Format("{0}CasterName = NULL", strSeparator) : string.Format("{0}CasterName = '{1}'", strSeparator, casterName);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._MandrelUsed != this._MandrelUsed_ORIG) { 
          strColumnValue = string.Format("{0}MandrelUsed = {1}", strSeparator, this._MandrelUsed?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._FirstHeatName != this._FirstHeatName_ORIG) { 
					string firstHeatName = FirstHeatName?.Replace("'", "''");
					strColumnValue = firstHeatName == null ? string.Format("{0}FirstHeatName = NULL", strSeparator) : string.Format("{0}FirstHeatName = '{1}'", strSeparator, firstHeatName);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._LastHeatName != this._LastHeatName_ORIG) { 
					string lastHeatName = LastHeatName?.Replace("'", "''");
					strColumnValue = lastHeatName == null ? string.Format("{0}LastHeatName = NULL", strSeparator) : string.Format("{0}LastHeatName = '{1}'", strSeparator, lastHeatName);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG) { 
          strColumnValue = string.Format("{0}TaskGroupInstanceId = {1}", strSeparator, this._TaskGroupInstanceId?.ToString() ?? "NULL");
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._Components != this._Components_ORIG) { 
					string components = Components?.Replace("'", "''");
					strColumnValue = components == null ? string.Format("{0}Components = NULL", strSeparator) : string.Format("{0}Components = '{1}'", strSeparator, components);
					strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._LocationStateId != this._LocationStateId_ORIG) { 
          strColumnValue = string.Format("{0}LocationStateId = {1}", strSeparator, this._LocationStateId);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._TundishFinalSince != this._TundishFinalSince_ORIG) { 
          strColumnValue = this._TundishFinalSince.HasValue ? string.Format("{0}TundishFinalSince = '{1}'", strSeparator, this._TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}TundishFinalSince = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._ReadyForUseSince != this._ReadyForUseSince_ORIG) { 
          strColumnValue = this._ReadyForUseSince.HasValue ? string.Format("{0}ReadyForUseSince = '{1}'", strSeparator, this._ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ReadyForUseSince = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 
				if(this._PreviousDeskullTime != this._PreviousDeskullTime_ORIG) { 
          strColumnValue = this._PreviousDeskullTime.HasValue ? string.Format("{0}PreviousDeskullTime = '{1}'", strSeparator, this._PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}PreviousDeskullTime = NULL", strSeparator);
          strSeparator = ",";
          sqlUPDATE += strColumnValue;
        } 

				// The where text is appended even when the SET list is empty; the statement is
				// then simply not executed because of the separator check below.
				sqlUPDATE += " " + where;

				// strSeparator is still empty only when no column differed, in which case the
				// method returns its initial true without running anything.
				if (strSeparator.Length > 0) {
        	results = (database.ExecuteUpdate(sqlUPDATE) > 0);
    		}

        return results;
      }


      /// <summary>
      /// Chooses between insert and update by counting all rows of vTundish: with zero rows the
      /// flagged columns are inserted, otherwise UpdateNoWhereClause rewrites every row with them.
      /// The update path wraps its outcome as InsertResults(1) or InsertResults(0) so both paths
      /// return the same type, and it reports 1 also when nothing was flagged, because
      /// UpdateNoWhereClause returns true then. The insert path returns null when nothing was
      /// flagged, since Insert skips the database in that case.
      /// </summary>
      public InsertResults InsertOrUpdateNoWhereClause(Database database)
      {
        InsertResults results = null;

        bool isInsert = true;

        string sqlGet = string.Format("SELECT COUNT(*) FROM vTundish ");

        DataTable table = database.ExecuteSelect(sqlGet);
        // If the COUNT query returns no row at all, isInsert keeps its true default and the record
        // is inserted.
        if (table.Rows.Count > 0)
        {
          // COUNT(*) comes back as a boxed value in the first cell; Convert.ToInt32 turns it into
          // an int, and a count of 0 selects the insert path.
          isInsert = Convert.ToInt32(table.Rows[0][0]) == 0;
        }

        if (isInsert)
        {
          results = Insert(database);

					results?.IdentityValid();

          if (results != null && results.RowCount > 0) {
						dirty=false;
					} 
        }
        else
        {
          if (UpdateNoWhereClause(database))
          {
						// A successful UpdateNoWhereClause has already cleared flags and refreshed
						// snapshots, so only the result object and the record-wide flag are set
						// here.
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

      /// <summary>
      /// Runs InsertOrUpdateNoWhereClause(Database) on the record's own database; without one it
      /// throws instead of choosing a path.
      /// </summary>
      public InsertResults InsertOrUpdateNoWhereClause()
      {
        InsertResults results = null;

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

      /// <summary>
      /// No key columns are listed for vTundish: strKeys starts empty and nothing adds to it, so
      /// every call raises the exception below and the DELETE text is never returned.
      /// </summary>
      public string CreateDelete()
      {
        string sqlDELETE = "DELETE FROM vTundish ";

						string strKeys = "";

						if (strKeys.Length == 0){
							throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
						}
					
        return sqlDELETE;
      }


      /// <summary>
      /// Runs CreateDelete's text against the given database; any exception from CreateDelete
      /// passes to the caller, and a completed delete counts as true only when at least one row was
      /// removed.
      /// </summary>
      public Boolean DeleteNoWhereClause(Database database)
      {
        Boolean results = true;

				string sqlDELETE = CreateDelete();

				if (sqlDELETE.Length > 0) {
        	results = (database.ExecuteDelete(sqlDELETE) > 0);
    		}

        return results;
      }

      /// <summary>
      /// Uses the stored database for DeleteNoWhereClause(Database), so it shares that method's
      /// behaviour and throws first when no database is stored.
      /// </summary>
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


      /// <summary>
      /// Deletes the rows matching where, which is placed after the WHERE keyword this method adds,
      /// so pass only the condition, for example RootId = 7, unlike Update, which expects the
      /// keyword in its where text. The condition is raw SQL text. Returns true when at least one
      /// row was deleted and false when none matched.
      /// </summary>
      public static Boolean Delete(Database database, string where)
      {
        Boolean results = true;

        string sqlDELETE = string.Format("DELETE FROM vTundish WHERE {0}", where);

				if (sqlDELETE.Length > 0) {
        	results = (database.ExecuteDelete(sqlDELETE) > 0);
    		}

        return results;
      }


      /// <summary>
      /// Instance form of the static Delete using the stored database; it ignores this record's
      /// values and deletes whatever the where condition selects.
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

		  /// <summary>
		  /// Selects only the listed columns, optionally filtered by where, and wraps each row with
		  /// the database attached. Columns left out of columnList keep their initial values,
		  /// because ResolveColumns falls back to direct names when the table has 31 columns or
		  /// fewer and the constructor skips names the table lacks. Example: columnList "RootId,
		  /// Heats" fills RootId and Heats and leaves RootName at Constants.UNDEFINEDSTRING.
		  /// </summary>
		  public static List<vTundish> SelectSpecificColumns(Database db, string columnList, string where = "")
		  {
			// Construct the SQL query dynamically based on the columns to be fetched
			  string query = "SELECT " + columnList + " FROM vTundish";

			// Add the WHERE clause if needed
			  	if (!string.IsNullOrEmpty(where))
			  	{
					// where is the condition only; this method adds the WHERE keyword, matching
					// the static Delete rather than Update.
					query += " WHERE " + where;
			  	}

			  	DataTable table = db.ExecuteSelect(query);

		  	List<vTundish> collection = new List<vTundish>();
			  	foreach (DataRow row in table.Rows)
			  	{
				  	// No aliases are passed, so params supplies an empty array and GetAlias
				  	// returns every name unchanged.
				  	vTundish record = new vTundish(db, row);  // Initialize Tundish record from DataRow
				  	collection.Add(record);
			  	}
	
			  	return collection;
			}
    }
}
