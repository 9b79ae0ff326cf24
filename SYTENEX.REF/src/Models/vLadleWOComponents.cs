/*
 * Maps one row of vLadleWOComponents onto an object and builds SQL text to read, insert, update
 * and delete rows there. Each of the twelve columns has three parts: a current value, an _ORIG
 * snapshot and a per-column dirty flag. Setters raise the flags. The DataRow and copy constructors
 * fill both the value and the snapshot. A successful Insert or UpdateNoWhereClause copies the
 * values into the snapshots and clears the flags. ResolveColumns decides which DataRow column
 * feeds each field, honouring optional aliases. Every database operation either takes a Database
 * argument or falls back to the one stored on the object, throwing when none was stored.
 */
using System;
using System.Data;
using System.Collections.Generic;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Field values reach the database only as literal SQL text. Strings have their single quotes
	/// doubled, booleans become 1 or 0, and null nullable values become NULL.
	/// </summary>
	public class vLadleWOComponents
	{
		/// <summary>
		/// Keep this in step with the Left(50) call in the RootName setter; the two carry the same
		/// figure.
		/// </summary>
		public static readonly int RootNameMaxLength = 50;		
		/// <summary>
		/// This and the other three -1 limits mirror the -1 argument each comment setter passes to
		/// Left.
		/// </summary>
		public static readonly int StateCommentsMaxLength = -1;		
		public static readonly int AttentionCommentsMaxLength = -1;		
		public static readonly int SupervisorInstructionsMaxLength = -1;		
		public static readonly int WorkerCommentsMaxLength = -1;		
		
		/// <summary>
		/// Every public setter raises this record-wide flag. Insert, UpdateNoWhereClause and
		/// ResetRecord lower it, and CreateUpdate recomputes it from the per-column flags.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Only the private MarkForDelete property and ResetRecord touch this flag.
		/// </summary>
		private bool markForDelete;
		/// <summary>
		/// Set by the Database constructors, the copy constructor, SelectOne and SelectMany. The
		/// parameterless Insert, Update and Delete variants need it and throw when it is null.
		/// </summary>
		private Database mySQLObject;

		/// <summary>
		/// The order matters: ResolveColumns looks for these names as one consecutive run of
		/// columns in the source table, in exactly this order.
		/// </summary>
		private readonly string[] ColumnNames = {"RootId", "RootName", "RootTypeId", "IsActive", "LocationId", "RootStateId", "StateComments", "NeedsAttention", "AttentionComments", "SupervisorInstructions", "WorkerComments", "SlideGateLeftOpenForPreheat"};
		
		private bool Dirty
		{
			get
			{
				return dirty;
			}
		}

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
		
 		/// <summary>
 		/// Each column follows this triple: the live value, the _ORIG value as last loaded or
 		/// saved, and a flag. The flag lets CreateInsert and CreateUpdate send only columns
 		/// assigned through the setter.
 		/// </summary>
 		private int _RootId = Constants.UNDEFINEDINT;
 		private int _RootId_ORIG = Constants.UNDEFINEDINT;
 		private bool RootIdDirty = false;

		public int RootId
		{
			get
			{
				return _RootId;
			}
			set
			{
				// The flags are raised even when the new value equals the old one. Assigning
				// RootId its current value therefore still puts RootId into the next CreateInsert
				// or CreateUpdate.
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}
 		private string _RootName = Constants.UNDEFINEDSTRING;
 		private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
 		private bool RootNameDirty = false;

		public string RootName
		{
			get
			{
				return _RootName;
			}
			set
			{
				_RootName = value.Left(50);
				dirty = true;
				RootNameDirty = true;
			}
		}
 		private int _RootTypeId = Constants.UNDEFINEDINT;
 		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
 		private bool RootTypeIdDirty = false;

		public int RootTypeId
		{
			get
			{
				return _RootTypeId;
			}
			set
			{
				_RootTypeId = value;
				dirty = true;
				RootTypeIdDirty = true;
			}
		}
 		/// <summary>
 		/// Booleans and nullable ints start at their type defaults (false, null), not at a
 		/// Constants.UNDEFINED* marker like RootId and RootName.
 		/// </summary>
 		private bool _IsActive;
 		private bool _IsActive_ORIG;
 		private bool IsActiveDirty = false;

		public bool IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				_IsActive = value;
				dirty = true;
				IsActiveDirty = true;
			}
		}
 		/// <summary>
 		/// Nullable columns let null round-trip: a DBNull in the row becomes null here, and null is
 		/// written back as SQL NULL.
 		/// </summary>
 		private int? _LocationId;
 		private int? _LocationId_ORIG;
 		private bool LocationIdDirty = false;

		public int? LocationId
		{
			get
			{
				return _LocationId;
			}
			set
			{
				_LocationId = value;
				dirty = true;
				LocationIdDirty = true;
			}
		}
 		private int? _RootStateId;
 		private int? _RootStateId_ORIG;
 		private bool RootStateIdDirty = false;

		public int? RootStateId
		{
			get
			{
				return _RootStateId;
			}
			set
			{
				_RootStateId = value;
				dirty = true;
				RootStateIdDirty = true;
			}
		}
 		private string _StateComments;
 		private string _StateComments_ORIG;
 		private bool StateCommentsDirty = false;

		public string StateComments
		{
			get
			{
				return _StateComments;
			}
			set
			{
				_StateComments = value.Left(-1);
				dirty = true;
				StateCommentsDirty = true;
			}
		}
 		private bool _NeedsAttention;
 		private bool _NeedsAttention_ORIG;
 		private bool NeedsAttentionDirty = false;

		public bool NeedsAttention
		{
			get
			{
				return _NeedsAttention;
			}
			set
			{
				_NeedsAttention = value;
				dirty = true;
				NeedsAttentionDirty = true;
			}
		}
 		private string _AttentionComments;
 		private string _AttentionComments_ORIG;
 		private bool AttentionCommentsDirty = false;

		public string AttentionComments
		{
			get
			{
				return _AttentionComments;
			}
			set
			{
				_AttentionComments = value.Left(-1);
				dirty = true;
				AttentionCommentsDirty = true;
			}
		}
 		private string _SupervisorInstructions;
 		private string _SupervisorInstructions_ORIG;
 		private bool SupervisorInstructionsDirty = false;

		public string SupervisorInstructions
		{
			get
			{
				return _SupervisorInstructions;
			}
			set
			{
				_SupervisorInstructions = value.Left(-1);
				dirty = true;
				SupervisorInstructionsDirty = true;
			}
		}
 		private string _WorkerComments;
 		private string _WorkerComments_ORIG;
 		private bool WorkerCommentsDirty = false;

		public string WorkerComments
		{
			get
			{
				return _WorkerComments;
			}
			set
			{
				_WorkerComments = value.Left(-1);
				dirty = true;
				WorkerCommentsDirty = true;
			}
		}
 		private int? _SlideGateLeftOpenForPreheat;
 		private int? _SlideGateLeftOpenForPreheat_ORIG;
 		private bool SlideGateLeftOpenForPreheatDirty = false;

		public int? SlideGateLeftOpenForPreheat
		{
			get
			{
				return _SlideGateLeftOpenForPreheat;
			}
			set
			{
				_SlideGateLeftOpenForPreheat = value;
				dirty = true;
				SlideGateLeftOpenForPreheatDirty = true;
			}
		}

		/// <summary>
		/// Discards unsaved edits by copying every _ORIG snapshot back over its live field and
		/// lowering all flags. The record then looks exactly as it did after its last load or
		/// successful save.
		/// </summary>
		public void ResetRecord()
		{

			_RootId = _RootId_ORIG;
			RootIdDirty = false;
			_RootName = _RootName_ORIG;
			RootNameDirty = false;
			_RootTypeId = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			_IsActive = _IsActive_ORIG;
			IsActiveDirty = false;
			_LocationId = _LocationId_ORIG;
			LocationIdDirty = false;
			_RootStateId = _RootStateId_ORIG;
			RootStateIdDirty = false;
			_StateComments = _StateComments_ORIG;
			StateCommentsDirty = false;
			_NeedsAttention = _NeedsAttention_ORIG;
			NeedsAttentionDirty = false;
			_AttentionComments = _AttentionComments_ORIG;
			AttentionCommentsDirty = false;
			_SupervisorInstructions = _SupervisorInstructions_ORIG;
			SupervisorInstructionsDirty = false;
			_WorkerComments = _WorkerComments_ORIG;
			WorkerCommentsDirty = false;
			_SlideGateLeftOpenForPreheat = _SlideGateLeftOpenForPreheat_ORIG;
			SlideGateLeftOpenForPreheatDirty = false;
			// Unlike the save paths, a reset also clears the delete mark.
			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// Returns a map from each name in ColumnNames to the column name to read from sourceRow.
		/// Alias pairs are (expected name, replacement prefix) and are looked up through GetAlias.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string checkColumnName = "";
			Dictionary<string, string> returnColumns = new Dictionary<string, string>();

			//see if we need to translate anything

			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
			//it is possible that we have an alias situation where the alias is < columns.count but contains all that we need
			//the alias wins if it has all the needed columns
			int i = 0;
			// Example: a 13-column table "Extra, RootId, RootName, …" fails at i=0 with j=0, so i
			// moves to 1. The next twelve columns then match in order, ending with j=12 and all
			// twelve entries added.
			int count = sourceRow.Table.Columns.Count;
			int j = 0;
			int length = ColumnNames.Length;
			while (i < count && j < length)
			{
				// Each step asks for the expected name, after alias substitution, of the next
				// column in the run.
				checkColumnName = GetAlias(aliases, ColumnNames[j]);

				// This is a prefix test, so a column named "RootIdX" would also satisfy "RootId".
				if (sourceRow.Table.Columns[i].ColumnName.StartsWith(checkColumnName))
				{
					returnColumns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
					i++;
					j++;
				}
				else
				{
					// A mismatch restarts the run from the first expected name. The source column
					// advances only if the mismatch happened at the start of a run; otherwise the
					// same column is retried as a possible start of a new run.
					if (j == 0) i++;
					j = 0;
					returnColumns.Clear();
				}
			}

			// A run cut short by the end of the table is thrown away, so only a complete, ordered
			// set of twelve counts.
			if (j != ColumnNames.Length)
			{
				returnColumns.Clear();
			}
		}

	
			// Reached when the table has twelve or fewer columns, or no complete run was found.
			// Each expected name is then mapped to its alias, or to itself, and the table is
			// trusted to carry those names.
			if (returnColumns.Count == 0)
			{
				//no aliases, assume that the table returns the same columns in the same order
				foreach (string col in ColumnNames)
				{
					returnColumns.Add(col, GetAlias(aliases, col));
				}
			}


			

			return returnColumns;
		}

		/// <summary>
		/// Returns the replacement name for columnName from the alias pairs. It returns columnName
		/// unchanged when aliases is null or holds no pair for it.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find returns the first pair whose Item1 equals the name exactly, so
				// earlier duplicates win.
				Tuple<string, string> aliasGroup = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = aliasGroup != null ? aliasGroup.Item2 : columnName;
			}

			return columnName;
		}

		/// <summary>
		/// Default constructor for vLadleWOComponents
		/// </summary>
		public vLadleWOComponents()
		{
		}

		/// <summary>
		/// Constructor for vLadleWOComponents
		/// </summary>
		/// <param name="database">connection to the database</param>
		public vLadleWOComponents(Database database)
		{
			// Only the database is stored; all fields keep their defaults and no flags are raised.
			mySQLObject = database;
		}

		/// <summary>
		/// copy constructor for vLadleWOComponents
		/// </summary>
		/// <param name="source">vLadleWOComponents to copy</param>
		public vLadleWOComponents(vLadleWOComponents source)
		{
			// The copy starts clean. The source's current values become both the live values and
			// the new snapshots, and no dirty flags are carried over, so the copy has nothing
			// pending to save.
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._RootName = source.RootName;
			this._RootName_ORIG = this._RootName;
			this._RootTypeId = source.RootTypeId;
			this._RootTypeId_ORIG = this._RootTypeId;
			this._IsActive = source.IsActive;
			this._IsActive_ORIG = this._IsActive;
			this._LocationId = source.LocationId;
			this._LocationId_ORIG = this._LocationId;
			this._RootStateId = source.RootStateId;
			this._RootStateId_ORIG = this._RootStateId;
			this._StateComments = source.StateComments;
			this._StateComments_ORIG = this._StateComments;
			this._NeedsAttention = source.NeedsAttention;
			this._NeedsAttention_ORIG = this._NeedsAttention;
			this._AttentionComments = source.AttentionComments;
			this._AttentionComments_ORIG = this._AttentionComments;
			this._SupervisorInstructions = source.SupervisorInstructions;
			this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
			this._WorkerComments = source.WorkerComments;
			this._WorkerComments_ORIG = this._WorkerComments;
			this._SlideGateLeftOpenForPreheat = source.SlideGateLeftOpenForPreheat;
			this._SlideGateLeftOpenForPreheat_ORIG = this._SlideGateLeftOpenForPreheat;

			
			// The same Database reference is shared, not a new connection.
			mySQLObject = source.mySQLObject;
		}


		/// <summary>
		/// Loads the fields from one DataRow, using ResolveColumns to find each source column. The
		/// record is left without a Database, so SelectOne and SelectMany assign mySQLObject
		/// afterwards.
		/// </summary>
		public vLadleWOComponents(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string curColumnName = "";

			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				columns.TryGetValue("RootId", out curColumnName);
				// The DataColumnCollection string indexer yields null for a name the table does
				// not have. A missing column therefore leaves the field at its default instead of
				// failing.
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					// Field<int> and Field<bool> cannot hold DBNull, so these columns must be
					// non-null in the source row. The int? fields accept DBNull as null.
					_RootId = sourceRow.Field<int>(curColumnName);
				}

				// Each snapshot is taken right after its field is read. A freshly loaded record
				// therefore shows no changes to Update(database, where), and no dirty flags are
				// raised.
				_RootId_ORIG = _RootId;
				columns.TryGetValue("RootName", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootName = sourceRow.Field<string>(curColumnName);
				}

				_RootName_ORIG = _RootName;
				columns.TryGetValue("RootTypeId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootTypeId = sourceRow.Field<int>(curColumnName);
				}

				_RootTypeId_ORIG = _RootTypeId;
				columns.TryGetValue("IsActive", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_IsActive = sourceRow.Field<bool>(curColumnName);
				}

				_IsActive_ORIG = _IsActive;
				columns.TryGetValue("LocationId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_LocationId = sourceRow.Field<int?>(curColumnName);
				}
				_LocationId_ORIG = _LocationId;
				columns.TryGetValue("RootStateId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootStateId = sourceRow.Field<int?>(curColumnName);
				}
				_RootStateId_ORIG = _RootStateId;
				columns.TryGetValue("StateComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_StateComments = sourceRow.Field<string>(curColumnName);
				}

				_StateComments_ORIG = _StateComments;
				columns.TryGetValue("NeedsAttention", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_NeedsAttention = sourceRow.Field<bool>(curColumnName);
				}

				_NeedsAttention_ORIG = _NeedsAttention;
				columns.TryGetValue("AttentionComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_AttentionComments = sourceRow.Field<string>(curColumnName);
				}

				_AttentionComments_ORIG = _AttentionComments;
				columns.TryGetValue("SupervisorInstructions", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_SupervisorInstructions = sourceRow.Field<string>(curColumnName);
				}

				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columns.TryGetValue("WorkerComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_WorkerComments = sourceRow.Field<string>(curColumnName);
				}

				_WorkerComments_ORIG = _WorkerComments;
				columns.TryGetValue("SlideGateLeftOpenForPreheat", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_SlideGateLeftOpenForPreheat = sourceRow.Field<int?>(curColumnName);
				}

				_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;				
			}
		}

		/// <summary>
		/// Same loading sequence as the DataRow constructor, but it also stores the database for
		/// the parameterless operations.
		/// </summary>
		public vLadleWOComponents(Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string curColumnName = "";

			Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

			if (columns != null)
			{
				mySQLObject = database;
				columns.TryGetValue("RootId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootId = sourceRow.Field<int>(curColumnName);
				}

				_RootId_ORIG = _RootId;
				columns.TryGetValue("RootName", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootName = sourceRow.Field<string>(curColumnName);
				}

				_RootName_ORIG = _RootName;
				columns.TryGetValue("RootTypeId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootTypeId = sourceRow.Field<int>(curColumnName);
				}

				_RootTypeId_ORIG = _RootTypeId;
				columns.TryGetValue("IsActive", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_IsActive = sourceRow.Field<bool>(curColumnName);
				}

				_IsActive_ORIG = _IsActive;
				columns.TryGetValue("LocationId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_LocationId = sourceRow.Field<int?>(curColumnName);
				}

				_LocationId_ORIG = _LocationId;
				columns.TryGetValue("RootStateId", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_RootStateId = sourceRow.Field<int?>(curColumnName);
				}

				_RootStateId_ORIG = _RootStateId;
				columns.TryGetValue("StateComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_StateComments = sourceRow.Field<string>(curColumnName);
				}

				_StateComments_ORIG = _StateComments;
				columns.TryGetValue("NeedsAttention", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_NeedsAttention = sourceRow.Field<bool>(curColumnName);
				}

				_NeedsAttention_ORIG = _NeedsAttention;
				columns.TryGetValue("AttentionComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_AttentionComments = sourceRow.Field<string>(curColumnName);
				}

				_AttentionComments_ORIG = _AttentionComments;
				columns.TryGetValue("SupervisorInstructions", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_SupervisorInstructions = sourceRow.Field<string>(curColumnName);
				}

				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columns.TryGetValue("WorkerComments", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_WorkerComments = sourceRow.Field<string>(curColumnName);
				}

				_WorkerComments_ORIG = _WorkerComments;
				columns.TryGetValue("SlideGateLeftOpenForPreheat", out curColumnName);
				if (sourceRow.Table.Columns[curColumnName] != null)
				{
					_SlideGateLeftOpenForPreheat = sourceRow.Field<int?>(curColumnName);
				}

				_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;				
			}
		}

		/// <summary>
		/// Returns only the first row of an unfiltered, unordered SELECT, or null when the table is
		/// empty. Which row comes first is left to the database.
		/// </summary>
		public static vLadleWOComponents SelectOne(Database database)
		{
			vLadleWOComponents retData = null;
			string SQLcmd = "SELECT * FROM vLadleWOComponents";

			System.Data.DataTable dt = database.ExecuteSelect(SQLcmd);

			if (dt.Rows.Count > 0)
			{
				retData = new vLadleWOComponents(dt.Rows[0]);
				retData.mySQLObject = database;
			}

			return retData;
		}

		public static void SelectMax()
		{
		}

		/// <summary>
		/// Example: where "IsActive = 1", orderBy "RootName" and rowCount 5 produce "SELECT TOP 5 *
		/// FROM vLadleWOComponents WHERE IsActive = 1 ORDER BY RootName". The where and orderBy
		/// texts are inserted verbatim, without their keywords.
		/// </summary>
		public static List<vLadleWOComponents> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vLadleWOComponents> retData = new List<vLadleWOComponents>();
			string SQLcmd = "";

			// A rowCount of zero or less means no TOP limit.
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					SQLcmd = String.Format("SELECT TOP {0} * FROM vLadleWOComponents WHERE {1}", rowCount, where);
				}
				else
				{
					SQLcmd = String.Format("SELECT TOP {0} * FROM vLadleWOComponents", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					SQLcmd = String.Format("SELECT * FROM vLadleWOComponents WHERE {0}", where);
				}
				else
				{
					SQLcmd = String.Format("SELECT * FROM vLadleWOComponents");
				}
			}

			if (orderBy.Length > 0)
			{
				SQLcmd = SQLcmd + String.Format(" ORDER BY {0}", orderBy);
			}

			System.Data.DataTable dt = database.ExecuteSelect(SQLcmd);

			foreach (DataRow row in dt.Rows)
			{
				// Each row is loaded without aliases, so the table's own column names must match
				// ColumnNames. Each record then receives the database used for the query.
				vLadleWOComponents yvLadleWOComponents = new vLadleWOComponents(row);
				yvLadleWOComponents.mySQLObject = database;
				retData.Add(yvLadleWOComponents);
			}

			return retData;
		}

		/// <summary>
		/// Builds the column and value lists from the dirty flags only. Example: after setting
		/// RootId = 7 and IsActive = true, the result is "INSERT INTO
		/// vLadleWOComponents(RootId,IsActive) VALUES (7,1)".
		/// </summary>
		public string CreateInsert()
		{
			string InsertCmd = "INSERT INTO vLadleWOComponents";
			string col = "(";
			string values = " VALUES (";

			string comma = "";

			

			if (RootIdDirty)
			{
				
				col = col + String.Format("{0}RootId", comma);
				values = values + String.Format("{0}{1}", comma, _RootId);
				comma = ",";
			}

			if (RootNameDirty)
			{
				
				col = col + String.Format("{0}RootName", comma);
				
				string _value = RootName;
				// Single quotes are doubled so that a value such as "A'B" is sent as the literal
				// 'A''B'.
				_value = _value.Replace("'", "''");

				values = values + String.Format("{0}'{1}'", comma, _value);
				comma = ",";
			}

			if (RootTypeIdDirty)
			{
				
				col = col + String.Format("{0}RootTypeId", comma);
				values = values + String.Format("{0}{1}", comma, _RootTypeId);
				comma = ",";
			}

			if (IsActiveDirty)
			{
				
				col = col + String.Format("{0}IsActive", comma);
				// Booleans are written as 1 or 0, not as true or false.
				values = values + String.Format("{0}{1}", comma, (_IsActive ? 1 : 0));
				comma = ",";
			}

			if (LocationIdDirty)
			{
				
				col = col + String.Format("{0}LocationId", comma);
				// A null nullable int is written as the bare keyword null, not as text.
				if (_LocationId == null)
				{
					values = values + String.Format("{0}null", comma);
				}
				else
				{
					values = values + String.Format("{0}{1}", comma, _LocationId);
				}
				comma = ",";
			}

			if (RootStateIdDirty)
			{
				
				col = col + String.Format("{0}RootStateId", comma);
				if (_RootStateId == null)
				{
					values = values + String.Format("{0}null", comma);
				}
				else
				{
					values = values + String.Format("{0}{1}", comma, _RootStateId);
				}
				comma = ",";
			}

			if (StateCommentsDirty)
			{
				
				col = col + String.Format("{0}StateComments", comma);
				
				string _value = StateComments;
				// The null-conditional Replace keeps a null comment null, which is then written as
				// SQL null rather than as quoted text.
				_value = _value?.Replace("'", "''");

				values = values + (_value == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _value));
				comma = ",";
			}

			if (NeedsAttentionDirty)
			{
				
				col = col + String.Format("{0}NeedsAttention", comma);
				values = values + String.Format("{0}{1}", comma, (_NeedsAttention ? 1 : 0));
				comma = ",";
			}

			if (AttentionCommentsDirty)
			{
				
				col = col + String.Format("{0}AttentionComments", comma);
				
				string _value = AttentionComments;
				_value = _value?.Replace("'", "''");

				values = values + (_value == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _value));
				comma = ",";
			}

			if (SupervisorInstructionsDirty)
			{
				
				col = col + String.Format("{0}SupervisorInstructions", comma);
				
				string _value = SupervisorInstructions;
				_value = _value?.Replace("'", "''");

				values = values + (_value == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _value));
				comma = ",";
			}

			if (WorkerCommentsDirty)
			{
				
				col = col + String.Format("{0}WorkerComments", comma);
				
				string _value = WorkerComments;
				_value = _value?.Replace("'", "''");

				values = values + (_value == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _value));
				comma = ",";
			}

			if (SlideGateLeftOpenForPreheatDirty)
			{
				
				col = col + String.Format("{0}SlideGateLeftOpenForPreheat", comma);
				if (_SlideGateLeftOpenForPreheat == null)
				{
					values = values + String.Format("{0}null", comma);
				}
				else
				{
					values = values + String.Format("{0}{1}", comma, _SlideGateLeftOpenForPreheat);
				}
				comma = ",";
			}

			InsertCmd = InsertCmd + col + ")";
			InsertCmd = InsertCmd + values + ")";

			// The comma is only set once a column is added. A record with no dirty columns
			// therefore yields an empty string, and Insert then skips the database call.
			return comma.Length > 0 ? InsertCmd : "";
		}

		/// <summary>
		/// Runs CreateInsert on the given database and returns its InsertResults, or null when
		/// there was nothing to insert. Only when RowCount is above zero do the flags clear and the
		/// snapshots advance, so a failed insert keeps all pending changes.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults retData = null;
			string InsertCmd = this.CreateInsert();

			if (InsertCmd.Length > 0)
			{
				retData = database.ExecuteInsert(InsertCmd);
				if ((retData != null) && (retData.RowCount > 0))
				{
					dirty = false;

					RootIdDirty = false;
					RootNameDirty = false;
					RootTypeIdDirty = false;
					IsActiveDirty = false;
					LocationIdDirty = false;
					RootStateIdDirty = false;
					StateCommentsDirty = false;
					NeedsAttentionDirty = false;
					AttentionCommentsDirty = false;
					SupervisorInstructionsDirty = false;
					WorkerCommentsDirty = false;
					SlideGateLeftOpenForPreheatDirty = false;				
					_RootId_ORIG = _RootId;
					_RootName_ORIG = _RootName;
					_RootTypeId_ORIG = _RootTypeId;
					_IsActive_ORIG = _IsActive;
					_LocationId_ORIG = _LocationId;
					_RootStateId_ORIG = _RootStateId;
					_StateComments_ORIG = _StateComments;
					_NeedsAttention_ORIG = _NeedsAttention;
					_AttentionComments_ORIG = _AttentionComments;
					_SupervisorInstructions_ORIG = _SupervisorInstructions;
					_WorkerComments_ORIG = _WorkerComments;
					_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
				}
			}
			return retData;
		}

		/// <summary>
		/// Uses the stored database, throwing when none is set.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults retData = null;
			if (mySQLObject != null)
			{
				retData = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retData;
		}

		/// <summary>
		/// Builds "UPDATE vLadleWOComponents SET …" from the dirty columns, with no WHERE clause.
		/// It returns an empty string when the record is not dirty or no single column flag is
		/// raised.
		/// </summary>
		public string CreateUpdate()
		{
			String SQLcmd = "";
			if (dirty)
			{
				// The record-wide flag is lowered first and raised again by each dirty column. A
				// record marked dirty with no column flags therefore ends up clean, and the
				// command is blanked below.
				dirty = false;

				String comma = "";
				String col = "";
				

				SQLcmd = "UPDATE vLadleWOComponents SET ";
				

				if (RootIdDirty)
				{
					dirty = true;					
					
					col = String.Format("{0}RootId = {1}", comma, _RootId);
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (RootNameDirty)
				{
					dirty = true;
					
					// A RootName still equal to Constants.UNDEFINEDSTRING is written as NULL
					// instead of as that marker text.
					if (this._RootName == Constants.UNDEFINEDSTRING)
					{
						col = String.Format("{0}RootName = NULL", comma, _RootName);
					}
					else
					{
						
						string _value = RootName;
						_value = _value.Replace("'", "''");

						col = String.Format("{0}RootName = '{1}'", comma, _value);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (RootTypeIdDirty)
				{
					dirty = true;					
					
					col = String.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (IsActiveDirty)
				{
					dirty = true;					
					
					col = String.Format("{0}IsActive = {1}", comma, (_IsActive ? 1 : 0));
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (LocationIdDirty)
				{
					dirty = true;					
					
					if(_LocationId == null)
					{
						col = String.Format("{0}LocationId = NULL", comma, _LocationId);
					}
					else
					{
						col = String.Format("{0}LocationId = {1}", comma, _LocationId);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (RootStateIdDirty)
				{
					dirty = true;					
					
					if(_RootStateId == null)
					{
						col = String.Format("{0}RootStateId = NULL", comma, _RootStateId);
					}
					else
					{
						col = String.Format("{0}RootStateId = {1}", comma, _RootStateId);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (StateCommentsDirty)
				{
					dirty = true;
					
					// A null comment is written as NULL. Otherwise quotes are doubled and the text
					// is sent quoted.
					if (this._StateComments == null)
					{
						col = String.Format("{0}StateComments = NULL", comma, _StateComments);
					}
					else
					{
						
						string _value = StateComments;
						_value = _value.Replace("'", "''");

						col = String.Format("{0}StateComments = '{1}'", comma, _value);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (NeedsAttentionDirty)
				{
					dirty = true;					
					
					col = String.Format("{0}NeedsAttention = {1}", comma, (_NeedsAttention ? 1 : 0));
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (AttentionCommentsDirty)
				{
					dirty = true;
					
					if (this._AttentionComments == null)
					{
						col = String.Format("{0}AttentionComments = NULL", comma, _AttentionComments);
					}
					else
					{
						
						string _value = AttentionComments;
						_value = _value.Replace("'", "''");

						col = String.Format("{0}AttentionComments = '{1}'", comma, _value);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (SupervisorInstructionsDirty)
				{
					dirty = true;
					
					if (this._SupervisorInstructions == null)
					{
						col = String.Format("{0}SupervisorInstructions = NULL", comma, _SupervisorInstructions);
					}
					else
					{
						
						string _value = SupervisorInstructions;
						_value = _value.Replace("'", "''");

						col = String.Format("{0}SupervisorInstructions = '{1}'", comma, _value);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (WorkerCommentsDirty)
				{
					dirty = true;
					
					if (this._WorkerComments == null)
					{
						col = String.Format("{0}WorkerComments = NULL", comma, _WorkerComments);
					}
					else
					{
						
						string _value = WorkerComments;
						_value = _value.Replace("'", "''");

						col = String.Format("{0}WorkerComments = '{1}'", comma, _value);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}

				if (SlideGateLeftOpenForPreheatDirty)
				{
					dirty = true;					
					
					if(_SlideGateLeftOpenForPreheat == null)
					{
						col = String.Format("{0}SlideGateLeftOpenForPreheat = NULL", comma, _SlideGateLeftOpenForPreheat);
					}
					else
					{
						col = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", comma, _SlideGateLeftOpenForPreheat);
					}
					
					comma = ",";
	
					SQLcmd = SQLcmd + col;
				}
			}

			// A non-dirty record throws away the "UPDATE … SET " prefix, so callers see an empty
			// string.
			if (!dirty)
			{
				SQLcmd = "";
			}
						
			return SQLcmd;
		}

		/// <summary>
		/// Sends the CreateUpdate command, which carries no WHERE clause, so it applies to every
		/// row of vLadleWOComponents. On success it advances the snapshots and clears the flags.
		/// </summary>
		public bool UpdateNoWhereClause(Database database)
		{
			// Starts true so that a record with nothing to send reports success without touching
			// the database.
			bool retVal = true;
			string UpdateCmd = CreateUpdate();

			if (UpdateCmd.Length > 0)
			{
				// Success means at least one row was reported as affected; zero leaves every flag
				// and snapshot as it was.
				retVal = (database.ExecuteUpdate(UpdateCmd) > 0);
				if(retVal)
				{
					dirty = false;
					
					RootIdDirty = false;
					RootNameDirty = false;
					RootTypeIdDirty = false;
					IsActiveDirty = false;
					LocationIdDirty = false;
					RootStateIdDirty = false;
					StateCommentsDirty = false;
					NeedsAttentionDirty = false;
					AttentionCommentsDirty = false;
					SupervisorInstructionsDirty = false;
					WorkerCommentsDirty = false;
					SlideGateLeftOpenForPreheatDirty = false;
					_RootId_ORIG = _RootId;
					_RootName_ORIG = _RootName;
					_RootTypeId_ORIG = _RootTypeId;
					_IsActive_ORIG = _IsActive;
					_LocationId_ORIG = _LocationId;
					_RootStateId_ORIG = _RootStateId;
					_StateComments_ORIG = _StateComments;
					_NeedsAttention_ORIG = _NeedsAttention;
					_AttentionComments_ORIG = _AttentionComments;
					_SupervisorInstructions_ORIG = _SupervisorInstructions;
					_WorkerComments_ORIG = _WorkerComments;
					_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Uses the stored database, throwing when none is set.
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

		/// <summary>
		/// Unlike CreateUpdate, this picks columns by comparing each live value with its _ORIG
		/// snapshot, so values loaded and then set back to the same value are not sent.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool retVal = true;


			String comma = "";
			String col = "";
			

			String SQLcmd = "UPDATE vLadleWOComponents SET ";
			

			// An int compared with an int snapshot. Example: RootId loaded as 4 and set to 9 gives
			// "UPDATE vLadleWOComponents SET RootId = 9 " followed by the where text.
			if (_RootId != _RootId_ORIG)
			{
				
				col = String.Format("{0}RootId = {1}", comma, _RootId);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_RootName != _RootName_ORIG)
			{
				
				
				string _value = RootName;
				_value = _value.Replace("'", "''");

				col = String.Format("{0}RootName = '{1}'", comma, _value);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_RootTypeId != _RootTypeId_ORIG)
			{
				
				col = String.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_IsActive != _IsActive_ORIG)
			{
				
				col = String.Format("{0}IsActive = {1}", comma, (_IsActive ? 1 : 0));
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			// Lifted comparison on int?: null against null counts as unchanged, and null against a
			// number counts as changed.
			if (_LocationId != _LocationId_ORIG)
			{
				
				if (_LocationId == null)
				{
					col = String.Format("{0}LocationId = NULL", comma);
				}
				else
				{
					col = String.Format("{0}LocationId = {1}", comma, _LocationId);
				}
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_RootStateId != _RootStateId_ORIG)
			{
				
				if (_RootStateId == null)
				{
					col = String.Format("{0}RootStateId = NULL", comma);
				}
				else
				{
					col = String.Format("{0}RootStateId = {1}", comma, _RootStateId);
				}
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			// String != compares contents, so a new string equal in text to the snapshot is not
			// sent.
			if (_StateComments != _StateComments_ORIG)
			{
				
				string _value = StateComments;
				_value = _value?.Replace("'", "''");

				col = _value == null ? String.Format("{0}StateComments = NULL", comma) : String.Format("{0}StateComments = '{1}'", comma, _value);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_NeedsAttention != _NeedsAttention_ORIG)
			{
				
				col = String.Format("{0}NeedsAttention = {1}", comma, (_NeedsAttention ? 1 : 0));
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_AttentionComments != _AttentionComments_ORIG)
			{
				
				string _value = AttentionComments;
				_value = _value?.Replace("'", "''");

				col = _value == null ? String.Format("{0}AttentionComments = NULL", comma) : String.Format("{0}AttentionComments = '{1}'", comma, _value);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_SupervisorInstructions != _SupervisorInstructions_ORIG)
			{
				
				string _value = SupervisorInstructions;
				_value = _value?.Replace("'", "''");

				col = _value == null ? String.Format("{0}SupervisorInstructions = NULL", comma) : String.Format("{0}SupervisorInstructions = '{1}'", comma, _value);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_WorkerComments != _WorkerComments_ORIG)
			{
				
				string _value = WorkerComments;
				_value = _value?.Replace("'", "''");

				col = _value == null ? String.Format("{0}WorkerComments = NULL", comma) : String.Format("{0}WorkerComments = '{1}'", comma, _value);
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}

			if (_SlideGateLeftOpenForPreheat != _SlideGateLeftOpenForPreheat_ORIG)
			{
				
				if (_SlideGateLeftOpenForPreheat == null)
				{
					col = String.Format("{0}SlideGateLeftOpenForPreheat = NULL", comma);
				}
				else
				{
					col = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", comma, _SlideGateLeftOpenForPreheat);
				}
				
				comma = ",";
	
				SQLcmd = SQLcmd + col;
			}
			
			// Only a space is added before the where text. The caller must supply the WHERE
			// keyword itself, for example "WHERE RootId = 9".
			SQLcmd = SQLcmd + " ";
			SQLcmd = SQLcmd + where;

			// With no changed columns, the database is not called and the method returns true.
			if (comma.Length > 0)
			{
				retVal = (database.ExecuteUpdate(SQLcmd) > 0);
			}

			// The snapshots and dirty flags are left unchanged even after a successful update, so
			// a second call sends the same columns again.
			return retVal;
		}

		/// <summary>
		/// Counts the rows in vLadleWOComponents. An empty table gets an Insert; otherwise
		/// UpdateNoWhereClause writes the dirty columns to every existing row.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
			InsertResults retData = null;
			bool bInsert = true;
			string SQLcmd = String.Format("SELECT COUNT(*) FROM vLadleWOComponents ");

			System.Data.DataTable dt = database.ExecuteSelect(SQLcmd);

			if (dt.Rows.Count > 0)
			{
				// The first cell of the COUNT(*) result decides the branch. A result with no rows
				// keeps the default of inserting.
				bInsert = System.Convert.ToInt32(dt.Rows[0][0]) == 0;
			}

			if (bInsert)
			{
				retData = Insert(database);
				retData?.IdentityValid();
				if ((retData != null) && (retData.RowCount > 0))
				{
					dirty = false;				
				}
			}
			else
			{
				// The update path has no InsertResults of its own, so one is built with 1 on
				// success and 0 on failure. An update with nothing to send counts as success.
				if (UpdateNoWhereClause(database))
				{
					retData = new InsertResults(1);
					dirty = false;				
				}
				else
				{
					retData = new InsertResults(0);
				}
			}
			
			return retData;
		}

		/// <summary>
		/// Uses the stored database, throwing when none is set.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults retData = null;
			if (mySQLObject != null)
			{
				retData = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retData;
		}

		/// <summary>
		/// The local where starts empty and nothing here changes it. The length check therefore
		/// throws, and the return line is not reached.
		/// </summary>
		public string CreateDelete()
		{
			string DeleteCmd = "DELETE FROM vLadleWOComponents ";

			string where = "";
			
			if (where.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return DeleteCmd;
		}

		/// <summary>
		/// Relies on CreateDelete, so the exception raised there passes straight to the caller
		/// before any database call.
		/// </summary>
		public bool DeleteNoWhereClause(Database database)
		{
			bool retVal = true;
			string DeleteCmd = CreateDelete();

			if (DeleteCmd.Length > 0)
			{
				retVal = (database.ExecuteDelete(DeleteCmd) > 0);
			}

			return retVal;
		}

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

		/// <summary>
		/// Deletes by a caller-supplied condition that is inserted after WHERE verbatim. Example:
		/// "RootId = 9" gives "DELETE FROM vLadleWOComponents WHERE RootId = 9". It returns true
		/// only when at least one row was removed.
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool retVal = true;
			string DeleteCmd = String.Format("DELETE FROM vLadleWOComponents WHERE {0}", where);

			// The command always contains the fixed prefix, so this branch always runs.
			if (DeleteCmd.Length > 0)
			{
				retVal = (database.ExecuteDelete(DeleteCmd) > 0);
			}

			return retVal;
		}

		/// <summary>
		/// Ignores the record's own field values. It only supplies the stored database to the
		/// static Delete and throws when none is set.
		/// </summary>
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
