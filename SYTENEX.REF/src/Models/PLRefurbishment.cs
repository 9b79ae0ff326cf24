/*
 * Maps one row of the PLRefurbishment table to an in-memory object and builds the SQL text to
 * read, insert, update and delete such rows through a CommonLibrary Database. Each column is held
 * three ways: a current value, an _ORIG baseline captured when the object is copied or loaded from
 * a DataRow, and a per-column flag that every property setter raises. CreateInsert and
 * CreateUpdate emit only the columns whose flags are raised, while Update(database, where) instead
 * compares current values with their baselines. The Select methods build objects through the
 * DataRow constructor, which locates each column via ResolveColumns and GetAlias, and they attach
 * the Database so the parameterless Insert, Update, InsertOrUpdate and Delete overloads can run.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using CommonLibrary;
using CommonLibrary.Database;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Models
{
  /// <summary>
  /// PLRefurbishment
  /// </summary>

  public class PLRefurbishment
  {
    /// <summary>
    /// Column order matters: ResolveColumns looks for these names as one consecutive run in exactly
    /// this order within a wider result set, and its fallback map lists them in this order too; the
    /// insert and update builders follow the same sequence.
    /// </summary>
    private static readonly string[] ColumnNames = new string[]{"PLRefurbishmentId","TundishId","RefurbishRequiredDate","RefurbishRequiredByWorkerId","RefurbishVendorId","DepartureDate","EstimatedArrivalDate","ArrivalDate","PartLifeStateId","Comments","LiningInstalledDate"};

    #region Private Properties

    /// <summary>
    /// Object-wide change flag: any setter raises it, a successful Insert or Update lowers it, and
    /// CreateUpdate returns an empty string while it is false.
    /// </summary>
    bool dirty;
    /// <summary>
    /// Read and written only through MarkForDelete and lowered by ResetRecord within this class.
    /// </summary>
    bool markForDelete;

    /// <summary>
    /// Every column below follows the same trio: the current value, an _ORIG copy taken by the copy
    /// and DataRow constructors (and by InsertOrUpdate when a new identity comes back), and a flag
    /// the setter raises. Non-nullable ints start at Constants.UNDEFINEDINT, so a column absent
    /// from a loaded row keeps that marker in both value and baseline.
    /// </summary>
    int _PLRefurbishmentId = Constants.UNDEFINEDINT;
    int _PLRefurbishmentId_ORIG = Constants.UNDEFINEDINT;
    bool PLRefurbishmentIdDirty;

    int _TundishId = Constants.UNDEFINEDINT;
    int _TundishId_ORIG = Constants.UNDEFINEDINT;
    bool TundishIdDirty;

    DateTime? _RefurbishRequiredDate;
    DateTime? _RefurbishRequiredDate_ORIG;
    bool RefurbishRequiredDateDirty;

    int? _RefurbishRequiredByWorkerId;
    int? _RefurbishRequiredByWorkerId_ORIG;
    bool RefurbishRequiredByWorkerIdDirty;

    int? _RefurbishVendorId;
    int? _RefurbishVendorId_ORIG;
    bool RefurbishVendorIdDirty;

    DateTime? _DepartureDate;
    DateTime? _DepartureDate_ORIG;
    bool DepartureDateDirty;

    DateTime? _EstimatedArrivalDate;
    DateTime? _EstimatedArrivalDate_ORIG;
    bool EstimatedArrivalDateDirty;

    DateTime? _ArrivalDate;
    DateTime? _ArrivalDate_ORIG;
    bool ArrivalDateDirty;

    int _PartLifeStateId = Constants.UNDEFINEDINT;
    int _PartLifeStateId_ORIG = Constants.UNDEFINEDINT;
    bool PartLifeStateIdDirty;

    /// <summary>
    /// Published limit for Comments; the setter applies the same figure of 1000 as a literal rather
    /// than reading this field.
    /// </summary>
    public static readonly int CommentsMaxLength = 1000;
    string _Comments;
    string _Comments_ORIG;
    bool CommentsDirty;

    DateTime? _LiningInstalledDate;
    DateTime? _LiningInstalledDate_ORIG;
    bool LiningInstalledDateDirty;
    #endregion

    #region Public Properties

    bool Dirty
    {
      get { return dirty; }
    }

    bool MarkForDelete
    {
      get { return markForDelete; }
      set { markForDelete = value; }
    }

    /// <summary>
    /// PLRefurbishmentId - (int)
    /// </summary>
    public int PLRefurbishmentId
    {
      // The setter raises both flags on every assignment, even when the value is unchanged, so
      // assigning the same key still puts PLRefurbishmentId into the next CreateInsert or
      // CreateUpdate.
      get { return _PLRefurbishmentId; }
      set 
      {
        _PLRefurbishmentId = value; 
        dirty = true; 
        PLRefurbishmentIdDirty = true; 
      }
    }
    /// <summary>
    /// TundishId - (int)
    /// </summary>
    public int TundishId
    {
      get { return _TundishId; }
      set 
      {
        _TundishId = value; 
        dirty = true; 
        TundishIdDirty = true; 
      }
    }
    /// <summary>
    /// RefurbishRequiredDate - (DateTime?)
    /// </summary>
    public DateTime? RefurbishRequiredDate
    {
      get { return _RefurbishRequiredDate; }
      set 
      {
        _RefurbishRequiredDate = value; 
        dirty = true; 
        RefurbishRequiredDateDirty = true; 
      }
    }
    /// <summary>
    /// RefurbishRequiredByWorkerId - (int?)
    /// </summary>
    public int? RefurbishRequiredByWorkerId
    {
      get { return _RefurbishRequiredByWorkerId; }
      set 
      {
        _RefurbishRequiredByWorkerId = value; 
        dirty = true; 
        RefurbishRequiredByWorkerIdDirty = true; 
      }
    }
    /// <summary>
    /// RefurbishVendorId - (int?)
    /// </summary>
    public int? RefurbishVendorId
    {
      get { return _RefurbishVendorId; }
      set 
      {
        _RefurbishVendorId = value; 
        dirty = true; 
        RefurbishVendorIdDirty = true; 
      }
    }
    /// <summary>
    /// DepartureDate - (DateTime?)
    /// </summary>
    public DateTime? DepartureDate
    {
      get { return _DepartureDate; }
      set 
      {
        _DepartureDate = value; 
        dirty = true; 
        DepartureDateDirty = true; 
      }
    }
    /// <summary>
    /// EstimatedArrivalDate - (DateTime?)
    /// </summary>
    public DateTime? EstimatedArrivalDate
    {
      get { return _EstimatedArrivalDate; }
      set 
      {
        _EstimatedArrivalDate = value; 
        dirty = true; 
        EstimatedArrivalDateDirty = true; 
      }
    }
    /// <summary>
    /// ArrivalDate - (DateTime?)
    /// </summary>
    public DateTime? ArrivalDate
    {
      get { return _ArrivalDate; }
      set 
      {
        _ArrivalDate = value; 
        dirty = true; 
        ArrivalDateDirty = true; 
      }
    }
    /// <summary>
    /// PartLifeStateId - (int)
    /// </summary>
    public int PartLifeStateId
    {
      get { return _PartLifeStateId; }
      set 
      {
        _PartLifeStateId = value; 
        dirty = true; 
        PartLifeStateIdDirty = true; 
      }
    }
    /// <summary>
    /// Comments - (string)
    /// </summary>
    public string Comments
    {
      get 
      { 
          return _Comments; 
      }
      set 
      {
          // The incoming value goes through StringExtention.Left with a limit of 1000 before it is
          // stored, so the stored text, and any SQL built from it, uses that result. Values loaded
          // by the DataRow constructors are written straight to the field and do not pass through
          // this step.
          _Comments = CommonLibrary.StringExtention.Left(value, 1000);
          dirty = true; 
          CommentsDirty = true; 
      }
    }
    /// <summary>
    /// LiningInstalledDate - (DateTime?)
    /// </summary>
    public DateTime? LiningInstalledDate
    {
      get { return _LiningInstalledDate; }
      set 
      {
        _LiningInstalledDate = value; 
        dirty = true; 
        LiningInstalledDateDirty = true; 
      }
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the PLRefurbishment class.
    /// </summary>
    public PLRefurbishment()
    {
        
    }

    /// <summary>
    /// Only attaches the Database; all values remain at their defaults and every baseline matches
    /// them, so nothing is pending.
    /// </summary>
    public PLRefurbishment(Database database)
    {
      this.mySQLObject = database;
    }

    /// <summary>
    /// Initializes a new instance of the PLRefurbishment class.
    /// </summary>

    public PLRefurbishment(PLRefurbishment source)
    {
      // Copies the source's current values and makes them this object's baselines. Dirty flags and
      // markForDelete are not copied, so the copy starts with no pending changes even if the
      // source had some. It shares the source's Database reference.
      this._PLRefurbishmentId = source.PLRefurbishmentId;
      this._PLRefurbishmentId_ORIG = this._PLRefurbishmentId;
      this._TundishId = source.TundishId;
      this._TundishId_ORIG = this._TundishId;
      this._RefurbishRequiredDate = source.RefurbishRequiredDate;
      this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
      this._RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
      this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
      this._RefurbishVendorId = source.RefurbishVendorId;
      this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
      this._DepartureDate = source.DepartureDate;
      this._DepartureDate_ORIG = this._DepartureDate;
      this._EstimatedArrivalDate = source.EstimatedArrivalDate;
      this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
      this._ArrivalDate = source.ArrivalDate;
      this._ArrivalDate_ORIG = this._ArrivalDate;
      this._PartLifeStateId = source.PartLifeStateId;
      this._PartLifeStateId_ORIG = this._PartLifeStateId;
      this._Comments = source.Comments;
      this._Comments_ORIG = this._Comments;
      this._LiningInstalledDate = source.LiningInstalledDate;
      this._LiningInstalledDate_ORIG = this._LiningInstalledDate;
      this.mySQLObject = source.mySQLObject;
    }

    public PLRefurbishment(DataRow sourceRow, params Tuple<string,string>[] aliases)
    {
      string useColumnName = "";
      // ResolveColumns always returns a map holding all eleven keys, so each TryGetValue below
      // yields a column name. When the table lacks that name, the field keeps its default. Each
      // baseline is set whether or not the column was read, so a freshly loaded object compares
      // equal to its baselines and has no raised flags. No Database is attached here; SelectOne,
      // SelectMax and SelectMany set it afterwards.
      var translatedColumns = ResolveColumns(sourceRow, aliases);

      if(translatedColumns != null)
      {
        translatedColumns.TryGetValue("PLRefurbishmentId", out useColumnName);
        // Field<int> throws on a DBNull value, so the key, TundishId and PartLifeStateId columns
        // must be non-null when present; the other columns are read as int?, DateTime? or string
        // and accept nulls.
        if (sourceRow.Table.Columns[useColumnName] != null)
          _PLRefurbishmentId = sourceRow.Field<int>(useColumnName);
        _PLRefurbishmentId_ORIG = _PLRefurbishmentId;

        translatedColumns.TryGetValue("TundishId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _TundishId = sourceRow.Field<int>(useColumnName);
        _TundishId_ORIG = _TundishId;

        translatedColumns.TryGetValue("RefurbishRequiredDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishRequiredDate = sourceRow.Field<DateTime?>(useColumnName);
        _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

        translatedColumns.TryGetValue("RefurbishRequiredByWorkerId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(useColumnName);
        _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

        translatedColumns.TryGetValue("RefurbishVendorId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishVendorId = sourceRow.Field<int?>(useColumnName);
        _RefurbishVendorId_ORIG = _RefurbishVendorId;

        translatedColumns.TryGetValue("DepartureDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _DepartureDate = sourceRow.Field<DateTime?>(useColumnName);
        _DepartureDate_ORIG = _DepartureDate;

        translatedColumns.TryGetValue("EstimatedArrivalDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _EstimatedArrivalDate = sourceRow.Field<DateTime?>(useColumnName);
        _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

        translatedColumns.TryGetValue("ArrivalDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _ArrivalDate = sourceRow.Field<DateTime?>(useColumnName);
        _ArrivalDate_ORIG = _ArrivalDate;

        translatedColumns.TryGetValue("PartLifeStateId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _PartLifeStateId = sourceRow.Field<int>(useColumnName);
        _PartLifeStateId_ORIG = _PartLifeStateId;

        translatedColumns.TryGetValue("Comments", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _Comments = sourceRow.Field<string>(useColumnName);
        _Comments_ORIG = _Comments;

        translatedColumns.TryGetValue("LiningInstalledDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _LiningInstalledDate = sourceRow.Field<DateTime?>(useColumnName);
        _LiningInstalledDate_ORIG = _LiningInstalledDate;

      }

    }

    /// <summary>
    /// Performs the same mapping as the DataRow-only constructor, and also attaches the given
    /// Database so the parameterless persistence overloads work on the result.
    /// </summary>
    public PLRefurbishment(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
    {
      string useColumnName = "";
      var translatedColumns = ResolveColumns(sourceRow, aliases);

      if(translatedColumns != null)
      {
        this.mySQLObject = database;
        translatedColumns.TryGetValue("PLRefurbishmentId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _PLRefurbishmentId = sourceRow.Field<int>(useColumnName);
        _PLRefurbishmentId_ORIG = _PLRefurbishmentId;

        translatedColumns.TryGetValue("TundishId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _TundishId = sourceRow.Field<int>(useColumnName);
        _TundishId_ORIG = _TundishId;

        translatedColumns.TryGetValue("RefurbishRequiredDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishRequiredDate = sourceRow.Field<DateTime?>(useColumnName);
        _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

        translatedColumns.TryGetValue("RefurbishRequiredByWorkerId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(useColumnName);
        _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

        translatedColumns.TryGetValue("RefurbishVendorId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _RefurbishVendorId = sourceRow.Field<int?>(useColumnName);
        _RefurbishVendorId_ORIG = _RefurbishVendorId;

        translatedColumns.TryGetValue("DepartureDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _DepartureDate = sourceRow.Field<DateTime?>(useColumnName);
        _DepartureDate_ORIG = _DepartureDate;

        translatedColumns.TryGetValue("EstimatedArrivalDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _EstimatedArrivalDate = sourceRow.Field<DateTime?>(useColumnName);
        _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

        translatedColumns.TryGetValue("ArrivalDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _ArrivalDate = sourceRow.Field<DateTime?>(useColumnName);
        _ArrivalDate_ORIG = _ArrivalDate;

        translatedColumns.TryGetValue("PartLifeStateId", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _PartLifeStateId = sourceRow.Field<int>(useColumnName);
        _PartLifeStateId_ORIG = _PartLifeStateId;

        translatedColumns.TryGetValue("Comments", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _Comments = sourceRow.Field<string>(useColumnName);
        _Comments_ORIG = _Comments;

        translatedColumns.TryGetValue("LiningInstalledDate", out useColumnName);
        if (sourceRow.Table.Columns[useColumnName] != null)
          _LiningInstalledDate = sourceRow.Field<DateTime?>(useColumnName);
        _LiningInstalledDate_ORIG = _LiningInstalledDate;

      }
    }
    #endregion

    #region Public Static Functions

    /// <summary>
    /// Get record with given primary key.
    /// </summary>
    public static PLRefurbishment SelectOne(Database database, int PLRefurbishmentId)
    {
      // Returns null when no row has the key; otherwise the first row is mapped and the Database
      // attached. The int key is formatted straight into the text, so 42 gives "SELECT * FROM
      // PLRefurbishment WHERE PLRefurbishmentId = 42".
      PLRefurbishment sourcePoco = null;
      var cmdText = "SELECT * FROM PLRefurbishment WHERE ";
      cmdText += string.Format("PLRefurbishmentId = {0}", PLRefurbishmentId);

      var records = database.ExecuteSelect(cmdText);
      if (records.Rows.Count > 0)
      {
        sourcePoco = new PLRefurbishment(records.Rows[0]);
        sourcePoco.mySQLObject = database;
      }

      return sourcePoco;
    }

    public static PLRefurbishment SelectMax(Database database)
    {
      PLRefurbishment sourcePoco = null;
      // The subquery finds the highest key, so this returns the record with the largest
      // PLRefurbishmentId, or null when the table is empty.
      var cmdText = "SELECT * FROM PLRefurbishment WHERE PLRefurbishmentId = (SELECT MAX(PLRefurbishmentId) FROM PLRefurbishment) ";

      var records = database.ExecuteSelect(cmdText);
      if (records.Rows.Count > 0)
      {
        sourcePoco = new PLRefurbishment(records.Rows[0]);
        sourcePoco.mySQLObject = database;
      }

      return sourcePoco;
    }


    /// <summary>
    /// Assembles the query from optional parts: a rowCount above zero adds TOP, a non-empty where
    /// adds a WHERE clause, and a non-empty orderBy is appended last. For example, where "TundishId
    /// = 3", orderBy "ArrivalDate DESC" and rowCount 5 give "SELECT TOP 5 * FROM PLRefurbishment
    /// WHERE TundishId = 3 ORDER BY ArrivalDate DESC". Callers pass bare conditions and sort lists
    /// without the keywords. An empty result yields an empty list, not null.
    /// </summary>
    public static List<PLRefurbishment> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<PLRefurbishment> instances = new List<PLRefurbishment>();
      string commandText = "";
      // A rowCount of zero or below means no row limit.
      if (rowCount > 0)
      {
        if (@where.Length > 0)
          commandText = string.Format("SELECT TOP {0} * FROM PLRefurbishment WHERE {1}", rowCount, @where);
        else
          commandText = string.Format("SELECT TOP {0} * FROM PLRefurbishment", rowCount);
      }
      else
      {
        if (@where.Length > 0)
          commandText = string.Format("SELECT * FROM PLRefurbishment WHERE {0}", @where);
        else
          commandText = string.Format("SELECT * FROM PLRefurbishment");
      }

      if (orderBy.Length > 0)
        commandText += string.Format(" ORDER BY {0}", orderBy);

      var records = database.ExecuteSelect(commandText);
      foreach (DataRow sourceRow in records.Rows)
      {
        // Each row goes through the DataRow constructor with no aliases, so columns are matched by
        // their plain names.
        PLRefurbishment sourcePoco = new PLRefurbishment(sourceRow);
        sourcePoco.mySQLObject = database;
        instances.Add(sourcePoco);
      }

      return instances;
    }

    public static Dictionary<int, PLRefurbishment> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      var collection = SelectMany(database, where, orderBy, rowCount);
      // Keys the result by PLRefurbishmentId; ToDictionary throws ArgumentException if two rows
      // share a key, and a Dictionary does not promise to keep the orderBy sequence when
      // enumerated.
      return collection.ToDictionary(z => z.PLRefurbishmentId, z =>z);
    }
    /// <summary>
    /// Create Insert string for persisting data.
    /// </summary>
    public string CreateInsert()
    {
      // Builds the column list and the value list side by side, adding only the columns whose
      // flags are raised. useComma is empty before the first column and a comma afterwards. For
      // example, setting only TundishId to 5 and Comments to it's gives "INSERT INTO
      // PLRefurbishment(TundishId,Comments) VALUES (5,'it''s')". Ints are written bare, dates as
      // quoted yyyy-MM-ddTHH:mm:ss.fff text in the invariant culture, and null values as the
      // literal null.
      string useComma = "";
      var returnValue = "INSERT INTO PLRefurbishment";
      var columns = "(";
      var values = " VALUES (";

      // The key is sent only when its setter was used; otherwise the column is left out of the
      // insert entirely.
      if (PLRefurbishmentIdDirty)
      {
        columns += string.Format("{0}PLRefurbishmentId", useComma);
        values += string.Format("{0}{1}", useComma, _PLRefurbishmentId);
        useComma = ",";
      }
      if (TundishIdDirty)
      {
        columns += string.Format("{0}TundishId", useComma);
        values += string.Format("{0}{1}", useComma, _TundishId);
        useComma = ",";
      }
      if (RefurbishRequiredDateDirty)
      {
        columns += string.Format("{0}RefurbishRequiredDate", useComma);
        // A date set to null still has its flag raised, so the column is listed with a null value
        // rather than omitted.
        if(!_RefurbishRequiredDate.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}'{1}'", useComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
        useComma = ",";
      }
      if (RefurbishRequiredByWorkerIdDirty)
      {
        columns += string.Format("{0}RefurbishRequiredByWorkerId", useComma);
        if(!_RefurbishRequiredByWorkerId.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}{1}", useComma, _RefurbishRequiredByWorkerId);
        }
        useComma = ",";
      }
      if (RefurbishVendorIdDirty)
      {
        columns += string.Format("{0}RefurbishVendorId", useComma);
        if(!_RefurbishVendorId.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}{1}", useComma, _RefurbishVendorId);
        }
        useComma = ",";
      }
      if (DepartureDateDirty)
      {
        columns += string.Format("{0}DepartureDate", useComma);
        if(!_DepartureDate.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}'{1}'", useComma, _DepartureDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
        useComma = ",";
      }
      if (EstimatedArrivalDateDirty)
      {
        columns += string.Format("{0}EstimatedArrivalDate", useComma);
        if(!_EstimatedArrivalDate.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}'{1}'", useComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
        useComma = ",";
      }
      if (ArrivalDateDirty)
      {
        columns += string.Format("{0}ArrivalDate", useComma);
        if(!_ArrivalDate.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}'{1}'", useComma, _ArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
        useComma = ",";
      }
      if (PartLifeStateIdDirty)
      {
        columns += string.Format("{0}PartLifeStateId", useComma);
        values += string.Format("{0}{1}", useComma, _PartLifeStateId);
        useComma = ",";
      }
      if (CommentsDirty)
      {
        columns += string.Format("{0}Comments", useComma);
        // Single quotes are doubled so the text stays a single SQL string literal, as in the it's
        // example above.
        string useValue = Comments;
        if(useValue == null)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          useValue = useValue.Replace("'", "''");
          values += string.Format("{0}'{1}'", useComma, useValue);
        }
        useComma = ",";
      }
      if (LiningInstalledDateDirty)
      {
        columns += string.Format("{0}LiningInstalledDate", useComma);
        if(!_LiningInstalledDate.HasValue)
        {
          values += string.Format("{0}null", useComma);
        }
        else
        {
          values += string.Format("{0}'{1}'", useComma, _LiningInstalledDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
        useComma = ",";
      }
      // With no flags raised, the result is "INSERT INTO PLRefurbishment() VALUES ()".
      returnValue += columns + ")";
      returnValue += values + ")";

      return returnValue;
    }

    /// <summary>
    /// Persist record to database
    /// </summary>
    public InsertResults Insert(Database database)
    {
      // Flags are lowered only when the Database reports at least one affected row. On a null
      // result or zero rows they stay raised, so the same insert can be built again. Baselines are
      // not refreshed here. The method returns whatever ExecuteInsert gave.
      InsertResults returnValue = null;
      string sqlInsert = CreateInsert();

      if (sqlInsert.Length > 0)
      {
        returnValue = database.ExecuteInsert(sqlInsert);
        if (returnValue != null && returnValue.RowCount > 0)
        {
          dirty = false;
          PLRefurbishmentIdDirty = false;
          TundishIdDirty = false;
          RefurbishRequiredDateDirty = false;
          RefurbishRequiredByWorkerIdDirty = false;
          RefurbishVendorIdDirty = false;
          DepartureDateDirty = false;
          EstimatedArrivalDateDirty = false;
          ArrivalDateDirty = false;
          PartLifeStateIdDirty = false;
          CommentsDirty = false;
          LiningInstalledDateDirty = false;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Uses the Database attached by a constructor or Select method, and throws when none is
    /// attached.
    /// </summary>
    public InsertResults Insert()
    {
      InsertResults returnValue = null;
      if (this.mySQLObject != null)
      {
        returnValue = Insert(this.mySQLObject);
      } else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }


    /// <summary>
    /// Creates the update command string to issue to the database
    /// </summary>
    public string CreateUpdate()
    {
      // Clears dirty and then raises it again as each flagged column is written, so the method
      // returns an empty string when dirty was false. Calling it therefore changes dirty as a side
      // effect. The WHERE clause uses the current key value, not _PLRefurbishmentId_ORIG. For
      // example, a record loaded with key 12 and then given TundishId 7 yields "UPDATE
      // PLRefurbishment SET TundishId = 7 WHERE PLRefurbishmentId = 12".
      string returnValue = "";
      if (dirty)
      {
        dirty = false;
        string useComma = "";
        string workingSet = "";
        returnValue = "UPDATE PLRefurbishment SET ";

        if (PLRefurbishmentIdDirty)
        {
          dirty = true;
          workingSet = string.Format("{0}PLRefurbishmentId = {1}", useComma, _PLRefurbishmentId); 
          useComma = ",";
          returnValue += workingSet;
        }
        if (TundishIdDirty)
        {
          dirty = true;
          workingSet = string.Format("{0}TundishId = {1}", useComma, _TundishId); 
          useComma = ",";
          returnValue += workingSet;
        }
        if (RefurbishRequiredDateDirty)
        {
          dirty = true;
          if(!_RefurbishRequiredDate.HasValue)
          {
            workingSet = string.Format("{0}RefurbishRequiredDate = NULL", useComma, _RefurbishRequiredDate); 
          }
          else
          {
            workingSet = string.Format("{0}RefurbishRequiredDate = '{1}'", useComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (RefurbishRequiredByWorkerIdDirty)
        {
          dirty = true;
          if(!_RefurbishRequiredByWorkerId.HasValue)
          {
            workingSet = string.Format("{0}RefurbishRequiredByWorkerId = NULL", useComma, _RefurbishRequiredByWorkerId); 
          }
          else
          {
            workingSet = string.Format("{0}RefurbishRequiredByWorkerId = {1}", useComma, _RefurbishRequiredByWorkerId); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (RefurbishVendorIdDirty)
        {
          dirty = true;
          if(!_RefurbishVendorId.HasValue)
          {
            workingSet = string.Format("{0}RefurbishVendorId = NULL", useComma, _RefurbishVendorId); 
          }
          else
          {
            workingSet = string.Format("{0}RefurbishVendorId = {1}", useComma, _RefurbishVendorId); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (DepartureDateDirty)
        {
          dirty = true;
          if(!_DepartureDate.HasValue)
          {
            workingSet = string.Format("{0}DepartureDate = NULL", useComma, _DepartureDate); 
          }
          else
          {
            workingSet = string.Format("{0}DepartureDate = '{1}'", useComma, _DepartureDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (EstimatedArrivalDateDirty)
        {
          dirty = true;
          if(!_EstimatedArrivalDate.HasValue)
          {
            workingSet = string.Format("{0}EstimatedArrivalDate = NULL", useComma, _EstimatedArrivalDate); 
          }
          else
          {
            workingSet = string.Format("{0}EstimatedArrivalDate = '{1}'", useComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (ArrivalDateDirty)
        {
          dirty = true;
          if(!_ArrivalDate.HasValue)
          {
            workingSet = string.Format("{0}ArrivalDate = NULL", useComma, _ArrivalDate); 
          }
          else
          {
            workingSet = string.Format("{0}ArrivalDate = '{1}'", useComma, _ArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (PartLifeStateIdDirty)
        {
          dirty = true;
          workingSet = string.Format("{0}PartLifeStateId = {1}", useComma, _PartLifeStateId); 
          useComma = ",";
          returnValue += workingSet;
        }
        if (CommentsDirty)
        {
          dirty = true;
          if(_Comments == null)
          {
            workingSet = string.Format("{0}Comments = NULL", useComma, _Comments); 
          }
          else
          {
            // Quotes are doubled as in CreateInsert. The null check reads the field, while the
            // text comes through the Comments getter, which returns that same field.
            string useValue = Comments;
            useValue = useValue.Replace("'", "''");
            workingSet = string.Format("{0}Comments = '{1}'", useComma, useValue); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        if (LiningInstalledDateDirty)
        {
          dirty = true;
          if(!_LiningInstalledDate.HasValue)
          {
            workingSet = string.Format("{0}LiningInstalledDate = NULL", useComma); 
          }
          else
          {
            workingSet = string.Format("{0}LiningInstalledDate = '{1}'", useComma, _LiningInstalledDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
          }
          useComma = ",";
          returnValue += workingSet;
        }
        returnValue += " WHERE ";
        workingSet = string.Format("PLRefurbishmentId = {0}", _PLRefurbishmentId); 
        returnValue += workingSet;
      }
      if (!dirty)
        returnValue = "";

      return returnValue;
    }

    /// <summary>
    /// Persist the changes to the database.
    /// </summary>
    public bool Update(Database database)
    {
      // Starts true, so a record with nothing to write counts as a successful update and the
      // database is not touched. Flags are lowered only when ExecuteUpdate reports more than zero
      // rows. Zero rows, for example when no row has that key, returns false and leaves the
      // changes pending. Baselines stay as loaded.
      bool returnValue = true;

      string sqlUpdate = CreateUpdate();
      if (sqlUpdate.Length > 0)
      {
        returnValue = database.ExecuteUpdate(sqlUpdate) > 0;

        if (returnValue)
        {
          dirty = false;
          PLRefurbishmentIdDirty = false;
          TundishIdDirty = false;
          RefurbishRequiredDateDirty = false;
          RefurbishRequiredByWorkerIdDirty = false;
          RefurbishVendorIdDirty = false;
          DepartureDateDirty = false;
          EstimatedArrivalDateDirty = false;
          ArrivalDateDirty = false;
          PartLifeStateIdDirty = false;
          CommentsDirty = false;
          LiningInstalledDateDirty = false;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Follows the same attached-Database rule as the parameterless Insert and throws when none is
    /// set.
    /// </summary>
    public bool Update()
    {
      bool returnValue = false;
      if (this.mySQLObject != null)
      {
        returnValue = Update(this.mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Persist the changes to the database with the given where clause.
    /// </summary>
    public bool Update(Database database, string where)
    {
      // Unlike Update(Database), this overload ignores the flags and compares each field with its
      // _ORIG baseline, so assigning an unchanged value adds nothing. No flags or baselines are
      // changed afterwards, even when the statement succeeds.
      bool returnValue = true;
      string useComma = "";
      string workingSet = "";

      string sqlUpdate = "UPDATE PLRefurbishment SET ";

      if (_PLRefurbishmentId != _PLRefurbishmentId_ORIG)
      {
        workingSet = string.Format("{0}PLRefurbishmentId = {1}", useComma, _PLRefurbishmentId); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_TundishId != _TundishId_ORIG)
      {
        workingSet = string.Format("{0}TundishId = {1}", useComma, _TundishId); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      // On int? and DateTime?, != treats a null and a value as different and two nulls as equal;
      // on the Comments string it compares contents.
      if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
      {
        if (!_RefurbishRequiredDate.HasValue)
          workingSet = string.Format("{0}RefurbishRequiredDate = NULL", useComma);
        else
          workingSet = string.Format("{0}RefurbishRequiredDate = '{1}'", useComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
      {
        if (!_RefurbishRequiredByWorkerId.HasValue)
          workingSet = string.Format("{0}RefurbishRequiredByWorkerId = NULL", useComma);
        else
          workingSet = string.Format("{0}RefurbishRequiredByWorkerId = {1}", useComma, _RefurbishRequiredByWorkerId); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_RefurbishVendorId != _RefurbishVendorId_ORIG)
      {
        if (!_RefurbishVendorId.HasValue)
          workingSet = string.Format("{0}RefurbishVendorId = NULL", useComma);
        else
          workingSet = string.Format("{0}RefurbishVendorId = {1}", useComma, _RefurbishVendorId); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_DepartureDate != _DepartureDate_ORIG)
      {
        if (!_DepartureDate.HasValue)
          workingSet = string.Format("{0}DepartureDate = NULL", useComma);
        else
          workingSet = string.Format("{0}DepartureDate = '{1}'", useComma, _DepartureDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
      {
        if (!_EstimatedArrivalDate.HasValue)
          workingSet = string.Format("{0}EstimatedArrivalDate = NULL", useComma);
        else
          workingSet = string.Format("{0}EstimatedArrivalDate = '{1}'", useComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_ArrivalDate != _ArrivalDate_ORIG)
      {
        if (!_ArrivalDate.HasValue)
          workingSet = string.Format("{0}ArrivalDate = NULL", useComma);
        else
          workingSet = string.Format("{0}ArrivalDate = '{1}'", useComma, _ArrivalDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_PartLifeStateId != _PartLifeStateId_ORIG)
      {
        workingSet = string.Format("{0}PartLifeStateId = {1}", useComma, _PartLifeStateId); 
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_Comments != _Comments_ORIG)
      {
        if(_Comments == null)
        {
          workingSet = string.Format("{0}Comments = NULL", useComma); 
        }
        else
        {
          string useValue = Comments;
          useValue = useValue.Replace("'", "''");
          workingSet = string.Format("{0}Comments = '{1}'", useComma, useValue); 
        }
        useComma = ",";
        sqlUpdate += workingSet;
      }
      if (_LiningInstalledDate != _LiningInstalledDate_ORIG)
      {
        if (!_LiningInstalledDate.HasValue)
          workingSet = string.Format("{0}LiningInstalledDate = NULL", useComma);
        else
          workingSet = string.Format("{0}LiningInstalledDate = '{1}'", useComma, _LiningInstalledDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)); 
        useComma = ",";
        sqlUpdate += workingSet;
      }

      sqlUpdate += " ";
      // The where text is appended after a single space with no keyword added, so the caller must
      // include WHERE itself, as in "WHERE TundishId = 3". This differs from the static Delete,
      // which supplies the keyword.
      sqlUpdate += where;
      // useComma is non-empty only when at least one column differed from its baseline; otherwise
      // no statement runs and true is returned.
      if (useComma.Length > 0)
      {
        returnValue = database.ExecuteUpdate(sqlUpdate) > 0;
      }

      return returnValue;
    }


    /// <summary>
    /// Insert the record into the database.  If the record already exists it will be updated.
    /// </summary>
    public InsertResults InsertOrUpdate(Database database)
    {
      // Counts the rows holding the current key to choose a path: zero means insert and any other
      // count means update. recordChecked starts true, so an empty result set also leads to an
      // insert.
      InsertResults returnValue = null;
      bool recordChecked = true;

      string sqlSelect = string.Format("SELECT COUNT(*) FROM PLRefurbishment ");
      sqlSelect += " WHERE ";
      sqlSelect += string.Format(string.Format("PLRefurbishmentId = {0} ", PLRefurbishmentId));

      var selectResults = database.ExecuteSelect(sqlSelect);
      if (selectResults.Rows.Count > 0)
      {
        recordChecked = Convert.ToInt32(selectResults.Rows[0][0]) == 0;
      }

      if (recordChecked)
      {
        returnValue = Insert(database);
        // When the insert reports an identity, that value becomes both the key and its baseline,
        // so later updates and deletes target the new row. Only dirty is lowered below, because
        // Insert already cleared the column flags on success.
        if (returnValue.IdentityValid())
        {
          _PLRefurbishmentId = returnValue.Identity32.Value;
          _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
        }

        if (returnValue != null && returnValue.RowCount > 0)
        {
          dirty = false;
        }
      }
      else
      {
        // The update path wraps its bool result as InsertResults(1) or InsertResults(0), so both
        // paths return the same type.
        if (Update(database))
        { 
          returnValue = new InsertResults(1);
          dirty = false;
        }
        else
          returnValue = new InsertResults(0);
      }

      return returnValue;
    }

    /// <summary>
    /// Throws when no Database is attached.
    /// </summary>
    public InsertResults InsertOrUpdate()
    {
      InsertResults returnValue = null;
      if (this.mySQLObject != null)
      {
        returnValue = InsertOrUpdate(this.mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Create the delete command string to issue to the database
    /// </summary>
    public string CreateDelete()
    {
      // Targets the current key value rather than its baseline; a key of 12 produces "DELETE FROM
      // PLRefurbishment  WHERE PLRefurbishmentId = 12".
      string returnValue = "DELETE FROM PLRefurbishment ";
      string where = "";

      returnValue += " WHERE ";
      
      where = string.Format("PLRefurbishmentId = {0}", _PLRefurbishmentId);

      returnValue += where;

      return returnValue;
    }

    /// <summary>
    /// Delete given record from the database.
    /// </summary>
    public bool Delete(Database database)
    {
      // A true result means at least one row was removed. The object's values, baselines and flags
      // are left as they were.
      bool returnValue = true;

      string sqlDelete = CreateDelete();
      if (sqlDelete.Length > 0)
      {
        returnValue = database.ExecuteDelete(sqlDelete) > 0;
      }

      return returnValue;
    }

    public bool Delete()
    {
      bool returnValue = false;
      if (this.mySQLObject != null)
      {
        returnValue = Delete(this.mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Delete given record from the database.
    /// </summary>
    public static bool Delete(Database database, string where)
    {
      // The caller passes only the condition, such as "TundishId = 3", because WHERE is already in
      // the text. The method returns whether ExecuteDelete reported any row removed.
      bool returnValue = true;

      string sqlDelete = string.Format("DELETE FROM PLRefurbishment WHERE {0}", where);

      if (sqlDelete.Length > 0)
      {
        returnValue = database.ExecuteDelete(sqlDelete) > 0;
      }

      return returnValue;
    }

    /// <summary>
    /// Instance wrapper that calls the static condition-based Delete with the attached Database; it
    /// throws when none is attached.
    /// </summary>
    public bool Delete(string where)
    {
      bool returnValue = false;
      if (this.mySQLObject != null)
      {
        returnValue = Delete(this.mySQLObject, where);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return returnValue;
    }

    /// <summary>
    /// Restore all values to the ones originally loaded and clear the change flags.
    /// </summary>
    public void ResetRecord()
    {
      // Puts every column back to its baseline and lowers all flags, including dirty and
      // markForDelete. Afterwards CreateUpdate returns an empty string and Update(database, where)
      // finds no differences.
      _PLRefurbishmentId = _PLRefurbishmentId_ORIG;
      PLRefurbishmentIdDirty = false;
      _TundishId = _TundishId_ORIG;
      TundishIdDirty = false;
      _RefurbishRequiredDate = _RefurbishRequiredDate_ORIG;
      RefurbishRequiredDateDirty = false;
      _RefurbishRequiredByWorkerId = _RefurbishRequiredByWorkerId_ORIG;
      RefurbishRequiredByWorkerIdDirty = false;
      _RefurbishVendorId = _RefurbishVendorId_ORIG;
      RefurbishVendorIdDirty = false;
      _DepartureDate = _DepartureDate_ORIG;
      DepartureDateDirty = false;
      _EstimatedArrivalDate = _EstimatedArrivalDate_ORIG;
      EstimatedArrivalDateDirty = false;
      _ArrivalDate = _ArrivalDate_ORIG;
      ArrivalDateDirty = false;
      _PartLifeStateId = _PartLifeStateId_ORIG;
      PartLifeStateIdDirty = false;
      _Comments = _Comments_ORIG;
      CommentsDirty = false;
      _LiningInstalledDate = _LiningInstalledDate_ORIG;
      LiningInstalledDateDirty = false;
      dirty = false;
      markForDelete = false;
    }

    /// <summary>
    /// Utility method to allow one to get an idea 
    /// of the aliases used in this POCO structure.
    /// 
    /// We will also check any passed in alias
    /// against the aliases in this structure.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases)
    {
      // Works in two stages. When the table has more columns than ColumnNames (eleven), it looks
      // for a consecutive run of columns whose names start with each expected name, after
      // aliasing, in ColumnNames order. A mismatch discards the partial run and matching restarts
      // against the next column. Only a complete run of eleven is kept. Otherwise, and whenever
      // the table has eleven or fewer columns, each name maps to its alias or to itself.
      string aliasedColumnName = "";
      var results = new Dictionary<string, string>();
      var sourceTable = sourceRow.Table;

      if(sourceTable.Columns.Count > ColumnNames.Length)
      {
        int pIndex = 0;
        int processColumns = sourceTable.Columns.Count;

        int searchIndex = 0;
        int searchLength = ColumnNames.Length;

        while(pIndex < processColumns && searchIndex < searchLength)
        {
          aliasedColumnName = GetAlias(aliases, ColumnNames[searchIndex]);
          // StartsWith accepts suffixed names from a join. With no aliases, a table of X,
          // PLRefurbishmentId1, TundishId1 and so on fails at X, then matches the remaining eleven
          // columns, so "TundishId" maps to "TundishId1".
          if(sourceTable.Columns[pIndex].ColumnName.StartsWith(aliasedColumnName))
          {
            results.Add(ColumnNames[searchIndex],sourceTable.Columns[pIndex].ColumnName);
            pIndex++;
            searchIndex++;
          }
          else
          {
              pIndex++;
              searchIndex = 0;
              results.Clear();
          }
        }

        // This is also reached when the columns run out partway through a run; the partial map is
        // then dropped in favour of the fallback.
        if(searchIndex != ColumnNames.Length)
          results.Clear();
      }

      if(results.Count == 0)
      {
        foreach(var pName in ColumnNames)
        {
          results.Add(pName,GetAlias(aliases, pName));
        }
      }

      return results;
    }

    /// <summary>
    /// Returns Item2 of the first tuple whose Item1 equals columnName exactly, case-sensitively.
    /// With null aliases or no match, the name comes back unchanged. For example,
    /// ("TundishId","T_Id") turns "TundishId" into "T_Id" and leaves "Comments" alone.
    /// </summary>
    public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
    {
      if (aliases != null)
      {
        var found = Array.Find(aliases, x => x.Item1 == columnName);
        columnName = found != null ? found.Item2 : columnName;
      }

      return columnName;
    }


    #endregion

    #region Database Members

    /// <summary>
    /// Set by the Database-taking constructors, the copy constructor and the Select methods. The
    /// parameterless Insert, Update, InsertOrUpdate and Delete overloads throw when it is null.
    /// </summary>
    private Database mySQLObject;

    #endregion
  }
}
