/*
 * Maps rows of the StirPerformance table to objects that record which of their two fields changed
 * and write those changes back as SQL text built by string formatting. Loading goes through the
 * static Select methods or the DataRow constructors, which find the id and name columns with
 * ResolveColumns. Setters raise per-field flags, the _ORIG fields hold the last loaded or saved
 * values, and CreateInsert or CreateUpdate turn the flagged fields into statements that Insert,
 * Update and InsertOrUpdate run. Name text has its single quotes doubled before it is quoted. The
 * parameterless write overloads use a Database kept by a constructor or a Select method and throw
 * when there is none.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models
{
    public class StirPerformance
    {
        /// <summary>
        /// ResolveColumns expects these two names in this order, as adjacent columns, when it scans
        /// a wider result.
        /// </summary>
        private String[] ColumnNames = new String[]{"StirPerformanceId","StirPerformanceName"};
        /// <summary>
        /// Public limit that matches the Left(50) call in the StirPerformanceName setter.
        /// </summary>
        public static readonly int StirPerformanceNameMaxLength = 50;

        // Properties that maintain changes
        private bool dirty;
        private bool markForDelete;

        private bool Dirty 
        {
            get { return dirty; }
        }

        private bool MarkForDelete 
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        // Data store for properties that can be overridden
        private int _StirPerformanceId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Holds the key as last loaded, copied or saved. CreateUpdate and CreateDelete address the
        /// row through this value, falling back to the current key while it is still undefined, so
        /// a changed id still reaches its original row.
        /// </summary>
        private int _StirPerformanceId_ORIG = Constants.UNDEFINEDINT;
        public int StirPerformanceId
        {
            get { return _StirPerformanceId; }
            set { _StirPerformanceId = value; dirty = true; StirPerformanceIdDirty = true; }
        }

        private string _StirPerformanceName = Constants.UNDEFINEDSTRING;
        private string _StirPerformanceName_ORIG = Constants.UNDEFINEDSTRING;
        public string StirPerformanceName
        {
            get { return _StirPerformanceName; }
            // Text goes through Left(50) before it is stored, and the field is flagged for
            // writing. Values read from a DataRow or taken over by the copy constructor bypass
            // this setter.
            set { _StirPerformanceName = value.Left(50); dirty = true; StirPerformanceNameDirty = true; }
        }

        // Dirty flags
        private bool StirPerformanceIdDirty;
        /// <summary>
        /// Only flagged fields are written by CreateInsert and CreateUpdate. Only a successful
        /// Insert or Update, or ResetRecord, clears the flags.
        /// </summary>
        private bool StirPerformanceNameDirty;

        #region Default ( Empty ) Class Constructor
        /// <summary>
        /// default constructor
        /// </summary>
        public StirPerformance()
        {
            // We do not set SQLObject here because this class will store a reference to the database connection that we use, and 
            // that could be pooled, so we want to always use the one that is given to us each time.
        }
        #endregion // End of Default ( Empty ) Class Constructor

        #region Database Object Constructor
        /// <summary>
        /// Constructor that stores the database object
        /// </summary>
        public StirPerformance(Database database)
        {
            // Keeps the Database that the parameterless write overloads rely on.
            mySQLObject = database;
            
        }
        #endregion // End of Database Object Constructor

        #region Copy Constructor
        /// <summary>
        /// Use this when you want to create a copy
        /// </summary>
        /// <param name="source">StirPerformance object</param>
        public StirPerformance(StirPerformance source)
        {
            // Current and _ORIG values both take the source's current values and no flag is set,
            // so the copy starts with no pending changes, even if the source had some.
            _StirPerformanceId = source.StirPerformanceId;
            _StirPerformanceId_ORIG = _StirPerformanceId;
        
            _StirPerformanceName = source.StirPerformanceName;
            _StirPerformanceName_ORIG = _StirPerformanceName;

            // Share the reference to the same SQLObject
            mySQLObject = source.mySQLObject;
        }
        #endregion // End of Copy Constructor

        #region String Constructor 
        /// <summary>
        /// Use this constructor when you want to pull the row details up from the database.
        /// </summary>
        /// <param name="sourceRow">The row from a DataTable Select</param>
        public StirPerformance(DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string alias = "";
            // The returned dictionary always holds both keys, each mapped to a matched column name
            // or to the alias, or the plain name when there is no alias.
            Dictionary<string, string> columns = this.ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("StirPerformanceId", out alias);
                // When the table lacks the column, the lookup gives null and the default is kept.
                // DBNull in the id column makes Field<int> throw.
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _StirPerformanceId = sourceRow.Field<int>(alias);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                columns.TryGetValue("StirPerformanceName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    // Field<string> gives null for a database NULL, and the write methods later
                    // send that null back as NULL.
                    _StirPerformanceName = sourceRow.Field<string>(alias);
                }
                _StirPerformanceName_ORIG = _StirPerformanceName;
            }
        }
        #endregion // End of String Constructor

        #region String Constructor with Database

        /// <summary>
        /// Reads the row like the DataRow constructor and also stores the Database for the
        /// parameterless overloads.
        /// </summary>
        public StirPerformance(Database database,DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = this.ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                mySQLObject = database;
                columns.TryGetValue("StirPerformanceId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _StirPerformanceId = sourceRow.Field<int>(alias);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                columns.TryGetValue("StirPerformanceName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _StirPerformanceName = sourceRow.Field<string>(alias);
                }
                _StirPerformanceName_ORIG = _StirPerformanceName;
            }
        }
        #endregion // End of String Constructor with Database

        #region static methodes
        /// <summary>
        /// Reads only the first matching row, with no aliases. Returns null when no row has that
        /// id; otherwise it returns a record with no flags set, bound to database.
        /// </summary>
        public static StirPerformance SelectOne(Database database,int StirPerformanceId)
        {
            StirPerformance ret = null;
            String query = "SELECT * FROM StirPerformance WHERE ";
            query += String.Format("StirPerformanceId = {0}",StirPerformanceId);
            DataTable dt = database.ExecuteSelect(query);
            if (dt.Rows.Count > 0)
            {
                ret = new StirPerformance(dt.Rows[0]);
                ret.mySQLObject = database; 
            }
            
            return ret;
        }

        public static StirPerformance SelectMax(Database database)
        {
            StirPerformance ret = null;
            // Picks the row with the greatest StirPerformanceId through a subquery. Returns null
            // when the table is empty.
            String query = "SELECT * FROM StirPerformance WHERE StirPerformanceId = (SELECT MAX(StirPerformanceId) FROM StirPerformance) ";
            DataTable dt = database.ExecuteSelect(query);

            if (dt.Rows.Count > 0)
            {
                ret = new StirPerformance(dt.Rows[0]);
                ret.mySQLObject = database; 
            }

            return ret;
        }

        /// <summary>
        /// where and orderBy are added word for word after WHERE and ORDER BY, and an empty string
        /// drops that clause; they must not be null. A positive rowCount adds TOP n, for example
        /// rowCount 5 gives SELECT TOP 5 * FROM StirPerformance. Each row becomes a record bound to
        /// database.
        /// </summary>
        public static List<StirPerformance> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<StirPerformance> retCol = new List<StirPerformance>();
            String query = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT TOP {0} * FROM StirPerformance WHERE {1}",rowCount, where);
                }
                else
                {
                    query = String.Format("SELECT TOP {0} * FROM StirPerformance", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT * FROM StirPerformance WHERE {0}", where);
                }
                else
                {
                    query = String.Format("SELECT * FROM StirPerformance");
                }
            }


            if (orderBy.Length > 0)
            {
                query += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dt = database.ExecuteSelect(query);
            foreach( DataRow dr in dt.Rows)
            {
                StirPerformance temp = new StirPerformance(dr);
                temp.mySQLObject = database; 
                retCol.Add(temp );
            }

            return retCol;
        }
        public static Dictionary<int, StirPerformance> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var list = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws ArgumentException if two rows share a StirPerformanceId.
            var dictionary = list.ToDictionary(z => z.StirPerformanceId, z => z);
            return dictionary;
        }

        #endregion // End of static methods

        #region Insert Method(s)
        /// <summary>
        /// Lists only flagged fields and returns an empty string when none is flagged. With only
        /// StirPerformanceName set to it's, the result is INSERT INTO
        /// StirPerformance(StirPerformanceName) VALUES ('it''s').
        /// </summary>
        public string CreateInsert()
        {
            String query = "INSERT INTO StirPerformance";
            String fields = "(";
            String vals = " VALUES (";
            String delimiter = "";
            if (this.StirPerformanceIdDirty)
            {
                fields += String.Format("{0}StirPerformanceId", delimiter);
                vals += String.Format("{0}{1}", delimiter, _StirPerformanceId);
                delimiter = ",";
            }

            if (this.StirPerformanceNameDirty)
            {
                fields += String.Format("{0}StirPerformanceName", delimiter);
                string tempValue = StirPerformanceName;
                // Doubling each single quote keeps the value inside its SQL string literal. A null
                // name is written as the bare word null instead of a quoted value.
                tempValue = tempValue?.Replace("'","''");
                vals += tempValue == null ? String.Format("{0}null", delimiter) : String.Format("{0}'{1}'", delimiter, tempValue);
                delimiter = ",";
            }

            query += fields + ")";
            query += vals + ")";

            return delimiter.Length > 0 ? query : "";
        }

        /// <summary>
        /// Returns null when nothing was flagged. Flags are cleared and the _ORIG values synced
        /// only when at least one row was inserted; a generated identity is applied by
        /// InsertOrUpdate, not here.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            String query = CreateInsert();
            if (query.Length > 0)
            {
                results = database.ExecuteInsert(query);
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
        /// Throws when no Database was stored on this object.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults ret = null;
            if (mySQLObject != null)
            {
               ret= this.Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }

        #endregion // End of Insert Method(s)

        #region Update Method(s)
        /// <summary>
        /// Lowers dirty first and raises it again for each flagged field, so a record with no
        /// flagged field returns an empty string and is left clean. For example, a name changed to
        /// Fast on the row loaded with id 4 gives UPDATE StirPerformance SET StirPerformanceName =
        /// 'Fast' WHERE StirPerformanceId = 4.
        /// </summary>
        public string CreateUpdate()
        {
            String query = "";
            if (this.dirty)
            {
                this.dirty = false;
                String delimiter = "";
                String updates = "";
                query = "UPDATE StirPerformance SET ";
                if (this.StirPerformanceIdDirty)
                {
                    this.dirty = true;
                    updates = String.Format("{0}StirPerformanceId = {1}", delimiter, _StirPerformanceId);
                    delimiter = ",";
                    query += updates;
                }

                if (this.StirPerformanceNameDirty)
                {
                    this.dirty = true;
                    // Both the undefined-string marker and a null name become NULL. Any other text
                    // is quoted, with its single quotes doubled.
                    if (_StirPerformanceName == Constants.UNDEFINEDSTRING)
                    {
                        updates = String.Format("{0}StirPerformanceName = NULL", delimiter, _StirPerformanceName);
                    }
                    else
                    {
                        string tempValue = StirPerformanceName;
                        tempValue = tempValue?.Replace("'","''");
                        updates = tempValue == null ? String.Format("{0}StirPerformanceName = NULL", delimiter) : String.Format("{0}StirPerformanceName = '{1}'", delimiter, tempValue);
                    }
                    delimiter = ",";
                    query += updates;
                }


                query += " WHERE ";
                // Because the WHERE uses the original id, a changed StirPerformanceId is written
                // by the SET clause while the old id still locates the row.
                updates = String.Format("StirPerformanceId = {0}", _StirPerformanceId_ORIG != Constants.UNDEFINEDINT ? _StirPerformanceId_ORIG : _StirPerformanceId);
                query += updates;

            }
            if (!this.dirty)
            {
                query = "";
            }
            return query;
        }

        /// <summary>
        /// Returns true without a database call when nothing is flagged. Otherwise it returns true
        /// only if rows changed, and only then are the flags cleared and the _ORIG values set to
        /// the current values.
        /// </summary>
        public bool Update(Database database)
        {
            bool results = true;

            String query = CreateUpdate();
            if (query.Length > 0)
            {
                results = database.ExecuteUpdate(query) > 0;
                if (results)
                {
                    this._StirPerformanceId_ORIG = this._StirPerformanceId;
                    this.dirty = false;
                    this.StirPerformanceIdDirty = false;
                    this.StirPerformanceNameDirty = false;
                    this._StirPerformanceName_ORIG = this._StirPerformanceName;
                }
            }
            return results;
        }

        public bool Update()
        {
            bool ret = false;
            if (mySQLObject != null)
            {
               ret= this.Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }

        /// <summary>
        /// Chooses columns by comparing them with their _ORIG values rather than by reading the
        /// flags, and appends where after one space, so the caller must include the WHERE keyword.
        /// No flags or _ORIG values are reset afterwards, and when nothing differs no statement is
        /// sent and the method returns true.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool ret = true;
            String delimiter = "";
            String updates = "";
            String query = "UPDATE StirPerformance SET ";
            if (_StirPerformanceId != _StirPerformanceId_ORIG)
            {
                updates = String.Format("{0}StirPerformanceId = {1}", delimiter, _StirPerformanceId);
                delimiter = ",";
                query += updates;
            }

            if (_StirPerformanceName != _StirPerformanceName_ORIG)
            {
                string tempValue = StirPerformanceName;
                tempValue = tempValue?.Replace("'","''");
                updates = tempValue == null ? String.Format("{0}StirPerformanceName = NULL", delimiter) : String.Format("{0}StirPerformanceName = '{1}'", delimiter, tempValue);
                delimiter = ",";
                query += updates;
            }

            query += " ";
            query += where;

            if (delimiter.Length > 0)
            {
                ret = database.ExecuteUpdate(query) > 0;
            }

            return ret;
        }

        #endregion // End of Update Method(s)

        #region Insert or Except Methods

        /// <summary>
        /// Counts the rows that already carry the current StirPerformanceId. A count of zero, or no
        /// result row, sets doUpdate and leads to an insert; any existing row leads to an update
        /// instead.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool doUpdate = true;
            String query = String.Format("SELECT COUNT(*) FROM StirPerformance ");
            query += " WHERE ";
            query += String.Format(string.Format("StirPerformanceId = {0} ",this.StirPerformanceId));
            DataTable dt = database.ExecuteSelect(query);
            if (dt.Rows.Count > 0)
            {
                doUpdate = Convert.ToInt32(dt.Rows[0][0]) == 0;
            }
            if (doUpdate)
            {
                results = this.Insert(database);
                // A reported identity replaces the id and its _ORIG value, so later calls address
                // the newly generated row.
                if (results != null && results.IdentityValid())
                {
                    this._StirPerformanceId = results.Identity32.Value;
                    this._StirPerformanceId_ORIG = this._StirPerformanceId;
                }
                if (results != null && results.RowCount > 0)
                {
                    this.dirty = false;
                }
            }
            else 
            {
                // A successful update, or one with nothing to write, is reported as InsertResults
                // built with 1; a failed update is reported with 0.
                if (this.Update(database))
                {
                    results = new InsertResults(1);
                    this.dirty = false;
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
            InsertResults ret = null;
            if (mySQLObject != null)
            {
               ret= this.InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }

        #endregion

        #region Delete Method(s)
        /// <summary>
        /// The statement is never empty and targets the original id when it is known, otherwise the
        /// current one.
        /// </summary>
        public string CreateDelete()
        {
            String query = "DELETE FROM StirPerformance ";
            String where = "";
            query += " WHERE ";
            where = String.Format("StirPerformanceId = {0}", _StirPerformanceId_ORIG != Constants.UNDEFINEDINT ? _StirPerformanceId_ORIG : _StirPerformanceId);
            query += where;
            return query;
        }

        /// <summary>
        /// Returns true only when the database reports at least one deleted row. The object itself
        /// is not changed.
        /// </summary>
        public bool Delete(Database database)
        {
            bool results = true;

            String query = CreateDelete();
            if (query.Length > 0)
            {
                results = database.ExecuteDelete(query) > 0;
            }
            return results;
        }

        public bool Delete()
        {
            bool ret = false;
            if (mySQLObject != null)
            {
               ret= this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }

        /// <summary>
        /// The caller's text follows WHERE unchanged. The length check always passes, because the
        /// fixed prefix is never empty.
        /// </summary>
        public static bool Delete(Database database,string where)
        {
            bool ret = true;
            String query = String.Format("DELETE FROM StirPerformance WHERE {0}", where);
            if (query.Length > 0)
            {
                ret = database.ExecuteDelete(query) > 0;
            }

            return ret;
        }

        public bool Delete(string where)
        {
            bool ret = false;
            if (mySQLObject != null)
            {
               ret= StirPerformance.Delete(mySQLObject,where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        #endregion
    
        /// <summary>
        /// Shared with copies made through the copy constructor. The Select methods and the
        /// Database constructors set it.
        /// </summary>
        private Database mySQLObject;
        #region Reset Method

        /// <summary>
        /// Restores both fields to their last loaded or saved values and clears all flags,
        /// including markForDelete.
        /// </summary>
        public void ResetRecord()
        {
            this._StirPerformanceId = this._StirPerformanceId_ORIG;
            this.StirPerformanceIdDirty = false;
        
            this._StirPerformanceName = this._StirPerformanceName_ORIG;
            this.StirPerformanceNameDirty = false;
        this.dirty = false;
            this.markForDelete = false;
        }

        #endregion // End of Reset Method

        #region Column Name Resolver

        /// <summary>
        /// Only a result with more than two columns is scanned for an adjacent pair whose names
        /// start with StirPerformanceId then StirPerformanceName, or their aliases, as in a joined
        /// result. A result with two or fewer columns, or one without such a pair, maps each name
        /// straight to its alias or to itself. For example, the columns X, StirPerformanceId and
        /// StirPerformanceName skip X and map the other two.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases)
        {
            String tester = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // Pre-Alias Attempt
                int x = 0, xMax = sourceRow.Table.Columns.Count;
                int y = 0, yMax = ColumnNames.Length;
                while (x < xMax && y < yMax)
                {
                    tester = GetAlias(aliases, ColumnNames[y]);
                    // Prefix matching lets a suffixed duplicate such as StirPerformanceName2
                    // match. The first adjacent pair found ends the loop.
                    if (sourceRow.Table.Columns[x].ColumnName.StartsWith(tester))
                    {
                        columns.Add(ColumnNames[y], sourceRow.Table.Columns[x].ColumnName);
                        ++x;
                        ++y;
                    }
                    else
                    {
                        // After a failed match the run restarts; the column that broke the run is
                        // tested again as a new start unless no run had begun.
                        if (y == 0) ++x;
                        y = 0;
                        columns.Clear();
                    }
                }
                // An incomplete run is discarded so that the straight mapping takes over.
                if (y != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            if (columns.Count == 0)
            {
                // Straight Across Match
                foreach (string columnName in ColumnNames)
                {
                    columns.Add(columnName, GetAlias(aliases,columnName));
                }
            }
            return columns;
        }
        /// <summary>
        /// Looks up the first tuple whose Item1 equals columnName and returns its Item2. With no
        /// match or a null array, columnName comes back unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        #endregion // End of Column Name Resolver

    }
}
