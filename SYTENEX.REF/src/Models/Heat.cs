/*
 * Maps one row of the Heat table to an object that tracks changes to each of its 33 columns, and
 * builds the SQL text to read, insert, update and delete that row. Each column has a current
 * backing field, an _ORIG baseline and a per-column dirty flag; each property setter changes the
 * value and raises both the column flag and the object-wide dirty flag. Rows come in through the
 * DataRow constructors, whose column lookup comes from ResolveColumns and GetAlias, and the static
 * Select methods wrap those constructors. CreateInsert and CreateUpdate emit only flagged columns,
 * and a successful Insert or Update copies current values into the baselines and clears every
 * flag. The parameterless Insert, Update, InsertOrUpdate and Delete overloads use a database
 * handle stored by a constructor or a Select method, and throw when there is none.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Data;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Database;
using System.Globalization;

namespace SYTENEX.REF.Models
{
  public class Heat
  {
    /// <summary>
    /// Declared limits for the name columns. The HeatName, EAFName and LMFName setters pass the
    /// literal 50 to Left rather than reading these fields, so a change here has to be repeated in
    /// the setters to take effect.
    /// </summary>
    public static readonly int HeatNameMaxLength = 50;
    public static readonly int EAFNameMaxLength = 50;
    public static readonly int LMFNameMaxLength = 50;
    /// <summary>
    /// Matches the literal 4 in the CasterName setter, which is shorter than the 50 used by the
    /// other name setters.
    /// </summary>
    public static readonly int CasterNameMaxLength = 4;

    /// <summary>
    /// Column names in the order ResolveColumns expects them as a consecutive run in a wider result
    /// set; the count of 33 entries is also the width above which that scan is tried. Each entry is
    /// a key that the DataRow constructors look up with TryGetValue, so renaming one here without
    /// renaming the matching key breaks the lookup for that field.
    /// </summary>
    private string[] ColumnNames = new string[] { "HeatId", "HeatName", "EAFName", "EAFStartTime", "LadleId", "TapStartTime", "CasterCode", "SequenceId", "HeatInSequence", "LadleOpenTime", "LadleCloseTime", "FinishedTime", "IsDumped", "ReladledToHeatId", "ReladledFromHeatId", "StirPerformanceId", "LadleOpenTypeId", "StirMinutes1", "StirMinutes2", "LanceMinutes", "ArcMinutes", "TapTemperature", "ServiceLocationId", "SortOrder", "LMFName", "DrainHeat", "DrainLadle", "Hidden", "HeatStateId", "CasterName", "StirMinutes", "HoldMinutes", "CastMinutes" };

    /// <summary>
    /// Object-wide change flag raised by every property setter. CreateUpdate recomputes it from the
    /// per-column flags, and ResetRecord, a successful Insert or Update(database) and
    /// InsertOrUpdate clear it.
    /// </summary>
    private bool dirty;

    /// <summary>
    /// Read-only from outside; the only way to lower it is through ResetRecord, a successful save,
    /// or a CreateUpdate call that finds no flagged column.
    /// </summary>
    public bool Dirty
    {
      get { return this.dirty; }
    }

    /// <summary>
    /// Only stored by this class: ResetRecord clears it, and no method here deletes a row or
    /// changes behaviour because it is set.
    /// </summary>
    private bool markForDelete;

    public bool MarkForDelete
    {
      get { return this.markForDelete; }
      // Setting this flag does not raise dirty, so it never causes CreateUpdate to produce a
      // statement.
      set { this.markForDelete = value; }
    }

    /// <summary>
    /// Database handle used by the parameterless Insert, Update, InsertOrUpdate and Delete
    /// overloads. It is set by the database constructors, the copy constructor and the static
    /// Select methods, and left null by the other constructors.
    /// </summary>
    private CommonLibrary.Database.Database mySQLObject;

    /// <summary>
    /// HeatId has a current value, a baseline and a change flag like every column, but the baseline
    /// also serves as the key in the WHERE clause of CreateUpdate and CreateDelete, so after HeatId
    /// is changed those statements still target the row it was loaded from.
    /// </summary>
    private int _HeatId = Constants.UNDEFINEDINT;
    private int _HeatId_ORIG = Constants.UNDEFINEDINT;
    private bool HeatIdDirty;

    public int HeatId
    {
      get { return _HeatId; }
      // Any assignment raises the flags, even of the value already held, so CreateInsert and
      // CreateUpdate will write the column; only Update(database, where) compares against the
      // baseline instead.
      set { _HeatId = value; dirty = true; this.HeatIdDirty = true; }
    }
    private string _HeatName = Constants.UNDEFINEDSTRING;
    private string _HeatName_ORIG = Constants.UNDEFINEDSTRING;
    private bool HeatNameDirty;

    public string HeatName
    {
      get { return _HeatName; }
      // The value goes through the Left extension with 50 before it is stored; the DataRow
      // constructors assign the backing field directly, so loaded names skip this step.
      set { _HeatName = value.Left(50); dirty = true; this.HeatNameDirty = true; }
    }
    /// <summary>
    /// _EAFName starts as null, while _HeatName starts at Constants.UNDEFINEDSTRING. CreateUpdate
    /// tests HeatName against that constant but tests EAFName, LMFName and CasterName against null
    /// when deciding whether to write NULL.
    /// </summary>
    private string _EAFName;
    private string _EAFName_ORIG;
    private bool EAFNameDirty;

    public string EAFName
    {
      get { return _EAFName; }
      set { _EAFName = value.Left(50); dirty = true; this.EAFNameDirty = true; }
    }
    /// <summary>
    /// Date and time columns are nullable; every statement builder writes a present value as quoted
    /// text in yyyy-MM-dd'T'HH:mm:ss.fff under the invariant culture, and an empty one as NULL.
    /// </summary>
    private DateTime? _EAFStartTime;
    private DateTime? _EAFStartTime_ORIG;
    private bool EAFStartTimeDirty;

    public DateTime? EAFStartTime
    {
      get { return _EAFStartTime; }
      set { _EAFStartTime = value; dirty = true; this.EAFStartTimeDirty = true; }
    }
    /// <summary>
    /// Nullable int columns are written by boxing: (object)_LadleId is null when the value is
    /// empty, so the ?? in the builders turns it into the text NULL, and otherwise the number is
    /// formatted as it stands.
    /// </summary>
    private int? _LadleId;
    private int? _LadleId_ORIG;
    private bool LadleIdDirty;

    public int? LadleId
    {
      get { return _LadleId; }
      set { _LadleId = value; dirty = true; this.LadleIdDirty = true; }
    }
    private DateTime? _TapStartTime;
    private DateTime? _TapStartTime_ORIG;
    private bool TapStartTimeDirty;

    public DateTime? TapStartTime
    {
      get { return _TapStartTime; }
      set { _TapStartTime = value; dirty = true; this.TapStartTimeDirty = true; }
    }
    private int? _CasterCode;
    private int? _CasterCode_ORIG;
    private bool CasterCodeDirty;

    public int? CasterCode
    {
      get { return _CasterCode; }
      set { _CasterCode = value; dirty = true; this.CasterCodeDirty = true; }
    }
    private int? _SequenceId;
    private int? _SequenceId_ORIG;
    private bool SequenceIdDirty;

    public int? SequenceId
    {
      get { return _SequenceId; }
      set { _SequenceId = value; dirty = true; this.SequenceIdDirty = true; }
    }
    private int? _HeatInSequence;
    private int? _HeatInSequence_ORIG;
    private bool HeatInSequenceDirty;

    public int? HeatInSequence
    {
      get { return _HeatInSequence; }
      set { _HeatInSequence = value; dirty = true; this.HeatInSequenceDirty = true; }
    }
    private DateTime? _LadleOpenTime;
    private DateTime? _LadleOpenTime_ORIG;
    private bool LadleOpenTimeDirty;

    public DateTime? LadleOpenTime
    {
      get { return _LadleOpenTime; }
      set { _LadleOpenTime = value; dirty = true; this.LadleOpenTimeDirty = true; }
    }
    private DateTime? _LadleCloseTime;
    private DateTime? _LadleCloseTime_ORIG;
    private bool LadleCloseTimeDirty;

    public DateTime? LadleCloseTime
    {
      get { return _LadleCloseTime; }
      set { _LadleCloseTime = value; dirty = true; this.LadleCloseTimeDirty = true; }
    }
    private DateTime? _FinishedTime;
    private DateTime? _FinishedTime_ORIG;
    private bool FinishedTimeDirty;

    public DateTime? FinishedTime
    {
      get { return _FinishedTime; }
      set { _FinishedTime = value; dirty = true; this.FinishedTimeDirty = true; }
    }
    /// <summary>
    /// Non-nullable flag, always written as 1 or 0; the DataRow constructors read it with
    /// Field&lt;bool&gt;, so the source column must hold a non-null value.
    /// </summary>
    private bool _IsDumped;
    private bool _IsDumped_ORIG;
    private bool IsDumpedDirty;

    public bool IsDumped
    {
      get { return _IsDumped; }
      set { _IsDumped = value; dirty = true; this.IsDumpedDirty = true; }
    }
    private int? _ReladledToHeatId;
    private int? _ReladledToHeatId_ORIG;
    private bool ReladledToHeatIdDirty;

    public int? ReladledToHeatId
    {
      get { return _ReladledToHeatId; }
      set { _ReladledToHeatId = value; dirty = true; this.ReladledToHeatIdDirty = true; }
    }
    private int? _ReladledFromHeatId;
    private int? _ReladledFromHeatId_ORIG;
    private bool ReladledFromHeatIdDirty;

    public int? ReladledFromHeatId
    {
      get { return _ReladledFromHeatId; }
      set { _ReladledFromHeatId = value; dirty = true; this.ReladledFromHeatIdDirty = true; }
    }
    private int? _StirPerformanceId;
    private int? _StirPerformanceId_ORIG;
    private bool StirPerformanceIdDirty;

    public int? StirPerformanceId
    {
      get { return _StirPerformanceId; }
      set { _StirPerformanceId = value; dirty = true; this.StirPerformanceIdDirty = true; }
    }
    private int? _LadleOpenTypeId;
    private int? _LadleOpenTypeId_ORIG;
    private bool LadleOpenTypeIdDirty;

    public int? LadleOpenTypeId
    {
      get { return _LadleOpenTypeId; }
      set { _LadleOpenTypeId = value; dirty = true; this.LadleOpenTypeIdDirty = true; }
    }
    /// <summary>
    /// Minute and temperature columns are decimal? and are formatted with the invariant culture in
    /// every builder, so 12.5 is written as 12.5 even when the current culture uses a comma as
    /// decimal separator.
    /// </summary>
    private decimal? _StirMinutes1;
    private decimal? _StirMinutes1_ORIG;
    private bool StirMinutes1Dirty;

    public decimal? StirMinutes1
    {
      get { return _StirMinutes1; }
      set { _StirMinutes1 = value; dirty = true; this.StirMinutes1Dirty = true; }
    }
    private decimal? _StirMinutes2;
    private decimal? _StirMinutes2_ORIG;
    private bool StirMinutes2Dirty;

    public decimal? StirMinutes2
    {
      get { return _StirMinutes2; }
      set { _StirMinutes2 = value; dirty = true; this.StirMinutes2Dirty = true; }
    }
    private decimal? _LanceMinutes;
    private decimal? _LanceMinutes_ORIG;
    private bool LanceMinutesDirty;

    public decimal? LanceMinutes
    {
      get { return _LanceMinutes; }
      set { _LanceMinutes = value; dirty = true; this.LanceMinutesDirty = true; }
    }
    private decimal? _ArcMinutes;
    private decimal? _ArcMinutes_ORIG;
    private bool ArcMinutesDirty;

    public decimal? ArcMinutes
    {
      get { return _ArcMinutes; }
      set { _ArcMinutes = value; dirty = true; this.ArcMinutesDirty = true; }
    }
    private decimal? _TapTemperature;
    private decimal? _TapTemperature_ORIG;
    private bool TapTemperatureDirty;

    public decimal? TapTemperature
    {
      get { return _TapTemperature; }
      set { _TapTemperature = value; dirty = true; this.TapTemperatureDirty = true; }
    }
    private int? _ServiceLocationId;
    private int? _ServiceLocationId_ORIG;
    private bool ServiceLocationIdDirty;

    public int? ServiceLocationId
    {
      get { return _ServiceLocationId; }
      set { _ServiceLocationId = value; dirty = true; this.ServiceLocationIdDirty = true; }
    }
    private int? _SortOrder;
    private int? _SortOrder_ORIG;
    private bool SortOrderDirty;

    public int? SortOrder
    {
      get { return _SortOrder; }
      set { _SortOrder = value; dirty = true; this.SortOrderDirty = true; }
    }
    private string _LMFName;
    private string _LMFName_ORIG;
    private bool LMFNameDirty;

    public string LMFName
    {
      get { return _LMFName; }
      set { _LMFName = value.Left(50); dirty = true; this.LMFNameDirty = true; }
    }
    /// <summary>
    /// Nullable flag: CreateUpdate writes NULL when it has no value, but CreateInsert and
    /// Update(database, where) write 0 in that case because they test == true, which is false for
    /// null.
    /// </summary>
    private bool? _DrainHeat;
    private bool? _DrainHeat_ORIG;
    private bool DrainHeatDirty;

    public bool? DrainHeat
    {
      get { return _DrainHeat; }
      set { _DrainHeat = value; dirty = true; this.DrainHeatDirty = true; }
    }
    private bool? _DrainLadle;
    private bool? _DrainLadle_ORIG;
    private bool DrainLadleDirty;

    public bool? DrainLadle
    {
      get { return _DrainLadle; }
      set { _DrainLadle = value; dirty = true; this.DrainLadleDirty = true; }
    }
    private bool _Hidden;
    private bool _Hidden_ORIG;
    private bool HiddenDirty;

    public bool Hidden
    {
      get { return _Hidden; }
      set { _Hidden = value; dirty = true; this.HiddenDirty = true; }
    }
    /// <summary>
    /// Starts at Constants.UNDEFINEDINT like HeatId, is read with Field&lt;int&gt; so a loaded row
    /// must carry a value, and is written without any NULL branch.
    /// </summary>
    private int _HeatStateId = Constants.UNDEFINEDINT;
    private int _HeatStateId_ORIG = Constants.UNDEFINEDINT;
    private bool HeatStateIdDirty;

    public int HeatStateId
    {
      get { return _HeatStateId; }
      set { _HeatStateId = value; dirty = true; this.HeatStateIdDirty = true; }
    }
    private string _CasterName;
    private string _CasterName_ORIG;
    private bool CasterNameDirty;

    public string CasterName
    {
      get { return _CasterName; }
      // Uses Left with 4, in line with CasterNameMaxLength, instead of the 50 used by the other
      // name setters.
      set { _CasterName = value.Left(4); dirty = true; this.CasterNameDirty = true; }
    }
    private decimal? _StirMinutes;
    private decimal? _StirMinutes_ORIG;
    private bool StirMinutesDirty;

    public decimal? StirMinutes
    {
      get { return _StirMinutes; }
      set { _StirMinutes = value; dirty = true; this.StirMinutesDirty = true; }
    }
    private decimal? _HoldMinutes;
    private decimal? _HoldMinutes_ORIG;
    private bool HoldMinutesDirty;

    public decimal? HoldMinutes
    {
      get { return _HoldMinutes; }
      set { _HoldMinutes = value; dirty = true; this.HoldMinutesDirty = true; }
    }
    private decimal? _CastMinutes;
    private decimal? _CastMinutes_ORIG;
    private bool CastMinutesDirty;

    public decimal? CastMinutes
    {
      get { return _CastMinutes; }
      set { _CastMinutes = value; dirty = true; this.CastMinutesDirty = true; }
    }

    /// <summary>
    /// Discards unsaved edits by copying each _ORIG baseline back into its field and clearing every
    /// column flag, dirty and markForDelete. Example: a row loaded with HeatName "H1" is given
    /// "H2"; after this call HeatName is "H1" again and CreateUpdate returns an empty string. The
    /// database handle is kept.
    /// </summary>
    public void ResetRecord()
    {
      // Baselines come from the constructors or from the last successful Insert or
      // Update(database); on an object built without a row they are the initial defaults, so a
      // reset undoes every assignment made since construction.
      this._HeatId = this._HeatId_ORIG;
      this.HeatIdDirty = false;
      this._HeatName = this._HeatName_ORIG;
      this.HeatNameDirty = false;
      this._EAFName = this._EAFName_ORIG;
      this.EAFNameDirty = false;
      this._EAFStartTime = this._EAFStartTime_ORIG;
      this.EAFStartTimeDirty = false;
      this._LadleId = this._LadleId_ORIG;
      this.LadleIdDirty = false;
      this._TapStartTime = this._TapStartTime_ORIG;
      this.TapStartTimeDirty = false;
      this._CasterCode = this._CasterCode_ORIG;
      this.CasterCodeDirty = false;
      this._SequenceId = this._SequenceId_ORIG;
      this.SequenceIdDirty = false;
      this._HeatInSequence = this._HeatInSequence_ORIG;
      this.HeatInSequenceDirty = false;
      this._LadleOpenTime = this._LadleOpenTime_ORIG;
      this.LadleOpenTimeDirty = false;
      this._LadleCloseTime = this._LadleCloseTime_ORIG;
      this.LadleCloseTimeDirty = false;
      this._FinishedTime = this._FinishedTime_ORIG;
      this.FinishedTimeDirty = false;
      this._IsDumped = this._IsDumped_ORIG;
      this.IsDumpedDirty = false;
      this._ReladledToHeatId = this._ReladledToHeatId_ORIG;
      this.ReladledToHeatIdDirty = false;
      this._ReladledFromHeatId = this._ReladledFromHeatId_ORIG;
      this.ReladledFromHeatIdDirty = false;
      this._StirPerformanceId = this._StirPerformanceId_ORIG;
      this.StirPerformanceIdDirty = false;
      this._LadleOpenTypeId = this._LadleOpenTypeId_ORIG;
      this.LadleOpenTypeIdDirty = false;
      this._StirMinutes1 = this._StirMinutes1_ORIG;
      this.StirMinutes1Dirty = false;
      this._StirMinutes2 = this._StirMinutes2_ORIG;
      this.StirMinutes2Dirty = false;
      this._LanceMinutes = this._LanceMinutes_ORIG;
      this.LanceMinutesDirty = false;
      this._ArcMinutes = this._ArcMinutes_ORIG;
      this.ArcMinutesDirty = false;
      this._TapTemperature = this._TapTemperature_ORIG;
      this.TapTemperatureDirty = false;
      this._ServiceLocationId = this._ServiceLocationId_ORIG;
      this.ServiceLocationIdDirty = false;
      this._SortOrder = this._SortOrder_ORIG;
      this.SortOrderDirty = false;
      this._LMFName = this._LMFName_ORIG;
      this.LMFNameDirty = false;
      this._DrainHeat = this._DrainHeat_ORIG;
      this.DrainHeatDirty = false;
      this._DrainLadle = this._DrainLadle_ORIG;
      this.DrainLadleDirty = false;
      this._Hidden = this._Hidden_ORIG;
      this.HiddenDirty = false;
      this._HeatStateId = this._HeatStateId_ORIG;
      this.HeatStateIdDirty = false;
      this._CasterName = this._CasterName_ORIG;
      this.CasterNameDirty = false;
      this._StirMinutes = this._StirMinutes_ORIG;
      this.StirMinutesDirty = false;
      this._HoldMinutes = this._HoldMinutes_ORIG;
      this.HoldMinutesDirty = false;
      this._CastMinutes = this._CastMinutes_ORIG;
      this.CastMinutesDirty = false;

      // Clearing dirty matters because CreateUpdate only examines the column flags when dirty is
      // set.
      this.dirty = false;
      this.markForDelete = false;
    }

    /// <summary>
    /// Returns a map from each name in ColumnNames to the column name to read from sourceRow. When
    /// the row's table is wider than ColumnNames, as with a joined result, it searches for a run of
    /// consecutive source columns whose names start with the aliased names in ColumnNames order;
    /// otherwise, or when no full run is found, it assumes each column is present under its aliased
    /// name.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      string columnMap = "";
      Dictionary<string, string> columns = new Dictionary<string, string>();
      // The scan is tried only for tables with more than 33 columns; a table of 33 or fewer goes
      // straight to the name-based map, whatever order its columns are in.
      if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
      {
        //determine which names exact map
        int sourceColIdx = 0;
        int nameIdx = 0;
        // Walks source columns and names together. Trace with a table whose columns are A, B and
        // then the 33 Heat columns: A and B fail against HeatId while nameIdx is 0, so only the
        // source index moves; from the third column every name matches in turn and both indexes
        // advance until nameIdx reaches 33.
        while (sourceColIdx < sourceRow.Table.Columns.Count && nameIdx < this.ColumnNames.Length)
        {
          columnMap = GetAlias(aliases, this.ColumnNames[nameIdx]);
          // StartsWith accepts any source column that begins with the expected name, so a column
          // called HeatIdX would be taken as HeatId.
          if (sourceRow.Table.Columns[sourceColIdx].ColumnName.StartsWith(columnMap))
          {
            columns.Add(this.ColumnNames[nameIdx], sourceRow.Table.Columns[sourceColIdx].ColumnName);
            sourceColIdx++;
            nameIdx++;
          }
          else
          {
            // After a partial run breaks, the name index restarts at 0 without moving the source
            // index, so the column that broke the run is tested again as a possible HeatId, and
            // the partial map is dropped.
            if (nameIdx == 0) sourceColIdx++;
            nameIdx = 0;
            columns.Clear();
          }
        }
        //all columns are not located
        if (nameIdx != this.ColumnNames.Length)
        {
          // A run that hit the end of the table before matching every name is discarded, which
          // hands the work to the fallback below.
          columns.Clear();
        }
      }
      //going the assumptive route, columns names returned as expected
      if (columns.Count == 0)
      {
        // Fallback: every name maps to its alias, or to itself when none is given; the
        // constructors then check whether the table actually has that column before reading it.
        foreach (string name in this.ColumnNames)
        {
          columns.Add(name, GetAlias(aliases, name));
        }
      }
      return columns;
    }

    /// <summary>
    /// Returns the replacement for columnName from aliases, where Item1 is the name used in this
    /// class and Item2 the name in the result set; with a null array or no match the name comes
    /// back unchanged. Example: aliases of (HeatId, Id) turn HeatId into Id and leave HeatName as
    /// it is.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
      if (aliases != null)
      {
        // Array.Find returns the first matching tuple, so when Item1 repeats the earliest entry
        // wins; == on strings is an ordinal, case-sensitive comparison.
        Tuple<string, string> tuple = Array.Find(aliases, x => x.Item1 == columnName);
        columnName = tuple != null ? tuple.Item2 : columnName;
      }
      return columnName;
    }

    /// <summary>
    /// Leaves every field at its initial value and stores no database handle, so on this instance
    /// the parameterless save and delete overloads throw; use the overloads that take a database.
    /// </summary>
    public Heat()
    {
    }

    /// <summary>
    /// Stores the handle for the parameterless overloads. No flag is set, so CreateInsert returns
    /// an empty string until a property is assigned.
    /// </summary>
    public Heat(CommonLibrary.Database.Database database)
    {
      mySQLObject = database;
    }

    /// <summary>
    /// Copies each value through the source's getters and makes it the baseline as well, so the
    /// copy starts with no flags set even if the source had unsaved edits; those edits become the
    /// copy's originals. The source's database handle is taken over, while markForDelete is not
    /// copied.
    /// </summary>
    public Heat(Heat source)
    {
      this._HeatId = source.HeatId;
      this._HeatId_ORIG = this._HeatId;
      this._HeatName = source.HeatName;
      this._HeatName_ORIG = this._HeatName;
      this._EAFName = source.EAFName;
      this._EAFName_ORIG = this._EAFName;
      this._EAFStartTime = source.EAFStartTime;
      this._EAFStartTime_ORIG = this._EAFStartTime;
      this._LadleId = source.LadleId;
      this._LadleId_ORIG = this._LadleId;
      this._TapStartTime = source.TapStartTime;
      this._TapStartTime_ORIG = this._TapStartTime;
      this._CasterCode = source.CasterCode;
      this._CasterCode_ORIG = this._CasterCode;
      this._SequenceId = source.SequenceId;
      this._SequenceId_ORIG = this._SequenceId;
      this._HeatInSequence = source.HeatInSequence;
      this._HeatInSequence_ORIG = this._HeatInSequence;
      this._LadleOpenTime = source.LadleOpenTime;
      this._LadleOpenTime_ORIG = this._LadleOpenTime;
      this._LadleCloseTime = source.LadleCloseTime;
      this._LadleCloseTime_ORIG = this._LadleCloseTime;
      this._FinishedTime = source.FinishedTime;
      this._FinishedTime_ORIG = this._FinishedTime;
      this._IsDumped = source.IsDumped;
      this._IsDumped_ORIG = this._IsDumped;
      this._ReladledToHeatId = source.ReladledToHeatId;
      this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
      this._ReladledFromHeatId = source.ReladledFromHeatId;
      this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
      this._StirPerformanceId = source.StirPerformanceId;
      this._StirPerformanceId_ORIG = this._StirPerformanceId;
      this._LadleOpenTypeId = source.LadleOpenTypeId;
      this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
      this._StirMinutes1 = source.StirMinutes1;
      this._StirMinutes1_ORIG = this._StirMinutes1;
      this._StirMinutes2 = source.StirMinutes2;
      this._StirMinutes2_ORIG = this._StirMinutes2;
      this._LanceMinutes = source.LanceMinutes;
      this._LanceMinutes_ORIG = this._LanceMinutes;
      this._ArcMinutes = source.ArcMinutes;
      this._ArcMinutes_ORIG = this._ArcMinutes;
      this._TapTemperature = source.TapTemperature;
      this._TapTemperature_ORIG = this._TapTemperature;
      this._ServiceLocationId = source.ServiceLocationId;
      this._ServiceLocationId_ORIG = this._ServiceLocationId;
      this._SortOrder = source.SortOrder;
      this._SortOrder_ORIG = this._SortOrder;
      this._LMFName = source.LMFName;
      this._LMFName_ORIG = this._LMFName;
      this._DrainHeat = source.DrainHeat;
      this._DrainHeat_ORIG = this._DrainHeat;
      this._DrainLadle = source.DrainLadle;
      this._DrainLadle_ORIG = this._DrainLadle;
      this._Hidden = source.Hidden;
      this._Hidden_ORIG = this._Hidden;
      this._HeatStateId = source.HeatStateId;
      this._HeatStateId_ORIG = this._HeatStateId;
      this._CasterName = source.CasterName;
      this._CasterName_ORIG = this._CasterName;
      this._StirMinutes = source.StirMinutes;
      this._StirMinutes_ORIG = this._StirMinutes;
      this._HoldMinutes = source.HoldMinutes;
      this._HoldMinutes_ORIG = this._HoldMinutes;
      this._CastMinutes = source.CastMinutes;
      this._CastMinutes_ORIG = this._CastMinutes;
      this.mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Loads a row through the map from ResolveColumns. For each column it looks up the mapped
    /// name, reads the value only when the table has a column of that name, and then sets the
    /// baseline to the result, so a column missing from the result keeps its default and the new
    /// object has no flags set. No database handle is stored; the Select methods assign one
    /// afterwards.
    /// </summary>
    public Heat(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string columnMap = "";
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        // Both branches of ResolveColumns put every name of ColumnNames into the map, so this
        // lookup finds a name; the Columns indexer gives null when the table has no column by that
        // name, and that is what skips the read.
        columns.TryGetValue("HeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          // Field<int> needs a non-null value; HeatId, IsDumped, Hidden and HeatStateId are read
          // as non-nullable types, while the other columns use nullable types or string and accept
          // database nulls.
          this._HeatId = sourceRow.Field<int>(columnMap);
        }
        this._HeatId_ORIG = this._HeatId;
        columns.TryGetValue("HeatName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          // Strings go straight into the backing field, bypassing the setter, so a loaded name is
          // neither passed through Left nor marked dirty.
          this._HeatName = sourceRow.Field<string>(columnMap);
        }
        this._HeatName_ORIG = this._HeatName;
        columns.TryGetValue("EAFName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._EAFName = sourceRow.Field<string>(columnMap);
        }
        this._EAFName_ORIG = this._EAFName;
        columns.TryGetValue("EAFStartTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._EAFStartTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._EAFStartTime_ORIG = this._EAFStartTime;
        columns.TryGetValue("LadleId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleId = sourceRow.Field<int?>(columnMap);
        }
        this._LadleId_ORIG = this._LadleId;
        columns.TryGetValue("TapStartTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._TapStartTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._TapStartTime_ORIG = this._TapStartTime;
        columns.TryGetValue("CasterCode", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CasterCode = sourceRow.Field<int?>(columnMap);
        }
        this._CasterCode_ORIG = this._CasterCode;
        columns.TryGetValue("SequenceId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._SequenceId = sourceRow.Field<int?>(columnMap);
        }
        this._SequenceId_ORIG = this._SequenceId;
        columns.TryGetValue("HeatInSequence", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatInSequence = sourceRow.Field<int?>(columnMap);
        }
        this._HeatInSequence_ORIG = this._HeatInSequence;
        columns.TryGetValue("LadleOpenTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleOpenTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._LadleOpenTime_ORIG = this._LadleOpenTime;
        columns.TryGetValue("LadleCloseTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleCloseTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._LadleCloseTime_ORIG = this._LadleCloseTime;
        columns.TryGetValue("FinishedTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._FinishedTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._FinishedTime_ORIG = this._FinishedTime;
        columns.TryGetValue("IsDumped", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._IsDumped = sourceRow.Field<bool>(columnMap);
        }
        this._IsDumped_ORIG = this._IsDumped;
        columns.TryGetValue("ReladledToHeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ReladledToHeatId = sourceRow.Field<int?>(columnMap);
        }
        this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
        columns.TryGetValue("ReladledFromHeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ReladledFromHeatId = sourceRow.Field<int?>(columnMap);
        }
        this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
        columns.TryGetValue("StirPerformanceId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirPerformanceId = sourceRow.Field<int?>(columnMap);
        }
        this._StirPerformanceId_ORIG = this._StirPerformanceId;
        columns.TryGetValue("LadleOpenTypeId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleOpenTypeId = sourceRow.Field<int?>(columnMap);
        }
        this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
        columns.TryGetValue("StirMinutes1", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes1 = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes1_ORIG = this._StirMinutes1;
        columns.TryGetValue("StirMinutes2", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes2 = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes2_ORIG = this._StirMinutes2;
        columns.TryGetValue("LanceMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LanceMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._LanceMinutes_ORIG = this._LanceMinutes;
        columns.TryGetValue("ArcMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ArcMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._ArcMinutes_ORIG = this._ArcMinutes;
        columns.TryGetValue("TapTemperature", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._TapTemperature = sourceRow.Field<decimal?>(columnMap);
        }
        this._TapTemperature_ORIG = this._TapTemperature;
        columns.TryGetValue("ServiceLocationId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ServiceLocationId = sourceRow.Field<int?>(columnMap);
        }
        this._ServiceLocationId_ORIG = this._ServiceLocationId;
        columns.TryGetValue("SortOrder", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._SortOrder = sourceRow.Field<int?>(columnMap);
        }
        this._SortOrder_ORIG = this._SortOrder;
        columns.TryGetValue("LMFName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LMFName = sourceRow.Field<string>(columnMap);
        }
        this._LMFName_ORIG = this._LMFName;
        columns.TryGetValue("DrainHeat", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._DrainHeat = sourceRow.Field<bool?>(columnMap);
        }
        this._DrainHeat_ORIG = this._DrainHeat;
        columns.TryGetValue("DrainLadle", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._DrainLadle = sourceRow.Field<bool?>(columnMap);
        }
        this._DrainLadle_ORIG = this._DrainLadle;
        columns.TryGetValue("Hidden", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._Hidden = sourceRow.Field<bool>(columnMap);
        }
        this._Hidden_ORIG = this._Hidden;
        columns.TryGetValue("HeatStateId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatStateId = sourceRow.Field<int>(columnMap);
        }
        this._HeatStateId_ORIG = this._HeatStateId;
        columns.TryGetValue("CasterName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CasterName = sourceRow.Field<string>(columnMap);
        }
        this._CasterName_ORIG = this._CasterName;
        columns.TryGetValue("StirMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes_ORIG = this._StirMinutes;
        columns.TryGetValue("HoldMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HoldMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._HoldMinutes_ORIG = this._HoldMinutes;
        columns.TryGetValue("CastMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CastMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._CastMinutes_ORIG = this._CastMinutes;
      }
    }

    /// <summary>
    /// Same loading steps as the DataRow constructor, except that the database handle is stored
    /// first, so the parameterless overloads work on the result without further setup.
    /// </summary>
    public Heat(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string columnMap = "";
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        mySQLObject = database;
        columns.TryGetValue("HeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatId = sourceRow.Field<int>(columnMap);
        }
        this._HeatId_ORIG = this._HeatId;
        columns.TryGetValue("HeatName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatName = sourceRow.Field<string>(columnMap);
        }
        this._HeatName_ORIG = this._HeatName;
        columns.TryGetValue("EAFName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._EAFName = sourceRow.Field<string>(columnMap);
        }
        this._EAFName_ORIG = this._EAFName;
        columns.TryGetValue("EAFStartTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._EAFStartTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._EAFStartTime_ORIG = this._EAFStartTime;
        columns.TryGetValue("LadleId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleId = sourceRow.Field<int?>(columnMap);
        }
        this._LadleId_ORIG = this._LadleId;
        columns.TryGetValue("TapStartTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._TapStartTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._TapStartTime_ORIG = this._TapStartTime;
        columns.TryGetValue("CasterCode", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CasterCode = sourceRow.Field<int?>(columnMap);
        }
        this._CasterCode_ORIG = this._CasterCode;
        columns.TryGetValue("SequenceId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._SequenceId = sourceRow.Field<int?>(columnMap);
        }
        this._SequenceId_ORIG = this._SequenceId;
        columns.TryGetValue("HeatInSequence", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatInSequence = sourceRow.Field<int?>(columnMap);
        }
        this._HeatInSequence_ORIG = this._HeatInSequence;
        columns.TryGetValue("LadleOpenTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleOpenTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._LadleOpenTime_ORIG = this._LadleOpenTime;
        columns.TryGetValue("LadleCloseTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleCloseTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._LadleCloseTime_ORIG = this._LadleCloseTime;
        columns.TryGetValue("FinishedTime", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._FinishedTime = sourceRow.Field<DateTime?>(columnMap);
        }
        this._FinishedTime_ORIG = this._FinishedTime;
        columns.TryGetValue("IsDumped", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._IsDumped = sourceRow.Field<bool>(columnMap);
        }
        this._IsDumped_ORIG = this._IsDumped;
        columns.TryGetValue("ReladledToHeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ReladledToHeatId = sourceRow.Field<int?>(columnMap);
        }
        this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
        columns.TryGetValue("ReladledFromHeatId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ReladledFromHeatId = sourceRow.Field<int?>(columnMap);
        }
        this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
        columns.TryGetValue("StirPerformanceId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirPerformanceId = sourceRow.Field<int?>(columnMap);
        }
        this._StirPerformanceId_ORIG = this._StirPerformanceId;
        columns.TryGetValue("LadleOpenTypeId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LadleOpenTypeId = sourceRow.Field<int?>(columnMap);
        }
        this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
        columns.TryGetValue("StirMinutes1", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes1 = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes1_ORIG = this._StirMinutes1;
        columns.TryGetValue("StirMinutes2", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes2 = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes2_ORIG = this._StirMinutes2;
        columns.TryGetValue("LanceMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LanceMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._LanceMinutes_ORIG = this._LanceMinutes;
        columns.TryGetValue("ArcMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ArcMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._ArcMinutes_ORIG = this._ArcMinutes;
        columns.TryGetValue("TapTemperature", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._TapTemperature = sourceRow.Field<decimal?>(columnMap);
        }
        this._TapTemperature_ORIG = this._TapTemperature;
        columns.TryGetValue("ServiceLocationId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._ServiceLocationId = sourceRow.Field<int?>(columnMap);
        }
        this._ServiceLocationId_ORIG = this._ServiceLocationId;
        columns.TryGetValue("SortOrder", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._SortOrder = sourceRow.Field<int?>(columnMap);
        }
        this._SortOrder_ORIG = this._SortOrder;
        columns.TryGetValue("LMFName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._LMFName = sourceRow.Field<string>(columnMap);
        }
        this._LMFName_ORIG = this._LMFName;
        columns.TryGetValue("DrainHeat", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._DrainHeat = sourceRow.Field<bool?>(columnMap);
        }
        this._DrainHeat_ORIG = this._DrainHeat;
        columns.TryGetValue("DrainLadle", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._DrainLadle = sourceRow.Field<bool?>(columnMap);
        }
        this._DrainLadle_ORIG = this._DrainLadle;
        columns.TryGetValue("Hidden", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._Hidden = sourceRow.Field<bool>(columnMap);
        }
        this._Hidden_ORIG = this._Hidden;
        columns.TryGetValue("HeatStateId", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HeatStateId = sourceRow.Field<int>(columnMap);
        }
        this._HeatStateId_ORIG = this._HeatStateId;
        columns.TryGetValue("CasterName", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CasterName = sourceRow.Field<string>(columnMap);
        }
        this._CasterName_ORIG = this._CasterName;
        columns.TryGetValue("StirMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._StirMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._StirMinutes_ORIG = this._StirMinutes;
        columns.TryGetValue("HoldMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._HoldMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._HoldMinutes_ORIG = this._HoldMinutes;
        columns.TryGetValue("CastMinutes", out columnMap);
        if (sourceRow.Table.Columns[columnMap] != null)
        {
          this._CastMinutes = sourceRow.Field<decimal?>(columnMap);
        }
        this._CastMinutes_ORIG = this._CastMinutes;
      }
    }

    /// <summary>
    /// Builds SELECT * FROM Heat WHERE HeatId = n from the integer, loads the first returned row
    /// and attaches the database; returns null when no row matches. Example: HeatId 42 gives SELECT
    /// * FROM Heat WHERE HeatId = 42.
    /// </summary>
    public static Heat SelectOne(CommonLibrary.Database.Database database, int HeatId)
    {
      Heat returnObject = null;
      string selectStatement = "SELECT * FROM Heat WHERE ";
      selectStatement += String.Format("HeatId = {0}", HeatId);
      DataTable returnedTable = database.ExecuteSelect(selectStatement);
      if (returnedTable.Rows.Count > 0)
      {
        // The row is loaded without aliases, so the result must use the Heat column names, which a
        // SELECT * on the table itself does.
        returnObject = new Heat(returnedTable.Rows[0]);
        returnObject.mySQLObject = database;
      }
      return returnObject;
    }

    /// <summary>
    /// Returns the row holding the greatest HeatId, found by a subquery, or null when the query
    /// returns no row, as with an empty table.
    /// </summary>
    public static Heat SelectMax(CommonLibrary.Database.Database database)
    {
      Heat returnObject = null;
      string selectStatement = "SELECT * FROM Heat WHERE HeatId = (SELECT MAX(HeatId) FROM Heat) ";
      DataTable returnedTable = database.ExecuteSelect(selectStatement);
      if (returnedTable.Rows.Count > 0)
      {
        returnObject = new Heat(returnedTable.Rows[0]);
        returnObject.mySQLObject = database;
      }
      return returnObject;
    }

    /// <summary>
    /// Assembles a SELECT from optional where and orderBy text, inserted as written after WHERE and
    /// ORDER BY, and an optional TOP limit. Each returned row becomes a Heat with the database
    /// attached, in the order the query returns them, and an empty list comes back when nothing
    /// matches. Both strings are read through Length, so pass empty strings rather than null to
    /// leave them out.
    /// </summary>
    public static List<Heat> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<Heat> returnList = new List<Heat>();
      string selectStatement = "";
      // A rowCount of zero or less means no limit. Example: rowCount 5, where "IsDumped = 1" and
      // orderBy "SortOrder" give SELECT TOP 5 * FROM Heat WHERE IsDumped = 1 ORDER BY SortOrder.
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          selectStatement = String.Format("SELECT TOP {0} * FROM Heat WHERE {1}", rowCount, where);
        }
        else
        {
          selectStatement = String.Format("SELECT TOP {0} * FROM Heat", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          selectStatement = String.Format("SELECT * FROM Heat WHERE {0}", where);
        }
        else
        {
          selectStatement = String.Format("SELECT * FROM Heat");
        }
      }
      if (orderBy.Length > 0)
      {
        selectStatement += String.Format(" ORDER BY {0}", orderBy);
      }
      DataTable returnedTable = database.ExecuteSelect(selectStatement);
      foreach (DataRow row in returnedTable.Rows)
      {
        // Rows are loaded without aliases, so the where and orderBy text cannot rename columns for
        // this loader; the result keeps the table's own column names.
        Heat newObject = new Heat(row);
        newObject.mySQLObject = database;
        returnList.Add(newObject);
      }
      return returnList;
    }

    /// <summary>
    /// Builds an INSERT naming only flagged columns, in ColumnNames order, and returns an empty
    /// string when none is flagged. delim stays empty until the first column is added, which both
    /// places the commas and tells the last line whether anything was added. Example: after
    /// HeatName = "H1" and LadleId = null on a new object the result is INSERT INTO
    /// Heat(HeatName,LadleId) VALUES ('H1',NULL).
    /// </summary>
    public string CreateInsert()
    {
      string returnValue = "INSERT INTO Heat";
      string fields = "(";
      string values = " VALUES (";
      string delim = "";
      if (HeatIdDirty)
      {
        // HeatId is included only after it was assigned; on a new object that never had HeatId
        // set, the column is left out of the statement.
        fields += String.Format("{0}HeatId", delim);
        values += String.Format("{0}{1}", delim, this._HeatId);
        delim = ",";
      }
      if (HeatNameDirty)
      {
        fields += String.Format("{0}HeatName", delim);
        string compliantValue = HeatName;
        // Single quotes are doubled before the value is wrapped in quotes, so Ladle 'A' is written
        // as 'Ladle ''A'''; a null name becomes the bare word NULL.
        compliantValue = compliantValue?.Replace("'", "''");
        values += String.Format("{0}{1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
      }
      if (EAFNameDirty)
      {
        fields += String.Format("{0}EAFName", delim);
        string compliantValue = EAFName;
        compliantValue = compliantValue?.Replace("'", "''");
        values += String.Format("{0}{1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
      }
      if (EAFStartTimeDirty)
      {
        fields += String.Format("{0}EAFStartTime", delim);
        // The date keeps its milliseconds and uses the invariant culture, so the text does not
        // depend on the machine's date settings; an empty value becomes NULL.
        values += String.Format("{0}{1}", delim, this._EAFStartTime.HasValue ? String.Format("'{0}'", this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
      }
      if (LadleIdDirty)
      {
        fields += String.Format("{0}LadleId", delim);
        values += String.Format("{0}{1}", delim, (object)this._LadleId ?? "NULL");
        delim = ",";
      }
      if (TapStartTimeDirty)
      {
        fields += String.Format("{0}TapStartTime", delim);
        values += String.Format("{0}{1}", delim, this._TapStartTime.HasValue ? String.Format("'{0}'", this._TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
      }
      if (CasterCodeDirty)
      {
        fields += String.Format("{0}CasterCode", delim);
        values += String.Format("{0}{1}", delim, (object)this._CasterCode ?? "NULL");
        delim = ",";
      }
      if (SequenceIdDirty)
      {
        fields += String.Format("{0}SequenceId", delim);
        values += String.Format("{0}{1}", delim, (object)this._SequenceId ?? "NULL");
        delim = ",";
      }
      if (HeatInSequenceDirty)
      {
        fields += String.Format("{0}HeatInSequence", delim);
        values += String.Format("{0}{1}", delim, (object)this._HeatInSequence ?? "NULL");
        delim = ",";
      }
      if (LadleOpenTimeDirty)
      {
        fields += String.Format("{0}LadleOpenTime", delim);
        values += String.Format("{0}{1}", delim, this._LadleOpenTime.HasValue ? String.Format("'{0}'", this._LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
      }
      if (LadleCloseTimeDirty)
      {
        fields += String.Format("{0}LadleCloseTime", delim);
        values += String.Format("{0}{1}", delim, this._LadleCloseTime.HasValue ? String.Format("'{0}'", this._LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
      }
      if (FinishedTimeDirty)
      {
        fields += String.Format("{0}FinishedTime", delim);
        values += String.Format("{0}{1}", delim, this._FinishedTime.HasValue ? String.Format("'{0}'", this._FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
      }
      if (IsDumpedDirty)
      {
        fields += String.Format("{0}IsDumped", delim);
        // A plain bool is written as 1 or 0.
        values += String.Format("{0}{1}", delim, this._IsDumped == true ? 1 : 0);
        delim = ",";
      }
      if (ReladledToHeatIdDirty)
      {
        fields += String.Format("{0}ReladledToHeatId", delim);
        values += String.Format("{0}{1}", delim, (object)this._ReladledToHeatId ?? "NULL");
        delim = ",";
      }
      if (ReladledFromHeatIdDirty)
      {
        fields += String.Format("{0}ReladledFromHeatId", delim);
        values += String.Format("{0}{1}", delim, (object)this._ReladledFromHeatId ?? "NULL");
        delim = ",";
      }
      if (StirPerformanceIdDirty)
      {
        fields += String.Format("{0}StirPerformanceId", delim);
        values += String.Format("{0}{1}", delim, (object)this._StirPerformanceId ?? "NULL");
        delim = ",";
      }
      if (LadleOpenTypeIdDirty)
      {
        fields += String.Format("{0}LadleOpenTypeId", delim);
        values += String.Format("{0}{1}", delim, (object)this._LadleOpenTypeId ?? "NULL");
        delim = ",";
      }
      if (StirMinutes1Dirty)
      {
        fields += String.Format("{0}StirMinutes1", delim);
        // Formatting the whole String.Format call with the invariant culture fixes the decimal
        // separator to a point; a null value is written as NULL.
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._StirMinutes1 ?? "NULL");
        delim = ",";
      }
      if (StirMinutes2Dirty)
      {
        fields += String.Format("{0}StirMinutes2", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._StirMinutes2 ?? "NULL");
        delim = ",";
      }
      if (LanceMinutesDirty)
      {
        fields += String.Format("{0}LanceMinutes", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._LanceMinutes ?? "NULL");
        delim = ",";
      }
      if (ArcMinutesDirty)
      {
        fields += String.Format("{0}ArcMinutes", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._ArcMinutes ?? "NULL");
        delim = ",";
      }
      if (TapTemperatureDirty)
      {
        fields += String.Format("{0}TapTemperature", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._TapTemperature ?? "NULL");
        delim = ",";
      }
      if (ServiceLocationIdDirty)
      {
        fields += String.Format("{0}ServiceLocationId", delim);
        values += String.Format("{0}{1}", delim, (object)this._ServiceLocationId ?? "NULL");
        delim = ",";
      }
      if (SortOrderDirty)
      {
        fields += String.Format("{0}SortOrder", delim);
        values += String.Format("{0}{1}", delim, (object)this._SortOrder ?? "NULL");
        delim = ",";
      }
      if (LMFNameDirty)
      {
        fields += String.Format("{0}LMFName", delim);
        string compliantValue = LMFName;
        compliantValue = compliantValue?.Replace("'", "''");
        values += String.Format("{0}{1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
      }
      if (DrainHeatDirty)
      {
        fields += String.Format("{0}DrainHeat", delim);
        // An empty DrainHeat is written as 0 here, because null == true is false; CreateUpdate
        // writes NULL in the same case.
        values += String.Format("{0}{1}", delim, this._DrainHeat == true ? 1 : 0);
        delim = ",";
      }
      if (DrainLadleDirty)
      {
        fields += String.Format("{0}DrainLadle", delim);
        values += String.Format("{0}{1}", delim, this._DrainLadle == true ? 1 : 0);
        delim = ",";
      }
      if (HiddenDirty)
      {
        fields += String.Format("{0}Hidden", delim);
        values += String.Format("{0}{1}", delim, this._Hidden == true ? 1 : 0);
        delim = ",";
      }
      if (HeatStateIdDirty)
      {
        fields += String.Format("{0}HeatStateId", delim);
        values += String.Format("{0}{1}", delim, this._HeatStateId);
        delim = ",";
      }
      if (CasterNameDirty)
      {
        fields += String.Format("{0}CasterName", delim);
        string compliantValue = CasterName;
        compliantValue = compliantValue?.Replace("'", "''");
        values += String.Format("{0}{1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
      }
      if (StirMinutesDirty)
      {
        fields += String.Format("{0}StirMinutes", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._StirMinutes ?? "NULL");
        delim = ",";
      }
      if (HoldMinutesDirty)
      {
        fields += String.Format("{0}HoldMinutes", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._HoldMinutes ?? "NULL");
        delim = ",";
      }
      if (CastMinutesDirty)
      {
        fields += String.Format("{0}CastMinutes", delim);
        values += String.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, (object)this._CastMinutes ?? "NULL");
        delim = ",";
      }
      returnValue += fields + ")";
      returnValue += values + ")";
      // With no flagged column delim is still empty, and the half-built text is replaced by an
      // empty string, which Insert treats as nothing to do.
      return delim.Length > 0 ? returnValue : "";
    }

    /// <summary>
    /// Runs CreateInsert and, when it produced a statement, executes it. Only when the result
    /// reports at least one row does it clear every flag and copy current values into the
    /// baselines; otherwise the flags stay set and the same statement can be produced again.
    /// Returns null when there was nothing to insert or ExecuteInsert gave back null. HeatId is not
    /// taken from the result here; InsertOrUpdate copies a generated identity back.
    /// </summary>
    public InsertResults Insert(CommonLibrary.Database.Database database)
    {
      InsertResults results = null;
      string insertStatement = CreateInsert();
      if (insertStatement.Length > 0)
      {
        results = database.ExecuteInsert(insertStatement);
        if (results != null && results.RowCount > 0)
        {
          dirty = false;
          this.HeatIdDirty = false;
          this.HeatNameDirty = false;
          this.EAFNameDirty = false;
          this.EAFStartTimeDirty = false;
          this.LadleIdDirty = false;
          this.TapStartTimeDirty = false;
          this.CasterCodeDirty = false;
          this.SequenceIdDirty = false;
          this.HeatInSequenceDirty = false;
          this.LadleOpenTimeDirty = false;
          this.LadleCloseTimeDirty = false;
          this.FinishedTimeDirty = false;
          this.IsDumpedDirty = false;
          this.ReladledToHeatIdDirty = false;
          this.ReladledFromHeatIdDirty = false;
          this.StirPerformanceIdDirty = false;
          this.LadleOpenTypeIdDirty = false;
          this.StirMinutes1Dirty = false;
          this.StirMinutes2Dirty = false;
          this.LanceMinutesDirty = false;
          this.ArcMinutesDirty = false;
          this.TapTemperatureDirty = false;
          this.ServiceLocationIdDirty = false;
          this.SortOrderDirty = false;
          this.LMFNameDirty = false;
          this.DrainHeatDirty = false;
          this.DrainLadleDirty = false;
          this.HiddenDirty = false;
          this.HeatStateIdDirty = false;
          this.CasterNameDirty = false;
          this.StirMinutesDirty = false;
          this.HoldMinutesDirty = false;
          this.CastMinutesDirty = false;
          // Moving the baselines to the saved values makes ResetRecord and Update(database, where)
          // treat them as the new originals.
          this._HeatId_ORIG = this._HeatId;
          this._HeatName_ORIG = this._HeatName;
          this._EAFName_ORIG = this._EAFName;
          this._EAFStartTime_ORIG = this._EAFStartTime;
          this._LadleId_ORIG = this._LadleId;
          this._TapStartTime_ORIG = this._TapStartTime;
          this._CasterCode_ORIG = this._CasterCode;
          this._SequenceId_ORIG = this._SequenceId;
          this._HeatInSequence_ORIG = this._HeatInSequence;
          this._LadleOpenTime_ORIG = this._LadleOpenTime;
          this._LadleCloseTime_ORIG = this._LadleCloseTime;
          this._FinishedTime_ORIG = this._FinishedTime;
          this._IsDumped_ORIG = this._IsDumped;
          this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
          this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
          this._StirPerformanceId_ORIG = this._StirPerformanceId;
          this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
          this._StirMinutes1_ORIG = this._StirMinutes1;
          this._StirMinutes2_ORIG = this._StirMinutes2;
          this._LanceMinutes_ORIG = this._LanceMinutes;
          this._ArcMinutes_ORIG = this._ArcMinutes;
          this._TapTemperature_ORIG = this._TapTemperature;
          this._ServiceLocationId_ORIG = this._ServiceLocationId;
          this._SortOrder_ORIG = this._SortOrder;
          this._LMFName_ORIG = this._LMFName;
          this._DrainHeat_ORIG = this._DrainHeat;
          this._DrainLadle_ORIG = this._DrainLadle;
          this._Hidden_ORIG = this._Hidden;
          this._HeatStateId_ORIG = this._HeatStateId;
          this._CasterName_ORIG = this._CasterName;
          this._StirMinutes_ORIG = this._StirMinutes;
          this._HoldMinutes_ORIG = this._HoldMinutes;
          this._CastMinutes_ORIG = this._CastMinutes;
        }
      }
      return results;
    }

    /// <summary>
    /// Uses the stored database handle and throws a plain Exception when none was stored.
    /// </summary>
    public InsertResults Insert()
    {
      InsertResults returnValue = null;
      if (mySQLObject != null)
      {
        returnValue = Insert(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Builds an UPDATE that sets only flagged columns and finds the row by its baseline HeatId.
    /// Unlike CreateInsert, it writes NULL for an empty nullable flag.
    /// </summary>
    public string CreateUpdate()
    {
      string returnValue = "";
      string delim;
      string updateStatement;
      string whereClause;
      if (this.dirty)
      {
        // dirty is cleared first and raised again by each flagged column, so the call also
        // recomputes dirty from the column flags and yields an empty string when no column is
        // flagged.
        dirty = false;
        delim = "";
        updateStatement = "";
        returnValue = "UPDATE Heat SET ";
        if (HeatIdDirty)
        {
          this.dirty = true;
          updateStatement = String.Format("{0}HeatId = {1}", delim, this._HeatId);
          delim = ",";
          returnValue += updateStatement;
        }
        if (HeatNameDirty)
        {
          this.dirty = true;
          // HeatName counts as empty while it equals Constants.UNDEFINEDSTRING and is then written
          // as NULL; the extra argument passed to String.Format has no placeholder and is not
          // used.
          if (this._HeatName == Constants.UNDEFINEDSTRING)
          {
            updateStatement = String.Format("{0}HeatName = NULL", delim, this._HeatName);
          }
          else
          {
            string compliantValue = HeatName;
            compliantValue = compliantValue?.Replace("'", "''");
            updateStatement = String.Format("{0}HeatName = {1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (EAFNameDirty)
        {
          this.dirty = true;
          // EAFName, LMFName and CasterName are tested against null instead; a non-null value has
          // its single quotes doubled and is wrapped in single quotes.
          if (this._EAFName == null)
          {
            updateStatement = String.Format("{0}EAFName = NULL", delim, this._EAFName);
          }
          else
          {
            string compliantValue = EAFName;
            compliantValue = compliantValue.Replace("'", "''");
            updateStatement = String.Format("{0}EAFName = '{1}'", delim, compliantValue);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (EAFStartTimeDirty)
        {
          this.dirty = true;
          // Dates use the same quoted invariant yyyy-MM-dd'T'HH:mm:ss.fff text as CreateInsert,
          // and NULL when empty.
          if (!this._EAFStartTime.HasValue)
          {
            updateStatement = String.Format("{0}EAFStartTime = NULL", delim, this._EAFStartTime);
          }
          else
          {
            updateStatement = String.Format("{0}EAFStartTime = '{1}'", delim, this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LadleIdDirty)
        {
          this.dirty = true;
          // Nullable ids are written as NULL when empty and as the bare number otherwise.
          if (!this._LadleId.HasValue)
          {
            updateStatement = String.Format("{0}LadleId = NULL", delim, this._LadleId);
          }
          else
          {
            updateStatement = String.Format("{0}LadleId = {1}", delim, this._LadleId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (TapStartTimeDirty)
        {
          this.dirty = true;
          if (!this._TapStartTime.HasValue)
          {
            updateStatement = String.Format("{0}TapStartTime = NULL", delim, this._TapStartTime);
          }
          else
          {
            updateStatement = String.Format("{0}TapStartTime = '{1}'", delim, this._TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (CasterCodeDirty)
        {
          this.dirty = true;
          if (!this._CasterCode.HasValue)
          {
            updateStatement = String.Format("{0}CasterCode = NULL", delim, this._CasterCode);
          }
          else
          {
            updateStatement = String.Format("{0}CasterCode = {1}", delim, this._CasterCode);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (SequenceIdDirty)
        {
          this.dirty = true;
          if (!this._SequenceId.HasValue)
          {
            updateStatement = String.Format("{0}SequenceId = NULL", delim, this._SequenceId);
          }
          else
          {
            updateStatement = String.Format("{0}SequenceId = {1}", delim, this._SequenceId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (HeatInSequenceDirty)
        {
          this.dirty = true;
          if (!this._HeatInSequence.HasValue)
          {
            updateStatement = String.Format("{0}HeatInSequence = NULL", delim, this._HeatInSequence);
          }
          else
          {
            updateStatement = String.Format("{0}HeatInSequence = {1}", delim, this._HeatInSequence);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LadleOpenTimeDirty)
        {
          this.dirty = true;
          if (!this._LadleOpenTime.HasValue)
          {
            updateStatement = String.Format("{0}LadleOpenTime = NULL", delim, this._LadleOpenTime);
          }
          else
          {
            updateStatement = String.Format("{0}LadleOpenTime = '{1}'", delim, this._LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LadleCloseTimeDirty)
        {
          this.dirty = true;
          if (!this._LadleCloseTime.HasValue)
          {
            updateStatement = String.Format("{0}LadleCloseTime = NULL", delim, this._LadleCloseTime);
          }
          else
          {
            updateStatement = String.Format("{0}LadleCloseTime = '{1}'", delim, this._LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (FinishedTimeDirty)
        {
          this.dirty = true;
          if (!this._FinishedTime.HasValue)
          {
            updateStatement = String.Format("{0}FinishedTime = NULL", delim, this._FinishedTime);
          }
          else
          {
            updateStatement = String.Format("{0}FinishedTime = '{1}'", delim, this._FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (IsDumpedDirty)
        {
          this.dirty = true;
          updateStatement = String.Format("{0}IsDumped = {1}", delim, this._IsDumped == true ? 1 : 0);
          delim = ",";
          returnValue += updateStatement;
        }
        if (ReladledToHeatIdDirty)
        {
          this.dirty = true;
          if (!this._ReladledToHeatId.HasValue)
          {
            updateStatement = String.Format("{0}ReladledToHeatId = NULL", delim, this._ReladledToHeatId);
          }
          else
          {
            updateStatement = String.Format("{0}ReladledToHeatId = {1}", delim, this._ReladledToHeatId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (ReladledFromHeatIdDirty)
        {
          this.dirty = true;
          if (!this._ReladledFromHeatId.HasValue)
          {
            updateStatement = String.Format("{0}ReladledFromHeatId = NULL", delim, this._ReladledFromHeatId);
          }
          else
          {
            updateStatement = String.Format("{0}ReladledFromHeatId = {1}", delim, this._ReladledFromHeatId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (StirPerformanceIdDirty)
        {
          this.dirty = true;
          if (!this._StirPerformanceId.HasValue)
          {
            updateStatement = String.Format("{0}StirPerformanceId = NULL", delim, this._StirPerformanceId);
          }
          else
          {
            updateStatement = String.Format("{0}StirPerformanceId = {1}", delim, this._StirPerformanceId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LadleOpenTypeIdDirty)
        {
          this.dirty = true;
          if (!this._LadleOpenTypeId.HasValue)
          {
            updateStatement = String.Format("{0}LadleOpenTypeId = NULL", delim, this._LadleOpenTypeId);
          }
          else
          {
            updateStatement = String.Format("{0}LadleOpenTypeId = {1}", delim, this._LadleOpenTypeId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (StirMinutes1Dirty)
        {
          this.dirty = true;
          if (!this._StirMinutes1.HasValue)
          {
            updateStatement = String.Format("{0}StirMinutes1 = NULL", delim, this._StirMinutes1);
          }
          else
          {
            // Decimal values are formatted with the invariant culture so the separator is always a
            // point; the NULL branch has no number to format.
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delim, this._StirMinutes1);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (StirMinutes2Dirty)
        {
          this.dirty = true;
          if (!this._StirMinutes2.HasValue)
          {
            updateStatement = String.Format("{0}StirMinutes2 = NULL", delim, this._StirMinutes2);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delim, this._StirMinutes2);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LanceMinutesDirty)
        {
          this.dirty = true;
          if (!this._LanceMinutes.HasValue)
          {
            updateStatement = String.Format("{0}LanceMinutes = NULL", delim, this._LanceMinutes);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delim, this._LanceMinutes);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (ArcMinutesDirty)
        {
          this.dirty = true;
          if (!this._ArcMinutes.HasValue)
          {
            updateStatement = String.Format("{0}ArcMinutes = NULL", delim, this._ArcMinutes);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delim, this._ArcMinutes);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (TapTemperatureDirty)
        {
          this.dirty = true;
          if (!this._TapTemperature.HasValue)
          {
            updateStatement = String.Format("{0}TapTemperature = NULL", delim, this._TapTemperature);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delim, this._TapTemperature);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (ServiceLocationIdDirty)
        {
          this.dirty = true;
          if (!this._ServiceLocationId.HasValue)
          {
            updateStatement = String.Format("{0}ServiceLocationId = NULL", delim, this._ServiceLocationId);
          }
          else
          {
            updateStatement = String.Format("{0}ServiceLocationId = {1}", delim, this._ServiceLocationId);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (SortOrderDirty)
        {
          this.dirty = true;
          if (!this._SortOrder.HasValue)
          {
            updateStatement = String.Format("{0}SortOrder = NULL", delim, this._SortOrder);
          }
          else
          {
            updateStatement = String.Format("{0}SortOrder = {1}", delim, this._SortOrder);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (LMFNameDirty)
        {
          this.dirty = true;
          if (this._LMFName == null)
          {
            updateStatement = String.Format("{0}LMFName = NULL", delim, this._LMFName);
          }
          else
          {
            string compliantValue = LMFName;
            compliantValue = compliantValue.Replace("'", "''");
            updateStatement = String.Format("{0}LMFName = '{1}'", delim, compliantValue);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (DrainHeatDirty)
        {
          this.dirty = true;
          // Here an empty DrainHeat becomes NULL, and a present one 1 or 0.
          if (!this._DrainHeat.HasValue)
          {
            updateStatement = String.Format("{0}DrainHeat = NULL", delim, this._DrainHeat);
          }
          else
          {
            updateStatement = String.Format("{0}DrainHeat = {1}", delim, this._DrainHeat == true ? 1 : 0);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (DrainLadleDirty)
        {
          this.dirty = true;
          if (!this._DrainLadle.HasValue)
          {
            updateStatement = String.Format("{0}DrainLadle = NULL", delim, this._DrainLadle);
          }
          else
          {
            updateStatement = String.Format("{0}DrainLadle = {1}", delim, this._DrainLadle == true ? 1 : 0);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (HiddenDirty)
        {
          this.dirty = true;
          updateStatement = String.Format("{0}Hidden = {1}", delim, this._Hidden == true ? 1 : 0);
          delim = ",";
          returnValue += updateStatement;
        }
        if (HeatStateIdDirty)
        {
          this.dirty = true;
          updateStatement = String.Format("{0}HeatStateId = {1}", delim, this._HeatStateId);
          delim = ",";
          returnValue += updateStatement;
        }
        if (CasterNameDirty)
        {
          this.dirty = true;
          if (this._CasterName == null)
          {
            updateStatement = String.Format("{0}CasterName = NULL", delim, this._CasterName);
          }
          else
          {
            string compliantValue = CasterName;
            compliantValue = compliantValue.Replace("'", "''");
            updateStatement = String.Format("{0}CasterName = '{1}'", delim, compliantValue);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (StirMinutesDirty)
        {
          this.dirty = true;
          if (!this._StirMinutes.HasValue)
          {
            updateStatement = String.Format("{0}StirMinutes = NULL", delim, this._StirMinutes);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delim, this._StirMinutes);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (HoldMinutesDirty)
        {
          this.dirty = true;
          if (!this._HoldMinutes.HasValue)
          {
            updateStatement = String.Format("{0}HoldMinutes = NULL", delim, this._HoldMinutes);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delim, this._HoldMinutes);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        if (CastMinutesDirty)
        {
          this.dirty = true;
          if (!this._CastMinutes.HasValue)
          {
            updateStatement = String.Format("{0}CastMinutes = NULL", delim, this._CastMinutes);
          }
          else
          {
            updateStatement = String.Format(CultureInfo.InvariantCulture, "{0}CastMinutes = {1}", delim, this._CastMinutes);
          }
          delim = ",";
          returnValue += updateStatement;
        }
        returnValue += " WHERE ";
        // The row is found by the baseline HeatId unless that baseline is still
        // Constants.UNDEFINEDINT, in which case the current HeatId is used. Example: a row loaded
        // with HeatId 100 and then given HeatId 200 produces UPDATE Heat SET HeatId = 200 WHERE
        // HeatId = 100.
        whereClause = String.Format("HeatId = {0}", this._HeatId_ORIG != Constants.UNDEFINEDINT ? this._HeatId_ORIG : this._HeatId);
        returnValue += whereClause;
      }
      // dirty is false at this point only when no column flag was set, so the partly built UPDATE
      // text is dropped and callers see an empty string.
      if (!this.dirty)
      {
        returnValue = "";
      }
      return returnValue;
    }

    /// <summary>
    /// Returns true without touching the database when CreateUpdate yields no statement, and
    /// otherwise true only when at least one row changed. A successful update clears every flag and
    /// re-baselines all values, HeatId included, so the next CreateUpdate targets the new key; a
    /// failed one leaves flags and baselines as they were.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database)
    {
      bool returnValue = true;
      string updateStatement = CreateUpdate();
      if (updateStatement.Length > 0)
      {
        // A statement that matched no row, for example because no row still has the baseline
        // HeatId, yields false and keeps the flags.
        returnValue = database.ExecuteUpdate(updateStatement) > 0;
        if (returnValue)
        {
          dirty = false;
          this.HeatIdDirty = false;
          this.HeatNameDirty = false;
          this.EAFNameDirty = false;
          this.EAFStartTimeDirty = false;
          this.LadleIdDirty = false;
          this.TapStartTimeDirty = false;
          this.CasterCodeDirty = false;
          this.SequenceIdDirty = false;
          this.HeatInSequenceDirty = false;
          this.LadleOpenTimeDirty = false;
          this.LadleCloseTimeDirty = false;
          this.FinishedTimeDirty = false;
          this.IsDumpedDirty = false;
          this.ReladledToHeatIdDirty = false;
          this.ReladledFromHeatIdDirty = false;
          this.StirPerformanceIdDirty = false;
          this.LadleOpenTypeIdDirty = false;
          this.StirMinutes1Dirty = false;
          this.StirMinutes2Dirty = false;
          this.LanceMinutesDirty = false;
          this.ArcMinutesDirty = false;
          this.TapTemperatureDirty = false;
          this.ServiceLocationIdDirty = false;
          this.SortOrderDirty = false;
          this.LMFNameDirty = false;
          this.DrainHeatDirty = false;
          this.DrainLadleDirty = false;
          this.HiddenDirty = false;
          this.HeatStateIdDirty = false;
          this.CasterNameDirty = false;
          this.StirMinutesDirty = false;
          this.HoldMinutesDirty = false;
          this.CastMinutesDirty = false;
          this._HeatId_ORIG = this._HeatId;
          this._HeatName_ORIG = this._HeatName;
          this._EAFName_ORIG = this._EAFName;
          this._EAFStartTime_ORIG = this._EAFStartTime;
          this._LadleId_ORIG = this._LadleId;
          this._TapStartTime_ORIG = this._TapStartTime;
          this._CasterCode_ORIG = this._CasterCode;
          this._SequenceId_ORIG = this._SequenceId;
          this._HeatInSequence_ORIG = this._HeatInSequence;
          this._LadleOpenTime_ORIG = this._LadleOpenTime;
          this._LadleCloseTime_ORIG = this._LadleCloseTime;
          this._FinishedTime_ORIG = this._FinishedTime;
          this._IsDumped_ORIG = this._IsDumped;
          this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
          this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
          this._StirPerformanceId_ORIG = this._StirPerformanceId;
          this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
          this._StirMinutes1_ORIG = this._StirMinutes1;
          this._StirMinutes2_ORIG = this._StirMinutes2;
          this._LanceMinutes_ORIG = this._LanceMinutes;
          this._ArcMinutes_ORIG = this._ArcMinutes;
          this._TapTemperature_ORIG = this._TapTemperature;
          this._ServiceLocationId_ORIG = this._ServiceLocationId;
          this._SortOrder_ORIG = this._SortOrder;
          this._LMFName_ORIG = this._LMFName;
          this._DrainHeat_ORIG = this._DrainHeat;
          this._DrainLadle_ORIG = this._DrainLadle;
          this._Hidden_ORIG = this._Hidden;
          this._HeatStateId_ORIG = this._HeatStateId;
          this._CasterName_ORIG = this._CasterName;
          this._StirMinutes_ORIG = this._StirMinutes;
          this._HoldMinutes_ORIG = this._HoldMinutes;
          this._CastMinutes_ORIG = this._CastMinutes;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Uses the stored database handle and throws a plain Exception when none was stored.
    /// </summary>
    public bool Update()
    {
      bool returnValue = false;
      if (mySQLObject != null)
      {
        returnValue = Update(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Writes every column whose current value differs from its baseline, ignoring the dirty flags,
    /// to the rows chosen by the caller's where text. That text is appended after one space and
    /// must carry its own WHERE keyword, as in WHERE SequenceId = 7. No flag or baseline changes
    /// afterwards, so a second call sends the same SET list again. Returns true without a query
    /// when nothing differs.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      bool returnValue = true;
      string delim = "";
      string setClause = "";
      string updateStatement = "";
      updateStatement = "UPDATE Heat SET ";
      if (this._HeatId != this._HeatId_ORIG)
      {
        setClause = String.Format("{0}HeatId = {1}", delim, this._HeatId);
        delim = ",";
        updateStatement += setClause;
      }
      // Strings are compared by value, so setting HeatName back to its loaded text drops the
      // column from this statement, whereas CreateUpdate would still write the flagged column.
      if (this._HeatName != this._HeatName_ORIG)
      {
        string compliantValue = HeatName;
        compliantValue = compliantValue?.Replace("'", "''");
        setClause = String.Format("{0}HeatName = {1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (this._EAFName != this._EAFName_ORIG)
      {
        string compliantValue = EAFName;
        compliantValue = compliantValue?.Replace("'", "''");
        setClause = String.Format("{0}EAFName = {1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      // A nullable date is written when exactly one side is empty, or when both hold values that
      // differ.
      if (_EAFStartTime.HasValue != _EAFStartTime_ORIG.HasValue || _EAFStartTime.HasValue && _EAFStartTime.GetValueOrDefault() != _EAFStartTime_ORIG.GetValueOrDefault())
      {
        setClause = String.Format("{0}EAFStartTime = {1}", delim, this._EAFStartTime.HasValue ? String.Format("'{0}'", this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      // Both tests are needed for nullable numbers: GetValueOrDefault turns null into 0, so null
      // against 0 is caught only by the HasValue comparison. Example: baseline null and current 0
      // give SET LadleId = 0.
      if (_LadleId.GetValueOrDefault() != _LadleId_ORIG.GetValueOrDefault() || _LadleId.HasValue != _LadleId_ORIG.HasValue)
      {
        setClause = String.Format("{0}LadleId = {1}", delim, (object)this._LadleId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_TapStartTime.HasValue != _TapStartTime_ORIG.HasValue || _TapStartTime.HasValue && _TapStartTime.GetValueOrDefault() != _TapStartTime_ORIG.GetValueOrDefault())
      {
        setClause = String.Format("{0}TapStartTime = {1}", delim, this._TapStartTime.HasValue ? String.Format("'{0}'", this._TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_CasterCode.GetValueOrDefault() != _CasterCode_ORIG.GetValueOrDefault() || _CasterCode.HasValue != _CasterCode_ORIG.HasValue)
      {
        setClause = String.Format("{0}CasterCode = {1}", delim, (object)this._CasterCode ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_SequenceId.GetValueOrDefault() != _SequenceId_ORIG.GetValueOrDefault() || _SequenceId.HasValue != _SequenceId_ORIG.HasValue)
      {
        setClause = String.Format("{0}SequenceId = {1}", delim, (object)this._SequenceId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_HeatInSequence.GetValueOrDefault() != _HeatInSequence_ORIG.GetValueOrDefault() || _HeatInSequence.HasValue != _HeatInSequence_ORIG.HasValue)
      {
        setClause = String.Format("{0}HeatInSequence = {1}", delim, (object)this._HeatInSequence ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_LadleOpenTime.HasValue != _LadleOpenTime_ORIG.HasValue || _LadleOpenTime.HasValue && _LadleOpenTime.GetValueOrDefault() != _LadleOpenTime_ORIG.GetValueOrDefault())
      {
        setClause = String.Format("{0}LadleOpenTime = {1}", delim, this._LadleOpenTime.HasValue ? String.Format("'{0}'", this._LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_LadleCloseTime.HasValue != _LadleCloseTime_ORIG.HasValue || _LadleCloseTime.HasValue && _LadleCloseTime.GetValueOrDefault() != _LadleCloseTime_ORIG.GetValueOrDefault())
      {
        setClause = String.Format("{0}LadleCloseTime = {1}", delim, this._LadleCloseTime.HasValue ? String.Format("'{0}'", this._LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_FinishedTime.HasValue != _FinishedTime_ORIG.HasValue || _FinishedTime.HasValue && _FinishedTime.GetValueOrDefault() != _FinishedTime_ORIG.GetValueOrDefault())
      {
        setClause = String.Format("{0}FinishedTime = {1}", delim, this._FinishedTime.HasValue ? String.Format("'{0}'", this._FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (this._IsDumped != this._IsDumped_ORIG)
      {
        setClause = String.Format("{0}IsDumped = {1}", delim, this._IsDumped == true ? 1 : 0);
        delim = ",";
        updateStatement += setClause;
      }
      if (_ReladledToHeatId.GetValueOrDefault() != _ReladledToHeatId_ORIG.GetValueOrDefault() || _ReladledToHeatId.HasValue != _ReladledToHeatId_ORIG.HasValue)
      {
        setClause = String.Format("{0}ReladledToHeatId = {1}", delim, (object)this._ReladledToHeatId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_ReladledFromHeatId.GetValueOrDefault() != _ReladledFromHeatId_ORIG.GetValueOrDefault() || _ReladledFromHeatId.HasValue != _ReladledFromHeatId_ORIG.HasValue)
      {
        setClause = String.Format("{0}ReladledFromHeatId = {1}", delim, (object)this._ReladledFromHeatId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_StirPerformanceId.GetValueOrDefault() != _StirPerformanceId_ORIG.GetValueOrDefault() || _StirPerformanceId.HasValue != _StirPerformanceId_ORIG.HasValue)
      {
        setClause = String.Format("{0}StirPerformanceId = {1}", delim, (object)this._StirPerformanceId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_LadleOpenTypeId.GetValueOrDefault() != _LadleOpenTypeId_ORIG.GetValueOrDefault() || _LadleOpenTypeId.HasValue != _LadleOpenTypeId_ORIG.HasValue)
      {
        setClause = String.Format("{0}LadleOpenTypeId = {1}", delim, (object)this._LadleOpenTypeId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_StirMinutes1.GetValueOrDefault() != _StirMinutes1_ORIG.GetValueOrDefault() || _StirMinutes1.HasValue != _StirMinutes1_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delim, (object)this._StirMinutes1 ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_StirMinutes2.GetValueOrDefault() != _StirMinutes2_ORIG.GetValueOrDefault() || _StirMinutes2.HasValue != _StirMinutes2_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delim, (object)this._StirMinutes2 ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_LanceMinutes.GetValueOrDefault() != _LanceMinutes_ORIG.GetValueOrDefault() || _LanceMinutes.HasValue != _LanceMinutes_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delim, (object)this._LanceMinutes ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_ArcMinutes.GetValueOrDefault() != _ArcMinutes_ORIG.GetValueOrDefault() || _ArcMinutes.HasValue != _ArcMinutes_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delim, (object)this._ArcMinutes ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_TapTemperature.GetValueOrDefault() != _TapTemperature_ORIG.GetValueOrDefault() || _TapTemperature.HasValue != _TapTemperature_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delim, (object)this._TapTemperature ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_ServiceLocationId.GetValueOrDefault() != _ServiceLocationId_ORIG.GetValueOrDefault() || _ServiceLocationId.HasValue != _ServiceLocationId_ORIG.HasValue)
      {
        setClause = String.Format("{0}ServiceLocationId = {1}", delim, (object)this._ServiceLocationId ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_SortOrder.GetValueOrDefault() != _SortOrder_ORIG.GetValueOrDefault() || _SortOrder.HasValue != _SortOrder_ORIG.HasValue)
      {
        setClause = String.Format("{0}SortOrder = {1}", delim, (object)this._SortOrder ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (this._LMFName != this._LMFName_ORIG)
      {
        string compliantValue = LMFName;
        compliantValue = compliantValue?.Replace("'", "''");
        setClause = String.Format("{0}LMFName = {1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_DrainHeat.GetValueOrDefault() != _DrainHeat_ORIG.GetValueOrDefault() || _DrainHeat.HasValue != _DrainHeat_ORIG.HasValue)
      {
        // An empty DrainHeat that differs from its baseline is written as 0 here, not NULL.
        setClause = String.Format("{0}DrainHeat = {1}", delim, this._DrainHeat == true ? 1 : 0);
        delim = ",";
        updateStatement += setClause;
      }
      if (_DrainLadle.GetValueOrDefault() != _DrainLadle_ORIG.GetValueOrDefault() || _DrainLadle.HasValue != _DrainLadle_ORIG.HasValue)
      {
        setClause = String.Format("{0}DrainLadle = {1}", delim, this._DrainLadle == true ? 1 : 0);
        delim = ",";
        updateStatement += setClause;
      }
      if (this._Hidden != this._Hidden_ORIG)
      {
        setClause = String.Format("{0}Hidden = {1}", delim, this._Hidden == true ? 1 : 0);
        delim = ",";
        updateStatement += setClause;
      }
      if (this._HeatStateId != this._HeatStateId_ORIG)
      {
        setClause = String.Format("{0}HeatStateId = {1}", delim, this._HeatStateId);
        delim = ",";
        updateStatement += setClause;
      }
      if (this._CasterName != this._CasterName_ORIG)
      {
        string compliantValue = CasterName;
        compliantValue = compliantValue?.Replace("'", "''");
        setClause = String.Format("{0}CasterName = {1}", delim, compliantValue != null ? String.Format("'{0}'", compliantValue) : "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_StirMinutes.GetValueOrDefault() != _StirMinutes_ORIG.GetValueOrDefault() || _StirMinutes.HasValue != _StirMinutes_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delim, (object)this._StirMinutes ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_HoldMinutes.GetValueOrDefault() != _HoldMinutes_ORIG.GetValueOrDefault() || _HoldMinutes.HasValue != _HoldMinutes_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delim, (object)this._HoldMinutes ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      if (_CastMinutes.GetValueOrDefault() != _CastMinutes_ORIG.GetValueOrDefault() || _CastMinutes.HasValue != _CastMinutes_ORIG.HasValue)
      {
        setClause = String.Format(CultureInfo.InvariantCulture, "{0}CastMinutes = {1}", delim, (object)this._CastMinutes ?? "NULL");
        delim = ",";
        updateStatement += setClause;
      }
      // The space keeps the last SET item apart from the caller's text; with an empty where the
      // UPDATE has no WHERE clause at all.
      updateStatement += " ";
      updateStatement += where;
      // delim is set only when at least one column was added, so an object whose values all match
      // their baselines never reaches the database.
      if (delim.Length > 0)
      {
        returnValue = database.ExecuteUpdate(updateStatement) > 0;
      }
      return returnValue;
    }

    /// <summary>
    /// Picks Insert or Update(database) by counting rows that already carry this HeatId. With a
    /// count of zero, or no row from the count, it inserts and, when the result reports a valid
    /// identity, copies it into HeatId and its baseline. Otherwise it updates and reports the
    /// outcome as an InsertResults built with 1 on success and 0 on failure; because Update returns
    /// true when nothing is flagged, an existing row with no edits reports 1.
    /// </summary>
    public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      InsertResults results = null;
      bool appendResult = true;
      string selectStatement = String.Format("SELECT COUNT(*) FROM Heat ");
      selectStatement += " WHERE ";
      // The count uses the current HeatId, not the baseline; on a new object that value is
      // Constants.UNDEFINEDINT unless HeatId was assigned.
      selectStatement += String.Format($"HeatId = {HeatId} ");
      DataTable returnedTable = database.ExecuteSelect(selectStatement);
      if (returnedTable.Rows.Count > 0)
      {
        // Convert.ToInt32 reads the first cell of the count result; zero means no row has this
        // HeatId.
        appendResult = (Convert.ToInt32(returnedTable.Rows[0][0]) == 0);
      }
      if (appendResult == true)
      {
        results = Insert(database);
        if (results != null && results.IdentityValid())
        {
          // Identity32 is read only after IdentityValid succeeds, so HeatId and its baseline take
          // the generated key and later updates and deletes target the inserted row.
          this._HeatId = results.Identity32.Value;
          this._HeatId_ORIG = this._HeatId;
        }
        if (results != null && results.RowCount > 0)
        {
          dirty = false;
        }
      }
      else
      {
        // Update(database) writes only columns flagged since the last load or save, keyed by the
        // baseline HeatId.
        if (Update(database))
        {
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
    /// Uses the stored database handle and throws a plain Exception when none was stored.
    /// </summary>
    public InsertResults InsertOrUpdate()
    {
      InsertResults returnValue = null;
      if (mySQLObject != null)
      {
        returnValue = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Builds a DELETE for the row keyed by the baseline HeatId, falling back to the current HeatId
    /// while the baseline is Constants.UNDEFINEDINT, the same choice CreateUpdate makes; the result
    /// always has text.
    /// </summary>
    public string CreateDelete()
    {
      string returnValue = "DELETE FROM Heat ";
      string whereClause;
      returnValue += " WHERE ";
      whereClause = String.Format("HeatId = {0}", this._HeatId_ORIG != Constants.UNDEFINEDINT ? this._HeatId_ORIG : this._HeatId);
      returnValue += whereClause;
      return returnValue;
    }

    /// <summary>
    /// Returns true only when the database reports at least one deleted row; the object's fields,
    /// flags and markForDelete stay as they were.
    /// </summary>
    public bool Delete(CommonLibrary.Database.Database database)
    {
      bool returnValue = true;
      string deleteStatement = CreateDelete();
      if (deleteStatement.Length > 0)
      {
        returnValue = database.ExecuteDelete(deleteStatement) > 0;
      }
      return returnValue;
    }

    /// <summary>
    /// Uses the stored database handle and throws a plain Exception when none was stored.
    /// </summary>
    public bool Delete()
    {
      bool returnValue = false;
      if (mySQLObject != null)
      {
        returnValue = Delete(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }
    /// <summary>
    /// Deletes the rows matched by where, placed as written after WHERE, so unlike Update(database,
    /// where) the caller passes only the condition, as in SequenceId = 7. Returns true when the
    /// database reports at least one deleted row.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      bool returnValue = true;
      string deleteStatement = String.Format("DELETE FROM Heat WHERE {0}", where);
      if (deleteStatement.Length > 0)
      {
        returnValue = database.ExecuteDelete(deleteStatement) > 0;
      }
      return returnValue;
    }

    /// <summary>
    /// Forwards to the static Delete with the stored handle; this object's HeatId plays no part, so
    /// whatever rows the where text selects are deleted. Throws a plain Exception when no handle
    /// was stored.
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
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }
  }
}
