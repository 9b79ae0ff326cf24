/*
 * Maps one row of the LocationType table to an object and builds the SQL text to insert, update,
 * delete and select such rows, running it through a Database object. Rows read from a DataRow go
 * through ResolveColumns, and the constructors store each loaded value twice: as the current value
 * and as an _ORIG copy. Setters raise per-column dirty flags. CreateInsert and CreateUpdate
 * include only flagged columns, and a successful Insert or Update copies current values into _ORIG
 * and clears the flags. CreateUpdate and CreateDelete target the row by the original id when one
 * is set, and the parameterless overloads use the Database stored at construction or by a static
 * select, throwing when there is none.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models {

  public class LocationType {

    public static readonly int LocationTypeNameMaxLength = 50;
    /// <summary>
    /// ResolveColumns expects these names to appear as consecutive source columns in this order.
    /// </summary>
    private string[] ColumnNames = new string[] { "LocationTypeId", "LocationTypeName" };

    /// <summary>
    /// The _ORIG fields hold the last loaded or saved values. ResetRecord, the WHERE of
    /// CreateUpdate and CreateDelete, and the change test in Update(database, where) all read them.
    /// </summary>
    private int _LocationTypeId = Constants.UNDEFINEDINT;
    private int _LocationTypeId_ORIG = Constants.UNDEFINEDINT;
    private string _LocationTypeName = Constants.UNDEFINEDSTRING;
    private string _LocationTypeName_ORIG = Constants.UNDEFINEDSTRING;

    /// <summary>
    /// Raised by either setter and cleared by ResetRecord or a successful save. CreateUpdate
    /// produces no SQL while it is false.
    /// </summary>
    private bool dirty;
    private bool markForDelete;
    private Database mySQLObject;

    /// <summary>
    /// These flags choose which columns enter the INSERT column list and the UPDATE SET clause.
    /// </summary>
    private bool LocationTypeIdDirty;
    private bool LocationTypeNameDirty;

    // Behavior properties
    private bool Dirty {
      get {
        return this.dirty;
      }
    }

    // Behavior properties
    private bool MarkForDelete {
      get {
        return this.markForDelete;
      }
      set {
        this.markForDelete = value;
      }
    }

    /// <summary>
    /// The setter flags the column even when the new value equals the old one, so assigning the
    /// same id still puts it into the next INSERT or UPDATE.
    /// </summary>
    public int LocationTypeId {
      get {
        return this._LocationTypeId;
      }
      set {
        this._LocationTypeId = value;
        this.dirty = true;
        LocationTypeIdDirty = true;
      }
    }

    public string LocationTypeName {
      get {
        return this._LocationTypeName;
      }
      set {
        this._LocationTypeName = StringExtention.Left(value, 50);
        this.dirty = true;
        LocationTypeNameDirty = true;
      }
    }

    /// <summary>
    /// Discards unsaved edits by restoring the _ORIG values. For an object built by the
    /// parameterless or Database constructor, those are the UNDEFINED constants.
    /// </summary>
    public void ResetRecord() {
      this._LocationTypeId = this._LocationTypeId_ORIG;
      LocationTypeIdDirty = false;
      this._LocationTypeName = this._LocationTypeName_ORIG;
      LocationTypeNameDirty = false;
      this.dirty = false;
      this.markForDelete = false;
    }

    /// <summary>
    /// When the source table has more columns than ColumnNames, this scans for a run of consecutive
    /// source columns whose names start with each aliased property name in order. Example: with
    /// columns X, LocationTypeId, LocationTypeName1, column X fails and is skipped, then the next
    /// two match by prefix and form the map. If no full run is found, or the table is not wider
    /// than ColumnNames, each property maps to its alias or its own name. The result is never null.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
      string propColName = "";
      Dictionary<string, string> aliasMap = new Dictionary<string, string>();
      if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
        int sourceCol = 0;
        int totCols = sourceRow.Table.Columns.Count;
        int propIndex = 0;
        int totProps = ColumnNames.Length;
        while (sourceCol < totCols && propIndex < totProps) {
          propColName = GetAlias(aliases, ColumnNames[propIndex]);
          if (sourceRow.Table.Columns[sourceCol].ColumnName.StartsWith(propColName)) {
            aliasMap.Add(ColumnNames[propIndex], sourceRow.Table.Columns[sourceCol].ColumnName);
            sourceCol++;
            propIndex++;
          } else {
            // Need to start over, retrying this source column if a run was under way
            if (propIndex == 0) sourceCol++;
            propIndex = 0;
            aliasMap.Clear();
          }
        }
        // The loop can stop when source columns run out partway through a run; this drops that
        // partial map so the fallback applies.
        if (propIndex != ColumnNames.Length) {
          aliasMap.Clear();
        }
      }
      if (aliasMap.Count == 0) {
        foreach (string dbCol in ColumnNames) {
          aliasMap.Add(dbCol, GetAlias(aliases, dbCol));
        }
      }
      return aliasMap;
    }

    /// <summary>
    /// Aliases are (column, alias) pairs, and the first pair whose Item1 equals the column name
    /// wins. A null array or no match returns the name unchanged.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
      if (aliases != null) {
        Tuple<string, string> alias = Array.Find(aliases, (x) => x.Item1 == columnName);
        columnName = alias != null ? alias.Item2 : columnName;
      }
      return columnName;
    }

    #region object construction
    public LocationType() {
    }

    public LocationType(Database database) {
      this.mySQLObject = database;
    }

    /// <summary>
    /// The copy starts with current and original values equal and no dirty flags, and it shares the
    /// source's Database.
    /// </summary>
    public LocationType(LocationType source) {
      this._LocationTypeId = source.LocationTypeId;
      this._LocationTypeId_ORIG = this._LocationTypeId;
      this._LocationTypeName = source.LocationTypeName;
      this._LocationTypeName_ORIG = this._LocationTypeName;
      this.mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Loaded values become both current and original, and all dirty flags stay false. The
    /// DataColumnCollection name indexer returns null for an absent column, which leaves the
    /// UNDEFINED default in place. A DBNull name arrives as null rather than UNDEFINEDSTRING.
    /// </summary>
    public LocationType(DataRow sourceRow, params Tuple<string, string>[] aliases) {
      string propColName = "";
      Dictionary<string, string> aliasMap = ResolveColumns(sourceRow, aliases);
      if (aliasMap != null) {
        aliasMap.TryGetValue("LocationTypeId", out propColName);
        if (sourceRow.Table.Columns[propColName] != null) {
          this._LocationTypeId = sourceRow.Field<int>(propColName);
        }
        this._LocationTypeId_ORIG = this._LocationTypeId;
        aliasMap.TryGetValue("LocationTypeName", out propColName);
        if (sourceRow.Table.Columns[propColName] != null) {
          this._LocationTypeName = sourceRow.Field<string>(propColName);
        }
        this._LocationTypeName_ORIG = this._LocationTypeName;
      }
    }

    /// <summary>
    /// Runs the DataRow constructor first, then resolves the columns again. ResolveColumns always
    /// returns a dictionary, so the database is always stored.
    /// </summary>
    public LocationType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) : this(sourceRow, aliases) {
      Dictionary<string, string> aliasMap = ResolveColumns(sourceRow, aliases);
      if (aliasMap != null) {
        this.mySQLObject = database;
      }
    }
    #endregion

    #region CRUD Creators
    /// <summary>
    /// Lists only flagged columns and doubles single quotes in the name. Example: after setting
    /// only LocationTypeName to Bay's End, the result is INSERT INTO LocationType(LocationTypeName)
    /// VALUES ('Bay''s End'). A null name is written as SQL null.
    /// </summary>
    public string CreateInsert() {
      string s = "INSERT INTO LocationType";
      string columns = "(";
      string values = " VALUES (";
      string seperator = "";
      if (LocationTypeIdDirty) {
        columns = columns + string.Format("{0}LocationTypeId", seperator);
        values = values + string.Format("{0}{1}", seperator, this._LocationTypeId);
        seperator = ",";
      }
      if (LocationTypeNameDirty) {
        columns = columns + string.Format("{0}LocationTypeName", seperator);
        string transVal = LocationTypeName;
        transVal = transVal?.Replace("'", "''");
        values = values + (transVal == null ? string.Format("{0}null", seperator) : string.Format("{0}'{1}'", seperator, transVal));
        seperator = ",";
      }
      s = s + columns + ")";
      s = s + values + ")";
      // The separator is non-empty exactly when at least one column was added, so an object with
      // no flagged column yields an empty string.
      return seperator.Length > 0 ? s : "";
    }

    /// <summary>
    /// Returns null without touching the database when there is nothing to insert. Only when
    /// RowCount is above zero do the values become the new baseline; otherwise the flags stay set
    /// and a retry sends the same columns.
    /// </summary>
    public InsertResults Insert(Database database) {
      InsertResults ret = null;
      string sql = CreateInsert();
      if (sql.Length > 0) {
        ret = database.ExecuteInsert(sql);
        if (ret != null && ret.RowCount > 0) {
          this.dirty = false;
          LocationTypeIdDirty = false;
          LocationTypeNameDirty = false;
          this._LocationTypeId_ORIG = this._LocationTypeId;
          this._LocationTypeName_ORIG = this._LocationTypeName;
        }
      }
      return ret;
    }

    /// <summary>
    /// Uses the Database kept by the constructor or a static select, and throws when none was
    /// given.
    /// </summary>
    public InsertResults Insert() {
      InsertResults ret = null;
      if (this.mySQLObject != null) {
        ret = this.Insert(this.mySQLObject);
      } else {
        throw new Exception("SQLObject is null");
      }
      return ret;
    }

    /// <summary>
    /// The WHERE uses the original id unless it is still undefined, so changing the key rewrites
    /// the stored row. Example: loaded with id 5 and then set to 7, this gives UPDATE LocationType
    /// SET LocationTypeId = 7 WHERE LocationTypeId = 5. The column flags are left set here; Update
    /// clears them.
    /// </summary>
    public string CreateUpdate() {
      string ret = "";
      if (this.dirty) {
        this.dirty = false;
        string seperator = "";
        string values = "";
        ret = "UPDATE LocationType SET ";
        if (LocationTypeIdDirty) {
          this.dirty = true;
          values = string.Format("{0}LocationTypeId = {1}", seperator, this._LocationTypeId);
          seperator = ",";
          ret = ret + values;
        }
        if (LocationTypeNameDirty) {
          this.dirty = true;
          // A name still equal to UNDEFINEDSTRING is written as NULL.
          if (this._LocationTypeName == Constants.UNDEFINEDSTRING) {
            values = string.Format("{0}LocationTypeName = NULL", seperator, this._LocationTypeName);
          } else {
            string transVal = LocationTypeName;
            transVal = transVal?.Replace("'", "''");
            values = transVal == null ? string.Format("{0}LocationTypeName = NULL", seperator) : string.Format("{0}LocationTypeName = '{1}'", seperator, transVal);
          }
          seperator = ",";
          ret = ret + values;
        }
        ret = ret + " WHERE ";
        values = string.Format("LocationTypeId = {0}", this._LocationTypeId_ORIG != Constants.UNDEFINEDINT ? this._LocationTypeId_ORIG : this._LocationTypeId);
        ret = ret + values;
      }
      if (!this.dirty) {
        ret = "";
      }
      return ret;
    }

    /// <summary>
    /// Returns true when there is no SQL to run. On success the current values become the baseline;
    /// when no row is affected the flags stay set.
    /// </summary>
    public bool Update(Database database) {
      bool ret = true;
      string sql = CreateUpdate();
      if (sql.Length > 0) {
        ret = database.ExecuteUpdate(sql) > 0;
        if (ret) {
          this._LocationTypeId_ORIG = this._LocationTypeId;
          this._LocationTypeName_ORIG = this._LocationTypeName;
          this.dirty = false;
          LocationTypeIdDirty = false;
          LocationTypeNameDirty = false;
        }
      }
      return ret;
    }

    public bool Update() {
      bool ret = false;
      if (this.mySQLObject != null) {
        ret = this.Update(this.mySQLObject);
      } else {
        throw new Exception("SQLObject is null");
      }
      return ret;
    }

    /// <summary>
    /// Detects changes by comparing against the _ORIG values, not the flags. The where text is
    /// appended verbatim after a space, so it must carry its own WHERE keyword. Returns true
    /// without executing when nothing differs, and leaves _ORIG and the flags unchanged after
    /// running.
    /// </summary>
    public bool Update(Database database, string where) {
      bool ret = true;
      string seperator = "";
      string values = "";
      string sql = "UPDATE LocationType SET ";
      if (this._LocationTypeId != this._LocationTypeId_ORIG) {
        values = string.Format("{0}LocationTypeId = {1}", seperator, this._LocationTypeId);
        seperator = ",";
        sql = sql + values;
      }
      if (this._LocationTypeName != this._LocationTypeName_ORIG) {
        string transVal = LocationTypeName;
        transVal = transVal?.Replace("'", "''");
        values = transVal == null ? string.Format("{0}LocationTypeName = NULL", seperator) : string.Format("{0}LocationTypeName = '{1}'", seperator, transVal);
        seperator = ",";
        sql = sql + values;
      }
      sql = sql + " ";
      sql = sql + where;
      if (seperator.Length > 0) {
        ret = database.ExecuteUpdate(sql) > 0;
      }
      return ret;
    }

    /// <summary>
    /// Counts rows having the current id. When the count is zero, or the select returns no rows, it
    /// inserts and adopts the identity the database reports. Otherwise it calls Update and reports
    /// the outcome as an InsertResults with a row count of 1 or 0.
    /// </summary>
    public InsertResults InsertOrUpdate(Database database) {
      InsertResults ret = null;
      bool doInsert = true;
      string sql = string.Format("SELECT COUNT(*) FROM LocationType ");
      sql += " WHERE ";
      sql += string.Format(string.Format("LocationTypeId = {0} ", LocationTypeId));
      DataTable dt = database.ExecuteSelect(sql);
      if (dt.Rows.Count > 0) {
        doInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
      }
      if (doInsert) {
        ret = this.Insert(database);
        // When the insert reports a valid identity, its Identity32 value becomes both the current
        // and the original id.
        if (ret != null && ret.IdentityValid()) {
          this._LocationTypeId = ret.Identity32.Value;
          this._LocationTypeId_ORIG = this._LocationTypeId;
        }
        if (ret != null && ret.RowCount > 0) {
          this.dirty = false;
        }
      } else {
        if (this.Update(database)) {
          ret = new InsertResults(1, null);
          this.dirty = false;
        } else {
          ret = new InsertResults(0, null);
        }
      }
      return ret;
    }

    public InsertResults InsertOrUpdate() {
      InsertResults ret = null;
      if (this.mySQLObject != null) {
        ret = this.InsertOrUpdate(this.mySQLObject);
      } else {
        throw new Exception("SQLObject is null");
      }
      return ret;
    }

    /// <summary>
    /// Always returns non-empty text that targets the original id, or the current id when the
    /// original is undefined.
    /// </summary>
    public string CreateDelete() {
      string sql = "DELETE FROM LocationType ";
      string where = "";
      sql += " WHERE ";
      where = string.Format("LocationTypeId = {0}", this._LocationTypeId_ORIG != Constants.UNDEFINEDINT ? this._LocationTypeId_ORIG : this._LocationTypeId);
      sql += where;
      return sql;
    }

    /// <summary>
    /// Returns whether any row was deleted. The object's own values and flags are not changed.
    /// </summary>
    public bool Delete(Database database) {
      bool ret = true;
      string sql = CreateDelete();
      if (sql.Length > 0) {
        ret = database.ExecuteDelete(sql) > 0;
      }
      return ret;
    }

    public bool Delete() {
      bool ret = false;
      if (this.mySQLObject != null) {
        ret = this.Delete(this.mySQLObject);
      } else {
        throw new Exception("SQLObject is null");
      }
      return ret;
    }

    /// <summary>
    /// Unlike Update(database, where), this inserts the WHERE keyword itself, so the argument is
    /// only the condition.
    /// </summary>
    public static bool Delete(Database database, string where) {
      bool ret = true;
      string sql = string.Format("DELETE FROM LocationType WHERE {0}", where);
      if (sql.Length > 0) {
        ret = database.ExecuteDelete(sql) > 0;
      }
      return ret;
    }

    public bool Delete(string where) {
      bool ret = false;
      if (this.mySQLObject != null) {
        ret = Delete(this.mySQLObject, where);
      } else {
        throw new Exception("SQLObject is null");
      }
      return ret;
    }
    #endregion

    #region static CRUD functions
    // Static CRUD factories
    public static LocationType SelectOne(Database database, int LocationTypeId) {
      LocationType row = null;
      string sql = "SELECT * FROM LocationType WHERE ";
      sql += string.Format("LocationTypeId = {0}", LocationTypeId);
      DataTable dt = database.ExecuteSelect(sql);
      if (dt.Rows.Count > 0) {
        row = new LocationType(dt.Rows[0]);
        row.mySQLObject = database;
      }
      return row;
    }
    /// <summary>
    /// Reads the row with the highest id, or returns null when the table is empty.
    /// </summary>
    public static LocationType SelectMax(Database database) {
      LocationType row = null;
      string sql = "SELECT * FROM LocationType WHERE LocationTypeId = (SELECT MAX(LocationTypeId) FROM LocationType) ";
      DataTable dt = database.ExecuteSelect(sql);
      if (dt.Rows.Count > 0) {
        row = new LocationType(dt.Rows[0]);
        row.mySQLObject = database;
      }
      return row;
    }
    /// <summary>
    /// A rowCount above zero adds TOP, and the where and orderBy texts are passed without their
    /// keywords. No rows gives an empty list, not null.
    /// </summary>
    public static List<LocationType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) {
      List<LocationType> ret = new List<LocationType>();
      string sql = "";
      if (rowCount > 0) {
        if (where.Length > 0) {
          sql = string.Format("SELECT TOP {0} * FROM LocationType WHERE {1}", rowCount, where);
        } else {
          sql = string.Format("SELECT TOP {0} * FROM LocationType", rowCount, where);
        }
      } else if (where.Length > 0) {
        sql = string.Format("SELECT * FROM LocationType WHERE {0}", where);
      } else {
        sql = string.Format("SELECT * FROM LocationType");
      }
      if (orderBy.Length > 0) {
        sql = sql + string.Format(" ORDER BY {0}", orderBy);
      }
      DataTable dt = database.ExecuteSelect(sql);
      foreach (DataRow dr in dt.Rows) {
        LocationType row = new LocationType(dr);
        row.mySQLObject = database;
        ret.Add(row);
      }
      return ret;
    }

    /// <summary>
    /// Keys entries by LocationTypeId. ToDictionary throws if two loaded rows share an id.
    /// </summary>
    public static Dictionary<int, LocationType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0) {
      List<LocationType> ret = LocationType.SelectMany(database, where, orderBy, rowCount);
      return ret.ToDictionary((z) => z.LocationTypeId, (z) => z);
    }
    #endregion
  }
}
