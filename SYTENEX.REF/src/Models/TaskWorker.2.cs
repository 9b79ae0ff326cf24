/*
 * Maps one row of the TaskWorker table, keyed by the pair TaskId and WorkerId, to an object and
 * writes it back as SQL text. Each field holds both its current value and the value last loaded or
 * saved, plus a per-field dirty flag that its setter raises. Constructors fill the fields from a
 * DataRow, using ResolveColumns to find which column feeds each field. Insert and update
 * statements include only flagged fields, while update and delete statements locate the row by the
 * loaded ids. Overloads that take no Database use the one stored by a constructor or by a
 * selector, and throw if none was stored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class TaskWorker
    {
        #region DatabaseStuff

        /// <summary>
        /// Order matters: ResolveColumns looks for table columns in exactly this sequence, TaskId
        /// first and WorkerId second.
        /// </summary>
        private string[] ColumnNames = new string[] { "TaskId", "WorkerId" };

        /// <summary>
        /// The _ORIG copy is the value as loaded or last saved. Constructors and a successful
        /// Insert or Update set it, ResetRecord restores it, and the WHERE clauses of CreateUpdate
        /// and CreateDelete match on it.
        /// </summary>
        private int _TaskId = Constants.UNDEFINEDINT;
        private int _TaskId_ORIG = Constants.UNDEFINEDINT;

        private int _WorkerId = Constants.UNDEFINEDINT;
        private int _WorkerId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Raised by either setter. CreateUpdate recomputes it from the per-field flags.
        /// </summary>
        private bool dirty = false;
        private bool Dirty
        {
            get { return dirty; }
        }
        private bool markForDelete = false;
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }
       
        /// <summary>
        /// Used by the overloads that take no Database argument. The DataRow-only constructor
        /// leaves it null, so SelectOne and SelectMany assign it after constructing.
        /// </summary>
        private Database mySQLObject;
		
        /// <summary>
        /// The setter raises this even when the new value equals the old one, so assigning a field
        /// always puts it into the next insert or update.
        /// </summary>
        private bool TaskIdDirty = false;
        public int TaskId
        {
            get { return _TaskId; }
            set
            {
                _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
            }
        }
        
        private bool WorkerIdDirty = false;
        public int WorkerId
        {
            get { return _WorkerId; }
            set
            {
                _WorkerId = value;
                dirty = true;
                WorkerIdDirty = true;
            }
        }
        
        /// <summary>
        /// Example: a row loaded with TaskId 3 and then changed to 4 goes back to 3 here, with
        /// every flag cleared, so CreateUpdate then returns an empty string.
        /// </summary>
        public void ResetRecord()
        {
            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;
            _WorkerId = _WorkerId_ORIG;
            WorkerIdDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each field name to the column that holds it. With more than two
        /// columns, it scans for consecutive columns whose names begin with the aliased field names
        /// in order. Example with no aliases and columns Name, TaskId, WorkerId, Extra: Name fails
        /// while k is 0, so i moves to 1. TaskId and WorkerId then match in turn, giving
        /// TaskId→TaskId and WorkerId→WorkerId.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> dc = new Dictionary<string, string>();

            // With two columns or fewer, no scan takes place and the fallback below maps each
            // field straight to its alias.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0, j = sourceRow.Table.Columns.Count;
                int k = 0, l = ColumnNames.Length;

                while(i < j && k < l)
                {
                    alias = GetAlias(aliases, ColumnNames[k]);
                    // The match is a prefix test, so a column named TaskIdOld also matches the
                    // field name TaskId.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(alias)) 
                    {
                        dc.Add(ColumnNames[k], sourceRow.Table.Columns[i].ColumnName);
                        i++;  k++;
                        continue;
                    }
                    else
                    {
                        // On a mismatch the partial run is dropped and matching starts again from
                        // the first field name, retrying the column that broke a partial run.
                        if (k == 0) i++; 
                        k = 0;
                        dc.Clear();
                    }
                }

                // If the columns ran out before WorkerId matched, the partial map is discarded.
                if(k != ColumnNames.Length)
                {
                    dc.Clear();
                }                
            }

            // Fallback: each field maps to its alias, or to its own name when no alias is given.
            if (dc.Count == 0)
            {
                foreach (string Name in ColumnNames)
                {
                    dc.Add(Name, GetAlias(aliases, Name));
                }
            }

            return dc;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName. Example: ("TaskId",
        /// "t_TaskId") turns TaskId into t_TaskId. A null array, an empty array or a missing entry
        /// all leave the name unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
        {
            if(aliases != null)
            {
                Tuple<string,string> tuple = Array.Find(aliases, x => x.Item1 == columnName);

                columnName = tuple == null ? columnName : tuple.Item2;
            }
            return columnName;
            
        }   

        #endregion
            #region Constructors

        public TaskWorker() 
		{
        }

        public TaskWorker(Database database) 
		{
            mySQLObject = database;
        }

        /// <summary>
        /// The source's current values become both the current and the loaded values, and every
        /// dirty flag starts false. As a result, the copy's CreateInsert and CreateUpdate return
        /// empty strings until a field is assigned.
        /// </summary>
        public TaskWorker(TaskWorker source) 
		{
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;

            _WorkerId = source.WorkerId;
            _WorkerId_ORIG = _WorkerId;

            mySQLObject = source.mySQLObject;
        
        }

        /// <summary>
        /// Reads each field from the column chosen by ResolveColumns and records the result as the
        /// loaded value too, so the new object starts with no dirty flags. A field whose column
        /// lookup returns null keeps the undefined marker.
        /// </summary>
        public TaskWorker(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> dctAliases = ResolveColumns(sourceRow, aliases);

            if (dctAliases != null)
            {
				dctAliases.TryGetValue("TaskId", out alias);
                if (sourceRow.Table.Columns[alias] != null) 
                {
                    _TaskId = sourceRow.Field<int>(alias);
                }
                _TaskId_ORIG = _TaskId;
				dctAliases.TryGetValue("WorkerId", out alias);
                if (sourceRow.Table.Columns[alias] != null) 
                {
                    _WorkerId = sourceRow.Field<int>(alias);
                }
                _WorkerId_ORIG = _WorkerId;
			}
		}
        
        /// <summary>
        /// Same as the DataRow constructor, but also stores the Database used by the argument-free
        /// overloads.
        /// </summary>
        public TaskWorker(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> dctAliases = ResolveColumns(sourceRow, aliases);

            if (dctAliases != null)
            {

                mySQLObject = database;

                dctAliases.TryGetValue("TaskId", out alias);
                if (sourceRow.Table.Columns[alias] != null) 
                {
                    _TaskId = sourceRow.Field<int>(alias);
                }
                _TaskId_ORIG = _TaskId;
                dctAliases.TryGetValue("WorkerId", out alias);
                if (sourceRow.Table.Columns[alias] != null) 
                {
                    _WorkerId = sourceRow.Field<int>(alias);
                }
                _WorkerId_ORIG = _WorkerId;

            }
        }

        #endregion
            #region Selectors

		/// <summary>
		/// Builds the query from both ids and wraps only the first returned row. Returns null when
		/// no row matches.
		/// </summary>
		public static TaskWorker SelectOne(Database database, int TaskId, int WorkerId)
        {
            TaskWorker retValue = null;
            string sqlStatement = "SELECT * FROM TaskWorker WHERE ";

			sqlStatement += string.Format("TaskId = {0}", TaskId);
			sqlStatement += string.Format(" AND WorkerId = {0}", WorkerId);

            DataTable dataResults = database.ExecuteSelect(sqlStatement);
            if (dataResults.Rows.Count > 0)
            {
                retValue = new TaskWorker(dataResults.Rows[0]);
                retValue.mySQLObject = database;
            }

            return retValue;

        }

        public static void SelectMax()
        {

        }
        
		/// <summary>
		/// Example: rowCount 10, where "TaskId = 3" and orderBy "WorkerId" produce SELECT TOP 10 *
		/// FROM TaskWorker WHERE TaskId = 3 ORDER BY WorkerId. A rowCount of zero or less drops the
		/// TOP clause, and the where and orderBy texts are used exactly as passed.
		/// </summary>
		public static List<TaskWorker> SelectMany(
			Database database
			, string where = ""
			, string orderBy = ""
			, int rowCount = 0)
        {
            List<TaskWorker> retValue = new List<TaskWorker>();

            string sqlStatement;
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlStatement = string.Format("SELECT TOP {0} * FROM TaskWorker WHERE {1}", rowCount, where);
				}
				else
				{
					sqlStatement = string.Format("SELECT TOP {0} * FROM TaskWorker", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sqlStatement = string.Format("SELECT * FROM TaskWorker WHERE {0}", where);
				}
				else
				{
					sqlStatement = string.Format("SELECT * FROM TaskWorker");
				}
			}
            if (orderBy.Length > 0)
            {
                sqlStatement += string.Format(" ORDER BY {0}", orderBy);
            }
			
			DataTable dataResults = database.ExecuteSelect(sqlStatement);

            foreach (DataRow dr in dataResults.Rows)
            {
                TaskWorker newTaskWorker = new TaskWorker(dr);
                newTaskWorker.mySQLObject = database;
                retValue.Add(newTaskWorker);
            }

            return retValue;
        }

        #endregion
            #region Insert

        /// <summary>
        /// Lists only the fields whose flags are set. Example: setting both ids to 5 and 7 gives
        /// INSERT INTO TaskWorker(TaskId,WorkerId) VALUES (5,7).
        /// </summary>
        public string CreateInsert()
        {
            string retValue = "INSERT INTO TaskWorker";
            string columns = "(";
            string values = " VALUES (";
			string columnSeperator = "";

            if (TaskIdDirty)
            {
                columns += string.Format("{0}TaskId", columnSeperator);
                values += string.Format("{0}{1}", columnSeperator, _TaskId);
				
                columnSeperator = ",";
            }

            if (WorkerIdDirty)
            {
                columns += string.Format("{0}WorkerId", columnSeperator);
                values += string.Format("{0}{1}", columnSeperator, _WorkerId);
				
                columnSeperator = ",";
            }

            // An empty separator means no field was set, so an empty statement is returned.
            if (columnSeperator.Length == 0)
            {
                return "";
            }
            retValue += columns + ")";
            retValue += values + ")";

            return retValue;
        }

        /// <summary>
        /// Returns null without calling the database when nothing is flagged. When a row is
        /// written, the current values become the loaded ones, so later updates and deletes locate
        /// the inserted row.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults retValue = null;

            string sqlStatement = CreateInsert();

            if (sqlStatement.Length > 0)
            {
                retValue = database.ExecuteInsert(sqlStatement);
                if ((retValue != null) && (retValue.RowCount > 0))
                {
                    dirty = false;

                    TaskIdDirty = false;
                    WorkerIdDirty = false;
                    _TaskId_ORIG = _TaskId;
                    _WorkerId_ORIG = _WorkerId;
                }
            }
            return retValue;

        }
        
        public InsertResults Insert()
        {
            InsertResults retValue = null;
            if (mySQLObject != null)
            {
                retValue = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retValue;
        }

        #endregion
            #region Update

        /// <summary>
        /// Example: loaded as (3, 7) and then TaskId set to 4 gives UPDATE TaskWorker SET TaskId =
        /// 4 WHERE TaskId = 3 AND WorkerId = 7.
        /// </summary>
        public string CreateUpdate()
        {
            string retValue = "";

            if (Dirty)
            {
                // dirty is cleared here and raised again only by a field flag. When dirty is set
                // but no field flag is, the check below therefore returns an empty string rather
                // than a SET clause with nothing in it.
                dirty = false;

                string comma = "";
                string expression = "";
                retValue = "UPDATE TaskWorker SET ";

                if (TaskIdDirty)
                {
                    dirty = true;
                    expression = string.Format("{0}TaskId = {1}", comma, _TaskId);
                    comma = ",";
                    retValue += expression;
                }

                if (WorkerIdDirty)
                {
                    dirty = true;
                    expression = string.Format("{0}WorkerId = {1}", comma, _WorkerId);
                    comma = ",";
                    retValue += expression;
                }

                // The WHERE clause matches on the loaded ids when there are any, so edits made to
                // them still target the loaded row.
                retValue += " WHERE ";
                expression = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
                retValue += expression;

                retValue += " AND ";
                expression = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
                retValue += expression;

            }
            if (!dirty)
            {
                retValue = "";
            }
            return retValue;
        }

        /// <summary>
        /// An empty statement counts as success without a database call. After a row is changed,
        /// flags are cleared and the current values become the loaded ones, so a second call issues
        /// nothing.
        /// </summary>
        public bool Update(Database database)
        {
            bool retValue = true;

            string sqlStatement = CreateUpdate();

            if (sqlStatement.Length > 0)
            {
                retValue = database.ExecuteUpdate(sqlStatement) > 0;
                if (retValue)
                {
                    dirty = false;

                    TaskIdDirty = false;
                    WorkerIdDirty = false;
                    _TaskId_ORIG = _TaskId;
                    _WorkerId_ORIG = _WorkerId;
                }
            }
            return retValue;
        }
        #region Update with where overloads 
        /// <summary>
        /// Picks fields by comparing current with loaded values, not by the dirty flags. The where
        /// text follows a single space, so it must carry its own WHERE keyword. Returns true
        /// without a query when nothing differs, and leaves the flags and loaded values as they
        /// were.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool retValue = true;
            string comma = "";
            string expression = "";
            string sqlStatement = "UPDATE TaskWorker SET ";

            if (_TaskId != _TaskId_ORIG)
            {
                expression = string.Format("{0}TaskId = {1}", comma, _TaskId);
                comma = ",";
                sqlStatement += expression;
            }
            if (_WorkerId != _WorkerId_ORIG)
            {
                expression = string.Format("{0}WorkerId = {1}", comma, _WorkerId);
                comma = ",";
                sqlStatement += expression;
            }

            sqlStatement += " ";
            sqlStatement += where;

            if (comma.Length > 0)
            {
                retValue = database.ExecuteUpdate(sqlStatement) > 0;
               
            }
            return retValue;
        }
        #endregion
        public bool Update()
        {
            bool retValue = false;
            if (mySQLObject != null)
            {
                retValue = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retValue;
        }

        #endregion
            #region InsertOrUpdate

        /// <summary>
        /// Counts rows that match the current ids. It inserts when none exist or the count query
        /// returns no row, and updates otherwise. The update's WHERE clause matches the loaded ids,
        /// which can differ from the ids counted here.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults retValue = null;

            bool dbInsert = true;
            string sqlStatment =
                    string.Format("SELECT COUNT(*) FROM TaskWorker ");

            sqlStatment += " WHERE ";
            sqlStatment += string.Format(string.Format("TaskId = {0} ", TaskId));

            sqlStatment += " AND ";
            sqlStatment += string.Format(string.Format("WorkerId = {0} ", WorkerId));

            DataTable results = database.ExecuteSelect(sqlStatment);
            if (results.Rows.Count > 0)
            {
                dbInsert = Convert.ToInt32(results.Rows[0][0]) == 0;
            }

            if (dbInsert)
            {
                // When no field is flagged, Insert returns null, and so does this method.
                retValue = Insert(database);
                retValue?.IdentityValid();
                if ((retValue != null) && (retValue.RowCount > 0))
                {
                    dirty = false;
                }
            }
            else if (Update(database))
            {
                // Update also returns true when there was nothing to write, so an unchanged
                // existing row is reported as one row.
                retValue = new InsertResults(1);
                dirty = false;
            }
            else
            {
                // A zero count here means the update ran but changed no row.
                retValue = new InsertResults(0);
            }
            return retValue;
        }
        
        public InsertResults InsertOrUpdate()
        {
            InsertResults retValue = null;
            if(mySQLObject != null)
            {
                retValue = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retValue;
        }

        #endregion
            #region Delete

        /// <summary>
        /// The row is chosen by both ids as loaded when there are any. Changing either id before
        /// deleting still targets the loaded row.
        /// </summary>
        public string CreateDelete()
        {
            string retValue = "DELETE FROM TaskWorker ";
            string expression = "";

            retValue += " WHERE ";
            expression = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
            retValue += expression;

            retValue += " AND ";
            expression = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
            retValue += expression;

            return retValue;
        }
        
        /// <summary>
        /// Returns true only if at least one row was deleted. The statement is never empty, so
        /// every call reaches the database.
        /// </summary>
        public bool Delete(Database database)
        {
            bool retValue = true;

            string sqlStatement = CreateDelete();

            if (sqlStatement.Length > 0)
            {
                retValue = database.ExecuteDelete(sqlStatement) > 0;
            }
            return retValue;

        }
        
        public bool Delete()
        {
            bool retValue = false;

            if (mySQLObject != null)
            {
                retValue = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retValue;
        }
        
        /// <summary>
        /// The where text follows WHERE, so it must omit the keyword, unlike the where text of
        /// Update(database, where). Returns whether any row was deleted.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool retValue = true;

            string sqlStatement = string.Format("DELETE FROM TaskWorker WHERE {0}", where);

            if (sqlStatement.Length > 0)
            {
                retValue = database.ExecuteDelete(sqlStatement) > 0;
            }

            return retValue;
        }

        /// <summary>
        /// Uses the stored Database, throwing when none was set.
        /// </summary>
        public bool Delete(string where)
        {
            bool retValue = false;

            if (mySQLObject != null)
            {
                retValue = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retValue;
        }
        #endregion
    }
}
