using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Data.SqlTypes;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    public class vShortTaskGroupInstance
    {
        /// <summary>
        /// The order of these names sets the order in which ResolveColumns expects a run of
        /// matching columns in a wide source row.
        /// </summary>
        private string[] ColumnNames = new string[] { "TaskGroupInstanceId", "RootId", "CreationTimestamp", "TaskGroupId" };
        private bool dirty;

        public bool Dirty
        {
            get { return dirty; }
        }

        private bool markForDelete;

        public bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;

        /// <summary>
        /// This value maps to the database column TaskGroupInstanceId
        /// </summary>
        public int TaskGroupInstanceId
        {
            get { return _TaskGroupInstanceId; }
            // Setting any field marks it changed even when the new value equals the old one. Only
            // flagged fields go into CreateInsert and CreateUpdate.
            set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; }
        }
        private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;      // Original value
        private CommonLibrary.Database.Database mySQLObject;
        private bool TaskGroupInstanceIdDirty;

        /// <summary>
        /// This method resets the object back to the last time they were populated from the database
        /// </summary>
        public void ResetRecord()
        {
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;
            _RootId = _RootId_ORIG;
            RootIdDirty = false;
            _CreationTimestamp = _CreationTimestamp_ORIG;
            CreationTimestampDirty = false;
            _TaskGroupId = _TaskGroupId_ORIG;
            TaskGroupIdDirty = false;
            dirty = false;
            markForDelete = false;
        }
        //-------------------------------------------------------------------------
        private int? _RootId;
        private int? _RootId_ORIG;
        private bool RootIdDirty;

        /// <summary>
        /// This value maps to the database column RootId
        /// </summary>
        public int? RootId
        {
            get { return _RootId; }
            set { _RootId = value; dirty = true; RootIdDirty = true; }
        }
        //-------------------------------------------------------------------------
        private DateTime _CreationTimestamp = Constants.UNDEFINEDTIME;
        private DateTime _CreationTimestamp_ORIG = Constants.UNDEFINEDTIME;
        private bool CreationTimestampDirty;

        /// <summary>
        /// This value maps to the database column CreationTimestamp
        /// </summary>
        public DateTime CreationTimestamp
        {
            get { return _CreationTimestamp; }
            set { _CreationTimestamp = value; dirty = true; CreationTimestampDirty = true; }
        }
        //-------------------------------------------------------------------------
        private int? _TaskGroupId;
        private int? _TaskGroupId_ORIG;
        private bool TaskGroupIdDirty;

        /// <summary>
        /// This value maps to the database column TaskGroupId
        /// </summary>
        public int? TaskGroupId
        {
            get { return _TaskGroupId; }
            set { _TaskGroupId = value; dirty = true; TaskGroupIdDirty = true; }
        }

        /// <summary>
        /// Maps each field name to the source column that holds it. When the row has more columns
        /// than this record (more than 4), it looks for 4 consecutive source columns whose names
        /// start with the aliased field names in this order. For example, columns X,
        /// TaskGroupInstanceId2, RootId2, CreationTimestamp2, TaskGroupId2 map each field to its
        /// suffixed column. If no complete run is found, each field maps to its alias, or to its
        /// own name.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnMap = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceIndex = 0;
                int sourceColumns = sourceRow.Table.Columns.Count;
                int targetIndex = 0;
                int targetColumns = ColumnNames.Length;
                // Try to find an appropriate alias
                while (sourceIndex < sourceColumns && targetIndex < targetColumns)
                {
                    columnName = GetAlias(aliases, ColumnNames[targetIndex]);
                    // StartsWith rather than equality lets a joined result carry suffixed
                    // duplicates of the same column names.
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(columnName))
                    {
                        columnMap.Add(ColumnNames[targetIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                        sourceIndex++;
                        targetIndex++;
                    }
                    else
                    {
                        // A mismatch throws away the partial run and starts matching again from
                        // the first field, at the column that broke the run or else the next one.
                        if (targetIndex == 0) sourceIndex++;
                        targetIndex = 0;
                        columnMap.Clear();
                    }
                }
                // A run cut off by the end of the source columns counts as no match, so the plain
                // alias mapping is used.
                if (targetIndex != targetColumns)
                    columnMap.Clear();
            }
            if (columnMap.Count == 0)
            {
                foreach (string columnNameEntry in ColumnNames)
                {
                    columnMap.Add(columnNameEntry, GetAlias(aliases, columnNameEntry));
                }
            }

            return columnMap;
        }

        /// <summary>
        /// Returns the Item2 of the first entry whose Item1 equals the column name exactly. With
        /// null aliases or no matching entry, the name comes back unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> aliasEntry = Array.Find(aliases, x => (x.Item1 == columnName));
                columnName = (aliasEntry == null) ? columnName : aliasEntry.Item2;
            }

            return columnName;
        }

        public vShortTaskGroupInstance()
		{
		}

		/// <summary>
		/// This constructor allows you to pass in the database object for you and all your gets and updates
		/// </summary>
		/// <param name="database">Database object to use for all SQL calls on this object</param>
		public vShortTaskGroupInstance(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		//-----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// This constructor allows you to copy an existing vShortTaskGroupInstance object
		/// </summary>
		/// <param name="source">The vShortTaskGroupInstance object to copy from</param>
		public vShortTaskGroupInstance(vShortTaskGroupInstance source)
		{
			_TaskGroupInstanceId = source.TaskGroupInstanceId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_CreationTimestamp = source.CreationTimestamp;
			_CreationTimestamp_ORIG = _CreationTimestamp;
			_TaskGroupId = source.TaskGroupId;
			_TaskGroupId_ORIG = _TaskGroupId;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// This constructor allows you to create an object from a DataRow
		/// </summary>
		/// <param name="sourceRow">The DataRow to use to populate the object</param>
		public vShortTaskGroupInstance(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string IdValue = "";
			Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);
			if (columnMap != null)
			{
				columnMap.TryGetValue("TaskGroupInstanceId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    // Field<Int32> and Field<DateTime> throw on a DBNull cell. Only RootId and
                    // TaskGroupId accept nulls.
                    _TaskGroupInstanceId = sourceRow.Field<Int32>(IdValue);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columnMap.TryGetValue("RootId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _RootId = sourceRow.Field<Int32?>(IdValue);
                }
                _RootId_ORIG = _RootId;
                columnMap.TryGetValue("CreationTimestamp", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _CreationTimestamp = sourceRow.Field<DateTime>(IdValue);
                }
                _CreationTimestamp_ORIG = _CreationTimestamp;
                columnMap.TryGetValue("TaskGroupId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _TaskGroupId = sourceRow.Field<Int32?>(IdValue);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
            }
        }

        /// <summary>
        /// Same loading as the DataRow constructor, but this one also attaches the database object
        /// used by the parameterless Insert, Update and Delete overloads.
        /// </summary>
        public vShortTaskGroupInstance(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string IdValue = "";
            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);
            if (columnMap != null)
            {
                mySQLObject = database;
                columnMap.TryGetValue("TaskGroupInstanceId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<Int32>(IdValue);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columnMap.TryGetValue("RootId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _RootId = sourceRow.Field<Int32?>(IdValue);
                }
                _RootId_ORIG = _RootId;
                columnMap.TryGetValue("CreationTimestamp", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _CreationTimestamp = sourceRow.Field<DateTime>(IdValue);
                }
                _CreationTimestamp_ORIG = _CreationTimestamp;
                columnMap.TryGetValue("TaskGroupId", out IdValue);
                if (sourceRow.Table.Columns[IdValue] != null)
                {
                    _TaskGroupId = sourceRow.Field<Int32?>(IdValue);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
            }
        }

        /// <summary>
        /// This method allows you to select a single record from the Database.  You can then inspect the
		/// returned object to get the values.
		/// </summary>
		/// <param name="database">The Database object to perform the SQL select</param>
		/// <returns>A populated vShortTaskGroupInstance object</returns>
		/// If no rows are selected, this function returns null
        public static vShortTaskGroupInstance SelectOne(CommonLibrary.Database.Database database)
		{
			vShortTaskGroupInstance retVal = null;
            string sqlStatement = "SELECT * FROM vShortTaskGroupInstance";
			DataTable myTable = database.ExecuteSelect(sqlStatement);
			if (myTable.Rows.Count > 0)
			{
                retVal = new vShortTaskGroupInstance(myTable.Rows[0]);
				retVal.mySQLObject = database;
			}

			return retVal;
		}

        public static void SelectMax()
		{
		}

        /// <summary>
		/// This method allows you to select a multiple records from the Database from the given WHERE
		/// clause.  You can then inspect the returned object to get the values.
		/// </summary>
		/// <param name="database">The Database object to perform the SQL select</param>
		/// <param name="where">This SQL where clause to use for the select statement</param>
		/// <returns>A list of populated vShortTaskGroupInstance objects</returns>
		/// If no rows are selected, this function returns an empty list
		public static List<vShortTaskGroupInstance> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vShortTaskGroupInstance> recordList = new List<vShortTaskGroupInstance>();
            string selectStatement = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    selectStatement = string.Format("SELECT TOP {0} * FROM vShortTaskGroupInstance WHERE {1}", rowCount, where);
                }
                else
                {
                    selectStatement = string.Format("SELECT TOP {0} * FROM vShortTaskGroupInstance", rowCount);
                }
            }
            else
            {

                if (where.Length > 0)
                {
                    selectStatement = string.Format("SELECT * FROM vShortTaskGroupInstance WHERE {0}", where);
                }
                else
                {
                    selectStatement = string.Format("SELECT * FROM vShortTaskGroupInstance");
                }
            }

            if (orderBy.Length > 0)
			{
			    selectStatement += string.Format(" ORDER BY {0}", orderBy);
			}
			DataTable myTable = database.ExecuteSelect(selectStatement);

			foreach(DataRow recordRow in myTable.Rows)
			{
                vShortTaskGroupInstance record = new vShortTaskGroupInstance(recordRow);
				record.mySQLObject = database;
				recordList.Add(record);
			}

			return recordList;
		}

		/// <summary>
		/// This method returns a SQL insert statement that is used for the Insert method.
		/// </summary>
		public string CreateInsert()
		{
            string sqlStatement = "INSERT INTO vShortTaskGroupInstance";
			string partTwo = "(";
			string partThree = " VALUES (";

			string sep = "";
			// Add each column to the SQL statement that has been marked Dirty
			if (TaskGroupInstanceIdDirty)
			{
                partTwo += string.Format("{0}TaskGroupInstanceId", sep);
                partThree += string.Format("{0}{1}", sep, _TaskGroupInstanceId);
				sep = ",";
			}
			if (RootIdDirty)
			{
                partTwo += string.Format("{0}RootId", sep);
                partThree += string.Format("{0}{1}", sep, _RootId?.ToString() ?? "NULL");
				sep = ",";
			}
			if (CreationTimestampDirty)
			{
                partTwo += string.Format("{0}CreationTimestamp", sep);
                partThree += string.Format("{0}'{1}'", sep, _CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				sep = ",";
			}
			if (TaskGroupIdDirty)
			{
                partTwo += string.Format("{0}TaskGroupId", sep);
                partThree += string.Format("{0}{1}", sep, _TaskGroupId?.ToString() ?? "NULL");
				sep = ",";
			}

			if (sep.Length == 0) return "";
			sqlStatement += partTwo + ")";
			sqlStatement += partThree + ")";

			return sqlStatement;
		}

		/// <summary>
		/// This method will execute a SQL insert of this object.
		/// </summary>
		/// <param name="database">This is the database object to use for the SQL insert</param>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults recordsInserted = null;
			string sqlStatement = CreateInsert();
            if (sqlStatement.Length > 0)
			{
				recordsInserted = database.ExecuteInsert(sqlStatement);
				// Change flags are cleared only when at least one row was reported inserted. On
				// failure they stay set so the insert can be retried.
				if (recordsInserted != null && recordsInserted.RowCount > 0)
				{
					dirty = false;
					TaskGroupInstanceIdDirty = false;
					RootIdDirty = false;
					CreationTimestampDirty = false;
					TaskGroupIdDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_RootId_ORIG = _RootId;
					_CreationTimestamp_ORIG = _CreationTimestamp;
					_TaskGroupId_ORIG = _TaskGroupId;
				}
			}

			return recordsInserted;
		}

		/// <summary>
		/// This method will execute a SQL insert of this object.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert()
        {
			CommonLibrary.Database.InsertResults retVal = null;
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
		/// This method returns a SQL update statement that is used for the UpdateNoWhereClause method.
		/// </summary>
		public string CreateUpdate()
		{
			string sqlStatement = "";
			if (dirty)
			{
				// Dirty is cleared first and set again by each flagged field, so it ends true only
				// if at least one assignment was added.
				dirty = false;
				string sep = "";
				string partTwo = "";
				sqlStatement = "UPDATE vShortTaskGroupInstance SET ";
				if (TaskGroupInstanceIdDirty)
				{
					dirty = true;
					partTwo = string.Format("{0}TaskGroupInstanceId = {1}", sep, _TaskGroupInstanceId);
					sep = ",";
					sqlStatement += partTwo;
				}
				if (RootIdDirty)
				{
					dirty = true;
					if (!_RootId.HasValue)
                        partTwo = string.Format("{0}RootId = NULL", sep, _RootId);
                    else
                        partTwo = string.Format("{0}RootId = {1}", sep, _RootId);
					sep = ",";
					sqlStatement += partTwo;
				}
				if (CreationTimestampDirty)
				{
					dirty = true;
					if (_CreationTimestamp == Constants.UNDEFINEDTIME)
                        partTwo = string.Format("{0}CreationTimestamp = NULL", sep, _CreationTimestamp);
                    else
                        partTwo = string.Format("{0}CreationTimestamp = '{1}'", sep, _CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					sep = ",";
					sqlStatement += partTwo;
				}
				if (TaskGroupIdDirty)
				{
					dirty = true;
					if (!_TaskGroupId.HasValue)
                        partTwo = string.Format("{0}TaskGroupId = NULL", sep, _TaskGroupId);
                    else
                        partTwo = string.Format("{0}TaskGroupId = {1}", sep, _TaskGroupId);
					sep = ",";
					sqlStatement += partTwo;
				}
			}

			if (!dirty)
			{
				sqlStatement = "";
			}

			return sqlStatement;
		}

		/// <summary>
		/// This method will execute a SQL update of the object if it has been marked Dirty.  The update
		/// statement is built without a WHERE clause.
		/// </summary>
		/// <param name="database">The Database object to use to execute the SQL statement</param>
		/// <returns>A boolean value indicating the success of the update</returns>
		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// An empty statement means nothing changed, which counts as success without a database
			// call. Flags are cleared only when the update affected at least one row.
			bool retVal = true;
			string sqlStatement = CreateUpdate();
            if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteUpdate(sqlStatement) > 0;
				if (retVal)
				{
					dirty = false;
					TaskGroupInstanceIdDirty = false;
					RootIdDirty = false;
					CreationTimestampDirty = false;
					TaskGroupIdDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_RootId_ORIG = _RootId;
					_CreationTimestamp_ORIG = _CreationTimestamp;
					_TaskGroupId_ORIG = _TaskGroupId;
				}
			}

			return retVal;
		}

		/// <summary>
		/// This method will execute a SQL update of the object if it has been marked Dirty.  The update
		/// statement is built without a WHERE clause.
		/// <returns>A boolean value indicating the success of the update</returns>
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

		//~~~~~~~~~~ Original Update method without auto-generation of where clause ~~~~~~~~~~~~~
		/// <summary>
		/// This method is the first form of the Update method.  It is used to update a table with
		/// a custom 'where' clause.
		/// </summary>
		/// <param name="database">The SQL Database object</param>
		/// <param name="where">The SQL 'where' clause without the word 'WHERE'.</param>
		/// <returns>A boolean value indicating the success of the update</returns>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			string sep = "";
			string partTwo = "";
			string sqlStatement = "UPDATE vShortTaskGroupInstance SET ";
			if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
			{
				partTwo = string.Format("{0}TaskGroupInstanceId = {1}", sep, _TaskGroupInstanceId);
				sep = ",";
				sqlStatement += partTwo;
			}
			if (_RootId != _RootId_ORIG)
			{
				partTwo = string.Format("{0}RootId = {1}", sep, _RootId?.ToString() ?? "NULL");
				sep = ",";
				sqlStatement += partTwo;
			}
			if (_CreationTimestamp != _CreationTimestamp_ORIG)
			{
				partTwo = string.Format("{0}CreationTimestamp = '{1}'", sep, _CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				sep = ",";
				sqlStatement += partTwo;
			}
			if (_TaskGroupId != _TaskGroupId_ORIG)
			{
				partTwo = string.Format("{0}TaskGroupId = {1}", sep, _TaskGroupId?.ToString() ?? "NULL");
				sep = ",";
				sqlStatement += partTwo;
			}

			// When where is empty, no WHERE keyword is added and the statement has no row filter.
			sqlStatement += " ";
			if (!string.IsNullOrEmpty(where))
				sqlStatement += "WHERE ";
			sqlStatement += where;

			if (sep.Length > 0)
			{
				retVal = database.ExecuteUpdate(sqlStatement) > 0;
			}

			return retVal;
		}

		/// <summary>
		/// This method will check to see if a record exists for insert.
		/// If record does not exist insert is perfromed, if record exists, it is updated.
		/// This method can be used only on tables that have a single primary key and the primary key is NOT
		/// an IDENTITY column
		/// </summary>
		/// <param name="database">This is the database object to use for the SQL insert</param>
		/// <returns>The results of the insert or update</returns>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults retVal = null;
			bool doInsert = true;
			string sql = string.Format("SELECT COUNT(*) FROM vShortTaskGroupInstance ");
			DataTable myTable = database.ExecuteSelect(sql);
			if (myTable.Rows.Count > 0)
			{
				int recordCount = Convert.ToInt32(myTable.Rows[0][0]);
				if (recordCount > 0)
					doInsert = false;
			}
			if (doInsert)
			{
				retVal = Insert(database);
				if (retVal != null) retVal.IdentityValid();
				if (retVal != null && retVal.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if (UpdateNoWhereClause(database))
				{
					// The update path reports a row count of 1 on success whatever number of rows
					// the update affected, and 0 otherwise.
					retVal = new CommonLibrary.Database.InsertResults(1, null, false);
					dirty = false;
				}
				else
					retVal = new CommonLibrary.Database.InsertResults(0, null, false);
			}
			return retVal;
		}

		/// <summary>
		/// This method will check to see if a record exists for insert.
		/// If record does not exist insert is perfromed, if record exists, it is updated.
		/// This method can be used only on tables that have a single primary key and the primary key is NOT
		/// an IDENTITY column
		/// </summary>
		/// <returns>The results of the insert or update</returns>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults retVal = null;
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

		//-----------------------------------------------------------------------------------------------------------------

		/// <summary>
		/// This method returns a SQL delete statement that is used for the DeleteNoWhereClause method.
		/// It throws an exception because this table has no unique key.
		/// </summary>
		public string CreateDelete()
		{
            string sqlStatement = "DELETE FROM vShortTaskGroupInstance ";

			string partTwo = "";
            if (partTwo.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sqlStatement;
		}

		/// <summary>
		/// This method will execute a SQL delete of the object using the statement built by CreateDelete.
		/// </summary>
		/// <param name="database">The Database object to use to execute the SQL statement</param>
		/// <returns>A boolean value indicating the success of the delete</returns>
		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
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
		/// This method will execute a SQL delete of the object using the statement built by CreateDelete.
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

		//~~~~~~~~~~ Original Delete method without auto-generation of where clause ~~~~~~~~~~~~~
		/// <summary>
		/// This method is the first form of the Delete method.  It is used to Delete a table row with
		/// a custom 'where' clause.
		/// </summary>
		/// <param name="database">The SQL Database object</param>
		/// <param name="where">The SQL 'where' clause without the word 'WHERE'.</param>
		/// <returns>A boolean value indicating the success of the delete</returns>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
            string sqlStatement = string.Format("DELETE FROM vShortTaskGroupInstance WHERE {0}", where);

			if (sqlStatement.Length > 0)
			{
				retVal = database.ExecuteDelete(sqlStatement) > 0;
			}

			return retVal;
		}

		/// <summary>
		/// This method is the second form of the Delete method.  It is used to Delete a table row with
		/// a custom 'where' clause, using the object's own Database object.
		/// </summary>
		/// <param name="where">The SQL 'where' clause without the word 'WHERE'.</param>
		/// <returns>A boolean value indicating the success of the delete</returns>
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
