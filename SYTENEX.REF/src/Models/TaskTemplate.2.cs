/*
 * Maps rows of the TaskTemplate table to objects and writes changes back as SQL text, built by
 * string formatting and run through the CommonLibrary Database object. Each column has a current
 * value, a snapshot of its last loaded or saved value, and a per-field dirty flag that its setter
 * raises. The static Select methods build queries and turn result rows into objects through the
 * DataRow constructors, which call ResolveColumns to find which row column holds which field.
 * Insert, Update and InsertOrUpdate use the dirty flags or the snapshots to pick the columns to
 * write, and after a reported success they clear the flags and refresh the snapshots. Instance
 * methods without a Database argument use the one held since construction or selection, and they
 * throw when there is none.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class TaskTemplate
    {
        public int TaskTemplateId
        {
            get { return _TaskTemplateId; }
            // Every setter stores the value and raises both the object-wide dirty flag and its own
            // field flag, even when the new value equals the old one. CreateInsert and
            // CreateUpdate write only the fields whose flag is raised.
            set
            {
                _TaskTemplateId = value;
                dirty = true;
                TaskTemplateIdDirty = true;
            }
        }

        public string TaskTemplateName
        {
            get { return _TaskTemplateName; }
            set
            {
                // The value passes through Left with 50, the same figure as
                // TaskTemplateNameMaxLength, before it is stored.
                _TaskTemplateName = value.Left(50);
                dirty = true;
                TaskTemplateNameDirty = true;
            }
        }

        public int TaskGroupId
        {
            get { return _TaskGroupId; }
            set
            {
                _TaskGroupId = value;
                dirty = true;
                TaskGroupIdDirty = true;
            }
        }

        public int ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set
            {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }

        public string Instructions
        {
            get { return _Instructions; }
            set
            {
                // Left is called with -1, the same figure as InstructionsMaxLength, so the two
                // appear together and change together.
                _Instructions = value.Left(-1);
                dirty = true;
                InstructionsDirty = true;
            }
        }

        public bool IsQuantityRequired
        {
            get { return _IsQuantityRequired; }
            set
            {
                _IsQuantityRequired = value;
                dirty = true;
                IsQuantityRequiredDirty = true;
            }
        }


        /// <summary>
        /// Leaves every field at its declared default and holds no Database, so the parameterless
        /// Insert, Update, InsertOrUpdate and Delete throw on an object built this way.
        /// </summary>
        public TaskTemplate() { }

        public TaskTemplate(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies values straight into the backing fields and sets each snapshot to the copied
        /// value, so the copy starts with no dirty flags even when the source had unsaved changes;
        /// it shares the source's Database reference.
        /// </summary>
        public TaskTemplate(TaskTemplate source)
        {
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
        /// Loads fields from a row but holds no Database; SelectOne, SelectMax and SelectMany
        /// attach one right after calling this.
        /// </summary>
        public TaskTemplate(DataRow sourceRow, params Tuple<String, String>[] aliases)
        {
            String columnName = "";
            // ResolveColumns always returns a dictionary holding all six field names, so each
            // TryGetValue below finds a column name to look up.
            Dictionary<string,string> columnMap = ResolveColumns(sourceRow, aliases);
            if(columnMap != null)
            {
                columnMap.TryGetValue("TaskTemplateId", out columnName);
                // The column collection indexer returns null for an absent name, so a field
                // missing from the row keeps its declared default. Each snapshot is then set to
                // the loaded value, so a freshly loaded object has nothing to write. Field<int>
                // and Field<bool> throw on a DBNull cell, while Field<String> yields null.
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskTemplateId = (int)sourceRow.Field<int>(columnName);
                }
                _TaskTemplateId_ORIG = _TaskTemplateId;
                columnMap.TryGetValue("TaskTemplateName", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskTemplateName = (String)sourceRow.Field<String>(columnName);
                }
                _TaskTemplateName_ORIG = _TaskTemplateName;
                columnMap.TryGetValue("TaskGroupId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupId = (int)sourceRow.Field<int>(columnName);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
                columnMap.TryGetValue("ComponentTypeId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = (int)sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                columnMap.TryGetValue("Instructions", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _Instructions = (String)sourceRow.Field<String>(columnName);
                }
                _Instructions_ORIG = _Instructions;
                columnMap.TryGetValue("IsQuantityRequired", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _IsQuantityRequired = (bool)sourceRow.Field<bool>(columnName);
                }
                _IsQuantityRequired_ORIG = _IsQuantityRequired;
            }
        }

        /// <summary>
        /// Loads the row the same way as the row-only constructor, and also stores the Database for
        /// the parameterless save and delete methods.
        /// </summary>
        public TaskTemplate(Database database, DataRow sourceRow, params Tuple<String, String>[] aliases)
        {
            String columnName = "";
            Dictionary<string,string> columnMap = ResolveColumns(sourceRow, aliases);
            if(columnMap != null)
            {
                mySQLObject = database;
                columnMap.TryGetValue("TaskTemplateId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskTemplateId = (int)sourceRow.Field<int>(columnName);
                }
                _TaskTemplateId_ORIG = _TaskTemplateId;
                columnMap.TryGetValue("TaskTemplateName", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskTemplateName = (String)sourceRow.Field<String>(columnName);
                }
                _TaskTemplateName_ORIG = _TaskTemplateName;
                columnMap.TryGetValue("TaskGroupId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupId = (int)sourceRow.Field<int>(columnName);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
                columnMap.TryGetValue("ComponentTypeId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = (int)sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                columnMap.TryGetValue("Instructions", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _Instructions = (String)sourceRow.Field<String>(columnName);
                }
                _Instructions_ORIG = _Instructions;
                columnMap.TryGetValue("IsQuantityRequired", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    _IsQuantityRequired = (bool)sourceRow.Field<bool>(columnName);
                }
                _IsQuantityRequired_ORIG = _IsQuantityRequired;
            }
        }

        /// <summary>
        /// Returns the first row whose TaskTemplateId equals the argument, or null when none
        /// matches; the id is formatted into the SQL text as a number.
        /// </summary>
        public static TaskTemplate SelectOne(Database database
        , int TaskTemplateId
        )
        {
            TaskTemplate resultObject = null;
    
            String query = "SELECT * FROM TaskTemplate WHERE ";
            query += string.Format("TaskTemplateId = " + "{0}", TaskTemplateId);

            DataTable resultTable = database.ExecuteSelect(query);
            if(resultTable.Rows.Count > 0)
            {
                resultObject = new TaskTemplate(resultTable.Rows[0]);
                // The row constructor takes no Database, so it is attached here to make the
                // parameterless Update, Insert and Delete usable on the result.
                resultObject.mySQLObject = database;
            }
            return resultObject;
        }

        /// <summary>
        /// The subquery picks the highest TaskTemplateId, so this returns that row, or null when
        /// the table is empty.
        /// </summary>
        public static TaskTemplate SelectMax(Database database)
        {
            TaskTemplate resultObject = null;

            String query = "SELECT * FROM TaskTemplate WHERE TaskTemplateId = (SELECT MAX(TaskTemplateId) FROM TaskTemplate) ";
            DataTable resultTable = database.ExecuteSelect(query);

            if(resultTable.Rows.Count > 0)
            {
                resultObject = new TaskTemplate(resultTable.Rows[0]);
                resultObject.mySQLObject = database;
            }
            return resultObject;
        }

        /// <summary>
        /// where and orderBy go into the SQL verbatim and the method adds the WHERE and ORDER BY
        /// keywords itself; a rowCount of zero or less means no TOP limit. For example rowCount 5,
        /// where "TaskGroupId = 3" and orderBy "TaskTemplateName" give SELECT TOP 5 * FROM
        /// TaskTemplate WHERE TaskGroupId = 3 ORDER BY TaskTemplateName. Passing null instead of an
        /// empty string throws when .Length is read.
        /// </summary>
        public static List<TaskTemplate> SelectMany(Database database, String where="", String orderBy="", int rowCount=0)
        {
            List<TaskTemplate> objectList = new List<TaskTemplate>();
            String query = "";

            if(rowCount > 0)
            {
                if(where.Length > 0)
                {
                    query = string.Format("SELECT TOP {0} * FROM TaskTemplate WHERE {1}" , rowCount, where);
                }
                else
                {
                    query = string.Format("SELECT TOP {0} * FROM TaskTemplate" , rowCount);
                }
            }
            else if(where.Length > 0)
            {
                query = string.Format("SELECT * FROM TaskTemplate WHERE {0}", where  );
            }
            else
            {
                query = string.Format("SELECT * FROM TaskTemplate" );
            }

            if(orderBy.Length > 0)
            {
                query += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable resultTable = database.ExecuteSelect(query);
            // Each row becomes its own object holding the same Database; an empty result gives an
            // empty list, never null.
            foreach(DataRow row in resultTable.Rows)
            {
                TaskTemplate tempObject = new TaskTemplate(row);
                tempObject.mySQLObject = database;
                objectList.Add(tempObject);

            }
            return objectList;
        }

        /// <summary>
        /// Keys the result by TaskTemplateId. ToDictionary throws if two loaded objects share an
        /// id, for example when the id column is absent from the result and every object keeps the
        /// same default.
        /// </summary>
        public static Dictionary<int, TaskTemplate> SelectManyDictionary(Database database, String where="", String orderBy="", int rowCount=0)
        {
            List<TaskTemplate> objectList = SelectMany(database, where, orderBy, rowCount);
            return objectList.ToDictionary(z => z.TaskTemplateId, z => z);
        }

        /// <summary>
        /// Lists only the fields whose dirty flag is raised, in ColumnNames order. Strings are
        /// wrapped in single quotes with each quote doubled, a null Instructions becomes the null
        /// literal, and the bool is written as 1 or 0. For example, with only TaskTemplateName set
        /// to it's and IsQuantityRequired set to true, the result is INSERT INTO
        /// TaskTemplate(TaskTemplateName,IsQuantityRequired) VALUES ('it''s',1). TaskTemplateId is
        /// included only if its setter was called.
        /// </summary>
        public string CreateInsert()
        {
            String insert = "INSERT INTO TaskTemplate";
            String columns = "(";
            String values = " VALUES (";
            String delimiter = "";
            if(TaskTemplateIdDirty == true)
            {
                columns += string.Format("{0}TaskTemplateId", delimiter);
                values += string.Format("{0}{1}" ,delimiter ,_TaskTemplateId);
                delimiter = ",";
            }
            if(TaskTemplateNameDirty == true)
            {
                columns += string.Format("{0}TaskTemplateName", delimiter);
                String tempString = TaskTemplateName;
                tempString = tempString.Replace("'", "''");
                values += string.Format("{0}'{1}'" ,delimiter ,tempString);
                delimiter = ",";
            }
            if(TaskGroupIdDirty == true)
            {
                columns += string.Format("{0}TaskGroupId", delimiter);
                values += string.Format("{0}{1}" ,delimiter ,_TaskGroupId);
                delimiter = ",";
            }
            if(ComponentTypeIdDirty == true)
            {
                columns += string.Format("{0}ComponentTypeId", delimiter);
                values += string.Format("{0}{1}" ,delimiter ,_ComponentTypeId);
                delimiter = ",";
            }
            if(InstructionsDirty == true)
            {
                columns += string.Format("{0}Instructions", delimiter);
                String tempString = Instructions;
                tempString = tempString?.Replace("'", "''");
                values += tempString == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'" ,delimiter ,tempString);
                delimiter = ",";
            }
            if(IsQuantityRequiredDirty == true)
            {
                columns += string.Format("{0}IsQuantityRequired", delimiter);
                values += string.Format("{0}{1}" ,delimiter ,_IsQuantityRequired == true ? 1 : 0);
                delimiter = ",";
            }
            insert += columns + ")";
            insert += values + ")";
            // delimiter stays empty only when no field was appended, which is how an object with
            // nothing to insert yields an empty string instead of a statement with empty lists.
            return(delimiter.Length > 0 ? insert : "");
        }

        /// <summary>
        /// Returns null without a database call when CreateInsert has nothing to write. Flags are
        /// cleared and snapshots taken only when the result reports at least one row; otherwise the
        /// flags stay raised, so a retry sends the same columns. The identity value is not read
        /// here; InsertOrUpdate does that.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults insertResults = null;

            String sqlStatement = CreateInsert();
            if(sqlStatement.Length > 0)
            {
                insertResults = database.ExecuteInsert(sqlStatement);
                if(insertResults != null)
                {
                    if(insertResults.RowCount > 0)
                    {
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
            }

            return(insertResults);
        }

        /// <summary>
        /// Uses the Database held by the object and throws when none was supplied through a
        /// constructor or a Select method.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults insertResults = null;
            if(mySQLObject != null)
            {
                insertResults = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return(insertResults);
        }

        /// <summary>
        /// Builds a SET clause from the flagged fields and a WHERE on the snapshot id, falling back
        /// to the current id while the snapshot still holds Constants.UNDEFINEDINT. Changing the
        /// key therefore moves the stored row: a row loaded with id 7 and then given id 9 produces
        /// UPDATE TaskTemplate SET TaskTemplateId = 9 WHERE TaskTemplateId = 7.
        /// </summary>
        public string CreateUpdate()
        {
            String updateStatement = "";
            if(dirty == true)
            {
                // dirty is cleared here and raised again by each flagged field, so it ends true
                // only when at least one column was written. If none was, the statement is
                // discarded below and dirty is left false.
                dirty = false;
                String delimiter = "";
                String setValues = "";
                updateStatement = "UPDATE TaskTemplate SET ";
                if(TaskTemplateIdDirty == true)
                {
                    dirty = true;
                    setValues = string.Format("{0}TaskTemplateId = {1}", delimiter, _TaskTemplateId);
                    delimiter = ",";
                    updateStatement += setValues;
                }
                if(TaskTemplateNameDirty == true)
                {
                    dirty = true;
                    // A name equal to Constants.UNDEFINEDSTRING is written as NULL rather than as
                    // that text.
                    if(_TaskTemplateName == Constants.UNDEFINEDSTRING)
                    {
                        setValues = string.Format("{0}TaskTemplateName = NULL", delimiter, _TaskTemplateName);
                    }
                    else
                    {
                        String fixTaskTemplateName = TaskTemplateName;
                        fixTaskTemplateName = fixTaskTemplateName.Replace("'", "''");
                        setValues = string.Format("{0}TaskTemplateName = '{1}'", delimiter, fixTaskTemplateName);
                    }
                    delimiter = ",";
                    updateStatement += setValues;
                }
                if(TaskGroupIdDirty == true)
                {
                    dirty = true;
                    setValues = string.Format("{0}TaskGroupId = {1}", delimiter, _TaskGroupId);
                    delimiter = ",";
                    updateStatement += setValues;
                }
                if(ComponentTypeIdDirty == true)
                {
                    dirty = true;
                    setValues = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                    delimiter = ",";
                    updateStatement += setValues;
                }
                if(InstructionsDirty == true)
                {
                    dirty = true;
                    // A null Instructions becomes SQL NULL; any other text has its single quotes
                    // doubled and is quoted.
                    if(_Instructions == null)
                    {
                        setValues = string.Format("{0}Instructions = NULL", delimiter,_Instructions);
                    }
                    else
                    {
                        String fixInstructions = Instructions;
                        fixInstructions = fixInstructions.Replace("'", "''");
                        setValues = string.Format("{0}Instructions = '{1}'", delimiter, fixInstructions);
                    }
                    delimiter = ",";
                    updateStatement += setValues;
                }
                if(IsQuantityRequiredDirty == true)
                {
                    dirty = true;
                    setValues = string.Format("{0}IsQuantityRequired = {1}", delimiter, _IsQuantityRequired == true ? 1 : 0);
                    delimiter = ",";
                    updateStatement += setValues;
                }
                updateStatement += " WHERE ";
                setValues = string.Format("TaskTemplateId = {0}", _TaskTemplateId_ORIG != Constants.UNDEFINEDINT ? _TaskTemplateId_ORIG : _TaskTemplateId);
                updateStatement += setValues;
            }
            if(dirty == false)
            {
                updateStatement = "";
            }
            return(updateStatement );
        }

        /// <summary>
        /// Returns true without a database call when there is nothing to write. Otherwise success
        /// means at least one row was affected, and only then are the flags cleared and the
        /// snapshots refreshed, so after a zero-row update the flags and the old key remain for
        /// another attempt.
        /// </summary>
        public bool Update(Database database)
        {
            bool status = true;
            String sqlStatement = CreateUpdate();
            if(sqlStatement.Length > 0)
            {
                status = (database.ExecuteUpdate(sqlStatement) > 0);
                if(status == true)
                {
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
            return(status);
        }

        /// <summary>
        /// Uses the held Database and throws when the object has none.
        /// </summary>
        public bool Update()
        {
            bool status = false;
            if(mySQLObject != null)
            {
                status = Update(mySQLObject );
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return(status);
        }

        /// <summary>
        /// Picks columns by comparing each current value with its snapshot rather than by dirty
        /// flags, so a field set back to its original value is not written. where is appended after
        /// one space with no keyword added, so the caller supplies it, as in "WHERE TaskGroupId =
        /// 3". Flags and snapshots are left unchanged, so a later call sends the same columns
        /// again. With no differences nothing runs and the result is true.
        /// </summary>
        public bool Update(Database database, String where)
        {
            bool status = true;
            String updateStatement = "";
            String delimiter = "";
            String setValues = "";
            updateStatement = "UPDATE TaskTemplate SET ";
            if(_TaskTemplateId != _TaskTemplateId_ORIG)
            {
                setValues = string.Format("{0}TaskTemplateId = {1}", delimiter, _TaskTemplateId);
                delimiter = ",";
                updateStatement += setValues;
            }

            // String != compares contents, so a new string with the same text counts as unchanged.
            if(_TaskTemplateName != _TaskTemplateName_ORIG)
            {
                String fixTaskTemplateName = TaskTemplateName;
                fixTaskTemplateName = fixTaskTemplateName.Replace("'", "''");
                setValues = string.Format("{0}TaskTemplateName = '{1}'" ,delimiter, fixTaskTemplateName);
                delimiter = ",";
                updateStatement += setValues;
            }
            if(_TaskGroupId != _TaskGroupId_ORIG)
            {
                setValues = string.Format("{0}TaskGroupId = {1}", delimiter, _TaskGroupId);
                delimiter = ",";
                updateStatement += setValues;
            }
            if(_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                setValues = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId);
                delimiter = ",";
                updateStatement += setValues;
            }
            if(_Instructions != _Instructions_ORIG)
            {
                String fixInstructions = Instructions;
                fixInstructions = fixInstructions?.Replace("'", "''");
                setValues = fixInstructions == null ? string.Format("{0}Instructions = NULL", delimiter) : string.Format("{0}Instructions = '{1}'" ,delimiter, fixInstructions);
                delimiter = ",";
                updateStatement += setValues;
            }
            if(_IsQuantityRequired != _IsQuantityRequired_ORIG)
            {
                setValues = string.Format("{0}IsQuantityRequired = {1}", delimiter, _IsQuantityRequired == true ? 1 : 0);
                delimiter = ",";
                updateStatement += setValues;
            }
            updateStatement += " ";
            updateStatement += where;

            if(delimiter.Length > 0)
            {
                status = (database.ExecuteUpdate(updateStatement) > 0);
            }
            return(status);
        }

        /// <summary>
        /// Counts rows with the current TaskTemplateId, not the snapshot, and inserts when the
        /// count is zero or no row comes back; otherwise it runs Update. After an insert whose
        /// result carries a valid identity, that value becomes both the id and its snapshot, so
        /// later updates and deletes target the new row.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults insertResults = null;
            Boolean isInsert = true;
            String query = string.Format("SELECT COUNT(*) FROM TaskTemplate ");
            query += " WHERE ";
            query += string.Format(string.Format("TaskTemplateId = {0} ", TaskTemplateId));
            DataTable resultsTable = database.ExecuteSelect(query);
            if(resultsTable.Rows.Count > 0)
            {
                // COUNT(*) comes back as a single cell, converted here so that zero selects the
                // insert branch.
                isInsert = (Convert.ToInt32(resultsTable.Rows[0][0]) == 0);
            }
            if(isInsert == true)
            {
                insertResults = Insert(database);
                if(insertResults != null && insertResults.IdentityValid() == true)
                {
                    _TaskTemplateId = insertResults.Identity32.Value;
                    _TaskTemplateId_ORIG = _TaskTemplateId;
                }
                if(insertResults != null)
                {
                    if(insertResults.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else
            {
                // Update returns true when nothing needs writing, so an unchanged existing record
                // also yields InsertResults(1).
                if(Update(database) == true)
                {
                    insertResults = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    insertResults = new InsertResults(0);
                }
            }
            return(insertResults);
        }

        /// <summary>
        /// Uses the held Database and throws when the object has none.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults insertResults = null;
            if(mySQLObject != null)
            {
                insertResults = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return(insertResults);
        }

        /// <summary>
        /// Targets the snapshot id, or the current id while the snapshot is still
        /// Constants.UNDEFINEDINT, so a record whose key was changed but not saved deletes the
        /// stored row. The statement is never empty.
        /// </summary>
        public string CreateDelete()
        {
            String deleteStatement = "";
            deleteStatement = "DELETE FROM TaskTemplate ";
            String setValues = "";
            deleteStatement += " WHERE ";
            setValues = string.Format("TaskTemplateId = {0}", _TaskTemplateId_ORIG != Constants.UNDEFINEDINT ? _TaskTemplateId_ORIG : _TaskTemplateId);
            deleteStatement += setValues;
            return(deleteStatement );
        }

        /// <summary>
        /// Returns true only when at least one row was deleted; the object's values, flags and
        /// snapshots are left as they were.
        /// </summary>
        public bool Delete(Database database)
        {
            bool status = true;
            String sqlStatement = CreateDelete();
            if(sqlStatement.Length > 0)
            {
                status = (database.ExecuteDelete(sqlStatement) > 0);
            }
            return(status);
        }

        public bool Delete()
        {
            bool status = false;
            if(mySQLObject != null)
            {
                status = Delete(mySQLObject );
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return(status);
        }

        /// <summary>
        /// Here the method adds the WHERE keyword and where follows it, unlike Update(Database,
        /// String), where the caller supplies the keyword. The result is true only when a row was
        /// deleted.
        /// </summary>
        public static bool Delete(Database database, String where)
        {
            bool status = true;
            String deleteStatement = string.Format("DELETE FROM TaskTemplate WHERE {0}", where);
            if(deleteStatement.Length > 0)
            {
                status = (database.ExecuteDelete(deleteStatement) > 0);
            }
            return(status);
        }

        /// <summary>
        /// Passes where to the static overload using the held Database and throws when the object
        /// has none.
        /// </summary>
        public bool Delete(String where)
        {
            bool status = false;
            if(mySQLObject != null)
            {
                status = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return(status);
        }

        /// <summary>
        /// Restores every field from its snapshot and clears all flags, discarding changes made
        /// since the last load, copy or successful save.
        /// </summary>
        public void ResetRecord()
        {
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
            markForDelete= false;
        }

        /// <summary>
        /// Finds which row columns hold the six fields. When the row has more columns than there
        /// are field names, it looks for six consecutive columns whose names start with the
        /// expected names, after aliasing, in ColumnNames order, and maps each field to the full
        /// column name found there.
        /// </summary>
        public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<String, String>[] aliases)
        {
            String currentColumnName = "";
            Dictionary<string,string> columnMap = new Dictionary<string,string>();
            if(sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int x = 0;
                int i = 0;
                // x walks the row columns and i the expected names. A mismatch partway through a
                // run clears the map and retries the same column as the start of a new run; only a
                // mismatch on the first name moves x on. Given columns TaskGroupName,
                // TaskTemplateId, TaskTemplateName, TaskGroupId, ComponentTypeId, Instructions and
                // IsQuantityRequired, x=0 fails at i=0 so x becomes 1, then six matches take i to
                // 6 and the loop ends with a full map.
                while(x < sourceRow.Table.Columns.Count && i < ColumnNames.Length)
                {
                    currentColumnName = GetAlias(aliases, ColumnNames[i]);
                    // Matching is by prefix, so a column named TaskTemplateIdX is also accepted
                    // for TaskTemplateId.
                    if(sourceRow.Table.Columns[x].ColumnName.StartsWith(currentColumnName))
                    {
                        columnMap.Add(ColumnNames[i], sourceRow.Table.Columns[x].ColumnName);
                        x += 1;
                        i += 1;
                    }
                    else
                    {
                        if (i == 0) x += 1;
                        i = 0;
                        columnMap.Clear();
                    }
                }
                // A run cut short by the end of the columns is discarded.
                if(i != ColumnNames.Length)
                {
                    columnMap.Clear();
                }
            }
            // With six or fewer columns, or no complete run, each field maps to its alias or its
            // own name, and the constructors then skip any name the row lacks. Either way the
            // result holds all six keys.
            if(columnMap.Count == 0)
            {
                foreach(String columnName in ColumnNames)
                {
                    columnMap.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return(columnMap);
        }

        /// <summary>
        /// Each tuple maps a field name in Item1 to the column name to look for in Item2. The first
        /// matching tuple wins, and a field with no tuple, or a null array, keeps its own name.
        /// </summary>
        public static String GetAlias(Tuple<String, String>[] aliases, String columnName)
        {
            if(aliases != null)
            {
                Tuple<String, String> foundAlias = Array.Find(aliases, x => x.Item1 == columnName );
                columnName = foundAlias != null ? foundAlias.Item2 : columnName;
            }
            return(columnName);
        }

        /// <summary>
        /// These figures match the arguments passed to Left in the TaskTemplateName and
        /// Instructions setters.
        /// </summary>
        public static readonly int TaskTemplateNameMaxLength = 50;
        public static readonly int InstructionsMaxLength = -1;
        /// <summary>
        /// The order matters: ResolveColumns expects the row's columns in this sequence when it
        /// searches for a consecutive run.
        /// </summary>
        private String[] ColumnNames = {"TaskTemplateId", "TaskTemplateName", "TaskGroupId", "ComponentTypeId", "Instructions", "IsQuantityRequired"};
        /// <summary>
        /// Object-wide flag raised by any setter; CreateUpdate returns an empty statement while it
        /// is false.
        /// </summary>
        private Boolean dirty;
        private Boolean markForDelete;
        /// <summary>
        /// Database used by the parameterless methods; it is set only by the constructors and the
        /// Select methods.
        /// </summary>
        private Database mySQLObject = null;
        /// <summary>
        /// Each field has a current value, an _ORIG snapshot of the last loaded or saved value, and
        /// a flag raised by its setter. The snapshots feed the WHERE clauses of CreateUpdate and
        /// CreateDelete, the comparisons in Update(Database, String), and ResetRecord.
        /// </summary>
        private int _TaskTemplateId = Constants.UNDEFINEDINT;
        private int _TaskTemplateId_ORIG = Constants.UNDEFINEDINT;
        private Boolean TaskTemplateIdDirty = false;
        private String _TaskTemplateName = Constants.UNDEFINEDSTRING;
        private String _TaskTemplateName_ORIG = Constants.UNDEFINEDSTRING;
        private Boolean TaskTemplateNameDirty = false;
        private int _TaskGroupId = Constants.UNDEFINEDINT;
        private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;
        private Boolean TaskGroupIdDirty = false;
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private Boolean ComponentTypeIdDirty = false;
        /// <summary>
        /// With no initializer Instructions starts as null, which CreateInsert and CreateUpdate
        /// write as SQL NULL; the bool below starts false.
        /// </summary>
        private String _Instructions;
        private String _Instructions_ORIG;
        private Boolean InstructionsDirty = false;
        private bool _IsQuantityRequired;
        private bool _IsQuantityRequired_ORIG;
        private Boolean IsQuantityRequiredDirty = false;
        private Boolean Dirty
        {
            get { return dirty; }
        }
        private Boolean MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }
    }
}
