/*
 * Maps rows of the vEAFStatus view to objects and builds SQL text for reading, inserting, updating
 * and deleting them. Each of the four columns has a current value, an _ORIG copy taken at load or
 * after a successful save, and a per-column flag that the property setter raises. DataRow
 * constructors call ResolveColumns to find the source column names, then copy each value into both
 * the current and the _ORIG field. CreateInsert and CreateUpdate emit only flagged columns, while
 * Update emits the columns whose current value differs from the _ORIG value. The parameterless
 * overloads use the database stored by a constructor or a Select method, and throw when none was
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Database;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using CommonLibrary;

namespace SYTENEX.REF.Models 
{	
	public class vEAFStatus
	{
		/// <summary>
		/// Logical column names, in the order ResolveColumns expects them to appear side by side in
		/// a wide source table; they are also the keys of the dictionary it returns.
		/// </summary>
		private string[] ColumnNames = new string[]{"EAFName","EAFStartTime","HeatName","HeatId"};
		
		
		
		
		/// <summary>
		/// Record-level flag raised by every setter; CreateUpdate returns an empty string while it
		/// is false, and successful saves and ResetRecord clear it.
		/// </summary>
		private bool dirty;
		
		private bool markForDelete;
		
		private bool Dirty { 
			get { 
				return dirty; 
			} 
		}
		
		private bool MarkForDelete { 
			get { 
				return markForDelete; 
			} 
			set { 
				markForDelete = value;
			} 
		}
		
		/// <summary>
		/// Database used by the parameterless overloads; the plain and DataRow-only constructors
		/// leave it null, and SelectOne and SelectMany set it after construction.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;
		public static readonly int EAFNameMaxLength = 50; 
		private string _EAFName;
		private string _EAFName_ORIG;
		public string EAFName { 
			get { 
				return _EAFName; 
			} 
			set { 
				// The setter passes input through StringExtention.Left with the literal 50, which
				// matches EAFNameMaxLength. Values loaded from a DataRow skip the setter and are
				// not passed through Left. Assigning an unchanged value still raises both flags.
				_EAFName = StringExtention.Left(value, 50);
				dirty = true;
				EAFNameDirty = true;
			} 
		}
		
		private bool EAFNameDirty;
		private System.DateTime? _EAFStartTime;
		private System.DateTime? _EAFStartTime_ORIG;
		public System.DateTime? EAFStartTime { 
			get { 
				return _EAFStartTime; 
			} 
			set { 
				_EAFStartTime = value;
				dirty = true;
				EAFStartTimeDirty = true;
			} 
		}
		
		private bool EAFStartTimeDirty;
		
		public static readonly int HeatNameMaxLength = 50; 
		/// <summary>
		/// HeatName and HeatId start at library-defined undefined markers rather than null or zero,
		/// and CreateUpdate writes the HeatName marker as NULL.
		/// </summary>
		private string _HeatName = Constants.UNDEFINEDSTRING;
		private string _HeatName_ORIG = Constants.UNDEFINEDSTRING;
		public string HeatName { 
			get { 
				return _HeatName; 
			} 
			set { 
				_HeatName = StringExtention.Left(value, 50);
				dirty = true;
				HeatNameDirty = true;
			} 
		}
		
		private bool HeatNameDirty;
		private int _HeatId = Constants.UNDEFINEDINT;
		private int _HeatId_ORIG = Constants.UNDEFINEDINT;
		public int HeatId { 
			get { 
				return _HeatId; 
			} 
			set { 
				_HeatId = value;
				dirty = true;
				HeatIdDirty = true;
			} 
		}
		
		private bool HeatIdDirty;
        		
        /* Set all columns of the record to its original unadulterated state (as retrieved from the DB) */
        public void ResetRecord() {
			// After this runs, CreateUpdate returns an empty string. For a record built without a
			// source row, the originals are null or the undefined markers.
			this._EAFName = this._EAFName_ORIG;
			this.EAFNameDirty = false;
			this._EAFStartTime = this._EAFStartTime_ORIG;
			this.EAFStartTimeDirty = false;
			this._HeatName = this._HeatName_ORIG;
			this.HeatNameDirty = false;
			this._HeatId = this._HeatId_ORIG;
			this.HeatIdDirty = false;
			this.dirty = false;
			this.markForDelete = false;
        }
        
        /// <summary>
        /// Maps each logical name to the source column to read. When the table has more columns
        /// than ColumnNames, it looks for four consecutive columns whose names start with the
        /// aliases of EAFName, EAFStartTime, HeatName and HeatId, in that order, and the first full
        /// run wins. Otherwise, or when no full run exists, each name maps to its alias. The result
        /// is never null and always has all four keys.
        /// </summary>
        public System.Collections.Generic.Dictionary<string,string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases) 
		{
			String resolveColumnName = "";
			System.Collections.Generic.Dictionary<string, string> colNameDict = new System.Collections.Generic.Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length) 
			{
				// Example with no aliases and columns Id, EAFName, EAFStartTime, HeatName, HeatId:
				// "Id" fails against "EAFName", so i moves to 1 with j still 0. The next four
				// columns each match, j reaches 4, and the loop ends with a full mapping.
				int i = 0, sourceCount = sourceRow.Table.Columns.Count, j = 0, aliasedColCount = this.ColumnNames.Length;
				while (i < sourceCount && j < aliasedColCount) 
				{
					resolveColumnName = GetAlias(aliases, ColumnNames[j]);			
					// This is a prefix test, so a column such as "HeatIdX" also matches the alias
					// "HeatId".
					if(sourceRow.Table.Columns[i].ColumnName.StartsWith(resolveColumnName)) {
						colNameDict.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					} else {
						// A mismatch in the middle of a run drops the partial mapping and retries
						// EAFName at the same source column. Only a mismatch on the first name
						// advances i.
						if (j == 0) i++;
						j = 0;
						colNameDict.Clear();
					}
				}
				
				// The loop can stop because the source columns ran out partway through a run. The
				// partial result is cleared so the fallback below applies.
				if (j != ColumnNames.Length) 
				{
					colNameDict.Clear();
				}
			} 

			// In the fallback the name is the alias, or the logical name when no alias applies.
			// The constructors check that the table has the column before reading it.
			if (colNameDict.Count == 0) 
			{
				foreach(string columnName in ColumnNames) 
				{
					colNameDict.Add(columnName, GetAlias(aliases, columnName));
				}
			}

			return colNameDict; 
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName exactly, with case
		/// sensitivity. It returns columnName unchanged when aliases is null or has no match. For
		/// example, ("HeatId","Id") turns "HeatId" into "Id" and leaves "HeatName" as is.
		/// </summary>
		public static String GetAlias(System.Tuple<string, string>[] aliases, String columnName) 
		{
			if (aliases != null) 
			{
				Tuple<string, string> alias = Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
				columnName = (alias != null) ? alias.Item2 : columnName;
			}
			return columnName;
		}

		public vEAFStatus() {}

		public vEAFStatus(CommonLibrary.Database.Database database) 
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Copies the source's current values into both the current and the _ORIG fields, so the
		/// copy starts with no flags even if the source had pending changes. It shares the source's
		/// database object.
		/// </summary>
		public vEAFStatus(vEAFStatus source)
		{
			this._EAFName = source.EAFName;
			this._EAFName_ORIG = this._EAFName;
			this._EAFStartTime = source.EAFStartTime;
			this._EAFStartTime_ORIG = this._EAFStartTime;
			this._HeatName = source.HeatName;
			this._HeatName_ORIG = this._HeatName;
			this._HeatId = source.HeatId;
			this._HeatId_ORIG = this._HeatId;
			this.mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Each column is read only when the table contains the resolved name. The
		/// DataColumnCollection string indexer returns null for a missing name, which leaves that
		/// field at its default. Setting _ORIG right after each read means a freshly loaded record
		/// has nothing pending.
		/// </summary>
		public vEAFStatus(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string resolveColumnName; ;
			System.Collections.Generic.Dictionary<string, string> colNameDict = ResolveColumns(sourceRow, aliases);
			
			if (colNameDict != null) 
			{
				colNameDict.TryGetValue("EAFName", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_EAFName = sourceRow.Field<String>(resolveColumnName);
				}
				this._EAFName_ORIG = this._EAFName;
				colNameDict.TryGetValue("EAFStartTime", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_EAFStartTime = sourceRow.Field<System.DateTime?>(resolveColumnName);
				}
				this._EAFStartTime_ORIG = this._EAFStartTime;
				colNameDict.TryGetValue("HeatName", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_HeatName = sourceRow.Field<String>(resolveColumnName);
				}
				this._HeatName_ORIG = this._HeatName;
				colNameDict.TryGetValue("HeatId", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_HeatId = sourceRow.Field<int>(resolveColumnName);
				}
				this._HeatId_ORIG = this._HeatId;
			}
		}
		
		// Sets the passed in Database object.  For use in passing a transactional database for storing datarows.
		public vEAFStatus(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string resolveColumnName; ;
			System.Collections.Generic.Dictionary<string, string> colNameDict = ResolveColumns(sourceRow, aliases);
			
			if (colNameDict != null) 
			{
				// ResolveColumns never returns null, so the database is always stored here.
				this.mySQLObject = database;
				colNameDict.TryGetValue("EAFName", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_EAFName = sourceRow.Field<String>(resolveColumnName);
				}
				this._EAFName_ORIG = this._EAFName;
				colNameDict.TryGetValue("EAFStartTime", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_EAFStartTime = sourceRow.Field<System.DateTime?>(resolveColumnName);
				}
				this._EAFStartTime_ORIG = this._EAFStartTime;
				colNameDict.TryGetValue("HeatName", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_HeatName = sourceRow.Field<String>(resolveColumnName);
				}
				this._HeatName_ORIG = this._HeatName;
				colNameDict.TryGetValue("HeatId", out resolveColumnName);
				if (sourceRow.Table.Columns[resolveColumnName] != null)
				{
					_HeatId = sourceRow.Field<int>(resolveColumnName);
				}
				this._HeatId_ORIG = this._HeatId;
			}
		}
		
		/// <summary>
		/// Reads the whole view and keeps only the first row. With no ORDER BY, the database
		/// decides which row comes first. It returns null when the view is empty.
		/// </summary>
		public static vEAFStatus SelectOne(CommonLibrary.Database.Database database)
		{
			vEAFStatus returnObject = null;
			string sqlCommand = "SELECT * FROM vEAFStatus";
					
			System.Data.DataTable table = database.ExecuteSelect(sqlCommand);
			if (table.Rows.Count > 0)
			{
				returnObject = new vEAFStatus(table.Rows[0]);
				returnObject.mySQLObject = database;
			}
			
			return returnObject;
		}
		
		public static void SelectMax()
		{
		}
		
		/// <summary>
		/// The where and orderBy arguments are inserted as SQL text. For example, rowCount 5, where
		/// "HeatId &gt; 10" and orderBy "EAFName" give SELECT TOP 5 * FROM vEAFStatus WHERE HeatId
		/// &gt; 10 ORDER BY EAFName. A rowCount of zero or less omits TOP.
		/// </summary>
		public static System.Collections.Generic.List<vEAFStatus> SelectMany(CommonLibrary.Database.Database database, String where = "", String orderBy = "", int rowCount = 0)
		{
			System.Collections.Generic.List<vEAFStatus> returnList = new System.Collections.Generic.List<vEAFStatus>();
			string sqlCommand = "";
			
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlCommand = String.Format("SELECT TOP {0} * FROM vEAFStatus WHERE {1}", rowCount, where);
				}
				else
				{
					sqlCommand = String.Format("SELECT TOP {0} * FROM vEAFStatus", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sqlCommand = String.Format("SELECT * FROM vEAFStatus WHERE {0}", where);
				}
				else 
				{
					sqlCommand = String.Format("SELECT * FROM vEAFStatus");
				}
			}
			
			if (orderBy.Length > 0)
			{
				sqlCommand += String.Format(" ORDER BY {0}", orderBy);
			}
			
			System.Data.DataTable table = database.ExecuteSelect(sqlCommand);
			foreach (System.Data.DataRow row in table.Rows)
			{
				vEAFStatus tempObject = new vEAFStatus(row);
				tempObject.mySQLObject = database;
				returnList.Add(tempObject);
			}
			
			return returnList;
		}
		
		/// <summary>
		/// Lists only the flagged columns, in a fixed order. For example, with only HeatId set to
		/// 7, the result is INSERT INTO vEAFStatus(HeatId) VALUES (7). Column names and values are
		/// both placed after the same comma variable, so the two lists stay aligned.
		/// </summary>
		public String CreateInsert()
		{ 
			String sqlCommand = "INSERT INTO vEAFStatus";
			String columnSection = "(";
			String valuesSection = " VALUES (";
			String comma = "";
			
			if (EAFNameDirty) 
			{
				columnSection += string.Format("{0}EAFName", comma);
				string outputString = (string) EAFName?.Clone();
				// Doubling single quotes keeps the value inside its SQL string literal. A null
				// EAFName becomes an unquoted null.
				outputString = outputString?.Replace("'", "''");
				valuesSection += outputString == null ? string.Format("{0}null", comma) : string.Format("{0}'{1}'", comma, outputString);
				comma = ",";
			}

			if (EAFStartTimeDirty) 
			{
				columnSection += string.Format("{0}EAFStartTime", comma);
				if (_EAFStartTime == null)
				{
					valuesSection += string.Format("{0}null", comma);
				}
				else
				{
					// An invariant-culture ISO-style format keeps the text the same whatever the
					// thread culture is, for example 2020-01-02T03:04:05.000.
					valuesSection += string.Format("{0}'{1}'", comma, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				comma = ",";
			}

			if (HeatNameDirty) 
			{
				columnSection += string.Format("{0}HeatName", comma);
				string outputString = (string) HeatName.Clone();
				outputString = outputString.Replace("'", "''");
				valuesSection += string.Format("{0}'{1}'", comma, outputString);
				comma = ",";
			}

			if (HeatIdDirty) 
			{
				columnSection += string.Format("{0}HeatId", comma);
				// HeatId is written as a bare number, without quotes.
				valuesSection += string.Format("{0}{1}", comma,_HeatId);
				comma = ",";
			}

			sqlCommand += columnSection + ")";
			sqlCommand += valuesSection + ")";
			
			// comma becomes non-empty only after some column has been added, so with no flags the
			// method returns an empty string rather than "INSERT INTO vEAFStatus() VALUES ()".
			return comma.Length > 0 ? sqlCommand : "";
		}
		
		/// <summary>
		/// The flags are cleared and the _ORIG values refreshed only when the database reports at
		/// least one inserted row. After a failure the flags stay raised, so a retry sends the same
		/// columns. When nothing is flagged, this returns null without contacting the database.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults returnResult = null;
			String sqlCommand = CreateInsert();
			if (sqlCommand.Length > 0)
			{
				returnResult = database.ExecuteInsert(sqlCommand);
				if (returnResult != null && returnResult.RowCount > 0)
				{
					this.dirty = false;
					this.EAFNameDirty = false;
					this.EAFStartTimeDirty = false;
					this.HeatNameDirty = false;
					this.HeatIdDirty = false;
					this._EAFName_ORIG = this._EAFName;
					this._EAFStartTime_ORIG = this._EAFStartTime;
					this._HeatName_ORIG = this._HeatName;
					this._HeatId_ORIG = this._HeatId;
				}
			}
			
			return returnResult; 
		}
		
		/// <summary>
		/// Uses the stored database and throws when none was stored.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults returnResult = null;
			if (mySQLObject != null)
			{
				returnResult = Insert(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			
			return returnResult; 


		}
		
		/// <summary>
		/// dirty is cleared first and set again by each flagged column, so it ends true only when
		/// at least one assignment was emitted. Example: with only EAFStartTime flagged and null,
		/// the result is UPDATE vEAFStatus SET EAFStartTime = NULL. The statement has no WHERE
		/// clause.
		/// </summary>
		public String CreateUpdate()
		{
			String sqlCommand = "";			
			if (dirty)
			{
				dirty = false;
				String comma = "";
				String columnUpdate = "";
				
				sqlCommand = "UPDATE vEAFStatus SET ";
				if (EAFNameDirty) 
				{
					dirty = true;
                    if (_EAFName == null)
                    {
                        columnUpdate = string.Format("{0}EAFName = NULL", comma, _EAFName);
                    }
                    else
                    {
                        var outputValue = EAFName.Replace("'", "''");
                        columnUpdate = string.Format("{0}EAFName = '{1}'", comma, outputValue);
                    }
					comma = ",";
 					
					sqlCommand += columnUpdate;
				}

				if (EAFStartTimeDirty) 
				{
					dirty = true;
					if (_EAFStartTime == null)
					{
						columnUpdate = String.Format("{0}EAFStartTime = NULL", comma, _EAFStartTime);
					}
					else
					{
						columnUpdate = String.Format("{0}EAFStartTime = '{1}'", comma, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					comma = ",";
 					
					sqlCommand += columnUpdate;
				}

				if (HeatNameDirty) 
				{
					dirty = true;
					// The undefined marker is written as NULL, so the marker itself never reaches
					// the column.
					if (_HeatName == Constants.UNDEFINEDSTRING)
					{
						columnUpdate = string.Format("{0}HeatName = NULL", comma, _HeatName);
					}
					else
					{
						var outputValue = HeatName.Replace("'", "''");
						columnUpdate = string.Format("{0}HeatName = '{1}'", comma, outputValue);
					}
					comma = ",";
					
					sqlCommand += columnUpdate;
				}

				if (HeatIdDirty) 
				{
					dirty = true;
					columnUpdate = string.Format("{0}HeatId = {1}", comma, _HeatId);
					comma = ",";
					
					sqlCommand += columnUpdate;
				}
			}
			
			if (!dirty) sqlCommand = "";
			
			return sqlCommand;
		}
		
		
		/// <summary>
		/// Returns true without contacting the database when nothing is flagged. Otherwise it
		/// returns true only when at least one row was affected, and then clears the flags and
		/// refreshes the originals. The statement has no WHERE clause, so it applies to every row.
		/// </summary>
		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool returnResult = true;
			String sqlCommand = CreateUpdate();
			if (sqlCommand.Length > 0)
			{
				returnResult = (database.ExecuteUpdate(sqlCommand) > 0);
				if (returnResult)
				{
					dirty = false;
					EAFNameDirty = false;
					EAFStartTimeDirty = false;
					HeatNameDirty = false;
					HeatIdDirty = false;
					_EAFName_ORIG = _EAFName;
					_EAFStartTime_ORIG = _EAFStartTime;
					_HeatName_ORIG = _HeatName;
					_HeatId_ORIG = _HeatId;
				}
			}
			return returnResult; 
		}
		
		public bool UpdateNoWhereClause()
		{
			bool returnResult = false;
			if (mySQLObject != null)
			{
				returnResult = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null"); 
			}
			
			return returnResult; 
		}
		
		/// <summary>
		/// Chooses columns by comparing current values with the _ORIG values, so a column set back
		/// to its loaded value is left out. It neither reads nor clears the flags, and it does not
		/// refresh the originals. where is appended after a space as given, so it must include the
		/// WHERE keyword. When nothing differs, the method returns true without executing anything.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, String where)
		{
			bool returnResult = true;
			String comma = "";
			String columnUpdate = "";
			String sqlCommand = "UPDATE vEAFStatus SET ";
					

			if (_EAFName != _EAFName_ORIG)
			{
				var outputValue = EAFName?.Replace("'", "''");
				columnUpdate = outputValue == null ? string.Format("{0}EAFName = NULL", comma) : string.Format("{0}EAFName = '{1}'", comma, outputValue);
				comma = ",";
				
				sqlCommand += columnUpdate;
			}
			
			if (_EAFStartTime != _EAFStartTime_ORIG)
			{
				if (_EAFStartTime == null)
					columnUpdate = String.Format("{0}EAFStartTime = NULL", comma);
				else
					columnUpdate = String.Format("{0}EAFStartTime = '{1}'", comma, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
				
				sqlCommand += columnUpdate;
			}
			
			if (_HeatName != _HeatName_ORIG)
			{
				var outputValue = HeatName.Replace("'", "''");
				columnUpdate = string.Format("{0}HeatName = '{1}'", comma, outputValue);
				comma = ",";
				
				sqlCommand += columnUpdate;
			}
			
			if (_HeatId != _HeatId_ORIG)
			{
				columnUpdate = string.Format("{0}HeatId = {1}", comma, _HeatId);
				comma = ",";
				
				sqlCommand += columnUpdate;
			}
			
 			sqlCommand += " ";			
            sqlCommand += where;
			if (comma.Length > 0)
			{
				returnResult = (database.ExecuteUpdate(sqlCommand) > 0);
			}

			return returnResult; 
		}
		
		/// <summary>
		/// Counts all rows in the view. It inserts when the count is zero or the count query
		/// returns no row, and otherwise runs the unfiltered update.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults returnResults = null;
			bool insert = true;
			string countCommand = String.Format("SELECT COUNT(*) FROM vEAFStatus ");
			System.Data.DataTable table = database.ExecuteSelect(countCommand);
			if (table.Rows.Count > 0)
			{
				insert = (Convert.ToInt32(table.Rows[0][0]) == 0);
			}
			if (insert)
			{
				returnResults = Insert(database);
				if (returnResults != null) returnResults.IdentityValid();
				if (returnResults != null && returnResults.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else
			{
				// When nothing is flagged, UpdateNoWhereClause returns true without touching the
				// database, so this branch still takes the success path.
				if (UpdateNoWhereClause(database))
				{
					// Wraps the update outcome in a new InsertResults whose first argument is 1 on
					// success and 0 otherwise.
					returnResults = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					returnResults = new InsertResults(0, null, false);			
				}
			}

			return returnResults; 
		}
		
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults returnResult = null;
			if (mySQLObject != null)
			{
				returnResult = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			
			return returnResult; 


		}
		
		public String CreateDelete()
		{
			String sqlCommand = "DELETE FROM vEAFStatus ";
			string whereClause = "";

            if (whereClause.Length == 0)
			{
				throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			
			return sqlCommand;
		}
		
		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool returnResult = true;
			String sqlCommand = CreateDelete();
			if (sqlCommand.Length > 0)
			{
				returnResult = (database.ExecuteDelete(sqlCommand) > 0);
			}

			return returnResult; 
		}
		
		public bool DeleteNoWhereClause()
		{
			bool returnResult = false;
			if (mySQLObject != null)
			{
				returnResult = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null"); 
			}
			
			return returnResult; 
		}
		
		/// <summary>
		/// Unlike Update, this method adds the WHERE keyword itself, so where holds only the
		/// condition. For example, "HeatId = 4" gives DELETE FROM vEAFStatus WHERE HeatId = 4. It
		/// returns true only when at least one row was deleted.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, String where) 
		{
			bool returnResult = true;
			string sqlCommand = String.Format("DELETE FROM vEAFStatus WHERE {0}", where);
			
			if (sqlCommand.Length > 0)
			{
				returnResult = (database.ExecuteDelete(sqlCommand) > 0);
			}
	
			return returnResult; 
		}
		
		/// <summary>
		/// Uses the stored database and throws when none was stored. The record's own values play
		/// no part in the condition.
		/// </summary>
		public bool Delete(String where)
		{
			bool returnResult = false;
			if (mySQLObject != null)
			{
				returnResult = Delete(mySQLObject, where);
			}
			else
			{
				throw new System.Exception("SQLObject is null"); 
			}
			
			return returnResult; 
		}			
	}
}
