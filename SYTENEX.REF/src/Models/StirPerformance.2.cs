/*
 * Maps rows of the StirPerformance table, an id and a name, to objects and saves edits by building
 * SQL text for the Database helper's ExecuteSelect, ExecuteInsert, ExecuteUpdate and
 * ExecuteDelete. Property setters flag each changed column, and each column keeps an _ORIG
 * snapshot of the last loaded or saved value. CreateInsert and CreateUpdate write only flagged
 * columns, doubling single quotes in the name, and a successful Insert(database) or
 * Update(database) clears the flags and refreshes the snapshots. Select methods build objects
 * through the DataRow constructor and ResolveColumns, then attach the Database that the
 * parameterless overloads need.
 */
using System;

using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Serialization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
  [Serializable]
  public class StirPerformance
  {
    /// <summary>
    /// Order matters: ResolveColumns looks for these two names as one consecutive run of source
    /// columns in this order, and the DataRow constructors read each field through these names as
    /// keys.
    /// </summary>
    private string[] ColumnNames = { "StirPerformanceId", "StirPerformanceName" };

    /// <summary>
    /// The same figure, 50, is passed to Left in the StirPerformanceName setter.
    /// </summary>
    public static readonly int StirPerformanceNameMaxLength = 50;

    #region " Private Data Members "

    /// <summary>
    /// Raised by every property setter and cleared by ResetRecord and by successful saves;
    /// CreateUpdate treats it as its first gate and recomputes it from the column flags.
    /// </summary>
    private bool dirty = false;
    private bool markForDelete = false;
    private CommonLibrary.Database.Database mySQLObject = null;
    /// <summary>
    /// Column flags decide which columns CreateInsert and CreateUpdate write; ResetRecord, a
    /// successful Insert(database) and a successful Update(database) clear both.
    /// </summary>
    private bool StirPerformanceIdDirty = false;
    private bool StirPerformanceNameDirty = false;
    private int _StirPerformanceId = Constants.UNDEFINEDINT;   // this should be a Primary Key
    /// <summary>
    /// Snapshots from the last load or successful save: CreateUpdate and CreateDelete find the
    /// stored row through this id, Update(database, where) compares against both, and ResetRecord
    /// restores them.
    /// </summary>
    private int _StirPerformanceId_ORIG = Constants.UNDEFINEDINT;   // this should be a Primary Key
    /// <summary>
    /// CreateUpdate writes this default back as NULL when the name is flagged.
    /// </summary>
    private string _StirPerformanceName = Constants.UNDEFINEDSTRING;   // can be null
    private string _StirPerformanceName_ORIG = Constants.UNDEFINEDSTRING;   // can be null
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
    /// Each setter flags the object and its column even when the value is unchanged, so that column
    /// is written on the next insert or update.
    /// </summary>
    public int StirPerformanceId
    {
      get
      {
         return this._StirPerformanceId;
      }
      set
      {
         this._StirPerformanceId = value;
         this.dirty = true;
         this.StirPerformanceIdDirty = true;
      }
    }
    public string StirPerformanceName
    {
      get
      {
         return this._StirPerformanceName;
      }
      set
      {
         this._StirPerformanceName = value.Left(50);
         this.dirty = true;
         this.StirPerformanceNameDirty = true;
      }
    }
    #endregion

    #region " Reset Record "

    /// <summary>
    /// Discards unsaved edits by copying both snapshots back and clearing all flags; the database
    /// is not touched.
    /// </summary>
    public void ResetRecord()
    {
      _StirPerformanceId = _StirPerformanceId_ORIG;
      this.StirPerformanceIdDirty = false;

      _StirPerformanceName = _StirPerformanceName_ORIG;
      this.StirPerformanceNameDirty = false;

      this.dirty = false;
      this.markForDelete = false;
    }
    #endregion


    #region " Resolve Columns return missing or added columns "
    /// <summary>
    /// Maps each name in ColumnNames to the column to read. Only a row with more than two columns
    /// is scanned for a consecutive run whose names start with the aliased names in order;
    /// otherwise, or without a full run, each name maps to its alias or itself. Example: columns
    /// Code, StirPerformanceId, StirPerformanceName: Code misses at the first target and is
    /// skipped, then the next two match and form the map.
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
                    // A miss after the first target keeps the source index, so the same column is
                    // retried as the start of a new run after the map is cleared.
                    targetIndex = 0;
                    fieldCol.Clear();
              }
            }
            // A run cut short by the end of the source columns is dropped here so the fallback
            // below applies.
            if (targetIndex != ColumnNames.Length)
            {
                fieldCol.Clear();
            }
        }

        // Fallback entries are not checked here; the constructors test that each column exists
        // before reading.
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
    /// Returns Item2 of the first tuple whose Item1 equals columnName exactly; with a null array or
    /// no match the name is returned unchanged.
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
    public StirPerformance()
    {
    }

    /// <summary>
    /// Attaching a Database lets the parameterless save and delete overloads run; values keep their
    /// undefined defaults.
    /// </summary>
    public StirPerformance(CommonLibrary.Database.Database database)
    {
      this.mySQLObject = database;
    }


    /// <summary>
    /// Copies the source's current values and Database and takes them as the snapshot, so the copy
    /// starts with no flags even if the source had unsaved edits.
    /// </summary>
    public StirPerformance(StirPerformance source)
    {
      _StirPerformanceId = source.StirPerformanceId;
      _StirPerformanceId_ORIG = _StirPerformanceId;
      _StirPerformanceName = source.StirPerformanceName;
      _StirPerformanceName_ORIG = _StirPerformanceName;
      this.mySQLObject = source.mySQLObject;

    }

    /// <summary>
    /// Reads a field only when its resolved column exists, because the DataColumnCollection name
    /// indexer yields null for an unknown name; each snapshot then takes the value read, so the
    /// object starts clean. The Select methods attach the Database afterwards.
    /// </summary>
    public StirPerformance(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // accepts a datarow returned by a database call and set the object's data members.
      var fieldX = "";
      Dictionary<string, string> fieldCol = ResolveColumns(sourceRow, aliases);
      if (fieldCol != null)
      {
          fieldCol.TryGetValue("StirPerformanceId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _StirPerformanceId = sourceRow.Field<int>(fieldX);
          }
          _StirPerformanceId_ORIG = _StirPerformanceId;
          fieldCol.TryGetValue("StirPerformanceName", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            // Field<string> turns a database NULL into null, not UNDEFINEDSTRING.
            _StirPerformanceName = sourceRow.Field<string>(fieldX);
          }
          _StirPerformanceName_ORIG = _StirPerformanceName;
      }

    }

    /// <summary>
    /// Same reading as the constructor above, but it also attaches the given Database.
    /// </summary>
    public StirPerformance(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      // accepts a datarow returned by a database call and set the object's data members.
      var fieldX = "";
      Dictionary<string, string> fieldCol = ResolveColumns(sourceRow, aliases);
      if (fieldCol != null)
      {
          this.mySQLObject = database;
          fieldCol.TryGetValue("StirPerformanceId", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _StirPerformanceId = sourceRow.Field<int>(fieldX);
          }
          _StirPerformanceId_ORIG = _StirPerformanceId;
          fieldCol.TryGetValue("StirPerformanceName", out fieldX);
          if (sourceRow.Table.Columns[fieldX] != null)
          {
            _StirPerformanceName = sourceRow.Field<string>(fieldX);
          }
          _StirPerformanceName_ORIG = _StirPerformanceName;
      }
    }
    #endregion


    #region " Select One Command Functions "


    /// <summary>
    /// Returns the first row with the given id, bound to database, or null when no row matches.
    /// </summary>
    public static StirPerformance SelectOne(CommonLibrary.Database.Database database, int StirPerformanceId)
    {
      StirPerformance obj = null;
      string sqlString = "SELECT * FROM StirPerformance WHERE ";
      sqlString += string.Format("StirPerformanceId = {0}", StirPerformanceId);
      DataTable objectTable = database.ExecuteSelect(sqlString);
      if (objectTable.Rows.Count > 0)
      {
        obj = new StirPerformance(objectTable.Rows[0]);
        obj.mySQLObject = database;
      }
      return obj;
    }

    /// <summary>
    /// Picks the row with the largest id through a subquery; an empty table gives NULL from MAX, no
    /// match and a null result.
    /// </summary>
    public static StirPerformance SelectMax(CommonLibrary.Database.Database database)
    {
      StirPerformance obj = null;
      string sqlString = "SELECT * FROM StirPerformance WHERE " + 
            "StirPerformanceId = (SELECT MAX(StirPerformanceId) FROM StirPerformance) ";
      DataTable objectTable = database.ExecuteSelect(sqlString);
      if (objectTable.Rows.Count > 0)
      {
        obj = new StirPerformance(objectTable.Rows[0]);
        obj.mySQLObject = database;
      }
      return obj;
    }
    #endregion


    #region " Select Many Command Function "


    /// <summary>
    /// where and orderBy go verbatim after WHERE and ORDER BY and must not be null, since their
    /// Length is read; a rowCount above zero adds TOP. Example: rowCount 3 and orderBy
    /// "StirPerformanceName" give SELECT TOP 3 * FROM StirPerformance ORDER BY StirPerformanceName.
    /// </summary>
    public static List<StirPerformance> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      var sqlResult = new List<StirPerformance>();

      var sqlString = "";
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          sqlString = string.Format("SELECT TOP {0} * FROM StirPerformance WHERE {1}", rowCount, where);
        }
        else
        {
          sqlString = string.Format("SELECT TOP {0} * FROM StirPerformance", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          sqlString = string.Format("SELECT * FROM StirPerformance WHERE {0}", where);
        }
        else
        { 
          sqlString = string.Format("SELECT * FROM StirPerformance");
        }
      }
      if (orderBy.Length > 0)
      {
        sqlString += string.Format(" ORDER BY {0}", orderBy);
      }

      DataTable objectTable = database.ExecuteSelect(sqlString);
      foreach (DataRow objRow in objectTable.Rows)
      {
        StirPerformance obj = new StirPerformance(objRow);
        obj.mySQLObject = database;
        sqlResult.Add(obj);
      }
      return sqlResult;
    }

    /// <summary>
    /// Keyed by StirPerformanceId; ToDictionary throws if two returned rows share an id.
    /// </summary>
    public static Dictionary<int, StirPerformance> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
            var objResult = SelectMany(database, where, orderBy, rowCount);
            return objResult.ToDictionary(z => z.StirPerformanceId, z => z);
    }



    #endregion

    #region " Helper Functions "
    /// <summary>
    /// Builds the whole statement first and returns an empty string when no column is flagged.
    /// Single quotes in the name are doubled so the literal stays closed. Example: with only the
    /// name set to Mixer's, the result is INSERT INTO StirPerformance(StirPerformanceName) VALUES
    /// ('Mixer''s').
    /// </summary>
    public string CreateInsert()
    {
      string sqlString = "INSERT INTO StirPerformance";
      string names = "(";
      string values = " VALUES (";
      string comma = "";
          if (StirPerformanceIdDirty)
          {
            names += string.Format("{0}StirPerformanceId", comma);
            values += string.Format("{0}{1}", comma, _StirPerformanceId);
            comma = ",";
          }

          if (StirPerformanceNameDirty)
          {
            names += string.Format("{0}StirPerformanceName", comma);
            string sqlValue = StirPerformanceName;
            sqlValue = sqlValue.Replace("'", "''");
            values += string.Format("{0}'{1}'", comma, sqlValue);
            comma = ",";
          }

      sqlString += names + ")";
      sqlString += values + ")";
      return comma.Length > 0 ? sqlString : "";
    }

    /// <summary>
    /// Returns null without a database call when nothing is flagged; once at least one row is
    /// inserted it clears both flags and refreshes both snapshots, otherwise they stay for a retry.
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
                    this.StirPerformanceIdDirty = false;
                    this.StirPerformanceNameDirty = false;
                    this._StirPerformanceId_ORIG = this._StirPerformanceId;
                    this._StirPerformanceName_ORIG = this._StirPerformanceName;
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
    /// Clears dirty first and raises it again only if a column flag is set, so with none it returns
    /// an empty string and leaves dirty false. The WHERE clause uses the snapshot id when defined.
    /// Example: loaded with id 4 and then the name set to Fast gives UPDATE StirPerformance SET
    /// StirPerformanceName = 'Fast' WHERE StirPerformanceId = 4.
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
        sqlString = "UPDATE StirPerformance SET ";
        // Create a string with all the fields and values.  
              if (StirPerformanceIdDirty)
              {
                this.dirty = true;
                names = string.Format("{0}StirPerformanceId = {1}",
                        comma, _StirPerformanceId);
                comma = ",";
                sqlString += names;
              }    
              if (StirPerformanceNameDirty)
              {
                this.dirty = true;
                // The UNDEFINEDSTRING default is written as NULL rather than as a quoted literal.
                if (_StirPerformanceName == Constants.UNDEFINEDSTRING)
                {
                    names = string.Format("{0}StirPerformanceName = NULL",
                            comma, _StirPerformanceName);
                }
                else
                {
                    string sqlValue = StirPerformanceName;
                    sqlValue = sqlValue.Replace("'", "''");
                    names = string.Format("{0}StirPerformanceName = '{1}'",
                            comma, sqlValue);
                }
                comma = ",";
                sqlString += names;
              }    
        // Now, set the WHERE cluase of the SQL statement.
        sqlString += " WHERE ";
        //   Only update the record with matching RecordID
        names = string.Format("StirPerformanceId = {0}", _StirPerformanceId_ORIG != Constants.UNDEFINEDINT ? _StirPerformanceId_ORIG : _StirPerformanceId);
        sqlString += names;
      }
      if (!this.dirty)
      {
        sqlString = "";
      }
      return sqlString;
    }
    /// <summary>
    /// Returns true without a call when CreateUpdate yields nothing; otherwise success means at
    /// least one row changed, and only then are both snapshots moved to the current values and the
    /// flags cleared.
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
                _StirPerformanceId_ORIG = _StirPerformanceId;
                this.dirty = false;
                this.StirPerformanceIdDirty = false;
                this.StirPerformanceNameDirty = false;
                this._StirPerformanceName_ORIG = this._StirPerformanceName;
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
    /// Picks columns by comparing values with their snapshots, strings by value, rather than by the
    /// flags, and appends where after one space with no WHERE keyword, so the caller passes the
    /// whole clause. Returns true without a call when nothing differs; flags and snapshots are left
    /// unchanged.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      bool success = true;
      // Create the UPDATE SQL statment.  The SQL statment will be returned as
      // a string and stored in SQLString.
      // Start building the SQL string.
      var comma = "";
      var names = "";

      string sqlString = "UPDATE StirPerformance SET ";

      // Create a string with all the fields and values.  
      if (_StirPerformanceId != _StirPerformanceId_ORIG)
      {
        names = string.Format("{0}StirPerformanceId = {1}",
            comma, _StirPerformanceId);
        comma = ",";
        sqlString += names;
      }
      if (_StirPerformanceName != _StirPerformanceName_ORIG)
      {
        string sqlValue = StirPerformanceName;
        sqlValue = sqlValue.Replace("'", "''");
        names = string.Format("{0}StirPerformanceName = '{1}'",
            comma, sqlValue);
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
    /// Counts stored rows with the current id: zero, or no result row, selects Insert, otherwise
    /// Update(database). After an insert a valid identity replaces the id and its snapshot through
    /// the fields, raising no flag. An update's outcome is wrapped in InsertResults with 1 or 0 as
    /// its first argument, so both paths return the same type.
    /// </summary>
    public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      // wrapper method to provide insert locking and to check for the
      //  existance of the record before determining whether to insert or update
      InsertResults results = null;
      var insert = true;
      var test = string.Format("SELECT COUNT(*) FROM StirPerformance ") ;
      test +=  " WHERE " ;
      test +=  string.Format(string.Format("StirPerformanceId = {0} ", StirPerformanceId)) ;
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
            _StirPerformanceId = results.Identity32.Value;
            _StirPerformanceId_ORIG = _StirPerformanceId;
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
    /// Always returns a statement, keyed on the snapshot id when defined so an unsaved id edit
    /// still deletes the stored row.
    /// </summary>
    public string CreateDelete()
    {
      string sqlString = "DELETE FROM StirPerformance ";
      var names = "";
      sqlString += " WHERE ";
      // Only delete the record with matching identifier.
      names = string.Format("StirPerformanceId = {0}", _StirPerformanceId_ORIG != Constants.UNDEFINEDINT ? _StirPerformanceId_ORIG : _StirPerformanceId);
      sqlString += names;
      return sqlString;
    }
    /// <summary>
    /// True when at least one row was removed; the object's values and flags are left as they were.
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
    /// Adds the WHERE keyword itself, unlike Update(database, where), so where holds only the
    /// condition, placed verbatim; any number of rows can be removed.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      bool success = true;
      string sqlString = string.Format("DELETE FROM StirPerformance WHERE {0}", where);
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
