/*
 * Maps rows of vTaskGroup to an in-memory record and builds SQL text to read, insert, update and
 * delete them through a CommonLibrary Database object. Each column has a current value, an _ORIG
 * snapshot and a per-column dirty flag. Property setters raise the flags, and CreateInsert and
 * CreateUpdate read them to emit only the changed columns, while Update compares current values
 * with the snapshots instead. Successful Insert and UpdateNoWhereClause calls clear the flags and
 * copy current values into the snapshots, and ResetRecord copies the snapshots back. Rows are read
 * through ResolveColumns, which matches the five column names, with optional aliases, against the
 * columns of a DataRow, and the parameterless overloads use the Database stored by a constructor
 * or a Select method.
 */
using System.Data;

namespace SYTENEX.REF.Models
{
	public class vTaskGroup
	{
		/// <summary>
		/// Discards pending edits: each field goes back to its _ORIG snapshot and every flag,
		/// including the record-level one, is cleared. A following CreateInsert or CreateUpdate
		/// then returns an empty string until a setter runs again.
		/// </summary>
		public void ResetRecord()
		{
			//public property, private variable - INT  ---------
			this._TaskGroupId = this._TaskGroupId_ORIG;
			this.TaskGroupIdDirty = false;
			
			//public property, private variable - STRING  ---------
			this._TaskGroupName = this._TaskGroupName_ORIG;
			this.TaskGroupNameDirty = false;
			
			//public property, private variable - INT Nullable ---------
			this._RootTypeId = this._RootTypeId_ORIG;
			this.RootTypeIdDirty = false;
			
			//public property, private variable - BOOL  ---------
			this._IsActive = this._IsActive_ORIG;
			this.IsActiveDirty = false;
			
			//public property, private variable - STRING  ---------
			this._Template = this._Template_ORIG;
			this.TemplateDirty = false;
			
			this.dirty = false;
			this.markForDelete = false;
		}
		
