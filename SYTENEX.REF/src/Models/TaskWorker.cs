/*
 * Holds one TaskId/WorkerId pair together with the values it was loaded with and a dirty flag for
 * each field. Instances are filled from another instance or from a DataRow, where ResolveColumns
 * and GetAlias find the matching column names. CreateInsert, CreateUpdate and CreateDelete build
 * SQL text with the integer values written inline. Insert, Update and Delete run that text through
 * a database object and clear the dirty flags when rows are affected. The parameterless overloads
 * use the database stored at construction or by SelectOne/SelectMany, and throw when none is
 * stored.
 */
using Newtonsoft.Json;
using WELSAVAN.CommonLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibrary.Database;
using CommonLibrary.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace SYTENEX.REF.Models
{
	public class TaskWorker
	{
		/// <summary>
		/// ResolveColumns matches these names against consecutive table columns in exactly this
		/// order.
		/// </summary>
		private string[] ColumnNames = new string[] { "TaskId", "WorkerId"};

		/// <summary>
		/// Either property setter sets this flag. ResetRecord and a successful Insert or Update
		/// clear it.
		/// </summary>
		private bool dirty;
		private bool markForDelete;
		/// <summary>
		/// The parameterless Insert, Update, Delete and InsertOrUpdate use this database. Only the
		/// database-taking constructors, the copy constructor, SelectOne and SelectMany assign it.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;

		/// <summary>
		/// Starts as Constants.UNDEFINEDINT until it is set or loaded. The matching _ORIG field
		/// keeps the loaded (or last saved) value for ResetRecord, the where-based Update and the
		/// key of Update and Delete.
		/// </summary>
		private int _TaskId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Decides whether TaskId appears in the INSERT column list and the UPDATE SET list.
		/// </summary>
		private bool TaskIdDirty;
		private int _TaskId_ORIG = Constants.UNDEFINEDINT;
		private int _WorkerId = Constants.UNDEFINEDINT;
		private bool WorkerIdDirty;
		private int _WorkerId_ORIG = Constants.UNDEFINEDINT;

		/// <summary>
		/// Is an add/update needed
		/// </summary>
		private bool Dirty
		{
			get
			{
				return dirty;
			}
		}

		/// <summary>
		/// Mark the record for deletion.
		/// </summary>
		private bool MarkForDelete
		{
			get
			{
				return markForDelete;
			}
			set
			{
				markForDelete = value;
			}
		}

		public int TaskId
		{
			get
			{
				return _TaskId;
			}
			set
			{
				// Assigning the same value still marks the field dirty, so the next insert or
				// update writes it.
				_TaskId = value;
				dirty = true;
				TaskIdDirty = true;
			}
		}

		public int WorkerId
		{
			get
			{
				return _WorkerId;
			}
			set
			{
				_WorkerId = value;
				dirty = true;
				WorkerIdDirty = true;
			}
		}

		/// <summary>
		/// Restores the loaded values and clears every flag, so no insert or update is pending
		/// afterwards.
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
		/// Example with no aliases and columns Id, TaskId, WorkerId: "Id" fails against "TaskId",
		/// so the scan moves on; "TaskId" and then "WorkerId" match, c2 reaches 2, and both names
		/// map to those columns. A mismatch discards the partial run and restarts at the same
		/// column, or at the next one when no run was under way.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases)
		{
			string fullName = "";
			Dictionary<string, string> myDictionary = new Dictionary<string, string>();

			// If the sourceRow has more columns than ColumnNames, look for a run of consecutive columns
			// whose names start with each (aliased) column name.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int c1 = 0;
				int rowCount = sourceRow.Table.Columns.Count;
				int c2 = 0;
				int nameCount = ColumnNames.Length;

				while (c1 < rowCount && c2 < nameCount)
				{
					fullName = TaskWorker.GetAlias(aliases, (string)ColumnNames[c2]);

					if (sourceRow.Table.Columns[c1].ColumnName.StartsWith(fullName))
					{
						myDictionary.Add(ColumnNames[c2], sourceRow.Table.Columns[c1].ColumnName);
						c1++;
						c2++;
					}
					else
					{
						if (c2 == 0) c1++;
						c2 = 0;
						myDictionary.Clear();
					}
				}

				// If we did not map a column name to every column, erase what we found.
				if (c2 != ColumnNames.Length)
				{
					myDictionary.Clear();
				}
			}

			// If we did not find the column names (above), just loop through them with the alias
			if (myDictionary.Count == 0)
			{
				foreach (var ColumnName in ColumnNames)
				{
					myDictionary.Add(ColumnName, TaskWorker.GetAlias(aliases, (string)ColumnName));
				}
			}

			return (myDictionary);
		}

		/// <summary>
		/// Get the alias of a column name, or the column name itself if it has no alias.
		/// </summary>
		public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string,string> myAlias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = myAlias != null ? myAlias.Item2 : columnName;
			}

			return columnName;
		}


		/// <summary>
		/// Create an Insert SQL Statement
		/// </summary>
		/// <returns></returns>
		public string CreateInsert()
		{
			string mySQL = "INSERT INTO TaskWorker";
			string myColumns = "(";
			string myValues = " VALUES (";
			string lcSeparator = "";

			if (TaskIdDirty)
			{
				myColumns += lcSeparator + "TaskId";
				myValues += lcSeparator + _TaskId;
				lcSeparator = ",";
			}

			if (WorkerIdDirty)
			{
				myColumns += lcSeparator + "WorkerId";
				myValues += lcSeparator + _WorkerId;
				lcSeparator = ",";
			}

			mySQL += myColumns + ")";
			mySQL += myValues + ")";

			if (lcSeparator.Length == 0)
			{
				mySQL = "";
			}

			return mySQL;
		}

		/// <summary>
		/// Insert a record into the database.
		/// </summary>
		public InsertResults Insert(CommonLibrary.Database.Database database)
		{
			InsertResults retValue = null;
			string myCommand = CreateInsert();

			if (myCommand.Length > 0)
			{
				retValue = database.ExecuteInsert(myCommand);
				if (retValue != null && retValue.RowCount > 0)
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

		/// <summary>
		/// Insert a record into the database.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults retValue = null;
			if (mySQLObject != null)
			{
			retValue = this.Insert(mySQLObject);
			}
			else
			{
			throw new Exception("SQLObject is null");
			}
			return retValue;
		}

		/// <summary>
		/// Create an Update SQL statement with a Where clause (if needed).
		/// </summary>
		/// <returns></returns>
		public string CreateUpdate()
		{
			string mySQL = "";

			if (dirty)
			{
				dirty = false;
				string SetComma = "";
				string SetPhrase = "";
				mySQL = "UPDATE TaskWorker SET ";

				if (TaskIdDirty)
				{
					dirty = true;
					SetPhrase = SetComma + "TaskId = " + _TaskId;
					SetComma = ",";
					mySQL += SetPhrase;
				}

				if (WorkerIdDirty)
				{
					dirty = true;
					SetPhrase = SetComma + "WorkerId = " + _WorkerId;
					SetComma = ",";
					mySQL += SetPhrase;
				}

				// Set the Where clause
				mySQL += " WHERE ";

				SetPhrase = "TaskId = " + (_TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
				mySQL += SetPhrase;

				mySQL += " AND ";

				SetPhrase = "WorkerId = " + (_WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
				mySQL += SetPhrase;
			}

			if (!dirty)
			{
			mySQL = "";
			}

			return mySQL;
		}

		/// <summary>
		/// Update the record.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database)
        {
			
			bool retValue = true;

			string myCommand = CreateUpdate();
			
			// When CreateUpdate returns empty, nothing runs and true is returned.
			if (myCommand.Length > 0)
			{
				// Success requires at least one affected row; only then are the field flags
				// cleared.
				retValue = database.ExecuteUpdate(myCommand) > 0;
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

		/// <summary>
		/// Update the record.
		/// </summary>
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

		/// <summary>
		/// Picks the SET fields by comparing with the _ORIG values rather than by the dirty flags.
		/// The caller's text goes after a space, so it must carry the WHERE keyword itself. For
		/// example, TaskId 5 loaded as 3 with "WHERE WorkerId = 7" gives "UPDATE TaskWorker SET
		/// TaskId = 5 WHERE WorkerId = 7". Neither the flags nor the _ORIG values change.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool retValue = true;
			string SetComma = "";
			string SetPhrase = "";

			string mySQL = "UPDATE TaskWorker SET ";
			if (_TaskId != _TaskId_ORIG)
			{
				SetPhrase = SetComma + "TaskId = " + _TaskId;
				SetComma = ",";
				mySQL += SetPhrase;
			}

			if (_WorkerId != _WorkerId_ORIG)
			{
				SetPhrase = SetComma + "WorkerId = " + _WorkerId;
				SetComma = ",";
				mySQL += SetPhrase;
			}

			// Set the Where clause
			mySQL += " ";
			mySQL += where;

			if (SetComma.Length > 0)
			{			
				retValue = database.ExecuteUpdate(mySQL) > 0;
			}

			return retValue;
			
		}

		/// <summary>
		/// Counts the rows matching the current key. Zero, or no result row, leads to Insert;
		/// otherwise Update runs.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			InsertResults retValue = null;
			bool myInsert = true;
			string mySQL = "SELECT COUNT(*) FROM TaskWorker ";
			
			mySQL += " WHERE ";
			mySQL += $"TaskId = {TaskId} ";
			mySQL += " AND ";
			mySQL += $"WorkerId = {WorkerId} ";

			DataTable myDataTable = database.ExecuteSelect(mySQL);

			if (myDataTable.Rows.Count > 0)
			{
				myInsert = Convert.ToInt32(myDataTable.Rows[0][0]) == 0;
			}


			if (myInsert)
			{
				retValue = Insert(database);
				retValue?.IdentityValid();
				if (retValue != null && retValue.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if (Update(database))
				{
					// The update outcome is wrapped as an InsertResults with a row count of 1 on
					// success or 0 on failure, so both branches return the same type.
					retValue = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					retValue = new InsertResults(0, null, false);
				}
			}

			return retValue;
		}

		/// <summary>
		/// InsertOrUpdate - Insert if it's a new record, update if it's an existing record.
		/// </summary>
		public InsertResults InsertOrUpdate()
		{
			InsertResults retValue = null;
			if (mySQLObject != null)
			{
			retValue = InsertOrUpdate(mySQLObject);
			}
			else
			{
			throw new Exception("SQLObject is null");
			}
			return retValue;
		}

		/// <summary>
		/// Create a Delete SQL statement.
		/// </summary>
		/// <returns></returns>
		public string CreateDelete()
		{
			string mySQL = "DELETE FROM TaskWorker ";
			string SetPhrase = "";

			// Set the Where clause
			mySQL += " WHERE ";

			SetPhrase = "TaskId = " + (_TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
			mySQL += SetPhrase;

			mySQL += " AND ";

			SetPhrase = "WorkerId = " + (_WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
			mySQL += SetPhrase;

			return mySQL;
		}

		/// <summary>
		/// Delete this instance of record.
		/// </summary>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool retValue = true;

			string myCommand = CreateDelete();

			if (myCommand.Length > 0)
			{
				retValue = database.ExecuteDelete(myCommand) > 0;
			}

			return retValue;
		}

		/// <summary>
		/// Delete this instance of record.
		/// </summary>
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
		/// Delete a records that match the Where argument.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool retValue = true;

			string myCommand = $"DELETE FROM TaskWorker WHERE {where}";

			if (myCommand.Length > 0)
			{
				retValue = database.ExecuteDelete(myCommand) > 0;
			}

			return retValue;
		}

		/// <summary>
		/// Delete a records that match the Where argument.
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

        /// <summary>
        /// Both fields stay at UNDEFINEDINT and no database is stored, so the parameterless
        /// database methods throw.
        /// </summary>
        public TaskWorker()
        {
        }

        public TaskWorker(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copy the values of another record "Model".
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
        /// Populate the values for a record "Model" based on a DataRow.
        /// </summary>
        public TaskWorker(DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string fullName = "";
            Dictionary<string, string> myColumns = ResolveColumns(sourceRow, aliases);
            if (myColumns != null)
            {

                myColumns.TryGetValue("TaskId", out fullName);
                if (sourceRow.Table.Columns[fullName] != null)
                {
                    _TaskId = (int) sourceRow.Field<int>(fullName);
                }
                _TaskId_ORIG = _TaskId;

                myColumns.TryGetValue("WorkerId", out fullName);
                if (sourceRow.Table.Columns[fullName] != null)
                {
                    _WorkerId = (int) sourceRow.Field<int>(fullName);
                }
                _WorkerId_ORIG = _WorkerId;
            }
        }

        /// <summary>
        /// Populate the values for a record "Model" based on a DataRow.
        /// </summary>
        public TaskWorker(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string fullName = "";
            Dictionary<string, string> myColumns = ResolveColumns(sourceRow, aliases);
            if (myColumns != null)
            {
                mySQLObject = database;
                myColumns.TryGetValue("TaskId", out fullName);
                if (sourceRow.Table.Columns[fullName] != null)
                {
                    _TaskId = (int) sourceRow.Field<int>(fullName);
                }
                _TaskId_ORIG = _TaskId;

                myColumns.TryGetValue("WorkerId", out fullName);
                if (sourceRow.Table.Columns[fullName] != null)
                {
                    _WorkerId = (int) sourceRow.Field<int>(fullName);
                }
                _WorkerId_ORIG = _WorkerId;
            }
        }




		/// <summary>
		/// Returns the first matching row, or null when none match. The initializer stores the
		/// database after the DataRow constructor has run.
		/// </summary>
		public static TaskWorker SelectOne(CommonLibrary.Database.Database database, int TaskId, int WorkerId)
		{
			TaskWorker myTaskWorker = null;

		    string mySQL = "SELECT * FROM TaskWorker WHERE ";
                mySQL += $"TaskId = {TaskId}";
                mySQL += $" AND WorkerId = {WorkerId}";

		    DataTable myTaskWorkers = database.ExecuteSelect(mySQL);
		    if (myTaskWorkers.Rows.Count > 0)
		    {
		        myTaskWorker = new TaskWorker(myTaskWorkers.Rows[0])
				    { mySQLObject = database };
			}

		    return myTaskWorker;
		}

		/// <summary>
		/// Get the Max value
		/// </summary>
		public static void SelectMax()
		{
		}

		/// <summary>
		/// SelectMany - Returns a List of the Model
		/// </summary>
		public static List<TaskWorker> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
		    List<TaskWorker> myTaskWorkersModel = new List<TaskWorker>();

		    string mySQL = "";
		    if (rowCount > 0)
		    {
		        if (where.Length > 0)
		        {
		            mySQL = $"SELECT TOP {rowCount} * FROM TaskWorker WHERE {where}";
		        }
		        else
		        {
		            mySQL = $"SELECT TOP {rowCount} * FROM TaskWorker";
		        }
		    }
		    else if (where.Length > 0)
		    {
		        mySQL = $"SELECT * FROM TaskWorker WHERE {where}";
		    }
		    else
		    {
		        mySQL = $"SELECT * FROM TaskWorker";
		    }

		    if (orderBy.Length > 0)
		    {
		        mySQL += $" ORDER BY {orderBy}";
		    }

		    DataTable myDataTable = database.ExecuteSelect(mySQL);

		    // Loop through the rows
		    foreach (DataRow modelRow in myDataTable.Rows)
		    {
		        // Rows are loaded without aliases, and each instance keeps the database for later
		        // parameterless calls.
		        myTaskWorkersModel.Add(new TaskWorker(modelRow)
				    { mySQLObject = database });
			}

		    return myTaskWorkersModel;

		}
	} // End of Class
} // End of Namespace
