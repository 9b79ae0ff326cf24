/*
 * Maps rows of the TaskTemplate table to an object that tracks its own edits and builds SQL text
 * to select, insert, update and delete them. Each property setter stores the value and sets both
 * the object-wide dirty flag and a per-column flag. The constructors that read a DataRow or copy
 * another instance fill both the current fields and their _ORIG snapshots. CreateInsert and
 * CreateUpdate emit only the flagged columns, and Insert and Update clear the flags and
 * re-snapshot once the database reports affected rows, which lets ResetRecord roll back to the
 * last loaded or saved state. The overloads without a Database argument use the one stored in
 * mySQLObject and throw when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary.Database;
using CommonLibrary;

namespace SYTENEX.REF.Models {
    public class TaskTemplate {
        /// <summary>
        /// Leaves every field at its default: the ids are UNDEFINEDINT, the name is
        /// UNDEFINEDSTRING, Instructions is null, IsQuantityRequired is false and no database is
        /// held. mySQLObject has no setter, so the parameterless Insert, Update, InsertOrUpdate and
        /// Delete overloads throw on an instance made here.
        /// </summary>
        public TaskTemplate() { }

        /// <summary>
        /// Stores the database that the parameterless Insert, Update, InsertOrUpdate and Delete
        /// overloads run against.
        /// </summary>
        public TaskTemplate(Database database) {
            mySQLObject = database;
        }

        /// <summary>
        /// Object-wide change flag. Every property setter sets it, and ResetRecord and a successful
        /// Insert or Update clear it. CreateUpdate reads it as a gate and then recomputes it from
        /// the per-column flags.
        /// </summary>
        private bool dirty = false;
        private bool Dirty {
            get { return dirty; }
        }

        private bool markForDelete = false;
        private bool MarkForDelete {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        /// <summary>
        /// Database for the parameterless overloads. It is set only by the constructors that take a
        /// database, by the copy constructor and by the static Select methods.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// Per-column flags that decide which columns CreateInsert and CreateUpdate write. A setter
        /// raises its flag even when the new value equals the old one.
        /// </summary>
        private bool TaskTemplateIdDirty = false;
        private bool TaskTemplateNameDirty = false;
        private bool TaskGroupIdDirty = false;
        private bool ComponentTypeIdDirty = false;

        /// <summary>
        /// Model column order. ResolveColumns depends on this order when it looks for a run of
        /// matching columns in a wider result set, and the DataRow constructors look up their keys
        /// by these names.
        /// </summary>
        private string[] ColumnNames = { "TaskTemplateId",
										  "TaskTemplateName",
										  "TaskGroupId",
										  "ComponentTypeId",
										  "Instructions",
										  "IsQuantityRequired"
									               };
        /// <summary>
        /// Holds 50, the same figure the TaskTemplateName setter passes to Left.
        /// </summary>
        public static readonly int TaskTemplateNameMaxLength = 50;
        /// <summary>
        /// Holds -1, the same figure the Instructions setter passes to Left.
        /// </summary>
        public static readonly int InstructionsMaxLength = -1;
        /// <summary>
        /// Each field has an _ORIG twin holding the value as last loaded or saved. ResetRecord
        /// restores from the twins, CreateUpdate and CreateDelete take the row key from the id
        /// twin, and Update(database, where) compares each field with its twin.
        /// </summary>
        private int _TaskTemplateId = Constants.UNDEFINEDINT;
        private int _TaskTemplateId_ORIG = Constants.UNDEFINEDINT;

        private string _TaskTemplateName = Constants.UNDEFINEDSTRING;
        private string _TaskTemplateName_ORIG = Constants.UNDEFINEDSTRING;

        private int _TaskGroupId = Constants.UNDEFINEDINT;
        private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;

        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Unlike the fields above, Instructions and IsQuantityRequired start at null and false
        /// rather than an undefined constant. That is why CreateUpdate tests Instructions against
        /// null but tests the name against UNDEFINEDSTRING.
        /// </summary>
        private string _Instructions;
        private string _Instructions_ORIG;
        private bool InstructionsDirty = false;

        private bool _IsQuantityRequired;
        private bool _IsQuantityRequired_ORIG;
        private bool IsQuantityRequiredDirty = false;

        /// <summary>
        /// Setting the id flags it, so it goes into both the INSERT column list and the UPDATE SET
        /// list. The UPDATE still finds the row by _TaskTemplateId_ORIG.
        /// </summary>
        public int TaskTemplateId {
            get {
                return _TaskTemplateId;
            }
            set {
                _TaskTemplateId = value;
                dirty = true;
                TaskTemplateIdDirty = true;
            }
        }

        public string TaskTemplateName {
            get {
                return _TaskTemplateName;
            }
            set {
                // Passes the value through Left with 50, matching TaskTemplateNameMaxLength,
                // before it is stored and flagged.
                _TaskTemplateName = value.Left(50);
                dirty = true;
                TaskTemplateNameDirty = true;
            }
        }

        public int TaskGroupId {
            get {
                return _TaskGroupId;
            }
            set {
                _TaskGroupId = value;
                dirty = true;
                TaskGroupIdDirty = true;
            }
        }

        public int ComponentTypeId {
            get {
                return _ComponentTypeId;
            }
            set {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }

        public string Instructions {
            get {
                return _Instructions;
            }
            set {
                // Passes the value through Left with -1, matching InstructionsMaxLength.
                _Instructions = value.Left(-1);
                dirty = true;
                InstructionsDirty = true;
            }
        }

        public bool IsQuantityRequired {
            get {
                return _IsQuantityRequired;
            }
            set {
                _IsQuantityRequired = value;
                dirty = true;
                IsQuantityRequiredDirty = true;
            }
        }

        /// <summary>
        /// Restores every field from its snapshot and clears all change flags and markForDelete,
        /// but keeps mySQLObject. Afterwards CreateInsert and CreateUpdate both return an empty
        /// string until a property is set again.
        /// </summary>
        public void ResetRecord() {
            _TaskTemplateId = _TaskTemplateId_ORIG;
            TaskTemplateIdDirty = false;
            _TaskTemplateName = _TaskTemplateName_ORIG;
            TaskTemplateNameDirty = false;
            _TaskGroupId = _TaskGroupId_ORIG;
            TaskGroupIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;
            _Instructions = _Instructions_ORIG;
            InstructionsDirty = false;
            _IsQuantityRequired = _IsQuantityRequired_ORIG;
            IsQuantityRequiredDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Resolves the database columns to object properties via an alias.
        /// </summary>
        /// <param name="sourceRow">The source row.</param>
        /// <param name="aliases">The aliases.</param>
        /// <returns>Dictionary&lt;System.StringSystem.String&gt;.</returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
            // ResolveColumns returns a map from each model column name to the result-set column
            // that holds it.
            var alias = "";
            var columns = new Dictionary<string, string>();
            //check for potential driving object pattern
            if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
                // Runs only when the table has more columns than the six model columns. It scans
                // for six consecutive columns whose names start with the aliased model names in
                // order. On a mismatch, the scan steps forward only if no match was in progress.
                // Otherwise it retries the same column as a new first match, with the partial map
                // cleared. Example: for columns TaskId, TaskTemplateId, TaskTemplateName,
                // TaskGroupId, ComponentTypeId, Instructions, IsQuantityRequired, Extra, TaskId is
                // skipped and columns 1 to 6 are mapped.
                var m = 0;
                int n = sourceRow.Table.Columns.Count;
                var modelIndex = 0;
                int modelLength = ColumnNames.Length;
                while (m < n && modelIndex < modelLength) {
                    //try to use the alias
                    alias = GetAlias(aliases, ColumnNames[modelIndex]);
                    //Does the object model match the data model (data set ordered and objects match)?
                    if (sourceRow.Table.Columns[m].ColumnName.StartsWith(alias)) {
                        columns.Add(ColumnNames[modelIndex], sourceRow.Table.Columns[m].ColumnName);
                        ++m;
                        ++modelIndex;
                    } else {
                        if (modelIndex == 0) ++m;
                        modelIndex = 0;
                        columns.Clear();
                    }
                }
                // A run cut off by the end of the table leaves a partial map, which is discarded
                // here so the fallback below applies.
                if (modelIndex != ColumnNames.Length) {
                    columns.Clear();
                }
            }
            //assume normal data set
            if (columns.Count == 0) {
                // Fallback mapping: each model name maps to its alias, or to itself. The column
                // may not exist in the table; the constructors check for that before reading.
                foreach (var m in ColumnNames) {
                    columns.Add(m, GetAlias(aliases, m));
                }
            }
            return columns;
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <param name="aliases">The aliases.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>System.String.</returns>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
            // With null aliases the name comes back unchanged. Otherwise the first tuple whose
            // Item1 equals the name, compared case-sensitively, supplies Item2. For example,
            // ("TaskTemplateName", "Name") turns TaskTemplateName into Name, and an unmatched name
            // is returned as is.
            if (aliases != null) {
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Reads the source through its public getters into both the current fields and the
        /// snapshots, so the copy starts with no change flags even if the source was dirty. The
        /// copy shares the source's Database reference.
        /// </summary>
        public TaskTemplate(TaskTemplate source) {
            _TaskTemplateId = source.TaskTemplateId;
            _TaskTemplateId_ORIG = _TaskTemplateId;

            _TaskTemplateName = source.TaskTemplateName;
            _TaskTemplateName_ORIG = _TaskTemplateName;

            _TaskGroupId = source.TaskGroupId;
            _TaskGroupId_ORIG = _TaskGroupId;

            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;

            _Instructions = source.Instructions;
            _Instructions_ORIG = _Instructions;

            _IsQuantityRequired = source.IsQuantityRequired;
            _IsQuantityRequired_ORIG = _IsQuantityRequired;

            mySQLObject = source.mySQLObject;

        }

        /// <summary>
        /// Loads from a row and fills the snapshots to match, leaving every change flag false. No
        /// database is stored; the static Select methods assign one after calling this.
        /// </summary>
        public TaskTemplate(DataRow sourceRow, params Tuple<string, string>[] aliases) {
            string dataPointer = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null) {
                // Every model name is a key in the map, so dataPointer receives the mapped column
                // name. When that column is absent the indexer returns null, and the field keeps
                // its default.
                columns.TryGetValue("TaskTemplateId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    // Field<Int32> throws on a database NULL in this column. Field<String> below
                    // returns null instead.
                    _TaskTemplateId = sourceRow.Field<Int32>(dataPointer);
                }
                _TaskTemplateId_ORIG = _TaskTemplateId;

                columns.TryGetValue("TaskTemplateName", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _TaskTemplateName = sourceRow.Field<String>(dataPointer);
                }
                _TaskTemplateName_ORIG = _TaskTemplateName;

                columns.TryGetValue("TaskGroupId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _TaskGroupId = sourceRow.Field<Int32>(dataPointer);
                }
                _TaskGroupId_ORIG = _TaskGroupId;

                columns.TryGetValue("ComponentTypeId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _ComponentTypeId = sourceRow.Field<Int32>(dataPointer);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("Instructions", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _Instructions = sourceRow.Field<String>(dataPointer);
                }
                _Instructions_ORIG = _Instructions;

                columns.TryGetValue("IsQuantityRequired", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _IsQuantityRequired = sourceRow.Field<Boolean>(dataPointer);
                }
                _IsQuantityRequired_ORIG = _IsQuantityRequired;
            }
        }

        /// <summary>
        /// Same loading as the DataRow constructor, but it also stores the database so the
        /// parameterless overloads work on the result.
        /// </summary>
        public TaskTemplate(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
            string dataPointer = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null) {
                mySQLObject = database;

                columns.TryGetValue("TaskTemplateId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _TaskTemplateId = sourceRow.Field<Int32>(dataPointer);
                }
                _TaskTemplateId_ORIG = _TaskTemplateId;

                columns.TryGetValue("TaskTemplateName", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _TaskTemplateName = sourceRow.Field<String>(dataPointer);
                }
                _TaskTemplateName_ORIG = _TaskTemplateName;

                columns.TryGetValue("TaskGroupId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _TaskGroupId = sourceRow.Field<Int32>(dataPointer);
                }
                _TaskGroupId_ORIG = _TaskGroupId;

                columns.TryGetValue("ComponentTypeId", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _ComponentTypeId = sourceRow.Field<Int32>(dataPointer);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("Instructions", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _Instructions = sourceRow.Field<String>(dataPointer);
                }
                _Instructions_ORIG = _Instructions;

                columns.TryGetValue("IsQuantityRequired", out dataPointer);
                if (sourceRow.Table.Columns[dataPointer] != null) {
                    _IsQuantityRequired = sourceRow.Field<Boolean>(dataPointer);
                }
                _IsQuantityRequired_ORIG = _IsQuantityRequired;
            }
        }

        /// <summary>
        /// Returns the first row whose TaskTemplateId equals the given value, or null when none
        /// matches. The id is formatted straight into the SQL text.
        /// </summary>
        public static TaskTemplate SelectOne(Database database, int TaskTemplateId) {
            TaskTemplate record = null;
            string commandText = "SELECT * FROM TaskTemplate WHERE ";
            commandText += $"TaskTemplateId = {TaskTemplateId}";
            DataTable results = database.ExecuteSelect(commandText);
            if (results.Rows.Count > 0) {
                record = new TaskTemplate(results.Rows[0]);
                record.mySQLObject = database;
            }
            return record;
        }

        /// <summary>
        /// Selects the maximum.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>The record with the maximum ID</returns>
        public static TaskTemplate SelectMax(Database database) {
            TaskTemplate record = null;
            // The subquery finds the highest TaskTemplateId and the outer query fetches that row.
            // On an empty table no row comes back and the method returns null.
            string commandText = "SELECT * FROM TaskTemplate WHERE TaskTemplateId = (SELECT MAX(TaskTemplateId) FROM TaskTemplate) ";
            DataTable results = database.ExecuteSelect(commandText);
            if (results.Rows.Count > 0) {
                record = new TaskTemplate(results.Rows[0]);
                record.mySQLObject = database;
            }
            return record;
        }

        /// <summary>
        /// where and orderBy are raw SQL fragments appended as given, and where must not include
        /// the WHERE keyword. A rowCount above zero adds TOP. For example, (db, "TaskGroupId = 3",
        /// "TaskTemplateName", 10) builds SELECT TOP 10 * FROM TaskTemplate WHERE TaskGroupId = 3
        /// ORDER BY TaskTemplateName. A null where throws when its Length is read.
        /// </summary>
        public static List<TaskTemplate> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) {
            List<TaskTemplate> result = new List<TaskTemplate>();
            string commandText = "";
            if (rowCount > 0) {
                if (where.Length > 0) {
                    commandText = $"SELECT TOP {rowCount} * FROM TaskTemplate WHERE {where}";
                } else {
                    commandText = $"SELECT TOP {rowCount} * FROM TaskTemplate";
                }

            } else if (where.Length > 0) {
                commandText = $"SELECT * FROM TaskTemplate WHERE {where}";
            } else {
                commandText = $"SELECT * FROM TaskTemplate";
            }
            if (orderBy.Length > 0) {
                commandText += $" ORDER BY {orderBy}";
            }
            DataTable results = database.ExecuteSelect(commandText);
            foreach (DataRow row in results.Rows) {
                // Each row gets the database afterwards, because the DataRow constructor used here
                // does not take one.
                TaskTemplate record = new TaskTemplate(row);
                record.mySQLObject = database;
                result.Add(record);
            }
            return result;
        }
        /// <summary>
        /// Select many returned as a dictionary.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="where">The where.</param>
        /// <param name="orderBy">The order by.</param>
        /// <param name="rowCount">The row count.</param>
        /// <returns></returns>
        public static Dictionary<int, TaskTemplate> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0) {
            var result = SelectMany(database, where, orderBy, rowCount);
            // Keys the results by TaskTemplateId. ToDictionary throws ArgumentException if two
            // rows share an id.
            return result.ToDictionary(z => z.TaskTemplateId, z => z);
        }

        /// <summary>
        /// Lists only the flagged columns, in declaration order rather than the order they were
        /// set. Quotes in strings are doubled, null strings become null and the bool becomes 1 or
        /// 0. For example, setting TaskGroupId to 3 and then the name to Pump's check yields INSERT
        /// INTO TaskTemplate(TaskTemplateName,TaskGroupId) VALUES ('Pump''s check',3).
        /// </summary>
        public string CreateInsert() {
            string commandText = "INSERT INTO TaskTemplate";
            string columns = "(";
            string values = " VALUES (";
            string comma = "";
            if (TaskTemplateIdDirty) {
                columns += $"{comma}TaskTemplateId";
                values += $"{comma}{_TaskTemplateId}";
                comma = ",";
            }
            if (TaskTemplateNameDirty) {
                columns += $"{comma}TaskTemplateName";
                string TaskTemplateName = this.TaskTemplateName;
                TaskTemplateName = TaskTemplateName?.Replace("'", "''");
                values += TaskTemplateName == null ? $"{comma}null" : $"{comma}'{TaskTemplateName}'";
                comma = ",";
            }
            if (TaskGroupIdDirty) {
                columns += $"{comma}TaskGroupId";
                values += $"{comma}{_TaskGroupId}";
                comma = ",";
            }
            if (ComponentTypeIdDirty) {
                columns += $"{comma}ComponentTypeId";
                values += $"{comma}{_ComponentTypeId}";
                comma = ",";
            }
            if (InstructionsDirty) {
                columns += $"{comma}Instructions";
                string Instructions = this.Instructions;
                Instructions = Instructions?.Replace("'", "''");
                values += Instructions == null ? $"{comma}null" : $"{comma}'{Instructions}'";
                comma = ",";
            }
            if (IsQuantityRequiredDirty) {
                columns += $"{comma}IsQuantityRequired";
                values += $"{comma}{(_IsQuantityRequired ? 1 : 0)}";
                comma = ",";
            }
            commandText += $"{columns})";
            commandText += $"{values})";
            // comma becomes non-empty only after a column is appended, so with nothing flagged the
            // result is an empty string.
            return comma.Length > 0 ? commandText : "";
        }

        /// <summary>
        /// Returns null without touching the database when nothing is flagged. Only when RowCount
        /// is above zero does it clear the flags and copy the current values into the snapshots.
        /// The generated identity is not read here; InsertOrUpdate does that.
        /// </summary>
        public InsertResults Insert(Database database) {
            InsertResults result = null;
            var commandText = CreateInsert();
            if (commandText.Length > 0) {
                result = database.ExecuteInsert(commandText);
                if (result?.RowCount > 0) {
                    dirty = false;
                    TaskTemplateIdDirty = false;
                    TaskTemplateNameDirty = false;
                    TaskGroupIdDirty = false;
                    ComponentTypeIdDirty = false;
                    InstructionsDirty = false;
                    IsQuantityRequiredDirty = false;
                    _TaskTemplateId_ORIG = _TaskTemplateId;
                    _TaskTemplateName_ORIG = _TaskTemplateName;
                    _TaskGroupId_ORIG = _TaskGroupId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _Instructions_ORIG = _Instructions;
                    _IsQuantityRequired_ORIG = _IsQuantityRequired;
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts this instance.
        /// </summary>
        /// <returns>Identity</returns>
        /// <exception cref="System.Exception">SQLObject is null</exception>
        public InsertResults Insert() {
            // Forwards to Insert(Database) with the stored database, or throws when none was
            // stored.
            InsertResults result = null;
            if (mySQLObject != null) {
                result = Insert(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Clears dirty first, then each flagged column sets it again, so if no column flag is set
        /// the method returns an empty string with dirty left false. This call therefore changes
        /// dirty as a side effect.
        /// </summary>
        public string CreateUpdate() {
            string commandText = "";
            if (dirty == true) {
                dirty = false;
                string comma = "";
                string values = "";
                commandText = "UPDATE TaskTemplate SET ";
                if (TaskTemplateIdDirty == true) {
                    dirty = true;
                    values = $"{comma}TaskTemplateId = {_TaskTemplateId}";
                    comma = ",";
                    commandText += values;
                }
                if (TaskTemplateNameDirty == true) {
                    dirty = true;
                    // A name equal to UNDEFINEDSTRING is written as SQL NULL, the same as a null
                    // name.
                    if (_TaskTemplateName == Constants.UNDEFINEDSTRING) {
                        values = $"{comma}TaskTemplateName = NULL";
                    } else {
                        string TaskTemplateName = this.TaskTemplateName;
                        TaskTemplateName = TaskTemplateName?.Replace("'", "''");
                        values = TaskTemplateName == null ? $"{comma}TaskTemplateName = NULL" : $"{comma}TaskTemplateName = '{TaskTemplateName}'";
                    }
                    comma = ",";
                    commandText += values;
                }
                if (TaskGroupIdDirty == true) {
                    dirty = true;
                    values = $"{comma}TaskGroupId = {_TaskGroupId}";
                    comma = ",";
                    commandText += values;
                }
                if (ComponentTypeIdDirty == true) {
                    dirty = true;
                    values = $"{comma}ComponentTypeId = {_ComponentTypeId}";
                    comma = ",";
                    commandText += values;
                }
                if (InstructionsDirty == true) {
                    dirty = true;
                    if (_Instructions == null) {
                        values = $"{comma}Instructions = NULL";
                    } else {
                        string Instructions = this.Instructions;
                        Instructions = Instructions?.Replace("'", "''");
                        values = Instructions == null ? $"{comma}Instructions = NULL" : $"{comma}Instructions = '{Instructions}'";
                    }
                    comma = ",";
                    commandText += values;
                }
                if (IsQuantityRequiredDirty == true) {
                    dirty = true;
                    values = $"{comma}IsQuantityRequired = {(_IsQuantityRequired ? 1 : 0)}";
                    comma = ",";
                    commandText += values;
                }
                commandText += " WHERE ";
                // The row is found by the loaded id whenever that is defined, so changing the key
                // moves the row. Example: loaded id 7, then TaskTemplateId set to 9, gives SET
                // TaskTemplateId = 9 WHERE TaskTemplateId = 7.
                values = $"TaskTemplateId = {(_TaskTemplateId_ORIG != Constants.UNDEFINEDINT ? _TaskTemplateId_ORIG : _TaskTemplateId)}";
                commandText += values;
            }
            if (dirty == false) {
                commandText = "";
            }
            return commandText;
        }

        /// <summary>
        /// Returns true without touching the database when there is nothing to write. Otherwise it
        /// returns true only if at least one row changed, and only then clears the flags and
        /// snapshots the values. On failure the flags stay, so a later call regenerates the same
        /// statement.
        /// </summary>
        public bool Update(Database database) {
            bool result = true;
            string commandText = CreateUpdate();
            if (commandText.Length > 0) {
                result = (database.ExecuteUpdate(commandText) > 0);
                if (result == true) {
                    dirty = false;
                    TaskTemplateIdDirty = false;
                    TaskTemplateNameDirty = false;
                    TaskGroupIdDirty = false;
                    ComponentTypeIdDirty = false;
                    InstructionsDirty = false;
                    IsQuantityRequiredDirty = false;
                    _TaskTemplateId_ORIG = _TaskTemplateId;
                    _TaskTemplateName_ORIG = _TaskTemplateName;
                    _TaskGroupId_ORIG = _TaskGroupId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _Instructions_ORIG = _Instructions;
                    _IsQuantityRequired_ORIG = _IsQuantityRequired;
                }
            }
            return result;

        }

        /// <summary>
        /// Forwards to Update(Database) with the stored database, or throws when none was stored.
        /// </summary>
        public bool Update() {
            bool result = false;
            if (mySQLObject != null) {
                result = Update(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Picks columns by comparing each field with its snapshot rather than by the flags, so a
        /// value set back to its original is skipped. The flags and snapshots are left unchanged
        /// afterwards. It returns true without a database call when nothing differs.
        /// </summary>
        public bool Update(Database database, string where) {
            bool result = true;
            string comma = "";
            string values = "";
            string commandText = "UPDATE TaskTemplate SET ";
            if (_TaskTemplateId != _TaskTemplateId_ORIG) {
                values = $"{comma}TaskTemplateId = {_TaskTemplateId}";
                comma = ",";
                commandText += values;
            }
            if (_TaskTemplateName != _TaskTemplateName_ORIG) {
                string TaskTemplateName = this.TaskTemplateName;
                TaskTemplateName = TaskTemplateName?.Replace("'", "''");
                values = TaskTemplateName == null ? $"{comma}TaskTemplateName = NULL" : $"{comma}TaskTemplateName = '{TaskTemplateName}'";
                comma = ",";
                commandText += values;
            }
            if (_TaskGroupId != _TaskGroupId_ORIG) {
                values = $"{comma}TaskGroupId = {_TaskGroupId}";
                comma = ",";
                commandText += values;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG) {
                values = $"{comma}ComponentTypeId = {_ComponentTypeId}";
                comma = ",";
                commandText += values;
            }
            if (_Instructions != _Instructions_ORIG) {
                string Instructions = this.Instructions;
                Instructions = Instructions?.Replace("'", "''");
                values = Instructions == null ? $"{comma}Instructions = NULL" : $"{comma}Instructions = '{Instructions}'";
                comma = ",";
                commandText += values;
            }
            if (_IsQuantityRequired != _IsQuantityRequired_ORIG) {
                values = $"{comma}IsQuantityRequired = {(_IsQuantityRequired ? 1 : 0)}";
                comma = ",";
                commandText += values;
            }
            // Adds WHERE only when the caller's text is not blank and does not already start with
            // it, compared case-insensitively. A blank where leaves the UPDATE with no WHERE
            // clause, which applies it to every row.
            commandText += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            commandText += where;
            if (comma.Length > 0) {
                result = (database.ExecuteUpdate(commandText) > 0);
            }
            return result;
        }

        public InsertResults InsertOrUpdate(Database database) {
            InsertResults result = null;
            bool doInsert = true;
            // Checks for an existing row using the current TaskTemplateId, not the snapshot. An
            // empty result set leaves doInsert true.
            string commandText = $"SELECT COUNT(*) FROM TaskTemplate ";
            commandText += " WHERE ";
            commandText += $"{$"TaskTemplateId = {TaskTemplateId} "}";
            var results = database.ExecuteSelect(commandText);
            if (results.Rows.Count > 0) {
                doInsert = Convert.ToInt32(results.Rows[0][0]) == 0;
            }
            if (doInsert) {
                result = Insert(database);
                // After an insert, a valid generated identity replaces both the id and its
                // snapshot, so later updates and deletes target the new row.
                if (result != null && result.IdentityValid()) {
                    _TaskTemplateId = (int)result.Identity32;
                    _TaskTemplateId_ORIG = _TaskTemplateId;
                }
                if (result?.RowCount > 0) {
                    dirty = false;
                }
            } else {
                // Update also returns true when there was nothing to write, which is reported here
                // as InsertResults(1).
                if (Update(database)) {
                    result = new InsertResults(1);
                    dirty = false;
                } else {
                    result = new InsertResults(0);
                }
            }
            return result;
        }

        /// <summary>
        /// Forwards to InsertOrUpdate(Database) with the stored database, or throws when none was
        /// stored.
        /// </summary>
        public InsertResults InsertOrUpdate() {
            InsertResults result = null;
            if (mySQLObject != null) {
                result = InsertOrUpdate(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        public string CreateDelete() {
            string commandText = "DELETE FROM TaskTemplate ";
            String values = "";
            commandText += " WHERE ";
            // Uses the same key rule as CreateUpdate: the loaded id when defined, else the current
            // one. The text is never empty, so the length check in Delete always passes.
            values = $"TaskTemplateId = {(_TaskTemplateId_ORIG != Constants.UNDEFINEDINT ? _TaskTemplateId_ORIG : _TaskTemplateId)}";
            commandText += values;
            return commandText;
        }

        /// <summary>
        /// Returns true only when the database reports at least one deleted row.
        /// </summary>
        public bool Delete(Database database) {
            bool result = true;
            string commandText = CreateDelete();
            if (commandText.Length > 0) {
                result = (database.ExecuteDelete(commandText) > 0);
            }
            return result;
        }

        /// <summary>
        /// Forwards to Delete(Database) with the stored database, or throws when none was stored.
        /// </summary>
        public bool Delete() {
            bool result = false;
            if (mySQLObject != null) {
                result = Delete(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        public static bool Delete(Database database, string where) {
            bool result = true;
            // The caller's text always follows a WHERE added here, so it must not start with WHERE
            // itself, unlike the where taken by Update(database, where).
            var commandText = $"DELETE FROM TaskTemplate WHERE {where}";
            if (commandText.Length > 0) {
                result = (database.ExecuteDelete(commandText) > 0);
            }
            return result;
        }

        /// <summary>
        /// Uses only the stored database; the instance's own field values play no part in which
        /// rows are deleted.
        /// </summary>
        public bool Delete(string where) {
            bool result = false;
            if (mySQLObject != null) {
                result = Delete(mySQLObject, where);
            } else {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
    }
}
