/*
 * Maps one row of the RootType table to an object that tracks edits per column and writes its own
 * SQL for select, insert, update and delete. Rows become objects through ResolveColumns and the
 * DataRow constructors, which also record each value in an _ORIG field. The Select methods use the
 * constructor without a database and attach the Database afterwards. Setters flag columns as
 * dirty, CreateInsert and CreateUpdate include only flagged columns, and a successful Insert or
 * Update clears the flags and moves _ORIG to the current values. Parameterless overloads reuse the
 * attached Database and throw when none is set.
 */
using CommonLibrary;
using System.Data;
using System.Data.Common;
using CommonLibrary.Database;
using CommonLibrary.InfrastructureUtilities;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYTENEX.REF.Models {
  public class RootType {
    public readonly static int RootTypeNameMaxLength = 50;
    #region Variables
    private bool dirty = false;
    private bool markForDelete = false;
    /// <summary>
    /// Database reused by the parameterless overloads; it is set by two constructors and by the
    /// Select methods after they build each object.
    /// </summary>
    private CommonLibrary.Database.Database? mySQLObject = null;
    /// <summary>
    /// Expected column order for the consecutive-run scan in ResolveColumns.
    /// </summary>
    private string[] ColumnNames = new string[]{ "RootTypeId", "RootTypeName" };
    private bool RootTypeIdDirty = false;
    private int _RootTypeId = Constants.UNDEFINEDINT;
    private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
    private bool RootTypeNameDirty = false;
    /// <summary>
    /// Starts at Constants.UNDEFINEDSTRING, and CreateUpdate writes that value as NULL.
    /// </summary>
    private string? _RootTypeName = Constants.UNDEFINEDSTRING;
    private string? _RootTypeName_ORIG = Constants.UNDEFINEDSTRING;
    #endregion
    #region Properties
    private bool Dirty {get {return dirty;}  }
    private bool MarkForDelete {get {return markForDelete;} set {markForDelete = value; }  }
    public int RootTypeId { 
      get {return _RootTypeId;} 
      set {_RootTypeId = value; dirty = true; RootTypeIdDirty = true;} 
    }
    public string? RootTypeName { 
      get {return _RootTypeName;} 
      // Passes the value to Left with 50, the same number as RootTypeNameMaxLength, then flags the
      // column and the record.
      set {_RootTypeName = value.Left(50); dirty = true; RootTypeNameDirty = true;} 
    }
    #endregion
    #region Methods
    #region ResetRecord
    /// <summary>
    /// Reverts both fields to their _ORIG copies and clears every flag.
    /// </summary>
    public void ResetRecord(){
      _RootTypeId = _RootTypeId_ORIG;
      RootTypeIdDirty = false;
      _RootTypeName = _RootTypeName_ORIG;
      RootTypeNameDirty = false;
      dirty = false;    //  Clear Dirty Record Flag
      markForDelete = false;    //  Clear Mark For Delete
    }
    #endregion
    #region ResolveColumns
    // Resolve incoming column aliases
    public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
      // Builds a map from each logical name in ColumnNames to the source column that holds it.
      // When no run of matching columns is found, each name maps to its alias instead.
      string s = "";
      Dictionary<string, string> hashTable = new Dictionary<string, string>();
      // Only tables with more than two columns are scanned. The scan looks for consecutive columns
      // whose names start with each expected name or alias, in ColumnNames order.
      if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
        int idxSource = 0;
        int srcLength = sourceRow.Table.Columns.Count;
        int idxDest = 0;
        int destLength = ColumnNames.Length;

        while (idxSource < srcLength && idxDest < destLength) {
          s = GetAlias(aliases, ColumnNames[idxDest]);
          if (sourceRow.Table.Columns[idxSource].ColumnName.StartsWith(s)) {
            hashTable.Add(ColumnNames[idxDest], sourceRow.Table.Columns[idxSource].ColumnName);
            idxSource++;
            idxDest++;
          } else {
            // After a partial run fails, the same source column is tried again as the start of a
            // new run, and the source index advances only when the first expected name fails.
            // Example: for columns [RootTypeId, RootTypeId, RootTypeName], the second column fails
            // as RootTypeName, is retried as RootTypeId, and the run maps to columns 1 and 2.
            if (idxDest == 0) idxSource++;
            idxDest = 0;
            hashTable.Clear();
          }
        }

        // A run cut off by the last source column is discarded.
        if(idxDest != ColumnNames.Length) {
          hashTable.Clear();
        }

      }

      // This also runs after a failed scan, so both logical names are always present in the
      // result.
      if (hashTable.Count == 0) {
        foreach (string columnName in ColumnNames) {
          hashTable.Add(columnName, GetAlias(aliases, columnName));
        }
      }

      return hashTable;
    }

    /// <summary>
    /// Returns Item2 of the first tuple whose Item1 equals columnName, or columnName unchanged; a
    /// null array means there are no aliases.
    /// </summary>
    public static string GetAlias(Tuple<string,string>[] aliases, string columnName) {
      if (aliases != null) {
        Tuple<string, string>? tuple;
        tuple = Array.Find(aliases, x => x.Item1 == columnName);
        columnName = tuple != null ? tuple.Item2 : columnName;
      }

      return columnName;
    }
    #endregion

    #region Constructors
    public RootType() {
    }
    public RootType(CommonLibrary.Database.Database database) {
      //  Constructor with a database Connection object
      mySQLObject = database;
    }
    /// <summary>
    /// The copy's baseline is the source's current values, so it starts with no flags set.
    /// </summary>
    public RootType(RootType source) {
      _RootTypeId = source.RootTypeId;
      _RootTypeId_ORIG = _RootTypeId;
      _RootTypeName = source.RootTypeName;
      _RootTypeName_ORIG = _RootTypeName;
      mySQLObject = source.mySQLObject;
    }
    /// <summary>
    /// A column that is not in the table leaves its field at the default. Field&lt;int&gt; throws
    /// on DBNull, while Field&lt;string&gt; gives null. Each _ORIG field records the value read, so
    /// a loaded object starts clean.
    /// </summary>
    public RootType(DataRow sourceRow, params Tuple<string,string>[] aliases) {
      string alias = "";
      Dictionary<string, string>? hashTable = ResolveColumns(sourceRow, aliases);

      if (hashTable != null) {

        hashTable.TryGetValue("RootTypeId", out alias);
        if (sourceRow.Table.Columns[alias] != null) {
          _RootTypeId = sourceRow.Field<int>(alias);
        }
        _RootTypeId_ORIG = _RootTypeId;

        hashTable.TryGetValue("RootTypeName", out alias);
        if (sourceRow.Table.Columns[alias] != null) {
          _RootTypeName = sourceRow.Field<string>(alias);
        }
        _RootTypeName_ORIG = _RootTypeName;

      }

    }

    /// <summary>
    /// Reads the row the same way as the DataRow-only constructor and also keeps the database for
    /// the parameterless overloads.
    /// </summary>
    public RootType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
      string alias = "";
      Dictionary<string, string>? hashTable = ResolveColumns(sourceRow, aliases);

      if (hashTable != null) {
        mySQLObject = database;

        hashTable.TryGetValue("RootTypeId", out alias);
        if (sourceRow.Table.Columns[alias] != null) {
          _RootTypeId = sourceRow.Field<int>(alias);
        }
        _RootTypeId_ORIG = _RootTypeId;

        hashTable.TryGetValue("RootTypeName", out alias);
        if (sourceRow.Table.Columns[alias] != null) {
          _RootTypeName = sourceRow.Field<string>(alias);
        }
        _RootTypeName_ORIG = _RootTypeName;

      }

    }
    #endregion
    #region SelectMethods
    /// <summary>
      /// Returns a single object based on the primary key
      /// </summary>
      /// <param name="database">Database Access Object</param>
      /// <param name="RootTypeId">PrimaryKey</param>
      /// <returns>RootType</returns>
    public static RootType? SelectOne(CommonLibrary.Database.Database database, int RootTypeId) {
      // Returns null when no row matches; the object is built without a database, and the Database
      // is attached on the next step.
      RootType? recordObject = null;

      string SQL = "SELECT * FROM RootType WHERE ";
      SQL += string.Format("RootTypeId = {0}", RootTypeId);

      DataTable? dTable = database.ExecuteSelect(SQL);
      if (dTable.Rows.Count > 0) {
        recordObject = new RootType(dTable.Rows[0]);  //  Set Values
        recordObject.mySQLObject = database;
      }
      return recordObject;
    } 
    /// <summary>
    /// Returns a single object that is the last with the max value
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <returns>RootType</returns>
    public static RootType? SelectMax(CommonLibrary.Database.Database database) {
      // Loads the row with the highest RootTypeId, or returns null for an empty table.
      RootType? recordObject = null;

      string SQL = "SELECT * FROM RootType WHERE RootTypeId = (SELECT MAX(RootTypeId) FROM RootType) ";

      DataTable? dTable = database.ExecuteSelect(SQL);
      if (dTable.Rows.Count > 0) {
        recordObject = new RootType(dTable.Rows[0]);  //  Set Values
        recordObject.mySQLObject = database;
      }
      return recordObject;
    }
    /// <summary>
    /// Returns a List<RootType> of these objects, empty List means the table is empty
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <returns>List<RootType></returns>
    public static List<RootType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0) {
      // where and orderBy go in verbatim after WHERE and ORDER BY, and a rowCount above zero adds
      // TOP n. Example: rowCount 3 with orderBy "RootTypeName" gives SELECT TOP 3 * FROM RootType
      // ORDER BY RootTypeName.
      List<RootType> rootTypeList = new List<RootType>();

      string SQL = "";
      if (rowCount > 0) {
        // Use the Top statement
        if (where.Length > 0) {
          SQL = string.Format("SELECT TOP {0} * FROM RootType WHERE {1}", rowCount, where);
        } else {
          SQL = string.Format("SELECT TOP {0} * FROM RootType", rowCount);
        }
      } else {
        // No Top statement
        if (where.Length > 0) {
          SQL = string.Format("SELECT * FROM RootType WHERE {0}", where);
        } else {
          SQL = string.Format("SELECT * FROM RootType");
        }
      }
      if (orderBy.Length > 0) {
        SQL += string.Format(" ORDER BY {0}", orderBy);
      }

      DataTable? dTable = database.ExecuteSelect(SQL);
      foreach (DataRow recordRow in dTable.Rows) {
        RootType recordObject = new RootType(recordRow);
        recordObject.mySQLObject = database;
        rootTypeList.Add(recordObject);
      }
      return rootTypeList;
    }
    public static Dictionary<int,RootType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0) {

      // ToDictionary throws ArgumentException if two rows share a RootTypeId.
      List<RootType> rootTypeList = RootType.SelectMany(database, where, orderBy, rowCount);
      return rootTypeList.ToDictionary(z => z.RootTypeId, z => z);
    }
    #endregion
    #region Insert
    /// <summary>
    /// Returns a string of the SQL Insert statement
    /// </summary>
    /// <returns>string</returns>
    public string CreateInsert() {
      // Lists only flagged columns and doubles single quotes in the name. Example: a RootTypeName
      // of "A'B" becomes 'A''B'.
      string SQL = "INSERT INTO RootType";
      string cols = "(";
      string vals = " VALUES (";
      string comma = "";
      if(RootTypeIdDirty){
        cols += string.Format("{0}RootTypeId", comma);
        vals += string.Format("{0}{1}", comma, _RootTypeId);
        comma = ",";
      }
      if(RootTypeNameDirty){
        cols += string.Format("{0}RootTypeName", comma);
        string tmpRootTypeName = RootTypeName!;
        tmpRootTypeName = tmpRootTypeName.Replace("'", "''"); // Replace single quote with 2 single quotes to avoid SQL-Injection
        vals += string.Format("{0}'{1}'", comma, tmpRootTypeName);
        comma = ",";
      }

      SQL += cols + ")";
      SQL += vals + ")";
      // Returns an empty string when no column is flagged, which makes Insert skip the database
      // and return null.
      return comma.Length > 0 ? SQL : "";
    }
    /// <summary>
    /// Insert Only this Record - No Child Records
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <returns>InsertResults of the insert</returns>
    public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database) {
      // A reported row clears the flags and also moves the _ORIG fields to the inserted values, so
      // later updates and deletes find this key.
      CommonLibrary.Database.InsertResults? results = null;

      string SQL = CreateInsert();
      if (SQL.Length > 0) {
        results = database.ExecuteInsert(SQL);
        if (results != null && results.RowCount > 0) {
          dirty = false;
          RootTypeIdDirty = false;
          RootTypeNameDirty = false;
          _RootTypeId_ORIG = _RootTypeId;
          _RootTypeName_ORIG = _RootTypeName;
        }
      }
      return results;
    }
    public CommonLibrary.Database.InsertResults? Insert() {
      CommonLibrary.Database.InsertResults? results = null;
      if (mySQLObject != null) {
        results = Insert(mySQLObject);
      } else {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }
    #endregion
    #region Update
    /// <summary>
    /// Create SQL Update Statement
    /// </summary>
    /// <returns>string</returns>
    public string CreateUpdate() {
      // dirty is cleared and then set again by each flagged column, so nothing flagged yields an
      // empty string and a clean record.
      string SQL = "";

      if (dirty) {
        dirty = false;
        string comma = "";
        string set = "";
        SQL = "UPDATE RootType SET ";
        if(RootTypeIdDirty){
          dirty = true;
          set = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
          comma = ",";
          SQL += set;
        }
        if (RootTypeNameDirty) {
          dirty = true;
          // A name equal to Constants.UNDEFINEDSTRING, the field's starting value, is written as
          // NULL instead of as a quoted literal.
          if (_RootTypeName == Constants.UNDEFINEDSTRING)
          {
            set = string.Format("{0}RootTypeName = NULL", comma, _RootTypeName);
          }
          else
          {
            string updateValue = RootTypeName!;
            updateValue = updateValue.Replace("'", "''"); // Replace single quote with 2 single quotes to avoid SQL-Injection
            set = string.Format("{0}RootTypeName = '{1}'", comma, updateValue);
          }
          comma = ",";
          SQL += set;
        }
        SQL += " WHERE ";
        // The WHERE prefers the _ORIG key when it is defined. Example: a row loaded with id 4 and
        // then set to 9 gives SET RootTypeId = 9 WHERE RootTypeId = 4.
        set = string.Format("RootTypeId = {0}", _RootTypeId_ORIG != Constants.UNDEFINEDINT ? _RootTypeId_ORIG : _RootTypeId);
        SQL += set;

      }
      if (!dirty) {
        SQL = "";
      }
      return SQL;
    }
    /// <summary>
    /// Update Method with Database object
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <returns>bool</returns>
    public bool Update(CommonLibrary.Database.Database database) {
      // Returns true without a query when nothing is flagged. When rows change, the flags are
      // cleared and _ORIG catches up to the current values.
      bool success = true;

      string SQL = CreateUpdate();
      if (SQL.Length > 0) {
        success = database.ExecuteUpdate(SQL) > 0;
        if (success){
          dirty = false;
          _RootTypeId_ORIG = _RootTypeId;
          RootTypeIdDirty = false;
          RootTypeNameDirty = false;
          _RootTypeName_ORIG = _RootTypeName;
        }
      }
      return success;
    }
    /// <summary>
    /// Update Method without Database object
    /// </summary>
    /// <returns>bool</returns>
    public bool Update() {
      bool success = false;
      if (mySQLObject != null) {
        success = Update(mySQLObject);
      } else {
        throw new System.Exception("SQLObject is null");
      }
      return success;
    }
    /// <summary>
    /// Update with a where clause
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <param name="where">Where Clause</param>
    /// <returns>Success</returns>
    public bool Update(CommonLibrary.Database.Database database, string where) {
      // Compares fields with their _ORIG copies instead of the flags. where follows SET after a
      // space, so it must include the WHERE keyword. When no field differs, the statement is
      // skipped and true is returned; flags and _ORIG values stay as they were.
      bool success = true;
      string comma = "";
      string set = "";

      string SQL = "UPDATE RootType SET ";
      if (_RootTypeId != _RootTypeId_ORIG) {
        set = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
        comma = ",";
        SQL += set;
      }
      if (_RootTypeName != _RootTypeName_ORIG) {
        string tmpRootTypeName = RootTypeName!;
        tmpRootTypeName = tmpRootTypeName.Replace("'", "''"); // Replace single quote with 2 single quotes to avoid SQL-Injection
        set = string.Format("{0}RootTypeName = '{1}'", comma, tmpRootTypeName);
        comma = ",";
        SQL += set;
      }

      SQL += " ";
      SQL += where;

      if (comma.Length > 0) {
        success = database.ExecuteUpdate(SQL) > 0;
      }
      return success;
    }
    #endregion
    #region InsertOrUpdate
    public CommonLibrary.Database.InsertResults? InsertOrUpdate(CommonLibrary.Database.Database database) {
      // Counts the rows that have the current RootTypeId: zero means Insert, and any other count
      // means Update. An identity reported by the insert becomes the key and its _ORIG copy.
      CommonLibrary.Database.InsertResults? results = null;
      bool NewRecord = true;

      string SQL = string.Format("SELECT COUNT(*) FROM RootType ");
      SQL += " WHERE ";
      SQL += string.Format(string.Format("RootTypeId = {0} ", RootTypeId));

      DataTable? dTable = database.ExecuteSelect(SQL);
      if (dTable.Rows.Count > 0) {
        NewRecord = System.Convert.ToInt32(dTable.Rows[0][0]) == 0;
      }
      if (NewRecord) {
        results = Insert(database);
        if (results != null && results.IdentityValid()) {
          _RootTypeId = (int)results.Identity32!;
          _RootTypeId_ORIG = _RootTypeId;
        }
        if (results != null && results.RowCount > 0) {
          dirty = false;
        }
      } else {
        if (Update(database)) {
          // The bool from Update is wrapped in an InsertResults built with 1 or 0, so both
          // branches return the same type.
          results = new CommonLibrary.Database.InsertResults(1);
          dirty = false;
        } else {
          results = new CommonLibrary.Database.InsertResults(0);
        }
      }
      return results;
    }
    public CommonLibrary.Database.InsertResults? InsertOrUpdate() {
      CommonLibrary.Database.InsertResults? results = null;
      if (mySQLObject != null) {
        results = InsertOrUpdate(mySQLObject);
      } else {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }
    #endregion
    #region Delete
    /// <summary>
    /// Prefers the _ORIG key when it is defined, so deleting after changing RootTypeId in memory
    /// still targets the stored row.
    /// </summary>
    public string CreateDelete() {
      string SQL = "DELETE FROM RootType ";
      string set = "";
      SQL += " WHERE ";
      set = string.Format("RootTypeId = {0}", _RootTypeId_ORIG != Constants.UNDEFINEDINT ? _RootTypeId_ORIG : _RootTypeId);
      SQL += set;
      return SQL;
    }
    /// <summary>
    /// Use Delete() immediately after reading the record
    /// </summary>
    /// <param name="database">Database Access Object</param>
    /// <returns>bool</returns>
    public bool Delete(CommonLibrary.Database.Database database) {
      // Returns true only when the database reports at least one deleted row.
      bool rowWasDeleted = true;
      string SQL = CreateDelete();
      if (SQL.Length > 0) {
        rowWasDeleted = database.ExecuteDelete(SQL) > 0;
      }
      return rowWasDeleted;
    }
    public bool Delete() {
      bool rowWasDeleted = false;
      if (mySQLObject != null) {
        rowWasDeleted = this.Delete(mySQLObject);
      } else {
        throw new System.Exception("SQLObject is null");
      }
      return rowWasDeleted;
    }
    public static bool Delete(CommonLibrary.Database.Database database, string where) {
      bool rowWasDeleted = true;

      // where is placed after WHERE, so the caller passes only the condition.
      string SQL = string.Format("DELETE FROM RootType WHERE {0}", where);
      if (SQL.Length > 0) {
        rowWasDeleted = database.ExecuteDelete(SQL) > 0;
      }
      return rowWasDeleted;
    }
    public bool Delete(string where) {
      // Uses the attached Database and throws when none was set.
      bool rowWasDeleted = false;
      if (mySQLObject != null) {
        rowWasDeleted = Delete(mySQLObject, where);
      } else {
        throw new System.Exception("SQLObject is null");
      }
      return rowWasDeleted;
    }
    #endregion
    #endregion
  }
}
