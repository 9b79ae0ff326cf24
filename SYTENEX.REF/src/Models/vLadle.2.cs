/*
 * Maps rows of the vLadle database object to an in-memory record and builds SQL text to read,
 * insert, update and delete them. Each of the thirteen columns has three parts: a current value,
 * an _ORIG snapshot and its own dirty flag. Constructors fill the value and the snapshot together,
 * and property setters raise the column flag and the shared dirty flag. A successful Insert or
 * UpdateNoWhereClause copies values into the snapshots and clears the flags. ResolveColumns
 * matches DataRow column names, optionally renamed through alias pairs, before the DataRow
 * constructors read them. Every statement runs through a CommonLibrary Database, and the overloads
 * without a database argument throw when mySQLObject is null.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SYTENEX.REF.Models
{
  //----------------------------------------------------------------------------
  public class vLadle
  {
    #region Dirty support
    //--------------------------------------------------------------------------
    private bool dirty = false;
    /// <summary>
    /// The shared flag is set by every property setter. It is cleared by ResetRecord, by a
    /// successful Insert or UpdateNoWhereClause, and by InsertOrUpdateNoWhereClause. CreateUpdate
    /// recomputes it from the per-column flags. Only code inside the class can read it.
    /// </summary>
    private bool Dirty
    {
      get { return dirty; }
    }

    /// <summary>
    /// ResetRecord sets this back to false along with the dirty flags.
    /// </summary>
    private bool markForDelete = false;
    private bool MarkForDelete
    {
      get { return markForDelete; }
      set { markForDelete = value; }
    }
    #endregion

    /// <summary>
    /// The database used by the overloads that take no database argument. It is set by the database
    /// constructors, by the copy constructor (the same reference as the source's), and by SelectOne
    /// and SelectMany. While it is null, those overloads throw.
    /// </summary>
    private CommonLibrary.Database.Database mySQLObject = null;

    #region Column Info
    //--------------------------------------------------------------------------
    private string[] ColumnNames =
      [
        "RootId",
        "RootName",
        "RootTypeId",
        "IsActive",
        "LocationId",
        "RootStateId",
        "StateComments",
        "NeedsAttention",
        "AttentionComments",
        "SupervisorInstructions",
        "WorkerComments",
        "SlideGateLeftOpenForPreheat",
        "Components",
      ];

    /// <summary>
    /// The RootName setter passes the literal 50 to Left rather than reading this field, so
    /// changing the field alone does not change truncation.
    /// </summary>
    public static readonly int RootNameMaxLength = 50;
    /// <summary>
    /// These -1 values match the literals passed to Left in the StateComments, AttentionComments,
    /// SupervisorInstructions, WorkerComments and Components setters, which also use literals
    /// rather than these fields.
    /// </summary>
    public static readonly int StateCommentsMaxLength = -1;
    public static readonly int AttentionCommentsMaxLength = -1;
    public static readonly int SupervisorInstructionsMaxLength = -1;
    public static readonly int WorkerCommentsMaxLength = -1;
    public static readonly int ComponentsMaxLength = -1;
    #endregion

    #region Members
    /// <summary>
    /// Each column has three fields: the current value, an _ORIG snapshot of the last loaded or
    /// saved value, and a flag set by the setter. Update compares the value with the snapshot,
    /// while CreateInsert and CreateUpdate read only the flags. The two can disagree: assigning the
    /// loaded value back raises the flag while the value still equals the snapshot.
    /// </summary>
    private int _RootId = Constants.UNDEFINEDINT;
    private int _RootId_ORIG = Constants.UNDEFINEDINT;
    private bool RootIdDirty = false;

    /// <summary>
    /// RootName starts at Constants.UNDEFINEDSTRING. CreateUpdate writes NULL whenever the current
    /// value still equals that constant.
    /// </summary>
    private string _RootName = Constants.UNDEFINEDSTRING;
    private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
    private bool RootNameDirty = false;

    private int _RootTypeId = Constants.UNDEFINEDINT;
    private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
    private bool RootTypeIdDirty = false;

    private bool _IsActive = false;
    private bool _IsActive_ORIG = false;
    private bool IsActiveDirty = false;

    /// <summary>
    /// Nullable columns start at null. CreateInsert and both update builders write the SQL keyword
    /// NULL for a null value.
    /// </summary>
    private Nullable<int> _LocationId = null;
    private Nullable<int> _LocationId_ORIG = null;
    private bool LocationIdDirty = false;

    private Nullable<int> _RootStateId = null;
    private Nullable<int> _RootStateId_ORIG = null;
    private bool RootStateIdDirty = false;

    /// <summary>
    /// Text columns start as null. While they are null, CreateInsert and the update builders write
    /// NULL instead of a quoted string.
    /// </summary>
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

    private Nullable<int> _SlideGateLeftOpenForPreheat = null;
    private Nullable<int> _SlideGateLeftOpenForPreheat_ORIG = null;
    private bool SlideGateLeftOpenForPreheatDirty = false;

    private string _Components = null;
    private string _Components_ORIG = null;
    private bool ComponentsDirty = false;
    #endregion

    #region Properties
    /// <summary>
    /// Every setter stores the value and raises both the shared and the column flag, even when the
    /// new value equals the old one. So RootId = RootId still puts RootId into the next
    /// CreateInsert or CreateUpdate.
    /// </summary>
    public int RootId
    {
      get { return _RootId; }
      set {
            _RootId = value;
            dirty = true;
            RootIdDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string RootName
    {
      get { return _RootName; }
      set {
            // Truncation happens on assignment, so the stored value, the snapshot taken after a
            // save and the SQL all carry the shortened text. The constructors assign the backing
            // field directly and skip this step.
            _RootName = CommonLibrary.StringExtention.Left(value,50);
            dirty = true;
            RootNameDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public int RootTypeId
    {
      get { return _RootTypeId; }
      set {
            _RootTypeId = value;
            dirty = true;
            RootTypeIdDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public bool IsActive
    {
      get { return _IsActive; }
      set {
            _IsActive = value;
            dirty = true;
            IsActiveDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public Nullable<int> LocationId
    {
      get { return _LocationId; }
      set {
            _LocationId = value;
            dirty = true;
            LocationIdDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public Nullable<int> RootStateId
    {
      get { return _RootStateId; }
      set {
            _RootStateId = value;
            dirty = true;
            RootStateIdDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string StateComments
    {
      get { return _StateComments; }
      set {
            _StateComments = CommonLibrary.StringExtention.Left(value,-1);
            dirty = true;
            StateCommentsDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public bool NeedsAttention
    {
      get { return _NeedsAttention; }
      set {
            _NeedsAttention = value;
            dirty = true;
            NeedsAttentionDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string AttentionComments
    {
      get { return _AttentionComments; }
      set {
            _AttentionComments = CommonLibrary.StringExtention.Left(value,-1);
            dirty = true;
            AttentionCommentsDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string SupervisorInstructions
    {
      get { return _SupervisorInstructions; }
      set {
            _SupervisorInstructions = CommonLibrary.StringExtention.Left(value,-1);
            dirty = true;
            SupervisorInstructionsDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string WorkerComments
    {
      get { return _WorkerComments; }
      set {
            _WorkerComments = CommonLibrary.StringExtention.Left(value,-1);
            dirty = true;
            WorkerCommentsDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public Nullable<int> SlideGateLeftOpenForPreheat
    {
      get { return _SlideGateLeftOpenForPreheat; }
      set {
            _SlideGateLeftOpenForPreheat = value;
            dirty = true;
            SlideGateLeftOpenForPreheatDirty = true;
          }
    }
    //--------------------------------------------------------------------------
    public string Components
    {
      get { return _Components; }
      set {
            _Components = CommonLibrary.StringExtention.Left(value,-1);
            dirty = true;
            ComponentsDirty = true;
          }
    }
    #endregion
 
    #region Methods   
    /// <summary>
    /// Rolls every column back to its _ORIG snapshot and clears all flags, including markForDelete.
    /// Afterwards CreateInsert and CreateUpdate return empty strings and Update finds no
    /// differences until a setter runs again. The database reference is left as it is.
    /// </summary>
    public void ResetRecord()
    {
      this._RootId = _RootId_ORIG;
      RootIdDirty = false;
      this._RootName = _RootName_ORIG;
      RootNameDirty = false;
      this._RootTypeId = _RootTypeId_ORIG;
      RootTypeIdDirty = false;
      this._IsActive = _IsActive_ORIG;
      IsActiveDirty = false;
      this._LocationId = _LocationId_ORIG;
      LocationIdDirty = false;
      this._RootStateId = _RootStateId_ORIG;
      RootStateIdDirty = false;
      this._StateComments = _StateComments_ORIG;
      StateCommentsDirty = false;
      this._NeedsAttention = _NeedsAttention_ORIG;
      NeedsAttentionDirty = false;
      this._AttentionComments = _AttentionComments_ORIG;
      AttentionCommentsDirty = false;
      this._SupervisorInstructions = _SupervisorInstructions_ORIG;
      SupervisorInstructionsDirty = false;
      this._WorkerComments = _WorkerComments_ORIG;
      WorkerCommentsDirty = false;
      this._SlideGateLeftOpenForPreheat = _SlideGateLeftOpenForPreheat_ORIG;
      SlideGateLeftOpenForPreheatDirty = false;
      this._Components = _Components_ORIG;
      ComponentsDirty = false;
      dirty = false;
      markForDelete = false;
    }
    #endregion

    #region Resolve Columns
    /// <summary>
    /// Returns a map from each of the thirteen base names to the column name to read in sourceRow;
    /// it never returns null. When the table has more columns than ColumnNames, it searches for a
    /// run of consecutive columns whose names start with the base names in ColumnNames order. This
    /// lets extra columns sit before or after that run. Otherwise, or when no full run exists, each
    /// base name maps to its alias or to itself.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      string testValue = "";
      var retVal = new Dictionary<string, string>();

      //First we check to see if this table has more columns than the base
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        //There is at least one view column
        //We need to see if the first n columns match the base table
        int s = 0;
        // s walks the source columns and b walks ColumnNames; a match advances both.
        int sL = (sourceRow.Table.Columns.Count);
        int b = 0;
        int bL = (ColumnNames.Length);
        while (s < sL && b < bL)
        {
          // Matching uses StartsWith on the alias-resolved name, so a source column named RootIdX
          // would also match RootId.
          testValue = GetAlias(aliases, ColumnNames[b]);
          if(sourceRow.Table.Columns[s].ColumnName.StartsWith(testValue))
          {
            retVal.Add(ColumnNames[b], sourceRow.Table.Columns[s].ColumnName);
            s += 1;
            b += 1;
          }
          else
          {
            // On a mismatch the partial run is dropped and b restarts at the first base name. s
            // advances only when the mismatch came on the first base name; otherwise the same
            // source column is retried as the start of a new run. Example: for columns Extra,
            // RootId, RootName and so on, s=0 fails with b=0, s becomes 1, and the run starts at
            // RootId.
            if (b == 0) s += 1;
            b = 0;
            retVal.Clear();
          }
        }

        // The loop also ends when the source columns run out. A run that covered only part of
        // ColumnNames is discarded here, so the fallback below applies.
        if(b != ColumnNames.Length)
        {
          retVal.Clear();
        }
      }

      // Fallback: each base name maps to its alias, or to itself. The DataRow constructors then
      // look each name up in the table and skip any that are absent.
      if(retVal.Count == 0)
      {
        //No view columns, now we resolve aliases
        foreach(var columnName in ColumnNames)
        {
          retVal.Add(columnName, GetAlias(aliases,columnName));
        }
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
      // Returns the second item of the first pair whose first item equals columnName under
      // case-sensitive string equality. When aliases is null or empty, or no pair matches,
      // columnName comes back unchanged. Example: with aliases [(RootName, LadleName)], RootName
      // becomes LadleName and RootId stays RootId.
      if(aliases != null)
      {
        var temp = System.Array.Find(aliases, x => x.Item1 == columnName);

        columnName = (temp != null) ? temp.Item2 : columnName;
      }
    
      return columnName;
    }
    #endregion

    //--------------------------------------------------------------------------
    public vLadle()
    {
    }

    //--------------------------------------------------------------------------
    public vLadle(CommonLibrary.Database.Database database)
    {
      // Only the database is stored. All columns keep their defaults and snapshots, so nothing is
      // dirty until a setter runs.
      this.mySQLObject = database;
    }

    //--------------------------------------------------------------------------
    public vLadle(vLadle source)
    {
      // Copies the source's current values into both the value and the _ORIG snapshot. Unsaved
      // edits in the source therefore become this copy's baseline, and the copy starts with every
      // flag cleared.
      this._RootId = source.RootId;
      _RootId_ORIG = _RootId;
      this._RootName = source.RootName;
      _RootName_ORIG = _RootName;
      this._RootTypeId = source.RootTypeId;
      _RootTypeId_ORIG = _RootTypeId;
      this._IsActive = source.IsActive;
      _IsActive_ORIG = _IsActive;
      this._LocationId = source.LocationId;
      _LocationId_ORIG = _LocationId;
      this._RootStateId = source.RootStateId;
      _RootStateId_ORIG = _RootStateId;
      this._StateComments = source.StateComments;
      _StateComments_ORIG = _StateComments;
      this._NeedsAttention = source.NeedsAttention;
      _NeedsAttention_ORIG = _NeedsAttention;
      this._AttentionComments = source.AttentionComments;
      _AttentionComments_ORIG = _AttentionComments;
      this._SupervisorInstructions = source.SupervisorInstructions;
      _SupervisorInstructions_ORIG = _SupervisorInstructions;
      this._WorkerComments = source.WorkerComments;
      _WorkerComments_ORIG = _WorkerComments;
      this._SlideGateLeftOpenForPreheat = source.SlideGateLeftOpenForPreheat;
      _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
      this._Components = source.Components;
      _Components_ORIG = _Components;
      // The database reference is shared with the source, not duplicated.
      this.mySQLObject = source.mySQLObject;

    }

    //--------------------------------------------------------------------------
    public vLadle(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // Reads each column through the name ResolveColumns chose and assigns the backing fields
      // directly, bypassing the setters. Each snapshot is set from the result, so a freshly loaded
      // record has no flags and Update finds no differences. mySQLObject stays null here;
      // SelectOne and SelectMany set it afterwards.
      string testVal = "";
      var resolvedColumns = ResolveColumns(sourceRow, aliases);

      if (resolvedColumns != null)
      {

        // Every base name is a key in the map, so testVal is always filled. When the table lacks
        // the named column, the field keeps its initial value and the snapshot copies that value.
        resolvedColumns.TryGetValue("RootId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._RootId = sourceRow.Field<int>(testVal); }
        this._RootId_ORIG = _RootId;

        resolvedColumns.TryGetValue("RootName", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._RootName = sourceRow.Field<string>(testVal); }
        this._RootName_ORIG = _RootName;

        resolvedColumns.TryGetValue("RootTypeId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._RootTypeId = sourceRow.Field<int>(testVal); }
        this._RootTypeId_ORIG = _RootTypeId;

        // Field<int> and Field<bool> throw InvalidCastException when the cell holds DBNull.
        // RootId, RootTypeId, IsActive and NeedsAttention therefore need non-null cells; the
        // Nullable<int> and string reads return null instead.
        resolvedColumns.TryGetValue("IsActive", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._IsActive = sourceRow.Field<bool>(testVal); }
        this._IsActive_ORIG = _IsActive;

        // A DBNull cell read as Nullable<int> becomes null, the same value the field starts with.
        resolvedColumns.TryGetValue("LocationId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._LocationId = sourceRow.Field<Nullable<int>>(testVal); }
        this._LocationId_ORIG = _LocationId;

        resolvedColumns.TryGetValue("RootStateId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._RootStateId = sourceRow.Field<Nullable<int>>(testVal); }
        this._RootStateId_ORIG = _RootStateId;

        resolvedColumns.TryGetValue("StateComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._StateComments = sourceRow.Field<string>(testVal); }
        this._StateComments_ORIG = _StateComments;

        resolvedColumns.TryGetValue("NeedsAttention", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._NeedsAttention = sourceRow.Field<bool>(testVal); }
        this._NeedsAttention_ORIG = _NeedsAttention;

        resolvedColumns.TryGetValue("AttentionComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._AttentionComments = sourceRow.Field<string>(testVal); }
        this._AttentionComments_ORIG = _AttentionComments;

        resolvedColumns.TryGetValue("SupervisorInstructions", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._SupervisorInstructions = sourceRow.Field<string>(testVal); }
        this._SupervisorInstructions_ORIG = _SupervisorInstructions;

        resolvedColumns.TryGetValue("WorkerComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._WorkerComments = sourceRow.Field<string>(testVal); }
        this._WorkerComments_ORIG = _WorkerComments;

        resolvedColumns.TryGetValue("SlideGateLeftOpenForPreheat", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._SlideGateLeftOpenForPreheat = sourceRow.Field<Nullable<int>>(testVal); }
        this._SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;

        resolvedColumns.TryGetValue("Components", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if (sourceRow.Table.Columns[testVal] != null) { this._Components = sourceRow.Field<string>(testVal); }
        this._Components_ORIG = _Components;

      }
    }

    //--------------------------------------------------------------------------
    public vLadle(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // Reads the columns exactly like the constructor without a database, and also stores
      // database so that the overloads without a database argument can run.
      string testVal = "";
      var resolvedColumns = ResolveColumns(sourceRow, aliases);

      if (resolvedColumns != null)
      {
        mySQLObject = database;

        resolvedColumns.TryGetValue("RootId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._RootId = sourceRow.Field<int>(testVal); }
        this._RootId_ORIG = _RootId;

        resolvedColumns.TryGetValue("RootName", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._RootName = sourceRow.Field<string>(testVal); }
        this._RootName_ORIG = _RootName;

        resolvedColumns.TryGetValue("RootTypeId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._RootTypeId = sourceRow.Field<int>(testVal); }
        this._RootTypeId_ORIG = _RootTypeId;

        resolvedColumns.TryGetValue("IsActive", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._IsActive = sourceRow.Field<bool>(testVal); }
        this._IsActive_ORIG = _IsActive;

        resolvedColumns.TryGetValue("LocationId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._LocationId = sourceRow.Field<Nullable<int>>(testVal); }
        this._LocationId_ORIG = _LocationId;

        resolvedColumns.TryGetValue("RootStateId", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._RootStateId = sourceRow.Field<Nullable<int>>(testVal); }
        this._RootStateId_ORIG = _RootStateId;

        resolvedColumns.TryGetValue("StateComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._StateComments = sourceRow.Field<string>(testVal); }
        this._StateComments_ORIG = _StateComments;

        resolvedColumns.TryGetValue("NeedsAttention", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._NeedsAttention = sourceRow.Field<bool>(testVal); }
        this._NeedsAttention_ORIG = _NeedsAttention;

        resolvedColumns.TryGetValue("AttentionComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._AttentionComments = sourceRow.Field<string>(testVal); }
        this._AttentionComments_ORIG = _AttentionComments;

        resolvedColumns.TryGetValue("SupervisorInstructions", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._SupervisorInstructions = sourceRow.Field<string>(testVal); }
        this._SupervisorInstructions_ORIG = _SupervisorInstructions;

        resolvedColumns.TryGetValue("WorkerComments", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._WorkerComments = sourceRow.Field<string>(testVal); }
        this._WorkerComments_ORIG = _WorkerComments;

        resolvedColumns.TryGetValue("SlideGateLeftOpenForPreheat", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._SlideGateLeftOpenForPreheat = sourceRow.Field<Nullable<int>>(testVal); }
        this._SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;

        resolvedColumns.TryGetValue("Components", out testVal);
        //sourceRow.Table.Columns[testVal] is used to test for the existence of a given column in the source data row
        if(sourceRow.Table.Columns[testVal] != null) { this._Components = sourceRow.Field<string>(testVal); }
        this._Components_ORIG = _Components;

      }
    }

    //--------------------------------------------------------------------------
    public static vLadle SelectOne(CommonLibrary.Database.Database database)
    {
      // The query has no WHERE or ORDER BY, so the record comes from whichever row the database
      // lists first. The method returns null when the result is empty.
      vLadle retVal = null;
      string sqlString = "SELECT * FROM vLadle";

      System.Data.DataTable retRows = database.ExecuteSelect(sqlString);

      if (retRows.Rows.Count > 0)
      {
        // No aliases are passed, so the params array is empty and GetAlias returns each name
        // unchanged.
        retVal = new vLadle(retRows.Rows[0]);
        retVal.mySQLObject = database;
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public static void SelectMax()
    {
      //Does not apply, primary key is not a single identity
    }

    //--------------------------------------------------------------------------
    public static System.Collections.Generic.List<vLadle> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      // where and orderBy are inserted into the SQL text as given; this method adds the WHERE and
      // ORDER BY keywords itself. Both must be non-null because their Length is read. A rowCount
      // of zero or less means no TOP limit.
      System.Collections.Generic.List<vLadle> retVal = new System.Collections.Generic.List<vLadle>();
      string sqlString = "";

      // Example: rowCount 5, where IsActive = 1 and orderBy RootName give SELECT TOP 5 * FROM
      // vLadle WHERE IsActive = 1 ORDER BY RootName.
      if(rowCount > 0)
      {
        if (where.Length > 0)
        {
          sqlString = string.Format("SELECT TOP {0} * FROM vLadle WHERE {1}", rowCount, where);
        }
        else
        { 
          sqlString = string.Format("SELECT TOP {0} * FROM vLadle", rowCount);
        }
      }
      else if (where.Length > 0)
      {
        sqlString = string.Format("SELECT * FROM vLadle WHERE {0}", where);
      }
      else
      {
        sqlString = string.Format("SELECT * FROM vLadle");
      }

      if(orderBy.Length > 0)
      {
        sqlString += string.Format(" ORDER BY {0}", orderBy);
      }

      System.Data.DataTable retRows = database.ExecuteSelect(sqlString);
      foreach (System.Data.DataRow dr in retRows.Rows)
      {
        // Each row gets its own record, and all of them share the one database reference.
        vLadle aVladle = new vLadle(dr);
        aVladle.mySQLObject = database;
        retVal.Add(aVladle);
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public string CreateInsert()
    {
      // Lists only flagged columns, in ColumnNames order, so columns never assigned are left to
      // the database. Returns an empty string when no flag is set. Example: after only IsActive =
      // true, the result is INSERT INTO vLadle(IsActive) VALUES (1).
      string sqlString = "INSERT INTO vLadle";
      string columns = "(";
      string values = " VALUES (";
      // comma starts empty and becomes a comma after the first column. It separates later items
      // and, at the end, shows whether any column was added.
      string comma = "";

      if (RootIdDirty)
      {
        columns += string.Format("{0}RootId", comma);
        values += string.Format("{0}{1}", comma, _RootId);
        comma = ",";
      }

      if (RootNameDirty)
      {
        columns += string.Format("{0}RootName", comma);
        string tempRootName = RootName;
        // Single quotes are doubled so the value stays inside its quoted literal. Example: Ladle
        // 'A' becomes 'Ladle ''A'''.
        tempRootName = tempRootName.Replace("'", "''");
        values += string.Format("{0}'{1}'", comma, tempRootName);
        comma = ",";
      }

      if (RootTypeIdDirty)
      {
        columns += string.Format("{0}RootTypeId", comma);
        values += string.Format("{0}{1}", comma, _RootTypeId);
        comma = ",";
      }

      if (IsActiveDirty)
      {
        columns += string.Format("{0}IsActive", comma);
        // Booleans are written as 1 or 0.
        values += string.Format("{0}{1}", comma, (_IsActive ? 1 : 0));
        comma = ",";
      }

      if (LocationIdDirty)
      {
        columns += string.Format("{0}LocationId", comma);
        // A null LocationId is written as the keyword null, not as an empty value.
        if (_LocationId == null)
        {
          values += string.Format("{0}null", comma);
        }
        else
        { 
          values += string.Format("{0}{1}", comma, _LocationId);
        }
        comma = ",";
      }

      if (RootStateIdDirty)
      {
        columns += string.Format("{0}RootStateId", comma);
        if (_RootStateId == null)
        {
          values += string.Format("{0}null", comma);
        }
        else
        { 
          values += string.Format("{0}{1}", comma, _RootStateId);
        }
        comma = ",";
      }

      if (StateCommentsDirty)
      {
        columns += string.Format("{0}StateComments", comma);
        string tempStateComments = StateComments;
        // The null-conditional keeps a null comment null, and the next line then writes SQL null
        // rather than a quoted string.
        tempStateComments = tempStateComments?.Replace("'", "''");
        values += tempStateComments == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, tempStateComments);
        comma = ",";
      }

      if (NeedsAttentionDirty)
      {
        columns += string.Format("{0}NeedsAttention", comma);
        values += string.Format("{0}{1}", comma, (_NeedsAttention ? 1 : 0));
        comma = ",";
      }

      if (AttentionCommentsDirty)
      {
        columns += string.Format("{0}AttentionComments", comma);
        string tempAttentionComments = AttentionComments;
        tempAttentionComments = tempAttentionComments?.Replace("'", "''");
        values += tempAttentionComments == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, tempAttentionComments);
        comma = ",";
      }

      if (SupervisorInstructionsDirty)
      {
        columns += string.Format("{0}SupervisorInstructions", comma);
        string tempSupervisorInstructions = SupervisorInstructions;
        tempSupervisorInstructions = tempSupervisorInstructions?.Replace("'", "''");
        values += tempSupervisorInstructions == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, tempSupervisorInstructions);
        comma = ",";
      }

      if (WorkerCommentsDirty)
      {
        columns += string.Format("{0}WorkerComments", comma);
        string tempWorkerComments = WorkerComments;
        tempWorkerComments = tempWorkerComments?.Replace("'", "''");
        values += tempWorkerComments == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, tempWorkerComments);
        comma = ",";
      }

      if (SlideGateLeftOpenForPreheatDirty)
      {
        columns += string.Format("{0}SlideGateLeftOpenForPreheat", comma);
        if (_SlideGateLeftOpenForPreheat == null)
        {
          values += string.Format("{0}null", comma);
        }
        else
        { 
          values += string.Format("{0}{1}", comma, _SlideGateLeftOpenForPreheat);
        }
        comma = ",";
      }

      if (ComponentsDirty)
      {
        columns += string.Format("{0}Components", comma);
        string tempComponents = Components;
        tempComponents = tempComponents?.Replace("'", "''");
        values += tempComponents == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, tempComponents);
        comma = ",";
      }

      sqlString += columns;
      sqlString += ")";

      sqlString += values;
      sqlString += ")";

      // With no flagged column, the half-built text is discarded and an empty string returned,
      // which Insert treats as nothing to do.
      return comma.Length > 0 ? sqlString : "";
    }
    //--------------------------------------------------------------------------
    public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
    {
      // Runs the statement from CreateInsert. Only when the result reports at least one row does
      // it clear every flag and copy the current values into the snapshots, making this state the
      // baseline for ResetRecord and Update. It returns null without touching the database when
      // nothing is flagged. A failed insert leaves flags and snapshots unchanged, so the same
      // statement can be rebuilt.
      CommonLibrary.Database.InsertResults retVal = null;

      string sqlString = CreateInsert();

      if (sqlString.Length > 0)
      {
        retVal = database.ExecuteInsert(sqlString);
        
        if (retVal != null && retVal.RowCount > 0)
        {
          dirty = false;
          RootIdDirty = false;
          RootNameDirty = false;
          RootTypeIdDirty = false;
          IsActiveDirty = false;
          LocationIdDirty = false;
          RootStateIdDirty = false;
          StateCommentsDirty = false;
          NeedsAttentionDirty = false;
          AttentionCommentsDirty = false;
          SupervisorInstructionsDirty = false;
          WorkerCommentsDirty = false;
          SlideGateLeftOpenForPreheatDirty = false;
          ComponentsDirty = false;
          // The snapshots are refreshed after the insert has succeeded, so ResetRecord from here
          // on restores the inserted values.
          _RootId_ORIG = _RootId;
          _RootName_ORIG = _RootName;
          _RootTypeId_ORIG = _RootTypeId;
          _IsActive_ORIG = _IsActive;
          _LocationId_ORIG = _LocationId;
          _RootStateId_ORIG = _RootStateId;
          _StateComments_ORIG = _StateComments;
          _NeedsAttention_ORIG = _NeedsAttention;
          _AttentionComments_ORIG = _AttentionComments;
          _SupervisorInstructions_ORIG = _SupervisorInstructions;
          _WorkerComments_ORIG = _WorkerComments;
          _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
          _Components_ORIG = _Components;
        }
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public CommonLibrary.Database.InsertResults Insert()
    {
      // Uses the stored database and throws when no constructor, SelectOne or SelectMany stored
      // one.
      CommonLibrary.Database.InsertResults retVal = null;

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

    //--------------------------------------------------------------------------
    public string CreateUpdate()
    {
      // Builds UPDATE vLadle SET with every flagged column and no WHERE clause. dirty is cleared
      // first and set again by each flagged column, so if dirty was set but no column flag is, the
      // method clears dirty and returns an empty string. The column flags are not cleared here;
      // UpdateNoWhereClause does that after a successful run.
      string sqlString = "";

      if (dirty)
      {
        dirty = false;
        string comma = "";
        string setClause = "";

        sqlString = "UPDATE vLadle SET ";

        if (RootIdDirty)
        {
          dirty = true;
          setClause = string.Format("{0}RootId = {1}", comma, _RootId);
          comma = ",";
          sqlString += setClause;
        }

        if (RootNameDirty)
        {
          dirty = true;
          // A RootName equal to Constants.UNDEFINEDSTRING, the value the field starts with, is
          // written as NULL rather than as that text.
          if (_RootName == Constants.UNDEFINEDSTRING)
          { 
            setClause = string.Format("{0}RootName = NULL", comma, _RootName);
          }
          else
          { 
            string tempRootName = RootName;
            tempRootName = tempRootName.Replace("'", "''");
            setClause = string.Format("{0}RootName = '{1}'", comma, tempRootName);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (RootTypeIdDirty)
        {
          dirty = true;
          setClause = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
          comma = ",";
          sqlString += setClause;
        }

        if (IsActiveDirty)
        {
          dirty = true;
          setClause = string.Format("{0}IsActive = {1}", comma, (_IsActive ? 1 : 0));
          comma = ",";
          sqlString += setClause;
        }

        if (LocationIdDirty)
        {
          dirty = true;
          if(_LocationId == null)
          { 
            setClause = string.Format("{0}LocationId = NULL", comma, _LocationId);
          }
          else
          { 
            setClause = string.Format("{0}LocationId = {1}", comma, _LocationId);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (RootStateIdDirty)
        {
          dirty = true;
          if(_RootStateId == null)
          { 
            setClause = string.Format("{0}RootStateId = NULL", comma, _RootStateId);
          }
          else
          { 
            setClause = string.Format("{0}RootStateId = {1}", comma, _RootStateId);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (StateCommentsDirty)
        {
          dirty = true;
          // Text columns are checked for null before Replace is called; a null value becomes NULL
          // in the SET list.
          if(_StateComments == null)
          { 
            setClause = string.Format("{0}StateComments = NULL", comma, _StateComments);
          }
          else
          { 
            string tempStateComments = StateComments;
            tempStateComments = tempStateComments.Replace("'", "''");
            setClause = string.Format("{0}StateComments = '{1}'", comma, tempStateComments);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (NeedsAttentionDirty)
        {
          dirty = true;
          setClause = string.Format("{0}NeedsAttention = {1}", comma, (_NeedsAttention ? 1 : 0));
          comma = ",";
          sqlString += setClause;
        }

        if (AttentionCommentsDirty)
        {
          dirty = true;
          if(_AttentionComments == null)
          { 
            setClause = string.Format("{0}AttentionComments = NULL", comma, _AttentionComments);
          }
          else
          { 
            string tempAttentionComments = AttentionComments;
            tempAttentionComments = tempAttentionComments.Replace("'", "''");
            setClause = string.Format("{0}AttentionComments = '{1}'", comma, tempAttentionComments);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (SupervisorInstructionsDirty)
        {
          dirty = true;
          if(_SupervisorInstructions == null)
          { 
            setClause = string.Format("{0}SupervisorInstructions = NULL", comma, _SupervisorInstructions);
          }
          else
          { 
            string tempSupervisorInstructions = SupervisorInstructions;
            tempSupervisorInstructions = tempSupervisorInstructions.Replace("'", "''");
            setClause = string.Format("{0}SupervisorInstructions = '{1}'", comma, tempSupervisorInstructions);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (WorkerCommentsDirty)
        {
          dirty = true;
          if(_WorkerComments == null)
          { 
            setClause = string.Format("{0}WorkerComments = NULL", comma, _WorkerComments);
          }
          else
          { 
            string tempWorkerComments = WorkerComments;
            tempWorkerComments = tempWorkerComments.Replace("'", "''");
            setClause = string.Format("{0}WorkerComments = '{1}'", comma, tempWorkerComments);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (SlideGateLeftOpenForPreheatDirty)
        {
          dirty = true;
          if(_SlideGateLeftOpenForPreheat == null)
          { 
            setClause = string.Format("{0}SlideGateLeftOpenForPreheat = NULL", comma, _SlideGateLeftOpenForPreheat);
          }
          else
          { 
            setClause = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", comma, _SlideGateLeftOpenForPreheat);
          }
          comma = ",";
          sqlString += setClause;
        }

        if (ComponentsDirty)
        {
          dirty = true;
          if(_Components == null)
          { 
            setClause = string.Format("{0}Components = NULL", comma, _Components);
          }
          else
          { 
            string tempComponents = Components;
            tempComponents = tempComponents.Replace("'", "''");
            setClause = string.Format("{0}Components = '{1}'", comma, tempComponents);
          }
          comma = ",";
          sqlString += setClause;
        }

      }

      // dirty is false here either because it was false on entry or because no column flag was
      // set, so the partial UPDATE text is replaced by an empty string.
      if (!dirty)
      {
        sqlString = "";
      }

      return sqlString;
    }

    //--------------------------------------------------------------------------
    public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
    {
      // Starts as true, so a record with nothing to write reports success without a database call.
      // The statement has no WHERE clause, so the database applies it to every row of vLadle. When
      // at least one row is affected, the flags are cleared and the snapshots refreshed as in
      // Insert; when none is, they stay set.
      bool retVal = true;

      string sqlString = CreateUpdate();

      if (sqlString.Length > 0)
      {
        retVal = database.ExecuteUpdate(sqlString) > 0;

        if (retVal)
        {
          dirty = false;
          RootIdDirty = false;
          RootNameDirty = false;
          RootTypeIdDirty = false;
          IsActiveDirty = false;
          LocationIdDirty = false;
          RootStateIdDirty = false;
          StateCommentsDirty = false;
          NeedsAttentionDirty = false;
          AttentionCommentsDirty = false;
          SupervisorInstructionsDirty = false;
          WorkerCommentsDirty = false;
          SlideGateLeftOpenForPreheatDirty = false;
          ComponentsDirty = false;
          _RootId_ORIG = _RootId;
          _RootName_ORIG = _RootName;
          _RootTypeId_ORIG = _RootTypeId;
          _IsActive_ORIG = _IsActive;
          _LocationId_ORIG = _LocationId;
          _RootStateId_ORIG = _RootStateId;
          _StateComments_ORIG = _StateComments;
          _NeedsAttention_ORIG = _NeedsAttention;
          _AttentionComments_ORIG = _AttentionComments;
          _SupervisorInstructions_ORIG = _SupervisorInstructions;
          _WorkerComments_ORIG = _WorkerComments;
          _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
          _Components_ORIG = _Components;
        }
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public bool UpdateNoWhereClause()
    {
      // Uses the stored database and throws when none is stored.
      bool retVal = false;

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

    //--------------------------------------------------------------------------
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      // Unlike CreateUpdate, this compares each value with its _ORIG snapshot instead of reading
      // the flags, so a column assigned back to its loaded value is left out. Flags and snapshots
      // are not changed, so the next call finds the same differences. Example: after RootName
      // becomes Ladle 'A', a where of WHERE RootId = 7 gives UPDATE vLadle SET RootName = 'Ladle
      // ''A''' WHERE RootId = 7.
      bool retVal = true;

      {
        string sqlString = "";
        string setClause = "";
        string comma = "";
        sqlString = "UPDATE vLadle SET ";

        if (_RootId != _RootId_ORIG)
        {
          setClause = string.Format("{0}RootId = {1}", comma, _RootId);
          comma = ",";
          sqlString += setClause;
        }

        if (_RootName != _RootName_ORIG)
        {
          string tempRootName = RootName;
          tempRootName = tempRootName.Replace("'", "''");
          setClause = string.Format("{0}RootName = '{1}'", comma, tempRootName);
          comma = ",";
          sqlString += setClause;
        }

        if (_RootTypeId != _RootTypeId_ORIG)
        {
          setClause = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
          comma = ",";
          sqlString += setClause;
        }

        if (_IsActive != _IsActive_ORIG)
        {
          setClause = string.Format("{0}IsActive = {1}", comma, (_IsActive ? 1 : 0));
          comma = ",";
          sqlString += setClause;
        }

        if (_LocationId != _LocationId_ORIG)
        {
          // The ?? fallback formats a null value as NULL. A column that is null in both value and
          // snapshot compares equal and is skipped.
          setClause = string.Format("{0}LocationId = {1}", comma, _LocationId?.ToString() ?? "NULL");
          comma = ",";
          sqlString += setClause;
        }

        if (_RootStateId != _RootStateId_ORIG)
        {
          setClause = string.Format("{0}RootStateId = {1}", comma, _RootStateId?.ToString() ?? "NULL");
          comma = ",";
          sqlString += setClause;
        }

        if (_StateComments != _StateComments_ORIG)
        {
          string tempStateComments = StateComments;
          tempStateComments = tempStateComments?.Replace("'", "''");
          setClause = tempStateComments == null ? string.Format("{0}StateComments = NULL", comma) : string.Format("{0}StateComments = '{1}'", comma, tempStateComments);
          comma = ",";
          sqlString += setClause;
        }

        if (_NeedsAttention != _NeedsAttention_ORIG)
        {
          setClause = string.Format("{0}NeedsAttention = {1}", comma, (_NeedsAttention ? 1 : 0));
          comma = ",";
          sqlString += setClause;
        }

        if (_AttentionComments != _AttentionComments_ORIG)
        {
          string tempAttentionComments = AttentionComments;
          tempAttentionComments = tempAttentionComments?.Replace("'", "''");
          setClause = tempAttentionComments == null ? string.Format("{0}AttentionComments = NULL", comma) : string.Format("{0}AttentionComments = '{1}'", comma, tempAttentionComments);
          comma = ",";
          sqlString += setClause;
        }

        if (_SupervisorInstructions != _SupervisorInstructions_ORIG)
        {
          string tempSupervisorInstructions = SupervisorInstructions;
          tempSupervisorInstructions = tempSupervisorInstructions?.Replace("'", "''");
          setClause = tempSupervisorInstructions == null ? string.Format("{0}SupervisorInstructions = NULL", comma) : string.Format("{0}SupervisorInstructions = '{1}'", comma, tempSupervisorInstructions);
          comma = ",";
          sqlString += setClause;
        }

        if (_WorkerComments != _WorkerComments_ORIG)
        {
          string tempWorkerComments = WorkerComments;
          tempWorkerComments = tempWorkerComments?.Replace("'", "''");
          setClause = tempWorkerComments == null ? string.Format("{0}WorkerComments = NULL", comma) : string.Format("{0}WorkerComments = '{1}'", comma, tempWorkerComments);
          comma = ",";
          sqlString += setClause;
        }

        if (_SlideGateLeftOpenForPreheat != _SlideGateLeftOpenForPreheat_ORIG)
        {
          setClause = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", comma, _SlideGateLeftOpenForPreheat?.ToString() ?? "NULL");
          comma = ",";
          sqlString += setClause;
        }

        if (_Components != _Components_ORIG)
        {
          string tempComponents = Components;
          tempComponents = tempComponents?.Replace("'", "''");
          setClause = tempComponents == null ? string.Format("{0}Components = NULL", comma) : string.Format("{0}Components = '{1}'", comma, tempComponents);
          comma = ",";
          sqlString += setClause;
        }

        // where is appended after a single space with no keyword added, so the caller must include
        // WHERE itself.
        sqlString += " ";
        sqlString += where;

        // comma is still empty when no column differed. The database is then not called, and
        // retVal keeps its initial true.
        if (comma.Length > 0)
        {
          retVal = database.ExecuteUpdate(sqlString) > 0;
        }
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
    {
      // Counts every row of vLadle. An empty result or a count of zero leads to Insert; any other
      // count leads to UpdateNoWhereClause, which updates all rows. The update path's outcome is
      // wrapped in a new InsertResults whose first argument is 1 on success and 0 otherwise.
      CommonLibrary.Database.InsertResults retVal = null;

      Boolean isInsert = true;

      string sqlString = string.Format("SELECT COUNT(*) FROM vLadle ");

      System.Data.DataTable rows = database.ExecuteSelect(sqlString);

      // An empty result table leaves isInsert true.
      if (rows.Rows.Count > 0)
      {
        // Convert.ToInt32 turns the count cell into an int, whatever numeric type the provider
        // returns.
        isInsert = System.Convert.ToInt32(rows.Rows[0][0]) == 0;
      }

      if (isInsert)
      {
        retVal = Insert(database);
        // IdentityValid runs only when Insert returned a result; Insert returns null when no
        // column is flagged.
        retVal?.IdentityValid();

        if (retVal != null && retVal.RowCount > 0)
        {
          dirty = false;
        }
      }
      else
      {
        // UpdateNoWhereClause returns true when nothing is dirty, so this branch then reports the
        // success result without writing anything.
        if(UpdateNoWhereClause(database))
        {
          retVal = new CommonLibrary.Database.InsertResults(1, null, false);
          dirty = false;
        }
        else
        {
          retVal = new CommonLibrary.Database.InsertResults(0, null, false);        
        }
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
    {
      // Uses the stored database and throws when none is stored.
      CommonLibrary.Database.InsertResults retVal = null;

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

    //--------------------------------------------------------------------------
    public string CreateDelete()
    {
      // where is always empty here, so the method always throws and never returns the DELETE text.
      string sqlString = "DELETE FROM vLadle ";
      //Uniqe Key
      string where = "";

      if (where.Length == 0)
      {
        throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
      }

      return sqlString;
    }

    //--------------------------------------------------------------------------
    public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
    {
      // Because CreateDelete throws, its exception reaches the caller and ExecuteDelete is never
      // called.
      bool retVal = true;

      string sqlString = CreateDelete();

      if (sqlString.Length > 0)
      {
        retVal = database.ExecuteDelete(sqlString) > 0;
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public bool DeleteNoWhereClause()
    {
      // Uses the stored database and throws when none is stored.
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

    //--------------------------------------------------------------------------
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      // where is placed after the WHERE keyword as given, and the method returns true when at
      // least one row was deleted. The text always has content, so the length test always passes.
      bool retVal = true;

      string sqlString = string.Format("DELETE FROM vLadle WHERE {0}", where);

      if (sqlString.Length > 0)
      {
        retVal = database.ExecuteDelete(sqlString) > 0;
      }

      return retVal;
    }

    //--------------------------------------------------------------------------
    public bool Delete(string where)
    {
      // Uses the stored database and throws when none is stored; the where text is passed on
      // unchanged to the static Delete.
      bool retVal = false;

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
  }
}
