/*
 * Maps rows of the SourceEvent table to objects and saves edits by building SQL text for the
 * Database helper's ExecuteSelect, ExecuteInsert, ExecuteUpdate and ExecuteDelete. Each column has
 * a current value, an _ORIG snapshot of the last loaded or saved value, and a flag that its
 * property setter raises. CreateInsert and CreateUpdate write only flagged columns, and a
 * successful Insert(database) or Update(database) clears the flags and refreshes the snapshots.
 * Select methods build objects through the DataRow constructor and ResolveColumns, then attach the
 * Database that the parameterless Insert, Update, InsertOrUpdate and Delete overloads need.
 */
using System;

using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Data.SqlClient;
using System.Xml.Serialization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
  [Serializable]
  public class SourceEvent
  {
    /// <summary>
    /// Order matters: ResolveColumns looks for these four names as one consecutive run of source
    /// columns in exactly this order, and the DataRow constructors read each field through these
    /// names as keys.
    /// </summary>
    private string[] ColumnNames = { "SourceEventId", "RootId", "Timestamp", "Identifier" };


    #region " Private Data Members "

    /// <summary>
    /// Raised by every property setter and cleared by ResetRecord and by successful saves;
    /// CreateUpdate treats it as its first gate and then recomputes it from the per-column flags
    /// below.
    /// </summary>
    private bool dirty = false;
    private bool markForDelete = false;
    private CommonLibrary.Database.Database mySQLObject = null;
    /// <summary>
    /// Per-column flags decide which columns CreateInsert and CreateUpdate write; ResetRecord, a
    /// successful Insert(database) and a successful Update(database) clear all four.
    /// </summary>
    private bool SourceEventIdDirty = false;
    private bool RootIdDirty = false;
    private bool TimestampDirty = false;
    private bool IdentifierDirty = false;
    private int _SourceEventId = Constants.UNDEFINEDINT;   // this should be a Primary Key
    /// <summary>
    /// The _ORIG fields hold the values from the last load or successful save: CreateUpdate and
    /// CreateDelete target the stored row through this id, so an edited key still finds it,
    /// Update(database, where) compares against them, and ResetRecord restores them.
    /// </summary>
    private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;   // this should be a Primary Key
    private int _RootId = Constants.UNDEFINEDINT;
    private int _RootId_ORIG = Constants.UNDEFINEDINT;
    private DateTime _Timestamp = Constants.UNDEFINEDTIME;
    private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
    private int _Identifier = Constants.UNDEFINEDINT;
    private int _Identifier_ORIG = Constants.UNDEFINEDINT;
    #endregion


    #region " Public Properties "
    private bool Dirty
    {
      get { return this.dirty; }
    }
    private bool MarkForDelete
    {
      get { return this.markForDelete; }
      set { this.markForDelete = value; }
    }


    /// <summary>
    /// Each setter flags the object and its column even when the new value equals the old one, so
    /// that column is written on the next insert or update.
    /// </summary>
    public int SourceEventId
    {
      get
      {
         return this._SourceEventId;
      }
      set
      {
         this._SourceEventId = value;
         this.dirty = true;
         this.SourceEventIdDirty = true;
      }
    }
    public int RootId
    {
      get
      {
         return this._RootId;
      }
      set
      {
         this._RootId = value;
         this.dirty = true;
         this.RootIdDirty = true;
      }
    }
    public DateTime Timestamp
    {
      get
      {
         return this._Timestamp;
      }
      set
      {
         this._Timestamp = value;
         this.dirty = true;
         this.TimestampDirty = true;
      }
    }
    public int Identifier
    {
      get
      {
         return this._Identifier;
      }
      set
      {
         this._Identifier = value;
         this.dirty = true;
         this.IdentifierDirty = true;
      }
    }
    #endregion

    #region " Reset Record "

    /// <summary>
    /// Discards unsaved edits by copying every snapshot back and clearing all flags; the database
    /// is not touched, so the values restored are those of the last load or successful save.
    /// </summary>
    public void ResetRecord()
    {
      _SourceEventId = _SourceEventId_ORIG;
      this.SourceEventIdDirty = false;

      _RootId = _RootId_ORIG;
      this.RootIdDirty = false;

      _Timestamp = _Timestamp_ORIG;
      this.TimestampDirty = false;

      _Identifier = _Identifier_ORIG;
      this.IdentifierDirty = false;

      this.dirty = false;
      this.markForDelete = false;
    }
    #endregion


    #region " Resolve Columns return missing or added columns "
    /// <summary>
    /// Returns a map from each name in ColumnNames to the column to read in sourceRow. Only when
    /// the row has more columns than ColumnNames does it scan for a consecutive run of columns
    /// whose names start with the aliased names in order; with fewer or equal columns, or when no
    /// full run is found, each name maps to its alias or to itself.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
        string alias = "";
        Dictionary<string, string> fieldCol = new Dictionary<string, string>();

        if (sourceRow.Table.Columns.Count > ColumnNames.Length)
        {
            int sourceIndex = 0;
            int sourceCount = sourceRow.Table.Columns.Count;
            int targetIndex = 0;
            int targetCount = ColumnNames.Length;

            while (sourceIndex < sourceCount
                && targetIndex < targetCount)
            {
              alias = GetAlias(aliases, ColumnNames[targetIndex]);
              // A prefix test, so a column named RootId2 still counts as RootId; source columns
              // before the run are skipped.
              if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(alias))
              {
                // membership pass
                fieldCol.Add(ColumnNames[targetIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                sourceIndex ++;
                targetIndex ++;
              }
              else
              {
                // membership fail
                    if (targetIndex == 0) sourceIndex++;
                    // A miss at the first target skips that source column; a miss later in a run
                    // keeps the source index, so the same column is retried as a new run's start.
                    // Example with SourceEventId, Note, SourceEventId2, RootId2, Timestamp2,
                    // Identifier2: the first matches, Note misses at target 1, the map is cleared,
                    // Note misses again at target 0 and is skipped, and the last four form the
                    // map.
                    targetIndex = 0;
                    fieldCol.Clear();
              }
            }
            // If the source columns ran out in the middle of a run, the partial map is dropped
            // here so the fallback below takes over.
            if (targetIndex != ColumnNames.Length)
            {
                fieldCol.Clear();
            }
        }

        // Fallback maps each name to its alias or itself whether or not such a column exists; the
        // constructors check existence before reading.
        if (fieldCol.Count == 0)
        {
            foreach (string x in ColumnNames)
            {
                fieldCol.Add(x, GetAlias(aliases, x));
            }
        }

        return fieldCol;
    }


    /// <summary>
    /// Returns Item2 of the first tuple whose Item1 equals columnName exactly, case included; with
    /// a null array or no match the name comes back unchanged.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
        if (aliases != null)
        {
            var aliasMatch = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = aliasMatch != null ? aliasMatch.Item2 : columnName;
        }
        return columnName;
    }

    #endregion


    #region " Constructors "
    public SourceEvent()
    {
    }

    /// <summary>
    /// Attaching a Database here lets the parameterless save and delete overloads run; all values
    /// keep their undefined defaults and no column is flagged.
    /// </summary>
    public SourceEvent(CommonLibrary.Database.Database database)
    {
      this.mySQLObject = database;
    }


    /// <summary>
    /// Copies the source's current values and Database and also takes those values as the snapshot,
    /// so the copy has no flags raised even if the source held unsaved edits.
    /// </summary>
    public SourceEvent(SourceEvent source)
    {
      _SourceEventId = source.SourceEventId;
      _SourceEventId_ORIG = _SourceEventId;
      _RootId = source.RootId;
      _RootId_ORIG = _RootId;
      _Timestamp = source.Timestamp;
      _Timestamp_ORIG = _Timestamp;
      _Identifier = source.Identifier;
      _Identifier_ORIG = _Identifier;
      this.mySQLObject = source.mySQLObject;

    }

    /// <summary>
    /// Reads a field only when its resolved column exists, since the name indexer of
    /// DataColumnCollection yields null for an unknown name; absent columns keep their undefined
    /// defaults. Each snapshot is set to the value read, so the object starts clean. No Database is
    /// attached; the Select methods set it afterwards.
    /// </summary>
    public SourceEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // accepts a datarow returned by a database call and set the object's data members.
      var fieldX = "";
      Dictionary<string, string> fieldCol = ResolveColumns(sourceRow, aliases);
      if (fieldCol != null)
      {
          fieldCol.TryGetValue("SourceEventId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _SourceEventId = sourceRow.Field<int>(fieldX);
          }
          _SourceEventId_ORIG = _SourceEventId;
          fieldCol.TryGetValue("RootId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _RootId = sourceRow.Field<int>(fieldX);
          }
          _RootId_ORIG = _RootId;
          fieldCol.TryGetValue("Timestamp", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            // Read as nullable so a database NULL becomes UNDEFINEDTIME, which CreateUpdate writes
            // back as NULL; the int columns use Field<int>, which throws on a NULL value.
            _Timestamp = sourceRow.Field<DateTime?>(fieldX) ?? Constants.UNDEFINEDTIME;
          }
          _Timestamp_ORIG = _Timestamp;
          fieldCol.TryGetValue("Identifier", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _Identifier = sourceRow.Field<int>(fieldX);
          }
          _Identifier_ORIG = _Identifier;
      }

    }

    /// <summary>
    /// Same reading as the constructor above, but it also attaches the given Database so the object
    /// can save itself directly.
    /// </summary>
    public SourceEvent(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // accepts a datarow returned by a database call and set the object's data members.
      var fieldX = "";
      Dictionary<string, string> fieldCol = ResolveColumns(sourceRow, aliases);
      if (fieldCol != null)
      {
          this.mySQLObject = database;
          fieldCol.TryGetValue("SourceEventId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _SourceEventId = sourceRow.Field<int>(fieldX);
          }
          _SourceEventId_ORIG = _SourceEventId;
          fieldCol.TryGetValue("RootId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _RootId = sourceRow.Field<int>(fieldX);
          }
          _RootId_ORIG = _RootId;
          fieldCol.TryGetValue("Timestamp", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _Timestamp = sourceRow.Field<DateTime?>(fieldX) ?? Constants.UNDEFINEDTIME;
          }
          _Timestamp_ORIG = _Timestamp;
          fieldCol.TryGetValue("Identifier", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _Identifier = sourceRow.Field<int>(fieldX);
          }
          _Identifier_ORIG = _Identifier;
      }
    }
    #endregion


    #region " Select One Command Functions "


    /// <summary>
    /// Returns the first row whose SourceEventId equals the argument, bound to database, or null
    /// when no row matches.
    /// </summary>
    public static SourceEvent SelectOne(CommonLibrary.Database.Database database, int SourceEventId)
    {
      SourceEvent obj = null;
      string sqlString = "SELECT * FROM SourceEvent WHERE ";
      sqlString += string.Format("SourceEventId = {0}", SourceEventId);
      DataTable objectTable = database.ExecuteSelect(sqlString);
      if (objectTable.Rows.Count > 0)
      {
        obj = new SourceEvent(objectTable.Rows[0]);
        obj.mySQLObject = database;
      }
      return obj;
    }

    /// <summary>
    /// Picks the row with the largest SourceEventId through a subquery; on an empty table MAX
    /// yields NULL, nothing matches and null is returned.
    /// </summary>
    public static SourceEvent SelectMax(CommonLibrary.Database.Database database)
    {
      SourceEvent obj = null;
      string sqlString = "SELECT * FROM SourceEvent WHERE " + 
            "SourceEventId = (SELECT MAX(SourceEventId) FROM SourceEvent) ";
      DataTable objectTable = database.ExecuteSelect(sqlString);
      if (objectTable.Rows.Count > 0)
      {
        obj = new SourceEvent(objectTable.Rows[0]);
        obj.mySQLObject = database;
      }
      return obj;
    }
    #endregion


    #region " Select Many Command Function "


    /// <summary>
    /// where and orderBy are placed verbatim after WHERE and ORDER BY and must not be null, since
    /// their Length is read; a rowCount above zero adds TOP. Example: rowCount 5, where "RootId =
    /// 3", orderBy "Timestamp DESC" gives SELECT TOP 5 * FROM SourceEvent WHERE RootId = 3 ORDER BY
    /// Timestamp DESC.
    /// </summary>
    public static List<SourceEvent> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      var sqlResult = new List<SourceEvent>();

      var sqlString = "";
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          sqlString = string.Format("SELECT TOP {0} * FROM SourceEvent WHERE {1}", rowCount, where);
        }
        else
        {
          sqlString = string.Format("SELECT TOP {0} * FROM SourceEvent", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          sqlString = string.Format("SELECT * FROM SourceEvent WHERE {0}", where);
        }
        else
        { 
          sqlString = string.Format("SELECT * FROM SourceEvent");
        }
      }
      if (orderBy.Length > 0)
      {
        sqlString += string.Format(" ORDER BY {0}", orderBy);
      }

      DataTable objectTable = database.ExecuteSelect(sqlString);
      foreach (DataRow objRow in objectTable.Rows)
      {
        SourceEvent obj = new SourceEvent(objRow);
        obj.mySQLObject = database;
        sqlResult.Add(obj);
      }
      return sqlResult;
    }

    /// <summary>
    /// Keyed by SourceEventId; ToDictionary throws if two returned rows share the same id.
    /// </summary>
    public static Dictionary<int, SourceEvent> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
            var objResult = SelectMany(database, where, orderBy, rowCount);
            return objResult.ToDictionary(z => z.SourceEventId, z => z);
    }



    #endregion

    #region " Helper Functions "
    /// <summary>
    /// Lists only flagged columns, in the order SourceEventId, RootId, Timestamp, Identifier, and
    /// returns an empty string when none is flagged. Example: after setting RootId to 7 and
    /// Identifier to 2 the result is INSERT INTO SourceEvent(RootId,Identifier) VALUES (7,2).
    /// </summary>
    public string CreateInsert()
    {
      string sqlString = "INSERT INTO SourceEvent";
      string names = "(";
      string values = " VALUES (";
      string comma = "";
          if (SourceEventIdDirty)
          {
            names += string.Format("{0}SourceEventId", comma);
            values += string.Format("{0}{1}", comma, _SourceEventId);
            comma = ",";
          }

          if (RootIdDirty)
          {
            names += string.Format("{0}RootId", comma);
            values += string.Format("{0}{1}", comma, _RootId);
            comma = ",";
          }

          if (TimestampDirty)
          {
            names += string.Format("{0}Timestamp", comma);
            // Quoted in a fixed invariant pattern with milliseconds so the text does not vary with
            // the current culture; unlike CreateUpdate, UNDEFINEDTIME is written as a date, not as
            // NULL.
            values += string.Format("{0}'{1}'", comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
            comma = ",";
          }

          if (IdentifierDirty)
          {
            names += string.Format("{0}Identifier", comma);
            values += string.Format("{0}{1}", comma, _Identifier);
            comma = ",";
          }

      if (comma.Length == 0)
      {
        return "";
      }
      sqlString += names + ")";
      sqlString += values + ")";
      return sqlString;
    }

    /// <summary>
    /// Returns null without touching the database when nothing is flagged. Once at least one row is
    /// inserted it clears every flag and copies current values into the snapshots, so CreateUpdate
    /// yields nothing until a property is set again; on failure the flags stay for a retry.
    /// </summary>
    public InsertResults Insert(CommonLibrary.Database.Database database)
    {
      InsertResults results = null;
      string insertString = CreateInsert();
      if (insertString.Length > 0)
      {
        results = database.ExecuteInsert(insertString);
                if (results != null && results.RowCount > 0)
                {
                    this.dirty = false;
                    this.SourceEventIdDirty = false;
                    this.RootIdDirty = false;
                    this.TimestampDirty = false;
                    this.IdentifierDirty = false;
                    this._SourceEventId_ORIG = this._SourceEventId;
                    this._RootId_ORIG = this._RootId;
                    this._Timestamp_ORIG = this._Timestamp;
                    this._Identifier_ORIG = this._Identifier;
                }
      }
      return results;

    }
    /// <summary>
    /// Needs a Database attached by a constructor or a Select method and throws when none is.
    /// </summary>
    public InsertResults Insert()
    {
      // wrapper method to provide backward compatibility
      InsertResults results = null;
      if (this.mySQLObject != null)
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
    /// Has a side effect: dirty is cleared first and raised again only if some column flag is set,
    /// so with no flagged column it returns an empty string and leaves dirty false. The WHERE
    /// clause uses the snapshot id when defined. Example: loaded with id 10 and then SourceEventId
    /// set to 12 gives UPDATE SourceEvent SET SourceEventId = 12 WHERE SourceEventId = 10.
    /// </summary>
    public string CreateUpdate()
    {
      string sqlString = "";
      // Create the UPDATE SQL statment.  The SQL statment will be returned as
      // a string and stored in SQLString.
      if (this.dirty)
      {
        // Only update if a data member has changed.
        this.dirty = false;
        string comma = "";
        string names = "";
        // Start building the SQL string.
        sqlString = "UPDATE SourceEvent SET ";
        // Create a string with all the fields and values.  
              if (SourceEventIdDirty)
              {
                this.dirty = true;
                names = string.Format("{0}SourceEventId = {1}",
                        comma, _SourceEventId);
                comma = ",";
                sqlString += names;
              }    
              if (RootIdDirty)
              {
                this.dirty = true;
                names = string.Format("{0}RootId = {1}",
                        comma, _RootId);
                comma = ",";
                sqlString += names;
              }    
              if (TimestampDirty)
              {
                this.dirty = true;
                // UNDEFINEDTIME, which a NULL column loads as, goes back as NULL rather than as a
                // date literal.
                if (_Timestamp == Constants.UNDEFINEDTIME)
                {
                    names = string.Format("{0}Timestamp = NULL",
                            comma, _Timestamp);
                }
                else
                {
                    names = string.Format("{0}Timestamp = '{1}'",
                            comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                comma = ",";
                sqlString += names;
              }    
              if (IdentifierDirty)
              {
                this.dirty = true;
                names = string.Format("{0}Identifier = {1}",
                        comma, _Identifier);
                comma = ",";
                sqlString += names;
              }    
        // Now, set the WHERE cluase of the SQL statement.
        sqlString += " WHERE ";
        //   Only update the record with matching RecordID
        names = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
        sqlString += names;
      }
      if (!this.dirty)
      {
        sqlString = "";
      }
      return sqlString;
    }
    /// <summary>
    /// Returns true without a database call when CreateUpdate yields nothing. Otherwise success
    /// means at least one row changed, and only then are the flags cleared and the snapshots moved
    /// to the current values; on failure they stay, so a retry writes the same columns.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database)
    {
      bool success = true;
      string updateString = CreateUpdate();
      if (updateString.Length > 0)
      {
            var results = database.ExecuteUpdate(updateString);
            success = results > 0 ? true : false;
            if (success)
            {
                this.dirty = false;
                this.SourceEventIdDirty = false;
                this.RootIdDirty = false;
                this.TimestampDirty = false;
                this.IdentifierDirty = false;
                this._SourceEventId_ORIG = this._SourceEventId;
                this._RootId_ORIG = this._RootId;
                this._Timestamp_ORIG = this._Timestamp;
                this._Identifier_ORIG = this._Identifier;
            }
      }
      return success;

    }
    /// <summary>
    /// Needs a Database attached by a constructor or a Select method and throws when none is.
    /// </summary>
    public bool Update()
    {
      // wrapper method to provide backward compatibility
      bool success = false;
      if (this.mySQLObject != null)
      {
        success = Update(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return success;
    }


    /// <summary>
    /// Picks columns by comparing each value with its snapshot, not by the flags, and appends where
    /// after one space with no WHERE keyword, so the caller passes the whole clause, such as "WHERE
    /// RootId = 3". Returns true without a call when no value differs; flags and snapshots are left
    /// unchanged, and Timestamp is always quoted.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      bool success = true;
      // Create the UPDATE SQL statment.  The SQL statment will be returned as
      // a string and stored in SQLString.
      // Start building the SQL string.
      var comma = "";
      var names = "";

      string sqlString = "UPDATE SourceEvent SET ";

      // Create a string with all the fields and values.  
      if (_SourceEventId != _SourceEventId_ORIG)
      {
        names = string.Format("{0}SourceEventId = {1}",
            comma, _SourceEventId);
        comma = ",";
        sqlString += names;
      }
      if (_RootId != _RootId_ORIG)
      {
        names = string.Format("{0}RootId = {1}",
            comma, _RootId);
        comma = ",";
        sqlString += names;
      }
      if (_Timestamp != _Timestamp_ORIG)
      {
        names = string.Format("{0}Timestamp = '{1}'",
            comma, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        comma = ",";
        sqlString += names;
      }
      if (_Identifier != _Identifier_ORIG)
      {
        names = string.Format("{0}Identifier = {1}",
            comma, _Identifier);
        comma = ",";
        sqlString += names;
      }


      // Now finish the WHERE cluase of the SQL statement.
      sqlString += " ";
      sqlString += where;
      if (comma.Length > 0)
      {
        var results = database.ExecuteUpdate(sqlString);
        success = results > 0 ? true : false;
      }
      return success;

    }

    /// <summary>
    /// Counts stored rows with the current SourceEventId: a count of zero, or no result row,
    /// selects Insert, otherwise Update(database). After an insert a valid identity from the
    /// results replaces the id and its snapshot. An update's outcome is wrapped in InsertResults
    /// with 1 or 0 as its first argument, so both paths return the same type.
    /// </summary>
    public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      // wrapper method to provide insert locking and to check for the
      //  existance of the record before determining whether to insert or update
      InsertResults results = null;
      var insert = true;
      var test = string.Format("SELECT COUNT(*) FROM SourceEvent ") ;
      test +=  " WHERE " ;
      test +=  string.Format(string.Format("SourceEventId = {0} ", SourceEventId)) ;
      DataTable retVal = database.ExecuteSelect(test);
      if (retVal.Rows.Count > 0)
      {
         insert = Convert.ToInt32(retVal.Rows[0][0]) == 0 ? true : false;
      }
      if (insert)
      {
         results = Insert(database);
         if (results != null && results.IdentityValid())
         {
            // Written to the field, not the property, so taking the generated id raises no column
            // flag.
            _SourceEventId = results.Identity32.Value;
            _SourceEventId_ORIG = _SourceEventId;
         }
        if (results != null && results.RowCount > 0)
        {
            this.dirty = false;
        }
      }
      else
      {
         if (Update(database))
         {
            results = new InsertResults(1, null);
            this.dirty = false;
         }
         else
         {
            results = new InsertResults(0, null);
         }
      }
      return results;
    }

    /// <summary>
    /// Needs a Database attached by a constructor or a Select method and throws when none is.
    /// </summary>
    public InsertResults InsertOrUpdate()
    {
      InsertResults results = null;
      if (this.mySQLObject != null)
      {
        results = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return results;
    }

    /// <summary>
    /// Always returns a statement, keyed on the snapshot id when defined, so an object whose id was
    /// edited but not saved still deletes the stored row.
    /// </summary>
    public string CreateDelete()
    {
      string sqlString = "DELETE FROM SourceEvent ";
      var names = "";
      sqlString += " WHERE ";
      // Only delete the record with matching identifier.
      names = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
      sqlString += names;
      return sqlString;
    }
    /// <summary>
    /// True when at least one row was removed; values, flags and snapshots of the object are left
    /// as they were.
    /// </summary>
    public bool Delete(CommonLibrary.Database.Database database)
    {
      bool success = true;
      string deleteString = CreateDelete();
      if (deleteString.Length > 0)
      {
        var results = database.ExecuteDelete(deleteString);
        success = results > 0 ? true : false;
      }
      return success;
    }
    public bool  Delete()
    {
      // wrapper method to provide backward compatibility
      bool success = false;
      if (this.mySQLObject != null)
      {
        success = this.Delete(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return success;
    }


    /// <summary>
    /// Unlike Update(database, where), this adds the WHERE keyword itself, so where holds only the
    /// condition, such as RootId = 3, placed verbatim; any number of rows can be removed.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      bool success = true;
      string sqlString = string.Format("DELETE FROM SourceEvent WHERE {0}", where);
      if (sqlString.Length > 0)
      {
        var results = database.ExecuteDelete(sqlString);
        success = results > 0 ? true : false;
      }
      return success;
    }
    /// <summary>
    /// Runs the static overload with the attached Database and throws when none is attached.
    /// </summary>
    public bool Delete(string where)
    {
      bool success = false;
      if (this.mySQLObject != null)
      {
        success = Delete(mySQLObject, where);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return success;
    }
    #endregion
  }
}
