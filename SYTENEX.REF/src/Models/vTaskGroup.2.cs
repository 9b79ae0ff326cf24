/*
 * Maps rows of the vTaskGroup view to objects and writes objects back as SQL text built by string
 * concatenation. Rows come in through the DataRow constructors, which call ResolveColumns to find
 * the five columns, possibly under aliases or inside a wider joined row, and copy each value into
 * an _ORIG twin. Property setters mark both the object and the single field dirty; CreateInsert
 * and CreateUpdate emit only the flagged fields, while Update(database, where) compares current
 * values against the _ORIG snapshot instead. A successful Insert or UpdateNoWhereClause clears the
 * flags and refreshes the snapshot, and ResetRecord rolls values back to it. Overloads without a
 * Database argument use the one stored at construction and throw when none was stored.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class vTaskGroup
    {
        /// <summary>
        /// Same limit as the Left(50) call in the TaskGroupName setter, so the two values have to
        /// be changed together.
        /// </summary>
        public static readonly int TaskGroupNameMaxLength = 50; 
        /// <summary>
        /// Same value as the Left(-1) call in the Template setter.
        /// </summary>
        public static readonly int TemplateMaxLength = -1; 
        
        /// <summary>
        /// Leaves mySQLObject null, so the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause and Delete overloads throw until an object is built with a
        /// Database.
        /// </summary>
        public vTaskGroup()
        {
        }
        
        public vTaskGroup(Database database)
        {
            mySQLObject = database;
        }
        
        /// <summary>
        /// Copies the source's current values into both the live and _ORIG fields and leaves every
        /// dirty flag false, so the copy starts clean even when the source had unsaved changes.
        /// </summary>
        public vTaskGroup( vTaskGroup source )
        {
            this._TaskGroupId = source.TaskGroupId;
            this._TaskGroupId_ORIG = this._TaskGroupId;
            
            this._TaskGroupName = source.TaskGroupName;
            this._TaskGroupName_ORIG = this._TaskGroupName;
            
            this._RootTypeId = source.RootTypeId;
            this._RootTypeId_ORIG = this._RootTypeId;
            
            this._IsActive = source.IsActive;
            this._IsActive_ORIG = this._IsActive;
            
            this._Template = source.Template;
            this._Template_ORIG = this._Template;
            
            this.mySQLObject = source.mySQLObject;
        }
        
        /// <summary>
        /// Loads one row, mapping each of the five fields through ResolveColumns; each field read
        /// is also copied to its _ORIG twin, so a freshly loaded object has nothing to insert or
        /// update.
        /// </summary>
        public vTaskGroup( DataRow sourceRow, params Tuple<string, string>[] aliases )
        {
            string sourceColumn = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            
            // ResolveColumns always returns a dictionary holding all five keys, so this branch
            // runs and each TryGetValue finds a column name.
            if (columns != null)
            {
                columns.TryGetValue("TaskGroupId", out sourceColumn);
                // The DataColumnCollection string indexer returns null for a name the table lacks,
                // so a missing column leaves the field at its default instead of throwing.
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    // Field<int> and Field<Boolean> are non-nullable reads, so a DBNull in
                    // TaskGroupId or IsActive throws; RootTypeId uses int? and the two strings
                    // accept null.
                    _TaskGroupId = sourceRow.Field<int>(sourceColumn);
                }
                _TaskGroupId_ORIG = _TaskGroupId;

                columns.TryGetValue("TaskGroupName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _TaskGroupName = sourceRow.Field<string>(sourceColumn);
                }
                _TaskGroupName_ORIG = _TaskGroupName;

                columns.TryGetValue("RootTypeId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _RootTypeId = sourceRow.Field<int?>(sourceColumn);
                }
                _RootTypeId_ORIG = _RootTypeId;

                columns.TryGetValue("IsActive", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _IsActive = sourceRow.Field<Boolean>(sourceColumn);
                }
                _IsActive_ORIG = _IsActive;

                columns.TryGetValue("Template", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _Template = sourceRow.Field<string>(sourceColumn);
                }
                _Template_ORIG = _Template;
            }
        }
        
        /// <summary>
        /// Same mapping as the DataRow-only constructor, but also keeps the Database so the
        /// parameterless save and delete overloads can be used.
        /// </summary>
        public vTaskGroup( Database database, DataRow sourceRow, params Tuple<string, string>[] aliases )
        {
            string sourceColumn = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            
            if (columns != null)
            {
                mySQLObject = database;

                columns.TryGetValue("TaskGroupId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _TaskGroupId = sourceRow.Field<int>(sourceColumn);
                }
                _TaskGroupId_ORIG = _TaskGroupId;

                columns.TryGetValue("TaskGroupName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _TaskGroupName = sourceRow.Field<string>(sourceColumn);
                }
                _TaskGroupName_ORIG = _TaskGroupName;

                columns.TryGetValue("RootTypeId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _RootTypeId = sourceRow.Field<int?>(sourceColumn);
                }
                _RootTypeId_ORIG = _RootTypeId;

                columns.TryGetValue("IsActive", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _IsActive = sourceRow.Field<Boolean>(sourceColumn);
                }
                _IsActive_ORIG = _IsActive;

                columns.TryGetValue("Template", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null) 
                {
                    _Template = sourceRow.Field<string>(sourceColumn);
                }
                _Template_ORIG = _Template;
            }
        }
        /// <summary>
        /// Object-level change flag; every setter raises it, and CreateUpdate uses it to decide
        /// whether to build any SQL.
        /// </summary>
        private bool dirty = false;
        private bool Dirty { get { return dirty; } }
        
        private bool markForDelete = false;
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

        /// <summary>
        /// Connection used by the parameterless overloads; set by the constructors that take a
        /// Database and by SelectOne and SelectMany.
        /// </summary>
        private Database mySQLObject = null;
        
        /// <summary>
        /// The order here is the column order ResolveColumns expects to find consecutively in a
        /// joined row.
        /// </summary>
        private string[] ColumnNames = new string[] { "TaskGroupId", "TaskGroupName", "RootTypeId", "IsActive", "Template"};

        /// <summary>
        /// Each field has three parts: the live value, the _ORIG value as last loaded or saved, and
        /// a flag set only by the setter.
        /// </summary>
        private int _TaskGroupId = Constants.UNDEFINEDINT;
        private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;
        private bool TaskGroupIdDirty = false;
        public int TaskGroupId
        {
            get { return _TaskGroupId; }
            set   { 
                    _TaskGroupId = value;
                    dirty=true;
                    TaskGroupIdDirty = true;
                }
        }

        private string _TaskGroupName = Constants.UNDEFINEDSTRING;
        private string _TaskGroupName_ORIG = Constants.UNDEFINEDSTRING;
        private bool TaskGroupNameDirty = false;
        public string TaskGroupName
        {
            get { return _TaskGroupName; }
            set   { 
                     // Trimmed through Left with the same 50 as TaskGroupNameMaxLength before
                     // storing; a null value reaches Left as its receiver.
                     _TaskGroupName = value.Left(50);	
                    dirty=true;
                    TaskGroupNameDirty = true;
                }
        }

        private int? _RootTypeId = null;
        private int? _RootTypeId_ORIG = null;
        private bool RootTypeIdDirty = false;
        public int? RootTypeId
        {
            get { return _RootTypeId; }
            set   { 
                    _RootTypeId = value;
                    dirty=true;
                    RootTypeIdDirty = true;
                }
        }

        private bool _IsActive = false;
        private bool _IsActive_ORIG = false;
        private bool IsActiveDirty = false;
        public bool IsActive
        {
            get { return _IsActive; }
            set   { 
                    _IsActive = value;
                    dirty=true;
                    IsActiveDirty = true;
                }
        }

        private string _Template = null;
        private string _Template_ORIG = null;
        private bool TemplateDirty = false;
        public string Template
        {
            get { return _Template; }
            set   { 
                     _Template = value.Left(-1);	
                    dirty=true;
                    TemplateDirty = true;
                }
        }

        /// <summary>
        /// Restores every field to its _ORIG value and clears all flags, undoing setter changes
        /// made since the last load or successful save.
        /// </summary>
        public void ResetRecord()
        {
            _TaskGroupId= _TaskGroupId_ORIG;
            TaskGroupIdDirty=false;
        
            _TaskGroupName= _TaskGroupName_ORIG;
            TaskGroupNameDirty=false;
        
            _RootTypeId= _RootTypeId_ORIG;
            RootTypeIdDirty=false;
        
            _IsActive= _IsActive_ORIG;
            IsActiveDirty=false;
        
            _Template= _Template_ORIG;
            TemplateDirty=false;
        
            this.dirty=false; 
            this.MarkForDelete = false; 
        }

        /// <summary>
        /// Maps each name in ColumnNames to the source column to read. When the table has more
        /// columns than ColumnNames, it looks for five consecutive columns whose names start with
        /// each field's alias, in ColumnNames order. For columns [Id, TaskGroupId, TaskGroupName,
        /// RootTypeId, IsActive, Template], Id fails at z 0 so x moves to 1, then all five match
        /// and z reaches 5. Otherwise each name maps to its alias, or itself when no alias is
        /// given.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string aliasValue = "";
            Dictionary <string, string> outputColumns = new Dictionary<string, string> ();
            

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int x = 0;
                int sourceColumnCount = sourceRow.Table.Columns.Count;
                int z = 0;
                int ml_ColumnNamesCount = ColumnNames.Length;
                
                while (x < sourceColumnCount && z < ml_ColumnNamesCount)
                {
                    aliasValue = GetAlias(aliases, ColumnNames[z]);

                    // StartsWith, not equality, so a prefixed duplicate such as TaskGroupId2 also
                    // matches the TaskGroupId slot.
                    if (sourceRow.Table.Columns[x].ColumnName.StartsWith(aliasValue))
                    {
                        outputColumns.Add(ColumnNames[z], sourceRow.Table.Columns[x].ColumnName);
                        x++;
                        z++;
                    }
                    else 
                    {
                        // At z 0 the column is skipped; later in a run x stays put, so the column
                        // that broke the run is tried again as the start of a new one and partial
                        // matches are discarded.
                        if (z == 0) x++;
                        z = 0;
                        outputColumns.Clear();
                    }
                }
                // The loop can also end because the columns ran out in the middle of a run; only a
                // run of all five is kept.
                if (z != ColumnNames.Length) 
                {
                    outputColumns.Clear();
                }
            }
            
            // Also taken when the table has five or fewer columns, because the scan is skipped
            // then; the constructors check that each mapped column exists.
            if (outputColumns.Count == 0) 
            {
                foreach (string columnName in ColumnNames)
                {
                    outputColumns.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            
            return(outputColumns);
        }
        
        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals the name, or the name unchanged.
        /// With aliases [("TaskGroupName","tgName")], TaskGroupName gives tgName and IsActive gives
        /// IsActive.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> foundAlias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = foundAlias != null ? foundAlias.Item2 : columnName;
            }
            
            return(columnName);
        }
        
        /// <summary>
        /// Runs an unfiltered, unordered select and returns an object for the first row only, or
        /// null when the view is empty.
        /// </summary>
        public static vTaskGroup SelectOne(Database database)
        {
            vTaskGroup result = null;
            string sql;

            //Select
            sql = "SELECT * FROM vTaskGroup";
            DataTable resultTable = database.ExecuteSelect(sql);
            if (resultTable.Rows.Count > 0)
            {
                result = new vTaskGroup(resultTable.Rows[0]);
                result.mySQLObject = database;
            }
            return result;
        }

        public static void SelectMax()
        {
        }
        
        /// <summary>
        /// where and orderBy are inserted verbatim after WHERE and ORDER BY, and rowCount 0 or less
        /// means no TOP limit. rowCount 10, where "IsActive = 1" and orderBy "TaskGroupName" give
        /// "SELECT TOP 10 * FROM vTaskGroup WHERE IsActive = 1 ORDER BY TaskGroupName".
        /// </summary>
        public static List<vTaskGroup> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vTaskGroup> returnValues = new List<vTaskGroup>();
            string sql = "";

            //Select
            if( rowCount > 0 )
            {
                if( where.Length > 0 )
                {
                    sql =string.Format("SELECT TOP {0} * FROM vTaskGroup WHERE {1}", rowCount, where);
                }
                else
                {
                    sql=string.Format("SELECT TOP {0} * FROM vTaskGroup", rowCount);
                }
            }
            else
            {
                if( where.Length > 0 )
                {
                    sql =string.Format("SELECT * FROM vTaskGroup WHERE {0}", where);
                }
                else
                {
                    sql=string.Format("SELECT * FROM vTaskGroup");
                }
            }

            if( orderBy.Length > 0 )
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable resultTable = database.ExecuteSelect(sql);
            foreach (DataRow dataRow in resultTable.Rows)
            {
                // Built with no aliases, so each result column must carry the plain field name, or
                // the field keeps its default.
                vTaskGroup o = new vTaskGroup(dataRow);
                o.mySQLObject = database;
                
                returnValues.Add( o );
            }
            
            return returnValues;
        }
        /// <summary>
        /// Emits only the fields whose setters ran, with single quotes doubled in strings and
        /// booleans written as 1 or 0. Setting TaskGroupName to "a'b" and IsActive to true gives
        /// "INSERT INTO vTaskGroup(TaskGroupName,IsActive) VALUES ('a''b',1)".
        /// </summary>
        public String CreateInsert()
        {
            String sql = "INSERT INTO vTaskGroup";
            String sqlColumns = "(";
            String sqlValues = " VALUES (";
            // Stays empty until a field is written, so it doubles as the test for whether any
            // column was added.
            String sqlComma = "";

            if (TaskGroupIdDirty)
            {
                sqlColumns += string.Format("{0}TaskGroupId", sqlComma);
                sqlValues += string.Format("{0}{1}", sqlComma, _TaskGroupId);
                sqlComma = ",";
            }
            
            if (TaskGroupNameDirty)
            {
                sqlColumns += string.Format("{0}TaskGroupName", sqlComma);
                String val_TaskGroupName = TaskGroupName;
                val_TaskGroupName= val_TaskGroupName?.Replace("'","''");
                sqlValues += val_TaskGroupName == null ? string.Format("{0}null", sqlComma) : string.Format("{0}'{1}'", sqlComma, val_TaskGroupName);
                sqlComma = ",";
            }
            
            if (RootTypeIdDirty)
            {
                sqlColumns += string.Format("{0}RootTypeId", sqlComma);
                if ( !_RootTypeId.HasValue )
                {
                    sqlValues += string.Format("{0}null", sqlComma);
                }
                else
                {
                    sqlValues += string.Format("{0}{1}", sqlComma, _RootTypeId);
                }
                sqlComma = ",";
            }
            
            if (IsActiveDirty)
            {
                sqlColumns += string.Format("{0}IsActive", sqlComma);
                sqlValues += string.Format("{0}{1}", sqlComma, (_IsActive ? 1 : 0));
                sqlComma = ",";
            }
            
            if (TemplateDirty)
            {
                sqlColumns += string.Format("{0}Template", sqlComma);
                String val_Template = Template;
                val_Template= val_Template?.Replace("'","''");
                sqlValues += val_Template == null ? string.Format("{0}null", sqlComma) : string.Format("{0}'{1}'", sqlComma, val_Template);
                sqlComma = ",";
            }
            
            // With no dirty field an empty string is returned, which Insert treats as nothing to
            // send.
            if (sqlComma.Length == 0) return "";
            sql += sqlColumns + ")";
            sql += sqlValues + ")";
            
            return sql;
        }

        /// <summary>
        /// Returns null when there is nothing to insert. Flags are cleared and the _ORIG snapshot
        /// refreshed only when the result reports at least one row.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults resultID = null;
            string sql = CreateInsert();
            
            if (sql.Length > 0) 
            {
                resultID = database.ExecuteInsert(sql);
                if (resultID != null && resultID.RowCount > 0)
                {
                    dirty = false;
                    TaskGroupIdDirty = false; 
                    TaskGroupNameDirty = false; 
                    RootTypeIdDirty = false; 
                    IsActiveDirty = false; 
                    TemplateDirty = false; 
                    _TaskGroupId_ORIG = _TaskGroupId;
                    _TaskGroupName_ORIG = _TaskGroupName;
                    _RootTypeId_ORIG = _RootTypeId;
                    _IsActive_ORIG = _IsActive;
                    _Template_ORIG = _Template;
                }
            }
            return(resultID);
        }

        public InsertResults Insert()
        {
            InsertResults resultID = null;
            if (mySQLObject != null) 
            {
                resultID = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return( resultID );
        }
        
        /// <summary>
        /// Builds an UPDATE with no WHERE clause, listing only the fields whose setters ran. The
        /// object-level flag is cleared first and raised again by each dirty field, so dirty alone
        /// with no field flags yields an empty string. This method does not clear the per-field
        /// flags.
        /// </summary>
        public String CreateUpdate()
        {
            String sql = "";

            if (dirty)
            {
                dirty = false;
                String sqlComma = "";
                String sqlColumns = "";

                sql = "UPDATE vTaskGroup SET ";
        
                if (TaskGroupIdDirty) 
                {
                    dirty = true;
                    sqlColumns = string.Format("{0}TaskGroupId = {1}", sqlComma, _TaskGroupId);
                    sqlComma = ",";
                    sql += sqlColumns;
                }
            
                if (TaskGroupNameDirty) 
                {
                    dirty = true;
                    // A name still equal to Constants.UNDEFINEDSTRING, the value a new object
                    // starts with, is written as NULL.
                    if (_TaskGroupName == Constants.UNDEFINEDSTRING) 
                    {
                        sqlColumns = string.Format("{0}TaskGroupName = NULL", sqlComma, _TaskGroupName);
                    }
                    else 
                    {
                        String val_TaskGroupName = TaskGroupName;
                        val_TaskGroupName= val_TaskGroupName?.Replace("'","''");
                        sqlColumns = val_TaskGroupName == null ? string.Format("{0}TaskGroupName = NULL", sqlComma) : string.Format("{0}TaskGroupName = '{1}'", sqlComma, val_TaskGroupName);
                    }
                    sqlComma = ",";
                    sql += sqlColumns;
                }
            
                if (RootTypeIdDirty) 
                {
                    dirty = true;
                    if (!_RootTypeId.HasValue) 
                    {
                        sqlColumns = string.Format("{0}RootTypeId = NULL", sqlComma, _RootTypeId);
                    }
                    else 
                    {
                        sqlColumns = string.Format("{0}RootTypeId = {1}", sqlComma, _RootTypeId);
                    }
                    sqlComma = ",";
                    sql += sqlColumns;
                }
            
                if (IsActiveDirty) 
                {
                    dirty = true;
                    sqlColumns = string.Format("{0}IsActive = {1}", sqlComma, (_IsActive ? 1 : 0));
                    sqlComma = ",";
                    sql += sqlColumns;
                }
            
                if (TemplateDirty) 
                {
                    dirty = true;
                    if (_Template == null) 
                    {
                        sqlColumns = string.Format("{0}Template = NULL", sqlComma, _Template);
                    }
                    else 
                    {
                        String val_Template = Template;
                        // Reached only when _Template is not null, so no null-conditional call is
                        // needed here.
                        val_Template= val_Template.Replace("'","''");
                        sqlColumns = string.Format("{0}Template = '{1}'", sqlComma, val_Template);
                    }
                    sqlComma = ",";
                    sql += sqlColumns;
                }
            }            
            if (!dirty)
            {
                sql = "";                
            }
            
            return sql;
        }
        
        /// <summary>
        /// Sends CreateUpdate's statement, which has no WHERE, so it affects every row the view
        /// exposes. Returns true when there is nothing to send; on a positive row count it clears
        /// the flags and refreshes the _ORIG snapshot.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool returnStatus = true;
            String sql = CreateUpdate();
            
            if (sql.Length > 0) 
            {
                returnStatus = (database.ExecuteUpdate(sql) > 0 );
                if (returnStatus)
                {
                    dirty = false;
                    TaskGroupIdDirty = false; 
                    TaskGroupNameDirty = false; 
                    RootTypeIdDirty = false; 
                    IsActiveDirty = false; 
                    TemplateDirty = false; 
                    _TaskGroupId_ORIG = _TaskGroupId;
                    _TaskGroupName_ORIG = _TaskGroupName;
                    _RootTypeId_ORIG = _RootTypeId;
                    _IsActive_ORIG = _IsActive;
                    _Template_ORIG = _Template;
                }
            }
            return returnStatus;
        }

        public bool UpdateNoWhereClause()
        {
            bool returnStatus = false;
            if (mySQLObject != null) 
            {
                returnStatus = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return( returnStatus );
        }        

        /// <summary>
        /// Unlike CreateUpdate, it finds changes by comparing each field with its _ORIG value, so a
        /// setter call that restores the original value writes nothing. It leaves flags and the
        /// snapshot unchanged, and returns true without executing when no field differs.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool returnStatus = true;
            string sqlCommand = "";
            String sqlComma = "";
            String sqlColumns = "";
            
            sqlCommand = "UPDATE vTaskGroup SET ";
        
            if (_TaskGroupId != _TaskGroupId_ORIG) 
            {
                sqlColumns = string.Format("{0}TaskGroupId = {1}", sqlComma, _TaskGroupId);
                sqlComma = ",";
                sqlCommand += sqlColumns;
            }
        
            if (_TaskGroupName != _TaskGroupName_ORIG) 
            {
                String val_TaskGroupName = TaskGroupName;
                val_TaskGroupName= val_TaskGroupName?.Replace("'","''");
                sqlColumns = val_TaskGroupName == null ? string.Format("{0}TaskGroupName = NULL", sqlComma) : string.Format("{0}TaskGroupName = '{1}'", sqlComma, val_TaskGroupName);
                sqlComma = ",";
                sqlCommand += sqlColumns;
            }
        
            if (_RootTypeId != _RootTypeId_ORIG) 
            {
                if (!_RootTypeId.HasValue) 
                {
                    sqlColumns = string.Format("{0}RootTypeId = NULL", sqlComma);
                }
                else 
                {
                    sqlColumns = string.Format("{0}RootTypeId = {1}", sqlComma, _RootTypeId);
                }
                sqlComma = ",";
                sqlCommand += sqlColumns;
            }
        
            if (_IsActive != _IsActive_ORIG) 
            {
                sqlColumns = string.Format("{0}IsActive = {1}", sqlComma, (_IsActive ? 1 : 0));
                sqlComma = ",";
                sqlCommand += sqlColumns;
            }
        
            if (_Template != _Template_ORIG) 
            {
                String val_Template = Template;
                val_Template= val_Template?.Replace("'","''");
                sqlColumns = val_Template == null ? string.Format("{0}Template = NULL", sqlComma) : string.Format("{0}Template = '{1}'", sqlComma, val_Template);
                sqlComma = ",";
                sqlCommand += sqlColumns;
            }
        
            sqlCommand += " ";
            // where follows SET verbatim after one space, so the caller has to include the WHERE
            // keyword, unlike in Delete.
            sqlCommand += where;
            
            if (sqlComma.Length > 0) 
            {
                returnStatus = ((database.ExecuteUpdate(sqlCommand) > 0));
            }

            return returnStatus;
        }

        /// <summary>
        /// Counts every row in the view: with zero rows it inserts, otherwise it runs
        /// UpdateNoWhereClause against all rows. An update is reported as InsertResults(1) on
        /// success or InsertResults(0) otherwise.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults resultID = null; 
            String sql = "";
            bool doInsert = true;

            sql = string.Format("SELECT COUNT(*) FROM vTaskGroup ");

            DataTable resultTable = database.ExecuteSelect(sql);
            if (resultTable.Rows.Count > 0)
            {
                // If the count query returns no row, doInsert stays true and the insert path is
                // taken.
                doInsert = (Convert.ToInt32(resultTable.Rows[0][0]) == 0);
            }
            
            if (doInsert)
            {
                resultID = Insert(database);
                if (resultID != null) resultID.IdentityValid();
                if (resultID != null && resultID.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (UpdateNoWhereClause(database) )
                {
                    resultID = new InsertResults(1);
                    dirty = false;	
                }
                else
                {
                    resultID = new InsertResults(0);
                }
            }
            
            return resultID;
        }
        
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults returnValue = null;
            
            if (mySQLObject != null)
            {
                returnValue = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }

        public String CreateDelete()
        {
            String sql = "DELETE FROM vTaskGroup ";
            String sqlWhere = "";
            
            if( sqlWhere.Length == 0 )
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            
            return sql;
        }
        
        public bool DeleteNoWhereClause(Database database)
        {
            bool returnStatus = true;
            String sql = CreateDelete();

            if (sql.Length > 0)
            {
                returnStatus = (database.ExecuteDelete(sql) > 0);
            }
            return returnStatus;
        }
        
        public bool DeleteNoWhereClause()
        {
            bool returnStatus = false;
            if (mySQLObject != null) 
            {
                returnStatus = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return( returnStatus );
        }        
        
        /// <summary>
        /// where goes after a WHERE keyword the method writes itself, so the caller passes only the
        /// condition. Returns whether at least one row was deleted.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool returnStatus = true;
            string sqlCommand = string.Format("DELETE FROM vTaskGroup WHERE {0}", where);
            if (sqlCommand.Length > 0)
            {
                returnStatus = (database.ExecuteDelete(sqlCommand) > 0);
            }
            return returnStatus;
            
        }

        /// <summary>
        /// Uses the stored Database and throws when the object was built without one.
        /// </summary>
        public bool Delete(string where)
        {
            bool returnStatus = false;
            if (mySQLObject != null) 
            {
                returnStatus = Delete(mySQLObject, where);
            }
            else 
            {
                throw new Exception("SQLObject is null");
            }
            return( returnStatus );
        }
        
    
    }
}
