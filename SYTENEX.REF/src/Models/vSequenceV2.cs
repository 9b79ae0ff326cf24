/*
 * Maps rows of vSequenceV2 to an object with per-field change tracking, and builds SQL text to
 * read, insert, update and delete those rows. The DataRow constructors resolve logical column
 * names through ResolveColumns and GetAlias, load each value into its backing field and copy it
 * into a matching _ORIG field. Setters raise the overall dirty flag and a per-field flag.
 * CreateInsert and CreateUpdate emit only flagged fields, while Update(database, where) compares
 * each field with its _ORIG copy instead. A successful Insert or UpdateNoWhereClause clears the
 * flags and resyncs _ORIG, and ResetRecord rolls back to _ORIG. Overloads without a Database
 * argument use the stored mySQLObject and throw when it is null.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace SYTENEX.REF.Models
{
  public class vSequenceV2
  {
    /// <summary>
    /// Object-wide change flag. Every property setter raises it, and a successful Insert or
    /// UpdateNoWhereClause or a call to ResetRecord clears it. CreateUpdate recomputes it from the
    /// per-field flags, so building an update text can change it.
    /// </summary>
    private bool dirty;
    /// <summary>
    /// Only stored, read back through MarkForDelete and cleared by ResetRecord. None of the SQL
    /// builders or Delete methods here read it.
    /// </summary>
    private bool markForDelete;
    /// <summary>
    /// Connection used by the overloads that take no Database argument. The Database constructors,
    /// the copy constructor, SelectOne and SelectMany set it. The other constructors leave it null,
    /// and then those overloads throw.
    /// </summary>
    private Database mySQLObject;
    /// <summary>
    /// The per-field flags for SequenceId, TundishId and SequenceStateId sit here with the others,
    /// but their int backing fields and _ORIG copies are declared next to ColumnNames, with
    /// initializers.
    /// </summary>
    private bool SequenceIdDirty;
    /// <summary>
    /// Each column follows the same triple: the current value, an _ORIG value as last loaded or
    /// persisted, and a Dirty flag raised by the setter. CreateInsert and CreateUpdate read the
    /// flag, Update(database, where) compares the value with _ORIG, and ResetRecord copies _ORIG
    /// back.
    /// </summary>
    private int? _CasterCode;
    private int? _CasterCode_ORIG;
    private bool CasterCodeDirty;
    private int? _FirstHeatId;
    private int? _FirstHeatId_ORIG;
    private bool FirstHeatIdDirty;
    private int? _LastHeatId;
    private int? _LastHeatId_ORIG;
    private bool LastHeatIdDirty;
    private string _SequenceName;
    private string _SequenceName_ORIG;
    private bool SequenceNameDirty;
    private bool TundishIdDirty;
    private DateTime? _StopperRodOpen;
    private DateTime? _StopperRodOpen_ORIG;
    private bool StopperRodOpenDirty;
    private DateTime? _StopperRodClose;
    private DateTime? _StopperRodClose_ORIG;
    private bool StopperRodCloseDirty;
    private DateTime? _AimDeskullTime;
    private DateTime? _AimDeskullTime_ORIG;
    private bool AimDeskullTimeDirty;
    private DateTime? _DeskullTime;
    private DateTime? _DeskullTime_ORIG;
    private bool DeskullTimeDirty;
    private int? _TundishCar;
    private int? _TundishCar_ORIG;
    private bool TundishCarDirty;
    private decimal? _SkullWeight;
    private decimal? _SkullWeight_ORIG;
    private bool SkullWeightDirty;
    private decimal? _SlagDepth;
    private decimal? _SlagDepth_ORIG;
    private bool SlagDepthDirty;
    private int? _Heats;
    private int? _Heats_ORIG;
    private bool HeatsDirty;
    private bool SequenceStateIdDirty;
    private string _FirstHeatName;
    private string _FirstHeatName_ORIG;
    private bool FirstHeatNameDirty;
    private string _LastHeatName;
    private string _LastHeatName_ORIG;
    private bool LastHeatNameDirty;
    private decimal? _HoldMinutes;
    private decimal? _HoldMinutes_ORIG;
    private bool HoldMinutesDirty;
    private string _CasterName;
    private string _CasterName_ORIG;
    private bool CasterNameDirty;
    private int? _MandrelUsed;
    private int? _MandrelUsed_ORIG;
    private bool MandrelUsedDirty;
    private int? _TaskGroupInstanceId;
    private int? _TaskGroupInstanceId_ORIG;
    private bool TaskGroupInstanceIdDirty;
    private string _Tasks;
    private string _Tasks_ORIG;
    private bool TasksDirty;

    /// <summary>
    /// These limits repeat the numbers passed to Left in the string setters (50, 50, 50, 4 and -1).
    /// The setters use literals and never read these fields, so a change to one must be mirrored in
    /// the other by hand.
    /// </summary>
    public static readonly int SequenceNameMaxLength = 50;
    public static readonly int FirstHeatNameMaxLength = 50;
    public static readonly int LastHeatNameMaxLength = 50;
    public static readonly int CasterNameMaxLength = 4;
    public static readonly int TasksMaxLength = -1;

    //Change tracking

    public bool Dirty
    {
      // True after any setter call, even one that assigns the value the field already holds,
      // because no setter compares old and new values.
      get
      {
        return dirty;
      }
    }

    public bool MarkForDelete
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

    //Variable declarations

    public int SequenceId
    {
      get
      {
        return _SequenceId;
      }
      // Like every setter here, it raises the flag without comparing with the old value, so
      // assigning the same number still makes CreateInsert and CreateUpdate emit a SequenceId
      // term.
      set
      {
        _SequenceId = value;
        dirty = true;
        SequenceIdDirty = true;
      }
    }

    public int? CasterCode
    {
      get
      {
        return _CasterCode;
      }
      set
      {
        _CasterCode = value;
        dirty = true;
        CasterCodeDirty = true;
      }
    }

    public int? FirstHeatId
    {
      get
      {
        return _FirstHeatId;
      }
      set
      {
        _FirstHeatId = value;
        dirty = true;
        FirstHeatIdDirty = true;
      }
    }

    public int? LastHeatId
    {
      get
      {
        return _LastHeatId;
      }
      set
      {
        _LastHeatId = value;
        dirty = true;
        LastHeatIdDirty = true;
      }
    }

    public string SequenceName
    {
      get
      {
        return _SequenceName;
      }
      set
      {
        // The value goes through Left(50), the same number as SequenceNameMaxLength. Values loaded
        // by the DataRow constructors are written straight to _SequenceName and never pass through
        // this call.
        _SequenceName = value.Left(50);
        dirty = true;
        SequenceNameDirty = true;
      }
    }

    public int TundishId
    {
      get
      {
        return _TundishId;
      }
      set
      {
        _TundishId = value;
        dirty = true;
        TundishIdDirty = true;
      }
    }

    public DateTime? StopperRodOpen
    {
      get
      {
        return _StopperRodOpen;
      }
      set
      {
        _StopperRodOpen = value;
        dirty = true;
        StopperRodOpenDirty = true;
      }
    }

    public DateTime? StopperRodClose
    {
      get
      {
        return _StopperRodClose;
      }
      set
      {
        _StopperRodClose = value;
        dirty = true;
        StopperRodCloseDirty = true;
      }
    }

    public DateTime? AimDeskullTime
    {
      get
      {
        return _AimDeskullTime;
      }
      set
      {
        _AimDeskullTime = value;
        dirty = true;
        AimDeskullTimeDirty = true;
      }
    }

    public DateTime? DeskullTime
    {
      get
      {
        return _DeskullTime;
      }
      set
      {
        _DeskullTime = value;
        dirty = true;
        DeskullTimeDirty = true;
      }
    }

    public int? TundishCar
    {
      get
      {
        return _TundishCar;
      }
      set
      {
        _TundishCar = value;
        dirty = true;
        TundishCarDirty = true;
      }
    }

    public decimal? SkullWeight
    {
      get
      {
        return _SkullWeight;
      }
      set
      {
        _SkullWeight = value;
        dirty = true;
        SkullWeightDirty = true;
      }
    }

    public decimal? SlagDepth
    {
      get
      {
        return _SlagDepth;
      }
      set
      {
        _SlagDepth = value;
        dirty = true;
        SlagDepthDirty = true;
      }
    }

    public int? Heats
    {
      get
      {
        return _Heats;
      }
      set
      {
        _Heats = value;
        dirty = true;
        HeatsDirty = true;
      }
    }

    public int SequenceStateId
    {
      get
      {
        return _SequenceStateId;
      }
      set
      {
        _SequenceStateId = value;
        dirty = true;
        SequenceStateIdDirty = true;
      }
    }

    public string FirstHeatName
    {
      get
      {
        return _FirstHeatName;
      }
      set
      {
        // Uses the same Left(50) as FirstHeatNameMaxLength. Left is called on value directly, so
        // the behaviour for a null assignment depends on that extension.
        _FirstHeatName = value.Left(50);
        dirty = true;
        FirstHeatNameDirty = true;
      }
    }

    public string LastHeatName
    {
      get
      {
        return _LastHeatName;
      }
      set
      {
        _LastHeatName = value.Left(50);
        dirty = true;
        LastHeatNameDirty = true;
      }
    }

    public decimal? HoldMinutes
    {
      get
      {
        return _HoldMinutes;
      }
      set
      {
        _HoldMinutes = value;
        dirty = true;
        HoldMinutesDirty = true;
      }
    }

    public string CasterName
    {
      get
      {
        return _CasterName;
      }
      set
      {
        // Left(4) matches CasterNameMaxLength, the smallest string limit in this class. Only
        // assignments through this setter go through it; loaded and copied values do not.
        _CasterName = value.Left(4);
        dirty = true;
        CasterNameDirty = true;
      }
    }

    public int? MandrelUsed
    {
      get
      {
        return _MandrelUsed;
      }
      set
      {
        _MandrelUsed = value;
        dirty = true;
        MandrelUsedDirty = true;
      }
    }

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

    public string Tasks
    {
      get
      {
        return _Tasks;
      }
      set
      {
        // Left(-1) matches TasksMaxLength. The DataRow and copy constructors write _Tasks
        // directly, so loaded text never passes through this call.
        _Tasks = value.Left(-1);
        dirty = true;
        TasksDirty = true;
      }
    }

    #region Field resetting

    /// <summary>
    /// Rolls every field back to its _ORIG value and clears all change flags and markForDelete,
    /// undoing setter calls made since the last load or the last successful Insert or
    /// UpdateNoWhereClause. For a default-constructed object the _ORIG values are the initial nulls
    /// and Constants.UNDEFINEDINT. mySQLObject is kept. After this call Update(database, where)
    /// finds no differences and sends nothing.
    /// </summary>
    public void ResetRecord()
    {
      _SequenceId = _SequenceId_ORIG;
      SequenceIdDirty = false;
      _CasterCode = _CasterCode_ORIG;
      CasterCodeDirty = false;
      _FirstHeatId = _FirstHeatId_ORIG;
      FirstHeatIdDirty = false;
      _LastHeatId = _LastHeatId_ORIG;
      LastHeatIdDirty = false;
      _SequenceName = _SequenceName_ORIG;
      SequenceNameDirty = false;
      _TundishId = _TundishId_ORIG;
      TundishIdDirty = false;
      _StopperRodOpen = _StopperRodOpen_ORIG;
      StopperRodOpenDirty = false;
      _StopperRodClose = _StopperRodClose_ORIG;
      StopperRodCloseDirty = false;
      _AimDeskullTime = _AimDeskullTime_ORIG;
      AimDeskullTimeDirty = false;
      _DeskullTime = _DeskullTime_ORIG;
      DeskullTimeDirty = false;
      _TundishCar = _TundishCar_ORIG;
      TundishCarDirty = false;
      _SkullWeight = _SkullWeight_ORIG;
      SkullWeightDirty = false;
      _SlagDepth = _SlagDepth_ORIG;
      SlagDepthDirty = false;
      _Heats = _Heats_ORIG;
      HeatsDirty = false;
      _SequenceStateId = _SequenceStateId_ORIG;
      SequenceStateIdDirty = false;
      _FirstHeatName = _FirstHeatName_ORIG;
      FirstHeatNameDirty = false;
      _LastHeatName = _LastHeatName_ORIG;
      LastHeatNameDirty = false;
      _HoldMinutes = _HoldMinutes_ORIG;
      HoldMinutesDirty = false;
      _CasterName = _CasterName_ORIG;
      CasterNameDirty = false;
      _MandrelUsed = _MandrelUsed_ORIG;
      MandrelUsedDirty = false;
      _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
      TaskGroupInstanceIdDirty = false;
      _Tasks = _Tasks_ORIG;
      TasksDirty = false;
      dirty = false;
      markForDelete = false;
    }

    #endregion

    /// <summary>
    /// Returns a map from each name in ColumnNames to the column name to read in sourceRow's table.
    /// When the table has more columns than ColumnNames, it looks for a run of consecutive columns
    /// whose names start, in order, with each expected (aliased) name. Otherwise, or when no full
    /// run is found, it maps each name to its alias. Either way the result holds every ColumnNames
    /// entry as a key, which the constructors rely on.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      string sourceName = "";
      Dictionary<string, string> dict = new Dictionary<string, string> { };

      //Compare columns and column names.  If there are extra columns in
      //this SQL result, we want to find out when they are.  
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        // Two cursors are used: currentSourceColumn walks the result's columns and
        // currentColumnNameColumn walks ColumnNames. The loop ends as soon as either one runs out.
        int currentSourceColumn = 0;
        int totalSourceColumns = sourceRow.Table.Columns.Count;
        int currentColumnNameColumn = 0;
        int totalColumnNameColumns = ColumnNames.Length;

        while (currentSourceColumn < totalSourceColumns && currentColumnNameColumn < totalColumnNameColumns)
        {
          sourceName = GetAlias(aliases, ColumnNames[currentColumnNameColumn]);
          // StartsWith lets a suffixed column such as SequenceId1 match SequenceId. The dictionary
          // stores the actual column name, so the constructors then read SequenceId1.
          if (sourceRow.Table.Columns[currentSourceColumn].ColumnName.StartsWith(sourceName))
          {
            dict.Add(ColumnNames[currentColumnNameColumn], sourceRow.Table.Columns[currentSourceColumn].ColumnName);
            currentSourceColumn += 1;
            currentColumnNameColumn += 1;
          }
          else
          {
            // On a mismatch at the first expected name, the source cursor moves on. On a mismatch
            // later in a run, the source cursor stays put, so the same column is tested again as
            // the start of a new run, and the partial map is dropped. Example: columns X, Y,
            // SequenceId, CasterCode and so on (24 in all) fail at X and at Y, then match all 22
            // names starting at the third column.
            if (currentColumnNameColumn == 0) currentSourceColumn += 1;
            currentColumnNameColumn = 0;
            dict.Clear();
          }
        }
        // If the loop stopped before every expected name matched, for example because the source
        // columns ran out mid-run, the partial map is discarded so that the fallback below runs.
        if (currentColumnNameColumn != totalColumnNameColumns)
        {
          dict.Clear();
        }
      }

      // Reached when the result has no more columns than ColumnNames, or when the scan found no
      // complete run. Each name maps to its alias, and the constructors skip any name whose column
      // is absent from the table.
      if (dict.Count == 0)
      {
        //Results don't contain extra columns.  Assume proper order.
        foreach (string columnName in ColumnNames)
        {
          dict.Add(columnName, GetAlias(aliases, columnName));
        }
      }

      return dict;
    }

    /// <summary>
    /// Returns Item2 of the first alias whose Item1 equals columnName exactly (case-sensitive), or
    /// columnName itself when aliases is null or holds no match. Example: aliases
    /// {("Heats","HeatCount")} turns Heats into HeatCount and leaves CasterName unchanged. A params
    /// call with no aliases passes an empty array, which also returns the name unchanged.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
      if (aliases != null)
      {
        Tuple<string, string> alias = Array.Find(aliases, element => element.Item1 == columnName);
        columnName = alias != null ? alias.Item2 : columnName;
      }
      return columnName;
    }
    #region Constructor logic
    /// <summary>
    /// Order matters. ResolveColumns matches results that have extra columns against this sequence
    /// position by position, and every key the constructors look up comes from this array.
    /// </summary>
    private string[] ColumnNames = new string[] { "SequenceId", "CasterCode", "FirstHeatId", "LastHeatId", "SequenceName", "TundishId", "StopperRodOpen", "StopperRodClose", "AimDeskullTime", "DeskullTime", "TundishCar", "SkullWeight", "SlagDepth", "Heats", "SequenceStateId", "FirstHeatName", "LastHeatName", "HoldMinutes", "CasterName", "MandrelUsed", "TaskGroupInstanceId", "Tasks" };
    /// <summary>
    /// The non-nullable keys start at Constants.UNDEFINEDINT for both the current and the _ORIG
    /// field. They count as unchanged for Update(database, where) until set, and CreateInsert
    /// writes them only once their setter has run.
    /// </summary>
    private int _SequenceId = Constants.UNDEFINEDINT;
    private int _SequenceId_ORIG = Constants.UNDEFINEDINT;
    private int _TundishId = Constants.UNDEFINEDINT;
    private int _TundishId_ORIG = Constants.UNDEFINEDINT;
    private int _SequenceStateId = Constants.UNDEFINEDINT;
    private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;



    /// <summary>
    /// Leaves mySQLObject null, so only the overloads that take a Database can persist this object.
    /// </summary>
    public vSequenceV2()
    {
    }

    /// <summary>
    /// Stores only the connection. Every field keeps its initial value and no flag is raised, so
    /// CreateInsert returns an empty string until a setter runs.
    /// </summary>
    public vSequenceV2(Database database)
    {
      mySQLObject = database;
    }

    /// <summary>
    /// Copies each value into both the current and the _ORIG field, so the copy starts with no
    /// change flags even if source had pending edits; those edits become the copy's baseline.
    /// Values are read through the getters and written to backing fields, so no Left call runs. The
    /// Database reference is shared with source.
    /// </summary>
    public vSequenceV2(vSequenceV2 source)
    {
      _SequenceId = source.SequenceId;
      _SequenceId_ORIG = _SequenceId;
      _CasterCode = source.CasterCode;
      _CasterCode_ORIG = _CasterCode;
      _FirstHeatId = source.FirstHeatId;
      _FirstHeatId_ORIG = _FirstHeatId;
      _LastHeatId = source.LastHeatId;
      _LastHeatId_ORIG = _LastHeatId;
      _SequenceName = source.SequenceName;
      _SequenceName_ORIG = _SequenceName;
      _TundishId = source.TundishId;
      _TundishId_ORIG = _TundishId;
      _StopperRodOpen = source.StopperRodOpen;
      _StopperRodOpen_ORIG = _StopperRodOpen;
      _StopperRodClose = source.StopperRodClose;
      _StopperRodClose_ORIG = _StopperRodClose;
      _AimDeskullTime = source.AimDeskullTime;
      _AimDeskullTime_ORIG = _AimDeskullTime;
      _DeskullTime = source.DeskullTime;
      _DeskullTime_ORIG = _DeskullTime;
      _TundishCar = source.TundishCar;
      _TundishCar_ORIG = _TundishCar;
      _SkullWeight = source.SkullWeight;
      _SkullWeight_ORIG = _SkullWeight;
      _SlagDepth = source.SlagDepth;
      _SlagDepth_ORIG = _SlagDepth;
      _Heats = source.Heats;
      _Heats_ORIG = _Heats;
      _SequenceStateId = source.SequenceStateId;
      _SequenceStateId_ORIG = _SequenceStateId;
      _FirstHeatName = source.FirstHeatName;
      _FirstHeatName_ORIG = _FirstHeatName;
      _LastHeatName = source.LastHeatName;
      _LastHeatName_ORIG = _LastHeatName;
      _HoldMinutes = source.HoldMinutes;
      _HoldMinutes_ORIG = _HoldMinutes;
      _CasterName = source.CasterName;
      _CasterName_ORIG = _CasterName;
      _MandrelUsed = source.MandrelUsed;
      _MandrelUsed_ORIG = _MandrelUsed;
      _TaskGroupInstanceId = source.TaskGroupInstanceId;
      _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
      _Tasks = source.Tasks;
      _Tasks_ORIG = _Tasks;
      mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Loads one row without a connection; SelectOne and SelectMany assign mySQLObject afterwards.
    /// Values go straight into backing fields, so dirty and the per-field flags stay false and each
    /// _ORIG equals the loaded value.
    /// </summary>
    public vSequenceV2(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string sourceName = "";
      Dictionary<string, string> dict = ResolveColumns(sourceRow, aliases);

      if (dict != null)
      {

        // SequenceId, TundishId and SequenceStateId are read with Field<int>, which throws when
        // the cell holds DBNull. The nullable columns use Field<T?> and load null instead.
        dict.TryGetValue("SequenceId", out sourceName);
        // DataColumnCollection's string indexer returns null for an absent column, so a name not
        // present in the table leaves the field at its initial value.
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceId = (int)sourceRow.Field<int>(sourceName);
        // _ORIG is assigned outside the if, so it always equals the field, whether loaded or
        // initial, and the object starts out unchanged.
        _SequenceId_ORIG = _SequenceId;
        dict.TryGetValue("CasterCode", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _CasterCode = (int?)sourceRow.Field<int?>(sourceName);
        _CasterCode_ORIG = _CasterCode;
        dict.TryGetValue("FirstHeatId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _FirstHeatId = (int?)sourceRow.Field<int?>(sourceName);
        _FirstHeatId_ORIG = _FirstHeatId;
        dict.TryGetValue("LastHeatId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _LastHeatId = (int?)sourceRow.Field<int?>(sourceName);
        _LastHeatId_ORIG = _LastHeatId;
        dict.TryGetValue("SequenceName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceName = (string)sourceRow.Field<string>(sourceName);
        _SequenceName_ORIG = _SequenceName;
        dict.TryGetValue("TundishId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TundishId = (int)sourceRow.Field<int>(sourceName);
        _TundishId_ORIG = _TundishId;
        dict.TryGetValue("StopperRodOpen", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _StopperRodOpen = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _StopperRodOpen_ORIG = _StopperRodOpen;
        dict.TryGetValue("StopperRodClose", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _StopperRodClose = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _StopperRodClose_ORIG = _StopperRodClose;
        dict.TryGetValue("AimDeskullTime", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _AimDeskullTime = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _AimDeskullTime_ORIG = _AimDeskullTime;
        dict.TryGetValue("DeskullTime", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _DeskullTime = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _DeskullTime_ORIG = _DeskullTime;
        dict.TryGetValue("TundishCar", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TundishCar = (int?)sourceRow.Field<int?>(sourceName);
        _TundishCar_ORIG = _TundishCar;
        dict.TryGetValue("SkullWeight", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SkullWeight = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _SkullWeight_ORIG = _SkullWeight;
        dict.TryGetValue("SlagDepth", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SlagDepth = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _SlagDepth_ORIG = _SlagDepth;
        dict.TryGetValue("Heats", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _Heats = (int?)sourceRow.Field<int?>(sourceName);
        _Heats_ORIG = _Heats;
        dict.TryGetValue("SequenceStateId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceStateId = (int)sourceRow.Field<int>(sourceName);
        _SequenceStateId_ORIG = _SequenceStateId;
        dict.TryGetValue("FirstHeatName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _FirstHeatName = (string)sourceRow.Field<string>(sourceName);
        _FirstHeatName_ORIG = _FirstHeatName;
        dict.TryGetValue("LastHeatName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _LastHeatName = (string)sourceRow.Field<string>(sourceName);
        _LastHeatName_ORIG = _LastHeatName;
        dict.TryGetValue("HoldMinutes", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _HoldMinutes = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _HoldMinutes_ORIG = _HoldMinutes;
        dict.TryGetValue("CasterName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _CasterName = (string)sourceRow.Field<string>(sourceName);
        _CasterName_ORIG = _CasterName;
        dict.TryGetValue("MandrelUsed", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _MandrelUsed = (int?)sourceRow.Field<int?>(sourceName);
        _MandrelUsed_ORIG = _MandrelUsed;
        dict.TryGetValue("TaskGroupInstanceId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TaskGroupInstanceId = (int?)sourceRow.Field<int?>(sourceName);
        _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
        dict.TryGetValue("Tasks", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _Tasks = (string)sourceRow.Field<string>(sourceName);
        _Tasks_ORIG = _Tasks;
      }
    }

    /// <summary>
    /// Loads the row the same way as the constructor above and also stores database, so the
    /// overloads without a Database argument work on the result.
    /// </summary>
    public vSequenceV2(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string sourceName = "";
      Dictionary<string, string> dict = ResolveColumns(sourceRow, aliases);

      if (dict != null)
      {
        mySQLObject = database;

        dict.TryGetValue("SequenceId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceId = (int)sourceRow.Field<int>(sourceName);
        _SequenceId_ORIG = _SequenceId;
        dict.TryGetValue("CasterCode", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _CasterCode = (int?)sourceRow.Field<int?>(sourceName);
        _CasterCode_ORIG = _CasterCode;
        dict.TryGetValue("FirstHeatId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _FirstHeatId = (int?)sourceRow.Field<int?>(sourceName);
        _FirstHeatId_ORIG = _FirstHeatId;
        dict.TryGetValue("LastHeatId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _LastHeatId = (int?)sourceRow.Field<int?>(sourceName);
        _LastHeatId_ORIG = _LastHeatId;
        dict.TryGetValue("SequenceName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceName = (string)sourceRow.Field<string>(sourceName);
        _SequenceName_ORIG = _SequenceName;
        dict.TryGetValue("TundishId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TundishId = (int)sourceRow.Field<int>(sourceName);
        _TundishId_ORIG = _TundishId;
        dict.TryGetValue("StopperRodOpen", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _StopperRodOpen = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _StopperRodOpen_ORIG = _StopperRodOpen;
        dict.TryGetValue("StopperRodClose", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _StopperRodClose = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _StopperRodClose_ORIG = _StopperRodClose;
        dict.TryGetValue("AimDeskullTime", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _AimDeskullTime = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _AimDeskullTime_ORIG = _AimDeskullTime;
        dict.TryGetValue("DeskullTime", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _DeskullTime = (DateTime?)sourceRow.Field<DateTime?>(sourceName);
        _DeskullTime_ORIG = _DeskullTime;
        dict.TryGetValue("TundishCar", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TundishCar = (int?)sourceRow.Field<int?>(sourceName);
        _TundishCar_ORIG = _TundishCar;
        dict.TryGetValue("SkullWeight", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SkullWeight = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _SkullWeight_ORIG = _SkullWeight;
        dict.TryGetValue("SlagDepth", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SlagDepth = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _SlagDepth_ORIG = _SlagDepth;
        dict.TryGetValue("Heats", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _Heats = (int?)sourceRow.Field<int?>(sourceName);
        _Heats_ORIG = _Heats;
        dict.TryGetValue("SequenceStateId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _SequenceStateId = (int)sourceRow.Field<int>(sourceName);
        _SequenceStateId_ORIG = _SequenceStateId;
        dict.TryGetValue("FirstHeatName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _FirstHeatName = (string)sourceRow.Field<string>(sourceName);
        _FirstHeatName_ORIG = _FirstHeatName;
        dict.TryGetValue("LastHeatName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _LastHeatName = (string)sourceRow.Field<string>(sourceName);
        _LastHeatName_ORIG = _LastHeatName;
        dict.TryGetValue("HoldMinutes", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _HoldMinutes = (decimal?)sourceRow.Field<decimal?>(sourceName);
        _HoldMinutes_ORIG = _HoldMinutes;
        dict.TryGetValue("CasterName", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _CasterName = (string)sourceRow.Field<string>(sourceName);
        _CasterName_ORIG = _CasterName;
        dict.TryGetValue("MandrelUsed", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _MandrelUsed = (int?)sourceRow.Field<int?>(sourceName);
        _MandrelUsed_ORIG = _MandrelUsed;
        dict.TryGetValue("TaskGroupInstanceId", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _TaskGroupInstanceId = (int?)sourceRow.Field<int?>(sourceName);
        _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
        dict.TryGetValue("Tasks", out sourceName);
        if (sourceRow.Table.Columns[sourceName] != null)
          _Tasks = (string)sourceRow.Field<string>(sourceName);
        _Tasks_ORIG = _Tasks;
      }
    }
    #endregion

    #region Database operations

    /// <summary>
    /// Runs SELECT * with no filter and no ORDER BY and wraps only the first returned row, so the
    /// row chosen is whichever the database returns first. Returns null for an empty result.
    /// </summary>
    public static vSequenceV2 SelectOne(Database database)
    {
      vSequenceV2 newObject = null;
      string sql = "SELECT * FROM vSequenceV2";
      // Every row is fetched even though only Rows[0] is used.
      DataTable ds = database.ExecuteSelect(sql);
      if (ds.Rows.Count > 0)
      {
        newObject = new vSequenceV2(ds.Rows[0]);
        // Assigned after construction because the DataRow constructor used here leaves mySQLObject
        // null.
        newObject.mySQLObject = database;
      }
      return newObject;
    }

    public static void SelectMax()
    {

    }

    /// <summary>
    /// where and orderBy are inserted as raw SQL text without their keywords, and a rowCount above
    /// zero adds TOP. Example: rowCount 5, where "Heats &gt; 3" and orderBy "SequenceId" give
    /// SELECT TOP 5 * FROM vSequenceV2 WHERE Heats &gt; 3 ORDER BY SequenceId. The returned list is
    /// empty, not null, when no rows come back.
    /// </summary>
    public static List<vSequenceV2> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<vSequenceV2> objectList = new List<vSequenceV2> { };
      string sql = "";

      if (rowCount > 0)
      {
        // Length is read on where and orderBy directly, so passing null throws
        // NullReferenceException; the defaults are empty strings.
        if (where.Length > 0)
        {
          sql = String.Format("SELECT TOP {0} * FROM vSequenceV2 WHERE {1}", rowCount, where);
        }
        else
        {
          sql = String.Format("SELECT TOP {0} * FROM vSequenceV2", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          sql = String.Format("SELECT * FROM vSequenceV2 WHERE {0}", where);
        }
        else
        {
          sql = String.Format("SELECT * FROM vSequenceV2");
        }
      }
      if (orderBy.Length > 0)
      {
        sql += String.Format(" ORDER BY {0}", orderBy);
      }

      DataTable ds = database.ExecuteSelect(sql);
      if (ds.Rows.Count > 0)
      {
        foreach (DataRow row in ds.Rows)
        {
          // Each row goes through ResolveColumns separately with no aliases, so the result's
          // column names must equal the ColumnNames entries, or start with them in order when
          // extra columns are present.
          vSequenceV2 newObject = new vSequenceV2(row);
          newObject.mySQLObject = database;
          objectList.Add(newObject);
        }
      }
      return objectList;
    }

    /// <summary>
    /// Builds an INSERT that lists only fields whose per-field flag is set, in ColumnNames order.
    /// Strings have apostrophes doubled and are quoted, nulls become null, dates are written as
    /// invariant yyyy-MM-dd'T'HH:mm:ss.fff text, and decimals use the invariant culture. Example:
    /// with only SequenceName "A'B" and Heats 4 set, it returns INSERT INTO
    /// vSequenceV2(SequenceName,Heats) VALUES ('A''B',4).
    /// </summary>
    public string CreateInsert()
    {
      string sql = "INSERT INTO vSequenceV2";
      string fieldList = "(";
      string valueList = " VALUES (";
      string prefix = "";

      // The three non-nullable keys are written as bare numbers with no null branch. A value set
      // only by a constructor never raises the flag, so it stays out of the statement.
      if (SequenceIdDirty)
      {
        fieldList += String.Format("{0}SequenceId", prefix);
        valueList += String.Format("{0}{1}", prefix, _SequenceId);
        prefix = ",";
      }

      if (CasterCodeDirty)
      {
        fieldList += String.Format("{0}CasterCode", prefix);
        valueList += String.Format("{0}{1}", prefix, _CasterCode?.ToString() ?? "null");
        prefix = ",";
      }

      if (FirstHeatIdDirty)
      {
        fieldList += String.Format("{0}FirstHeatId", prefix);
        valueList += String.Format("{0}{1}", prefix, _FirstHeatId?.ToString() ?? "null");
        prefix = ",";
      }

      if (LastHeatIdDirty)
      {
        fieldList += String.Format("{0}LastHeatId", prefix);
        valueList += String.Format("{0}{1}", prefix, _LastHeatId?.ToString() ?? "null");
        prefix = ",";
      }

      if (SequenceNameDirty)
      {
        fieldList += String.Format("{0}SequenceName", prefix);
        string safeSequenceName = SequenceName;
        safeSequenceName = safeSequenceName?.Replace("'", "''");
        valueList += safeSequenceName == null ? String.Format("{0}null", prefix) : String.Format("{0}'{1}'", prefix, safeSequenceName);
        prefix = ",";
      }

      if (TundishIdDirty)
      {
        fieldList += String.Format("{0}TundishId", prefix);
        valueList += String.Format("{0}{1}", prefix, _TundishId);
        prefix = ",";
      }

      if (StopperRodOpenDirty)
      {
        fieldList += String.Format("{0}StopperRodOpen", prefix);
        // Dates are quoted with millisecond precision in the invariant culture, so the text does
        // not depend on the machine's locale. No time zone or DateTime.Kind is written.
        valueList += _StopperRodOpen.HasValue ? String.Format("{0}'{1}'", prefix, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", prefix);
        prefix = ",";
      }

      if (StopperRodCloseDirty)
      {
        fieldList += String.Format("{0}StopperRodClose", prefix);
        valueList += _StopperRodClose.HasValue ? String.Format("{0}'{1}'", prefix, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", prefix);
        prefix = ",";
      }

      if (AimDeskullTimeDirty)
      {
        fieldList += String.Format("{0}AimDeskullTime", prefix);
        valueList += _AimDeskullTime.HasValue ? String.Format("{0}'{1}'", prefix, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", prefix);
        prefix = ",";
      }

      if (DeskullTimeDirty)
      {
        fieldList += String.Format("{0}DeskullTime", prefix);
        valueList += _DeskullTime.HasValue ? String.Format("{0}'{1}'", prefix, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}null", prefix);
        prefix = ",";
      }

      if (TundishCarDirty)
      {
        fieldList += String.Format("{0}TundishCar", prefix);
        valueList += String.Format("{0}{1}", prefix, _TundishCar?.ToString() ?? "null");
        prefix = ",";
      }

      if (SkullWeightDirty)
      {
        fieldList += String.Format("{0}SkullWeight", prefix);
        // Decimals use InvariantCulture so the separator is always a period, for example 12.5
        // rather than 12,5. The int? fields use the default ToString.
        valueList += String.Format("{0}{1}", prefix, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "null");
        prefix = ",";
      }

      if (SlagDepthDirty)
      {
        fieldList += String.Format("{0}SlagDepth", prefix);
        valueList += String.Format("{0}{1}", prefix, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "null");
        prefix = ",";
      }

      if (HeatsDirty)
      {
        fieldList += String.Format("{0}Heats", prefix);
        valueList += String.Format("{0}{1}", prefix, _Heats?.ToString() ?? "null");
        prefix = ",";
      }

      if (SequenceStateIdDirty)
      {
        fieldList += String.Format("{0}SequenceStateId", prefix);
        valueList += String.Format("{0}{1}", prefix, _SequenceStateId);
        prefix = ",";
      }

      if (FirstHeatNameDirty)
      {
        fieldList += String.Format("{0}FirstHeatName", prefix);
        string safeFirstHeatName = FirstHeatName;
        safeFirstHeatName = safeFirstHeatName?.Replace("'", "''");
        valueList += safeFirstHeatName == null ? String.Format("{0}null", prefix) : String.Format("{0}'{1}'", prefix, safeFirstHeatName);
        prefix = ",";
      }

      if (LastHeatNameDirty)
      {
        fieldList += String.Format("{0}LastHeatName", prefix);
        string safeLastHeatName = LastHeatName;
        safeLastHeatName = safeLastHeatName?.Replace("'", "''");
        valueList += safeLastHeatName == null ? String.Format("{0}null", prefix) : String.Format("{0}'{1}'", prefix, safeLastHeatName);
        prefix = ",";
      }

      if (HoldMinutesDirty)
      {
        fieldList += String.Format("{0}HoldMinutes", prefix);
        valueList += String.Format("{0}{1}", prefix, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "null");
        prefix = ",";
      }

      if (CasterNameDirty)
      {
        fieldList += String.Format("{0}CasterName", prefix);
        string safeCasterName = CasterName;
        safeCasterName = safeCasterName?.Replace("'", "''");
        valueList += safeCasterName == null ? String.Format("{0}null", prefix) : String.Format("{0}'{1}'", prefix, safeCasterName);
        prefix = ",";
      }

      if (MandrelUsedDirty)
      {
        fieldList += String.Format("{0}MandrelUsed", prefix);
        valueList += String.Format("{0}{1}", prefix, _MandrelUsed?.ToString() ?? "null");
        prefix = ",";
      }

      if (TaskGroupInstanceIdDirty)
      {
        fieldList += String.Format("{0}TaskGroupInstanceId", prefix);
        valueList += String.Format("{0}{1}", prefix, _TaskGroupInstanceId?.ToString() ?? "null");
        prefix = ",";
      }

      if (TasksDirty)
      {
        fieldList += String.Format("{0}Tasks", prefix);
        string safeTasks = Tasks;
        safeTasks = safeTasks?.Replace("'", "''");
        valueList += safeTasks == null ? String.Format("{0}null", prefix) : String.Format("{0}'{1}'", prefix, safeTasks);
        prefix = ",";
      }

      sql += fieldList + ")";
      sql += valueList + ")";

      // prefix becomes "," after the first flagged field, so an object with no flags yields an
      // empty string and Insert skips the database call.
      return prefix.Length > 0 ? sql : "";
    }

    /// <summary>
    /// Runs CreateInsert and, when the database reports at least one affected row, clears every
    /// flag and copies the current values to _ORIG. Returns null when there was nothing to insert.
    /// If ExecuteInsert gives null or a RowCount of 0, the flags stay set and the same fields are
    /// sent again on the next call.
    /// </summary>
    public InsertResults Insert(Database database)
    {
      InsertResults results = null;
      string sql = CreateInsert();

      if (sql.Length > 0)
      {
        // A null result is checked for below and handed back to the caller unchanged.
        results = database.ExecuteInsert(sql);
        if (results != null)
        {
          if (results.RowCount > 0)
          {
            dirty = false;
            SequenceIdDirty = false;
            CasterCodeDirty = false;
            FirstHeatIdDirty = false;
            LastHeatIdDirty = false;
            SequenceNameDirty = false;
            TundishIdDirty = false;
            StopperRodOpenDirty = false;
            StopperRodCloseDirty = false;
            AimDeskullTimeDirty = false;
            DeskullTimeDirty = false;
            TundishCarDirty = false;
            SkullWeightDirty = false;
            SlagDepthDirty = false;
            HeatsDirty = false;
            SequenceStateIdDirty = false;
            FirstHeatNameDirty = false;
            LastHeatNameDirty = false;
            HoldMinutesDirty = false;
            CasterNameDirty = false;
            MandrelUsedDirty = false;
            TaskGroupInstanceIdDirty = false;
            TasksDirty = false;
            // Resyncing _ORIG makes Update(database, where) treat the inserted values as unchanged
            // and lets ResetRecord return to them rather than to the values before the insert.
            _SequenceId_ORIG = _SequenceId;
            _CasterCode_ORIG = _CasterCode;
            _FirstHeatId_ORIG = _FirstHeatId;
            _LastHeatId_ORIG = _LastHeatId;
            _SequenceName_ORIG = _SequenceName;
            _TundishId_ORIG = _TundishId;
            _StopperRodOpen_ORIG = _StopperRodOpen;
            _StopperRodClose_ORIG = _StopperRodClose;
            _AimDeskullTime_ORIG = _AimDeskullTime;
            _DeskullTime_ORIG = _DeskullTime;
            _TundishCar_ORIG = _TundishCar;
            _SkullWeight_ORIG = _SkullWeight;
            _SlagDepth_ORIG = _SlagDepth;
            _Heats_ORIG = _Heats;
            _SequenceStateId_ORIG = _SequenceStateId;
            _FirstHeatName_ORIG = _FirstHeatName;
            _LastHeatName_ORIG = _LastHeatName;
            _HoldMinutes_ORIG = _HoldMinutes;
            _CasterName_ORIG = _CasterName;
            _MandrelUsed_ORIG = _MandrelUsed;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _Tasks_ORIG = _Tasks;
          }
        }
      }
      return results;
    }

    /// <summary>
    /// Uses mySQLObject and throws a plain Exception when no Database was attached by a constructor
    /// or a Select method.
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
    /// Builds an UPDATE with no WHERE clause from the flagged fields, so once executed it applies
    /// to every row of vSequenceV2. As a side effect, dirty is cleared and then raised again only
    /// when a flagged field is found, so the text is empty when no per-field flag is set. Values
    /// are not compared with _ORIG, so a field assigned its own value is still written.
    /// </summary>
    public string CreateUpdate()
    {
      string sql = "";
      if (dirty)
      {
        // Reset here and raised again inside each flagged branch; the check at the end depends on
        // this to detect an empty SET list.
        dirty = false;
        string prefix = "";
        string termPart = "";
        sql = "UPDATE vSequenceV2 SET ";

        if (SequenceIdDirty)
        {
          dirty = true;
          termPart = String.Format("{0}SequenceId = {1}", prefix, _SequenceId, SequenceId);
          prefix = ",";
          sql += termPart;
        }

        if (CasterCodeDirty)
        {
          dirty = true;
          // A null int? becomes the NULL keyword; a non-null value is formatted as a bare number
          // by String.Format.
          if (_CasterCode == null)
          {
            termPart = String.Format("{0}CasterCode = NULL", prefix, _CasterCode);
          }
          else
          {
            termPart = String.Format("{0}CasterCode = {1}", prefix, _CasterCode);
          }
          prefix = ",";
          sql += termPart;
        }

        if (FirstHeatIdDirty)
        {
          dirty = true;
          if (_FirstHeatId == null)
          {
            termPart = String.Format("{0}FirstHeatId = NULL", prefix, _FirstHeatId);
          }
          else
          {
            termPart = String.Format("{0}FirstHeatId = {1}", prefix, _FirstHeatId);
          }
          prefix = ",";
          sql += termPart;
        }

        if (LastHeatIdDirty)
        {
          dirty = true;
          if (_LastHeatId == null)
          {
            termPart = String.Format("{0}LastHeatId = NULL", prefix, _LastHeatId);
          }
          else
          {
            termPart = String.Format("{0}LastHeatId = {1}", prefix, _LastHeatId);
          }
          prefix = ",";
          sql += termPart;
        }

        if (SequenceNameDirty)
        {
          dirty = true;
          if (_SequenceName == null)
          {
            termPart = String.Format("{0}SequenceName = NULL", prefix, _SequenceName);
          }
          else
          {
            // The string is escaped by doubling apostrophes and then quoted. Unlike CreateInsert
            // there is no ?. here, because the null case was handled in the branch above.
            string safeSequenceName = SequenceName;
            safeSequenceName = safeSequenceName.Replace("'", "''");
            termPart = String.Format("{0}SequenceName = '{1}'", prefix, safeSequenceName);
          }
          prefix = ",";
          sql += termPart;
        }

        if (TundishIdDirty)
        {
          dirty = true;
          termPart = String.Format("{0}TundishId = {1}", prefix, _TundishId, TundishId);
          prefix = ",";
          sql += termPart;
        }

        if (StopperRodOpenDirty)
        {
          dirty = true;
          if (_StopperRodOpen == null)
          {
            termPart = String.Format("{0}StopperRodOpen = NULL", prefix, _StopperRodOpen);
          }
          else
          {
            // Same invariant date format as CreateInsert, so both statements send identical date
            // text.
            termPart = String.Format("{0}StopperRodOpen = '{1}'", prefix, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          prefix = ",";
          sql += termPart;
        }

        if (StopperRodCloseDirty)
        {
          dirty = true;
          if (_StopperRodClose == null)
          {
            termPart = String.Format("{0}StopperRodClose = NULL", prefix, _StopperRodClose);
          }
          else
          {
            termPart = String.Format("{0}StopperRodClose = '{1}'", prefix, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          prefix = ",";
          sql += termPart;
        }

        if (AimDeskullTimeDirty)
        {
          dirty = true;
          if (_AimDeskullTime == null)
          {
            termPart = String.Format("{0}AimDeskullTime = NULL", prefix, _AimDeskullTime);
          }
          else
          {
            termPart = String.Format("{0}AimDeskullTime = '{1}'", prefix, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          prefix = ",";
          sql += termPart;
        }

        if (DeskullTimeDirty)
        {
          dirty = true;
          if (_DeskullTime == null)
          {
            termPart = String.Format("{0}DeskullTime = NULL", prefix, _DeskullTime);
          }
          else
          {
            termPart = String.Format("{0}DeskullTime = '{1}'", prefix, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          prefix = ",";
          sql += termPart;
        }

        if (TundishCarDirty)
        {
          dirty = true;
          if (_TundishCar == null)
          {
            termPart = String.Format("{0}TundishCar = NULL", prefix, _TundishCar);
          }
          else
          {
            termPart = String.Format("{0}TundishCar = {1}", prefix, _TundishCar);
          }
          prefix = ",";
          sql += termPart;
        }

        if (SkullWeightDirty)
        {
          dirty = true;
          if (_SkullWeight == null)
          {
            termPart = String.Format("{0}SkullWeight = NULL", prefix, _SkullWeight);
          }
          else
          {
            // The InvariantCulture provider keeps the decimal separator a period, for example
            // 0.75, whatever the current culture is.
            termPart = String.Format(CultureInfo.InvariantCulture, "{0}SkullWeight = {1}", prefix, _SkullWeight);
          }
          prefix = ",";
          sql += termPart;
        }

        if (SlagDepthDirty)
        {
          dirty = true;
          if (_SlagDepth == null)
          {
            termPart = String.Format("{0}SlagDepth = NULL", prefix, _SlagDepth);
          }
          else
          {
            termPart = String.Format(CultureInfo.InvariantCulture, "{0}SlagDepth = {1}", prefix, _SlagDepth);
          }
          prefix = ",";
          sql += termPart;
        }

        if (HeatsDirty)
        {
          dirty = true;
          if (_Heats == null)
          {
            termPart = String.Format("{0}Heats = NULL", prefix, _Heats);
          }
          else
          {
            termPart = String.Format("{0}Heats = {1}", prefix, _Heats);
          }
          prefix = ",";
          sql += termPart;
        }

        if (SequenceStateIdDirty)
        {
          dirty = true;
          termPart = String.Format("{0}SequenceStateId = {1}", prefix, _SequenceStateId, SequenceStateId);
          prefix = ",";
          sql += termPart;
        }

        if (FirstHeatNameDirty)
        {
          dirty = true;
          if (_FirstHeatName == null)
          {
            termPart = String.Format("{0}FirstHeatName = NULL", prefix, _FirstHeatName);
          }
          else
          {
            string safeFirstHeatName = FirstHeatName;
            safeFirstHeatName = safeFirstHeatName.Replace("'", "''");
            termPart = String.Format("{0}FirstHeatName = '{1}'", prefix, safeFirstHeatName);
          }
          prefix = ",";
          sql += termPart;
        }

        if (LastHeatNameDirty)
        {
          dirty = true;
          if (_LastHeatName == null)
          {
            termPart = String.Format("{0}LastHeatName = NULL", prefix, _LastHeatName);
          }
          else
          {
            string safeLastHeatName = LastHeatName;
            safeLastHeatName = safeLastHeatName.Replace("'", "''");
            termPart = String.Format("{0}LastHeatName = '{1}'", prefix, safeLastHeatName);
          }
          prefix = ",";
          sql += termPart;
        }

        if (HoldMinutesDirty)
        {
          dirty = true;
          if (_HoldMinutes == null)
          {
            termPart = String.Format("{0}HoldMinutes = NULL", prefix, _HoldMinutes);
          }
          else
          {
            termPart = String.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", prefix, _HoldMinutes);
          }
          prefix = ",";
          sql += termPart;
        }

        if (CasterNameDirty)
        {
          dirty = true;
          if (_CasterName == null)
          {
            termPart = String.Format("{0}CasterName = NULL", prefix, _CasterName);
          }
          else
          {
            string safeCasterName = CasterName;
            safeCasterName = safeCasterName.Replace("'", "''");
            termPart = String.Format("{0}CasterName = '{1}'", prefix, safeCasterName);
          }
          prefix = ",";
          sql += termPart;
        }

        if (MandrelUsedDirty)
        {
          dirty = true;
          if (_MandrelUsed == null)
          {
            termPart = String.Format("{0}MandrelUsed = NULL", prefix, _MandrelUsed);
          }
          else
          {
            termPart = String.Format("{0}MandrelUsed = {1}", prefix, _MandrelUsed);
          }
          prefix = ",";
          sql += termPart;
        }

        if (TaskGroupInstanceIdDirty)
        {
          dirty = true;
          if (_TaskGroupInstanceId == null)
          {
            termPart = String.Format("{0}TaskGroupInstanceId = NULL", prefix, _TaskGroupInstanceId);
          }
          else
          {
            termPart = String.Format("{0}TaskGroupInstanceId = {1}", prefix, _TaskGroupInstanceId);
          }
          prefix = ",";
          sql += termPart;
        }

        if (TasksDirty)
        {
          dirty = true;
          if (_Tasks == null)
          {
            termPart = String.Format("{0}Tasks = NULL", prefix, _Tasks);
          }
          else
          {
            string safeTasks = Tasks;
            safeTasks = safeTasks.Replace("'", "''");
            termPart = String.Format("{0}Tasks = '{1}'", prefix, safeTasks);
          }
          prefix = ",";
          sql += termPart;
        }
      }

      //Final verification that work is to be done
      //We could have a change tracked numeric vaiable that is updated to a value that it already contains.
      if (!dirty)
      {
        // dirty is false here when it was already false on entry or when no per-field flag was
        // set, so callers receive an empty string and run nothing.
        sql = "";
      }

      return sql;
    }

    /// <summary>
    /// Executes CreateUpdate's statement and, when at least one row is affected, clears every flag
    /// and resyncs _ORIG. Returns true without touching the database when there is nothing to send.
    /// Returns false when the statement affects zero rows, and then the flags stay set.
    /// </summary>
    public bool UpdateNoWhereClause(Database database)
    {
      bool result = true;
      string sql = CreateUpdate();

      if (sql.Length > 0)
      {
        // Only a positive affected-row count counts as success; zero rows gives false even though
        // the SQL ran.
        result = (database.ExecuteUpdate(sql) > 0);
        if (result == true)
        {
          dirty = false;
          SequenceIdDirty = false;
          CasterCodeDirty = false;
          FirstHeatIdDirty = false;
          LastHeatIdDirty = false;
          SequenceNameDirty = false;
          TundishIdDirty = false;
          StopperRodOpenDirty = false;
          StopperRodCloseDirty = false;
          AimDeskullTimeDirty = false;
          DeskullTimeDirty = false;
          TundishCarDirty = false;
          SkullWeightDirty = false;
          SlagDepthDirty = false;
          HeatsDirty = false;
          SequenceStateIdDirty = false;
          FirstHeatNameDirty = false;
          LastHeatNameDirty = false;
          HoldMinutesDirty = false;
          CasterNameDirty = false;
          MandrelUsedDirty = false;
          TaskGroupInstanceIdDirty = false;
          TasksDirty = false;
          // As in Insert, the current values become the new baseline for Update(database, where)
          // and ResetRecord.
          _SequenceId_ORIG = _SequenceId;
          _CasterCode_ORIG = _CasterCode;
          _FirstHeatId_ORIG = _FirstHeatId;
          _LastHeatId_ORIG = _LastHeatId;
          _SequenceName_ORIG = _SequenceName;
          _TundishId_ORIG = _TundishId;
          _StopperRodOpen_ORIG = _StopperRodOpen;
          _StopperRodClose_ORIG = _StopperRodClose;
          _AimDeskullTime_ORIG = _AimDeskullTime;
          _DeskullTime_ORIG = _DeskullTime;
          _TundishCar_ORIG = _TundishCar;
          _SkullWeight_ORIG = _SkullWeight;
          _SlagDepth_ORIG = _SlagDepth;
          _Heats_ORIG = _Heats;
          _SequenceStateId_ORIG = _SequenceStateId;
          _FirstHeatName_ORIG = _FirstHeatName;
          _LastHeatName_ORIG = _LastHeatName;
          _HoldMinutes_ORIG = _HoldMinutes;
          _CasterName_ORIG = _CasterName;
          _MandrelUsed_ORIG = _MandrelUsed;
          _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
          _Tasks_ORIG = _Tasks;
        }
      }
      return result;
    }

    /// <summary>
    /// Uses mySQLObject and throws when none is attached.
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
    /// Builds SET terms from fields whose value differs from _ORIG and ignores the dirty flags. The
    /// where text is appended after a space as raw text, so the caller supplies the keyword, for
    /// example "WHERE SequenceId = 7". The statement runs only when at least one term exists;
    /// otherwise the method returns true. Flags and _ORIG are left unchanged, so a repeat call
    /// sends the same terms.
    /// </summary>
    public bool Update(Database database, string where)
    {
      bool result = true;
      string termPart = "";
      string prefix = "";
      string sql = "UPDATE vSequenceV2 SET ";

      // Comparison is by value: != on int?, decimal? and DateTime? treats null and a value as
      // different, and != on strings compares text, so setting a field back to its loaded value
      // drops its term.
      if (_SequenceId != _SequenceId_ORIG)
      {
        termPart = String.Format("{0}SequenceId = {1}", prefix, _SequenceId);
        prefix = ",";
        sql += termPart;
      }

      if (_CasterCode != _CasterCode_ORIG)
      {
        termPart = String.Format("{0}CasterCode = {1}", prefix, _CasterCode?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_FirstHeatId != _FirstHeatId_ORIG)
      {
        termPart = String.Format("{0}FirstHeatId = {1}", prefix, _FirstHeatId?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_LastHeatId != _LastHeatId_ORIG)
      {
        termPart = String.Format("{0}LastHeatId = {1}", prefix, _LastHeatId?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_SequenceName != _SequenceName_ORIG)
      {
        string safeSequenceName = SequenceName;
        safeSequenceName = safeSequenceName?.Replace("'", "''");
        termPart = safeSequenceName == null ? String.Format("{0}SequenceName = NULL", prefix) : String.Format("{0}SequenceName = '{1}'", prefix, safeSequenceName);
        prefix = ",";
        sql += termPart;
      }

      if (_TundishId != _TundishId_ORIG)
      {
        termPart = String.Format("{0}TundishId = {1}", prefix, _TundishId);
        prefix = ",";
        sql += termPart;
      }

      if (_StopperRodOpen != _StopperRodOpen_ORIG)
      {
        termPart = _StopperRodOpen.HasValue ? String.Format("{0}StopperRodOpen = '{1}'", prefix, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}StopperRodOpen = NULL", prefix);
        prefix = ",";
        sql += termPart;
      }

      if (_StopperRodClose != _StopperRodClose_ORIG)
      {
        termPart = _StopperRodClose.HasValue ? String.Format("{0}StopperRodClose = '{1}'", prefix, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}StopperRodClose = NULL", prefix);
        prefix = ",";
        sql += termPart;
      }

      if (_AimDeskullTime != _AimDeskullTime_ORIG)
      {
        termPart = _AimDeskullTime.HasValue ? String.Format("{0}AimDeskullTime = '{1}'", prefix, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}AimDeskullTime = NULL", prefix);
        prefix = ",";
        sql += termPart;
      }

      if (_DeskullTime != _DeskullTime_ORIG)
      {
        termPart = _DeskullTime.HasValue ? String.Format("{0}DeskullTime = '{1}'", prefix, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : String.Format("{0}DeskullTime = NULL", prefix);
        prefix = ",";
        sql += termPart;
      }

      if (_TundishCar != _TundishCar_ORIG)
      {
        termPart = String.Format("{0}TundishCar = {1}", prefix, _TundishCar?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_SkullWeight != _SkullWeight_ORIG)
      {
        termPart = String.Format("{0}SkullWeight = {1}", prefix, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_SlagDepth != _SlagDepth_ORIG)
      {
        termPart = String.Format("{0}SlagDepth = {1}", prefix, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_Heats != _Heats_ORIG)
      {
        termPart = String.Format("{0}Heats = {1}", prefix, _Heats?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_SequenceStateId != _SequenceStateId_ORIG)
      {
        termPart = String.Format("{0}SequenceStateId = {1}", prefix, _SequenceStateId);
        prefix = ",";
        sql += termPart;
      }

      if (_FirstHeatName != _FirstHeatName_ORIG)
      {
        string safeFirstHeatName = FirstHeatName;
        safeFirstHeatName = safeFirstHeatName?.Replace("'", "''");
        termPart = safeFirstHeatName == null ? String.Format("{0}FirstHeatName = NULL", prefix) : String.Format("{0}FirstHeatName = '{1}'", prefix, safeFirstHeatName);
        prefix = ",";
        sql += termPart;
      }

      if (_LastHeatName != _LastHeatName_ORIG)
      {
        string safeLastHeatName = LastHeatName;
        safeLastHeatName = safeLastHeatName?.Replace("'", "''");
        termPart = safeLastHeatName == null ? String.Format("{0}LastHeatName = NULL", prefix) : String.Format("{0}LastHeatName = '{1}'", prefix, safeLastHeatName);
        prefix = ",";
        sql += termPart;
      }

      if (_HoldMinutes != _HoldMinutes_ORIG)
      {
        termPart = String.Format("{0}HoldMinutes = {1}", prefix, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_CasterName != _CasterName_ORIG)
      {
        string safeCasterName = CasterName;
        safeCasterName = safeCasterName?.Replace("'", "''");
        termPart = safeCasterName == null ? String.Format("{0}CasterName = NULL", prefix) : String.Format("{0}CasterName = '{1}'", prefix, safeCasterName);
        prefix = ",";
        sql += termPart;
      }

      if (_MandrelUsed != _MandrelUsed_ORIG)
      {
        termPart = String.Format("{0}MandrelUsed = {1}", prefix, _MandrelUsed?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
      {
        termPart = String.Format("{0}TaskGroupInstanceId = {1}", prefix, _TaskGroupInstanceId?.ToString() ?? "NULL");
        prefix = ",";
        sql += termPart;
      }

      if (_Tasks != _Tasks_ORIG)
      {
        string safeTasks = Tasks;
        safeTasks = safeTasks?.Replace("'", "''");
        termPart = safeTasks == null ? String.Format("{0}Tasks = NULL", prefix) : String.Format("{0}Tasks = '{1}'", prefix, safeTasks);
        prefix = ",";
        sql += termPart;
      }

      sql += " ";
      // An empty where leaves the statement without a filter, so every row would receive the
      // terms.
      sql += where;

      // With no differing field the text would be UPDATE vSequenceV2 SET followed only by the
      // where text, so it is not executed.
      if (prefix.Length > 0)
      {
        result = (database.ExecuteUpdate(sql) > 0);
      }

      return result;
    }

    /// <summary>
    /// Counts all rows of vSequenceV2 with no filter. Zero rows leads to Insert; otherwise
    /// UpdateNoWhereClause runs, which updates every row. The update outcome is wrapped as
    /// InsertResults(1) or InsertResults(0). UpdateNoWhereClause returns true when there is nothing
    /// to send, so that case also yields InsertResults(1).
    /// </summary>
    public InsertResults InsertOrUpdateNoWhereClause(Database database)
    {
      InsertResults returnValue = null;
      bool insertRecord = true;
      string sql = String.Format("SELECT COUNT(*) FROM vSequenceV2 ");
      DataTable ds = database.ExecuteSelect(sql);
      // An empty result table leaves insertRecord true, so Insert is chosen.
      if (ds.Rows.Count > 0)
      {
        insertRecord = (Convert.ToInt32(ds.Rows[0][0]) == 0);
      }

      if (insertRecord)
      {
        returnValue = Insert(database);
        returnValue?.IdentityValid();

        if (returnValue != null)
        {
          if (returnValue.RowCount > 0)
          {
            dirty = false;
          }
        }
      }
      else
      {
        // Reached when at least one row exists. The update has no WHERE, so every existing row
        // takes this object's flagged values.
        if (UpdateNoWhereClause(database))
        {
          returnValue = new InsertResults(1);
          dirty = false;
        }
        else
        {
          returnValue = new InsertResults(0);
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Uses mySQLObject and throws when none is attached.
    /// </summary>
    public InsertResults InsertOrUpdateNoWhereClause()
    {
      InsertResults returnValue = null;
      if (mySQLObject != null)
      {
        returnValue = InsertOrUpdateNoWhereClause(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// termPart is empty at the check, so every call throws with the no-unique-key message and the
    /// DELETE text is never returned.
    /// </summary>
    public string CreateDelete()
    {
      string sql = "DELETE FROM vSequenceV2 ";
      string termPart = "";

      if (termPart.Length == 0) { throw new Exception("No unique key exists for this table.  Cannot call CreateDelete"); };

      return sql;
    }

    /// <summary>
    /// CreateDelete throws before any database call, so this overload passes that exception on
    /// instead of returning a result.
    /// </summary>
    public bool DeleteNoWhereClause(Database database)
    {
      bool result = true;
      string sql = CreateDelete();

      if (sql.Length > 0)
      {
        result = (database.ExecuteDelete(sql) > 0);
      }
      return result;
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
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Unlike Update, where here is the condition only, because WHERE is added by this method.
    /// Example: where "SequenceId = 7" gives DELETE FROM vSequenceV2 WHERE SequenceId = 7. Returns
    /// whether ExecuteDelete reported any affected row; the record's own field values play no part.
    /// </summary>
    public static bool Delete(Database database, string where)
    {
      bool result = true;
      string sql = String.Format("DELETE FROM vSequenceV2 WHERE {0}", where);

      if (sql.Length > 0)
      {
        result = (database.ExecuteDelete(sql) > 0);
      }

      return result;
    }

    /// <summary>
    /// Runs the static Delete on mySQLObject and throws when none is attached. This object's fields
    /// and markForDelete are not used.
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

    #endregion
  }
}
