/*
 * Maps one PartEvent table row to an object that records which columns have been edited and turns
 * those edits into SQL text. Each column keeps a current value, an _ORIG copy set when the row is
 * loaded or copied, and a dirty flag raised by its setter. CreateInsert and CreateUpdate emit only
 * flagged columns; a successful Insert or Update clears the flags but does not refresh the _ORIG
 * copies. Rows arrive through the static Select methods or the DataRow constructors, which map
 * names with ResolveColumns and GetAlias. CreateUpdate and CreateDelete use the current
 * PartEventId, and the parameterless write overloads throw unless a database is attached.
 */
namespace SYTENEX.REF.Models
{
    using CommonLibrary;
    using CommonLibrary.Database;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    public class PartEvent
    {
        /// <summary>
        /// Public length values; the Description and Comments setters below pass -1 to Left
        /// directly instead of reading them.
        /// </summary>
        public static readonly int DescriptionMaxLength = -1;
        public static readonly int CommentsMaxLength = -1;
        #region Member Variables
        /// <summary>
        /// Record-level flag raised by every setter. CreateUpdate returns an empty string while it
        /// is false.
        /// </summary>
        private bool dirty;
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
        private bool markForDelete;
        /// <summary>
        /// Database used by the parameterless write overloads. The database constructors set it,
        /// the copy constructor shares it, and the Select methods assign it to each record they
        /// return.
        /// </summary>
        private Database mySQLObject;
        /// <summary>
        /// Expected column order. ResolveColumns matches source column names against these entries
        /// in sequence, and its fallback maps each one to itself or to an alias.
        /// </summary>
        private string[] ColumnNames = new string[]
        {
            "PartEventId",
            "PartId",
            "PartEventTypeId",
            "Timestamp",
            "Description",
            "Comments",
        };

        private int _PartEventId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG copies record values at load or copy time; ResetRecord restores them and
        /// Update(database, where) compares against them. Insert and Update leave them alone, so
        /// after a write they still hold the loaded values. The one exception is the id set by
        /// InsertOrUpdate.
        /// </summary>
        private int _PartEventId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Per-field dirty flags pick the columns that CreateInsert and CreateUpdate write. Setters
        /// raise them; ResetRecord and a successful Insert or Update clear them.
        /// </summary>
        private bool PartEventIdDirty = false;

        private int _PartId = Constants.UNDEFINEDINT;
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        private bool PartIdDirty = false;

        private int _PartEventTypeId = Constants.UNDEFINEDINT;
        private int _PartEventTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool PartEventTypeIdDirty = false;

        /// <summary>
        /// Constants.UNDEFINEDTIME stands for no timestamp. The loaders turn a NULL into it, and
        /// CreateUpdate turns it back into NULL.
        /// </summary>
        private DateTime _Timestamp = Constants.UNDEFINEDTIME;
        private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
        private bool TimestampDirty = false;

        private string _Description;
        private string _Description_ORIG;
        private bool DescriptionDirty = false;

        private string _Comments;
        private string _Comments_ORIG;
        private bool CommentsDirty = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with every column at its sentinel or null, no dirty flags and no database. The
        /// parameterless write methods throw on such an object, so use the overloads that take a
        /// Database.
        /// </summary>
        public PartEvent()
        {
        }
        public PartEvent(Database database)
        {
            this.mySQLObject = database;
        }
        /// <summary>
        /// Copies the values into both the current and _ORIG fields. The copy starts clean whatever
        /// the source's pending edits were. Dirty flags are not copied, and the database reference
        /// is shared with the source.
        /// </summary>
        public PartEvent(PartEvent source)
        {
            this._PartEventId = source.PartEventId;
            this._PartEventId_ORIG = this._PartEventId;
            this._PartId = source.PartId;
            this._PartId_ORIG = this._PartId;
            this._PartEventTypeId = source.PartEventTypeId;
            this._PartEventTypeId_ORIG = this._PartEventTypeId;
            this._Timestamp = source.Timestamp;
            this._Timestamp_ORIG = this._Timestamp;
            this._Description = source.Description;
            this._Description_ORIG = this._Description;
            this._Comments = source.Comments;
            this._Comments_ORIG = this._Comments;
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Reads each mapped column into both the current and the _ORIG field and raises no dirty
        /// flags, so a loaded record starts clean. No database is attached here; the Select methods
        /// add it afterwards.
        /// </summary>
        public PartEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            var resolvedNames = ResolveColumns(sourceRow, aliases);
            if (resolvedNames != null)
            {
                resolvedNames.TryGetValue("PartEventId", out columnName);
                // The name indexer yields null for an absent column, which then keeps its default
                // value. Integer columns are read with Field<int>, so they must hold non-null
                // values.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartEventId = sourceRow.Field<int>(columnName);
                }
                this._PartEventId_ORIG = this._PartEventId;

                resolvedNames.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                this._PartId_ORIG = this._PartId;

                resolvedNames.TryGetValue("PartEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartEventTypeId = sourceRow.Field<int>(columnName);
                }
                this._PartEventTypeId_ORIG = this._PartEventTypeId;

                resolvedNames.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Read as nullable so that a database NULL becomes Constants.UNDEFINEDTIME
                    // instead of failing the cast.
                    this._Timestamp = sourceRow.Field<DateTime?>(columnName) ?? Constants.UNDEFINEDTIME;
                }
                this._Timestamp_ORIG = this._Timestamp;

                resolvedNames.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // A NULL text column loads as null, which CreateUpdate writes back as NULL
                    // when the column is flagged.
                    this._Description = sourceRow.Field<string>(columnName);
                }
                this._Description_ORIG = this._Description;

                resolvedNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;

            }
        }
        /// <summary>
        /// Loads the row the same way as the DataRow-only constructor, and also attaches the
        /// database so the parameterless write overloads work on the result.
        /// </summary>
        public PartEvent(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            var resolvedNames = ResolveColumns(sourceRow, aliases);
            if (resolvedNames != null)
            {
                this.mySQLObject = database;

                resolvedNames.TryGetValue("PartEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartEventId = sourceRow.Field<int>(columnName);
                }
                this._PartEventId_ORIG = this._PartEventId;

                resolvedNames.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                this._PartId_ORIG = this._PartId;

                resolvedNames.TryGetValue("PartEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartEventTypeId = sourceRow.Field<int>(columnName);
                }
                this._PartEventTypeId_ORIG = this._PartEventTypeId;

                resolvedNames.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Timestamp = sourceRow.Field<DateTime?>(columnName) ?? Constants.UNDEFINEDTIME;
                }
                this._Timestamp_ORIG = this._Timestamp;

                resolvedNames.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Description = sourceRow.Field<string>(columnName);
                }
                this._Description_ORIG = this._Description;

                resolvedNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;

            }
        }
        #endregion

        #region Set / Get properties
        public int PartEventId
        {
            get { return _PartEventId; }
            // A changed id is flagged. CreateUpdate writes the new id in SET and also filters on
            // it in the WHERE clause, and CreateDelete filters on it too.
            set
            {
                this._PartEventId = value;
                this.dirty = true;
                PartEventIdDirty = true;
            }
        }
        public int PartId
        {
            get { return _PartId; }
            set
            {
                this._PartId = value;
                this.dirty = true;
                PartIdDirty = true;
            }
        }
        public int PartEventTypeId
        {
            get { return _PartEventTypeId; }
            set
            {
                this._PartEventTypeId = value;
                this.dirty = true;
                PartEventTypeIdDirty = true;
            }
        }
        public DateTime Timestamp
        {
            get { return _Timestamp; }
            // Assigning Constants.UNDEFINEDTIME makes CreateUpdate write NULL, while CreateInsert
            // formats whatever value is held as a quoted literal.
            set
            {
                this._Timestamp = value;
                this.dirty = true;
                TimestampDirty = true;
            }
        }
        public string Description
        {
            get { return _Description; }
            // The value passes through Left with -1 before it is stored. The flags are raised even
            // when the text is unchanged.
            set
            {
                this._Description = value.Left(-1);
                this.dirty = true;
                DescriptionDirty = true;
            }
        }
        public string Comments
        {
            get { return _Comments; }
            set
            {
                this._Comments = value.Left(-1);
                this.dirty = true;
                CommentsDirty = true;
            }
        }
        #endregion

        #region Utility methods
        bool Dirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// Discards unsaved edits. Each column returns to its _ORIG value, all flags and the delete
        /// mark clear, and CreateUpdate then returns an empty string. Because Insert and Update
        /// leave _ORIG alone, this can also roll back values that were already written.
        /// </summary>
        public void ResetRecord()
        {
            this._PartEventId = this._PartEventId_ORIG;
            this.PartEventIdDirty = false;
            this._PartId = this._PartId_ORIG;
            this.PartIdDirty = false;
            this._PartEventTypeId = this._PartEventTypeId_ORIG;
            this.PartEventTypeIdDirty = false;
            this._Timestamp = this._Timestamp_ORIG;
            this.TimestampDirty = false;
            this._Description = this._Description_ORIG;
            this.DescriptionDirty = false;
            this._Comments = this._Comments_ORIG;
            this.CommentsDirty = false;

            this.dirty = false;
            this.markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each expected column name to its name in sourceRow's table, with six
        /// entries in every case. A prefix scan is tried first; if it does not find a complete run,
        /// plain or aliased names are used.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> resolvedNames = new Dictionary<string, string>();
            // The scan runs only when the row has more columns than the six listed here; otherwise
            // the names are used as given or aliased.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // See if we have tablename prefixes!
                int colPos = 0;
                int colCount = sourceRow.Table.Columns.Count;
                int namePos = 0;
                int nameCount = ColumnNames.Length;

                // Searches for six consecutive source columns whose names start with the expected
                // aliased names, in order. Trace with columns Id, PartEventId, PartId,
                // PartEventTypeId, Timestamp, Description, Comments: Id fails, so colPos becomes
                // 1. Six matches then bring namePos to 6 and the loop ends.
                while (colPos < colCount && namePos < nameCount)
                {
                    columnName = GetAlias(aliases, ColumnNames[namePos]);
                    if (sourceRow.Table.Columns[colPos].ColumnName.StartsWith(columnName))
                    {
                        resolvedNames.Add(ColumnNames[namePos], sourceRow.Table.Columns[colPos].ColumnName);
                        ++colPos;
                        ++namePos;
                    }
                    else
                    {
                        // Every mismatch advances colPos, so the column that breaks a run is not
                        // retried as the start of a new run: a run broken at column k resumes
                        // scanning at column k+1.
                        ++colPos;
                        namePos = 0;
                        resolvedNames.Clear();
                    }
                }

                // An incomplete run is dropped so that the fallback below applies.
                if (namePos != ColumnNames.Length)
                {
                    resolvedNames.Clear();
                }
            }

            if (resolvedNames.Count == 0)
            {
                // No prefixes, so go with what the sourceRow gives us
                foreach (var name in ColumnNames)
                {
                    resolvedNames.Add(name, GetAlias(aliases, name));
                }
            }

            return resolvedNames;
        }

        /// <summary>
        /// Returns the Item2 of the first pair whose Item1 equals columnName, compared
        /// case-sensitively; a null array or no match returns the name as passed. Example:
        /// ("PartId","P_Id") maps PartId to P_Id.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                var item = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (item != null) ? item.Item2 : columnName;
            }
            return columnName;
        }
        #endregion

        #region Query-Based Methods
        /// <summary>
        /// The id is an int, so only a number reaches the SQL. Returns null when no row matches;
        /// otherwise it returns the first row with the database attached.
        /// </summary>
        public static PartEvent SelectOne(Database database, int PartEventId)
        {
            PartEvent record = null;
            string sqlStr = "SELECT * FROM PartEvent WHERE ";
            sqlStr += $"PartEventId = {PartEventId}";
            DataTable results = database.ExecuteSelect(sqlStr);
            if (results.Rows.Count > 0)
            {
                record = new PartEvent(results.Rows[0]);
                record.mySQLObject = database;
            }
            return record;
        }

        /// <summary>
        /// Fetch the Row with the largest PartEventId
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public static PartEvent SelectMax(Database database)
        {
            // Returns null on an empty table. Otherwise it returns the row whose id equals the
            // subquery's MAX, with the database attached.
            PartEvent record = null;
            string sqlStr = "SELECT * FROM PartEvent WHERE PartEventId = (SELECT MAX(PartEventId) FROM PartEvent) ";
            DataTable results = database.ExecuteSelect(sqlStr);
            if (results.Rows.Count > 0)
            {
                record = new PartEvent(results.Rows[0]);
                record.mySQLObject = database;
            }
            return record;
        }

        /// <summary>
        /// Query the database with a user generated where clause
        /// </summary>
        /// <param name="database"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public static List<PartEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // The where and orderBy text goes into the SQL as given, without its keyword, and must
            // not be null because Length is read. Example: rowCount 10, where "PartId = 2" and
            // orderBy "Timestamp DESC" give SELECT TOP 10 * FROM PartEvent WHERE PartId = 2 ORDER
            // BY Timestamp DESC. A rowCount of zero or less leaves out TOP.
            List<PartEvent> records = new List<PartEvent>();
            string sqlStr = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                { sqlStr = $"SELECT TOP {rowCount} * FROM PartEvent WHERE {where}"; }
                else { sqlStr = $"SELECT TOP {rowCount} * FROM PartEvent"; }
            }
            else
            {
                if (where.Length > 0)
                { sqlStr = $"SELECT * FROM PartEvent WHERE {where}"; }
                else { sqlStr = $"SELECT * FROM PartEvent"; }
            }
            if (orderBy.Length > 0)
            { sqlStr += $" ORDER BY {orderBy}"; }

            DataTable resultTable = database.ExecuteSelect(sqlStr);
            foreach (DataRow row in resultTable.Rows)
            {
                PartEvent record = new PartEvent(row);
                record.mySQLObject = database;
                records.Add(record);
            }
            return records;
        }

        /// <summary>
        /// Query the database with a user generated where clause, returning a Dictionary of the Objects keyed by PartEventId
        /// </summary>
        /// <param name="database"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public static Dictionary<int, PartEvent> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var listResults = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws if two returned rows share a PartEventId.
            return listResults.ToDictionary(z => z.PartEventId, z => z);
        }
        #endregion

        #region SQL Insert Methods

        /// <summary>
        /// Create an Insert command based on the contents of the object
        /// </summary>
        /// <returns></returns>
        public string CreateInsert()
        {
            // Only flagged columns are listed, so untouched columns take whatever the database
            // supplies. Example: PartEventTypeId set to 3 and Comments set to x'y give INSERT INTO
            // PartEvent(PartEventTypeId,Comments) VALUES (3,'x''y'). The statement is returned
            // whatever the flags; with none set it is INSERT INTO PartEvent() VALUES ().
            string insertStatement = "INSERT INTO PartEvent";
            string columns = "(";
            string values = " VALUES (";
            string separator = "";

            if (PartEventIdDirty)
            {
                columns += $"{separator}PartEventId";
                values += $"{separator}{_PartEventId}";
                separator = ",";
            }

            if (PartIdDirty)
            {
                columns += $"{separator}PartId";
                values += $"{separator}{_PartId}";
                separator = ",";
            }

            if (PartEventTypeIdDirty)
            {
                columns += $"{separator}PartEventTypeId";
                values += $"{separator}{_PartEventTypeId}";
                separator = ",";
            }

            if (TimestampDirty)
            {
                columns += $"{separator}Timestamp";
                // Formatted in invariant culture to millisecond precision, so the text does not
                // depend on the thread's culture.
                values += $"{separator}'{_Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                separator = ",";
            }

            if (DescriptionDirty)
            {
                columns += $"{separator}Description";
                string valueStr = this.Description;
                // Single quotes are doubled to keep the text inside its literal. This branch calls
                // Replace directly, so Description is expected to be non-null when it is flagged.
                valueStr = valueStr.Replace("'", "''");
                values += $"{separator}'{valueStr}'";
                separator = ",";
            }

            if (CommentsDirty)
            {
                columns += $"{separator}Comments";
                string valueStr = this.Comments;
                valueStr = valueStr.Replace("'", "''");
                values += $"{separator}'{valueStr}'";
                separator = ",";
            }

            insertStatement += columns + ")";
            insertStatement += values + ")";
            return insertStatement;
        }

        /// <summary>
        /// Insert the contents of the  into the database.
        /// </summary>
        /// <param name="database"></param>
        public InsertResults Insert(Database database)
        {
            // When a row is reported, the flags clear but the _ORIG values stay as loaded. A later
            // Update(database, where) therefore still sees those columns as changed.
            InsertResults insertResults = null;
            string insertStatement = this.CreateInsert();
            if (insertStatement.Length > 0)
            {
                insertResults = database.ExecuteInsert(insertStatement);
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    this.dirty = false;
                    this.PartEventIdDirty = false;
                    this.PartIdDirty = false;
                    this.PartEventTypeIdDirty = false;
                    this.TimestampDirty = false;
                    this.DescriptionDirty = false;
                    this.CommentsDirty = false;
                }
            }
            return insertResults;
        }

        /// <summary>
        /// Insert the contents of the  into the database.
        /// </summary>
        public InsertResults Insert()
        {
            // Runs the insert against the attached database and throws when none is attached.
            InsertResults insertResults = null;
            if (this.mySQLObject != null)
            {
                insertResults = this.Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return insertResults;
        }

        #endregion

        #region SQL Update Methods

        /// <summary>
        /// Create an Update command based on the contents of the 
        /// </summary>
        /// <returns></returns>
        public string CreateUpdate()
        {
            // dirty is cleared first and raised again by each flagged column. A record with the
            // flag set but no column flags therefore gets an empty string and stays cleared.
            // Example: Comments set to ok on a record with id 4 gives UPDATE PartEvent SET
            // Comments = 'ok' WHERE PartEventId = 4.
            string updateStatement = "";
            if (dirty)
            {
                dirty = false;
                string separator = "";
                string values = "";
                updateStatement = "UPDATE PartEvent SET ";

                if (PartEventIdDirty)
                {
                    dirty = true;
                    values = $"{separator}PartEventId = {_PartEventId}";
                    separator = ",";
                    updateStatement += values;
                }

                if (PartIdDirty)
                {
                    dirty = true;
                    values = $"{separator}PartId = {_PartId}";
                    separator = ",";
                    updateStatement += values;
                }

                if (PartEventTypeIdDirty)
                {
                    dirty = true;
                    values = $"{separator}PartEventTypeId = {_PartEventTypeId}";
                    separator = ",";
                    updateStatement += values;
                }

                if (TimestampDirty)
                {
                    dirty = true;
                    // The undefined sentinel maps to SQL NULL, matching how the loaders turn NULL
                    // into the sentinel.
                    if (this._Timestamp == Constants.UNDEFINEDTIME)
                    { values = $"{separator}Timestamp = NULL"; }
                    else
                    { values = $"{separator}Timestamp = '{_Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}'"; }
                    separator = ",";
                    updateStatement += values;
                }

                if (DescriptionDirty)
                {
                    dirty = true;
                    // A null string becomes NULL; any other text has its single quotes doubled
                    // inside a quoted literal.
                    if (this._Description == null)
                    { values = $"{separator}Description = NULL"; }
                    else
                    {
                        string fixedValue = this.Description;
                        fixedValue = fixedValue.Replace("'", "''");
                        values = $"{separator}Description = '{fixedValue}'";
                    }
                    separator = ",";
                    updateStatement += values;
                }

                if (CommentsDirty)
                {
                    dirty = true;
                    if (this._Comments == null)
                    { values = $"{separator}Comments = NULL"; }
                    else
                    {
                        string fixedValue = this.Comments;
                        fixedValue = fixedValue.Replace("'", "''");
                        values = $"{separator}Comments = '{fixedValue}'";
                    }
                    separator = ",";
                    updateStatement += values;
                }

                updateStatement += " WHERE ";
                // The filter uses the current id, so the row matched is the one whose id equals
                // the value held now.
                values = $"PartEventId = {_PartEventId}";
                updateStatement += values;
            }

            if (!dirty)
            {
                updateStatement = "";
            }
            return updateStatement;
        }

        /// <summary>
        /// Update the contents of this PartEvent in the database.
        /// </summary>
        /// <param name="database"></param>
        public bool Update(Database database)
        {
            // Returns true without a database call when nothing is flagged. Otherwise it returns
            // true only if a row was affected; the flags then clear while the _ORIG values stay.
            // On failure the flags remain, so the call can be repeated.
            bool results = true;
            string updateStatement = this.CreateUpdate();

            if (updateStatement.Length > 0)
            {
                results = database.ExecuteUpdate(updateStatement) > 0;
                if (results)
                {
                    this.dirty = false;
                    this.PartEventIdDirty = false;
                    this.PartIdDirty = false;
                    this.PartEventTypeIdDirty = false;
                    this.TimestampDirty = false;
                    this.DescriptionDirty = false;
                    this.CommentsDirty = false;
                }
            }
            return results;
        }

        /// <summary>
        /// Update the contents of this PartEvent in the database.
        /// </summary>
        public bool Update()
        {
            // Runs the update against the attached database and throws when none is attached.
            bool results = false;
            if (this.mySQLObject != null)
            {
                results = this.Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Update ALL Fields of this PartEvent in the database.
        /// Be careful when using this method, as it assumes that
        /// you want ALL of the fields updated.
        /// </summary>
        /// <param name="database"></param>
        public bool Update(Database database, string where)
        {
            // Columns are picked by comparing each value with its _ORIG copy, not by flags, and
            // neither the flags nor _ORIG change afterwards. WHERE is added only when where is
            // non-blank and does not already start with it. For example "PartId = 3" becomes WHERE
            // PartId = 3, while "where PartId = 3" is kept as given.
            bool results = true;
            string separator = "";
            string values = "";
            string updateStatement = "UPDATE PartEvent SET ";

            if (this._PartEventId != this._PartEventId_ORIG)
            {
                values = $"{separator}PartEventId = {_PartEventId}";
                separator = ",";
                updateStatement += values;
            }

            if (this._PartId != this._PartId_ORIG)
            {
                values = $"{separator}PartId = {_PartId}";
                separator = ",";
                updateStatement += values;
            }

            if (this._PartEventTypeId != this._PartEventTypeId_ORIG)
            {
                values = $"{separator}PartEventTypeId = {_PartEventTypeId}";
                separator = ",";
                updateStatement += values;
            }

            if (this._Timestamp != this._Timestamp_ORIG)
            {
                // The timestamp is always written here as a quoted literal, including the
                // undefined sentinel.
                values = $"{separator}Timestamp = '{_Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                separator = ",";
                updateStatement += values;
            }

            if (this._Description != this._Description_ORIG)
            {
                string fixedValue = this.Description;
                // Quotes are doubled before the value goes inside its literal; Replace is called
                // directly, so the value must be non-null.
                fixedValue = fixedValue.Replace("'", "''");
                values = $"{separator}Description = '{fixedValue}'";
                separator = ",";
                updateStatement += values;
            }

            if (this._Comments != this._Comments_ORIG)
            {
                string fixedValue = this.Comments;
                fixedValue = fixedValue.Replace("'", "''");
                values = $"{separator}Comments = '{fixedValue}'";
                separator = ",";
                updateStatement += values;
            }

            updateStatement += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            updateStatement += where;

            if (updateStatement.Length > 0)
            {
                results = database.ExecuteUpdate(updateStatement) > 0;
            }
            return results;
        }

        #endregion

        #region SQL InsertOrUpdate Method
        /// <summary>
        /// This is rather Ugly UI, but it seems to be preferred that we decide whether we need to Insert or an Update
        /// </summary>
        /// <param name="database"></param>
        public InsertResults InsertOrUpdate(Database database)
        {
            // Counts the rows with the current PartEventId; a count of zero, or an empty result,
            // selects insert. After an insert with a valid identity, that identity becomes both
            // the current and the _ORIG id, so CreateUpdate and CreateDelete then target the new
            // row.
            InsertResults retVal = null;
            bool isInsert = true;

            string sqlStr = $"SELECT COUNT(*) FROM PartEvent ";
            sqlStr += $" WHERE ";
            sqlStr += $"{ string.Format($"PartEventId = {PartEventId} ")}";
            DataTable countResults = database.ExecuteSelect(sqlStr);
            if (countResults.Rows.Count > 0)
            {
                isInsert = Convert.ToInt32(countResults.Rows[0][0]) == 0;
            }

            if (isInsert)
            {
                retVal = Insert(database);
                if (retVal != null && retVal.IdentityValid())
                {
                    this._PartEventId = (int)retVal.Identity32;
                    this._PartEventId_ORIG = this._PartEventId;
                }

                if (retVal != null && retVal.RowCount > 0)
                {
                    this.dirty = false;
                }
            }
            else
            {
                if (Update(database) == true)
                {
                    // A successful update is reported as InsertResults(1, null), a failed one as
                    // InsertResults(0, null).
                    retVal = new InsertResults(1, null);
                    this.dirty = false;
                }
                else
                {
                    retVal = new InsertResults(0, null);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This is rather Ugly UI, but it seems to be preferred that we decide whether we need to Insert or an Update
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            // Runs InsertOrUpdate against the attached database and throws when none is attached.
            InsertResults retVal = null;
            if (this.mySQLObject != null)
            {
                retVal = this.InsertOrUpdate(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }
        #endregion

        #region SQL Delete Methods

        public string CreateDelete()
        {
            // Targets the current id, so a pending id change sends the delete to the new value
            // instead of the loaded one.
            string deleteSQLStatement = "DELETE FROM PartEvent ";
            string whereClause = "";
            deleteSQLStatement += " WHERE ";
            whereClause = $"PartEventId = {_PartEventId}";
            deleteSQLStatement += whereClause;
            return deleteSQLStatement;
        }

        public bool Delete(Database database)
        {
            // True when at least one row was removed. The object's values and flags are left as
            // they are.
            bool results = true;
            string deleteSQLStatement = this.CreateDelete();
            if (deleteSQLStatement.Length > 0)
            {
                results = database.ExecuteDelete(deleteSQLStatement) > 0;
            }
            return results;
        }

        public bool Delete()
        {
            bool results = false;
            if (this.mySQLObject != null)
            {
                results = this.Delete(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        public static bool Delete(Database database, string where)
        {
            // The where text follows the WHERE keyword as given; for example "PartId = 3" removes
            // every event of that part.
            bool results = true;
            string deleteSQLStatement = $"DELETE FROM PartEvent WHERE {where}";
            if (deleteSQLStatement.Length > 0)
            {
                results = database.ExecuteDelete(deleteSQLStatement) > 0;
            }
            return results;
        }

        public bool Delete(string where)
        {
            // Runs the static overload against the attached database and throws when none is
            // attached.
            bool results = false;
            if (this.mySQLObject != null)
            {
                results = Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        #endregion

    }
}
