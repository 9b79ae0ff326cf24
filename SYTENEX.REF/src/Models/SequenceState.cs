/*
 * Maps rows of the SequenceState table to objects that track their own changes, and builds and
 * runs the SQL for reading, inserting, updating and deleting them through a Database object. Each
 * column has a value, an _ORIG copy taken when the object is loaded, and a dirty flag set by its
 * property setter. Constructors fill fields from a DataRow after ResolveColumns works out the
 * actual column names. CreateInsert and CreateUpdate write only the flagged columns, and Insert
 * and Update clear the flags once rows are affected. The overloads without a Database use the one
 * kept in mySQLObject and throw when none was stored.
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
    public class SequenceState
    {
        /// <summary>
        /// ResolveColumns walks this list in order against the table's columns, so the order must
        /// match the order in which SELECT * returns these columns.
        /// </summary>
        private String[] ColumnNames =
        {
			"SequenceStateId",
			"SequenceStateName"
		};
		/// <summary>
		/// Set by any property setter; CreateUpdate returns an empty statement while this is false.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads;
		/// set by the Database constructors, the copy constructor and the select methods.
		/// </summary>
		Database mySQLObject;

		private bool SequenceStateIdDirty = false;
		/// <summary>
		/// UNDEFINEDINT here means the id was never loaded; CreateUpdate then falls back to the
		/// current id in its WHERE clause.
		/// </summary>
		private int _SequenceStateId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Value as loaded, so CreateUpdate can still target the stored row after the id is
		/// changed, and Update(database, where) can tell which columns differ.
		/// </summary>
		private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;
		private bool SequenceStateNameDirty = false;
		private String _SequenceStateName = null;
		private String _SequenceStateName_ORIG = null;
		/*  Private properties for the object */

		private bool Dirty
		{
			get { return dirty; }
		}
		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}


        /* Public methods that get and set the private properties of the object */

        public int SequenceStateId
        {
            get { return _SequenceStateId; }
            // Assigning flags the column even if the value is unchanged, so it is still written by
            // the next INSERT or UPDATE.
            set
            {
                _SequenceStateId = value;
                dirty = true;
                SequenceStateIdDirty = true;
            }
        }

        /// <summary>
        /// Original column type: varchar(50)
        /// </summary>
        public string SequenceStateName
        {
            get { return _SequenceStateName; }
            set
            {
                // Passed through Left(50), the same 50 as SequenceStateNameMaxLength below.
                _SequenceStateName = value.Left(50);
                dirty = true;
                SequenceStateNameDirty = true;
            }
        }

		public static readonly int SequenceStateNameMaxLength = 50;
		/* member methods */
        public void ResetRecord()
        {
            // Restores the loaded values and clears every flag; nothing is sent to the database.
            _SequenceStateId = _SequenceStateId_ORIG;
            SequenceStateIdDirty = false;
            _SequenceStateName = _SequenceStateName_ORIG;
            SequenceStateNameDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Maps each entry of ColumnNames to the column name actually used in sourceRow. Only when
        /// the table has more columns than ColumnNames, as after a join, does it look for a run of
        /// consecutive columns whose names start with each alias in order. For columns [X,
        /// SequenceStateId, SequenceStateName, Y], X fails and resets, then a=1 and a=2 match, b
        /// reaches 2 and the map is kept.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, System.Tuple<string, string>[] aliases)
		{
			string currentColumnName = "";
			Dictionary<string, string> columns = new Dictionary<string, string>();

			//  There is a chance that the Column Names manually input were overwritten / updated
			//  in the DB, but a select * is written to retrieve the info, we will make an effort here to 
			//  resolve the updated column names as they are updated manually...
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int a = 0, aCnt = sourceRow.Table.Columns.Count;
				int b = 0, bCnt = ColumnNames.Length;
				for (; a < aCnt && b < bCnt;)
				{
					currentColumnName = GetAlias(aliases, ColumnNames[b]);

					if (sourceRow.Table.Columns[a].ColumnName.StartsWith(currentColumnName))
					{
						columns.Add(ColumnNames[b], sourceRow.Table.Columns[a].ColumnName);
						a++;
						b++;
						continue;
					}
					// A mismatch restarts the run at the first name, and the column that broke it
					// is not retried as the start of a new run.
					a++;
					b = 0;
					columns.Clear();
				}
				// The scan reached the last column before matching every name, so the partial map
				// is dropped.
				if (b != ColumnNames.Length)
				      columns.Clear();
	        }

			//  By Default we will resolve the Column Names vs. sourceRow Column Names.
			if (columns.Count == 0)
			{
				foreach (string columnName in ColumnNames)
					columns.Add(columnName, GetAlias(aliases, columnName));
			}

			return columns;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName, so ("SequenceStateName",
		/// "Name") turns "SequenceStateName" into "Name"; with null aliases or no match the name
		/// comes back unchanged.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string> result;

				result = Array.Find<Tuple<string, string>>(aliases, delegate (Tuple<string, string> x)
				{
					return x.Item1 == columnName;
				});

				columnName = (result != null) ? result.Item2 : columnName;
			}

			return columnName;
		}

		//
        //  constructors
        //
        public SequenceState()
        {
        }

		public SequenceState(Database database)
		{
			this.mySQLObject = database;
		}


        /// <summary>
        /// Takes the source's current values as this copy's originals and leaves every flag clear,
        /// so the copy writes nothing until a property is set.
        /// </summary>
        public SequenceState(SequenceState source)
        {
            _SequenceStateId = source.SequenceStateId ;
            _SequenceStateId_ORIG = _SequenceStateId;
            _SequenceStateName = source.SequenceStateName ;
            _SequenceStateName_ORIG = _SequenceStateName;
			this.mySQLObject = source.mySQLObject;

		}

		/// <summary>
		/// Fills the fields directly rather than through the setters, so the new object starts
		/// clean. When the resolved name is not a column of the table the indexer yields null, the
		/// field keeps its default (UNDEFINEDINT or null), and the original gets that default too.
		/// </summary>
		public SequenceState(DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			String resolvedColumnName = "";
			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				columns.TryGetValue("SequenceStateId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null)
				    _SequenceStateId = sourceRow.Field<int >(resolvedColumnName);
				_SequenceStateId_ORIG = _SequenceStateId;
				columns.TryGetValue("SequenceStateName", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null)
				    _SequenceStateName = sourceRow.Field<string>(resolvedColumnName);
				_SequenceStateName_ORIG = _SequenceStateName;
			}
		}

		/// <summary>
		/// Same loading as the DataRow constructor, also keeping database for the parameterless
		/// overloads.
		/// </summary>
		public SequenceState(Database database, DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			String resolvedColumnName = "";
			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				this.mySQLObject = database;
				columns.TryGetValue("SequenceStateId", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null)
				    _SequenceStateId = sourceRow.Field<int >(resolvedColumnName);
				_SequenceStateId_ORIG = _SequenceStateId;
				columns.TryGetValue("SequenceStateName", out resolvedColumnName);
				if (sourceRow.Table.Columns[resolvedColumnName] != null)
				    _SequenceStateName = sourceRow.Field<string>(resolvedColumnName);
				_SequenceStateName_ORIG = _SequenceStateName;
			}
		}

        //  Object select methods
        static public SequenceState SelectOne(Database database, int SequenceStateId)
        {
            SequenceState returnValue = null;
            string selectStatement = "SELECT * FROM SequenceState WHERE ";
            selectStatement += String.Format("SequenceStateId = {0}", SequenceStateId);
            DataTable results = database.ExecuteSelect(selectStatement);
            if (results.Rows.Count > 0)
            {
                returnValue = new SequenceState(results.Rows[0]);
                returnValue.mySQLObject = database;
			}

            return returnValue;
        }

        /// <summary>
        /// Returns the row with the highest id, or null when the table is empty.
        /// </summary>
        static public SequenceState SelectMax(Database database)
        {
            SequenceState returnValue = null;
            string selectStatement = "SELECT * FROM SequenceState WHERE SequenceStateId = (SELECT MAX(SequenceStateId) FROM SequenceState) ";
            DataTable results = database.ExecuteSelect(selectStatement);
            if (results.Rows.Count > 0)
            {
                returnValue = new SequenceState(results.Rows[0]);
                returnValue.mySQLObject = database;
			}

            return returnValue;
        }

        /// <summary>
        /// where and orderBy are pasted in verbatim after the WHERE and ORDER BY keywords, and an
        /// empty string leaves the clause out; a null string throws on its Length. For rowCount 5,
        /// where "SequenceStateId &gt; 3" and orderBy "SequenceStateName" the text is "SELECT TOP 5
        /// * FROM SequenceState WHERE SequenceStateId &gt; 3 ORDER BY SequenceStateName".
        /// </summary>
        static public List<SequenceState> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<SequenceState> returnValue = new List<SequenceState>();
			string selectStatement = "";

			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectStatement = String.Format("SELECT TOP {0} * FROM SequenceState WHERE {1}", rowCount, where);
				}
				else
				{
					selectStatement = String.Format("SELECT TOP {0} * FROM SequenceState", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectStatement = String.Format("SELECT * FROM SequenceState WHERE {0}", where);
				}
				else
				{
					selectStatement = String.Format("SELECT * FROM SequenceState");
				}
			}

			if (orderBy.Length > 0)
			{
				selectStatement += String.Format(" ORDER BY {0}", orderBy);
			}
			DataTable results = database.ExecuteSelect(selectStatement);
            foreach (DataRow dataRow in results.Rows)
            {
                SequenceState record = new SequenceState(dataRow);
				record.mySQLObject = database;
                returnValue.Add(record);
            }

            return returnValue;
        }
        /// <summary>
        /// Keys by SequenceStateId, so ToDictionary throws an ArgumentException if two returned
        /// rows share an id.
        /// </summary>
        static public Dictionary<int, SequenceState> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<SequenceState> returnList = SelectMany(database, where, orderBy, rowCount);
            Dictionary<int, SequenceState> returnValue = returnList.ToDictionary(z => z.SequenceStateId, z => z);
            return returnValue;
        }

        //  Object Insert method
        public string CreateInsert()
        {
            string insertStatement = "INSERT INTO SequenceState";
            string columnNames = "(";
            string columnValues = " VALUES (";
            string listDelimiter = "";

			if (SequenceStateIdDirty)
            {
                columnNames += String.Format("{0}SequenceStateId", listDelimiter);
                columnValues += String.Format("{0}{1}", listDelimiter, _SequenceStateId);
                listDelimiter = ",";
            }

			if (SequenceStateNameDirty)
            {
                columnNames += String.Format("{0}SequenceStateName", listDelimiter);
				string SequenceStateName_local = SequenceStateName;
				// Doubling single quotes keeps a quote inside the name from ending the SQL string
				// literal.
				SequenceStateName_local = SequenceStateName_local.Replace("'", "''");
                columnValues += String.Format("{0}'{1}'", listDelimiter, SequenceStateName_local);
                listDelimiter = ",";
            }

            if (listDelimiter.Length == 0)
                return "";
            insertStatement += columnNames + ")";
            insertStatement += columnValues + ")";

            return insertStatement;
        }

        /// <summary>
        /// With nothing flagged it returns null without touching the database. The flags are
        /// cleared only when at least one row was inserted, and the _ORIG values are left as they
        /// were.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults returnValue = null;
            string insertStatement = CreateInsert();

            if (insertStatement.Length > 0)
            {
                returnValue = database.ExecuteInsert(insertStatement);
                if (returnValue != null && returnValue.RowCount > 0)
                {
                    dirty = false;
                    SequenceStateIdDirty = false;
                    SequenceStateNameDirty = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Throws when no Database was stored on this object.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults returnValue = null;
            if (mySQLObject != null)
            {
                returnValue = Insert(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the UPDATE text but leaves the column flags set; Update clears them after the
        /// statement succeeds. An id loaded as 4 and changed to 9 gives "UPDATE SequenceState SET
        /// SequenceStateId = 9 WHERE SequenceStateId = 4".
        /// </summary>
        public string CreateUpdate()
        {
            string updateStatement = "";
            if (dirty)
            {
                // Cleared here and set again only by a flagged column, so the check at the end
                // blanks a statement that has no SET assignments.
                dirty = false;
                string columnDelimiter = "";
                string columnNames = "";

                updateStatement = "UPDATE SequenceState SET ";

                if (SequenceStateIdDirty)
                {
                    dirty = true;
                    columnNames = String.Format("{0}SequenceStateId = {1}", columnDelimiter, _SequenceStateId);
                    columnDelimiter = ",";
                    updateStatement += columnNames;
                }

                if (SequenceStateNameDirty)
                {
                    dirty = true;
                    // A null name is written as SQL NULL rather than as a quoted string.
                    if (_SequenceStateName == null)
                    {
                        columnNames = String.Format("{0}SequenceStateName = NULL", columnDelimiter, _SequenceStateName);
                    }
                    else
					{
						string SequenceStateName_local = SequenceStateName;
						SequenceStateName_local = SequenceStateName_local.Replace("'", "''");
						columnNames = String.Format("{0}SequenceStateName = '{1}'", columnDelimiter, SequenceStateName_local);
                    }
                    columnDelimiter = ",";
                    updateStatement += columnNames;
                }

				updateStatement += " WHERE ";
				columnNames = String.Format("SequenceStateId = {0}", _SequenceStateId_ORIG != Constants.UNDEFINEDINT ? _SequenceStateId_ORIG : _SequenceStateId);
                updateStatement += columnNames;

            }
			if (!dirty)
			{
				updateStatement = "";
			}
            return updateStatement;
        }

		/// <summary>
		/// Returns true when there is nothing to write. On success only the id's original is
		/// refreshed, so the next update's WHERE clause targets the row under its new id.
		/// </summary>
		public bool Update(Database database)
        {
            bool returnValue = true;
            string updateStatement = CreateUpdate();
            if (updateStatement.Length > 0)
            {
                returnValue = database.ExecuteUpdate(updateStatement) > 0;
                if (returnValue)
                {
                    _SequenceStateId_ORIG = _SequenceStateId;
                    dirty = false;
                    SequenceStateIdDirty = false;
                    SequenceStateNameDirty = false;
                }
            }

            return returnValue;
        }

        public bool Update()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Update(mySQLObject);
			}
            else
            {
                throw new System.Exception("SQLObject is null");
			}

            return returnValue;
		}

        /// <summary>
        /// Compares the fields with their originals instead of checking the flags. where is
        /// appended after a space exactly as given, so it must carry its own WHERE keyword. Flags
        /// and originals are left unchanged.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool returnValue = true;
            string updateStatement = "";
            string columnDelimiter = "";
            string columnNames = "";

            updateStatement = "UPDATE SequenceState SET ";

            if (_SequenceStateId != _SequenceStateId_ORIG)
            {
                columnNames = String.Format("{0}SequenceStateId = {1}", columnDelimiter, _SequenceStateId);
                columnDelimiter = ",";
                updateStatement += columnNames;
            }

            if (_SequenceStateName != _SequenceStateName_ORIG)
            {
				string SequenceStateName_local = SequenceStateName;
				SequenceStateName_local = SequenceStateName_local.Replace("'", "''");
				columnNames = String.Format("{0}SequenceStateName = '{1}'", columnDelimiter, SequenceStateName_local);
                columnDelimiter = ",";
                updateStatement += columnNames;
            }

            updateStatement += " ";
            updateStatement += where;

            if (updateStatement.Length > 0)
            {
                returnValue = database.ExecuteUpdate(updateStatement) > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Counts rows with the current id and inserts when there are none, otherwise runs Update.
        /// The update outcome is wrapped as InsertResults(1) or InsertResults(0).
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults InsertOrUpdateResult = null;
            bool returnValue = true;

			String selectStatement = String.Format("SELECT COUNT(*) FROM SequenceState ");
			selectStatement += " WHERE ";
			selectStatement += String.Format("SequenceStateId = {0} ", SequenceStateId);
			DataTable results = database.ExecuteSelect(selectStatement);
			if (results.Rows.Count > 0)
			{
				// If the count query returns no rows, returnValue stays true and the record is
				// inserted.
				returnValue = Convert.ToInt32(results.Rows[0][0]) == 0;
			}

			if (returnValue)
			{
				InsertOrUpdateResult = Insert(database);
				// A valid identity from the insert replaces the id and its original, so later
				// updates and deletes target the row the database created.
				if(InsertOrUpdateResult != null && InsertOrUpdateResult.IdentityValid())
				{
				    _SequenceStateId = InsertOrUpdateResult.Identity32.Value;
				    _SequenceStateId_ORIG = _SequenceStateId;
				}
                if (InsertOrUpdateResult != null && InsertOrUpdateResult.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (Update(database))
                {
                    InsertOrUpdateResult = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    InsertOrUpdateResult = new InsertResults(0);
                }
            }


            return InsertOrUpdateResult;
        }

        /// <summary>
        /// Throws when no Database was stored on this object.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults returnValue = null;
            if (mySQLObject != null)
            {
                returnValue = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Targets the current id, not the original, so a changed and unsaved id deletes a
        /// different row; the statement is never empty.
        /// </summary>
        public string CreateDelete()
        {
            string deleteStatement = "DELETE FROM SequenceState ";
            string whereClause = "";

			deleteStatement += " WHERE ";
			whereClause = String.Format("SequenceStateId = {0}", _SequenceStateId);
			deleteStatement += whereClause;

            return deleteStatement;
        }

        /// <summary>
        /// True when at least one row was removed; the object's fields and flags are not changed.
        /// </summary>
        public bool Delete(Database database)
        {
            bool returnValue = true;
            string deleteStatement = CreateDelete();

            if (deleteStatement.Length > 0)
            {
                returnValue = database.ExecuteDelete(deleteStatement) > 0;
            }
            return returnValue;

        }

        public bool Delete()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Delete(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike Update(database, where), where here is only the condition, since the WHERE
        /// keyword is already in the statement.
        /// </summary>
        static public bool Delete(Database database, string where)
        {
            bool returnValue = true;

            string deleteStatement = String.Format("DELETE FROM SequenceState WHERE {0}", where);

            if (deleteStatement.Length > 0)
            {
                returnValue = database.ExecuteDelete(deleteStatement) > 0;
            }
            return returnValue;

        }

        /// <summary>
        /// Runs the static Delete with the Database stored on this object and throws when there is
        /// none.
        /// </summary>
        public bool Delete(string where)
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Delete(mySQLObject, where);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return returnValue;
        }
    }
}
