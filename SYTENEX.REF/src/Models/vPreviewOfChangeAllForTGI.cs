/*
 * Maps rows of the vPreviewOfChangeAllForTGI view to objects that track which columns changed, and
 * builds the SQL text to read, insert, update and delete them. SelectOne and SelectMany run SELECT
 * statements through a Database object. They hand each DataRow to a constructor that finds its
 * source columns through ResolveColumns and GetAlias, then keep that Database on the object for
 * the overloads that take no Database argument. Each column setter stores the value and raises
 * both a per-column flag and the record-wide dirty flag, while a parallel _ORIG field holds the
 * value last loaded or saved. CreateInsert and CreateUpdate write only flagged columns, and
 * Update(database, where) writes columns that differ from _ORIG. A successful Insert or
 * UpdateNoWhereClause clears the flags and copies current values into _ORIG, which ResetRecord
 * restores from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CommonLibrary;
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Class that encapsulates access to the vPreviewOfChangeAllForTGI table.
	/// </summary>
	public class vPreviewOfChangeAllForTGI 
	{
		/// <summary>
		/// Record-wide change flag, set by each column setter and cleared by ResetRecord and by a
		/// successful Insert or UpdateNoWhereClause; CreateUpdate also reuses it as its marker for
		/// whether any SET entry was written.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Held for callers through MarkForDelete; ResetRecord sets it back to false.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the overloads that take no Database argument, each of which throws when
		/// this is still null; it is filled by the Database constructors, the copy constructor,
		/// SelectOne and SelectMany.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject = null;

        /// <summary>
        /// No Database is attached, so the overloads without a Database argument throw for an
        /// instance built this way.
        /// </summary>
        public vPreviewOfChangeAllForTGI() {}

        public vPreviewOfChangeAllForTGI(Database database)
		{
			this.mySQLObject = database;
		}

        /// <summary>
        /// Copies the source's current property values, including any unsaved edits, into both the
        /// value and its _ORIG field while every dirty flag stays false, so the copy starts as a
        /// clean record whose baseline is the source's present state; the Database reference is
        /// shared with the source.
        /// </summary>
        public vPreviewOfChangeAllForTGI(vPreviewOfChangeAllForTGI source)
        {
			_TaskGroupInstanceId = source.TaskGroupInstanceId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

			_TaskGroupId = source.TaskGroupId;
			_TaskGroupId_ORIG = _TaskGroupId;

			_TaskGroupName = source.TaskGroupName;
			_TaskGroupName_ORIG = _TaskGroupName;

			_TaskTemplateName = source.TaskTemplateName;
			_TaskTemplateName_ORIG = _TaskTemplateName;

			_ComponentTypeId = source.ComponentTypeId;
			_ComponentTypeId_ORIG = _ComponentTypeId;

			_Instructions = source.Instructions;
			_Instructions_ORIG = _Instructions;

			_PartId = source.PartId;
			_PartId_ORIG = _PartId;

			_PartName = source.PartName;
			_PartName_ORIG = _PartName;

			_VendorName = source.VendorName;
			_VendorName_ORIG = _VendorName;

			mySQLObject = source.mySQLObject;
        }

		/// <summary>
		/// Property names in the order ResolveColumns expects their source columns to appear;
		/// instance field initializers run before any constructor body, so the DataRow constructors
		/// can read this array although it is declared after the copy constructor.
		/// </summary>
		private string[] ColumnNames = { "TaskGroupInstanceId", "TaskGroupId", "TaskGroupName", "TaskTemplateName", "ComponentTypeId", "Instructions", "PartId", "PartName", "VendorName" };

        /// <summary>
        /// Each field is read through the source column name that ResolveColumns picked;
        /// DataColumnCollection's string indexer returns null for an unknown name, so a column
        /// absent from the row leaves that field at its default, and the _ORIG copy is taken either
        /// way so the loaded state counts as unchanged. The object gets no Database here; SelectOne
        /// and SelectMany attach one afterwards.
        /// </summary>
        public vPreviewOfChangeAllForTGI(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
			string colName = "";

			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				// ResolveColumns adds an entry for every name in ColumnNames, so each lookup in
				// this block finds a column name to test.
				columns.TryGetValue("TaskGroupInstanceId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					// Field<Int32> throws on a DBNull cell for a non-nullable int, so this column,
					// like TaskGroupId, must hold a value in every row passed in.
					_TaskGroupInstanceId = sourceRow.Field<Int32>(colName);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				columns.TryGetValue("TaskGroupId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskGroupId = sourceRow.Field<Int32>(colName);
				}
				_TaskGroupId_ORIG = _TaskGroupId;

				columns.TryGetValue("TaskGroupName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					// Field<string> returns null for a DBNull cell, so the string columns need no
					// separate DBNull test.
					_TaskGroupName = sourceRow.Field<string>(colName);
				}
				_TaskGroupName_ORIG = _TaskGroupName;

				columns.TryGetValue("TaskTemplateName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskTemplateName = sourceRow.Field<string>(colName);
				}
				_TaskTemplateName_ORIG = _TaskTemplateName;

				columns.TryGetValue("ComponentTypeId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					// ComponentTypeId may be NULL in the view; testing for DBNull first keeps
					// Field<Int32> from throwing and leaves the nullable field null.
					if (sourceRow[colName] != DBNull.Value)
						_ComponentTypeId = sourceRow.Field<Int32>(colName);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				columns.TryGetValue("Instructions", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_Instructions = sourceRow.Field<string>(colName);
				}
				_Instructions_ORIG = _Instructions;

				columns.TryGetValue("PartId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					// Same DBNull guard as ComponentTypeId, so a NULL PartId stays null.
					if (sourceRow[colName] != DBNull.Value)
						_PartId = sourceRow.Field<Int32>(colName);
				}
				_PartId_ORIG = _PartId;

				columns.TryGetValue("PartName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_PartName = sourceRow.Field<string>(colName);
				}
				_PartName_ORIG = _PartName;

				columns.TryGetValue("VendorName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_VendorName = sourceRow.Field<string>(colName);
				}
				_VendorName_ORIG = _VendorName;

            }
        }

        /// <summary>
        /// Same column mapping as the DataRow-only constructor, with the Database also stored so
        /// the argument-free overloads can run on this instance.
        /// </summary>
        public vPreviewOfChangeAllForTGI(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
			string colName = "";

			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				this.mySQLObject = database;

				columns.TryGetValue("TaskGroupInstanceId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<Int32>(colName);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				columns.TryGetValue("TaskGroupId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskGroupId = sourceRow.Field<Int32>(colName);
				}
				_TaskGroupId_ORIG = _TaskGroupId;

				columns.TryGetValue("TaskGroupName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskGroupName = sourceRow.Field<string>(colName);
				}
				_TaskGroupName_ORIG = _TaskGroupName;

				columns.TryGetValue("TaskTemplateName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_TaskTemplateName = sourceRow.Field<string>(colName);
				}
				_TaskTemplateName_ORIG = _TaskTemplateName;

				columns.TryGetValue("ComponentTypeId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					if (sourceRow[colName] != DBNull.Value)
						_ComponentTypeId = sourceRow.Field<Int32>(colName);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				columns.TryGetValue("Instructions", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_Instructions = sourceRow.Field<string>(colName);
				}
				_Instructions_ORIG = _Instructions;

				columns.TryGetValue("PartId", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					if (sourceRow[colName] != DBNull.Value)
						_PartId = sourceRow.Field<Int32>(colName);
				}
				_PartId_ORIG = _PartId;

				columns.TryGetValue("PartName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_PartName = sourceRow.Field<string>(colName);
				}
				_PartName_ORIG = _PartName;

				columns.TryGetValue("VendorName", out colName);
				if (sourceRow.Table.Columns[colName] != null)
				{
					_VendorName = sourceRow.Field<string>(colName);
				}
				_VendorName_ORIG = _VendorName;

            }
        }

		/// <summary>
		/// Resolves the source columns to the names of the target properties.
		/// </summary>
		/// <remarks>
		/// This allows for the same row structure to be used in different queries.
		///
		/// Example: The IpAddress.Network property can be populated from the ID column
		/// if the row structure were considered "single table".
		///
		/// However, if a JOIN query, was used, then there would be a conflict with the ID column
		/// across both tables. So the query can call out the unique name for the network column
		/// e.g. SELECT ID as NetworkID.
		///
		/// This method will return Dictionary with the following values (assuming a NetworkID alias column).
		///
		/// Dictionary["IpAddress.Network"] = "NetworkID"
		///
		/// The method can be overridden to resolve aliases by a single alias parameter
		/// or an array of alias parameters.
		/// </remarks>
		/// <param name="sourceRow"></param>
		/// <param name="aliases"></param>
		/// <returns></returns>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) 
		{
			string alias = "";
			Dictionary<string, string> _columns = new Dictionary<string, string>();

			// The scan for a run of matching columns applies only when the row has more columns
			// than ColumnNames, as a joined query would give; with nine or fewer columns the
			// fallback below maps each name straight to its alias.
			if(sourceRow.Table.Columns.Count > this.ColumnNames.Length)
			{
				int col = 0;
				int tableColumnCount = sourceRow.Table.Columns.Count;

				int inner = 0;
				int innerCount = this.ColumnNames.Length;

				// Looks for nine consecutive source columns whose names start, in order, with each
				// alias. Example: columns X, TaskGroupInstanceId, TaskGroupId and so on through
				// VendorName, ten in all: column 0 fails against TaskGroupInstanceId while inner
				// is 0, so col moves to 1, the next nine columns match, inner reaches 9 and the
				// loop ends with each property mapped to the real column name.
				while(col < tableColumnCount && inner < innerCount)
				{
					alias = GetAlias(aliases, this.ColumnNames[inner]);

					// StartsWith lets a suffixed name match, so a source column named PartId2
					// would be taken for PartId.
					if (sourceRow.Table.Columns[col].ColumnName.StartsWith(alias))
					{
						_columns.Add(this.ColumnNames[inner], sourceRow.Table.Columns[col].ColumnName);
						++col;
						++inner;
					}
					else
					{
						// When a partial run breaks, the failing column is not skipped: inner
						// returns to 0 so the same column is retried as the start of a new run,
						// and the half-built mapping is discarded. Only a mismatch on the first
						// name advances col, which keeps the loop moving forward.
						if (inner == 0) ++col;
						inner = 0;
						_columns.Clear();
					}
				}

				// Running out of source columns partway through a run leaves inner below nine, so
				// the partial mapping is dropped in favour of the fallback.
				if (inner != this.ColumnNames.Length)
				{
					_columns.Clear();
				}
			}

			// Fallback: each property maps to its alias, or to its own name when no alias is
			// given; the constructors then skip any mapped name that is not a column of the row.
			if(_columns.Count == 0)
			{
				foreach (string column in this.ColumnNames)
				{
					_columns.Add(column, GetAlias(aliases, column));
				}
			}
            return _columns;
		}
		
		/// <summary>
		/// Scans for an alias.
		/// </summary>
		/// <remarks>
		///
		/// If the alias tuple array is null, the columnName is returned.
		///
		/// If the column name does not exist in the alias array, the columnName is returned.
		///
		/// </remarks>
		/// <param name="aliases"></param>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find returns the first tuple whose Item1 equals the name, so with several
				// entries for one column the earliest wins. Example: an alias tuple (PartId, P_ID)
				// turns PartId into P_ID and leaves every other name as it is.
				var alias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = alias != null ? alias.Item2 : columnName;
			}

			return columnName;
		}

        

        /// <summary>
        /// Retrieves the data as identified by the params and builds a new instance of the database object.
        /// </summary>
        /// <returns></returns>
        public static vPreviewOfChangeAllForTGI? SelectOne(Database database)
        {
            vPreviewOfChangeAllForTGI source = null;

            //lets build our select query
            var selectQuery = "SELECT * FROM vPreviewOfChangeAllForTGI";

            //lets select our data
            var table = database.ExecuteSelect(selectQuery);
            // The query has no filter, so the object is built from whichever row the database
            // returns first; null comes back when the view is empty.
            if(table.Rows.Count > 0) 
            {
                // No aliases are passed, so ResolveColumns looks for the plain column names.
                source = new vPreviewOfChangeAllForTGI(table.Rows[0]);
				source.mySQLObject = database;
            }

			return source;
        }

		public static void SelectMax()
		{
		}

		/// <summary>
		/// The where and orderBy texts follow WHERE and ORDER BY exactly as given, so callers pass
		/// only the condition and ordering without those keywords, and both must be non-null
		/// because their Length is read. A rowCount of 0 or less omits TOP. Example: rowCount 5,
		/// where PartId = 3 and orderBy PartName give SELECT TOP 5 * FROM vPreviewOfChangeAllForTGI
		/// WHERE PartId = 3 ORDER BY PartName.
		/// </summary>
		public static List<vPreviewOfChangeAllForTGI> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vPreviewOfChangeAllForTGI> collection = new List<vPreviewOfChangeAllForTGI>();
			
			string selectQuery = "";

			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectQuery = $"SELECT TOP {rowCount} * FROM vPreviewOfChangeAllForTGI WHERE {where}";
				}
				else
				{
					selectQuery = $"SELECT TOP {rowCount} * FROM vPreviewOfChangeAllForTGI";
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectQuery = $"SELECT * FROM vPreviewOfChangeAllForTGI WHERE {where}";
				}
				else
				{
					selectQuery = $"SELECT * FROM vPreviewOfChangeAllForTGI";
				}
			}

			if (orderBy.Length > 0)
			{
				selectQuery += $" ORDER BY {orderBy}";
			}

			var table = database.ExecuteSelect(selectQuery);
			foreach (DataRow row in table.Rows)
			{
                // Each row object keeps the Database so its own insert, update and delete
                // overloads can run without one.
                vPreviewOfChangeAllForTGI source = new vPreviewOfChangeAllForTGI(row);
				source.mySQLObject = database;
				collection.Add(source);
			}

			return collection;
		}

        /// <summary>
        /// Published limits matching the numbers the string setters pass to Left;
        /// InstructionsMaxLength carries -1, the same number the Instructions setter passes.
        /// </summary>
        public static readonly int TaskGroupNameMaxLength = 50;

        public static readonly int TaskTemplateNameMaxLength = 50;

        public static readonly int InstructionsMaxLength = -1;

        public static readonly int PartNameMaxLength = 50;

        public static readonly int VendorNameMaxLength = 50;

        public bool Dirty
		{
			get { return dirty; }
		}
		public bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

		////<summary>
		///The _TaskGroupInstanceId Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: int
		/// Nullable: NO
		///
		/// 
		/// </remarks>
        private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Value as last loaded or saved; Update(database, where) compares against it and
		/// ResetRecord restores from it, and every column has such a pair.
		/// </summary>
		private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
		/// <summary>
		/// Per-column flag that CreateInsert and CreateUpdate read to decide whether the column
		/// appears in their statement.
		/// </summary>
		private bool TaskGroupInstanceIdDirty = false;

        public int TaskGroupInstanceId
        {
			get { return _TaskGroupInstanceId; }
			// Every assignment marks the column and the whole record dirty with no comparison to
			// the old value, so assigning the same number still puts the column in the next insert
			// or update.
			set { _TaskGroupInstanceId = value;  dirty = true; TaskGroupInstanceIdDirty=true;  }
        }

		/// <summary>
		/// _TaskGroupId Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: int
		/// Nullable: NO
		///
		/// 
		/// </remarks>
		private int _TaskGroupId = Constants.UNDEFINEDINT;
		private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;
		private bool TaskGroupIdDirty = false;

		public int TaskGroupId
        {
			get { return _TaskGroupId; }
			set { _TaskGroupId = value;  dirty = true; TaskGroupIdDirty=true;  }
        }

		/// <summary>
		/// _TaskGroupName Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: string
		/// Nullable: NO
		/// Max Length: 50
		/// 
		/// </remarks>
		private string _TaskGroupName;
		private string _TaskGroupName_ORIG;
		private bool TaskGroupNameDirty = false;

		public string TaskGroupName
        {
			get { return _TaskGroupName; }
			// The value goes through Left(50), the number published as TaskGroupNameMaxLength,
			// before it is stored.
			set { _TaskGroupName = value.Left(50);  dirty = true; TaskGroupNameDirty=true;  }
        }

		/// <summary>
		/// _TaskTemplateName Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: string
		/// Nullable: NO
		/// Max Length: 50
		/// 
		/// </remarks>
		private string _TaskTemplateName;
		private string _TaskTemplateName_ORIG;
		private bool TaskTemplateNameDirty = false;

		public string TaskTemplateName
        {
			get { return _TaskTemplateName; }
			set { _TaskTemplateName = value.Left(50);  dirty = true; TaskTemplateNameDirty=true;  }
        }

		/// <summary>
		/// _ComponentTypeId Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: int
		/// Nullable: YES
		///
		/// 
		/// </remarks>
		private int? _ComponentTypeId;
		private int? _ComponentTypeId_ORIG;

		private bool ComponentTypeIdDirty = false;

		public int? ComponentTypeId
        {
			get { return _ComponentTypeId; }
			set { _ComponentTypeId = value;  dirty = true; ComponentTypeIdDirty=true;  }
        }

		/// <summary>
		/// _Instructions Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: string
		/// Nullable: YES
		///
		/// 
		/// </remarks>
		private string _Instructions;
		private string _Instructions_ORIG;

		private bool InstructionsDirty = false;

		public string Instructions
        {
			get { return _Instructions; }
			// Left receives -1 here, the value published as InstructionsMaxLength.
			set { _Instructions = value.Left(-1);  dirty = true; InstructionsDirty=true;  }
        }

		/// <summary>
		/// _PartId Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: int
		/// Nullable: YES
		///
		/// 
		/// </remarks>
		private int? _PartId;
		private int? _PartId_ORIG;

		private bool PartIdDirty = false;

		public int? PartId
        {
			get { return _PartId; }
			set { _PartId = value;  dirty = true; PartIdDirty=true;  }
        }

		/// <summary>
		/// _PartName Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: string
		/// Nullable: YES
		/// Max Length: 50
		/// 
		/// </remarks>
		private string _PartName;
		private string _PartName_ORIG;

		private bool PartNameDirty = false;

		public string PartName
        {
			get { return _PartName; }
			set { _PartName = value.Left(50);  dirty = true; PartNameDirty=true;  }
        }

		/// <summary>
		/// _VendorName Property was created to reference and assign values to the database.
		///</summary>
		///
		///<remarks>
		/// Type: string
		/// Nullable: YES
		/// Max Length: 50
		/// 
		/// </remarks>
		private string _VendorName;
		private string _VendorName_ORIG;

		private bool VendorNameDirty = false;

		public string VendorName
        {
			get { return _VendorName; }
			set { _VendorName = value.Left(50);  dirty = true; VendorNameDirty=true;  }
        }

		/// <summary>
		/// Returns to the state of the record when the object instance was initially created/read.
		/// </summary>
		public void ResetRecord()
        {
			
			// Restoring from _ORIG undoes every edit since construction or the last successful
			// Insert or UpdateNoWhereClause; Update(database, where) does not refresh _ORIG, so a
			// reset after it returns to the values from before that update.
			this._TaskGroupInstanceId = this._TaskGroupInstanceId_ORIG;
			TaskGroupInstanceIdDirty = false;
			this._TaskGroupId = this._TaskGroupId_ORIG;
			TaskGroupIdDirty = false;
			this._TaskGroupName = this._TaskGroupName_ORIG;
			TaskGroupNameDirty = false;
			this._TaskTemplateName = this._TaskTemplateName_ORIG;
			TaskTemplateNameDirty = false;
			this._ComponentTypeId = this._ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			this._Instructions = this._Instructions_ORIG;
			InstructionsDirty = false;
			this._PartId = this._PartId_ORIG;
			PartIdDirty = false;
			this._PartName = this._PartName_ORIG;
			PartNameDirty = false;
			this._VendorName = this._VendorName_ORIG;
			VendorNameDirty = false;
			this.dirty = false;
            this.markForDelete = false;
        }

		/// <summary>
		/// Builds the column list and value list side by side, adding only columns whose flag is
		/// set. Example: with only PartName set to O'Ring, the result is INSERT INTO
		/// vPreviewOfChangeAllForTGI(PartName) VALUES ('O''Ring').
		/// </summary>
		public string CreateInsert()
		{
			string insertQuery = "INSERT INTO vPreviewOfChangeAllForTGI";
			string columnList = "(";
			string valueList = " VALUES (";
			// Empty until the first column is written and a comma after that, so it both separates
			// entries and, at the end, tells whether any column was added.
			string delimiter = "";

			if(TaskGroupInstanceIdDirty)
			{
				columnList += $"{delimiter}TaskGroupInstanceId";
				valueList += $"{delimiter}{_TaskGroupInstanceId}";
				delimiter = ",";
			}

			if(TaskGroupIdDirty)
			{
				columnList += $"{delimiter}TaskGroupId";
				valueList += $"{delimiter}{_TaskGroupId}";
				delimiter = ",";
			}

			if(TaskGroupNameDirty)
			{
				columnList += $"{delimiter}TaskGroupName";
				string TaskGroupNameString = TaskGroupName;
				// Single quotes are doubled so the text stays inside its SQL string literal; the
				// null-conditional keeps a null value null so the next line writes the keyword
				// null unquoted.
				TaskGroupNameString = TaskGroupNameString?.Replace("'", "''");
				valueList += TaskGroupNameString == null ? $"{delimiter}null" : $"{delimiter}'{TaskGroupNameString}'";
				delimiter = ",";
			}

			if(TaskTemplateNameDirty)
			{
				columnList += $"{delimiter}TaskTemplateName";
				string TaskTemplateNameString = TaskTemplateName;
				TaskTemplateNameString = TaskTemplateNameString?.Replace("'", "''");
				valueList += TaskTemplateNameString == null ? $"{delimiter}null" : $"{delimiter}'{TaskTemplateNameString}'";
				delimiter = ",";
			}

			if(ComponentTypeIdDirty)
			{
				columnList += $"{delimiter}ComponentTypeId";
				// A null id becomes the literal null; otherwise the number's ToString text is
				// written.
				valueList += $"{delimiter}{_ComponentTypeId?.ToString() ?? "null"}";
				delimiter = ",";
			}

			if(InstructionsDirty)
			{
				columnList += $"{delimiter}Instructions";
				string InstructionsString = Instructions;
				InstructionsString = InstructionsString?.Replace("'", "''");
				valueList += InstructionsString == null ? $"{delimiter}null" : $"{delimiter}'{InstructionsString}'";
				delimiter = ",";
			}

			if(PartIdDirty)
			{
				columnList += $"{delimiter}PartId";
				valueList += $"{delimiter}{_PartId?.ToString() ?? "null"}";
				delimiter = ",";
			}

			if(PartNameDirty)
			{
				columnList += $"{delimiter}PartName";
				string PartNameString = PartName;
				PartNameString = PartNameString?.Replace("'", "''");
				valueList += PartNameString == null ? $"{delimiter}null" : $"{delimiter}'{PartNameString}'";
				delimiter = ",";
			}

			if(VendorNameDirty)
			{
				columnList += $"{delimiter}VendorName";
				string VendorNameString = VendorName;
				VendorNameString = VendorNameString?.Replace("'", "''");
				valueList += VendorNameString == null ? $"{delimiter}null" : $"{delimiter}'{VendorNameString}'";
				delimiter = ",";
			}

			insertQuery = insertQuery + columnList + ")";
			insertQuery = insertQuery + valueList + ")";

			// An empty string means no flag was set; Insert treats that as nothing to do and
			// returns null without calling the database.
			return delimiter.Length > 0 ? insertQuery : "";
		}

		public InsertResults Insert(Database database)
		{
			InsertResults results = null;
			string insertQuery = this.CreateInsert();
			if(insertQuery.Length > 0)
			{
				// Only a result reporting at least one row clears the flags and moves current
				// values into _ORIG; a null result or zero rows leaves everything flagged, so the
				// same insert can be built again.
				results = database.ExecuteInsert(insertQuery);
				if(results != null && results.RowCount > 0)
				{
					dirty = false;
					TaskGroupInstanceIdDirty = false;
					TaskGroupIdDirty = false;
					TaskGroupNameDirty = false;
					TaskTemplateNameDirty = false;
					ComponentTypeIdDirty = false;
					InstructionsDirty = false;
					PartIdDirty = false;
					PartNameDirty = false;
					VendorNameDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_TaskGroupId_ORIG = _TaskGroupId;
					_TaskGroupName_ORIG = _TaskGroupName;
					_TaskTemplateName_ORIG = _TaskTemplateName;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_Instructions_ORIG = _Instructions;
					_PartId_ORIG = _PartId;
					_PartName_ORIG = _PartName;
					_VendorName_ORIG = _VendorName;
				}
			}

			return results;
		}

		public InsertResults Insert()
		{
			InsertResults results = null;

			// Uses the Database attached at construction or selection and throws a plain Exception
			// when none was attached; the other argument-free overloads follow the same pattern.
			if(mySQLObject != null)  
				results = Insert(mySQLObject);  
			else
			{
				throw(new Exception("SQLObject is null"));
			}

			return results;
		}

		public string CreateUpdate()
		{
			string updateQuery = "";
			string values = "";

			if (this.dirty)
            {
                // dirty is cleared first and set again by each flagged column, so it ends true
                // only if at least one SET entry was written; the check after this block then
                // returns an empty string instead of a bare UPDATE ... SET.
                this.dirty = false;

				// The statement carries no WHERE clause, so when run it targets every row of
				// vPreviewOfChangeAllForTGI.
				updateQuery = "UPDATE vPreviewOfChangeAllForTGI SET ";

				string delimiter = "";

				
				if(TaskGroupInstanceIdDirty)
				{
					dirty = true;
					values = $"{delimiter}TaskGroupInstanceId = {_TaskGroupInstanceId}";
					delimiter = ",";
					updateQuery += values;
				}
				
				if(TaskGroupIdDirty)
				{
					dirty = true;
					values = $"{delimiter}TaskGroupId = {_TaskGroupId}";
					delimiter = ",";
					updateQuery += values;
				}
				
				if(TaskGroupNameDirty)
				{
					dirty = true;
					// The null test is made on the field before Replace is called, so a null
					// column is written as NULL.
					if (_TaskGroupName == null)
					{
						values = $"{delimiter}TaskGroupName = NULL";
					}
					else
					{
						string TaskGroupNameString = TaskGroupName;
						TaskGroupNameString = TaskGroupNameString.Replace("'", "''");
						values = $"{delimiter}TaskGroupName = '{TaskGroupNameString}'";
					}
					delimiter = ",";
					updateQuery += values;
				}
				
				if(TaskTemplateNameDirty)
				{
					dirty = true;
					if (_TaskTemplateName == null)
					{
						values = $"{delimiter}TaskTemplateName = NULL";
					}
					else
					{
						string TaskTemplateNameString = TaskTemplateName;
						TaskTemplateNameString = TaskTemplateNameString.Replace("'", "''");
						values = $"{delimiter}TaskTemplateName = '{TaskTemplateNameString}'";
					}
					delimiter = ",";
					updateQuery += values;
				}
				
				if(ComponentTypeIdDirty)
				{
					dirty = true;
					// Nullable ids are written as NULL or as the plain number.
					if (_ComponentTypeId == null)
						values = $"{delimiter}ComponentTypeId = NULL";
					else
						values = $"{delimiter}ComponentTypeId = {_ComponentTypeId}";
					delimiter = ",";
					updateQuery += values;
				}
				
				if(InstructionsDirty)
				{
					dirty = true;
					if (_Instructions == null)
					{
						values = $"{delimiter}Instructions = NULL";
					}
					else
					{
						string InstructionsString = Instructions;
						InstructionsString = InstructionsString.Replace("'", "''");
						values = $"{delimiter}Instructions = '{InstructionsString}'";
					}
					delimiter = ",";
					updateQuery += values;
				}
				
				if(PartIdDirty)
				{
					dirty = true;
					if (_PartId == null)
						values = $"{delimiter}PartId = NULL";
					else
						values = $"{delimiter}PartId = {_PartId}";
					delimiter = ",";
					updateQuery += values;
				}
				
				if(PartNameDirty)
				{
					dirty = true;
					if (_PartName == null)
					{
						values = $"{delimiter}PartName = NULL";
					}
					else
					{
						string PartNameString = PartName;
						PartNameString = PartNameString.Replace("'", "''");
						values = $"{delimiter}PartName = '{PartNameString}'";
					}
					delimiter = ",";
					updateQuery += values;
				}
				
				if(VendorNameDirty)
				{
					dirty = true;
					if (_VendorName == null)
					{
						values = $"{delimiter}VendorName = NULL";
					}
					else
					{
						string VendorNameString = VendorName;
						VendorNameString = VendorNameString.Replace("'", "''");
						values = $"{delimiter}VendorName = '{VendorNameString}'";
					}
					delimiter = ",";
					updateQuery += values;
				}
			}
			if (!this.dirty)
            {
                updateQuery = "";
            }

			return updateQuery;
		}

		public bool UpdateNoWhereClause(Database database)
		{
            // Starts true so that a record with nothing to write reports success without touching
            // the database.
            bool result = true;

			string updateQuery = this.CreateUpdate();
			if(updateQuery.Length > 0)
			{
				// Success means the database reported at least one affected row; only then are the
				// flags cleared and _ORIG moved to the current values, so a failed update can be
				// built again.
				result = (database.ExecuteUpdate(updateQuery) > 0);

                if (result == true)
                {
                    dirty = false;
					TaskGroupInstanceIdDirty = false;
					TaskGroupIdDirty = false;
					TaskGroupNameDirty = false;
					TaskTemplateNameDirty = false;
					ComponentTypeIdDirty = false;
					InstructionsDirty = false;
					PartIdDirty = false;
					PartNameDirty = false;
					VendorNameDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_TaskGroupId_ORIG = _TaskGroupId;
					_TaskGroupName_ORIG = _TaskGroupName;
					_TaskTemplateName_ORIG = _TaskTemplateName;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_Instructions_ORIG = _Instructions;
					_PartId_ORIG = _PartId;
					_PartName_ORIG = _PartName;
					_VendorName_ORIG = _VendorName;
                }
			}

			return result;
		}

		public bool UpdateNoWhereClause()
		{
			bool result = false;

			if(mySQLObject != null)  
				result = UpdateNoWhereClause(mySQLObject);  
			else
			{
				throw(new Exception("SQLObject is null"));
			}

			return result;
		}

		public bool Update(Database database, string where)
		{
            bool result = true;

			string delimiter = "";
			string values = "";
		
			string updateQuery = "UPDATE vPreviewOfChangeAllForTGI SET ";
			
			// Changes are found by comparing each field with its _ORIG value rather than by the
			// flags, so a column set back to its original value is left out, and string !=
			// compares text rather than references. Flags and _ORIG are left untouched, so calling
			// this twice sends the same changes again.
			if(this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG)
			{
				values = $"{delimiter}TaskGroupInstanceId = {_TaskGroupInstanceId}";
				delimiter = ",";
				updateQuery += values;
			}
			
			if(this._TaskGroupId != this._TaskGroupId_ORIG)
			{
				values = $"{delimiter}TaskGroupId = {_TaskGroupId}";
				delimiter = ",";
				updateQuery += values;
			}
			
            if(this._TaskGroupName != this._TaskGroupName_ORIG)
			{
			    string TaskGroupNameString = TaskGroupName;
				TaskGroupNameString = TaskGroupNameString?.Replace("'", "''");
				values = TaskGroupNameString == null ? $"{delimiter}TaskGroupName = NULL" : $"{delimiter}TaskGroupName = '{TaskGroupNameString}'";
				delimiter = ",";
			    updateQuery += values;
			}
			
            if(this._TaskTemplateName != this._TaskTemplateName_ORIG)
			{
			    string TaskTemplateNameString = TaskTemplateName;
				TaskTemplateNameString = TaskTemplateNameString?.Replace("'", "''");
				values = TaskTemplateNameString == null ? $"{delimiter}TaskTemplateName = NULL" : $"{delimiter}TaskTemplateName = '{TaskTemplateNameString}'";
				delimiter = ",";
			    updateQuery += values;
			}
			
			if(this._ComponentTypeId != this._ComponentTypeId_ORIG)
			{
				values = $"{delimiter}ComponentTypeId = {_ComponentTypeId?.ToString() ?? "NULL"}";
				delimiter = ",";
				updateQuery += values;
			}
			
            if(this._Instructions != this._Instructions_ORIG)
			{
			    string InstructionsString = Instructions;
				InstructionsString = InstructionsString?.Replace("'", "''");
				values = InstructionsString == null ? $"{delimiter}Instructions = NULL" : $"{delimiter}Instructions = '{InstructionsString}'";
				delimiter = ",";
			    updateQuery += values;
			}
			
			if(this._PartId != this._PartId_ORIG)
			{
				values = $"{delimiter}PartId = {_PartId?.ToString() ?? "NULL"}";
				delimiter = ",";
				updateQuery += values;
			}
			
            if(this._PartName != this._PartName_ORIG)
			{
			    string PartNameString = PartName;
				PartNameString = PartNameString?.Replace("'", "''");
				values = PartNameString == null ? $"{delimiter}PartName = NULL" : $"{delimiter}PartName = '{PartNameString}'";
				delimiter = ",";
			    updateQuery += values;
			}
			
            if(this._VendorName != this._VendorName_ORIG)
			{
			    string VendorNameString = VendorName;
				VendorNameString = VendorNameString?.Replace("'", "''");
				values = VendorNameString == null ? $"{delimiter}VendorName = NULL" : $"{delimiter}VendorName = '{VendorNameString}'";
				delimiter = ",";
			    updateQuery += values;
			}

			// The where text is joined after a single space when it is blank or already begins
			// with WHERE, in any case after leading spaces, and after " WHERE " otherwise.
			// Example: both PartId = 7 and where PartId = 7 end the statement with a condition on
			// PartId = 7, while a blank where leaves the UPDATE with no condition.
			updateQuery += ((string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ") + where;
			if (delimiter.Length > 0)
			{
				// With no changed column the statement is never sent and true is returned.
				result = (database.ExecuteUpdate(updateQuery) > 0);
			}

			return result;
		}

		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
            InsertResults results = null;

            bool insertRecord = true;
			string whereClause = $"";

			// whereClause is empty, so the count covers the whole view: an empty view leads to
			// Insert, and any existing row leads to UpdateNoWhereClause, whose statement also has
			// no WHERE clause.
			string selectQuery = $"SELECT COUNT(*) FROM vPreviewOfChangeAllForTGI {whereClause}";
			DataTable table = database.ExecuteSelect(selectQuery);
			if(table.Rows.Count > 0)
			{
				insertRecord = (Convert.ToInt32(table.Rows[0][0]) == 0);
			}

			if (insertRecord == true)
			{
                results = this.Insert(database);
                // IdentityValid is called only when Insert returned a result; a null result from
                // an empty insert statement is passed back as is.
                results?.IdentityValid();

				if(results != null && results.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				// A true result includes the case where nothing was flagged and no UPDATE ran,
				// which still yields a result built with 1; a false result yields one built with
				// 0.
				if(UpdateNoWhereClause(database) == true)
				{
					results = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					results = new InsertResults(0, null, false);
				}
			}

			return results;
		}

		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults results = null;

			if(mySQLObject != null)
				results =  InsertOrUpdateNoWhereClause(mySQLObject);    
            else
            {
				throw(new Exception("SQLObject is null"));
            }

			return results;
		}

		public string CreateDelete()
		{
			string deleteStatement = "DELETE FROM vPreviewOfChangeAllForTGI ";

			string whereClause = "";

            // whereClause is empty at this point, so this check throws on each call, and
            // DeleteNoWhereClause passes that exception on to its caller.
            if (whereClause.Length == 0)
            {
                throw(new Exception("No unique key exists for this table.  Cannot call CreateDelete"));
            }

			return deleteStatement;
		}

		public bool DeleteNoWhereClause(Database database)
		{
            bool result = true;

			string deleteStatement = CreateDelete();

			if(deleteStatement.Length > 0)
			{
				result = (database.ExecuteDelete(deleteStatement) > 0);
			}

			return result;
		}

		public bool DeleteNoWhereClause()
		{
			bool result =  false;

			if(mySQLObject != null)  
				result = DeleteNoWhereClause(mySQLObject);  
			else
			{
				throw(new Exception("SQLObject is null"));
			}

			return result;
		}

		public static bool Delete(Database database, string where)
		{
            bool result = true;

			// The where text follows WHERE directly, so unlike Update(database, where) it must not
			// carry the WHERE keyword itself; true is returned only when at least one row was
			// deleted.
			string deleteStatement = $"DELETE FROM vPreviewOfChangeAllForTGI WHERE {where}";

			if(deleteStatement.Length > 0)
			{
				result = (database.ExecuteDelete(deleteStatement) > 0);
			}

			return result;
		}

		public bool Delete(string where)
		{
			bool result = false;

			// The rows removed depend only on the where text, not on this record's values or its
			// MarkForDelete setting.
			if(mySQLObject != null)  
				result = Delete(mySQLObject, where);  
			else
			{
				throw(new Exception("SQLObject is null"));
			}

			return result;
		}
	}
}
