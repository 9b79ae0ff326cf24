/*
 * Maps rows of the PartState table to objects, and builds and runs the SQL text that reads,
 * inserts, updates and deletes them through a CommonLibrary Database. Each instance keeps its
 * current column values, an _ORIG snapshot taken when loaded or last saved, and per-column dirty
 * flags that the property setters raise. CreateInsert and CreateUpdate emit only the flagged
 * columns, and CreateUpdate and CreateDelete find the row by the snapshot key. A successful Insert
 * or Update(database) clears the flags and copies the current values into the snapshots. The
 * parameterless Insert, Update, InsertOrUpdate and Delete use a Database given at construction or
 * attached by a Select method, and throw when there is none.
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
	public class PartState {
		/// <summary>
		/// True if the record has been changed.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;

		private bool Dirty
		{
			get { return dirty; }
		}
		/// <summary>
		/// This indicates the record (not the object) should be deleted from the database when the object is saved.
		/// </summary>
		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}
		/// <summary>
		/// This is the database in which the record is stored.
		/// </summary>
		// Database reference created from.
		private CommonLibrary.Database.Database mySQLObject = null;

		#region "Column Names array"
		// Column names array used to make executed SQL.
		private string[] ColumnNames = new string[] { "PartStateId", "PartStateName" };
		#endregion

		#region "Primary key Dirty state variables"
		/// <summary>
		/// Per-column change flags. CreateInsert lists only the flagged columns and CreateUpdate
		/// writes only the flagged columns; the record-wide dirty field only decides whether
		/// CreateUpdate looks at them at all.
		/// </summary>
		private bool PartStateIdDirty = false;
		#endregion
		#region "Non-primary key Dirty state variables"
		private bool PartStateNameDirty = false;
		#endregion
		#region "Property Maximum Value size constants"
		/// <summary>
		/// Public length limit for PartStateName. The setter uses the literal 50 instead of this
		/// field, so a change to the column size has to be made in both places.
		/// </summary>
		public static readonly int PartStateNameMaxLength = 50;

		#endregion
		#region "Column Variables"
		// Column variables.
		private int _PartStateId = CommonLibrary.Constants.UNDEFINEDINT;
		/// <summary>
		/// Key snapshot as loaded or last saved. While it still holds UNDEFINEDINT, CreateUpdate
		/// and CreateDelete use the current _PartStateId in their WHERE clause.
		/// </summary>
		private int _PartStateId_ORIG = CommonLibrary.Constants.UNDEFINEDINT;

		private string _PartStateName = null;
		/// <summary>
		/// Name snapshot. ResetRecord restores it, and Update(database, where) compares the current
		/// name against it instead of reading the dirty flag.
		/// </summary>
		private string _PartStateName_ORIG = null;
		#endregion
		#region "Properties"
		public int PartStateId { // Primary key column for PartState
			get {
				return _PartStateId;
			}
			set {
				// The flags are raised on every assignment, even when the value is unchanged, so
				// reassigning the same id still puts PartStateId into the next INSERT or UPDATE.
				_PartStateId = value;
				this.dirty = true;
				this.PartStateIdDirty = true;
			}
		}
        public string PartStateName { // Non-primary key column for PartState
            get {
                return _PartStateName;
            }
            set {
                // Check length isn't too big for database column
                _PartStateName = CommonLibrary.StringExtention.Left(value, 50);
                this.dirty = true;
                this.PartStateNameDirty = true;
            }
        }
		#endregion

		/// <summary>
		/// Drops unsaved edits by copying each snapshot back and clearing all change flags, so a
		/// following Update(database) builds no SQL and returns true.
		/// </summary>
		public void ResetRecord() {
			this._PartStateId = this._PartStateId_ORIG; PartStateIdDirty = false; // Primary key column for PartState
			this._PartStateName = this._PartStateName_ORIG; PartStateNameDirty = false; // Non-primary key column for PartState
			dirty = false;
			markForDelete = false;
		}

		#region "Column Names array"
		/// <summary>
		/// Returns the column names currently in use (may be mapped to aliases).
		/// </summary>
		/// <param name="sourceRow">The DataRow containing the returned row data.</param>
		/// <param name="aliases">List of mappings.</param>
		/// <returns>Dictionary mapping current to aliased values.</returns>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
			String alias = "";
			Dictionary<string, string> result = new Dictionary<string, string>();

			// The prefix search runs only when the row has more columns than this class maps, as
			// with a join returning several tables' columns. A row with two or fewer columns goes
			// straight to the plain name mapping below.
			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length) {
				int iSourceColumn = 0, sourceMax = sourceRow.Table.Columns.Count;
				int iColumnNames = 0, columnMax = ColumnNames.Length;

				while ((iSourceColumn < sourceMax) && (iColumnNames < columnMax)) {
					alias = GetAlias(aliases, this.ColumnNames[iColumnNames]);
					// A column matches when its name starts with the expected name or its alias,
					// so a column named PartStateId1 also matches PartStateId. Matched columns
					// must appear one after another, in ColumnNames order.
					if (sourceRow.Table.Columns[iSourceColumn].ColumnName.StartsWith(alias)) {
						result.Add(this.ColumnNames[iColumnNames], sourceRow.Table.Columns[iSourceColumn].ColumnName);
						iSourceColumn++;
						iColumnNames++;
					} else {
						// On a miss the search restarts at the first expected name. The source
						// index advances only when the miss was on that first name, so a column
						// that broke a partial run is retried as a new start. Example with columns
						// X, PartStateId, PartStateName: X misses and the index moves to 1, then
						// both names match at 1 and 2, giving a full map.
						if (iColumnNames == 0) iSourceColumn++;
						iColumnNames = 0;
						result.Clear();
					}
				}
				// A run that ends before every expected name has matched is discarded, so only a
				// complete consecutive set is used.
				if (iColumnNames != this.ColumnNames.Length) { result.Clear(); }
			}

			// Fallback when no complete run was found: each name maps to its alias or to itself,
			// and the constructors look those names up directly.
			if (result.Count == 0) {
				foreach (var item in this.ColumnNames) {
					result.Add(item, GetAlias(aliases, item));
				}
			}

			return result;
		}
		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName. It returns columnName
		/// itself when aliases is null or has no such tuple. For example, with the alias
		/// (PartStateName, Name), PartStateName resolves to Name.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
			if (aliases != null) {
				var columnAlias = Array.Find(aliases, x => (x.Item1 == columnName));
				columnName = columnAlias != null ? columnAlias.Item2 : columnName;
			}

			return columnName;
		}
		#endregion

        #region "Constructors"
        public PartState()
        {
        }

        public PartState(CommonLibrary.Database.Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// The copy takes the source's current values as both its values and its snapshots, so it
        /// starts with no change flags set and shares the source's Database reference.
        /// </summary>
        public PartState(PartState source)
        {
            this._PartStateId = source.PartStateId;
            this._PartStateId_ORIG = this._PartStateId;
            this._PartStateName = source.PartStateName;
            this._PartStateName_ORIG = this._PartStateName;
            this.mySQLObject = source.mySQLObject;
        }

        public PartState(DataRow sourceRow, params Tuple<string, string>[] aliases) {
			String alias = "";
			var columnNames = ResolveColumns(sourceRow, aliases);

			if (columnNames != null) {
				columnNames.TryGetValue("PartStateId", out alias);
				// The DataColumnCollection string indexer gives null for an unknown name, so a
				// column absent from the row leaves the field at its default. The snapshot is
				// copied either way, so a freshly loaded object counts as unchanged.
				if (sourceRow.Table.Columns[alias] != null) { this._PartStateId = sourceRow.Field<int>((string)alias); }
				this._PartStateId_ORIG = this._PartStateId;
				columnNames.TryGetValue("PartStateName", out alias);
				if (sourceRow.Table.Columns[alias] != null) { this._PartStateName = sourceRow.Field<string>((string)alias); }
				this._PartStateName_ORIG = this._PartStateName;
			}
		}
		/// <summary>
		/// Loads the same way as the DataRow constructor, attaching the Database once the column
		/// names are resolved.
		/// </summary>
		public PartState(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
			String alias = "";
			var columnNames = ResolveColumns(sourceRow, aliases);

			if (columnNames != null) {
				// Database object associated with this row.
				this.mySQLObject = database;
				// Primary Key Column
				columnNames.TryGetValue("PartStateId", out alias);
				if (sourceRow.Table.Columns[alias] != null) { this._PartStateId = sourceRow.Field<int>((string)alias); }
				this._PartStateId_ORIG = this._PartStateId;

				// Non-Primary Key Columns
				columnNames.TryGetValue("PartStateName", out alias);
				if (sourceRow.Table.Columns[alias] != null) { this._PartStateName = sourceRow.Field<string>((string)alias); }
				this._PartStateName_ORIG = this._PartStateName;

			}
		}
		#endregion
		#region "SELECT Statements"
		/// <summary>
		/// Select into object.
		/// </summary>
		// Primary key SELECT
		public static PartState SelectOne(
		CommonLibrary.Database.Database database
			,int PartStateId) {
				// Returns null when no row has the given id. A found object carries this Database,
				// so the parameterless save methods work on it.
				PartState result = null;

				// WHERE clause support on primary key columns
				string selectSQL = "SELECT * FROM PartState WHERE ";
				selectSQL += String.Format(
					"PartStateId = {0}"
					, PartStateId);
				DataTable sourceTable = database.ExecuteSelect(selectSQL);

				// Result
				if (sourceTable.Rows.Count > 0) {
					result = new PartState(sourceTable.Rows[0]);
					result.mySQLObject = database;
				}

				return result;
			}
        public static PartState SelectMax(
         CommonLibrary.Database.Database database) {
                PartState result = null;

                // WHERE clause support on primary key columns
                string selectSQL = "SELECT * FROM PartState WHERE PartStateId = (SELECT MAX(PartStateId) FROM PartState) ";
                DataTable sourceTable = database.ExecuteSelect(selectSQL);

                // Result
                if (sourceTable.Rows.Count > 0) {
                    result = new PartState(sourceTable.Rows[0]);
                    result.mySQLObject = database;
                }

                return result;
            }
        /// <summary>
        /// The where and orderBy strings are placed as written after the WHERE and ORDER BY
        /// keywords, and a rowCount above zero adds TOP. Example: rowCount 10, where PartStateName
        /// LIKE 'A%' and orderBy PartStateName give SELECT TOP 10 * FROM PartState WHERE
        /// PartStateName LIKE 'A%' ORDER BY PartStateName.
        /// </summary>
        public static List<PartState> SelectMany(
			CommonLibrary.Database.Database database
			, string where = ""
			, string orderBy = ""
			, int rowCount = 0) {
			var result = new List<PartState>();
			string selectSQL = "";
			// Select
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectSQL = String.Format("SELECT TOP {0} * FROM PartState WHERE {1}", rowCount, where);
				}
				else
				{
					selectSQL = String.Format("SELECT TOP {0} * FROM PartState", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectSQL = String.Format("SELECT * FROM PartState WHERE {0}", where);
				}
				else
				{
					selectSQL = String.Format("SELECT * FROM PartState");
				}
			}
			// ORDER BY
			if (orderBy.Length > 0)
			{
				selectSQL += String.Format(" ORDER BY {0}", orderBy);
			}
			DataTable sourceTable = database.ExecuteSelect(selectSQL);

			foreach (DataRow aRow in sourceTable.Rows)
			{
				var anObject = new PartState(aRow);
				// Each object gets the Database so it can later be saved or deleted without
				// passing one again.
				anObject.mySQLObject = database;
				result.Add(anObject);
			}

			return result;
		}
		public static Dictionary<int, PartState> SelectManyDictionary(
			CommonLibrary.Database.Database database
			, string where = ""
			, string orderBy = ""
			, int rowCount = 0) {
			List<PartState> result = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary throws ArgumentException if two returned rows share a PartStateId.
			return result.ToDictionary(z => z.PartStateId, z => z);
		}
		#endregion
		#region "INSERT Statements"
		/// <summary>
		/// Builds the column list and value list from the dirty flags alone. Example: after only
		/// PartStateName = Open it returns INSERT INTO PartState(PartStateName) VALUES ('Open'),
		/// with PartStateId omitted.
		/// </summary>
		public string CreateInsert() {
			string InsertSQL = "INSERT INTO PartState";
			string InsertColumns = "(";
			string InsertValues = " VALUES (";
			string InsertComma = "";

			if (this.PartStateIdDirty) {
				InsertColumns += String.Format("{0}PartStateId", InsertComma);
				InsertValues += String.Format("{0}{1}", InsertComma, _PartStateId);
				InsertComma = ",";
			}

			if (this.PartStateNameDirty) {
				InsertColumns += String.Format("{0}PartStateName", InsertComma);
				// A null name is written as the SQL NULL keyword rather than as a quoted string.
				if (this.PartStateName == null) {
					InsertValues += String.Format("{0}NULL", InsertComma);
				} else {
					// Escape single quotes
					string editedPartStateName = this.PartStateName;
					// Doubling each single quote keeps the value inside its SQL string literal;
					// O'Brien becomes 'O''Brien'.
					editedPartStateName = editedPartStateName.Replace("'", "''");
					InsertValues += String.Format("{0}'{1}'", InsertComma, editedPartStateName);
				}
				InsertComma = ",";
			}

			// With no dirty column an empty string is returned, and Insert then skips the database
			// and returns null.
			if (InsertComma.Length == 0) {
				return "";
			} else {
				InsertSQL += InsertColumns + ")";
				InsertSQL += InsertValues + ")";
			}

			return InsertSQL;
		}
		public InsertResults Insert(
				CommonLibrary.Database.Database database
		) {
			InsertResults result = null;
			var insertSQL = CreateInsert();

			if (insertSQL.Length > 0) {
				result = database.ExecuteInsert(insertSQL);
				// Reset Dirty since we're outside of the object
				if ((result != null) && (result.RowCount > 0)) {
					// Only a call that reports at least one affected row clears the flags and
					// moves the current values into the snapshots. A zero-row or null result
					// leaves the object dirty for another attempt.
					dirty = false;
					PartStateIdDirty = false;
					PartStateNameDirty = false;
					_PartStateId_ORIG = _PartStateId;
					_PartStateName_ORIG = _PartStateName;
				}
			}

			return result;
		}
		/// <summary>
		/// Uses the Database given at construction or attached by a Select method, and throws when
		/// there is none.
		/// </summary>
		public InsertResults Insert() {
			InsertResults returnValue = null;
			if (this.mySQLObject != null) {
				returnValue = this.Insert(this.mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return returnValue;
		}
		#endregion
		#region "UPDATE Statements"
		/// <summary>
		/// Clears dirty first and lets each flagged column set it again. When dirty is set but no
		/// column flag is, the method returns an empty string and leaves dirty false, so this call
		/// changes object state even though it only builds text.
		/// </summary>
		public string CreateUpdate() {
		string updateSQL = "";

			if (this.dirty) {
				// Just to ensure never to recall the update
				dirty = false;

				// Reset local variables used to build the query
				string Comma = "", setSQL = "";
				// Establish the beginning of our Update statement
				updateSQL = "UPDATE PartState SET ";

				// Primary Key Columns
				if (PartStateIdDirty) {
					// If the case of recursion, ensure if one column is dirty all the primary key columns are generated.
					this.dirty = true;
					setSQL = String.Format("{0}PartStateId = {1}",
						Comma
						, _PartStateId);
					Comma = ",";
					updateSQL += setSQL;
				}

				// Non-Primary Key Columns
				if (PartStateNameDirty) {
					// If the case of recursion, ensure if one column is dirty all the primary key columns are generated.
					this.dirty = true;
					if (_PartStateName == null) {
						setSQL = String.Format("{0}PartStateName = NULL",
							Comma
							, _PartStateName);
					}
					else {
						// Escape single quotes
						string editedPartStateName = this.PartStateName;
						editedPartStateName = editedPartStateName.Replace("'", "''");
						setSQL = String.Format("{0}PartStateName = '{1}'",
							Comma
							, editedPartStateName);
					}
					Comma = ",";
					updateSQL += setSQL;
				}

				// Where Condition by primary key columns.
				updateSQL += " WHERE ";
				// The row is found by the snapshot key, so changing the id updates the row that
				// was loaded. Example: loaded with id 5 and then set to 7, the statement is UPDATE
				// PartState SET PartStateId = 7 WHERE PartStateId = 5.
				setSQL = String.Format("PartStateId = {0}", _PartStateId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? _PartStateId_ORIG : _PartStateId);
				updateSQL += setSQL;

			}

			// Clear since Dirty not set
			if (!dirty){
				updateSQL = "";
			}

			return updateSQL;
		}
		/// <summary>
		/// Returns true without touching the database when there is nothing to write. Otherwise it
		/// returns true only when at least one row was affected, and in that case it clears the
		/// flags and refreshes the snapshots.
		/// </summary>
		public bool Update( CommonLibrary.Database.Database database) {
			bool returnValue = true;
			var updateSQL = CreateUpdate();

			if (updateSQL.Length > 0) {
				returnValue = (database.ExecuteUpdate(updateSQL) > 0);
				if (returnValue)
				{
					dirty = false;
					PartStateIdDirty = false;
					PartStateNameDirty = false;
					_PartStateId_ORIG = _PartStateId;
					_PartStateName_ORIG = _PartStateName;
				}
			}

			return returnValue;
		}
		public bool Update() {
			bool returnValue = false;
			if (this.mySQLObject != null) {
				returnValue = Update(this.mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return returnValue;
		}
		// Manual WHERE clause variant
		public bool Update(
			CommonLibrary.Database.Database database
			, string where
		) {
			// Finds changes by comparing each field with its snapshot instead of using the dirty
			// flags, and never clears flags or refreshes snapshots afterwards.
			bool result = true;
			string Comma = "", setSQL = "";
			string updateSQL = "UPDATE PartState SET ";

			// Primary Key Columns
			if (_PartStateId != _PartStateId_ORIG) {
				setSQL = String.Format("{0}PartStateId = {1}",
					Comma
					, _PartStateId);
				Comma = ",";
				updateSQL += setSQL;
			}

			// Non-Primary Key Columns
			if (_PartStateName != _PartStateName_ORIG) {
				if (_PartStateName == null) {
					setSQL = String.Format("{0}PartStateName = NULL",
						Comma);
				} else {
					// Escape single quotes
					string editedPartStateName = this.PartStateName;
					editedPartStateName = editedPartStateName.Replace("'", "''");
					setSQL = String.Format("{0}PartStateName = '{1}'",
						Comma
						, editedPartStateName);
				}
				Comma = ",";
				updateSQL += setSQL;
			}

			// Nothing changed, nothing to update
			if (Comma.Length == 0) {
				// Returns true without running anything when no field differs from its snapshot.
				return result;
			}

			// Add the WHERE clause
			updateSQL += " ";
			// The where text is appended after a single space with no keyword added, so the caller
			// must supply WHERE itself, for example WHERE PartStateName = 'Open'.
			updateSQL += where;

			// Execute Update
			if (updateSQL.Length > 0) {
				result = (database.ExecuteUpdate(updateSQL) > 0);
			}

			return result;
		}
		#endregion
		#region "Upsert"
		public InsertResults InsertOrUpdate(
			CommonLibrary.Database.Database database
		) {
			// Chooses between insert and update by counting rows with the current PartStateId. It
			// returns the insert result, or an InsertResults of 1 or 0 standing for the update
			// outcome.
			InsertResults result = null;
			bool insert = true;

			// See if the ID exists to decide between an INSERT or UPDATE

			// Primary key(s)
			string selectSQL = string.Format("SELECT COUNT(*) FROM PartState ");
			// WHERE
			selectSQL += " WHERE ";
			// The count uses the current id, not the snapshot, so an object whose id was changed
			// to an unused value takes the insert path.
			selectSQL += string.Format(String.Format("PartStateId = {0} ", PartStateId));
			DataTable sourceTable = database.ExecuteSelect(selectSQL);

			// Result
			if (sourceTable.Rows.Count > 0) { insert = (System.Convert.ToInt32(sourceTable.Rows[0][0]) == 0); }

			if (insert) {
				result = Insert(database);
				if (result != null && result.IdentityValid())
				{
					// When the insert reports a valid identity, that value becomes both the
					// current key and its snapshot, so later updates and deletes address the new
					// row.
					this._PartStateId = result.Identity32.Value;
					this._PartStateId_ORIG = this._PartStateId;
				}
				// Reset Dirty since we're outside of the object
				if ((result != null) && (result.RowCount > 0)) {
					dirty = false;
				}
			} else if (Update(database)) {
				// The update outcome is wrapped as InsertResults(1) on success and
				// InsertResults(0) on failure, so both paths return the same type.
				result = new InsertResults(1);
				dirty = false;
			} else {
				result = new InsertResults(0);
			}

			return result;
		}
		public InsertResults InsertOrUpdate() {
			InsertResults returnValue = null;
			if (this.mySQLObject != null) {
				returnValue = InsertOrUpdate( this.mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return returnValue;
		}
		#endregion
		#region "DELETE Statements"
			// Primary Key Deletes
		public string CreateDelete() {
			string DeleteSQL = "DELETE FROM PartState ";
			string setSQL = "";

			DeleteSQL += " WHERE ";
			// The row is addressed by the snapshot key when one was loaded, otherwise by the
			// current key, so a statement is always produced.
			setSQL = String.Format("PartStateId = {0}", this._PartStateId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? this._PartStateId_ORIG : this._PartStateId);
			DeleteSQL += setSQL;
			return DeleteSQL;
		}
		public bool Delete(CommonLibrary.Database.Database database) {
			bool returnValue = true;
			var deleteSQL = CreateDelete();

			if (deleteSQL.Length > 0) {
				// Returns true only when at least one row was deleted. The object keeps its values
				// and flags after the delete.
				returnValue = (database.ExecuteDelete(deleteSQL) > 0);
			}

			return returnValue;
		}
		public bool Delete() {
			bool returnValue = false;
			if (this.mySQLObject != null) {
				returnValue = this.Delete( this.mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return returnValue;
		}
		// Manual WHERE Delete
		public static bool Delete(
			CommonLibrary.Database.Database database
			,string where
		) {
			bool result = true;
			// Unlike Update(database, where), this method supplies the WHERE keyword itself, so
			// where holds only the condition, for example PartStateName = 'Open'.
			string deleteSQL = string.Format("DELETE FROM PartState WHERE {0}", where);

			if (deleteSQL.Length > 0) {
				result = (database.ExecuteDelete(deleteSQL) > 0);
			}

			return result;
		}
		// Manual WHERE variant
		public bool Delete(string where) {
			// Passes the attached Database to the static Delete, and throws when none is attached.
			bool returnValue = false;
			if (this.mySQLObject != null) {
				returnValue = Delete( this.mySQLObject, where);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return returnValue;
		}
		#endregion
	}
}
