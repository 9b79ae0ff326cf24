/*
 * Maps one row of the SourceEvent table to an object that tracks its own edits and writes them
 * back as SQL text built by string formatting. Rows arrive through the static Select methods or
 * the DataRow constructors, which call ResolveColumns to find the four columns by their own names,
 * by aliases, or inside a wider joined result. Each public setter raises a record-wide flag and a
 * per-field flag, while the _ORIG fields keep the values as last loaded, copied or saved.
 * CreateInsert and CreateUpdate turn the flagged fields into statements, and Insert, Update and
 * InsertOrUpdate clear the flags only after the database reports affected rows. The parameterless
 * Insert, Update, InsertOrUpdate and Delete overloads use a Database stored by a constructor or a
 * Select method and throw when none was stored.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Models
{
    public class SourceEvent
    {
        /// <summary>
        /// The order matters: ResolveColumns looks for these names as one consecutive run in
        /// exactly this sequence, and the DataRow constructors look up each of them by key in the
        /// dictionary it returns.
        /// </summary>
        private String[] ColumnNames = new String[]{"SourceEventId","RootId","Timestamp","Identifier"};

        // Properties that maintain changes
        private bool dirty;
        private bool markForDelete;

        /// <summary>
        /// Read-only view of the record-wide flag. Each public setter raises it, while a successful
        /// Insert or Update, ResetRecord, and a CreateUpdate call that finds no flagged field lower
        /// it.
        /// </summary>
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
        private int _SourceEventId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Holds the key as last loaded, copied or saved. CreateUpdate and CreateDelete target this
        /// value so that a changed SourceEventId still addresses the row it came from; while the
        /// snapshot is still undefined they fall back to the current value.
        /// </summary>
        private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;
        public int SourceEventId
        {
            get { return _SourceEventId; }
            // Every setter raises both the record-wide flag and its own field flag, even when the
            // new value equals the old one. CreateInsert and CreateUpdate write only fields whose
            // flag is set, so assigning a field is what puts it into the next statement.
            set { _SourceEventId = value; dirty = true; SourceEventIdDirty = true; }
        }

        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        public int RootId
        {
            get { return _RootId; }
            set { _RootId = value; dirty = true; RootIdDirty = true; }
        }

        private DateTime _Timestamp = Constants.UNDEFINEDTIME;
        private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
        public DateTime Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; dirty = true; TimestampDirty = true; }
        }

        private int _Identifier = Constants.UNDEFINEDINT;
        private int _Identifier_ORIG = Constants.UNDEFINEDINT;
        public int Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; dirty = true; IdentifierDirty = true; }
        }

        // Dirty flags
        private bool SourceEventIdDirty;
        /// <summary>
        /// Per-field flags decide which columns appear in the generated INSERT and UPDATE text. The
        /// DataRow and copy constructors leave every flag false, and only a successful Insert or
        /// Update or a call to ResetRecord clears them again.
        /// </summary>
        private bool RootIdDirty;
        private bool TimestampDirty;
        private bool IdentifierDirty;

        #region Default ( Empty ) Class Constructor
        /// <summary>
        /// default constructor
        /// </summary>
        public SourceEvent()
        {
            // We do not set SQLObject here because this class will store a reference to the database connection that we use, and 
            // that could be pooled, so we want to always use the one that is given to us each time.
        }
        #endregion // End of Default ( Empty ) Class Constructor

        #region Database Object Constructor
        /// <summary>
        /// Constructor that stores the database object
        /// </summary>
        public SourceEvent(Database database)
        {
            // The Database kept here is the one the parameterless Insert, Update, InsertOrUpdate
            // and Delete overloads use.
            mySQLObject = database;
            
        }
        #endregion // End of Database Object Constructor

        #region Copy Constructor
        /// <summary>
        /// Use this when you want to create a copy
        /// </summary>
        /// <param name="source">SourceEvent object</param>
        public SourceEvent(SourceEvent source)
        {
            // Both the current and the _ORIG values take the source's current values, and no flag
            // is set, so the copy looks freshly loaded. An edit still pending on the source
            // therefore becomes the copy's baseline, and the copy's CreateUpdate will not write
            // it.
            _SourceEventId = source.SourceEventId;
            _SourceEventId_ORIG = _SourceEventId;
        
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
        
            _Timestamp = source.Timestamp;
            _Timestamp_ORIG = _Timestamp;
        
            _Identifier = source.Identifier;
            _Identifier_ORIG = _Identifier;

            // Share the reference to the same SQLObject
            mySQLObject = source.mySQLObject;
        }
        #endregion // End of Copy Constructor

        #region String Constructor 
        /// <summary>
        /// Use this constructor when you want to pull the row details up from the database.
        /// </summary>
        /// <param name="sourceRow">The row from a DataTable Select</param>
        public SourceEvent(DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string alias = "";
            // ResolveColumns returns a dictionary holding all four keys, each mapped either to a
            // matched column name from a wider result or to the alias, or the plain name when
            // there is no alias.
            Dictionary<string, string> columns = this.ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("SourceEventId", out alias);
                // When the name is absent from the table, the column lookup gives null and the
                // field keeps its undefined default. A present int column that holds DBNull makes
                // Field<int> throw instead.
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _SourceEventId = sourceRow.Field<int>(alias);
                }
                // Each _ORIG value is copied right after its read, whether or not the column
                // existed, so a freshly loaded record shows no difference between its current and
                // original values.
                _SourceEventId_ORIG = _SourceEventId;
                columns.TryGetValue("RootId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootId = sourceRow.Field<int>(alias);
                }
                _RootId_ORIG = _RootId;
                columns.TryGetValue("Timestamp", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    // Timestamp is read as nullable so that a database NULL becomes
                    // Constants.UNDEFINEDTIME. CreateUpdate turns this same marker back into NULL.
                    _Timestamp = sourceRow.Field<DateTime?>(alias) ?? Constants.UNDEFINEDTIME;
                }
                _Timestamp_ORIG = _Timestamp;
                columns.TryGetValue("Identifier", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _Identifier = sourceRow.Field<int>(alias);
                }
                _Identifier_ORIG = _Identifier;
            }
        }
        #endregion // End of String Constructor

        #region String Constructor with Database

        /// <summary>
        /// Loads the row the same way as the DataRow constructor and also keeps the Database for
        /// the parameterless write overloads.
        /// </summary>
        public SourceEvent(Database database,DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = this.ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                mySQLObject = database;
                columns.TryGetValue("SourceEventId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _SourceEventId = sourceRow.Field<int>(alias);
                }
                _SourceEventId_ORIG = _SourceEventId;
                columns.TryGetValue("RootId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootId = sourceRow.Field<int>(alias);
                }
                _RootId_ORIG = _RootId;
                columns.TryGetValue("Timestamp", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _Timestamp = sourceRow.Field<DateTime?>(alias) ?? Constants.UNDEFINEDTIME;
                }
                _Timestamp_ORIG = _Timestamp;
                columns.TryGetValue("Identifier", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _Identifier = sourceRow.Field<int>(alias);
                }
                _Identifier_ORIG = _Identifier;
            }
        }
        #endregion // End of String Constructor with Database

        #region static methodes
        /// <summary>
        /// Filters on the key and uses only the first row returned. Returns null when nothing
        /// matches; otherwise it returns a record with no flags set, bound to database. No aliases
        /// are passed, so the result's columns must carry the table's own names.
        /// </summary>
        public static SourceEvent SelectOne(Database database,int SourceEventId)
        {
            SourceEvent ret = null;
            String query = "SELECT * FROM SourceEvent WHERE ";
            query += String.Format("SourceEventId = {0}",SourceEventId);
            DataTable dt = database.ExecuteSelect(query);
            if (dt.Rows.Count > 0)
            {
                ret = new SourceEvent(dt.Rows[0]);
                ret.mySQLObject = database; 
            }
            
            return ret;
        }

        public static SourceEvent SelectMax(Database database)
        {
            SourceEvent ret = null;
            // The subquery picks the greatest SourceEventId. On an empty table no row comes back
            // and the method returns null.
            String query = "SELECT * FROM SourceEvent WHERE SourceEventId = (SELECT MAX(SourceEventId) FROM SourceEvent) ";
            DataTable dt = database.ExecuteSelect(query);

            if (dt.Rows.Count > 0)
            {
                ret = new SourceEvent(dt.Rows[0]);
                ret.mySQLObject = database; 
            }

            return ret;
        }

        /// <summary>
        /// where and orderBy are inserted word for word after WHERE and ORDER BY, and an empty
        /// string leaves that clause out; a null would throw, because Length is read. A positive
        /// rowCount adds TOP n, so rowCount 10 with where "RootId = 3" gives SELECT TOP 10 * FROM
        /// SourceEvent WHERE RootId = 3. Zero or a negative count means no limit.
        /// </summary>
        public static List<SourceEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<SourceEvent> retCol = new List<SourceEvent>();
            String query = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT TOP {0} * FROM SourceEvent WHERE {1}",rowCount, where);
                }
                else
                {
                    query = String.Format("SELECT TOP {0} * FROM SourceEvent", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT * FROM SourceEvent WHERE {0}", where);
                }
                else
                {
                    query = String.Format("SELECT * FROM SourceEvent");
                }
            }


            // ORDER BY is added after whichever of the four SELECT forms was chosen, so it always
            // follows any WHERE text.
            if (orderBy.Length > 0)
            {
                query += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dt = database.ExecuteSelect(query);
            foreach( DataRow dr in dt.Rows)
            {
                SourceEvent temp = new SourceEvent(dr);
                temp.mySQLObject = database; 
                retCol.Add(temp );
            }

            return retCol;
        }
        public static Dictionary<int, SourceEvent> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var list = SelectMany(database, where, orderBy, rowCount);
            // The dictionary is keyed by SourceEventId. Two rows with the same id make
            // ToDictionary throw ArgumentException, so a where that returns duplicate ids fails
            // here rather than in SelectMany.
            var dictionary = list.ToDictionary(z => z.SourceEventId, z => z);
            return dictionary;
        }

        #endregion // End of static methods

        #region Insert Method(s)
        /// <summary>
        /// Only flagged fields appear, in column order; the delimiter stays empty for the first
        /// field and becomes a comma after it. With RootId = 7 and Identifier = 3 set on a new
        /// object, the result is INSERT INTO SourceEvent(RootId,Identifier) VALUES (7,3).
        /// </summary>
        public string CreateInsert()
        {
            String query = "INSERT INTO SourceEvent";
            String fields = "(";
            String vals = " VALUES (";
            String delimiter = "";
            if (this.SourceEventIdDirty)
            {
                fields += String.Format("{0}SourceEventId", delimiter);
                vals += String.Format("{0}{1}", delimiter, _SourceEventId);
                delimiter = ",";
            }

            if (this.RootIdDirty)
            {
                fields += String.Format("{0}RootId", delimiter);
                vals += String.Format("{0}{1}", delimiter, _RootId);
                delimiter = ",";
            }

            if (this.TimestampDirty)
            {
                fields += String.Format("{0}Timestamp", delimiter);
                // The timestamp is written quoted in the invariant yyyy-MM-ddTHH:mm:ss.fff form,
                // so the culture of the running thread cannot change the text. Unlike in
                // CreateUpdate, an undefined timestamp is written as its formatted value rather
                // than as NULL.
                vals += String.Format("{0}'{1}'", delimiter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
            }

            if (this.IdentifierDirty)
            {
                fields += String.Format("{0}Identifier", delimiter);
                vals += String.Format("{0}{1}", delimiter, _Identifier);
                delimiter = ",";
            }

            query += fields + ")";
            query += vals + ")";

            // An empty delimiter means no field was flagged. The empty string returned then lets
            // Insert skip the database call.
            return delimiter.Length > 0 ? query : "";
        }

        /// <summary>
        /// Returns null when there is nothing to insert. Flags and _ORIG values are reset only when
        /// the insert reports at least one row, so a failed or zero-row insert leaves the object as
        /// it was and can be retried. This method does not copy any generated identity into
        /// SourceEventId; InsertOrUpdate does that.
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
        /// Clears dirty first and raises it again for each flagged field. A record that is marked
        /// dirty but has no flagged field therefore yields an empty string and is left clean. For
        /// example, RootId set to 9 on a row loaded with SourceEventId 12 gives UPDATE SourceEvent
        /// SET RootId = 9 WHERE SourceEventId = 12.
        /// </summary>
        public string CreateUpdate()
        {
            String query = "";
            if (this.dirty)
            {
                this.dirty = false;
                String delimiter = "";
                String updates = "";
                query = "UPDATE SourceEvent SET ";
                if (this.SourceEventIdDirty)
                {
                    this.dirty = true;
                    updates = String.Format("{0}SourceEventId = {1}", delimiter, _SourceEventId);
                    delimiter = ",";
                    query += updates;
                }

                if (this.RootIdDirty)
                {
                    this.dirty = true;
                    updates = String.Format("{0}RootId = {1}", delimiter, _RootId);
                    delimiter = ",";
                    query += updates;
                }

                if (this.TimestampDirty)
                {
                    this.dirty = true;
                    // The undefined marker is sent as NULL, so a timestamp that was loaded as NULL
                    // and then flagged is stored as NULL again.
                    if (_Timestamp == Constants.UNDEFINEDTIME)
                    {
                        updates = String.Format("{0}Timestamp = NULL", delimiter, _Timestamp);
                    }
                    else
                    {
                        updates = String.Format("{0}Timestamp = '{1}'", delimiter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    query += updates;
                }

                if (this.IdentifierDirty)
                {
                    this.dirty = true;
                    updates = String.Format("{0}Identifier = {1}", delimiter, _Identifier);
                    delimiter = ",";
                    query += updates;
                }


                query += " WHERE ";
                // Because the WHERE uses _SourceEventId_ORIG, a key change moves the row: the SET
                // clause writes the new id while the WHERE clause still finds the old one.
                updates = String.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
                query += updates;

            }
            if (!this.dirty)
            {
                query = "";
            }
            return query;
        }

        /// <summary>
        /// Returns true without calling the database when CreateUpdate has nothing to write.
        /// Otherwise it returns true only if at least one row changed, and only in that case are
        /// the flags cleared and the _ORIG values moved to the current values.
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
                    this.dirty = false;
                    this._SourceEventId_ORIG = this._SourceEventId;
                    this._RootId_ORIG = this._RootId;
                    this._Timestamp_ORIG = this._Timestamp;
                    this._Identifier_ORIG = this._Identifier;
                    this.SourceEventIdDirty = false;
                    this.RootIdDirty = false;
                    this.TimestampDirty = false;
                    this.IdentifierDirty = false;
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
        /// Compares the current values with their _ORIG values instead of reading the flags, and
        /// appends where after a single space with no keyword, so the caller passes the whole
        /// clause, such as "WHERE RootId = 4". Here the timestamp is always quoted, never NULL.
        /// Flags and _ORIG values are not reset afterwards, and when no value differs nothing is
        /// sent and the method returns true.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool ret = true;
            String delimiter = "";
            String updates = "";
            String query = "UPDATE SourceEvent SET ";
            if (_SourceEventId != _SourceEventId_ORIG)
            {
                updates = String.Format("{0}SourceEventId = {1}", delimiter, _SourceEventId);
                delimiter = ",";
                query += updates;
            }

            if (_RootId != _RootId_ORIG)
            {
                updates = String.Format("{0}RootId = {1}", delimiter, _RootId);
                delimiter = ",";
                query += updates;
            }

            if (_Timestamp != _Timestamp_ORIG)
            {
                updates = String.Format("{0}Timestamp = '{1}'", delimiter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
                query += updates;
            }

            if (_Identifier != _Identifier_ORIG)
            {
                updates = String.Format("{0}Identifier = {1}", delimiter, _Identifier);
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
        /// Counts the rows that have the current SourceEventId. doUpdate becomes false only when
        /// that count is nonzero; when the count is zero or no row comes back, the record is
        /// inserted, and otherwise the existing row is updated.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool doUpdate = true;
            String query = String.Format("SELECT COUNT(*) FROM SourceEvent ");
            query += " WHERE ";
            query += String.Format(string.Format("SourceEventId = {0} ",this.SourceEventId));
            DataTable dt = database.ExecuteSelect(query);
            if (dt.Rows.Count > 0)
            {
                doUpdate = Convert.ToInt32(dt.Rows[0][0]) == 0;
            }
            if (doUpdate)
            {
                results = this.Insert(database);
                // When the insert reports an identity, that value replaces both the key and its
                // _ORIG value, so later updates and deletes target the generated row.
                if (results != null && results.IdentityValid())
                {
                    this._SourceEventId = results.Identity32.Value;
                    this._SourceEventId_ORIG = this._SourceEventId;
                }
                if (results != null && results.RowCount > 0)
                {
                    this.dirty = false;
                }
            }
            else 
            {
                // The update result is wrapped in an InsertResults built with 1 or 0 so that both
                // branches return the same type. Update also returns true when nothing was
                // flagged, which here produces the 1.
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
        /// The result is never empty, so Delete always calls the database. It targets the original
        /// key when one is known and the current key otherwise.
        /// </summary>
        public string CreateDelete()
        {
            String query = "DELETE FROM SourceEvent ";
            String where = "";
            query += " WHERE ";
            where = String.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
            query += where;
            return query;
        }

        /// <summary>
        /// Returns true only when at least one row was deleted. The object's values and flags are
        /// left unchanged.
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
        /// where is placed word for word after WHERE. The length check always passes, because the
        /// fixed prefix is never empty.
        /// </summary>
        public static bool Delete(Database database,string where)
        {
            bool ret = true;
            String query = String.Format("DELETE FROM SourceEvent WHERE {0}", where);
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
               ret= SourceEvent.Delete(mySQLObject,where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        #endregion
    
        /// <summary>
        /// Set by the Database constructors, the copy constructor and the Select methods. A copy
        /// shares the same reference as its source.
        /// </summary>
        private Database mySQLObject;
        #region Reset Method

        /// <summary>
        /// Puts every field back to its last loaded or saved value and clears every flag,
        /// markForDelete included, so a CreateUpdate right after this returns an empty string.
        /// </summary>
        public void ResetRecord()
        {
            this._SourceEventId = this._SourceEventId_ORIG;
            this.SourceEventIdDirty = false;
        
            this._RootId = this._RootId_ORIG;
            this.RootIdDirty = false;
        
            this._Timestamp = this._Timestamp_ORIG;
            this.TimestampDirty = false;
        
            this._Identifier = this._Identifier_ORIG;
            this.IdentifierDirty = false;
        this.dirty = false;
            this.markForDelete = false;
        }

        #endregion // End of Reset Method

        #region Column Name Resolver

        /// <summary>
        /// Works in two passes. When the result has more columns than ColumnNames, it looks for a
        /// consecutive run of columns whose names start with each expected name, or its alias, in
        /// ColumnNames order. If no complete run exists, each name maps straight to its alias or to
        /// itself. For example, the columns Id, SourceEventId, RootId, Timestamp and Identifier
        /// skip Id and map the next four.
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
                    // StartsWith lets a suffixed name such as RootId1 match RootId. The loop stops
                    // at the first run that matches all four names in order.
                    if (sourceRow.Table.Columns[x].ColumnName.StartsWith(tester))
                    {
                        columns.Add(ColumnNames[y], sourceRow.Table.Columns[x].ColumnName);
                        ++x;
                        ++y;
                    }
                    else
                    {
                        // On a mismatch the partial run is thrown away. x moves on only if no run
                        // had started, so the column that broke a run is tried again as the start
                        // of a new one.
                        if (y == 0) ++x;
                        y = 0;
                        columns.Clear();
                    }
                }
                // If the columns ran out before all four names matched, the partial map is cleared
                // so that the straight mapping below is used instead.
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
        /// Returns Item2 of the first tuple whose Item1 equals columnName, and otherwise columnName
        /// unchanged. A null array means there are no aliases.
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
