/*
 * Maps one row of the PartEvent table to an object that tracks its own edits and writes them back
 * as SQL text. Each column has a current value, an _ORIG copy taken at load time or after a
 * successful write, and a per-column dirty flag raised by its property setter. CreateInsert and
 * CreateUpdate read those flags to emit only changed columns, and a successful Insert or Update
 * clears the flags and refreshes the _ORIG copies. Rows come in through the static Select methods
 * or the DataRow constructors, which map column names with ResolveColumns and GetAlias. The
 * parameterless Insert, Update, InsertOrUpdate and Delete overloads need the database object set
 * by a constructor or Select method, and throw otherwise.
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
  public class PartEvent
  {
    /// <summary>
    /// Expected column order. ResolveColumns matches a run of source columns against this list in
    /// exactly this sequence, and its fallback maps each entry to itself or to its alias.
    /// </summary>
    private String[] ColumnNames = new String[]{"PartEventId","PartId","PartEventTypeId","Timestamp","Description","Comments"};
    /// <summary>
    /// Current id, left at Constants.UNDEFINEDINT until it is set or loaded. CreateUpdate and
    /// CreateDelete treat that sentinel in the _ORIG copy as never loaded, and then fall back to
    /// this value.
    /// </summary>
    private int _PartEventId = Constants.UNDEFINEDINT;
    /// <summary>
    /// The _ORIG fields hold the value last loaded or written. ResetRecord restores from them, and
    /// Update(database, where) compares against them to choose its columns.
    /// </summary>
    private int _PartEventId_ORIG = Constants.UNDEFINEDINT;
    private int _PartId = Constants.UNDEFINEDINT;
    private int _PartId_ORIG = Constants.UNDEFINEDINT;
    private int _PartEventTypeId = Constants.UNDEFINEDINT;
    private int _PartEventTypeId_ORIG = Constants.UNDEFINEDINT;
    private DateTime _Timestamp = Constants.UNDEFINEDTIME;
    private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
    private String _Description = (String)null;
    private String _Description_ORIG = (String)null;
    /// <summary>
    /// Per-column dirty flags decide which columns CreateInsert and CreateUpdate emit. Only the
    /// property setters raise them; ResetRecord and a successful Insert or Update clear them.
    /// </summary>
    private bool DescriptionDirty = false;
    public static readonly int DescriptionMaxLength = -1;
    private String _Comments = (String)null;
    private String _Comments_ORIG = (String)null;
    private bool CommentsDirty = false;
    public static readonly int CommentsMaxLength = -1;
    /// <summary>
    /// Record-level flag raised by every setter. CreateUpdate returns an empty string whenever it
    /// is false, even if a column flag is still set.
    /// </summary>
    private Boolean dirty = false;
    private bool Dirty => dirty;
    private bool markForDelete = false;
    private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
    /// <summary>
    /// Database used by the parameterless write overloads. The database constructors set it, the
    /// copy constructor shares it, and every Select method assigns it to the records it returns.
    /// </summary>
    private CommonLibrary.Database.Database mySQLObject = null;
    private bool PartEventIdDirty = false;
    private bool PartIdDirty = false;
    private bool PartEventTypeIdDirty = false;
    private bool TimestampDirty = false;
    #region Public Properties ***************************************
    public int PartEventId
    { 
      get => _PartEventId;
      // Setting the id marks it dirty. CreateInsert then sends it explicitly, and CreateUpdate
      // puts it in SET while its WHERE still uses the _ORIG id.
      set
      {
        _PartEventId = value;
        dirty = true;
        PartEventIdDirty = true;
      }
    }
    public int PartId
    { 
      get => _PartId;
      set
      {
        _PartId = value;
        dirty = true;
        PartIdDirty = true;
      }
    }
    public int PartEventTypeId
    { 
      get => _PartEventTypeId;
      set
      {
        _PartEventTypeId = value;
        dirty = true;
        PartEventTypeIdDirty = true;
      }
    }
    public DateTime Timestamp
    { 
      get => _Timestamp;
      // Assigning Constants.UNDEFINEDTIME here makes CreateUpdate write NULL, but CreateInsert
      // still formats the value as a quoted literal.
      set
      {
        _Timestamp = value;
        dirty = true;
        TimestampDirty = true;
      }
    }
    public String Description
    {
      get => _Description;
      // The value passes through Left with DescriptionMaxLength before it is stored. Both flags
      // are raised even when the new text equals the old.
      set
      {
        _Description = value.Left(PartEvent.DescriptionMaxLength);
        dirty = true;
        DescriptionDirty = true;
      }
    }
    public String Comments
    {
      get => _Comments;
      set
      {
        _Comments = value.Left(PartEvent.CommentsMaxLength);
        dirty = true;
        CommentsDirty = true;
      }
    }
    #endregion
    
    /// <summary>
    /// Discards unsaved edits. Every column returns to its _ORIG value, all dirty flags and the
    /// delete mark clear, and a following CreateUpdate returns an empty string.
    /// </summary>
    public void ResetRecord()
    {
      _PartEventId = _PartEventId_ORIG;
      PartEventIdDirty = false;
      _PartId = _PartId_ORIG;
      PartIdDirty = false;
      _PartEventTypeId = _PartEventTypeId_ORIG;
      PartEventTypeIdDirty = false;
      _Timestamp = _Timestamp_ORIG;
      TimestampDirty = false;
      _Description = _Description_ORIG;
      DescriptionDirty = false;
      _Comments = _Comments_ORIG;
      CommentsDirty = false;
      dirty = false;
      markForDelete = false;
    }

    /// <summary>
    /// Returns a map from each expected column name to the name it has in sourceRow's table. It
    /// tries a name-prefix scan first and falls back to plain or aliased names; the result always
    /// has six entries.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      String columnName = "";
      Dictionary<string, string> columns = new Dictionary<string, string>();
      // The scan runs only when the row has more columns than this class has, for example a joined
      // result. With six or fewer columns the names are used as given.
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        int SourceIndex = 0;
        int SourceMax = sourceRow.Table.Columns.Count;
        int ColumnIndex = 0;
        int ColumnMax = ColumnNames.Length;
        // Looks for six consecutive source columns whose names start with the expected (aliased)
        // names, in order. Trace with columns Id, PartEventId, PartId, PartEventTypeId, Timestamp,
        // Description, Comments: Id fails at ColumnIndex 0, so SourceIndex moves to 1. Indexes 1
        // to 6 then match, ColumnIndex reaches 6 and the loop ends.
        while (SourceIndex < SourceMax && ColumnIndex < ColumnMax)
        {
          columnName = GetAlias(aliases, ColumnNames[ColumnIndex]);
          if (sourceRow.Table.Columns[SourceIndex].ColumnName.StartsWith(columnName))
          {
            columns.Add(ColumnNames[ColumnIndex], sourceRow.Table.Columns[SourceIndex].ColumnName);
            SourceIndex++;
            ColumnIndex++;
          }
          else
          {
            // A mismatch on the first expected name moves to the next source column. A mismatch in
            // the middle of a run restarts the run without advancing, so the same source column is
            // retried as a possible PartEventId.
            if (ColumnIndex == 0) SourceIndex++;
            ColumnIndex = 0;
            columns.Clear();
          }
        }
        // A run left partial when the source columns run out is discarded, so the fallback below
        // applies.
        if (ColumnIndex != ColumnNames.Length)
        {
          columns.Clear();
        }
      }
      // Fallback: each expected name maps to its alias, or to itself when no alias is given.
      if (columns.Count == 0)
      {
        foreach (var column in ColumnNames)
        {
          columns.Add(column, GetAlias(aliases, column));
        }
      }

      return columns;
    }
    
    public PartEvent()
    {
    }
    
    /// <summary>
    /// Keeps the database for the parameterless overloads. Every column starts at its sentinel or
    /// null with no dirty flags, so Insert builds no statement until a property is set.
    /// </summary>
    public PartEvent(CommonLibrary.Database.Database database)
    {
      mySQLObject = database;
    }
    
    /// <summary>
    /// Copies the values into both the current and the _ORIG fields. The copy therefore starts
    /// clean even if the source had unsaved edits. Dirty flags are not copied, and the database
    /// reference is shared.
    /// </summary>
    public PartEvent(PartEvent source)
    {
      _PartEventId = source.PartEventId;
      _PartEventId_ORIG = _PartEventId;
      _PartId = source.PartId;
      _PartId_ORIG = _PartId;
      _PartEventTypeId = source.PartEventTypeId;
      _PartEventTypeId_ORIG = _PartEventTypeId;
      _Timestamp = source.Timestamp;
      _Timestamp_ORIG = _Timestamp;
      _Description = source.Description;
      _Description_ORIG = _Description;
      _Comments = source.Comments;
      _Comments_ORIG = _Comments;
      mySQLObject = source.mySQLObject;
    }
    
    /// <summary>
    /// Loads a row without attaching a database. The parameterless write methods throw until
    /// mySQLObject is set, which the Select methods do after calling this constructor.
    /// </summary>
    public PartEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      String columnName = "";
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

      if (columns != null)
      {
        columns.TryGetValue("PartEventId", out columnName);
        // The column collection's name indexer returns null for an unknown name, so a missing
        // column keeps its default. Field<int> needs a non-null value in the column.
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartEventId = sourceRow.Field<int>(columnName);
        }
        // Setting _ORIG right after each read makes the loaded record equal to its originals, so
        // Update(database, where) finds nothing to write until a value changes.
        _PartEventId_ORIG = _PartEventId;

        columns.TryGetValue("PartId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartId = sourceRow.Field<int>(columnName);
        }
        _PartId_ORIG = _PartId;

        columns.TryGetValue("PartEventTypeId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartEventTypeId = sourceRow.Field<int>(columnName);
        }
        _PartEventTypeId_ORIG = _PartEventTypeId;

        columns.TryGetValue("Timestamp", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          // Timestamp is read as nullable, so a database NULL becomes Constants.UNDEFINEDTIME,
          // which CreateUpdate turns back into NULL.
          _Timestamp = sourceRow.Field<DateTime?>(columnName) ?? Constants.UNDEFINEDTIME;
        }
        _Timestamp_ORIG = _Timestamp;

        columns.TryGetValue("Description", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Description = sourceRow.Field<String>(columnName);
        }
        _Description_ORIG = _Description;

        columns.TryGetValue("Comments", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Comments = sourceRow.Field<String>(columnName);
        }
        _Comments_ORIG = _Comments;

      }

    }
    
    /// <summary>
    /// Loads the row the same way as the DataRow-only constructor, and also attaches the database
    /// so the parameterless write methods work on the result.
    /// </summary>
    public PartEvent(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      String columnName = "";
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

      if (columns != null)
      {
        mySQLObject = database;
        columns.TryGetValue("PartEventId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartEventId = sourceRow.Field<int>(columnName);
        }
        _PartEventId_ORIG = _PartEventId;

        columns.TryGetValue("PartId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartId = sourceRow.Field<int>(columnName);
        }
        _PartId_ORIG = _PartId;

        columns.TryGetValue("PartEventTypeId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _PartEventTypeId = sourceRow.Field<int>(columnName);
        }
        _PartEventTypeId_ORIG = _PartEventTypeId;

        columns.TryGetValue("Timestamp", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Timestamp = sourceRow.Field<DateTime?>(columnName) ?? Constants.UNDEFINEDTIME;
        }
        _Timestamp_ORIG = _Timestamp;

        columns.TryGetValue("Description", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Description = sourceRow.Field<String>(columnName);
        }
        _Description_ORIG = _Description;

        columns.TryGetValue("Comments", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Comments = sourceRow.Field<String>(columnName);
        }
        _Comments_ORIG = _Comments;

      }

    }

    /// <summary>
    /// The WHERE is built from the integer parameter, so only a number reaches the SQL text.
    /// Returns null when no row matches; otherwise it returns the first row with the database
    /// attached.
    /// </summary>
    public static PartEvent SelectOne(CommonLibrary.Database.Database database,int PartEventId)
    {
      PartEvent record = null;
      string selectStatement = "SELECT * FROM PartEvent WHERE ";
      selectStatement += string.Format("PartEventId = {0}", PartEventId);
      DataTable dataTable = database.ExecuteSelect(selectStatement);
      if (dataTable.Rows.Count > 0)
      {
        record = new PartEvent(dataTable.Rows[0]);
        record.mySQLObject = database;
      }

      return record;
    }

    /// <summary>
    /// Uses a MAX subquery to fetch the row with the largest PartEventId. Returns null when the
    /// table is empty.
    /// </summary>
    public static PartEvent SelectMax(CommonLibrary.Database.Database database)
    {
      PartEvent record = null;
      string selectStatement = "SELECT * FROM PartEvent WHERE PartEventId = (SELECT MAX(PartEventId) FROM PartEvent) ";
      DataTable dataTable = database.ExecuteSelect(selectStatement);
      if (dataTable.Rows.Count > 0)
      {
        record = new PartEvent(dataTable.Rows[0]);
        record.mySQLObject = database;
      }

      return record;
    }

    /// <summary>
    /// The where and orderBy text is inserted into the SQL as given, without its keyword, and must
    /// not be null because Length is read. Example: rowCount 5, where "PartId = 3" and orderBy
    /// "Timestamp" give SELECT TOP 5 * FROM PartEvent WHERE PartId = 3 ORDER BY Timestamp. A
    /// rowCount of zero or less leaves out TOP.
    /// </summary>
    public static List<PartEvent> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<PartEvent> list = new List<PartEvent>();
      string selectStatement = "";

      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          selectStatement = string.Format("SELECT TOP {0} * FROM PartEvent WHERE {1}", rowCount, where);
        }
        else
        {
          selectStatement = string.Format("SELECT TOP {0} * FROM PartEvent", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          selectStatement = string.Format("SELECT * FROM PartEvent WHERE {0}", where);
        }
        else
        {
          selectStatement = string.Format("SELECT * FROM PartEvent");
        }
      }
      if (orderBy.Length > 0)
      {
        selectStatement += string.Format(" ORDER BY {0}", orderBy);
      }
      DataTable dataTable = database.ExecuteSelect(selectStatement);
      foreach (DataRow row in dataTable.Rows)
      {
        PartEvent record = new PartEvent(row);
        record.mySQLObject = database;
        list.Add(record);
      }

      return list;
    }

    public static Dictionary<int, PartEvent> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<PartEvent> list = PartEvent.SelectMany(database, where, orderBy, rowCount);

      // ToDictionary throws if two returned rows share a PartEventId.
      return list.ToDictionary<PartEvent, int, PartEvent>(z => z.PartEventId, z => z);
    }

    /// <summary>
    /// Lists only the columns whose dirty flag is set, so unset columns take whatever the database
    /// supplies. Example: PartId set to 7 and Description set to a'b give INSERT INTO
    /// PartEvent(PartId,Description) VALUES (7,'a''b'). With no dirty column, comma stays empty and
    /// an empty string is returned.
    /// </summary>
    public String CreateInsert()
    {
      String insertStatement = "INSERT INTO PartEvent";
      String fieldList = "(";
      String valueList = " VALUES (";
      String comma = "";
      if (PartEventIdDirty == true)
      {
        fieldList += string.Format("{0}PartEventId", comma);
        valueList += string.Format("{0}{1}", comma, _PartEventId);
        comma = ",";
      }
      if (PartIdDirty == true)
      {
        fieldList += string.Format("{0}PartId", comma);
        valueList += string.Format("{0}{1}", comma, _PartId);
        comma = ",";
      }
      if (PartEventTypeIdDirty == true)
      {
        fieldList += string.Format("{0}PartEventTypeId", comma);
        valueList += string.Format("{0}{1}", comma, _PartEventTypeId);
        comma = ",";
      }
      if (TimestampDirty == true)
      {
        fieldList += string.Format("{0}Timestamp", comma);
        // The value is written in invariant culture with millisecond precision, so the result does
        // not depend on the thread's culture.
        valueList += string.Format("{0}'{1}'", comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        comma = ",";
      }
      if (DescriptionDirty == true)
      {
        fieldList += string.Format("{0}Description", comma);
        string scrubSingleQuotes = Description;
        // Single quotes are doubled so the text stays inside its SQL literal. A null value is
        // written as the bare keyword null.
        scrubSingleQuotes = scrubSingleQuotes?.Replace("'", "''");
        valueList += scrubSingleQuotes == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, scrubSingleQuotes);
        comma = ",";
      }
      if (CommentsDirty == true)
      {
        fieldList += string.Format("{0}Comments", comma);
        string scrubSingleQuotes = Comments;
        scrubSingleQuotes = scrubSingleQuotes?.Replace("'", "''");
        valueList += scrubSingleQuotes == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, scrubSingleQuotes);
        comma = ",";
      }

      insertStatement += fieldList + ")";
      insertStatement += valueList + ")";

      return comma.Length > 0 ? insertStatement : "";
    }

    /// <summary>
    /// Returns null without calling the database when nothing is dirty. After at least one reported
    /// row, the flags clear and the _ORIG copies take the written values, so later updates compare
    /// against what is now stored.
    /// </summary>
    public InsertResults Insert(CommonLibrary.Database.Database database)
    {
      InsertResults insertResults = null;

      string insertStatement = CreateInsert();
      if (insertStatement.Length > 0)
      {
        insertResults = database.ExecuteInsert(insertStatement);
        if (insertResults != null && insertResults.RowCount > 0)
        {
          dirty = false;
          PartEventIdDirty = false;
          PartIdDirty = false;
          PartEventTypeIdDirty = false;
          TimestampDirty = false;
          DescriptionDirty = false;
          CommentsDirty = false;
          _PartEventId_ORIG = _PartEventId;
          _PartId_ORIG = _PartId;
          _PartEventTypeId_ORIG = _PartEventTypeId;
          _Timestamp_ORIG = _Timestamp;
          _Description_ORIG = _Description;
          _Comments_ORIG = _Comments;
        }
      }
      return insertResults;
    }

    /// <summary>
    /// Throws when no database was attached by a constructor or Select method.
    /// </summary>
    public InsertResults Insert()
    {
      InsertResults insertResults = null;
      if (mySQLObject != null)
      {
        insertResults = Insert(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }

      return insertResults;
    }

    /// <summary>
    /// The record flag is cleared first and raised again by each dirty column. A record flagged
    /// dirty with no column flag therefore gets an empty string and stays cleared. The WHERE uses
    /// the _ORIG id unless it is still the undefined sentinel, so a changed PartEventId updates the
    /// row under its old id. Example: PartId set to 9 on a record loaded with id 4 gives UPDATE
    /// PartEvent SET PartId = 9 WHERE PartEventId = 4.
    /// </summary>
    public String CreateUpdate()
    {
      string updateStatement = "";
      if (dirty)
      {
        dirty = false;
        String comma = "";
        String columnUpdate = "";

        updateStatement = "UPDATE PartEvent SET ";
        if (PartEventIdDirty == true)
        {
          { dirty = true; }
          columnUpdate = string.Format("{0}PartEventId = {1}", comma, _PartEventId);
          comma = ",";
          updateStatement += columnUpdate;
        }
        if (PartIdDirty == true)
        {
          { dirty = true; }
          columnUpdate = string.Format("{0}PartId = {1}", comma, _PartId);
          comma = ",";
          updateStatement += columnUpdate;
        }
        if (PartEventTypeIdDirty == true)
        {
          { dirty = true; }
          columnUpdate = string.Format("{0}PartEventTypeId = {1}", comma, _PartEventTypeId);
          comma = ",";
          updateStatement += columnUpdate;
        }
        if (TimestampDirty == true)
        {
          { dirty = true; }
          // The undefined sentinel maps to SQL NULL, matching how the loader turns NULL into the
          // sentinel.
          if (_Timestamp == Constants.UNDEFINEDTIME)
          {
            columnUpdate = string.Format("{0}Timestamp = NULL", comma, _Timestamp);
          }
          else
          {
            columnUpdate = string.Format("{0}Timestamp = '{1}'", comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          comma = ",";
          updateStatement += columnUpdate;
        }
        if (DescriptionDirty == true)
        {
          { dirty = true; }
          // A null string is written as NULL; any other text has its single quotes doubled inside
          // a quoted literal.
          if (_Description == (string)null)
          {
            columnUpdate = string.Format("{0}Description = NULL", comma, _Description);
          }
          else
          {
            string scrubSingleQuotes = Description;
            scrubSingleQuotes = scrubSingleQuotes.Replace("'", "''");
            columnUpdate = string.Format("{0}Description = '{1}'", comma, scrubSingleQuotes);
          }
          comma = ",";
          updateStatement += columnUpdate;
        }
        if (CommentsDirty == true)
        {
          { dirty = true; }
          if (_Comments == (string)null)
          {
            columnUpdate = string.Format("{0}Comments = NULL", comma, _Comments);
          }
          else
          {
            string scrubSingleQuotes = Comments;
            scrubSingleQuotes = scrubSingleQuotes.Replace("'", "''");
            columnUpdate = string.Format("{0}Comments = '{1}'", comma, scrubSingleQuotes);
          }
          comma = ",";
          updateStatement += columnUpdate;
        }

        updateStatement += " WHERE ";
        columnUpdate = string.Format("PartEventId = {0}", _PartEventId_ORIG != Constants.UNDEFINEDINT ? _PartEventId_ORIG : _PartEventId);
        updateStatement += columnUpdate;
      }
      if (dirty == false)
      {
        updateStatement = "";
      }

      return updateStatement;
    }

    /// <summary>
    /// Returns true without a database call when CreateUpdate yields nothing. Success means at
    /// least one affected row; the flags then clear and the _ORIG values take the current ones. On
    /// failure the edits and flags stay, so the call can be repeated.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database)
    {
      bool successful = true;

      string updateStatement = CreateUpdate();
      if (updateStatement.Length > 0)
      {
        successful = (database.ExecuteUpdate(updateStatement) > 0 ? true : false);
        if (successful == true)
        {
          dirty = false;
          PartEventIdDirty = false;
          PartIdDirty = false;
          PartEventTypeIdDirty = false;
          TimestampDirty = false;
          DescriptionDirty = false;
          CommentsDirty = false;
          _PartEventId_ORIG = _PartEventId;
          _PartId_ORIG = _PartId;
          _PartEventTypeId_ORIG = _PartEventTypeId;
          _Timestamp_ORIG = _Timestamp;
          _Description_ORIG = _Description;
          _Comments_ORIG = _Comments;
        }
      }

      return successful;
    }

    /// <summary>
    /// Runs the update against the attached database and throws when none is attached.
    /// </summary>
    public bool Update()
    {
      bool successful = false;
      if (mySQLObject != null)
      {
        successful = this.Update(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }

      return successful;
    }

    /// <summary>
    /// Chooses columns by comparing each value with its _ORIG copy rather than by dirty flags, and
    /// leaves both flags and _ORIG values unchanged afterwards. The where text is appended after a
    /// single space, so it must carry its own WHERE keyword, for example "WHERE PartId = 3". When
    /// nothing differs, no statement runs and true is returned.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      bool successful = true;
      String comma = "";
      String columnUpdate = "";

      String updateStatement = "UPDATE PartEvent SET ";
      if (_PartEventId != _PartEventId_ORIG)
      {
        columnUpdate = string.Format("{0}PartEventId = {1}", comma, _PartEventId);
        comma = ",";
        updateStatement += columnUpdate;
      }
      if (_PartId != _PartId_ORIG)
      {
        columnUpdate = string.Format("{0}PartId = {1}", comma, _PartId);
        comma = ",";
        updateStatement += columnUpdate;
      }
      if (_PartEventTypeId != _PartEventTypeId_ORIG)
      {
        columnUpdate = string.Format("{0}PartEventTypeId = {1}", comma, _PartEventTypeId);
        comma = ",";
        updateStatement += columnUpdate;
      }
      // Unlike CreateUpdate, this writes the timestamp as a literal every time, including the
      // undefined sentinel.
      if (_Timestamp != _Timestamp_ORIG)
      {
        columnUpdate = string.Format("{0}Timestamp = '{1}'", comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        comma = ",";
        updateStatement += columnUpdate;
      }
      if (_Description != _Description_ORIG)
      {
        string scrubSingleQuotes = Description;
        scrubSingleQuotes = scrubSingleQuotes?.Replace("'", "''");
        columnUpdate = scrubSingleQuotes == null ? string.Format("{0}Description = NULL", comma) : string.Format("{0}Description = '{1}'", comma, scrubSingleQuotes);
        comma = ",";
        updateStatement += columnUpdate;
      }
      if (_Comments != _Comments_ORIG)
      {
        string scrubSingleQuotes = Comments;
        scrubSingleQuotes = scrubSingleQuotes?.Replace("'", "''");
        columnUpdate = scrubSingleQuotes == null ? string.Format("{0}Comments = NULL", comma) : string.Format("{0}Comments = '{1}'", comma, scrubSingleQuotes);
        comma = ",";
        updateStatement += columnUpdate;
      }

      updateStatement += " ";
      updateStatement += where;
      if (comma.Length > 0)
      {
        successful = (database.ExecuteUpdate(updateStatement) > 0 ? true : false);
      }

      return successful;
    }

    /// <summary>
    /// Decides between insert and update by counting rows with the current PartEventId; a count of
    /// zero, or an empty result, means insert. After an insert, a valid identity from the database
    /// becomes both the current and the _ORIG id, so later updates and deletes target the new row.
    /// The update branch reports its bool result as InsertResults(1) or InsertResults(0).
    /// </summary>
    public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      InsertResults results = null;
      bool useInsert = true;
      string selectStatement = string.Format("SELECT COUNT(*) FROM PartEvent ");
      selectStatement += " WHERE ";
      selectStatement += string.Format($"PartEventId = {PartEventId} ");
      DataTable dataTable = database.ExecuteSelect(selectStatement);
      if (dataTable.Rows.Count > 0)
      {
        useInsert = Convert.ToInt32(dataTable.Rows[0][0]) == 0 ? true : false;
      }

      if (useInsert)
      {
        results = Insert(database);
        if (results != null && results.IdentityValid())
        {
          _PartEventId = results.Identity32.Value;
          _PartEventId_ORIG = _PartEventId;
        }
        if (results != null && results.RowCount > 0)
        {
          dirty = false;
        }
      }
      else
      {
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

    public InsertResults InsertOrUpdate()
    {
      InsertResults insertResults = null;
      if (mySQLObject != null)
      {
        insertResults = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }

      return insertResults;
    }

    /// <summary>
    /// Targets the _ORIG id, or the current id when nothing was loaded, so a pending id change does
    /// not redirect the delete.
    /// </summary>
    public String CreateDelete()
    {
      string deleteStatement = "DELETE FROM PartEvent ";
      String whereClause = "";
      deleteStatement += " WHERE ";
      whereClause += string.Format("PartEventId = {0}", _PartEventId_ORIG != Constants.UNDEFINEDINT ? _PartEventId_ORIG : _PartEventId);
      deleteStatement += whereClause;

      return deleteStatement;
    }

    /// <summary>
    /// True when at least one row was removed. The in-memory values and flags are left as they are.
    /// </summary>
    public bool Delete(CommonLibrary.Database.Database database)
    {
      bool successful = true;

      string deleteStatement = CreateDelete();
      if (deleteStatement.Length > 0)
      {
        successful = (database.ExecuteDelete(deleteStatement) > 0 ? true : false);
      }

      return successful;
    }

    public bool Delete()
    {
      bool successful = false;
      if (mySQLObject != null)
      {
        successful = Delete(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }

      return successful;
    }

    /// <summary>
    /// The where text follows the WHERE keyword as given; for example "PartId = 3" deletes every
    /// event for that part.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      bool successful = true;

      string deleteStatement = $"DELETE FROM PartEvent WHERE {where}";
      if (deleteStatement.Length > 0)
      {
        successful = (database.ExecuteDelete(deleteStatement) > 0 ? true : false);
      }

      return successful;
    }

    /// <summary>
    /// Runs the static overload against the attached database, and throws when none is attached.
    /// </summary>
    public bool Delete(string where)
    {
      bool successful = false;
      if (mySQLObject != null)
      {
        successful = PartEvent.Delete(mySQLObject, where);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }

      return successful;
    }

    /// <summary>
    /// Returns the Item2 of the first pair whose Item1 equals columnName, compared
    /// case-sensitively. A null array or no match returns the name unchanged. Example: the pair
    /// ("Comments","Notes") maps Comments to Notes.
    /// </summary>
    public static String GetAlias(Tuple<string, string>[] aliases, String columnName)
    {
      if(aliases != null)
      {
        Tuple<string, string> item = Array.Find(aliases,x=> x.Item1 == columnName);
        columnName = item != null ? item.Item2 : columnName;
      }

      return columnName;
    }
    
  }
}
