/*
 * Maps rows of vTask to an object and back, building SQL text by string formatting and running it
 * through a CommonLibrary Database object. Each column is held three ways: a current value, an
 * _ORIG snapshot taken when the record is loaded, copied or saved, and a per-column dirty flag
 * that every property setter raises. Rows come in through SelectOne and SelectMany, which use the
 * DataRow constructor and ResolveColumns to find each column, possibly under an alias or inside a
 * wider joined result. CreateInsert and CreateUpdate emit only flagged columns, while
 * Update(database, where) instead compares current values with the snapshots. Successful Insert
 * and UpdateNoWhereClause calls clear the flags and re-take the snapshots, and ResetRecord rolls
 * current values back to them.
 */
using System;
using System.Collections.Generic;
using CommonLibrary;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Holds one row. The parameterless instance methods Insert, UpdateNoWhereClause,
    /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string) run against the Database
    /// stored in mySQLObject and throw when none was supplied, so create the object through a
    /// constructor or select method that sets it.
    /// </summary>
    public class vTask
    {
        public static readonly int CommentsMaxLength = -1;
        public static readonly int RemoveCommentsMaxLength = -1;
        public static readonly int PartMaxLength = -1;
        public static readonly int TaskGroupInstanceMaxLength = -1;
        public static readonly int WorkersMaxLength = -1;

        /// <summary>
        /// The order matters: ResolveColumns looks for a run of result columns in exactly this
        /// sequence, and each entry is also the key the DataRow constructors pass to TryGetValue,
        /// so a name added here needs a matching block in both constructors.
        /// </summary>
        private string[] ColumnNames = { "TaskId", "RootId", "ComponentTypeId", "TaskGroupInstanceId", "PerformTime", "PartId", "Comments", "Quantity", "RemoveComments", "IsRepair", "Part", "TaskGroupInstance", "Workers" };

        /// <summary>
        /// Record-level change flag, set by any property setter alongside the per-column flag;
        /// CreateUpdate recomputes it from the per-column flags and returns an empty statement when
        /// none is set.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Cleared by ResetRecord and reachable only through the private MarkForDelete property.
        /// </summary>
        private bool markForDelete;

        /// <summary>
        /// Database used by the parameterless wrapper methods; set by the Database constructors,
        /// the copy constructor, and SelectOne and SelectMany after they build each object.
        /// </summary>
        private Database mySQLObject;
        /// <summary>
        /// Every column follows the same pattern: current value, _ORIG snapshot, and a flag. TaskId
        /// starts at Constants.UNDEFINEDINT and keeps it when the source row has no matching
        /// column; the nullable columns start as null instead.
        /// </summary>
        private int _TaskId = Constants.UNDEFINEDINT;
        private int _TaskId_ORIG = Constants.UNDEFINEDINT;
        private bool TaskIdDirty;
        private int? _RootId;
        private int? _RootId_ORIG;
        private bool RootIdDirty;
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty;
        private int? _TaskGroupInstanceId;
        private int? _TaskGroupInstanceId_ORIG;
        private bool TaskGroupInstanceIdDirty;
        private DateTime? _PerformTime;
        private DateTime? _PerformTime_ORIG;
        private bool PerformTimeDirty;
        private int? _PartId;
        private int? _PartId_ORIG;
        private bool PartIdDirty;
        private string _Comments;
        private string _Comments_ORIG;
        private bool CommentsDirty;
        private double? _Quantity;
        private double? _Quantity_ORIG;
        private bool QuantityDirty;
        private string _RemoveComments;
        private string _RemoveComments_ORIG;
        private bool RemoveCommentsDirty;
        private bool? _IsRepair;
        private bool? _IsRepair_ORIG;
        private bool IsRepairDirty;
        private string _Part;
        private string _Part_ORIG;
        private bool PartDirty;
        private string _TaskGroupInstance;
        private string _TaskGroupInstance_ORIG;
        private bool TaskGroupInstanceDirty;
        private string _Workers;
        private string _Workers_ORIG;
        private bool WorkersDirty;
        /// <summary>
        /// Private read-only view of the record-level flag; nothing outside the class can read it.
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

        /// <summary>
        /// The setter raises both flags even when the new value equals the old one, so reassigning
        /// the same number still puts TaskId into the next CreateInsert or CreateUpdate statement.
        /// </summary>
        public int TaskId
        {
            get { return _TaskId; }
            set { _TaskId = value; dirty = true; TaskIdDirty = true; }
        }
        public int? RootId
        {
            get { return _RootId; }
            set { _RootId = value; dirty = true; RootIdDirty = true; }
        }
        public int ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set { _ComponentTypeId = value; dirty = true; ComponentTypeIdDirty = true; }
        }
        public int? TaskGroupInstanceId
        {
            get { return _TaskGroupInstanceId; }
            set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; }
        }
        public DateTime? PerformTime
        {
            get { return _PerformTime; }
            set { _PerformTime = value; dirty = true; PerformTimeDirty = true; }
        }
        public int? PartId
        {
            get { return _PartId; }
            set { _PartId = value; dirty = true; PartIdDirty = true; }
        }
        /// <summary>
        /// String setters store the result of StringExtention.Left(value, -1) rather than value
        /// itself, while values loaded from a DataRow bypass that call because the constructors
        /// write the backing fields directly.
        /// </summary>
        public string Comments
        {
            get { return _Comments; }
            set { _Comments = StringExtention.Left(value, -1); dirty = true; CommentsDirty = true; }
        }
        public double? Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; dirty = true; QuantityDirty = true; }
        }
        public string RemoveComments
        {
            get { return _RemoveComments; }
            set { _RemoveComments = StringExtention.Left(value, -1); dirty = true; RemoveCommentsDirty = true; }
        }
        public bool? IsRepair
        {
            get { return _IsRepair; }
            set { _IsRepair = value; dirty = true; IsRepairDirty = true; }
        }
        public string Part
        {
            get { return _Part; }
            set { _Part = StringExtention.Left(value, -1); dirty = true; PartDirty = true; }
        }
        public string TaskGroupInstance
        {
            get { return _TaskGroupInstance; }
            set { _TaskGroupInstance = StringExtention.Left(value, -1); dirty = true; TaskGroupInstanceDirty = true; }
        }
        public string Workers
        {
            get { return _Workers; }
            set { _Workers = StringExtention.Left(value, -1); dirty = true; WorkersDirty = true; }
        }

        //Reset the record to its original data
        public void ResetRecord()
        {
            // The originals are the values from the last DataRow load, copy, or successful Insert
            // or UpdateNoWhereClause; for an object built with a parameterless or Database-only
            // constructor they are the field initialisers, so TaskId and ComponentTypeId return to
            // Constants.UNDEFINEDINT and every nullable column to null.
            _TaskId = _TaskId_ORIG; TaskIdDirty = false;
            _RootId = _RootId_ORIG; RootIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG; ComponentTypeIdDirty = false;
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG; TaskGroupInstanceIdDirty = false;
            _PerformTime = _PerformTime_ORIG; PerformTimeDirty = false;
            _PartId = _PartId_ORIG; PartIdDirty = false;
            _Comments = _Comments_ORIG; CommentsDirty = false;
            _Quantity = _Quantity_ORIG; QuantityDirty = false;
            _RemoveComments = _RemoveComments_ORIG; RemoveCommentsDirty = false;
            _IsRepair = _IsRepair_ORIG; IsRepairDirty = false;
            _Part = _Part_ORIG; PartDirty = false;
            _TaskGroupInstance = _TaskGroupInstance_ORIG; TaskGroupInstanceDirty = false;
            _Workers = _Workers_ORIG; WorkersDirty = false;

            dirty = false;
            // Also withdraws any pending delete mark, so after this call the object carries no
            // pending change of any kind.
            markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each name in ColumnNames to the actual column name in sourceRow's
        /// table. It first tries to find all thirteen columns as one contiguous run inside a wider
        /// result, matching by prefix and honouring aliases; if that fails it maps each name to its
        /// alias, or to itself when there is no alias. The map always has all thirteen keys, which
        /// the constructors rely on when they call TryGetValue.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            Dictionary<string, string> columnMap = new Dictionary<string, string>();
            string colName = "";


            // The run search only happens when the table has strictly more columns than
            // ColumnNames; a table with exactly thirteen columns, or fewer, goes straight to the
            // direct name mapping below.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0;
                int k = sourceRow.Table.Columns.Count;
                int j = 0;
                int l = ColumnNames.Length;
                // i walks the table's columns and j walks ColumnNames. For example, with table
                // columns Extra, TaskId, RootId and so on through Workers: i=0 fails at j=0 so i
                // moves to 1, then the thirteen names match in order and the loop stops with j=13.
                while (i < k && j < l)
                {
                    colName = GetAlias(aliases, ColumnNames[j]);
                    // A prefix test, so a result column named TaskId1 is accepted for TaskId; with
                    // aliases the expected prefix is the alias, not the ColumnNames entry.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(colName))
                    {
                        columnMap.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // When the very first expected name fails, the column is skipped. When a
                        // later name fails, i is not advanced, so the same column is retested as a
                        // possible start of a new run with j back at 0, and the partial map is
                        // discarded.
                        if (j == 0) i++;
                        j = 0;
                        columnMap.Clear();
                    }
                }

                // The loop can also end because the columns ran out before all thirteen matched; a
                // partial run is thrown away so the fallback below builds a complete map instead.
                if (j != ColumnNames.Length)
                {
                    columnMap.Clear();
                }
            }

            // Fallback: each ColumnNames entry maps to its alias, or to itself, without checking
            // that the table has such a column; the constructors check that separately.
            if (columnMap.Count == 0)
            {
                foreach (string c in ColumnNames)
                {
                    columnMap.Add(c, GetAlias(aliases, c));
                }
            }

            return columnMap;
        }

        /// <summary>
        /// Returns the second item of the first tuple whose first item equals columnName exactly
        /// (ordinal, case-sensitive), or columnName unchanged when aliases is null or holds no such
        /// tuple.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            //look up the aliases
            if (aliases != null)
            {
                // match the alias
                Tuple<string, string> aliasTuple = Array.Find(aliases, x => x.Item1 == columnName);
                // Array.Find returns the default for the element type, null here, when nothing
                // matches.
                if (aliasTuple != null)
                {
                    columnName = aliasTuple.Item2;
                }
            }

            return columnName;
        }

        /// <summary>
        /// Leaves every column at its field initialiser with all flags clear and no Database, so
        /// the parameterless save methods throw until one is set through another path.
        /// </summary>
        public vTask()
        {
        }

        /// <summary>
        /// Same empty state as the parameterless constructor, but with a Database so Insert() and
        /// the other wrappers can run.
        /// </summary>
        public vTask(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies the source's current values, not its snapshots, and makes them this object's
        /// originals with every flag clear, so the copy starts clean even when the source had
        /// unsaved edits. Reference-type members end up referring to the same objects as the
        /// source.
        /// </summary>
        public vTask(vTask source)
        {
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _PerformTime = source.PerformTime;
            _PerformTime_ORIG = _PerformTime;
            _PartId = source.PartId;
            _PartId_ORIG = _PartId;
            _Comments = source.Comments;
            _Comments_ORIG = _Comments;
            _Quantity = source.Quantity;
            _Quantity_ORIG = _Quantity;
            _RemoveComments = source.RemoveComments;
            _RemoveComments_ORIG = _RemoveComments;
            _IsRepair = source.IsRepair;
            _IsRepair_ORIG = _IsRepair;
            _Part = source.Part;
            _Part_ORIG = _Part;
            _TaskGroupInstance = source.TaskGroupInstance;
            _TaskGroupInstance_ORIG = _TaskGroupInstance;
            _Workers = source.Workers;
            _Workers_ORIG = _Workers;

            // The copy shares the source's Database object rather than getting its own.
            mySQLObject = source.mySQLObject;
        }

        //Create a new object initialized from a DataRow and column aliases - or use the defaults
        public vTask(DataRow sourceRow,
                           params Tuple<string, string>[] aliases)

        {
            string colName = "";
            // ResolveColumns always yields all thirteen keys, so every TryGetValue below finds an
            // entry, though the named column may still be absent from the table.
            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
                //Try to get the data value from the source
                columnMap.TryGetValue("TaskId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // Field<int> throws on a DBNull value, so a present TaskId column must be
                    // non-null in every row; an absent column leaves Constants.UNDEFINEDINT in
                    // place.
                    _TaskId = sourceRow.Field<int>(colName);
                }
                // Snapshotting right after the load leaves the object clean: flags stay false, so
                // a plain Insert or CreateUpdate on an unmodified loaded row produces an empty
                // statement.
                _TaskId_ORIG = TaskId;

                //Try to get the data value from the source
                columnMap.TryGetValue("RootId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // The nullable Field overloads turn DBNull into null, so these columns accept
                    // empty values where TaskId and ComponentTypeId do not.
                    _RootId = sourceRow.Field<int?>(colName);
                }
                _RootId_ORIG = RootId;

                //Try to get the data value from the source
                columnMap.TryGetValue("ComponentTypeId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // Same rule as TaskId: a present ComponentTypeId column must hold a value in
                    // every row.
                    _ComponentTypeId = sourceRow.Field<int>(colName);
                }
                _ComponentTypeId_ORIG = ComponentTypeId;

                //Try to get the data value from the source
                columnMap.TryGetValue("TaskGroupInstanceId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(colName);
                }
                _TaskGroupInstanceId_ORIG = TaskGroupInstanceId;

                //Try to get the data value from the source
                columnMap.TryGetValue("PerformTime", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PerformTime = sourceRow.Field<DateTime?>(colName);
                }
                _PerformTime_ORIG = PerformTime;

                //Try to get the data value from the source
                columnMap.TryGetValue("PartId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PartId = sourceRow.Field<int?>(colName);
                }
                _PartId_ORIG = PartId;

                //Try to get the data value from the source
                columnMap.TryGetValue("Comments", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // Strings are stored as read, without passing through the Comments setter and
                    // its StringExtention.Left call.
                    _Comments = sourceRow.Field<string>(colName);
                }
                _Comments_ORIG = Comments;

                //Try to get the data value from the source
                columnMap.TryGetValue("Quantity", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // Field<double?> requires the column's runtime type to be double; another
                    // numeric type in the result would fail the cast.
                    _Quantity = sourceRow.Field<double?>(colName);
                }
                _Quantity_ORIG = Quantity;

                //Try to get the data value from the source
                columnMap.TryGetValue("RemoveComments", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveComments = sourceRow.Field<string>(colName);
                }
                _RemoveComments_ORIG = RemoveComments;

                //Try to get the data value from the source
                columnMap.TryGetValue("IsRepair", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // IsRepair must arrive as a boolean column for this cast to succeed.
                    _IsRepair = sourceRow.Field<bool?>(colName);
                }
                _IsRepair_ORIG = IsRepair;

                //Try to get the data value from the source
                columnMap.TryGetValue("Part", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Part = sourceRow.Field<string>(colName);
                }
                _Part_ORIG = Part;

                //Try to get the data value from the source
                columnMap.TryGetValue("TaskGroupInstance", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskGroupInstance = sourceRow.Field<string>(colName);
                }
                _TaskGroupInstance_ORIG = TaskGroupInstance;

                //Try to get the data value from the source
                columnMap.TryGetValue("Workers", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Workers = sourceRow.Field<string>(colName);
                }
                _Workers_ORIG = Workers;

            }
        } //End vTask Constructor


        /// <summary>
        /// Identical load logic to the DataRow constructor above, plus storing the Database so the
        /// parameterless save methods work on the result.
        /// </summary>
        public vTask(Database database,
                           DataRow sourceRow,
                           params Tuple<string, string>[] aliases)

        {
            string colName = "";
            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
                // The Database is assigned inside the null check, before any column is read.
                mySQLObject = database;
                //Try to get the data value from the source
                columnMap.TryGetValue("TaskId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskId = sourceRow.Field<int>(colName);
                }
                _TaskId_ORIG = TaskId;

                //Try to get the data value from the source
                columnMap.TryGetValue("RootId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RootId = sourceRow.Field<int?>(colName);
                }
                _RootId_ORIG = RootId;

                //Try to get the data value from the source
                columnMap.TryGetValue("ComponentTypeId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(colName);
                }
                _ComponentTypeId_ORIG = ComponentTypeId;

                //Try to get the data value from the source
                columnMap.TryGetValue("TaskGroupInstanceId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(colName);
                }
                _TaskGroupInstanceId_ORIG = TaskGroupInstanceId;

                //Try to get the data value from the source
                columnMap.TryGetValue("PerformTime", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PerformTime = sourceRow.Field<DateTime?>(colName);
                }
                _PerformTime_ORIG = PerformTime;

                //Try to get the data value from the source
                columnMap.TryGetValue("PartId", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PartId = sourceRow.Field<int?>(colName);
                }
                _PartId_ORIG = PartId;

                //Try to get the data value from the source
                columnMap.TryGetValue("Comments", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Comments = sourceRow.Field<string>(colName);
                }
                _Comments_ORIG = Comments;

                //Try to get the data value from the source
                columnMap.TryGetValue("Quantity", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Quantity = sourceRow.Field<double?>(colName);
                }
                _Quantity_ORIG = Quantity;

                //Try to get the data value from the source
                columnMap.TryGetValue("RemoveComments", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveComments = sourceRow.Field<string>(colName);
                }
                _RemoveComments_ORIG = RemoveComments;

                //Try to get the data value from the source
                columnMap.TryGetValue("IsRepair", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _IsRepair = sourceRow.Field<bool?>(colName);
                }
                _IsRepair_ORIG = IsRepair;

                //Try to get the data value from the source
                columnMap.TryGetValue("Part", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Part = sourceRow.Field<string>(colName);
                }
                _Part_ORIG = Part;

                //Try to get the data value from the source
                columnMap.TryGetValue("TaskGroupInstance", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskGroupInstance = sourceRow.Field<string>(colName);
                }
                _TaskGroupInstance_ORIG = TaskGroupInstance;

                //Try to get the data value from the source
                columnMap.TryGetValue("Workers", out colName);

                // Does the column exist in the result
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Workers = sourceRow.Field<string>(colName);
                }
                _Workers_ORIG = Workers;

            }
        } //End vTask Constructor

        //Select one vTask
        public static vTask SelectOne(Database database)
        {
            // Returns null when vTask has no rows, otherwise an object built from the first row
            // the query returns, with no ordering applied.
            vTask retVal = null;

            string sql = "SELECT * FROM vTask";

            DataTable dt = database.ExecuteSelect(sql);
            if (dt.Rows.Count > 0)
            {
                // The row's table comes straight from SELECT *, so ResolveColumns normally takes
                // the direct mapping path unless the result has more than thirteen columns.
                retVal = new vTask(dt.Rows[0]);
                // Assigned after construction because this constructor overload takes no Database.
                retVal.mySQLObject = database;
            }

            return retVal;
        }

        public static void SelectMax()
        {
        }

        //Selects multiple vTask objects
        public static List<vTask> SelectMany(Database database,
                                                   string where = "",
                                                   string orderBy = "",
                                                   int rowCount = 0)
        {
            // Returns an empty list, never null, when no rows match. where and orderBy must not be
            // null, since their Length is read; their text goes into the statement verbatim,
            // without the WHERE or ORDER BY keywords, which this method adds.
            List<vTask> retVal = new List<vTask>();
            string sql = "";

            //Build the SQL Select statement
            if (rowCount > 0)
            {
                // For example, rowCount 10, where "PartId = 5" and orderBy "PerformTime" give
                // SELECT TOP 10 * FROM vTask WHERE PartId = 5 ORDER BY PerformTime; a rowCount of
                // zero or less means no TOP limit.
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT TOP {0} * FROM vTask WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = string.Format("SELECT TOP {0} * FROM vTask", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                sql = string.Format("SELECT * FROM vTask WHERE {0}", where);
            }
            else
            {
                sql = string.Format("SELECT * FROM vTask", Array.Empty<object>());
            }

            //Append the order by
            if (orderBy.Length > 0) sql += string.Format(" ORDER BY {0}", orderBy);

            //Execute the select
            DataTable dt = database.ExecuteSelect(sql);
            // Each row becomes its own clean object; all of them share the same Database instance.
            foreach (DataRow row in dt.Rows)
            {
                vTask myvTask = new vTask(row);
                myvTask.mySQLObject = database;
                retVal.Add(myvTask);
            }
            return retVal;
        }

        /// <summary>
        /// Builds an INSERT listing only the columns whose flags are set, in ColumnNames order,
        /// with values written as SQL literals. Returns an empty string when no flag is set, which
        /// Insert treats as nothing to do.
        /// </summary>
        public string CreateInsert()
        {
            string sqlColumnStatement = "";
            string sqlValueStatement = "";
            // Empty until the first column is written, so it both separates entries and records
            // whether anything was added at all.
            string delimiter = "";

            string sqlStatement = "INSERT INTO vTask";

            sqlColumnStatement = "(";
            sqlValueStatement = " VALUES (";


            // TaskId is written only when assigned through its setter; a loaded or copied value is
            // never flagged and so is left out.
            if (TaskIdDirty)
            {
                sqlColumnStatement += String.Format("{0}TaskId", delimiter);
                // Non-nullable integers are written bare; nullable ones below write the word null
                // when empty.
                sqlValueStatement += string.Format("{0}{1}", delimiter, _TaskId);
                delimiter = ",";
            }
            if (RootIdDirty)
            {
                sqlColumnStatement += String.Format("{0}RootId", delimiter);
                if (_RootId == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    sqlValueStatement += string.Format("{0}{1}", delimiter, _RootId);
                }
                delimiter = ",";
            }
            if (ComponentTypeIdDirty)
            {
                sqlColumnStatement += String.Format("{0}ComponentTypeId", delimiter);
                sqlValueStatement += string.Format("{0}{1}", delimiter, _ComponentTypeId);
                delimiter = ",";
            }
            if (TaskGroupInstanceIdDirty)
            {
                sqlColumnStatement += String.Format("{0}TaskGroupInstanceId", delimiter);
                if (_TaskGroupInstanceId == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    sqlValueStatement += string.Format("{0}{1}", delimiter, _TaskGroupInstanceId);
                }
                delimiter = ",";
            }
            if (PerformTimeDirty)
            {
                sqlColumnStatement += String.Format("{0}PerformTime", delimiter);
                if (_PerformTime == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    // Written as a quoted ISO-style text with milliseconds and the invariant
                    // culture, so the output does not depend on the machine's regional settings;
                    // for example 2020-03-04T05:06:07.089.
                    sqlValueStatement += string.Format("{0}'{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }
            if (PartIdDirty)
            {
                sqlColumnStatement += String.Format("{0}PartId", delimiter);
                if (_PartId == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    sqlValueStatement += string.Format("{0}{1}", delimiter, _PartId);
                }
                delimiter = ",";
            }
            if (CommentsDirty)
            {
                sqlColumnStatement += String.Format("{0}Comments", delimiter);
                string valueString = Comments;
                // Each single quote is doubled so the text stays inside its quoted literal, so
                // Comments it's becomes 'it''s'; a null value becomes the bare word null.
                valueString = valueString?.Replace("'", "''");
                sqlValueStatement += valueString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, valueString);
                delimiter = ",";
            }
            if (QuantityDirty)
            {
                sqlColumnStatement += String.Format("{0}Quantity", delimiter);
                if (_Quantity == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    // The invariant culture keeps a dot as the decimal separator, so 2.5 is
                    // written 2.5 even where the current culture uses a comma.
                    sqlValueStatement += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _Quantity);
                }
                delimiter = ",";
            }
            if (RemoveCommentsDirty)
            {
                sqlColumnStatement += String.Format("{0}RemoveComments", delimiter);
                string valueString = RemoveComments;
                valueString = valueString?.Replace("'", "''");
                sqlValueStatement += valueString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, valueString);
                delimiter = ",";
            }
            if (IsRepairDirty)
            {
                sqlColumnStatement += String.Format("{0}IsRepair", delimiter);
                if (_IsRepair == null)
                {
                    sqlValueStatement += string.Format("{0}null", delimiter);
                }
                else
                {
                    // Booleans are written as 1 or 0 rather than true or false.
                    sqlValueStatement += string.Format("{0}{1}", delimiter, ((bool)_IsRepair) ? 1 : 0);
                }
                delimiter = ",";
            }
            if (PartDirty)
            {
                sqlColumnStatement += String.Format("{0}Part", delimiter);
                string valueString = Part;
                valueString = valueString?.Replace("'", "''");
                sqlValueStatement += valueString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, valueString);
                delimiter = ",";
            }
            if (TaskGroupInstanceDirty)
            {
                sqlColumnStatement += String.Format("{0}TaskGroupInstance", delimiter);
                string valueString = TaskGroupInstance;
                valueString = valueString?.Replace("'", "''");
                sqlValueStatement += valueString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, valueString);
                delimiter = ",";
            }
            if (WorkersDirty)
            {
                sqlColumnStatement += String.Format("{0}Workers", delimiter);
                string valueString = Workers;
                valueString = valueString?.Replace("'", "''");
                sqlValueStatement += valueString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, valueString);
                delimiter = ",";
            }


            // No flagged columns means nothing to insert.
            if (delimiter.Length == 0) return "";
            // For example, with only TaskId 7 and Comments it's flagged, the result is INSERT INTO
            // vTask(TaskId,Comments) VALUES (7,'it''s').
            sqlStatement += sqlColumnStatement + ")";
            sqlStatement += sqlValueStatement + ")";

            return sqlStatement;
        }

        /// <summary>
        /// Returns null when there is nothing to insert; otherwise returns whatever ExecuteInsert
        /// returned.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults retVal = null;

            string sqlStatement = CreateInsert();

            //Execute the insert
            if (sqlStatement.Length > 0)
            {
                retVal = database.ExecuteInsert(sqlStatement);
                // State is only committed when the database reports at least one affected row; on
                // a null result or zero rows the flags and snapshots stay as they were, so the
                // same insert can be retried.
                if (retVal != null && retVal.RowCount > 0)
                {
                    dirty = false;
                    TaskIdDirty = false;
                    RootIdDirty = false;
                    ComponentTypeIdDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    PerformTimeDirty = false;
                    PartIdDirty = false;
                    CommentsDirty = false;
                    QuantityDirty = false;
                    RemoveCommentsDirty = false;
                    IsRepairDirty = false;
                    PartDirty = false;
                    TaskGroupInstanceDirty = false;
                    WorkersDirty = false;
                    // The inserted values become the new originals, so ResetRecord afterwards
                    // returns to what was written rather than to the loaded data.
                    _TaskId_ORIG = _TaskId;
                    _RootId_ORIG = _RootId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _PerformTime_ORIG = _PerformTime;
                    _PartId_ORIG = _PartId;
                    _Comments_ORIG = _Comments;
                    _Quantity_ORIG = _Quantity;
                    _RemoveComments_ORIG = _RemoveComments;
                    _IsRepair_ORIG = _IsRepair;
                    _Part_ORIG = _Part;
                    _TaskGroupInstance_ORIG = _TaskGroupInstance;
                    _Workers_ORIG = _Workers;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Runs Insert against the stored Database.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults retVal = null;

            if (mySQLObject != null)
            {
                retVal = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        /// <summary>
        /// Builds an UPDATE with a SET entry for each flagged column and no WHERE clause, so when
        /// executed it applies to every row the statement reaches. Returns an empty string when no
        /// column flag is set. It rewrites the record-level dirty flag as a side effect but leaves
        /// the per-column flags alone, so calling it twice yields the same text.
        /// </summary>
        public string CreateUpdate()

        {
            string sqlStatement = "";

            if (dirty)
            {
                // dirty is cleared here and raised again by any flagged column below; if none is
                // flagged, the check at the end blanks the statement.
                dirty = false;
                string delimiter = "";
                string sqlColumnStatement = "";
                sqlStatement = "UPDATE vTask SET ";

                if (TaskIdDirty)
                {
                    dirty = true;
                    sqlColumnStatement = string.Format("{0}TaskId = {1}", delimiter, _TaskId);
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (RootIdDirty)
                {
                    dirty = true;
                    if (_RootId == null)
                    {
                        sqlColumnStatement = string.Format("{0}RootId = NULL", delimiter, _RootId);
                    }
                    else
                    {
                        sqlColumnStatement = string.Format("{0}RootId = {1}", delimiter, _RootId);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    sqlColumnStatement = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    if (_TaskGroupInstanceId == null)
                    {
                        sqlColumnStatement = string.Format("{0}TaskGroupInstanceId = NULL", delimiter, _TaskGroupInstanceId);
                    }
                    else
                    {
                        sqlColumnStatement = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (PerformTimeDirty)
                {
                    dirty = true;
                    if (_PerformTime == null)
                    {
                        sqlColumnStatement = string.Format("{0}PerformTime = NULL", delimiter, _PerformTime);
                    }
                    else
                    {
                        // Same date text format as CreateInsert, so both statements write
                        // PerformTime identically.
                        sqlColumnStatement = string.Format("{0}PerformTime = '{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (PartIdDirty)
                {
                    dirty = true;
                    if (_PartId == null)
                    {
                        sqlColumnStatement = string.Format("{0}PartId = NULL", delimiter, _PartId);
                    }
                    else
                    {
                        sqlColumnStatement = string.Format("{0}PartId = {1}", delimiter, _PartId);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (CommentsDirty)
                {
                    dirty = true;
                    if (_Comments == null)
                    {
                        sqlColumnStatement = string.Format("{0}Comments = NULL", delimiter, _Comments);
                    }
                    else
                    {
                        string valueString = Comments;
                        // The null case is handled in its own branch above, so Replace can be
                        // called directly; quotes are doubled just as in CreateInsert.
                        valueString = valueString.Replace("'", "''");
                        sqlColumnStatement = string.Format("{0}Comments = '{1}'", delimiter, valueString);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (QuantityDirty)
                {
                    dirty = true;
                    if (_Quantity == null)
                    {
                        sqlColumnStatement = string.Format("{0}Quantity = NULL", delimiter, _Quantity);
                    }
                    else
                    {
                        // Invariant culture, as in CreateInsert, for a stable decimal separator.
                        sqlColumnStatement = string.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delimiter, _Quantity);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (RemoveCommentsDirty)
                {
                    dirty = true;
                    if (_RemoveComments == null)
                    {
                        sqlColumnStatement = string.Format("{0}RemoveComments = NULL", delimiter, _RemoveComments);
                    }
                    else
                    {
                        string valueString = RemoveComments;
                        valueString = valueString.Replace("'", "''");
                        sqlColumnStatement = string.Format("{0}RemoveComments = '{1}'", delimiter, valueString);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (IsRepairDirty)
                {
                    dirty = true;
                    if (_IsRepair == null)
                    {
                        sqlColumnStatement = string.Format("{0}IsRepair = NULL", delimiter, _IsRepair);
                    }
                    else
                    {
                        // Written as 1 or 0, as in CreateInsert.
                        sqlColumnStatement = string.Format("{0}IsRepair = {1}", delimiter, (bool)_IsRepair ? 1 : 0);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (PartDirty)
                {
                    dirty = true;
                    if (_Part == null)
                    {
                        sqlColumnStatement = string.Format("{0}Part = NULL", delimiter, _Part);
                    }
                    else
                    {
                        string valueString = Part;
                        valueString = valueString.Replace("'", "''");
                        sqlColumnStatement = string.Format("{0}Part = '{1}'", delimiter, valueString);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (TaskGroupInstanceDirty)
                {
                    dirty = true;
                    if (_TaskGroupInstance == null)
                    {
                        sqlColumnStatement = string.Format("{0}TaskGroupInstance = NULL", delimiter, _TaskGroupInstance);
                    }
                    else
                    {
                        string valueString = TaskGroupInstance;
                        valueString = valueString.Replace("'", "''");
                        sqlColumnStatement = string.Format("{0}TaskGroupInstance = '{1}'", delimiter, valueString);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
                if (WorkersDirty)
                {
                    dirty = true;
                    if (_Workers == null)
                    {
                        sqlColumnStatement = string.Format("{0}Workers = NULL", delimiter, _Workers);
                    }
                    else
                    {
                        string valueString = Workers;
                        valueString = valueString.Replace("'", "''");
                        sqlColumnStatement = string.Format("{0}Workers = '{1}'", delimiter, valueString);
                    }
                    delimiter = ",";
                    sqlStatement += sqlColumnStatement;
                }
            }

            //Clear the SQL statement - no updates found
            if (!dirty)
            {
                // Either the record was not dirty on entry or no column flag was set; both yield
                // an empty statement.
                sqlStatement = "";
            }

            return sqlStatement;
        }

        /// <summary>
        /// Sends CreateUpdate's statement as is, without a WHERE clause. Returns true when there
        /// was nothing to send, and otherwise whether the database reported at least one affected
        /// row.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool retVal = true;

            //get the statement
            string sqlStatement = CreateUpdate();

            //Execute the update
            if (sqlStatement.Length > 0)
            {
                // A result of zero affected rows leaves flags and snapshots untouched so the
                // change remains pending.
                retVal = database.ExecuteUpdate(sqlStatement) > 0;
                if (retVal)
                {
                    dirty = false;
                    TaskIdDirty = false;
                    RootIdDirty = false;
                    ComponentTypeIdDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    PerformTimeDirty = false;
                    PartIdDirty = false;
                    CommentsDirty = false;
                    QuantityDirty = false;
                    RemoveCommentsDirty = false;
                    IsRepairDirty = false;
                    PartDirty = false;
                    TaskGroupInstanceDirty = false;
                    WorkersDirty = false;
                    // After a successful update the written values become the originals, as after
                    // Insert.
                    _TaskId_ORIG = _TaskId;
                    _RootId_ORIG = _RootId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _PerformTime_ORIG = _PerformTime;
                    _PartId_ORIG = _PartId;
                    _Comments_ORIG = _Comments;
                    _Quantity_ORIG = _Quantity;
                    _RemoveComments_ORIG = _RemoveComments;
                    _IsRepair_ORIG = _IsRepair;
                    _Part_ORIG = _Part;
                    _TaskGroupInstance_ORIG = _TaskGroupInstance;
                    _Workers_ORIG = _Workers;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Runs UpdateNoWhereClause against the stored Database.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                retVal = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        /// <summary>
        /// Unlike CreateUpdate, this picks columns by comparing each current value with its
        /// snapshot, so a column set to its original value is skipped and per-column flags play no
        /// part. The flags and snapshots are not updated afterwards, so a later call sends the same
        /// changes again.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool retVal = true;
            string delimiter = "";
            string sqlColumnStatement = "";

            string sqlStatement = "UPDATE vTask SET ";
            // For the nullable columns the lifted comparison treats null and null as equal and
            // null against a value as a change; strings compare by content.
            if (_TaskId != _TaskId_ORIG)
            {
                sqlColumnStatement = string.Format("{0}TaskId = {1}", delimiter, _TaskId);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            // For example, after loading RootId 4 and setting it to null, this adds RootId = NULL.
            if (_RootId != _RootId_ORIG)
            {
                sqlColumnStatement = string.Format("{0}RootId = {1}", delimiter, _RootId?.ToString() ?? "NULL");
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                sqlColumnStatement = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                sqlColumnStatement = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId?.ToString() ?? "NULL");
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_PerformTime != _PerformTime_ORIG)
            {
                // Uses the same date text format as the other statement builders.
                sqlColumnStatement = _PerformTime == null ? string.Format("{0}PerformTime = NULL", delimiter) : string.Format("{0}PerformTime = '{1}'", delimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_PartId != _PartId_ORIG)
            {
                sqlColumnStatement = string.Format("{0}PartId = {1}", delimiter, _PartId?.ToString() ?? "NULL");
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_Comments != _Comments_ORIG)
            {
                string valueString = Comments;
                // Quote doubling as in CreateInsert; a null string becomes NULL.
                valueString = valueString?.Replace("'", "''");
                sqlColumnStatement = valueString == null ? string.Format("{0}Comments = NULL", delimiter) : string.Format("{0}Comments = '{1}'", delimiter, valueString);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_Quantity != _Quantity_ORIG)
            {
                // The invariant culture applies only to the non-null case; null becomes NULL.
                sqlColumnStatement = string.Format("{0}Quantity = {1}", delimiter, _Quantity?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_RemoveComments != _RemoveComments_ORIG)
            {
                string valueString = RemoveComments;
                valueString = valueString?.Replace("'", "''");
                sqlColumnStatement = valueString == null ? string.Format("{0}RemoveComments = NULL", delimiter) : string.Format("{0}RemoveComments = '{1}'", delimiter, valueString);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_IsRepair != _IsRepair_ORIG)
            {
                sqlColumnStatement = string.Format("{0}IsRepair = {1}", delimiter, _IsRepair == null ? "NULL" : ((bool)_IsRepair ? "1" : "0"));
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_Part != _Part_ORIG)
            {
                string valueString = Part;
                valueString = valueString?.Replace("'", "''");
                sqlColumnStatement = valueString == null ? string.Format("{0}Part = NULL", delimiter) : string.Format("{0}Part = '{1}'", delimiter, valueString);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_TaskGroupInstance != _TaskGroupInstance_ORIG)
            {
                string valueString = TaskGroupInstance;
                valueString = valueString?.Replace("'", "''");
                sqlColumnStatement = valueString == null ? string.Format("{0}TaskGroupInstance = NULL", delimiter) : string.Format("{0}TaskGroupInstance = '{1}'", delimiter, valueString);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }
            if (_Workers != _Workers_ORIG)
            {
                string valueString = Workers;
                valueString = valueString?.Replace("'", "''");
                sqlColumnStatement = valueString == null ? string.Format("{0}Workers = NULL", delimiter) : string.Format("{0}Workers = '{1}'", delimiter, valueString);
                delimiter = ",";
                sqlStatement += sqlColumnStatement;
            }

            //Add the where to the sqlStatement
            sqlStatement += " ";
            // The where text is appended verbatim after a space, so it must include its own WHERE
            // keyword; otherwise the statement is malformed or updates every row. For example,
            // "WHERE TaskId = 3" after a PartId change gives UPDATE vTask SET PartId = NULL WHERE
            // TaskId = 3.
            sqlStatement += where;

            // With no changed column the statement is never sent and the method returns true.
            if (delimiter.Length > 0)
            {
                retVal = database.ExecuteUpdate(sqlStatement) > 0;
            }

            return retVal;
        }

        /// <summary>
        /// Chooses between INSERT and a WHERE-less UPDATE based on whether vTask holds any rows at
        /// all. Returns Insert's result on the insert path, InsertResults(1, null) when the update
        /// path succeeds or has nothing to send, and InsertResults(0, null) when the update reports
        /// no affected rows.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults retVal = null;
            bool insert = true;

            //Check to see if any row exists
            string sqlStatement = string.Format("SELECT COUNT(*) FROM vTask ", Array.Empty<object>());
            // Counts every row in vTask; no filter is applied.
            DataTable dt = database.ExecuteSelect(sqlStatement);
            if (dt.Rows.Count > 0)
            {
                // Insert only when the count is zero; if the query returns no row at all, insert
                // stays true.
                insert = Convert.ToInt32(dt.Rows[0][0]) == 0;
            }

            //If no row exists, do the insert
            if (insert)
            {
                // On this path the result may be null when there were no flagged columns to
                // insert.
                retVal = Insert(database);
                // IdentityValid is called on every non-null insert result, whatever its row count.
                if (retVal != null) retVal.IdentityValid();
                if (retVal != null && retVal.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (UpdateNoWhereClause(database))
            {
                // Reached also when nothing was flagged, because UpdateNoWhereClause returns true
                // without running a statement.
                retVal = new InsertResults(1, null);
                dirty = false;
            }
            else
            {
                // Reached only when an UPDATE was sent and the database reported zero affected
                // rows.
                retVal = new InsertResults(0, null); //Update failed - probably no change
            }

            return retVal;
        }

        /// <summary>
        /// Runs InsertOrUpdateNoWhereClause against the stored Database.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults retVal = null;

            if (mySQLObject != null)
            {
                retVal = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public string CreateDelete()
        {
            string sqlStatement = "DELETE FROM vTask ";
            string whereClause = "";

            //Make sure we have a where clause created from the primary keys
            if (whereClause.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            sqlStatement = sqlStatement + whereClause;

            return sqlStatement;
        }

        public bool DeleteNoWhereClause(Database database)
        {
            bool retVal = true;

            string sqlStatement = CreateDelete();

            if (sqlStatement.Length > 0)
            {
                retVal = database.ExecuteDelete(sqlStatement) > 0;
            }

            return retVal;
        }

        /// <summary>
        /// Runs DeleteNoWhereClause against the stored Database and throws when none was supplied.
        /// </summary>
        public bool DeleteNoWhereClause()
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                retVal = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the rows matching where. Returns true when the database reports at least one
        /// deleted row and false when it reports none.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool retVal = true;

            // Unlike Update, WHERE is added here, so where must be a bare condition such as TaskId
            // = 3; passing text that already begins with WHERE would repeat the keyword.
            string sqlStatement = string.Format("DELETE FROM vTask WHERE {0}", where);

            if (sqlStatement.Length > 0)
            {
                retVal = database.ExecuteDelete(sqlStatement) > 0;
            }

            return retVal;
        }

        /// <summary>
        /// Instance wrapper over the static Delete using the stored Database; it ignores this
        /// object's own column values and deletes whatever the where condition selects.
        /// </summary>
        public bool Delete(string where)
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                retVal = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }
    }
}
