/*
 * Maps one row of the RootEvent table to an object with per-column change tracking, and builds and
 * runs the SQL text that reads, inserts, updates and deletes such rows through a Database object.
 * Each column has a current value, an _ORIG copy taken when the object is built, and a flag that
 * its property setter raises along with the object-wide dirty flag. CreateInsert and CreateUpdate
 * read those flags to emit only changed columns, and Insert and Update clear them once the
 * database reports an affected row. Rows are read through ResolveColumns, which matches this
 * class's column list against a row's columns, optionally renamed by alias pairs. The
 * parameterless write overloads use a Database stored by a constructor or a Select method and
 * throw when none was stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;
using CommonLibrary.SqlServer;

namespace SYTENEX.REF.Models
{
    public class RootEvent
    {
        public static readonly int DescriptionMaxLength = -1;
        public static readonly int CommentsMaxLength = -1;

        /// <summary>
        /// Object-wide change flag: every property setter raises it, and ResetRecord or a
        /// successful Insert or Update clears it. CreateUpdate returns an empty string while it is
        /// false.
        /// </summary>
        private bool dirty = false;

        /// <summary>
        /// Only stored and exposed here; no SQL-building method in this class consults it, and
        /// ResetRecord clears it.
        /// </summary>
        private bool markForDelete = false;

        /// <summary>
        /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
        /// It is set by the Database constructors, the copy constructor and the Select methods;
        /// those overloads throw while it is null.
        /// </summary>
        private Database mySQLObject = null;

        /// <summary>
        /// Column order that ResolveColumns expects when it searches a wide row for a contiguous
        /// block of these columns. It also supplies the default key set when no such block is
        /// found.
        /// </summary>
        private readonly string[] ColumnNames = new string[]
        {
			"RootEventId",
			"RootId",
			"RootEventTypeId",
			"LocationId",
			"Timestamp",
			"Description",
			"Comments"
		};


        public bool Dirty
        {
            get { return dirty; }
        }

        public bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        /// <summary>
        /// Every column follows the same triple: the current value, the _ORIG value captured at
        /// construction (restored by ResetRecord and compared against by Update(database, where)),
        /// and a per-column dirty flag set by the property setter. Integer columns start at
        /// Constants.UNDEFINEDINT, the timestamp at Constants.UNDEFINEDTIME, and nullable or string
        /// columns at null.
        /// </summary>
        private int _RootEventId = Constants.UNDEFINEDINT;
        private int _RootEventId_ORIG = Constants.UNDEFINEDINT;
        private bool RootEventIdDirty = false;

        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        private bool RootIdDirty = false;

        private int _RootEventTypeId = Constants.UNDEFINEDINT;
        private int _RootEventTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool RootEventTypeIdDirty = false;

        private int? _LocationId = null;
        private int? _LocationId_ORIG = null;
        private bool LocationIdDirty = false;

        private DateTime _Timestamp = Constants.UNDEFINEDTIME;
        private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
        private bool TimestampDirty = false;

        private string _Description = null;
        private string _Description_ORIG = null;
        private bool DescriptionDirty = false;

        private string _Comments = null;
        private string _Comments_ORIG = null;
        private bool CommentsDirty = false;


        /// <summary>
        /// Leaves every column at its default and stores no Database, so only the overloads that
        /// take a Database can write this object.
        /// </summary>
        public RootEvent()
        {
        }

        /// <summary>
        /// Keeps the Database for the parameterless overloads; all columns keep their defaults and
        /// no flag is set.
        /// </summary>
        public RootEvent(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Reads the source through its public getters and writes each value into both the current
        /// and the _ORIG field. The copy therefore starts with every dirty flag false, even when
        /// the source had pending changes. It shares the source's Database reference.
        /// </summary>
        public RootEvent(RootEvent source)
        {
            this._RootEventId = source.RootEventId;
            this._RootEventId_ORIG = this._RootEventId;
            this._RootId = source.RootId;
            this._RootId_ORIG = this._RootId;
            this._RootEventTypeId = source.RootEventTypeId;
            this._RootEventTypeId_ORIG = this._RootEventTypeId;
            this._LocationId = source.LocationId;
            this._LocationId_ORIG = this._LocationId;
            this._Timestamp = source.Timestamp;
            this._Timestamp_ORIG = this._Timestamp;
            this._Description = source.Description;
            this._Description_ORIG = this._Description;
            this._Comments = source.Comments;
            this._Comments_ORIG = this._Comments;
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Loads each column from the row column that ResolveColumns maps it to, but only when that
        /// name exists in the row's table; otherwise the field keeps its default. Each _ORIG is set
        /// after the read, so the object starts clean. No Database is stored, which is why the
        /// Select methods assign mySQLObject afterwards. Field&lt;int&gt; and Field&lt;DateTime&gt;
        /// throw on a DBNull cell, while LocationId is read as int? so a null cell becomes null.
        /// </summary>
        public RootEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";

            Dictionary<string, string> colNames = ResolveColumns(sourceRow, aliases);

            if (colNames != null)
            {
                // ResolveColumns returns all seven keys in either of its paths, so each lookup
                // finds a name. The Columns check then skips names the table lacks, which can
                // happen when the fallback mapping is used.
                colNames.TryGetValue("RootEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootEventId_ORIG = this._RootEventId;

                colNames.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootId_ORIG = this._RootId;

                colNames.TryGetValue("RootEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventTypeId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                colNames.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationId = DataRowExtensions.Field<int?>(sourceRow, columnName);
                }
                this._LocationId_ORIG = this._LocationId;

                colNames.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Timestamp = DataRowExtensions.Field<DateTime>(sourceRow, columnName);
                }
                this._Timestamp_ORIG = this._Timestamp;

                colNames.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Description = DataRowExtensions.Field<string>(sourceRow, columnName);
                }
                this._Description_ORIG = this._Description;

                colNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = DataRowExtensions.Field<string>(sourceRow, columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }

        /// <summary>
        /// Same loading as the DataRow constructor, but it also keeps the given Database so the
        /// parameterless write overloads work on the result.
        /// </summary>
        public RootEvent(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";

            Dictionary<string, string> colNames = ResolveColumns(sourceRow, aliases);

            if (colNames != null)
            {

                mySQLObject = database;

                colNames.TryGetValue("RootEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootEventId_ORIG = this._RootEventId;

                colNames.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootId_ORIG = this._RootId;

                colNames.TryGetValue("RootEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventTypeId = DataRowExtensions.Field<int>(sourceRow, columnName);
                }
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                colNames.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationId = DataRowExtensions.Field<int?>(sourceRow, columnName);
                }
                this._LocationId_ORIG = this._LocationId;

                colNames.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Timestamp = DataRowExtensions.Field<DateTime>(sourceRow, columnName);
                }
                this._Timestamp_ORIG = this._Timestamp;

                colNames.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Description = DataRowExtensions.Field<string>(sourceRow, columnName);
                }
                this._Description_ORIG = this._Description;

                colNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = DataRowExtensions.Field<string>(sourceRow, columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }


        #region Properties


        /// <summary>
        /// Setting the key marks it dirty like any other column. CreateUpdate then writes
        /// RootEventId in SET and uses the new value in WHERE, so the row it targets is the one
        /// that already has the new id.
        /// </summary>
        public int RootEventId
        {
            get { return _RootEventId; }
            // Every setter raises its flag even when the new value equals the old one, so
            // CreateInsert and CreateUpdate will include the column anyway.
            set
            {
                _RootEventId = value;
                dirty = true;
                RootEventIdDirty = true;
            }
        }

        public int RootId
        {
            get { return _RootId; }
            set
            {
                _RootId = value;
                dirty = true;
                RootIdDirty = true;
            }
        }

        public int RootEventTypeId
        {
            get { return _RootEventTypeId; }
            set
            {
                _RootEventTypeId = value;
                dirty = true;
                RootEventTypeIdDirty = true;
            }
        }

        public int? LocationId
        {
            get { return _LocationId; }
            set
            {
                _LocationId = value;
                dirty = true;
                LocationIdDirty = true;
            }
        }

        public DateTime Timestamp
        {
            get { return _Timestamp; }
            set
            {
                _Timestamp = value;
                dirty = true;
                TimestampDirty = true;
            }
        }

        /// <summary>
        /// The stored value is whatever the CommonLibrary Left extension returns for the assigned
        /// value, not the assigned value itself.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value.Left(-1);
                dirty = true;
                DescriptionDirty = true;
            }
        }

        public string Comments
        {
            get { return _Comments; }
            set
            {
                _Comments = value.Left(-1);
                dirty = true;
                CommentsDirty = true;
            }
        }

        #endregion


        #region Methods


        /// <summary>
        /// Restores every column to the value captured at construction (or, for the key, by
        /// InsertOrUpdate after an insert), and clears all change flags and the delete mark. Insert
        /// and Update do not refresh the _ORIG fields, so resetting after a save returns the object
        /// to its loaded values, not its saved ones.
        /// </summary>
        public void ResetRecord()
        {
            this._RootEventId = this._RootEventId_ORIG;
            this.RootEventIdDirty = false;

            this._RootId = this._RootId_ORIG;
            this.RootIdDirty = false;

            this._RootEventTypeId = this._RootEventTypeId_ORIG;
            this.RootEventTypeIdDirty = false;

            this._LocationId = this._LocationId_ORIG;
            this.LocationIdDirty = false;

            this._Timestamp = this._Timestamp_ORIG;
            this.TimestampDirty = false;

            this._Description = this._Description_ORIG;
            this.DescriptionDirty = false;

            this._Comments = this._Comments_ORIG;
            this.CommentsDirty = false;

            dirty = false;
            markForDelete = false;
        }


        /// <summary>
        /// Returns a map from each canonical column name to the name to read from sourceRow. For a
        /// wide row it searches for a contiguous block of columns whose names start with the
        /// expected names in order. When no full block is found, each name maps to its alias, or to
        /// itself when it has no alias.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";

            Dictionary<string, string> colNames = new Dictionary<string, string>();

            // The block search runs only when the row has more columns than this class has, as in
            // a joined result. With seven or fewer columns, the fallback below maps names
            // directly.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0;
                int maxCol = sourceRow.Table.Columns.Count;
                int j = 0;
                int maxColNames = ColumnNames.Length;

                // Example: columns [X, RootEventId, RootId, RootEventTypeId, LocationId,
                // Timestamp, Description, Comments] give X a mismatch (i=1, j=0), then columns 1
                // to 7 match names 0 to 6 and the loop stops with j=7. Because StartsWith is used,
                // suffixed names such as RootId1 also match.
                while (i < maxCol && j < maxColNames)
                {
                    columnName = GetAlias(aliases, ColumnNames[j]);


                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(columnName))
                    {
                        colNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // A mismatch discards any partial block and restarts at the first name
                        // with the next column, without testing the current column again against
                        // the first name.
                        i++;
                        j = 0;
                        colNames.Clear();
                    }
                }

                // Drops a block that ran off the end of the table before all seven names matched.
                if (j != ColumnNames.Length)
                {
                    colNames.Clear();
                }
            }

            // Fallback for narrow rows and failed searches. The constructors then skip any mapped
            // name that the table does not have.
            if (colNames.Count == 0)
            {
                foreach (string col in ColumnNames)
                {
                    colNames.Add(col, GetAlias(aliases, col));
                }
            }

            return colNames;
        }

        /// <summary>
        /// Each alias pair is (canonical name, name used in the row). Example: with ("Comments",
        /// "EventComments"), GetAlias returns "EventComments" for "Comments" and returns any other
        /// name unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                // Array.Find returns the first pair whose Item1 matches, or null when none does.
                var colAlias = Array.Find(aliases, x => x.Item1 == columnName);

                columnName = (colAlias != null ? colAlias.Item2 : columnName);
            }

            return columnName;
        }

        #endregion
        // SelectOne

        public static RootEvent SelectOne(Database database, int RootEventId)
        {
            // Reads the row whose key equals RootEventId, formatted as an integer literal. It
            // builds from the first row without aliases, attaches the Database, and returns null
            // when no row matches.
            RootEvent selObj = null;

            string sqlSelect = @"SELECT * FROM RootEvent WHERE ";
            sqlSelect += string.Format(@"RootEventId = {0}", RootEventId);
            DataTable dataTable = database.ExecuteSelect(sqlSelect);
            if (dataTable.Rows.Count > 0)
            {
                selObj = new RootEvent(dataTable.Rows[0]);
                selObj.mySQLObject = database;
            }

            return selObj;
        }

        // SelectMax

        public static RootEvent SelectMax(Database database)
        {
            // Returns the row with the largest RootEventId, or null when the table is empty,
            // because the MAX subquery then yields NULL and the equality matches no row.
            RootEvent selObj = null;

            string sqlSelect = "SELECT * FROM RootEvent WHERE RootEventId = (SELECT MAX(RootEventId) FROM RootEvent) ";
            DataTable dataTable = database.ExecuteSelect(sqlSelect);
            if (dataTable.Rows.Count > 0)
            {
                selObj = new RootEvent(dataTable.Rows[0]);
                selObj.mySQLObject = database;
            }

            return selObj;
        }

        // SelectMany

        public static List<RootEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // where and orderBy are inserted verbatim; where is the condition without the WHERE
            // keyword. Example: where "RootId = 5", orderBy "Timestamp DESC", rowCount 10 give
            // "SELECT TOP 10 * FROM RootEvent WHERE RootId = 5 ORDER BY Timestamp DESC". Pass
            // empty strings to omit them; null throws when Length is read. A rowCount of zero or
            // less means no TOP clause.
            List<RootEvent> dataItems = new List<RootEvent>();

            string sqlSelect = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlSelect = string.Format("SELECT TOP {0} * FROM RootEvent WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlSelect = string.Format("SELECT TOP {0} * FROM RootEvent", rowCount);
                }

            }
            else
            {
                if (where.Length > 0)
                {
                    sqlSelect = string.Format("SELECT * FROM RootEvent WHERE {0}", where);
                }
                else
                {
                    sqlSelect = string.Format("SELECT * FROM RootEvent");
                }
            }

            if (orderBy.Length > 0)
            {
                sqlSelect += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dataTable = database.ExecuteSelect(sqlSelect);
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Each item gets the Database, so the parameterless write overloads work on
                // returned items.
                RootEvent dataItem = new RootEvent(dataRow);
                dataItem.mySQLObject = database;
                dataItems.Add(dataItem);
            }

            return dataItems;
        }

        // CreateInsert

        public string CreateInsert()
        {
            // Lists only the columns whose flags are set, in a fixed order. The delimiter stays
            // empty until the first column is added, so no leading comma appears. Example: after
            // setting RootId = 5 and Comments = "it's", the result is "INSERT INTO
            // RootEvent(RootId,Comments) VALUES (5,'it''s')". When RootEventId was never set, it
            // is left out; InsertOrUpdate then takes the key from the identity that InsertResults
            // reports.
            string sqlInsert = "INSERT INTO RootEvent";
            string sqlInsert1 = "(";
            string sqlInsert2 = " VALUES (";

            string delimeter = "";


            if (RootEventIdDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}RootEventId", delimeter);
                sqlInsert2 += string.Format(@"{0}{1}", delimeter, _RootEventId);
                delimeter = ",";
            }

            if (RootIdDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}RootId", delimeter);
                sqlInsert2 += string.Format(@"{0}{1}", delimeter, _RootId);
                delimeter = ",";
            }

            if (RootEventTypeIdDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}RootEventTypeId", delimeter);
                sqlInsert2 += string.Format(@"{0}{1}", delimeter, _RootEventTypeId);
                delimeter = ",";
            }

            if (LocationIdDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}LocationId", delimeter);
                // A null LocationId is written as the SQL NULL literal rather than an empty value.
                sqlInsert2 += string.Format(@"{0}{1}", delimeter, _LocationId.HasValue ? _LocationId.ToString() : "NULL");
                delimeter = ",";
            }

            if (TimestampDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}Timestamp", delimeter);
                // Invariant culture and a fixed ISO-style pattern with milliseconds keep the
                // literal independent of the thread's culture settings.
                sqlInsert2 += string.Format(@"{0}'{1}'", delimeter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimeter = ",";
            }

            if (DescriptionDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}Description", delimeter);
                string workDescription = Description;
                // Doubling each single quote keeps the text inside the quoted SQL literal, so
                // "it's" becomes 'it''s'.
                workDescription = workDescription.Replace("'", "''");
                sqlInsert2 += string.Format(@"{0}'{1}'", delimeter, workDescription);
                delimeter = ",";
            }

            if (CommentsDirty == true)
            {
                sqlInsert1 += string.Format(@"{0}Comments", delimeter);
                string workComments = Comments;
                workComments = workComments.Replace("'", "''");
                sqlInsert2 += string.Format(@"{0}'{1}'", delimeter, workComments);
                delimeter = ",";
            }


            sqlInsert += sqlInsert1 + ")";
            sqlInsert += sqlInsert2 + ")";

            return sqlInsert;
        }

        // Insert

        public InsertResults Insert(Database database)
        {
            // Flags are cleared only when the database reports at least one inserted row. The
            // _ORIG values stay as loaded, and the InsertResults is returned as ExecuteInsert gave
            // it, possibly null.
            InsertResults insertResults = null;

            string sqlInsert = CreateInsert();

            if (sqlInsert.Length > 0)
            {
                insertResults = database.ExecuteInsert(sqlInsert);
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    dirty = false;
                    RootEventIdDirty = false;
                    RootIdDirty = false;
                    RootEventTypeIdDirty = false;
                    LocationIdDirty = false;
                    TimestampDirty = false;
                    DescriptionDirty = false;
                    CommentsDirty = false;
                }
            }

            return insertResults;
        }

        // Insert
        public InsertResults Insert()
        {
            // Uses the Database stored at construction or by a Select method, and throws when
            // there is none.
            InsertResults insertResults = null;

            if (mySQLObject != null)
            {
                insertResults = this.Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }


        // CreateUpdate

        public string CreateUpdate()
        {
            // Produces an UPDATE for the flagged columns, keyed by the current RootEventId, or an
            // empty string when nothing is flagged. Example: after RootId = 7 and Description =
            // null on key 12, the result is "UPDATE RootEvent SET RootId = 7,Description = NULL
            // WHERE RootEventId = 12".
            string sqlUpdate = "";


            if (dirty == true)
            {
                // dirty is cleared here and raised again by each flagged column, so it ends true
                // only if at least one column is written. Calling this method therefore changes
                // dirty as a side effect.
                dirty = false;
                string delimeter = "";
                string colValues = "";
                sqlUpdate = "UPDATE RootEvent SET ";


                if (RootEventIdDirty == true)
                {
                    dirty = true;
                    colValues = string.Format(@"{0}RootEventId = {1}", delimeter, _RootEventId);
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (RootIdDirty == true)
                {
                    dirty = true;
                    colValues = string.Format(@"{0}RootId = {1}", delimeter, _RootId);
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (RootEventTypeIdDirty == true)
                {
                    dirty = true;
                    colValues = string.Format(@"{0}RootEventTypeId = {1}", delimeter, _RootEventTypeId);
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (LocationIdDirty == true)
                {
                    dirty = true;
                    if (_LocationId == null)
                    {
                        colValues = string.Format(@"{0}LocationId = NULL", delimeter, _LocationId);
                    }
                    else
                    {
                        colValues = string.Format(@"{0}LocationId = {1}", delimeter, _LocationId);
                    }
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (TimestampDirty == true)
                {
                    dirty = true;
                    // Constants.UNDEFINEDTIME stands for "no value" here and is written as NULL
                    // instead of a date literal.
                    if (_Timestamp == Constants.UNDEFINEDTIME)
                    {
                        colValues = string.Format(@"{0}Timestamp = NULL", delimeter, _Timestamp);
                    }
                    else
                    {
                        colValues = string.Format(@"{0}Timestamp = '{1}'", delimeter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (DescriptionDirty == true)
                {
                    dirty = true;
                    // A null string becomes NULL; otherwise quotes are doubled as in CreateInsert.
                    if (_Description == null)
                    {
                        colValues = string.Format(@"{0}Description = NULL", delimeter, _Description);
                    }
                    else
                    {
                        string workDescription = Description;
                        workDescription = workDescription.Replace("'", "''");
                        colValues = string.Format(@"{0}Description = '{1}'", delimeter, workDescription);
                    }
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                if (CommentsDirty == true)
                {
                    dirty = true;
                    if (_Comments == null)
                    {
                        colValues = string.Format(@"{0}Comments = NULL", delimeter, _Comments);
                    }
                    else
                    {
                        string workComments = Comments;
                        workComments = workComments.Replace("'", "''");
                        colValues = string.Format(@"{0}Comments = '{1}'", delimeter, workComments);
                    }
                    delimeter = ",";
                    sqlUpdate += colValues;
                }

                sqlUpdate += " WHERE ";

                // Targets the row by the current key value, not by _RootEventId_ORIG.
                colValues = string.Format(@"RootEventId = {0}", _RootEventId);

                sqlUpdate += colValues;
            }

            // No column was flagged, so no statement is returned and Update skips the database
            // call.
            if (dirty == false)
                sqlUpdate = "";

            return sqlUpdate;
        }

        // Update

        public bool Update(Database database)
        {
            // Returns true without touching the database when CreateUpdate has nothing to write.
            // Otherwise it succeeds only if at least one row changed, and only then clears every
            // flag; the _ORIG values are not refreshed.
            bool rc = true;

            string sqlUpdate = CreateUpdate();

            if (sqlUpdate.Length > 0)
            {
                rc = (database.ExecuteUpdate(sqlUpdate) > 0);
                if (rc == true)
                {
                    dirty = false;
                    RootEventIdDirty = false;
                    RootIdDirty = false;
                    RootEventTypeIdDirty = false;
                    LocationIdDirty = false;
                    TimestampDirty = false;
                    DescriptionDirty = false;
                    CommentsDirty = false;
                }
            }

            return rc;
        }

        // Update
        public bool Update()
        {
            // Uses the stored Database and throws when there is none.
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return rc;

        }

        // Update

        public bool Update(Database database, string where)
        {
            // Unlike Update(database), this compares each value with its _ORIG copy instead of
            // reading the flags, so a column set back to its loaded value is not written. where is
            // appended after a space and must include the WHERE keyword, for example "WHERE RootId
            // = 3". Flags and _ORIG values are left unchanged.
            bool rc = true;

            string colValues = "";
            string delimeter = "";

            string sqlUpdate = "UPDATE RootEvent SET ";

            if (_RootEventId != _RootEventId_ORIG)
            {
                colValues = string.Format(@"{0}RootEventId = {1}", delimeter, _RootEventId);
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_RootId != _RootId_ORIG)
            {
                colValues = string.Format(@"{0}RootId = {1}", delimeter, _RootId);
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_RootEventTypeId != _RootEventTypeId_ORIG)
            {
                colValues = string.Format(@"{0}RootEventTypeId = {1}", delimeter, _RootEventTypeId);
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_LocationId != _LocationId_ORIG)
            {
                // A null LocationId is written as NULL; any other value is written as an integer
                // literal.
                colValues = string.Format(@"{0}LocationId = {1}", delimeter, _LocationId.HasValue ? _LocationId.ToString() : "NULL");
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_Timestamp != _Timestamp_ORIG)
            {
                colValues = string.Format(@"{0}Timestamp = '{1}'", delimeter, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_Description != _Description_ORIG)
            {
                string workDescription = Description;
                workDescription = workDescription.Replace("'", "''");
                colValues = string.Format(@"{0}Description = '{1}'", delimeter, workDescription);
                delimeter = ",";
                sqlUpdate += colValues;
            }

            if (_Comments != _Comments_ORIG)
            {
                string workComments = Comments;
                workComments = workComments.Replace("'", "''");
                colValues = string.Format(@"{0}Comments = '{1}'", delimeter, workComments);
                delimeter = ",";
                sqlUpdate += colValues;
            }

            sqlUpdate += " ";
            sqlUpdate += where;

            // A non-empty delimiter means at least one column changed. Otherwise no statement runs
            // and the method returns true.
            if (delimeter.Length > 0)
            {
                rc = (database.ExecuteUpdate(sqlUpdate) > 0);
            }

            return rc;
        }


        /// <summary>
        /// Decides between insert and update by counting rows that have the current RootEventId.
        /// After an insert, a valid identity becomes both the key and its _ORIG value, so later
        /// updates and deletes target the new row. The update branch wraps the outcome in a new
        /// InsertResults built with 1 on success and 0 otherwise.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults insertResults = null;
            bool newDataItem = true;

            string sqlSelect = string.Format(@"SELECT COUNT(*) FROM RootEvent ");
            sqlSelect += " WHERE ";
            sqlSelect += string.Format(string.Format(@"RootEventId = {0} ", RootEventId));

            DataTable dataTable = database.ExecuteSelect(sqlSelect);
            if (dataTable.Rows.Count > 0)
            {
                // A count of zero, or an empty result, means the key is not in the table and the
                // object is inserted.
                newDataItem = (Convert.ToInt32(dataTable.Rows[0][0]) == 0 ? true : false);
            }

            if (newDataItem == true)
            {
                insertResults = this.Insert(database);

                if (insertResults.IdentityValid() == true)
                {
                    _RootEventId = (int)insertResults.Identity32;
                    _RootEventId_ORIG = _RootEventId;
                }

                if (insertResults != null && insertResults.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // Update(database) also returns true when nothing was flagged, so an unchanged
                // existing row still yields the success result.
                if (Update(database) == true)
                {
                    insertResults = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    insertResults = new InsertResults(0);
                }
            }

            return insertResults;
        }

        // InsertOrUpdate
        public InsertResults InsertOrUpdate()
        {
            // Uses the stored Database and throws when there is none.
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

        // CreateDelete

        public string CreateDelete()
        {
            // Deletes by the current RootEventId. The statement is never empty, so Delete always
            // runs it.
            string sqlDelete = "DELETE FROM RootEvent ";

            string colValues = "";

            sqlDelete += " WHERE ";

            colValues = string.Format(@"RootEventId = {0}", _RootEventId);

            sqlDelete += colValues;

            return sqlDelete;
        }

        // Delete

        public bool Delete(Database database)
        {
            // Returns true only when the database reports at least one deleted row, so deleting a
            // key that is no longer present returns false.
            bool rc = true;

            string sqlDelete = CreateDelete();

            if (sqlDelete.Length > 0)
            {
                rc = (database.ExecuteDelete(sqlDelete) > 0);
            }

            return rc;
        }

        // Delete
        public bool Delete()
        {
            // Uses the stored Database and throws when there is none.
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return rc;

        }

        // Delete

        public static bool Delete(Database database, string where)
        {
            // where is the condition alone, because WHERE is already in the text; this differs
            // from Update(database, where), which needs the keyword. Example: "RootId = 3" deletes
            // every event of that RootId. The result is true only when at least one row was
            // deleted.
            bool rc = true;

            string sqlDelete = string.Format("DELETE FROM RootEvent WHERE {0}", where);

            if (sqlDelete.Length > 0)
            {
                rc = (database.ExecuteDelete(sqlDelete) > 0);
            }

            return rc;
        }

        // Delete
        public bool Delete(string where)
        {
            // Runs the static overload with the stored Database and throws when there is none.
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = RootEvent.Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return rc;
        }
    }
}
