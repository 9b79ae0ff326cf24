/*
 * Maps one PartLifeState table row, an integer id and a name, onto an object and builds the SQL
 * text to read, insert, update and delete it through CommonLibrary's Database. Rows come in
 * through the DataRow constructors, which use ResolveColumns and GetAlias to pick the source
 * columns. The Select methods attach the Database they ran on, so the parameterless Insert,
 * Update, InsertOrUpdate and Delete overloads can reuse it. Each property setter raises a
 * record-wide dirty flag and a per-column flag, and CreateInsert and CreateUpdate write only
 * flagged columns. A successful Insert or Update copies current values into the _ORIG fields and
 * clears the flags, and the _ORIG id is how Update and Delete find the row, so a changed id can be
 * saved over the old key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using CommonLibrary.Database;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
	public class PartLifeState
	{
		/// <summary>
		/// Limit passed to StringExtention.Left in the PartLifeStateName setter; names loaded from
		/// a DataRow do not go through it.
		/// </summary>
		public static readonly int PartLifeStateNameMaxLength = 50;
		/// <summary>
		/// Record-wide change flag set by both setters; CreateUpdate returns an empty string while
		/// it is false.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		/// <summary>
		/// Database the record was loaded from or given; the parameterless Insert, Update,
		/// InsertOrUpdate and Delete overloads throw when it is null.
		/// </summary>
		CommonLibrary.Database.Database mySQLObject;
		/// <summary>
		/// Per-column flags decide which columns CreateInsert and CreateUpdate write; they stay set
		/// until ResetRecord or a successful Insert or Update.
		/// </summary>
		private bool PartLifeStateIdDirty = false;
		private bool PartLifeStateNameDirty = false;

		private bool Dirty { get => dirty; }
		private bool MarkForDelete { get => markForDelete; set => markForDelete = value; }

		#region Properties
		public int PartLifeStateId
		{
			get => _PartLifeStateId;
			// Changing the id flags it for writing, while CreateUpdate still finds the row through
			// _PartLifeStateId_ORIG, so the new value can replace the old key.
			set
			{
				_PartLifeStateId = value;
				dirty = true;
				PartLifeStateIdDirty = true;
			}
		}

		public string PartLifeStateName
		{
			get => _PartLifeStateName;
			set
			{
				// The stored value is whatever StringExtention.Left returns for the input and the
				// limit, and that is what CreateInsert and CreateUpdate later write.
				_PartLifeStateName = CommonLibrary.StringExtention.Left(value, PartLifeStateNameMaxLength);
				dirty = true;
				PartLifeStateNameDirty = true;
			}
		}
		#endregion

		/// <summary>
		/// Undoes unsaved edits by restoring the values last loaded or saved and clearing every
		/// change flag, so a following CreateUpdate returns an empty string.
		/// </summary>
		public void ResetRecord()
		{
			_PartLifeStateId = _PartLifeStateId_ORIG;
			PartLifeStateIdDirty = false;
			_PartLifeStateName = _PartLifeStateName_ORIG;
			PartLifeStateNameDirty = false;
			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// Model columns in the order ResolveColumns expects to find them as a consecutive run in a
		/// wider result set.
		/// </summary>
		private string[] ColumnNames = new string[]{"PartLifeStateId", "PartLifeStateName"};

		// return name value pairs of column property names and their mapped name from source row
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			// When the row's table has more columns than the model, it searches left to right for
			// consecutive columns whose names start with each model name, after GetAlias, in
			// order. A mismatch clears the partial map and restarts at the first model name,
			// advancing the table column only if nothing was matched yet, so the column that broke
			// a run is retried as a new start.
			string screenExposedColumnName = "";
			Dictionary<string, string> columnMap = new Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int k = 0;
				int tableColumnCount = sourceRow.Table.Columns.Count;
				int j = 0;
				int modelColumnCount = ColumnNames.Length;

				// Example with columns X, PartLifeStateId, Other, PartLifeStateId1,
				// PartLifeStateName1: X fails and k moves on, and PartLifeStateId matches. Other
				// then fails with j at 1, so j resets and Other is tried again against the id and
				// skipped. PartLifeStateId1 and PartLifeStateName1 then match and become the
				// mapped columns.
				while(k < tableColumnCount && j < modelColumnCount)
				{
					screenExposedColumnName = GetAlias(aliases, ColumnNames[j]);

					if (sourceRow.Table.Columns[k].ColumnName.StartsWith(screenExposedColumnName))
					{
						columnMap.Add(ColumnNames[j], sourceRow.Table.Columns[k].ColumnName);
						k++;
						j++;
					}
					else
					{
						if (j == 0) k++;
						j = 0;
						columnMap.Clear();
					}
				}
				// A run cut off by the end of the table is discarded, leaving the map empty for
				// the fallback below.
				if (j != ColumnNames.Length)
				{
					columnMap.Clear();
				}
			}

			// Fallback for tables with no more columns than the model, or with no complete run:
			// each model name maps to its alias or to itself, so the result is never empty or
			// null.
			if (columnMap.Count == 0)
			{
				foreach(string colName in ColumnNames)
				{
					columnMap.Add(colName, GetAlias(aliases, colName));
				}
			}
			return columnMap;
		}

		/// <summary>
		/// Returns the Item2 of the first alias whose Item1 equals the column name exactly
		/// (case-sensitive), or the name unchanged when aliases is null or nothing matches.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)    
		{
			if (aliases != null)
			{
				Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = alias != null ? alias.Item2 : columnName;
			}
			return columnName;
		}


		#region Class Fields
		/// <summary>
		/// Defaults that mark an unloaded value. CreateUpdate and CreateDelete fall back to the
		/// current id while the _ORIG id still holds UNDEFINEDINT, and CreateUpdate writes NULL
		/// while the name equals UNDEFINEDSTRING.
		/// </summary>
		int _PartLifeStateId = CommonLibrary.Constants.UNDEFINEDINT;
		int _PartLifeStateId_ORIG = CommonLibrary.Constants.UNDEFINEDINT;
		string _PartLifeStateName = CommonLibrary.Constants.UNDEFINEDSTRING;
		string _PartLifeStateName_ORIG = CommonLibrary.Constants.UNDEFINEDSTRING;
		#endregion

		#region Constructors
		public PartLifeState()
		{
		}

		public PartLifeState(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Copies the source's current values as both current and original, so the copy starts with
		/// no flags set even if the source had unsaved edits, and it shares the source's Database.
		/// </summary>
		public PartLifeState(PartLifeState source)
		{
			_PartLifeStateId = source.PartLifeStateId;
			_PartLifeStateId_ORIG = _PartLifeStateId;
			_PartLifeStateName = source.PartLifeStateName;
			_PartLifeStateName_ORIG = _PartLifeStateName;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Loads the columns ResolveColumns picks. A name absent from the table makes the Columns
		/// indexer return null and leaves the field at its undefined default. The _ORIG fields take
		/// the loaded values, so the record starts with no changes.
		/// </summary>
		public PartLifeState(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string screenExposedColumnName = "";
			Dictionary<string, string> localResolvedColumns = ResolveColumns(sourceRow, aliases);
            
			if (localResolvedColumns != null)
			{
				localResolvedColumns.TryGetValue("PartLifeStateId", out screenExposedColumnName);
				if (sourceRow.Table.Columns[screenExposedColumnName] != null)
				{
					// Field<int> throws on a DBNull id, while Field<string> below yields null for
					// a DBNull name.
					_PartLifeStateId = sourceRow.Field<int>(screenExposedColumnName);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;
				localResolvedColumns.TryGetValue("PartLifeStateName", out screenExposedColumnName);
				if (sourceRow.Table.Columns[screenExposedColumnName] != null)
				{
					_PartLifeStateName = sourceRow.Field<string>(screenExposedColumnName);
				}
				_PartLifeStateName_ORIG = _PartLifeStateName;
			}
		}

		/// <summary>
		/// Same loading as the DataRow constructor, but it also attaches the Database so the
		/// parameterless save and delete overloads work.
		/// </summary>
		public PartLifeState(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string screenExposedColumnName = "";
			Dictionary<string, string> localResolvedColumns = ResolveColumns(sourceRow, aliases);

			if (localResolvedColumns != null)
			{
				mySQLObject = database;
				localResolvedColumns.TryGetValue("PartLifeStateId", out screenExposedColumnName);
				if (sourceRow.Table.Columns[screenExposedColumnName] != null)
				{
					_PartLifeStateId = sourceRow.Field<int>(screenExposedColumnName);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;
				localResolvedColumns.TryGetValue("PartLifeStateName", out screenExposedColumnName);
				if (sourceRow.Table.Columns[screenExposedColumnName] != null)
				{
					_PartLifeStateName = sourceRow.Field<string>(screenExposedColumnName);
				}
				_PartLifeStateName_ORIG = _PartLifeStateName;
			}
		}
		#endregion Constructors

		#region Select
		/// <summary>
		/// Reads the row with the given id and returns a record bound to database, or null when no
		/// row matches; only the first returned row is used.
		/// </summary>
		public static PartLifeState SelectOne(CommonLibrary.Database.Database database, int PartLifeStateId)
		{
			PartLifeState partLifeStatesItem = null;
			string selectStatement = $"SELECT * FROM PartLifeState WHERE ";
			selectStatement += $"PartLifeStateId = {PartLifeStateId}";

			DataTable selectResults = database.ExecuteSelect(selectStatement);

			if (selectResults.Rows.Count > 0)
			{
				partLifeStatesItem = new PartLifeState(selectResults.Rows[0]);
				partLifeStatesItem.mySQLObject = database;
			}
			return partLifeStatesItem;
		}
		/// <summary>
		/// Returns the row holding the largest PartLifeStateId, or null when the table is empty.
		/// </summary>
		public static PartLifeState SelectMax(CommonLibrary.Database.Database database)
		{
			PartLifeState partLifeStatesItem = null;
			string selectStatement = $"SELECT * FROM PartLifeState WHERE PartLifeStateId = (SELECT MAX(PartLifeStateId) FROM PartLifeState) ";

			DataTable selectResults = database.ExecuteSelect(selectStatement);

			if (selectResults.Rows.Count > 0)
			{
				partLifeStatesItem = new PartLifeState(selectResults.Rows[0]);
				partLifeStatesItem.mySQLObject = database;
			}
			return partLifeStatesItem;
		}
		/// <summary>
		/// where and orderBy are inserted as raw SQL text without their WHERE or ORDER BY keywords
		/// and must not be null, and a rowCount above zero adds a TOP clause. For example, where
		/// "PartLifeStateId &gt; 3", orderBy "PartLifeStateName" and rowCount 10 give SELECT TOP 10
		/// * FROM PartLifeState WHERE PartLifeStateId &gt; 3 ORDER BY PartLifeStateName.
		/// </summary>
		public static List<PartLifeState> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<PartLifeState> partLifeStatessRets = new List<PartLifeState>();
			string selectStatement = "";

			if (rowCount > 0)
			{
				if(where.Length > 0)
				{
					selectStatement = String.Format("SELECT TOP {0} * FROM PartLifeState WHERE {1}", rowCount, where);
				}
				else
				{
					selectStatement = String.Format("SELECT TOP {0} * FROM PartLifeState", rowCount);
				}
			}
			else
			{
				if(where.Length > 0)
				{
					selectStatement = String.Format("SELECT * FROM PartLifeState WHERE {0}", where);
				}
				else
				{
					selectStatement = String.Format("SELECT * FROM PartLifeState");
				}
			}
			if(orderBy.Length > 0)
			{
				selectStatement += String.Format(" ORDER BY {0}", orderBy);
			}

			DataTable selectResults = database.ExecuteSelect(selectStatement);

			// Each record gets the same database so it can save or delete itself later.
			foreach (DataRow dataRow in selectResults.Rows)
			{
				PartLifeState partLifeStatesItem = new PartLifeState(dataRow);
				partLifeStatesItem.mySQLObject = database;
				partLifeStatessRets.Add(partLifeStatesItem);
			}
			return partLifeStatessRets;
		}
		/// <summary>
		/// Keys the records by id; ToDictionary throws ArgumentException if two rows share an id.
		/// </summary>
		public static Dictionary<int, PartLifeState> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<PartLifeState> workingData = SelectMany(database, where, orderBy, rowCount);
			
			Dictionary<int, PartLifeState> partLifeStatessRets = workingData.ToDictionary(z => z.PartLifeStateId, z => z);
			return partLifeStatessRets;
		}
		#endregion

		#region Insert
		/// <summary>
		/// Lists only flagged columns. The name is wrapped in single quotes with embedded quotes
		/// doubled, and a null name becomes null. With only the name set to Pilot's run it gives
		/// INSERT INTO PartLifeState(PartLifeStateName) VALUES ('Pilot''s run'), and with no flag
		/// set it returns an empty string.
		/// </summary>
		public string CreateInsert()
		{
			string insertStatement = "INSERT INTO PartLifeState";
			string columns = "(";
			string values = " VALUES (";
			string comma = "";

			if (this.PartLifeStateIdDirty == true)
			{
				columns += $"{comma}PartLifeStateId";
				values += $"{comma}{PartLifeStateId}";
				comma = ",";
			}

			if (this.PartLifeStateNameDirty == true)
			{
				columns += $"{comma}PartLifeStateName";
				string textDataValuePartLifeStateName = this.PartLifeStateName; 
				textDataValuePartLifeStateName = textDataValuePartLifeStateName?.Replace("'", "''");
				values += textDataValuePartLifeStateName == null ? $"{comma}null" : $"{comma}'{textDataValuePartLifeStateName}'";
				comma = ",";
			}

			insertStatement += columns + ")";
			insertStatement += values + ")";
			return comma.Length > 0 ? insertStatement : "";
		}
		/// <summary>
		/// Returns null without touching the database when nothing is flagged. Once at least one
		/// row is reported, the current values become the originals and the flags clear, so a later
		/// CreateUpdate finds the row by the inserted id.
		/// </summary>
		public InsertResults Insert(CommonLibrary.Database.Database database)
		{
			InsertResults insertResults = null;
			string insertStatement = CreateInsert();

			if (insertStatement.Length > 0)
			{
				insertResults = database.ExecuteInsert(insertStatement);
				if (insertResults != null && insertResults.RowCount > 0)
				{
					dirty = false;
					PartLifeStateIdDirty = false;
					PartLifeStateNameDirty = false;
					_PartLifeStateId_ORIG = _PartLifeStateId;
					_PartLifeStateName_ORIG = _PartLifeStateName;
				}
			}
			return insertResults;
		}
		/// <summary>
		/// Uses the attached Database and throws when no constructor or Select method supplied one.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults insertResults = null;

			if (mySQLObject != null)
			{
				insertResults = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return insertResults;
		}
		#endregion //Insert

		#region Update
		/// <summary>
		/// Returns an empty string when nothing changed. dirty is cleared first and set again by
		/// each flagged column, so it stays true only when a SET clause was written. The WHERE uses
		/// the original id, so a record loaded with id 5 and then given id 7 gives UPDATE
		/// PartLifeState SET PartLifeStateId = 7 WHERE PartLifeStateId = 5.
		/// </summary>
		public string CreateUpdate()
		{
			string updateStatement = "";

			if (dirty == true)
			{
				dirty= false;
				string comma = "";
				string settings = "";

				updateStatement = "UPDATE PartLifeState SET ";

				if (this.PartLifeStateIdDirty == true)
				{
					dirty = true;
					settings = $"{comma}PartLifeStateId = {PartLifeStateId}";
					comma = ",";
					updateStatement += settings;
				}

				if (this.PartLifeStateNameDirty == true)
				{
					dirty = true;
					// A name still holding UNDEFINEDSTRING is written as NULL rather than as the
					// placeholder text.
					if (_PartLifeStateName == CommonLibrary.Constants.UNDEFINEDSTRING)
					{
						settings = $"{comma}PartLifeStateName = NULL";
					}
					else
					{
						string textDataValuePartLifeStateName = this.PartLifeStateName; 
						textDataValuePartLifeStateName = textDataValuePartLifeStateName?.Replace("'", "''");
						settings = textDataValuePartLifeStateName == null ? $"{comma}PartLifeStateName = NULL" : $"{comma}PartLifeStateName = '{textDataValuePartLifeStateName}'";
					}
					comma = ",";
					updateStatement += settings;
				}
				updateStatement += " WHERE ";
				// Falls back to the current id for a record never loaded, so a record built with
				// new and given an id updates that id.
				settings = $"PartLifeStateId = {(_PartLifeStateId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? _PartLifeStateId_ORIG : _PartLifeStateId)}";
				updateStatement += settings;
			}
			if (dirty == false)
			{
				updateStatement = "";
			}
			return updateStatement;
		}
		/// <summary>
		/// Returns true without a database call when CreateUpdate gives nothing. On a positive row
		/// count the saved values become the originals and all flags clear; on failure the flags
		/// remain set, so the call can be repeated.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database)
		{
			bool results = true;
			string updateStatement = CreateUpdate();
			if( updateStatement.Length > 0)
			{
				results = database.ExecuteUpdate(updateStatement) > 0;
				if (results == true)
				{
					_PartLifeStateId_ORIG = _PartLifeStateId;
					_PartLifeStateName_ORIG = _PartLifeStateName;
					dirty = false;
					PartLifeStateIdDirty = false;
					PartLifeStateNameDirty = false;
				}
			}
			return results;
		}
        public bool Update()
		{
			bool results = false;

			if (mySQLObject != null)
			{
				results = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}

		/// <summary>
		/// Writes each column whose current value differs from its original, ignoring the flags,
		/// and appends where verbatim after a space, so the caller supplies the WHERE keyword. It
		/// leaves originals and flags untouched and returns true when no column differs.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool results = true;
			string comma = "";
			string settings = "";

			string updateStatement = "UPDATE PartLifeState SET ";

			if (_PartLifeStateId != _PartLifeStateId_ORIG)
			{
				settings = $"{comma}PartLifeStateId = {PartLifeStateId}";
				comma = ",";
				updateStatement += settings;
			}

			if (_PartLifeStateName != _PartLifeStateName_ORIG)
			{
				string textDataValuePartLifeStateName = this.PartLifeStateName; 
				textDataValuePartLifeStateName = textDataValuePartLifeStateName?.Replace("'", "''");
				settings = textDataValuePartLifeStateName == null ? $"{comma}PartLifeStateName = NULL" : $"{comma}PartLifeStateName = '{textDataValuePartLifeStateName}'";
				comma = ",";
				updateStatement += settings;
			}

			updateStatement += ' ';
			updateStatement += where;
			if( comma.Length > 0)
			{
				results = database.ExecuteUpdate(updateStatement) > 0;
			}
			return results;
		}
		#endregion //Update

		#region InsertOrUpdate
		/// <summary>
		/// Counts rows with the current id and inserts when none exists, or when the count query
		/// returns no rows; otherwise it updates. After an insert that reports a valid identity,
		/// the id and its original take that value. The update path reports through a new
		/// InsertResults built with 1 on success and 0 on failure, and the insert path returns null
		/// when nothing was flagged.
		/// </summary>
		public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			InsertResults insertResults = null;
            
			bool doAnInsert = true;

			string selectStatement = $"SELECT COUNT(*) FROM PartLifeState ";
			selectStatement += " WHERE ";
			selectStatement += $"PartLifeStateId = {PartLifeStateId} ";

			DataTable dt = database.ExecuteSelect(selectStatement);
			if (dt.Rows.Count > 0)
			{
				doAnInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
			}

			if (doAnInsert == true)
			{
				insertResults = Insert(database);
				if (insertResults != null && insertResults.IdentityValid() == true)
				{
					_PartLifeStateId = insertResults.Identity32.Value;
					_PartLifeStateId_ORIG = PartLifeStateId;
				}
				if (insertResults != null && insertResults.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				bool updateResults = Update(database);
				if (updateResults == true)
				{
					insertResults = new CommonLibrary.Database.InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					insertResults = new CommonLibrary.Database.InsertResults(0, null, false);
				}
			}
			return insertResults;
		}

		public InsertResults InsertOrUpdate()
		{
			InsertResults insertResults = null;

			if (mySQLObject != null)
			{
				insertResults = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return insertResults;
		}
		#endregion InsertOrUpdate
		
		#region Delete/Remove
		/// <summary>
		/// Keys the delete on the original id, or on the current id when nothing was loaded, so the
		/// statement is never empty.
		/// </summary>
		public string CreateDelete()
		{
			string deleteStatement = "DELETE FROM PartLifeState ";
			string where = "";

			deleteStatement += " WHERE ";
			where = $"PartLifeStateId = {(_PartLifeStateId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? _PartLifeStateId_ORIG : _PartLifeStateId)}";

			deleteStatement += where;
			return deleteStatement;
		}

		/// <summary>
		/// Returns true when at least one row was removed; the record's fields and flags are left
		/// as they were.
		/// </summary>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool results = true;
			string deleteStatement = CreateDelete();
			if (deleteStatement.Length > 0)
			{
				results = database.ExecuteDelete(deleteStatement) > 0;
			}
			return results;
		}

		public bool Delete()
		{
			bool results = false;

			if (mySQLObject != null)
			{
				results = this.Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}

		/// <summary>
		/// where is inserted verbatim after WHERE, so it must hold a complete condition; the result
		/// is true when any row was deleted.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool results = true;
			string deleteStatement = @$"DELETE FROM PartLifeState WHERE {where}";
			if (deleteStatement.Length > 0)
			{
				results = database.ExecuteDelete(deleteStatement) > 0;
			}
			return results;
		}

		/// <summary>
		/// Runs the static where-based delete on the attached Database; the record's own id plays
		/// no part.
		/// </summary>
		public bool Delete(string where)
		{
			bool results = false;

			if (mySQLObject != null)
			{
				results = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return results;
		}
		#endregion //Delete/Remove
	}
}
