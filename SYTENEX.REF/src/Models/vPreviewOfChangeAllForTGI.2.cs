/*
 * Loads rows of the vPreviewOfChangeAllForTGI view into objects with nine columns, tracks which
 * columns change, and builds SQL text to insert, update, or delete them through a Database object.
 * Rows arrive through the DataRow constructors, which SelectOne and SelectMany call.
 * ResolveColumns decides which source column feeds each field, and every loaded value is also
 * copied into a matching _ORIG field. Property setters raise per-column dirty flags. CreateInsert
 * and CreateUpdate build statements from those flags, while Update(where) compares current values
 * against the _ORIG snapshot. A successful Insert or UpdateNoWhereClause clears the flags and
 * moves the snapshot forward, and the parameterless overloads need a Database attached beforehand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;     // WELSAVANCommonLibrary
using CommonLibrary.Database;  // WELSAVANCommonLibrary

#nullable enable
namespace SYTENEX.REF.Models
{
	/// <summary>
	/// One row of the view, plus the state needed to write it back: current values, a snapshot of
	/// the last loaded or saved values, and a dirty flag per column.
	/// </summary>
	public class vPreviewOfChangeAllForTGI
	{
		/// <summary>
		/// The order matters to ResolveColumns. In a wide row it looks for these nine columns as
		/// one consecutive run in exactly this order, and falls back to plain names otherwise.
		/// </summary>
		private string[] ColumnNames = {
			"TaskGroupInstanceId",
			"TaskGroupId",
			"TaskGroupName",
			"TaskTemplateName",
			"ComponentTypeId",
			"Instructions",
			"PartId",
			"PartName",
			"VendorName"};

		/// <summary>
		/// These limits match the literal numbers passed to StringExtention.Left in the setters.
		/// The setters do not read these fields, so changing a limit means editing both places.
		/// </summary>
		public static readonly int TaskGroupNameMaxLength = 50;
		public static readonly int TaskTemplateNameMaxLength = 50;
		/// <summary>
		/// Instructions is the only column with -1 here, and its setter passes the same -1 to
		/// StringExtention.Left.
		/// </summary>
		public static readonly int InstructionsMaxLength = -1;
		public static readonly int PartNameMaxLength = 50;
		public static readonly int VendorNameMaxLength = 50;


		/// <summary>
		/// Whole-record change flag. Every setter sets it, CreateUpdate recomputes it from the
		/// per-column flags, and ResetRecord, a successful Insert, or a successful
		/// UpdateNoWhereClause clears it.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// A caller-set marker that ResetRecord clears. The save and delete methods in this class
		/// do not consult it.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string). It is filled by the
		/// Database constructors, by SelectOne and SelectMany, or copied by the copy constructor.
		/// </summary>
		private Database mySQLObject = null;

		/// <summary>
		/// Each column has three parts: the current value, an _ORIG copy, and a dirty flag. The
		/// _ORIG copy is what ResetRecord restores and what Update(where) compares against.
		/// </summary>
		private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
		private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
		private bool TaskGroupInstanceIdDirty = false;

		private int _TaskGroupId = Constants.UNDEFINEDINT;
		private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;
		private bool TaskGroupIdDirty = false;

		private string? _TaskGroupName = null;
		private string? _TaskGroupName_ORIG = null;
		private bool TaskGroupNameDirty = false;

		private string? _TaskTemplateName = null;
		private string? _TaskTemplateName_ORIG = null;
		private bool TaskTemplateNameDirty = false;

		private int? _ComponentTypeId = null;
		private int? _ComponentTypeId_ORIG = null;
		private bool ComponentTypeIdDirty = false;

		private string? _Instructions = null;
		private string? _Instructions_ORIG = null;
		private bool InstructionsDirty = false;

		private int? _PartId = null;
		private int? _PartId_ORIG = null;
		private bool PartIdDirty = false;

		private string? _PartName = null;
		private string? _PartName_ORIG = null;
		private bool PartNameDirty = false;

		private string? _VendorName = null;
		private string? _VendorName_ORIG = null;
		private bool VendorNameDirty = false;

#region "Properties"
		public bool Dirty
		{
			get { return dirty; }
		}

		public bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

		/// <summary>
		/// Assigning a value, even the one already held, sets both the record flag and this
		/// column's flag. As a result, the column is written by CreateInsert and CreateUpdate.
		/// </summary>
		public int TaskGroupInstanceId
		{
			get { return _TaskGroupInstanceId; }
			set
			{
				_TaskGroupInstanceId = value;
				dirty = true;
				TaskGroupInstanceIdDirty = true;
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

		public string? TaskGroupName
		{
			get { return _TaskGroupName; }
			set
			{
				// The value is cut with StringExtention.Left before storing, so the stored name
				// may be shorter than what was assigned. Values loaded from a DataRow skip this
				// step.
				_TaskGroupName = StringExtention.Left(value,50);
				dirty = true;
				TaskGroupNameDirty = true;
			}
		}

		public string? TaskTemplateName
		{
			get { return _TaskTemplateName; }
			set
			{
				_TaskTemplateName = StringExtention.Left(value,50);
				dirty = true;
				TaskTemplateNameDirty = true;
			}
		}

		public int? ComponentTypeId
		{
			get { return _ComponentTypeId; }
			set
			{
				_ComponentTypeId = value;
				dirty = true;
				ComponentTypeIdDirty = true;
			}
		}

		public string? Instructions
		{
			get { return _Instructions; }
			set
			{
				// Uses the same -1 as InstructionsMaxLength.
				_Instructions = StringExtention.Left(value,-1);
				dirty = true;
				InstructionsDirty = true;
			}
		}

		public int? PartId
		{
			get { return _PartId; }
			set
			{
				_PartId = value;
				dirty = true;
				PartIdDirty = true;
			}
		}

		public string? PartName
		{
			get { return _PartName; }
			set
			{
				_PartName = StringExtention.Left(value,50);
				dirty = true;
				PartNameDirty = true;
			}
		}

		public string? VendorName
		{
			get { return _VendorName; }
			set
			{
				_VendorName = StringExtention.Left(value,50);
				dirty = true;
				VendorNameDirty = true;
			}
		}

#endregion		

		// **********************************************************************
		// ResetRecord - Restores the original values and clears all dirty flags.
		// **********************************************************************
		public void ResetRecord()
		{
			// Restores every column from its snapshot. The snapshot holds the values at load time
			// or at the last successful Insert or UpdateNoWhereClause, so a reset after a save
			// keeps the saved values.
			_TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
			TaskGroupInstanceIdDirty = false;
			_TaskGroupId = _TaskGroupId_ORIG;
			TaskGroupIdDirty = false;
			_TaskGroupName = _TaskGroupName_ORIG;
			TaskGroupNameDirty = false;
			_TaskTemplateName = _TaskTemplateName_ORIG;
			TaskTemplateNameDirty = false;
			_ComponentTypeId = _ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			_Instructions = _Instructions_ORIG;
			InstructionsDirty = false;
			_PartId = _PartId_ORIG;
			PartIdDirty = false;
			_PartName = _PartName_ORIG;
			PartNameDirty = false;
			_VendorName = _VendorName_ORIG;
			VendorNameDirty = false;

			dirty = false;
			markForDelete = false;
		}

		// **********************************************************************
		// ResolveColumns - Generates a column names to alias dictionary for all columns
		//                  Will produce an all with aliases listing when a source
		//                  row contains more columns that will be mapped to this 
		//                  object.  This method is necessary to support multiple
		//                  sql queries that contain the same columns name with the 
		//                  different values.  Since the Models get their data from
		//                  sql, a method is needed to extract the unique values.  
		//                  Hence the Alias function that created unique names
		//                  within a query.
		// **********************************************************************
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			// Returns a map from each of the nine logical column names to the source column name
			// that should feed it. The DataRow constructors read the map with TryGetValue.
			string alias = String.Empty;
			Dictionary<string, string> allColumnsWithAlias = new Dictionary<string, string>();
			// The search only runs when the source row has more columns than this class knows,
			// such as a joined query that returns two copies of the same columns under different
			// prefixes.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length) 
			{
				int sourceIndex = 0;
				int sourceCnt = sourceRow.Table.Columns.Count;
				int localIndex = 0;
				int localCnt = ColumnNames.Length;  
				// Walks the source columns looking for nine consecutive matches in ColumnNames
				// order. Each source name must start with the alias GetAlias gives for that
				// column. For example, a table with columns X followed by the nine plain names
				// skips X and then matches all nine.
				while (sourceIndex < sourceCnt && localIndex < localCnt) {
					alias = GetAlias(aliases, ColumnNames[localIndex]);
					// StartsWith is a prefix test, so a source column named PartIdExtra would also
					// satisfy the PartId slot.
					if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(alias)) { 
						allColumnsWithAlias.Add(ColumnNames[localIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
						sourceIndex++;
						localIndex++;
					} else {
						//Try going to the next sourceIndex
						if (localIndex == 0) sourceIndex++;
						localIndex = 0;
						allColumnsWithAlias.Clear();
					}
				}
				//If columns with alias is found length a matach would be made
				if (localIndex != ColumnNames.Length) {
					allColumnsWithAlias.Clear();
				}
			}
			//If this was not an aliased table, the no match is found above
			if (allColumnsWithAlias.Count == 0) {
				foreach (string columnName in ColumnNames) {
					allColumnsWithAlias.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return allColumnsWithAlias;
		}

		// **********************************************************************
		// GetAlias - Returns the alias for a column name, or the column name
		//            itself when no alias is given.
		// **********************************************************************
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
			// A params argument passed with no values gives an empty array, so this null check
			// matters only when null is passed explicitly.
			if (aliases != null) {
				// Uses the first tuple whose Item1 equals the column name exactly
				// (case-sensitive). For example, the tuple ("PartName","p2_PartName") turns
				// PartName into p2_PartName.
				Tuple<string, string>? tuple = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (tuple != null ? tuple.Item2 : columnName);
			}
			return columnName;
		}

		// ***********************************************************************
		// Constructor - Creates a empty record that is not tied to a database table
		// ***********************************************************************
		public vPreviewOfChangeAllForTGI()
		{
		}

		// ***********************************************************************
		// Constructor - Sets up a database object that is used to do a save without
		//      passing in a database objevt.
		// ***********************************************************************
		public vPreviewOfChangeAllForTGI(Database database) {
			// Keeps the database so the parameterless save and delete overloads can run later. All
			// columns keep their defaults and no flags are set.
			mySQLObject = database;
		}

		// ***********************************************************************
		// Constructor - Creates a new object based on an existing object.
		// ***********************************************************************
		public vPreviewOfChangeAllForTGI(vPreviewOfChangeAllForTGI source)
		{
			// Reads the source through its getters and snapshots each value as _ORIG. The copy
			// therefore starts clean, with no dirty flags, even if the source had unsaved changes.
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
			// The copy shares the same Database reference, so parameterless saves on either object
			// go to the same database.
			mySQLObject = source.mySQLObject;
		}

		// ***********************************************************************
		// Constructor - Creates a new object that is populated from a DataRow.
		//      Providing the parameter aliases allows for one Select to return 
		//      tow row objects when the same column name is in the same table.
		//      Alias("firstinstance", "columnname")
		// ***********************************************************************
		public vPreviewOfChangeAllForTGI(DataRow sourceRow, params Tuple<string,string>[] aliases)
		{
			string localname = "";
			// ResolveColumns always returns all nine keys, so each TryGetValue below finds a name.
			// That name may still be missing from the row.
			Dictionary<string,string> allColumnsWithAlias = ResolveColumns(sourceRow, aliases);
			if (allColumnsWithAlias != null)
			{
				allColumnsWithAlias.TryGetValue("TaskGroupInstanceId", out localname);
				// The DataColumnCollection string indexer returns null for an unknown name. A
				// missing column leaves the field at its default (UNDEFINEDINT or null) instead of
				// throwing.
				if (sourceRow.Table.Columns[localname] != null)
				{
					// Field<int> cannot represent DBNull, so the two non-nullable ID columns need
					// a value in the row. The nullable int and string columns accept DBNull as
					// null.
					_TaskGroupInstanceId = sourceRow.Field<int>(localname);
				}
				// Setting the snapshot equal to the loaded value, with no dirty flag, makes a
				// freshly loaded record count as unchanged for CreateUpdate and Update(where).
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				allColumnsWithAlias.TryGetValue("TaskGroupId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskGroupId = sourceRow.Field<int>(localname);
				}
				_TaskGroupId_ORIG = _TaskGroupId;

				allColumnsWithAlias.TryGetValue("TaskGroupName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					// Assigns the field directly, so no 50-character cut is applied to loaded
					// text.
					_TaskGroupName = sourceRow.Field<String>(localname);
				}
				_TaskGroupName_ORIG = _TaskGroupName;

				allColumnsWithAlias.TryGetValue("TaskTemplateName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskTemplateName = sourceRow.Field<String>(localname);
				}
				_TaskTemplateName_ORIG = _TaskTemplateName;

				allColumnsWithAlias.TryGetValue("ComponentTypeId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_ComponentTypeId = sourceRow.Field<int?>(localname);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				allColumnsWithAlias.TryGetValue("Instructions", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_Instructions = sourceRow.Field<String>(localname);
				}
				_Instructions_ORIG = _Instructions;

				allColumnsWithAlias.TryGetValue("PartId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_PartId = sourceRow.Field<int?>(localname);
				}
				_PartId_ORIG = _PartId;

				allColumnsWithAlias.TryGetValue("PartName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_PartName = sourceRow.Field<String>(localname);
				}
				_PartName_ORIG = _PartName;

				allColumnsWithAlias.TryGetValue("VendorName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_VendorName = sourceRow.Field<String>(localname);
				}
				_VendorName_ORIG = _VendorName;
			}
		}

		// ***********************************************************************
		// Constructor - Creates a new object that is populated from a DataRow.
		//      Providing the parameter aliases allows for one Select to return 
		//      tow row objects when the same column name is in the same table.
		//      Alias("firstinstance", "columnname")
		// ***********************************************************************
		public vPreviewOfChangeAllForTGI(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
		{
			// Same loading steps as the constructor above, but this one also attaches the
			// database, so the parameterless overloads work without a separate assignment.
			string localname = "";
			Dictionary<string,string> allColumnsWithAlias = ResolveColumns(sourceRow, aliases);
			if (allColumnsWithAlias != null)
			{
				mySQLObject = database;
				allColumnsWithAlias.TryGetValue("TaskGroupInstanceId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<int>(localname);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				allColumnsWithAlias.TryGetValue("TaskGroupId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskGroupId = sourceRow.Field<int>(localname);
				}
				_TaskGroupId_ORIG = _TaskGroupId;

				allColumnsWithAlias.TryGetValue("TaskGroupName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskGroupName = sourceRow.Field<String>(localname);
				}
				_TaskGroupName_ORIG = _TaskGroupName;

				allColumnsWithAlias.TryGetValue("TaskTemplateName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_TaskTemplateName = sourceRow.Field<String>(localname);
				}
				_TaskTemplateName_ORIG = _TaskTemplateName;

				allColumnsWithAlias.TryGetValue("ComponentTypeId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_ComponentTypeId = sourceRow.Field<int?>(localname);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;

				allColumnsWithAlias.TryGetValue("Instructions", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_Instructions = sourceRow.Field<String>(localname);
				}
				_Instructions_ORIG = _Instructions;

				allColumnsWithAlias.TryGetValue("PartId", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_PartId = sourceRow.Field<int?>(localname);
				}
				_PartId_ORIG = _PartId;

				allColumnsWithAlias.TryGetValue("PartName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_PartName = sourceRow.Field<String>(localname);
				}
				_PartName_ORIG = _PartName;

				allColumnsWithAlias.TryGetValue("VendorName", out localname);
				if (sourceRow.Table.Columns[localname] != null)
				{
					_VendorName = sourceRow.Field<String>(localname);
				}
				_VendorName_ORIG = _VendorName;
			}
		}

		// ***********************************************************************
		// SelectOne - Selects a single row from the database and create a new objects
		// ***********************************************************************
		public static vPreviewOfChangeAllForTGI? SelectOne(Database database)
		{
			// Returns null when the view has no rows. Otherwise it returns an object for the first
			// row the database returns, since the query has no WHERE or ORDER BY.
			vPreviewOfChangeAllForTGI? myObject = null;

			string selectCmd = "SELECT * FROM vPreviewOfChangeAllForTGI";

			DataTable table = database.ExecuteSelect(selectCmd);
			if (table.Rows.Count > 0)
			{
				myObject = new vPreviewOfChangeAllForTGI(table.Rows[0]);
				// Attaching the database lets the caller use the parameterless Insert, Update and
				// Delete overloads on the result.
				myObject.mySQLObject = database;
			}
			return myObject;
		}

		// ***********************************************************************
		// SelectMax - 
		// ***********************************************************************
		public static void SelectMax() {
		}

		// ***********************************************************************
		// SelectMany - Return a list of objects based on the where and order by clause passed in.
		// ***********************************************************************
		public static List<vPreviewOfChangeAllForTGI> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			// The where and orderBy strings are inserted into the SQL text as given, without a
			// keyword check. For example, rowCount 5, where "PartId = 3" and orderBy "PartName"
			// produce SELECT TOP 5 * FROM vPreviewOfChangeAllForTGI WHERE PartId = 3 ORDER BY
			// PartName.
			List<vPreviewOfChangeAllForTGI> list = new List<vPreviewOfChangeAllForTGI>();

			string selectCmd = "";
			// A rowCount of zero or less means no TOP limit.
			if (rowCount > 0) {
				if (where.Length > 0) {
					selectCmd = String.Format("SELECT TOP {0} * FROM vPreviewOfChangeAllForTGI WHERE {1}", rowCount, where);
				} else {
					selectCmd = String.Format("SELECT TOP {0} * FROM vPreviewOfChangeAllForTGI", rowCount);
				}
			}
			else if (where.Length > 0) {
				selectCmd = String.Format("SELECT * FROM vPreviewOfChangeAllForTGI WHERE {0}", where);
			}
			else {
				selectCmd = $"SELECT * FROM vPreviewOfChangeAllForTGI";
			}
			if (orderBy.Length > 0)
			{
				selectCmd += $" ORDER BY {orderBy}";
			}

			DataTable table = database.ExecuteSelect(selectCmd);
			// Each row is loaded with the plain DataRow constructor and no aliases, so wide rows
			// are resolved only by plain column names.
			foreach (DataRow row in table.Rows)
			{
				vPreviewOfChangeAllForTGI myObject = new vPreviewOfChangeAllForTGI(row);
				myObject.mySQLObject = database;
				list.Add(myObject);
			}

			return list;
		}

		// ***********************************************************************
		// CreateInsert - 
		// ***********************************************************************
		public string CreateInsert()
		{
			// Lists only columns whose dirty flag is set, in ColumnNames order. For example, after
			// setting PartId = 7 and PartName = "Bolt's", it yields INSERT INTO
			// vPreviewOfChangeAllForTGI(PartId,PartName) VALUES (7,'Bolt''s').
			string sqlInsert = "INSERT INTO vPreviewOfChangeAllForTGI";
			string sql1 = "(";
			string sql2 = " VALUES (";
			// The separator does two jobs: it puts commas between items, and it records whether
			// any column was added at all.
			string separator = "";

			if (TaskGroupInstanceIdDirty)
			{
				sql1 += string.Format("{0}TaskGroupInstanceId", separator);
				sql2 += string.Format("{0}{1}", separator, _TaskGroupInstanceId);
				separator = ",";
			}

			if (TaskGroupIdDirty)
			{
				sql1 += string.Format("{0}TaskGroupId", separator);
				sql2 += string.Format("{0}{1}", separator, _TaskGroupId);
				separator = ",";
			}

			if (TaskGroupNameDirty)
			{
				sql1 += string.Format("{0}TaskGroupName", separator);
				string TaskGroupName1 = TaskGroupName;
				// Doubling each single quote keeps a quote inside the value from ending the SQL
				// string literal. A null value skips the replace and becomes an unquoted null.
				TaskGroupName1 = TaskGroupName1?.Replace("'","''");
				sql2 += TaskGroupName1 == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, TaskGroupName1);
				separator = ",";
			}

			if (TaskTemplateNameDirty)
			{
				sql1 += string.Format("{0}TaskTemplateName", separator);
				string TaskTemplateName1 = TaskTemplateName;
				TaskTemplateName1 = TaskTemplateName1?.Replace("'","''");
				sql2 += TaskTemplateName1 == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, TaskTemplateName1);
				separator = ",";
			}

			if (ComponentTypeIdDirty)
			{
				sql1 += string.Format("{0}ComponentTypeId", separator);
				// A nullable int with no value is written as NULL. Otherwise its ToString text is
				// written unquoted.
				sql2 += string.Format("{0}{1}", separator, _ComponentTypeId?.ToString() ?? "NULL");
				separator = ",";
			}

			if (InstructionsDirty)
			{
				sql1 += string.Format("{0}Instructions", separator);
				string Instructions1 = Instructions;
				Instructions1 = Instructions1?.Replace("'","''");
				sql2 += Instructions1 == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, Instructions1);
				separator = ",";
			}

			if (PartIdDirty)
			{
				sql1 += string.Format("{0}PartId", separator);
				sql2 += string.Format("{0}{1}", separator, _PartId?.ToString() ?? "NULL");
				separator = ",";
			}

			if (PartNameDirty)
			{
				sql1 += string.Format("{0}PartName", separator);
				string PartName1 = PartName;
				PartName1 = PartName1?.Replace("'","''");
				sql2 += PartName1 == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, PartName1);
				separator = ",";
			}

			if (VendorNameDirty)
			{
				sql1 += string.Format("{0}VendorName", separator);
				string VendorName1 = VendorName;
				VendorName1 = VendorName1?.Replace("'","''");
				sql2 += VendorName1 == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, VendorName1);
				separator = ",";
			}

			// When no column is dirty the result is an empty string, which Insert treats as
			// nothing to send.
			if (separator.Length == 0) return "";
			sqlInsert += $"{sql1})";
			sqlInsert += $"{sql2})";

			return sqlInsert;
		}

		// ***********************************************************************
		// Insert - 
		// ***********************************************************************
		public InsertResults? Insert(Database database)
		{
			InsertResults? insertResults = null;

			// Both the column list and the values come from CreateInsert. An empty string means
			// nothing is executed and the method returns null.
			string sqlInsert = CreateInsert();
			if (sqlInsert.Length > 0)
			{
				insertResults = database.ExecuteInsert(sqlInsert);
				// Flags and snapshot are updated only when at least one row was inserted. After a
				// failure the record stays dirty, so a retry sends the same columns.
				if (insertResults != null && insertResults.RowCount > 0)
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
					// Moving the snapshot to the inserted values means a later ResetRecord keeps
					// them and a later Update(where) sees no change.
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
			return insertResults;
		}

		// ***********************************************************************
		// Insert - 
		// ***********************************************************************
		public InsertResults? Insert()
		{
			InsertResults? insertResults = null;

			if (mySQLObject != null) {
				insertResults = Insert(mySQLObject);
			} else {
				// Raised when the object was built without a database and none was attached by
				// SelectOne or SelectMany.
				throw new System.Exception("SQLObject is null");
			}
			return insertResults;
		}

		// ***********************************************************************
		// CreateUpdate - 
		// ***********************************************************************
		public string CreateUpdate()
		{
			// This method changes object state as well as building text. It clears dirty and sets
			// it again only if some column flag is set, so a record whose flags are all clear
			// comes out not dirty with an empty statement.
			string sqlUpdate = "";

			if (dirty)
			{
				dirty = false;

				string separator = "";
				string sqlClause = "";
				// The statement has no WHERE clause. The database applies it to every row the view
				// update reaches. For example, after setting TaskGroupId = 4 and PartName = "A",
				// it yields UPDATE vPreviewOfChangeAllForTGI SET TaskGroupId = 4,PartName = 'A'.
				sqlUpdate = "UPDATE vPreviewOfChangeAllForTGI SET ";
				
				if (TaskGroupInstanceIdDirty) {
					dirty = true;
					sqlClause = string.Format("{0}TaskGroupInstanceId = {1}", separator, _TaskGroupInstanceId);
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (TaskGroupIdDirty) {
					dirty = true;
					sqlClause = string.Format("{0}TaskGroupId = {1}", separator, _TaskGroupId);
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (TaskGroupNameDirty) {
					dirty = true;
					// The null check comes first because Replace cannot be called on null. A null
					// value is written as NULL.
					if (_TaskGroupName == null) {
						sqlClause = string.Format("{0}TaskGroupName = NULL", separator, _TaskGroupName);
					} else {
						string TaskGroupName1 = TaskGroupName;
						TaskGroupName1 = TaskGroupName1.Replace("'","''");
						sqlClause = string.Format("{0}TaskGroupName = '{1}'", separator, TaskGroupName1);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (TaskTemplateNameDirty) {
					dirty = true;
					if (_TaskTemplateName == null) {
						sqlClause = string.Format("{0}TaskTemplateName = NULL", separator, _TaskTemplateName);
					} else {
						string TaskTemplateName1 = TaskTemplateName;
						TaskTemplateName1 = TaskTemplateName1.Replace("'","''");
						sqlClause = string.Format("{0}TaskTemplateName = '{1}'", separator, TaskTemplateName1);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (ComponentTypeIdDirty) {
					dirty = true;
					if (_ComponentTypeId == null) {
						sqlClause = string.Format("{0}ComponentTypeId = NULL", separator, _ComponentTypeId);
					} else {
						sqlClause = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (InstructionsDirty) {
					dirty = true;
					if (_Instructions == null) {
						sqlClause = string.Format("{0}Instructions = NULL", separator, _Instructions);
					} else {
						string Instructions1 = Instructions;
						Instructions1 = Instructions1.Replace("'","''");
						sqlClause = string.Format("{0}Instructions = '{1}'", separator, Instructions1);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (PartIdDirty) {
					dirty = true;
					if (_PartId == null) {
						sqlClause = string.Format("{0}PartId = NULL", separator, _PartId);
					} else {
						sqlClause = string.Format("{0}PartId = {1}", separator, _PartId);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (PartNameDirty) {
					dirty = true;
					if (_PartName == null) {
						sqlClause = string.Format("{0}PartName = NULL", separator, _PartName);
					} else {
						string PartName1 = PartName;
						PartName1 = PartName1.Replace("'","''");
						sqlClause = string.Format("{0}PartName = '{1}'", separator, PartName1);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
				
				if (VendorNameDirty) {
					dirty = true;
					if (_VendorName == null) {
						sqlClause = string.Format("{0}VendorName = NULL", separator, _VendorName);
					} else {
						string VendorName1 = VendorName;
						VendorName1 = VendorName1.Replace("'","''");
						sqlClause = string.Format("{0}VendorName = '{1}'", separator, VendorName1);
					}
					separator = ",";
					sqlUpdate += sqlClause;
				}
			}

			if (!dirty) {
				sqlUpdate = "";
			}

			return sqlUpdate;
		}

		// ***********************************************************************
		// Update - 
		// ***********************************************************************
		public bool UpdateNoWhereClause(Database database)
		{
			// RC starts true, so having nothing to update counts as success without touching the
			// database.
			bool RC = true;
			string sqlUpdate = CreateUpdate();
			if (sqlUpdate.Length > 0)

			{
				// Success means the database reported at least one affected row. Only then are the
				// flags cleared and the snapshot advanced, matching what Insert does.
				RC = database.ExecuteUpdate(sqlUpdate) > 0;
				if (RC) {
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
			return RC;
		}

		// ***********************************************************************
		// Update - 
		// ***********************************************************************
		public bool UpdateNoWhereClause()
		{
			bool RC = false;
			if (mySQLObject != null) {
				RC = UpdateNoWhereClause(mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return RC;
		}

		// ***********************************************************************
		// Update - 
		// ***********************************************************************
		public bool Update(Database database, string where)
		{

			// RC starts true, and it stays true when no column differs from its snapshot, because
			// nothing is executed in that case.
			bool RC = true;

			string separator = "";
			string sqlClause = "";
			string sqlUpdate = "";

			sqlUpdate = "UPDATE vPreviewOfChangeAllForTGI SET ";
			
			// This method chooses columns by comparing each value with its _ORIG snapshot, not by
			// dirty flags. A value that was set and then set back to the original is therefore
			// left out.
			if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG) {
				sqlClause = string.Format("{0}TaskGroupInstanceId = {1}", separator, _TaskGroupInstanceId);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_TaskGroupId != _TaskGroupId_ORIG) {
				sqlClause = string.Format("{0}TaskGroupId = {1}", separator, _TaskGroupId);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			// String != compares text, and nullable int != treats null and a value as different.
			// So changing a value to or from null produces a NULL assignment.
			if (_TaskGroupName != _TaskGroupName_ORIG) {
				string TaskGroupName1 = TaskGroupName;
				TaskGroupName1 = TaskGroupName1?.Replace("'","''");
				sqlClause = TaskGroupName1 == null ? string.Format("{0}TaskGroupName = NULL", separator) : string.Format("{0}TaskGroupName = '{1}'", separator, TaskGroupName1);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_TaskTemplateName != _TaskTemplateName_ORIG) {
				string TaskTemplateName1 = TaskTemplateName;
				TaskTemplateName1 = TaskTemplateName1?.Replace("'","''");
				sqlClause = TaskTemplateName1 == null ? string.Format("{0}TaskTemplateName = NULL", separator) : string.Format("{0}TaskTemplateName = '{1}'", separator, TaskTemplateName1);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_ComponentTypeId != _ComponentTypeId_ORIG) {
				sqlClause = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId?.ToString() ?? "NULL");
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_Instructions != _Instructions_ORIG) {
				string Instructions1 = Instructions;
				Instructions1 = Instructions1?.Replace("'","''");
				sqlClause = Instructions1 == null ? string.Format("{0}Instructions = NULL", separator) : string.Format("{0}Instructions = '{1}'", separator, Instructions1);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_PartId != _PartId_ORIG) {
				sqlClause = string.Format("{0}PartId = {1}", separator, _PartId?.ToString() ?? "NULL");
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_PartName != _PartName_ORIG) {
				string PartName1 = PartName;
				PartName1 = PartName1?.Replace("'","''");
				sqlClause = PartName1 == null ? string.Format("{0}PartName = NULL", separator) : string.Format("{0}PartName = '{1}'", separator, PartName1);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			
			if (_VendorName != _VendorName_ORIG) {
				string VendorName1 = VendorName;
				VendorName1 = VendorName1?.Replace("'","''");
				sqlClause = VendorName1 == null ? string.Format("{0}VendorName = NULL", separator) : string.Format("{0}VendorName = '{1}'", separator, VendorName1);
				separator = ",";
				sqlUpdate += sqlClause;
			}
			// A where clause that is blank or already starts with WHERE (ignoring case and leading
			// spaces) gets only a space in front. Otherwise WHERE is added. For example, "PartId =
			// 3" becomes ... WHERE PartId = 3.
			sqlUpdate += ((string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ") + where;

			// The separator is empty only when no column changed, and then the statement is not
			// sent.
			if (separator.Length > 0)
			{
				// Unlike UpdateNoWhereClause, a successful run here leaves the dirty flags and
				// snapshot as they were. Calling it again therefore sends the same changes.
				RC = database.ExecuteUpdate(sqlUpdate) > 0;
			}
			return RC;
		}


		// ***********************************************************************
		// InsertOrUpdateNoWhereClause - 
		// ***********************************************************************
		public InsertResults? InsertOrUpdateNoWhereClause(Database database) 
		{
			InsertResults? insertResults = null;
			bool isNew = true;

			// Counts every row in the view, with no filter. The choice between insert and update
			// depends only on whether the view is empty.
			string selectCmd = $"SELECT COUNT(*) FROM vPreviewOfChangeAllForTGI ";

			DataTable table = database.ExecuteSelect(selectCmd);
			if (table.Rows.Count > 0)
			{
				// A count of zero, or no result row at all, leads to the insert path. Any other
				// count leads to the update path.
				isNew = (Convert.ToInt32(table.Rows[0][0]) == 0);
			}

			if (isNew)
			{
				insertResults = Insert(database);
				if (insertResults != null) insertResults.IdentityValid();
				if (insertResults != null && insertResults.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				// The update result is a bool, so it is wrapped in a new InsertResults with 1 on
				// success and 0 on failure as its first argument and null as its second.
				if (UpdateNoWhereClause(database))
				{
					insertResults = new InsertResults(1, null);
					dirty = false;
				}
				else
				{
					insertResults = new InsertResults(0, null);
				}
			}
			return insertResults;
		}


		// ***********************************************************************
		// InsertOrUpdate - 
		// ***********************************************************************
		public InsertResults? InsertOrUpdateNoWhereClause() 
		{
			InsertResults? insertResults = null; 
			if (mySQLObject != null) {
				insertResults = InsertOrUpdateNoWhereClause(mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return insertResults;
		}

		// ***********************************************************************
		// CreateDelete - 
		// ***********************************************************************
		public string CreateDelete()
		{
			// No key columns feed sqlWhere, so the check below throws and no DELETE text is ever
			// returned. Removing rows goes through the static Delete with an explicit condition.
			string sqlDelete = "DELETE FROM vPreviewOfChangeAllForTGI ";
			string sqlWhere = "";
			
			if (sqlWhere.Length == 0) {
				throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			return sqlDelete;
		}


		// ***********************************************************************
		// Delete - 
		// ***********************************************************************
		public bool DeleteNoWhereClause(Database database) 
		{
			bool RC = true;
			// Any exception from CreateDelete passes straight to the caller, before any database
			// call.
			string sqlDelete = CreateDelete();
			if (sqlDelete.Length > 0)
			{
				RC = database.ExecuteDelete(sqlDelete) > 0;
			}
			return RC;
		}


		// ***********************************************************************
		// Delete - 
		// ***********************************************************************
		public bool DeleteNoWhereClause() {
			bool RC = false;
			if (mySQLObject != null) {
				RC = DeleteNoWhereClause(mySQLObject);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return RC;
		}
		
		// ***********************************************************************
		// Delete - 
		// ***********************************************************************
		public static bool Delete(Database database, string where) 
		{
			bool RC = true;
			// WHERE is always added in front of the condition. Unlike Update, a condition that
			// already starts with WHERE would produce the keyword twice. For example, "PartId = 3"
			// gives DELETE FROM vPreviewOfChangeAllForTGI WHERE PartId = 3.
			string sqlDelete = $"DELETE FROM vPreviewOfChangeAllForTGI WHERE {where}";
			if (sqlDelete.Length > 0)
			{
				// Returns true only when the database reports at least one deleted row.
				RC = database.ExecuteDelete(sqlDelete) > 0;
			}
			return RC;
		}
		
		// ***********************************************************************
		// Delete - 
		// ***********************************************************************
		public bool Delete(string where) {
			bool RC = false;
			if (mySQLObject != null) {
				// Uses the attached database and does not use this object's own values. The
				// caller's condition alone decides which rows go.
				RC = Delete(mySQLObject, where);
			} else {
				throw new System.Exception("SQLObject is null");
			}
			return RC;
		}
	}
}
#nullable disable
