/*
 * Maps rows of the Task table to an in-memory record and builds SQL text for select, insert,
 * update and delete, which it runs through a Database object. Loading, through the DataRow
 * constructors and the Select methods, fills each column value and a matching _ORIG snapshot,
 * while property setters raise per-column dirty flags. CreateInsert and CreateUpdate emit only
 * flagged columns. Insert and Update clear the flags and re-take the snapshot once the database
 * reports affected rows. The snapshot TaskId keys UPDATE and DELETE so a changed TaskId still
 * finds its stored row, and ResetRecord rolls values back to it. Parameterless Insert, Update,
 * InsertOrUpdate and Delete use the Database stored by a constructor or Select method and throw
 * when none is stored.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System.Data;
using System.Globalization;

namespace SYTENEX.REF.Models
{
    public class Task
    {
#region Private members   
        /// <summary>
        /// Canonical column names in the order ResolveColumns expects them as a consecutive run in
        /// a query result; the DataRow constructors look each one up by these exact keys.
        /// </summary>
        private string[] ColumnNames = new string[] { "TaskId", "RootId", "ComponentTypeId", "PartId", "TaskGroupInstanceId", "PerformTime", "Quantity", "Comments", "RemoveComments" };
        /// <summary>
        /// Record-level change flag: every property setter raises it, CreateUpdate recomputes it,
        /// and ResetRecord or a successful Insert or Update clears it.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        /// <summary>
        /// Connection used by the parameterless Insert, Update, InsertOrUpdate and Delete
        /// overloads; it stays null after the default or DataRow-only constructor until a Select
        /// method assigns it.
        /// </summary>
        private Database mySQLObject;
        /// <summary>
        /// Each column has three fields: the current value, an _ORIG snapshot of the last loaded or
        /// saved value, and a per-column dirty flag. Constants.UNDEFINEDINT marks an integer that
        /// was never loaded, and CreateUpdate and CreateDelete test the TaskId snapshot against it.
        /// </summary>
        private int _TaskId = Constants.UNDEFINEDINT;
        private int _TaskId_ORIG = Constants.UNDEFINEDINT;
        private bool TaskIdDirty;
        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        private bool RootIdDirty;
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty;
        /// <summary>
        /// Nullable columns start as null, so a null snapshot means either a database NULL or a
        /// value that was never loaded.
        /// </summary>
        private int? _PartId;
        private int? _PartId_ORIG;
        private bool PartIdDirty;
        private int? _TaskGroupInstanceId;
        private int? _TaskGroupInstanceId_ORIG;
        private bool TaskGroupInstanceIdDirty;
        private DateTime? _PerformTime;
        private DateTime? _PerformTime_ORIG;
        private bool PerformTimeDirty;
        private double? _Quantity;
        private double? _Quantity_ORIG;
        private bool QuantityDirty;
        private string? _Comments;
        private string? _Comments_ORIG;
        private bool CommentsDirty;
        private string? _RemoveComments;
        private string? _RemoveComments_ORIG;
        private bool RemoveCommentsDirty;
        #endregion
        #region Public members
        public static readonly int CommentsMaxLength = -1;
        public static readonly int RemoveCommentsMaxLength = -1;
        private bool Dirty
        {
            get { return dirty; }
        }
        private bool MarkForDelete
        {
            set { markForDelete = value; }
            get { return markForDelete; }
        }

        /// <summary>
        /// Every setter marks both the record and the column dirty even when the new value equals
        /// the old one, so assigning TaskId = 5 to a record already holding 5 still puts TaskId
        /// into the next INSERT or UPDATE.
        /// </summary>
        public int TaskId
        {
            set { this._TaskId = value; dirty = true; TaskIdDirty = true; }
            get { return _TaskId; }
        }

        public int RootId
        {
            set { this._RootId = value; dirty = true; RootIdDirty = true; }
            get { return _RootId; }
        }

        public int ComponentTypeId
        {
            set { this._ComponentTypeId = value; dirty = true; ComponentTypeIdDirty = true; }
            get { return _ComponentTypeId; }
        }

        public int? PartId
        {
            set { this._PartId = value; dirty = true; PartIdDirty = true; }
            get { return _PartId; }
        }

        public int? TaskGroupInstanceId
        {
            set { this._TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; }
            get { return _TaskGroupInstanceId; }
        }

        public DateTime? PerformTime
        {
            set { this._PerformTime = value; dirty = true; PerformTimeDirty = true; }
            get { return _PerformTime; }
        }

        public double? Quantity
        {
            set { this._Quantity = value; dirty = true; QuantityDirty = true; }
            get { return _Quantity; }
        }

        public string? Comments
        {
            set { this._Comments = value.Left(-1); dirty = true; CommentsDirty = true; }
            get { return _Comments; }
        }

        public string? RemoveComments
        {
            set { this._RemoveComments = value.Left(-1); dirty = true; RemoveCommentsDirty = true; }
            get { return _RemoveComments; }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Rolls every column back to its _ORIG snapshot and clears all dirty flags, so a following
        /// CreateInsert or CreateUpdate returns an empty string. On a record built with the default
        /// constructor this restores UNDEFINEDINT for the ids and null for the rest.
        /// </summary>
        public void ResetRecord()
        {
            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;
            _RootId = _RootId_ORIG;
            RootIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;
            _PartId = _PartId_ORIG;
            PartIdDirty = false;
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;
            _PerformTime = _PerformTime_ORIG;
            PerformTimeDirty = false;
            _Quantity = _Quantity_ORIG;
            QuantityDirty = false;
            _Comments = _Comments_ORIG;
            CommentsDirty = false;
            _RemoveComments = _RemoveComments_ORIG;
            RemoveCommentsDirty = false;
            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// Maps each canonical column name to the name it has in sourceRow's table. When the table
        /// has more columns than ColumnNames, it looks for nine consecutive columns whose names
        /// start, in order, with the alias-resolved names, so a suffixed name such as TaskId1 also
        /// matches. If it finds no full run, or the table is not wider, every name maps to its
        /// alias or to itself. Either way the result holds all nine keys.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string aliasToCheck = "";
            var columnsDictionary = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0, columnCount= sourceRow.Table.Columns.Count;
                int j = 0, aliasCount = ColumnNames.Length;
                // Trace with columns [Name, TaskId, RootId, ..., RemoveComments]: Name fails
                // against TaskId while j is 0, so i moves to 1. The next nine columns each match,
                // i and j advance together, and the loop stops with j at 9.
                while(i < columnCount && j < aliasCount)
                {
                    aliasToCheck = GetAlias(aliases, ColumnNames[j]);
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(aliasToCheck))
                    {
                        columnsDictionary.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // After a partial run breaks, i is not advanced, so the failing column is
                        // tested again as a possible start of a new run against ColumnNames[0].
                        // Only a failure at j = 0 moves past a column.
                        if (j == 0) i++;
                        j = 0;
                        columnsDictionary.Clear();
                    }
                }
                // A run cut off by the end of the table leaves a partial map, which is discarded
                // so the fallback below applies.
                if (j != ColumnNames.Length)
                {
                    columnsDictionary.Clear();
                }
            }

            // Also reached when the table has nine or fewer columns. The scan is skipped and the
            // names are taken as aliases or as they are, without checking that such columns exist;
            // the constructors do that check.
            if (columnsDictionary.Count == 0)
            {//Query selected columns with no alias
                foreach (var column in ColumnNames)
                {
                    columnsDictionary.Add(column, GetAlias(aliases, column));
                }
            }

            return columnsDictionary;
        }
        /// <summary>
        /// Returns Item2 of the first pair whose Item1 equals columnName exactly, with case
        /// counting. It returns columnName unchanged when aliases is null or nothing matches.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[]? aliases, string columnName)
        {
            if (aliases != null)
            {
                var item = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = item != null ? item.Item2 : columnName;
            }

            return columnName;
        }

        #endregion
        /// <summary>
        /// Empty record: the ids are UNDEFINEDINT, the other columns null, no database is stored
        /// and nothing is dirty.
        /// </summary>
        public Task()
        {
        }
        /// <summary>
        /// Stores the database for the parameterless overloads; all columns keep their defaults.
        /// </summary>
        public Task(Database database)
        {
            this.mySQLObject = database;
        }
        /// <summary>
        /// Copies the source's current values into both the value and snapshot fields and shares
        /// its database, but sets no dirty flags. Any unsaved values in the source are therefore
        /// treated as already saved: CreateInsert returns empty and Update runs nothing until a
        /// property is set.
        /// </summary>
        public Task(Task source)
        {
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _PartId = source.PartId;
            _PartId_ORIG = _PartId;
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _PerformTime = source.PerformTime;
            _PerformTime_ORIG = _PerformTime;
            _Quantity = source.Quantity;
            _Quantity_ORIG = _Quantity;
            _Comments = source.Comments;
            _Comments_ORIG = _Comments;
            _RemoveComments = source.RemoveComments;
            _RemoveComments_ORIG = _RemoveComments;

            this.mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Fills each column from its resolved name when that column exists in the row's table; a
        /// missing column keeps its default. Each snapshot is taken right after the read, so the
        /// new record reports no changes. No database is stored, and the Select methods assign one
        /// afterwards.
        /// </summary>
        public Task(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            var columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                columns.TryGetValue("TaskId", out columnName);
                // DataColumnCollection's string indexer returns null for an unknown name, which is
                // how absent columns are skipped.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Non-nullable Field<int> cannot map a DBNull value, while the nullable reads
                    // below turn DBNull into null.
                    _TaskId = sourceRow.Field<int>(columnName);
                }
                _TaskId_ORIG = _TaskId;
                columns.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = sourceRow.Field<int>(columnName);
                }
                _RootId_ORIG = _RootId;
                columns.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                columns.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartId = sourceRow.Field<int?>(columnName);
                }
                _PartId_ORIG = _PartId;
                columns.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columns.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PerformTime = sourceRow.Field<DateTime?>(columnName);
                }
                _PerformTime_ORIG = _PerformTime;
                columns.TryGetValue("Quantity", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Quantity = sourceRow.Field<double?>(columnName);
                }
                _Quantity_ORIG = _Quantity;
                columns.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Comments = sourceRow.Field<string>(columnName);
                }
                _Comments_ORIG = _Comments;
                columns.TryGetValue("RemoveComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveComments = sourceRow.Field<string>(columnName);
                }
                _RemoveComments_ORIG = _RemoveComments;
            }
        }
        /// <summary>
        /// Same mapping as the DataRow constructor, but it also keeps the given database for the
        /// parameterless overloads.
        /// </summary>
        public Task(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            var columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                this.mySQLObject = database;

                columns.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskId = sourceRow.Field<int>(columnName);
                }
                _TaskId_ORIG = _TaskId;
                columns.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = sourceRow.Field<int>(columnName);
                }
                _RootId_ORIG = _RootId;
                columns.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                columns.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartId = sourceRow.Field<int?>(columnName);
                }
                _PartId_ORIG = _PartId;
                columns.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columns.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PerformTime = sourceRow.Field<DateTime?>(columnName);
                }
                _PerformTime_ORIG = _PerformTime;
                columns.TryGetValue("Quantity", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Quantity = sourceRow.Field<double?>(columnName);
                }
                _Quantity_ORIG = _Quantity;
                columns.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Comments = sourceRow.Field<string>(columnName);
                }
                _Comments_ORIG = _Comments;
                columns.TryGetValue("RemoveComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveComments = sourceRow.Field<string>(columnName);
                }
                _RemoveComments_ORIG = _RemoveComments;
            }
        }
        /// <summary>
        /// Returns the first row whose TaskId equals the argument, with the database attached, or
        /// null when no row matches. The id goes into the SQL text as a formatted integer.
        /// </summary>
        public static Task? SelectOne(Database database, int TaskId)
        {
            Task? task = null;
            string query = "SELECT * FROM Task WHERE ";
            query += string.Format("TaskId = {0}", TaskId);

            DataTable data = database.ExecuteSelect(query);
            if (data.Rows.Count > 0)
            {
                task = new Task(data.Rows[0]);
                task.mySQLObject = database;
            }
            return task;
        }
        /// <summary>
        /// Loads the row holding the highest TaskId through a subquery, and returns null on an
        /// empty table.
        /// </summary>
        public static Task? SelectMax(Database database)
        {
            Task? stem = null;
            string query = "SELECT * FROM Task WHERE TaskId = (SELECT MAX(TaskId) FROM Task) ";

            DataTable data = database.ExecuteSelect(query);
            if (data.Rows.Count > 0)
            {
                stem = new Task(data.Rows[0]);
                stem.mySQLObject = database;
            }
            return stem;
        }
        /// <summary>
        /// where and orderBy are placed verbatim after WHERE and ORDER BY, so they must be SQL
        /// fragments without those keywords. A rowCount of zero or less means no TOP limit.
        /// Example: where "RootId = 3", orderBy "PerformTime" and rowCount 10 give SELECT TOP 10 *
        /// FROM Task WHERE RootId = 3 ORDER BY PerformTime.
        /// </summary>
        public static List<Task> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var list = new List<Task>();
            string query = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    query = string.Format("SELECT TOP {0} * FROM Task WHERE {1}", rowCount, where);
                }
                else
                {
                    query = string.Format("SELECT TOP {0} * FROM Task", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    query = string.Format("SELECT * FROM Task WHERE {0}", where);
                }
                else
                {
                    query = string.Format("SELECT * FROM Task");
                }
            }

            if (orderBy.Length > 0)
            {
                query += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable data = database.ExecuteSelect(query);
            // Each record gets the database so its parameterless Update, Delete and Insert
            // overloads work without another argument.
            foreach (DataRow row in data.Rows)
            {
                Task task = new Task(row);
                task.mySQLObject = database;
                list.Add(task);
            }
            return list;
        }
        /// <summary>
        /// Keys the loaded records by TaskId; ToDictionary throws if two loaded rows share a
        /// TaskId.
        /// </summary>
        public static Dictionary<int, Task> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var list = SelectMany(database, where, orderBy, rowCount);
            return list.ToDictionary(z => z.TaskId, z => z);
        }
        /// <summary>
        /// Lists only columns whose dirty flag is set, so columns never assigned through a property
        /// are left out of the statement. Example: after RootId = 5 and Quantity = 2.5 it yields
        /// INSERT INTO Task(RootId,Quantity) VALUES (5,2.5). Returns an empty string when no column
        /// is dirty.
        /// </summary>
        public string CreateInsert()
        {
            string query = "INSERT INTO Task";
            string fields = "(";
            string values = " VALUES (";
            string delimiter = "";

            if (TaskIdDirty)
            {
                fields += string.Format("{0}TaskId", delimiter);
                values += string.Format("{0}{1}", delimiter, _TaskId);
                delimiter = ",";
            }
            if (RootIdDirty)
            {
                fields += string.Format("{0}RootId", delimiter);
                values += string.Format("{0}{1}", delimiter, _RootId);
                delimiter = ",";
            }
            if (ComponentTypeIdDirty)
            {
                fields += string.Format("{0}ComponentTypeId", delimiter);
                values += string.Format("{0}{1}", delimiter, _ComponentTypeId);
                delimiter = ",";
            }
            if (PartIdDirty)
            {
                fields += string.Format("{0}PartId", delimiter);
                if (_PartId == null)
                {
                    values += string.Format("{0}null", delimiter);
                }
                else
                {
                    values += string.Format("{0}{1}", delimiter, _PartId);
                }
                delimiter = ",";
            }
            if (TaskGroupInstanceIdDirty)
            {
                fields += string.Format("{0}TaskGroupInstanceId", delimiter);
                if (_TaskGroupInstanceId == null)
                {
                    values += string.Format("{0}null", delimiter);
                }
                else
                {
                    values += string.Format("{0}{1}", delimiter, _TaskGroupInstanceId);
                }
                delimiter = ",";
            }
            if (PerformTimeDirty)
            {
                fields += string.Format("{0}PerformTime", delimiter);
                if (_PerformTime == null)
                {
                    values += string.Format("{0}null", delimiter);
                }
                else
                {
                    // Dates are written as quoted ISO-style text with milliseconds in the
                    // invariant culture, so the text does not depend on the machine's regional
                    // settings.
                    values += string.Format("{0}'{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }
            if (QuantityDirty)
            {
                fields += string.Format("{0}Quantity", delimiter);
                if (_Quantity == null)
                {
                    values += string.Format("{0}null", delimiter);
                }
                else
                {
                    // The invariant culture keeps the decimal separator a period, giving 2.5
                    // rather than 2,5.
                    values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _Quantity);
                }
                delimiter = ",";
            }
            if (CommentsDirty)
            {
                fields += string.Format("{0}Comments", delimiter);
                // This local hides the field of the same name and reads the value through the
                // property.
                string _Comments = Comments;
                // Single quotes are doubled, so it's becomes 'it''s' inside the SQL literal, and a
                // null string becomes the keyword null.
                _Comments = _Comments?.Replace("'", "''");
                values += _Comments == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, _Comments);
                delimiter = ",";
            }
            if (RemoveCommentsDirty)
            {
                fields += string.Format("{0}RemoveComments", delimiter);
                string _RemoveComments = RemoveComments;
                _RemoveComments = _RemoveComments?.Replace("'", "''");
                values += _RemoveComments == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, _RemoveComments);
                delimiter = ",";
            }
            query += fields + ")";
            query += values + ")";
            // The delimiter is still empty only when no column was appended, which means there is
            // nothing to insert.
            return delimiter.Length > 0 ? query : "";
        }
        /// <summary>
        /// Runs CreateInsert. When the database reports at least one affected row, it clears every
        /// dirty flag and snapshots the current values so later updates compare against what was
        /// inserted. rc stays null when there was nothing to insert, and the flags stay set when no
        /// row was affected. The generated identity is not read here; InsertOrUpdate reads it.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults? rc = null;
            string sqlCmd;

            sqlCmd = CreateInsert();
            if (sqlCmd.Length > 0)
            {
                rc = database.ExecuteInsert(sqlCmd);
                if (rc != null)
                {
                    if (rc.RowCount > 0)
                    {
                        dirty = false;
                        TaskIdDirty = false;
                        RootIdDirty = false;
                        ComponentTypeIdDirty = false;
                        PartIdDirty = false;
                        TaskGroupInstanceIdDirty = false;
                        PerformTimeDirty = false;
                        QuantityDirty = false;
                        CommentsDirty = false;
                        RemoveCommentsDirty = false;
                        _TaskId_ORIG = _TaskId;
                        _RootId_ORIG = _RootId;
                        _ComponentTypeId_ORIG = _ComponentTypeId;
                        _PartId_ORIG = _PartId;
                        _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                        _PerformTime_ORIG = _PerformTime;
                        _Quantity_ORIG = _Quantity;
                        _Comments_ORIG = _Comments;
                        _RemoveComments_ORIG = _RemoveComments;
                    }
                }
            }

            return rc;
        }
        /// <summary>
        /// Throws when no database was stored by a constructor or Select method.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults? rc = null;

            if (mySQLObject != null)
            {
                rc = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return rc;
        }
        /// <summary>
        /// dirty is set to false and raised again by each dirty column, so it ends true only when
        /// at least one column flag is set; otherwise the query is discarded. Calling this
        /// therefore recomputes the record flag. Example: with RootId set to 8 on a record loaded
        /// with TaskId 7, it yields UPDATE Task SET RootId = 8 WHERE TaskId = 7.
        /// </summary>
        public string CreateUpdate()
        {
            string query = "";
            if (dirty)
            {
                dirty = false;
                string delimiter = "";
                string fields = "";
                query = "UPDATE Task SET ";
                if (TaskIdDirty)
                {
                    dirty = true;
                    fields = string.Format("{0}TaskId = {1}", delimiter, _TaskId);
                    delimiter = ",";
                    query += fields;
                }
                if (RootIdDirty)
                {
                    dirty = true;
                    fields = string.Format("{0}RootId = {1}", delimiter, _RootId);
                    delimiter = ",";
                    query += fields;
                }
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    fields = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                    delimiter = ",";
                    query += fields;
                }
                if (PartIdDirty)
                {
                    dirty = true;
                    if (_PartId == null)
                    {
                        fields = string.Format("{0}PartId = NULL", delimiter, _PartId);
                    }
                    else
                    {
                        fields = string.Format("{0}PartId = {1}", delimiter, _PartId);
                    }
                    delimiter = ",";
                    query += fields;
                }
                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    if (_TaskGroupInstanceId == null)
                    {
                        fields = string.Format("{0}TaskGroupInstanceId = NULL", delimiter, _TaskGroupInstanceId);
                    }
                    else
                    {
                        fields = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId);
                    }
                    delimiter = ",";
                    query += fields;
                }
                if (PerformTimeDirty)
                {
                    dirty = true;
                    if (_PerformTime == null)
                    {
                        fields = string.Format("{0}PerformTime = NULL", delimiter, _PerformTime);
                    }
                    else
                    {
                        fields = string.Format("{0}PerformTime = '{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    query += fields;
                }
                if (QuantityDirty)
                {
                    dirty = true;
                    if (_Quantity == null)
                    {
                        fields = string.Format("{0}Quantity = NULL", delimiter, _Quantity);
                    }
                    else
                    {
                        fields = string.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delimiter, _Quantity);
                    }
                    delimiter = ",";
                    query += fields;
                }
                if (CommentsDirty)
                {
                    dirty = true;
                    if (_Comments == null)
                    {
                        fields = string.Format("{0}Comments = NULL", delimiter, _Comments);
                    }
                    else
                    {
                        string txtComments = Comments;
                        // This branch runs only for a non-null value, so Replace is called on a
                        // real string; the doubled quotes keep the literal intact.
                        txtComments = txtComments.Replace("'", "''");
                        fields = string.Format("{0}Comments = '{1}'", delimiter, txtComments);
                    }
                    delimiter = ",";
                    query += fields;
                }
                if (RemoveCommentsDirty)
                {
                    dirty = true;
                    if (_RemoveComments == null)
                    {
                        fields = string.Format("{0}RemoveComments = NULL", delimiter, _RemoveComments);
                    }
                    else
                    {
                        string txtRemoveComments = RemoveComments;
                        txtRemoveComments = txtRemoveComments.Replace("'", "''");
                        fields = string.Format("{0}RemoveComments = '{1}'", delimiter, txtRemoveComments);
                    }
                    delimiter = ",";
                    query += fields;
                }

                query += " WHERE ";
                // The key comes from the snapshot so a changed TaskId is still matched against its
                // stored row: a record loaded as 7 and set to 9 gives SET TaskId = 9 WHERE TaskId
                // = 7. A record never loaded or saved has UNDEFINEDINT there and falls back to its
                // current TaskId.
                fields = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
                query += fields;
            }

            if (dirty == false)
            {
                query = "";
            }
            return query;
        }
        /// <summary>
        /// Returns true without touching the database when there is nothing to update. On at least
        /// one affected row it clears the flags and snapshots the current values, so the next
        /// CreateUpdate keys on the new TaskId. On zero rows it returns false and keeps the flags,
        /// so a later call sends the same changes.
        /// </summary>
        public bool Update(Database database)
        {
            bool rc = true;
            string query = CreateUpdate();

            if (query.Length > 0)
            {
                rc = (database.ExecuteUpdate(query) > 0);
                if (rc)
                {
                    dirty = false;
                    TaskIdDirty = false;
                    RootIdDirty = false;
                    ComponentTypeIdDirty = false;
                    PartIdDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    PerformTimeDirty = false;
                    QuantityDirty = false;
                    CommentsDirty = false;
                    RemoveCommentsDirty = false;
                    _TaskId_ORIG = _TaskId;
                    _RootId_ORIG = _RootId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _PartId_ORIG = _PartId;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _PerformTime_ORIG = _PerformTime;
                    _Quantity_ORIG = _Quantity;
                    _Comments_ORIG = _Comments;
                    _RemoveComments_ORIG = _RemoveComments;
                }
            }

            return rc;
        }
        /// <summary>
        /// Throws when no database was stored.
        /// </summary>
        public bool Update()
        {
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
        /// <summary>
        /// Ignores the dirty flags and writes every column whose current value differs from its
        /// snapshot. where is appended after a single space with no WHERE keyword, so the caller
        /// supplies the whole clause, such as "WHERE RootId = 3". Flags and snapshots are left
        /// unchanged, and the method returns true when no column differs.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool rc = true;
            string delimiter = "";
            string fields = "";

            string query = "UPDATE Task SET ";

            if (_TaskId != _TaskId_ORIG)
            {
                fields = string.Format("{0}TaskId = {1}", delimiter, _TaskId);
                delimiter = ",";
                query += fields;
            }
            if (_RootId != _RootId_ORIG)
            {
                fields = string.Format("{0}RootId = {1}", delimiter, _RootId);
                delimiter = ",";
                query += fields;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                fields = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                delimiter = ",";
                query += fields;
            }
            // Nullable comparisons are lifted: null against null counts as unchanged, and null
            // against a value counts as changed.
            if (_PartId != _PartId_ORIG)
            {
                fields = _PartId == null ? string.Format("{0}PartId = NULL", delimiter) : string.Format("{0}PartId = {1}", delimiter, _PartId);
                delimiter = ",";
                query += fields;
            }
            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                fields = _TaskGroupInstanceId == null ? string.Format("{0}TaskGroupInstanceId = NULL", delimiter) : string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId);
                delimiter = ",";
                query += fields;
            }
            if (_PerformTime != _PerformTime_ORIG)
            {
                fields = _PerformTime == null ? string.Format("{0}PerformTime = NULL", delimiter) : string.Format("{0}PerformTime = '{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
                query += fields;
            }
            if (_Quantity != _Quantity_ORIG)
            {
                fields = _Quantity == null ? string.Format("{0}Quantity = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delimiter, _Quantity);
                delimiter = ",";
                query += fields;
            }
            // String inequality compares content, not references, so an equal string assigned
            // again is not written.
            if (_Comments != _Comments_ORIG)
            {
                string txtComments = Comments;
                txtComments = txtComments?.Replace("'", "''");
                fields = txtComments == null ? string.Format("{0}Comments = NULL", delimiter) : string.Format("{0}Comments = '{1}'", delimiter, txtComments);
                delimiter = ",";
                query += fields;
            }
            if (_RemoveComments != _RemoveComments_ORIG)
            {
                string txtRemoveComments = RemoveComments;
                txtRemoveComments = txtRemoveComments?.Replace("'", "''");
                fields = txtRemoveComments == null ? string.Format("{0}RemoveComments = NULL", delimiter) : string.Format("{0}RemoveComments = '{1}'", delimiter, txtRemoveComments);
                delimiter = ",";
                query += fields;
            }

            query += " ";
            query += where;

            // A non-empty delimiter means at least one SET clause was added; without one the
            // statement would have nothing to set, so it is not run.
            if (delimiter.Length > 0)
            {
                rc = (database.ExecuteUpdate(query) > 0);
            }
            return rc;
        }
        /// <summary>
        /// Counts rows with the current TaskId. Zero, or an empty result, leads to Insert;
        /// otherwise it calls Update, which keys on the snapshot TaskId. Success of an update is
        /// reported as InsertResults(1), including when nothing was dirty, and failure as
        /// InsertResults(0).
        /// </summary>
        public InsertResults? InsertOrUpdate(Database database)
        {
            InsertResults? rc = null;
            bool checkInsert = true;

            string query = string.Format("SELECT COUNT(*) FROM Task ");
            query += " WHERE ";
            query += string.Format(string.Format("TaskId = {0} ", TaskId));

            DataTable dt = database.ExecuteSelect(query);
            if (dt.Rows.Count > 0)
            {
                // COUNT(*) returns a single row; Convert.ToInt32 accepts whichever numeric type
                // its first cell holds.
                checkInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
            }


            if (checkInsert)
            { // Insert Record
                rc = this.Insert(database);
                if (rc != null && rc.IdentityValid())
                {
                    // The key assigned by the database replaces whatever TaskId was sent, and the
                    // snapshot follows, so later Update and Delete calls target the inserted row.
                    _TaskId = rc.Identity32.Value;
                    _TaskId_ORIG = _TaskId;
                }
                if (rc != null)
                {
                    if (rc.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else
            {  // Update Record
                if (Update(database))
                {
                    rc = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    rc = new InsertResults(0);
                }
            }
            return rc;
        }
        /// <summary>
        /// Throws when no database was stored.
        /// </summary>
        public InsertResults? InsertOrUpdate()
        {
            InsertResults? rc = null;

            if (mySQLObject != null)
            {
                rc = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return rc;
        }
        /// <summary>
        /// Always returns a statement. The key uses the snapshot TaskId when one was loaded or
        /// saved and the current TaskId otherwise, as in CreateUpdate.
        /// </summary>
        public string CreateDelete()
        {
            string query = "DELETE FROM Task ";
            string where = "";

            query += " WHERE ";
            where = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
            query += where;

            return query;
        }
        /// <summary>
        /// Reports whether at least one row was deleted; the in-memory values, snapshots and flags
        /// are left as they were.
        /// </summary>
        public bool Delete(Database database)
        {
            bool rc = true;
            string query = CreateDelete();

            if (query.Length > 0)
            {
                rc = (database.ExecuteDelete(query) > 0);
            }
            return rc;
        }
        /// <summary>
        /// Throws when no database was stored.
        /// </summary>
        public bool Delete()
        {
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return rc;
        }
        /// <summary>
        /// Unlike Update(Database, string), this adds the WHERE keyword itself, so where holds only
        /// the condition, such as "RootId = 3". Returns true when at least one row was removed.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool rc = true;
            string query = string.Format("DELETE FROM Task WHERE {0}", where);

            if (query.Length > 0)
            {
                rc = (database.ExecuteDelete(query) > 0);
            }
            return rc;
        }
        /// <summary>
        /// Throws when no database was stored; otherwise it passes where to the static overload.
        /// </summary>
        public bool Delete(string where)
        {
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return rc;
        }
    }
}