		/// <summary>
		/// Builds a map from each of the five ColumnNames to the real column name in sourceRow. It
		/// searches only when the row has more columns than ColumnNames, looking for five
		/// consecutive columns whose names start, in order, with the aliased names. Because this is
		/// a prefix test, a column named TaskGroupId1 still matches TaskGroupId. If no complete run
		/// is found, or the row has five or fewer columns, each name maps to its alias, or to
		/// itself.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> ResolveColumns (System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
        {
            string aliasCheck = "";
            System.Collections.Generic.Dictionary<string, string> myColumns = new System.Collections.Generic.Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                // j walks the table's columns and m walks ColumnNames; k and n are their counts.
                int j = 0, k = sourceRow.Table.Columns.Count, m = 0, n = ColumnNames.Length;
                while (j < k && m < n)
                {
                    aliasCheck = GetAlias (aliases, this.ColumnNames[m]);
                    // With columns X, TaskGroupId, TaskGroupName, RootTypeId, IsActive and
                    // Template, the first pass fails at X with m at 0, so j moves to 1. The next
                    // five passes match, and the map ends with all five names.
                    if (sourceRow.Table.Columns[j].ColumnName.StartsWith(aliasCheck))
                    {
                        myColumns.Add(this.ColumnNames[m], sourceRow.Table.Columns[j].ColumnName);
                        j++;
                        m++;
                    }
                    else
                    {
                        // A mismatch partway through a run drops the partial map and tests the
                        // same table column again against the first name, since that column may
                        // start a new run. Only a mismatch on the first name advances j, which
                        // keeps the loop from stalling.
                        if (m == 0) j++;
                        m = 0;
                        myColumns.Clear();
                    }
                }
                // The loop can stop because the columns ran out mid-run. A partial map would leave
                // names unmapped, so it is cleared and the fallback below fills all five.
                if (m != n)
                {
                    myColumns.Clear();
                }
            }
            // The fallback maps names even when the table lacks them; the constructors catch this
            // by looking each column up and skipping absent ones.
            if (myColumns.Count == 0)
            {
                foreach (string s in this.ColumnNames)
                {
                    myColumns.Add(s, GetAlias (aliases, s));
                }
            }
            return myColumns;
        }
		
		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName under case-sensitive
		/// string equality. With a null array or no match, the name comes back unchanged.
		/// </summary>
		public static string GetAlias (System.Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
                System.Tuple<string, string> keyvalue = System.Array.Find (aliases, x => x.Item1 == columnName);
                columnName = keyvalue != null ? keyvalue.Item2 : columnName;
			}
			return columnName;
		}
		
		/// <summary>
		/// Stores the database so the parameterless overloads can run; every field keeps its
		/// initial value.
		/// </summary>
		public vTaskGroup (CommonLibrary.Database.Database database)
		{
			this.mySQLObject = database;
		}
		
		/// <summary>
		/// Copies source's current values and makes them the snapshots, leaving every dirty flag
		/// false. The copy therefore starts clean even when source had unsaved edits, and it shares
		/// source's Database reference.
		/// </summary>
		public vTaskGroup(vTaskGroup source)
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
		/// Loads the five fields from sourceRow through ResolveColumns, and a name the table lacks
		/// leaves that field at its initial value. Setters are bypassed and each _ORIG is set right
		/// after its field, so the record starts with no dirty flags. With no aliases passed,
		/// params supplies an empty array and GetAlias returns every name unchanged.
		/// </summary>
		public vTaskGroup (System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			string aliasCheck = "";
			System.Collections.Generic.Dictionary<string, string> myColumns = this.ResolveColumns (sourceRow, aliases);
			if (myColumns != null)
			{
				// TryGetValue always finds the key, because ResolveColumns maps every ColumnNames
				// entry. The Columns indexer returns null for an absent name, which is what the
				// guard tests.
				myColumns.TryGetValue ("TaskGroupId", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._TaskGroupId = sourceRow.Field<int> (aliasCheck);
				}
				this._TaskGroupId_ORIG = this._TaskGroupId;
				myColumns.TryGetValue ("TaskGroupName", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._TaskGroupName = sourceRow.Field<string> (aliasCheck);
				}
				this._TaskGroupName_ORIG = this._TaskGroupName;
				myColumns.TryGetValue ("RootTypeId", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					// RootTypeId is read as int?, so a database null becomes null; TaskGroupId and
					// IsActive are read as non-nullable types.
					this._RootTypeId = sourceRow.Field<int?> (aliasCheck);
				}
				this._RootTypeId_ORIG = this._RootTypeId;
				myColumns.TryGetValue ("IsActive", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._IsActive = sourceRow.Field<bool> (aliasCheck);
				}
				this._IsActive_ORIG = this._IsActive;
				myColumns.TryGetValue ("Template", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._Template = sourceRow.Field<string> (aliasCheck);
				}
				this._Template_ORIG = this._Template;
			}
		}
		
		/// <summary>
		/// Loads the fields the same way as the DataRow constructor and also stores database for
		/// the parameterless overloads.
		/// </summary>
		public vTaskGroup (CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			string aliasCheck = "";
			System.Collections.Generic.Dictionary<string, string> myColumns = this.ResolveColumns (sourceRow, aliases);
			if (myColumns != null)
			{
				this.mySQLObject = database;
				myColumns.TryGetValue ("TaskGroupId", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._TaskGroupId = sourceRow.Field<int> (aliasCheck);
				}
				this._TaskGroupId_ORIG = this._TaskGroupId;
				myColumns.TryGetValue ("TaskGroupName", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._TaskGroupName = sourceRow.Field<string> (aliasCheck);
				}
				this._TaskGroupName_ORIG = this._TaskGroupName;
				myColumns.TryGetValue ("RootTypeId", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._RootTypeId = sourceRow.Field<int?> (aliasCheck);
				}
				this._RootTypeId_ORIG = this._RootTypeId;
				myColumns.TryGetValue ("IsActive", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._IsActive = sourceRow.Field<bool> (aliasCheck);
				}
				this._IsActive_ORIG = this._IsActive;
				myColumns.TryGetValue ("Template", out aliasCheck);
				if (sourceRow.Table.Columns[aliasCheck] != null)
				{
					this._Template = sourceRow.Field<string> (aliasCheck);
				}
				this._Template_ORIG = this._Template;
			}
		}
		
		/// <summary>
		/// Runs an unfiltered, unordered SELECT and wraps only the first returned row, attaching
		/// database. It returns null when the result is empty, and without ORDER BY the database
		/// decides which row comes first.
		/// </summary>
		public static vTaskGroup SelectOne(CommonLibrary.Database.Database database)
		{
			vTaskGroup returnValue = null;
			string sqlSelect = "SELECT * FROM vTaskGroup";
			
			System.Data.DataTable recordSet = database.ExecuteSelect(sqlSelect);
			if (recordSet.Rows.Count > 0)
			{
				returnValue = new vTaskGroup(recordSet.Rows[0]);
				returnValue.mySQLObject = database;
			}
			return returnValue;
		}
		
		public static void SelectMax()
		{
		}
		
		/// <summary>
		/// where and orderBy are spliced in as raw text without their keywords, and a rowCount
		/// above zero adds TOP. For example, where "IsActive = 1", orderBy "TaskGroupName" and
		/// rowCount 10 give SELECT TOP 10 * FROM vTaskGroup WHERE IsActive = 1 ORDER BY
		/// TaskGroupName. Each row becomes a clean record carrying database.
		/// </summary>
		public static System.Collections.Generic.List<vTaskGroup> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			System.Collections.Generic.List<vTaskGroup> returnValue = new System.Collections.Generic.List<vTaskGroup>();
			string sqlSelect = "";
			
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlSelect = string.Format ("SELECT TOP {0} * FROM vTaskGroup WHERE {1}", rowCount, @where);
				}
				else
				{
					sqlSelect = string.Format ("SELECT TOP {0} * FROM vTaskGroup", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sqlSelect = string.Format ("SELECT * FROM vTaskGroup WHERE {0}", @where);
				}
				else
				{
					sqlSelect = string.Format ("SELECT * FROM vTaskGroup");
				}
			}
			
			if (orderBy.Length > 0)
			{
				sqlSelect += string.Format (" ORDER BY {0}", orderBy);
			}
			
			System.Data.DataTable recordSet = database.ExecuteSelect(sqlSelect);
			foreach (System.Data.DataRow record in recordSet.Rows)
			{
				vTaskGroup newvTaskGroup = new vTaskGroup (record);
				newvTaskGroup.mySQLObject = database;
				returnValue.Add(newvTaskGroup);
			}

			return returnValue;
		}
		
		/// <summary>
		/// Lists only columns whose flag is set, so a record that was loaded and never changed
		/// yields an empty string. Strings have single quotes doubled, a null string becomes the
		/// null literal, and IsActive is written as 1 or 0. Setting TaskGroupName to A'B and
		/// IsActive to true gives INSERT INTO vTaskGroup(TaskGroupName,IsActive) VALUES ('A''B',1).
		/// </summary>
		public string CreateInsert()
		{
			string sqlInsert = "INSERT INTO vTaskGroup";
            string sqlInsertColumns = "(";
            string sqlInsertValues = " VALUES (";
            string delimiter = "";
			
			if (this.TaskGroupIdDirty == true)
            {
                sqlInsertColumns += string.Format ("{0}TaskGroupId", delimiter);
                sqlInsertValues += string.Format ("{0}{1}", delimiter, this._TaskGroupId);
				delimiter = ",";
			}

			if (this.TaskGroupNameDirty == true)
            {
                sqlInsertColumns += string.Format ("{0}TaskGroupName", delimiter);
				string escapeString = this.TaskGroupName;
				escapeString = escapeString?.Replace("'", "''");
                sqlInsertValues += escapeString == null ? string.Format ("{0}null", delimiter) : string.Format ("{0}'{1}'", delimiter, escapeString);
				delimiter = ",";
			}

			if (this.RootTypeIdDirty == true)
            {
                sqlInsertColumns += string.Format ("{0}RootTypeId", delimiter);
			    if (this._RootTypeId == null)
				{
					sqlInsertValues += string.Format ("{0}null", delimiter);
				}
				else
				{
                    sqlInsertValues += string.Format ("{0}{1}", delimiter, this._RootTypeId);
				}
				delimiter = ",";
			}

			if (this.IsActiveDirty == true)
            {
                sqlInsertColumns += string.Format ("{0}IsActive", delimiter);
                sqlInsertValues += string.Format ("{0}{1}", delimiter, this._IsActive ? 1 : 0);
				delimiter = ",";
			}

			if (this.TemplateDirty == true)
            {
                sqlInsertColumns += string.Format ("{0}Template", delimiter);
				string escapeString = this.Template;
				escapeString = escapeString?.Replace("'", "''");
                sqlInsertValues += escapeString == null ? string.Format ("{0}null", delimiter) : string.Format ("{0}'{1}'", delimiter, escapeString);
				delimiter = ",";
			}

			sqlInsert = sqlInsert + sqlInsertColumns + ")";
            sqlInsert = sqlInsert + sqlInsertValues + ")";
            // delimiter becomes a comma after the first listed column, so an empty delimiter means
            // no column was flagged.
            return delimiter.Length > 0 ? sqlInsert : "";
		}
		
		/// <summary>
		/// An empty statement skips the database and returns null. Flags are cleared and snapshots
		/// refreshed only when the insert reports at least one row; otherwise the flags stay set
		/// and a retry builds the same statement.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults returnValue = null;
			string sqlInsert = this.CreateInsert();
			if (sqlInsert.Length > 0)
			{
				returnValue = database.ExecuteInsert(sqlInsert);
				if (returnValue != null && returnValue.RowCount > 0)
				{
					this.dirty = false;
					this.TaskGroupIdDirty = false;
					this.TaskGroupNameDirty = false;
					this.RootTypeIdDirty = false;
					this.IsActiveDirty = false;
					this.TemplateDirty = false;
					this._TaskGroupId_ORIG = this._TaskGroupId;
					this._TaskGroupName_ORIG = this._TaskGroupName;
					this._RootTypeId_ORIG = this._RootTypeId;
					this._IsActive_ORIG = this._IsActive;
					this._Template_ORIG = this._Template;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Throws when no Database was stored by a constructor or a Select method.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults returnValue = null;
			if (this.mySQLObject != null)
			{
				returnValue = this.Insert(this.mySQLObject);
			}
			else
			{
				throw new System.Exception ("SQLObject is null");
			}
			return returnValue;
		}
		
		/// <summary>
		/// Builds an UPDATE with no WHERE clause, so the database applies it to every row of
		/// vTaskGroup. The record-level dirty flag gates it: the flag is cleared first and set
		/// again by any flagged column. It therefore ends true only when at least one SET item was
		/// added; otherwise the result is an empty string.
		/// </summary>
		public string CreateUpdate()
		{
			string sqlUpdate = "";
			
			if (dirty)
			{
                dirty = false;
                string delimiter = "";
                string sqlUpdateValues = "";
				sqlUpdate = "UPDATE vTaskGroup SET ";
				
				if (this.TaskGroupIdDirty == true)
				{
					dirty = true;
					sqlUpdateValues = string.Format ("{0}TaskGroupId = {1}", delimiter, this._TaskGroupId);
					delimiter = ",";
					sqlUpdate += sqlUpdateValues;
				}
				
				if (this.TaskGroupNameDirty == true)
				{
					dirty = true;
					// A name still holding its UNDEFINEDSTRING initial value is written as NULL
					// rather than as text.
					if (this._TaskGroupName == Constants.UNDEFINEDSTRING)
	                {
						sqlUpdateValues = string.Format ("{0}TaskGroupName = NULL", delimiter, this._TaskGroupName);
					}
					else
					{
						string escapeString = this.TaskGroupName;
						escapeString = escapeString?.Replace("'", "''");
						sqlUpdateValues = escapeString == null ? string.Format ("{0}TaskGroupName = NULL", delimiter) : string.Format ("{0}TaskGroupName = '{1}'", delimiter, escapeString);
					}
					delimiter = ",";
					sqlUpdate += sqlUpdateValues;
				}
				
				if (this.RootTypeIdDirty == true)
				{
					dirty = true;
					if (this._RootTypeId == null)
	                {
						sqlUpdateValues = string.Format ("{0}RootTypeId = NULL", delimiter, this._RootTypeId);
					}
					else
					{
						sqlUpdateValues = string.Format ("{0}RootTypeId = {1}", delimiter, this._RootTypeId);
					}
					delimiter = ",";
					sqlUpdate += sqlUpdateValues;
				}
				
				if (this.IsActiveDirty == true)
				{
					dirty = true;
					sqlUpdateValues = string.Format ("{0}IsActive = {1}", delimiter, this._IsActive ? 1 : 0);
					delimiter = ",";
					sqlUpdate += sqlUpdateValues;
				}
				
				if (this.TemplateDirty == true)
				{
					dirty = true;
					if (this._Template == null)
	                {
						sqlUpdateValues = string.Format ("{0}Template = NULL", delimiter, this._Template);
					}
					else
					{
						string escapeString = this.Template;
						escapeString = escapeString.Replace("'", "''");
						sqlUpdateValues = string.Format ("{0}Template = '{1}'", delimiter, escapeString);
					}
					delimiter = ",";
					sqlUpdate += sqlUpdateValues;
				}
			}
			
			if (!dirty)
			{
				sqlUpdate = "";
			}
			
			return sqlUpdate;
		}

		/// <summary>
		/// Returns true without touching the database when there is nothing to update. Otherwise
		/// true means at least one row changed, and only then are flags cleared and snapshots
		/// refreshed.
		/// </summary>
		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool returnValue = true;
			
			string sqlUpdate = this.CreateUpdate();
			if (sqlUpdate.Length > 0)
			{
				returnValue = (database.ExecuteUpdate(sqlUpdate) > 0);
                if (returnValue)
                {
                    this.dirty = false;
                    this.TaskGroupIdDirty = false;
                    this.TaskGroupNameDirty = false;
                    this.RootTypeIdDirty = false;
                    this.IsActiveDirty = false;
                    this.TemplateDirty = false;
                    this._TaskGroupId_ORIG = this._TaskGroupId;
                    this._TaskGroupName_ORIG = this._TaskGroupName;
                    this._RootTypeId_ORIG = this._RootTypeId;
                    this._IsActive_ORIG = this._IsActive;
                    this._Template_ORIG = this._Template;
                }
			}
			return returnValue;
		}
		
		public bool UpdateNoWhereClause()
		{
			bool returnValue = false;
			if (this.mySQLObject != null)
			{
				returnValue = this.UpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception ("SQLObject is null");
			}
			return returnValue;
		}
		
		/// <summary>
		/// Picks columns by comparing each field with its _ORIG snapshot rather than by dirty
		/// flags, so a property set back to its loaded value is left out. where is appended after a
		/// space as given and must contain the WHERE keyword itself. With nothing differing, it
		/// returns true with no database call. Flags and snapshots are not touched, so repeating
		/// the call sends the same SET list again.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool returnValue = true;
			string delimiter = "";
            string sqlUpdateValues = "";
			string sqlUpdate = "UPDATE vTaskGroup SET ";
			if (this._TaskGroupId!= this._TaskGroupId_ORIG)
			{
				sqlUpdateValues = string.Format ("{0}TaskGroupId = {1}", delimiter, this._TaskGroupId);
				delimiter = ",";
				sqlUpdate += sqlUpdateValues;
			}
			if (this._TaskGroupName!= this._TaskGroupName_ORIG)
			{
				string escapeString = this.TaskGroupName;
				escapeString = escapeString?.Replace("'", "''");
				sqlUpdateValues = escapeString == null ? string.Format ("{0}TaskGroupName = NULL", delimiter) : string.Format ("{0}TaskGroupName = '{1}'", delimiter, escapeString);
				delimiter = ",";
				sqlUpdate += sqlUpdateValues;
			}
			if (this._RootTypeId != this._RootTypeId_ORIG)
			{
				// ?? turns a null RootTypeId into the NULL keyword; a value is written through
				// ToString.
				sqlUpdateValues = string.Format ("{0}RootTypeId = {1}", delimiter, this._RootTypeId?.ToString() ?? "NULL");
				delimiter = ",";
				sqlUpdate += sqlUpdateValues;
			}
			if (this._IsActive!= this._IsActive_ORIG)
			{
				sqlUpdateValues = string.Format ("{0}IsActive = {1}", delimiter, this._IsActive ? 1 : 0);
				delimiter = ",";
				sqlUpdate += sqlUpdateValues;
			}
			if (this._Template!= this._Template_ORIG)
			{
				string escapeString = this.Template;
				escapeString = escapeString?.Replace("'", "''");
				sqlUpdateValues = escapeString == null ? string.Format ("{0}Template = NULL", delimiter) : string.Format ("{0}Template = '{1}'", delimiter, escapeString);
				delimiter = ",";
				sqlUpdate += sqlUpdateValues;
			}
			sqlUpdate += " ";
			sqlUpdate += where;
			if (delimiter.Length > 0)
			{
				returnValue = (database.ExecuteUpdate(sqlUpdate) > 0);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Counts every row in vTaskGroup, inserting this record when there are none and otherwise
		/// running UpdateNoWhereClause, which affects every row. The update path reports
		/// InsertResults built with 1 on success and 0 otherwise, so callers get the same type from
		/// either branch. An empty insert statement yields null.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults returnValue = null;
			bool doInsert = true;
			
			string sqlSelect = string.Format ("SELECT COUNT(*) FROM vTaskGroup ");
			
			System.Data.DataTable recordSet = database.ExecuteSelect (sqlSelect);
			if (recordSet.Rows.Count > 0)
			{
				doInsert = (System.Convert.ToInt32 (recordSet.Rows[0][0]) == 0);
			}
			
			if (doInsert)
			{
				returnValue = this.Insert(database);
				returnValue?.IdentityValid();
				if (returnValue != null && returnValue.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else
			{
				if (this.UpdateNoWhereClause(database))
				{
					returnValue = new CommonLibrary.Database.InsertResults (1);
					this.dirty = false;
				}
				else
				{
					returnValue = new CommonLibrary.Database.InsertResults (0);
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Throws when no Database was stored.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults returnValue = null;
			if (this.mySQLObject != null)
			{
				returnValue = this.InsertOrUpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception ("SQLObject is null");
			}
			return returnValue;
		}
		
		public string CreateDelete()
		{
			string sqlDelete = "DELETE FROM vTaskGroup " ;
			string delimiter = "";
			
			if (delimiter.Length == 0)
			{
				throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sqlDelete;
		}

		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool returnValue = true;
			string sqlDelete = this.CreateDelete();
			if (sqlDelete.Length > 0)
			{
				returnValue = (database.ExecuteDelete(sqlDelete) > 0);
			}
			return returnValue;
		}
		
		public bool DeleteNoWhereClause()
		{
			bool returnValue = false;
			if (this.mySQLObject != null)
			{
				returnValue = this.DeleteNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception ("SQLObject is null");
			}
			return returnValue;
		}
		
		/// <summary>
		/// Unlike Update, this adds the WHERE keyword itself, so where holds only the condition,
		/// for example TaskGroupId = 7. Returns true when at least one row was deleted.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool returnValue = true;
			string sqlDelete = string.Format ("DELETE FROM vTaskGroup WHERE {0}", @where);
			if (sqlDelete.Length > 0)
			{
				returnValue = (database.ExecuteDelete(sqlDelete) > 0);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Forwards to the static Delete with the stored Database and throws when none was stored.
		/// </summary>
		public bool Delete(string where)
		{
			bool returnValue = false;
			if (this.mySQLObject != null)
			{
				returnValue = vTaskGroup.Delete(this.mySQLObject, where);
			}
			else
			{
				throw new System.Exception ("SQLObject is null");
			}
			return returnValue;
		}
		
		/// <summary>
		/// The order matters: ResolveColumns expects the table's columns in this sequence when it
		/// searches a wider row.
		/// </summary>
		private string[] ColumnNames = new string[] { "TaskGroupId", "TaskGroupName", "RootTypeId", "IsActive", "Template" };
		private CommonLibrary.Database.Database mySQLObject = null;
		private bool dirty = false;
        private bool markForDelete = false;
		/// <summary>
		/// Matches the 50 that the TaskGroupName setter passes to Left.
		/// </summary>
		public static readonly int TaskGroupNameMaxLength = 50;
		/// <summary>
		/// Each column has a current value, an _ORIG copy of the last loaded or saved value, and a
		/// flag raised by its setter. ResetRecord, Insert and UpdateNoWhereClause keep these three
		/// in step.
		/// </summary>
		private int _TaskGroupId = Constants.UNDEFINEDINT;
		private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;
		private bool TaskGroupIdDirty = false;
		private string _TaskGroupName = Constants.UNDEFINEDSTRING;
		private string _TaskGroupName_ORIG = Constants.UNDEFINEDSTRING;
		private bool TaskGroupNameDirty = false;
		private int? _RootTypeId = null;
		private int? _RootTypeId_ORIG = null;
		private bool RootTypeIdDirty = false;
		private bool _IsActive;
		private bool _IsActive_ORIG;
		private bool IsActiveDirty = false;
		public static readonly int TemplateMaxLength = -1;
		private string _Template;
		private string _Template_ORIG;
		private bool TemplateDirty = false;
		
		private bool Dirty
		{
			get
			{
				return this.dirty;
			}
		}
		/// <summary>
		/// Every setter raises both the record-level flag and its column's flag, even when the new
		/// value equals the old one. Constructors write the fields directly, so loading never
		/// raises flags.
		/// </summary>
		public int TaskGroupId
        {
			get
			{
                return this._TaskGroupId;
			}
			set
			{
				this._TaskGroupId = value;
				this.dirty=true;
				this.TaskGroupIdDirty = true;
			}

        }
		public string TaskGroupName
        {
			get
			{
                return this._TaskGroupName;
			}
			set
			{
				this._TaskGroupName = CommonLibrary.StringExtention.Left (value, 50);
				this.dirty=true;
				this.TaskGroupNameDirty = true;
			}

        }
		public int? RootTypeId
        {
			get
			{
                return this._RootTypeId;
			}
			set
			{
				this._RootTypeId = value;
				this.dirty=true;
				this.RootTypeIdDirty = true;
			}

        }
		public bool IsActive
        {
			get
			{
                return this._IsActive;
			}
			set
			{
				this._IsActive = value;
				this.dirty=true;
				this.IsActiveDirty = true;
			}

        }
		public string Template
        {
			get
			{
                return this._Template;
			}
			set
			{
				this._Template = CommonLibrary.StringExtention.Left (value, -1);
				this.dirty=true;
				this.TemplateDirty = true;
			}

        }
		
		
       	/// <summary>
       	/// Stores no Database, so the parameterless overloads throw on a record built this way; use
       	/// the overloads that take a Database.
       	/// </summary>
       	public vTaskGroup()
		{
		}
		
		private bool MarkForDelete
		{
			get
			{
				return this.markForDelete;
			}
			set
			{
				this.markForDelete = value;
			}
        }
	}
}
