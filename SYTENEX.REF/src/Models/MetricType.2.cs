/*
 * Maps rows of the MetricType table to objects and writes changes back as SQL text built by string
 * formatting. Each of the five columns has a current value, an _ORIG snapshot and a per-column
 * change flag. Property setters raise the flags. The DataRow constructors, Insert and Update set
 * the snapshots, so later statements carry only changed columns. SelectOne, SelectMax and
 * SelectMany build objects through ResolveColumns and GetAlias and attach the Database. The
 * parameterless Insert, Update, InsertOrUpdate and Delete reuse that Database and throw when none
 * was attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class MetricType
	{
		// For tracking changes
		private bool dirty = false;
		private bool markForDelete= false;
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
		// For tracking database connectivity
		private Database mySQLObject;
		
		// Column names		
		private string[] ColumnNames = new string[]{ 					
					"MetricTypeId",
					"RootTypeId",
					"MetricTypeName",
					"ProjectedAmountPerSourceEvent",
					"CalculationCode" 					
					}; 		private int _MetricTypeId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Every column keeps a current value, an _ORIG copy of the value last loaded or written,
		/// and a flag raised by its setter. CreateInsert and CreateUpdate read the flags, while
		/// Update(database, where) compares current values against _ORIG instead.
		/// </summary>
		private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
		private bool MetricTypeIdDirty = false;		private int _RootTypeId = Constants.UNDEFINEDINT;
		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
		private bool RootTypeIdDirty = false;		private string _MetricTypeName = Constants.UNDEFINEDSTRING;
		private string _MetricTypeName_ORIG = Constants.UNDEFINEDSTRING;
		/// <summary>
		/// The MaxLength constants carry the same figures that the MetricTypeName and
		/// CalculationCode setters pass to Left.
		/// </summary>
		private bool MetricTypeNameDirty = false;		public static readonly int MetricTypeNameMaxLength = 50;
		private decimal? _ProjectedAmountPerSourceEvent = null;
		private decimal? _ProjectedAmountPerSourceEvent_ORIG = null;
		private bool ProjectedAmountPerSourceEventDirty = false;		private string _CalculationCode = Constants.UNDEFINEDSTRING;
		private string _CalculationCode_ORIG = Constants.UNDEFINEDSTRING;
		private bool CalculationCodeDirty = false;		public static readonly int CalculationCodeMaxLength = 1;

		
// Public properties
		public int MetricTypeId
		{
			get
			{
				return _MetricTypeId;
			}
			set
			{
				_MetricTypeId = value;
				// The flags are raised on every assignment without comparing old and new values,
				// so assigning any property puts that column into the next CreateInsert or
				// CreateUpdate.
				dirty=true;
				MetricTypeIdDirty = true;
			}
		}
		public int RootTypeId
		{
			get
			{
				return _RootTypeId;
			}
			set
			{
				_RootTypeId = value;
				dirty=true;
				RootTypeIdDirty = true;
			}
		}
		public string MetricTypeName
		{
			get
			{
				return _MetricTypeName;
			}
			set
			{
				// Left is called with 50, the figure in MetricTypeNameMaxLength. A name loaded
				// from a database null stays null, and the SQL builders write it as null.
				_MetricTypeName = value.Left(50);
				dirty=true;
				MetricTypeNameDirty = true;
			}
		}
		public decimal? ProjectedAmountPerSourceEvent
		{
			get
			{
				return _ProjectedAmountPerSourceEvent;
			}
			set
			{
				_ProjectedAmountPerSourceEvent = value;
				dirty=true;
				ProjectedAmountPerSourceEventDirty = true;
			}
		}
		public string CalculationCode
		{
			get
			{
				return _CalculationCode;
			}
			set
			{
				_CalculationCode = value.Left(1);
				dirty=true;
				CalculationCodeDirty = true;
			}
		}
		
		/// <summary>
		/// Discards unsaved edits by copying each _ORIG snapshot back and clearing every flag. The
		/// attached Database is kept, so the object can still be saved afterwards.
		/// </summary>
		public  void ResetRecord()
		{
			_MetricTypeId = _MetricTypeId_ORIG;
			MetricTypeIdDirty = false;
			_RootTypeId = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			_MetricTypeName = _MetricTypeName_ORIG;
			MetricTypeNameDirty = false;
			_ProjectedAmountPerSourceEvent = _ProjectedAmountPerSourceEvent_ORIG;
			ProjectedAmountPerSourceEventDirty = false;
			_CalculationCode = _CalculationCode_ORIG;
			CalculationCodeDirty = false;

			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// Maps each class column name to the column name used in sourceRow. When the table has
		/// more than five columns, it looks for five adjacent source columns whose names begin with
		/// the aliased class names in class order. For example, columns X, MetricTypeId,
		/// RootTypeId, MetricTypeName, ProjectedAmountPerSourceEvent, CalculationCode, Y move i
		/// past X and then produce five matches. In every other case each name maps to its alias or
		/// to itself.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string sourceColumnName = "";
			Dictionary<string, string> d = new Dictionary<string, string>();
			// Sometimes there are extra columns, and they aren't in the right order either.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int i = 0;
				int iMax = sourceRow.Table.Columns.Count;
				int j = 0;
				int jMax = ColumnNames.Length;
				while (i < iMax && j < jMax)
				{
					sourceColumnName = GetAlias(aliases, ColumnNames[j]);
					// This is a prefix test, so a column named MetricTypeId1 also satisfies
					// MetricTypeId.
					if (sourceRow.Table.Columns[i].ColumnName.StartsWith(sourceColumnName))
					{
						// match
						d.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					}
					else
					{
						// Miss.
						if (j == 0) i++;
						// After a partial run breaks, i is left where it is, so the breaking
						// column is retried as a possible first name. Only a miss on the first
						// name moves i forward. For MetricTypeId, Other, MetricTypeId, the break
						// at Other resets j; Other then misses MetricTypeId, and i moves to the
						// second MetricTypeId.
						j = 0;
						d.Clear();
					}
				}
				// j reaches five only after a complete run. If the source columns run out mid-run,
				// the partial map is thrown away.
				if (j != jMax)
				{
					// This means we didn't find all the columns, but we went to the end of the source Columns list
					d.Clear();
				}
			}
			if (d.Count == 0)
			{
				// ok we either didn't need to resolve columns (the count is the same or the source is less), or
				// we didn't find all the proper columns, so just use the names as they appear in the source in the order of this class.
				foreach (string item in ColumnNames)
				{
					// Names that sourceRow lacks are still mapped here. The constructors skip them
					// because Columns[name] returns null.
					d.Add(item, GetAlias(aliases, item));
				}
			}
			return d;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName under ordinal,
		/// case-sensitive string equality. The name comes back unchanged when aliases is null or
		/// has no match. With the alias pair (MetricTypeName, Name), the call returns Name.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if(aliases != null)
			{
				var item = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = item != null ? item.Item2 : columnName;
			}
			return columnName;
		}



		//Constructors
		public MetricType()
		{
		}
		
		/// <summary>
		/// Binds only the Database. No fields are loaded and no flags are set, so CreateInsert
		/// returns an empty string until a property is assigned.
		/// </summary>
		public MetricType(Database database )
		{
			this.mySQLObject = database;
		}
		
		/// <summary>
		/// Copies source's current values into both the current and the _ORIG fields. Pending edits
		/// in source therefore become the baseline here, and every flag starts false. The Database
		/// reference is shared with source.
		/// </summary>
		public MetricType( MetricType source )
		{ 
			_MetricTypeId = source.MetricTypeId;
			_MetricTypeId_ORIG = _MetricTypeId;
			
			_RootTypeId = source.RootTypeId;
			_RootTypeId_ORIG = _RootTypeId;
			
			_MetricTypeName = source.MetricTypeName;
			_MetricTypeName_ORIG = _MetricTypeName;
			
			_ProjectedAmountPerSourceEvent = source.ProjectedAmountPerSourceEvent;
			_ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
			
			_CalculationCode = source.CalculationCode;
			_CalculationCode_ORIG = _CalculationCode;

			this.mySQLObject = source.mySQLObject;
		}

		

		/// <summary>
		/// Reads each mapped column that exists in sourceRow; a missing column leaves its field at
		/// the initial value. Each _ORIG is set after the read, so a freshly loaded record has no
		/// flags set, and CreateUpdate returns empty until a property is assigned.
		/// </summary>
		public MetricType( DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumnName="";
			Dictionary<string, string> d = ResolveColumns(sourceRow, aliases);
			if (d != null)
			{
				
				if(d.TryGetValue("MetricTypeId", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						// Field<Int32> throws when the column holds a database null, because Int32
						// cannot hold null. The String and Decimal? reads yield null in that case
						// instead.
						_MetricTypeId = sourceRow.Field<Int32>(sourceColumnName);
					}
				}
				_MetricTypeId_ORIG = _MetricTypeId;
				
				if(d.TryGetValue("RootTypeId", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_RootTypeId = sourceRow.Field<Int32>(sourceColumnName);
					}
				}
				_RootTypeId_ORIG = _RootTypeId;
				
				if(d.TryGetValue("MetricTypeName", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_MetricTypeName = sourceRow.Field<String>(sourceColumnName);
					}
				}
				_MetricTypeName_ORIG = _MetricTypeName;
				
				if(d.TryGetValue("ProjectedAmountPerSourceEvent", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_ProjectedAmountPerSourceEvent = sourceRow.Field<Decimal?>(sourceColumnName);
					}
				}
				_ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
				
				if(d.TryGetValue("CalculationCode", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_CalculationCode = sourceRow.Field<String>(sourceColumnName);
					}
				}
				_CalculationCode_ORIG = _CalculationCode;
			}
		}
		
		public MetricType( Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumnName="";
			Dictionary<string, string> d = ResolveColumns(sourceRow, aliases);
			if (d != null)
			{
				this.mySQLObject = database;
				if(d.TryGetValue("MetricTypeId", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_MetricTypeId = sourceRow.Field<Int32>(sourceColumnName);
					}
				}
				_MetricTypeId_ORIG = _MetricTypeId;
				
				if(d.TryGetValue("RootTypeId", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_RootTypeId = sourceRow.Field<Int32>(sourceColumnName);
					}
				}
				_RootTypeId_ORIG = _RootTypeId;
				
				if(d.TryGetValue("MetricTypeName", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_MetricTypeName = sourceRow.Field<String>(sourceColumnName);
					}
				}
				_MetricTypeName_ORIG = _MetricTypeName;
				
				if(d.TryGetValue("ProjectedAmountPerSourceEvent", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_ProjectedAmountPerSourceEvent = sourceRow.Field<Decimal?>(sourceColumnName);
					}
				}
				_ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
				
				if(d.TryGetValue("CalculationCode", out sourceColumnName))
				{
					if(sourceRow.Table.Columns[sourceColumnName] != null)
					{
						_CalculationCode = sourceRow.Field<String>(sourceColumnName);
					}
				}
				_CalculationCode_ORIG = _CalculationCode;
			}
		}
		
		
		
		/// <summary>
		/// Returns the first row with this id, bound to database, or null when no row matches.
		/// </summary>
		public static MetricType SelectOne(Database database, int MetricTypeId)
		{
			MetricType row = null;

			string sql = "SELECT * FROM MetricType WHERE ";
			
			sql += string.Format("MetricTypeId = {0}", MetricTypeId);
			
			DataTable resultTable = database.ExecuteSelect(sql);
			
			if (resultTable.Rows.Count > 0)
			{
				row = new MetricType(resultTable.Rows[0]);
				row.mySQLObject = database;
			}
			return row;
		}

		public static MetricType SelectMax(Database database)
		{
			MetricType row = null;

			string sql = "SELECT * FROM MetricType WHERE MetricTypeId = (SELECT MAX(MetricTypeId) FROM MetricType) ";
			
			DataTable resultTable = database.ExecuteSelect(sql);
			if (resultTable.Rows.Count > 0)
			{
				row = new MetricType(resultTable.Rows[0]);
				row.mySQLObject = database;
			}
			return row;
		}

		/// <summary>
		/// where and orderBy are pasted in as given, without their keywords, and must not be null
		/// because their Length is read; an empty string omits them. A rowCount above zero adds
		/// TOP. For example, where RootTypeId = 3, orderBy MetricTypeName and rowCount 10 give
		/// SELECT TOP 10 * FROM MetricType WHERE RootTypeId = 3 ORDER BY MetricTypeName.
		/// </summary>
		public static List<MetricType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<MetricType> rows = new List<MetricType>();
			string sql = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sql = string.Format("SELECT TOP {0} * FROM MetricType WHERE {1}", rowCount, where);
				}
				else
				{
					sql = string.Format("SELECT TOP {0} * FROM MetricType", rowCount); ;
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sql = string.Format("SELECT * FROM MetricType WHERE {0}", where);
				}
				else
				{
					sql = string.Format("SELECT * FROM MetricType"); 
				}
			}
			if (orderBy.Length > 0)
			{
				sql += string.Format(" ORDER BY {0}", orderBy); ;
			}

			DataTable resultTable = database.ExecuteSelect(sql);
			foreach (DataRow row in resultTable.Rows)
			{
				MetricType newData = new MetricType(row);
				newData.mySQLObject = database;
				rows.Add(newData);
			}
			return rows;
		}
		
		
		

		public static Dictionary<int, MetricType> SelectManyDictionary(Database database, string where="", string orderBy="", int rowCount=0)
		{
			List<MetricType> rows = SelectMany(database, where, orderBy, rowCount);   
			// ToDictionary throws ArgumentException if two rows share a MetricTypeId.
			return rows.ToDictionary(z => z.MetricTypeId, z => z);
		}
		
		/// <summary>
		/// Builds an INSERT that lists only flagged columns. Strings are single-quoted with
		/// embedded quotes doubled, and the decimal is written in invariant culture. With only
		/// RootTypeId 7 and MetricTypeName O'Neil set, the result is INSERT INTO
		/// MetricType(RootTypeId,MetricTypeName) VALUES (7,'O''Neil'). If no flag is set, delimiter
		/// stays empty and an empty string is returned.
		/// </summary>
		public string CreateInsert()
		{
			string retVal = string.Format("INSERT INTO MetricType");
			string fieldNames = "(";
			string values = " VALUES (";

			string delimiter = "";
			if (MetricTypeIdDirty)
			{
				fieldNames += string.Format("{0}MetricTypeId", delimiter);
				values += string.Format("{0}{1}", delimiter, _MetricTypeId);
				delimiter = ",";
			}

			if (RootTypeIdDirty)
			{
				fieldNames += string.Format("{0}RootTypeId", delimiter);
				values += string.Format("{0}{1}", delimiter, _RootTypeId);
				delimiter = ",";
			}

			if (MetricTypeNameDirty)
			{
				fieldNames += string.Format("{0}MetricTypeName", delimiter);
				string tempValue = MetricTypeName;
				tempValue = tempValue?.Replace("'", "''");
				values += tempValue == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempValue);
				delimiter = ",";
			}

			if (ProjectedAmountPerSourceEventDirty)
            {
                fieldNames += $"{delimiter}ProjectedAmountPerSourceEvent";
                if (_ProjectedAmountPerSourceEvent is null)
                {
                    values += $"{delimiter}null";
                }
                else
                {
                    values += $"{delimiter}{_ProjectedAmountPerSourceEvent.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
                }
                delimiter = ",";
            }

			if (CalculationCodeDirty)
			{
				fieldNames += string.Format("{0}CalculationCode", delimiter);
				string tempValue = CalculationCode;
				tempValue = tempValue?.Replace("'", "''");
				values += tempValue == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempValue);
				delimiter = ",";
			}



			retVal += fieldNames + ")";
			retVal += values + ")";
			return delimiter.Length > 0 ? retVal : "";
		}
		
		/// <summary>
		/// Returns null when nothing is flagged. Flags clear and the current values become the
		/// _ORIG baseline only when RowCount is above zero, so a failed insert can be retried.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults insertResults = null;
			string sql = CreateInsert();
			if (sql.Length > 0)
			{
				insertResults = database.ExecuteInsert(sql);
				if (insertResults != null)
				{
					if (insertResults.RowCount > 0)
					{
						dirty = false;
						MetricTypeIdDirty = false;
						RootTypeIdDirty = false;
						MetricTypeNameDirty = false;
						ProjectedAmountPerSourceEventDirty = false;
						CalculationCodeDirty = false;
						_MetricTypeId_ORIG = _MetricTypeId;
						_RootTypeId_ORIG = _RootTypeId;
						_MetricTypeName_ORIG = _MetricTypeName;
						_ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
						_CalculationCode_ORIG = _CalculationCode;
					}
				}
			}
			return insertResults;
		}
		
		/// <summary>
		/// Reuses the Database attached by a constructor or a Select method, and throws when none
		/// is attached.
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

		/// <summary>
		/// Returns an UPDATE for the flagged columns, or an empty string while dirty is false.
		/// dirty is cleared first and raised again by each flagged column, so with no flag set the
		/// result is empty and dirty stays false. The row is found by _MetricTypeId_ORIG unless
		/// that equals UNDEFINEDINT. For example, loading id 5 and then setting MetricTypeId 9 and
		/// RootTypeId 3 gives UPDATE MetricType SET MetricTypeId = 9,RootTypeId = 3 WHERE
		/// MetricTypeId = 5.
		/// </summary>
		public string CreateUpdate()
		{
			string sql = "";
			if (dirty == true)
			{
				dirty = false;
				string delimiter = "";
				string assignments = "";
				sql = "UPDATE MetricType SET ";
				if (MetricTypeIdDirty)
				{
					dirty = true;
					// int
					
					assignments = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId); ;
					delimiter = ",";
					sql = sql + assignments;
				}
				if (RootTypeIdDirty)
				{
					dirty = true;
					// int
					
					assignments = string.Format("{0}RootTypeId = {1}", delimiter, _RootTypeId); ;
					delimiter = ",";
					sql = sql + assignments;
				}
				if (MetricTypeNameDirty)
				{
					dirty = true;
					// A name equal to Constants.UNDEFINEDSTRING is written as NULL rather than as
					// a quoted value.
					if (_MetricTypeName == Constants.UNDEFINEDSTRING)
					{
						assignments = string.Format("{0}MetricTypeName = NULL", delimiter, _MetricTypeName);
					}
					else
					{
					// text
						string tempValue = MetricTypeName;
						tempValue = tempValue?.Replace("'", "''");
						assignments = tempValue == null ? string.Format("{0}MetricTypeName = NULL", delimiter) : string.Format("{0}MetricTypeName = '{1}'", delimiter, tempValue);
					}
					
					delimiter = ",";
					sql = sql + assignments;
				}
				// The invariant culture keeps the decimal separator a period in every locale.
				if (ProjectedAmountPerSourceEventDirty)
                {
                    dirty = true;
                    // Decimal
                    if (_ProjectedAmountPerSourceEvent is null)
                    {
                        assignments = string.Format("{0}ProjectedAmountPerSourceEvent = NULL", delimiter, _ProjectedAmountPerSourceEvent);
                    }
                    else
                    {
                        // Decimal
                        assignments = string.Format("{0}ProjectedAmountPerSourceEvent = {1}", delimiter, _ProjectedAmountPerSourceEvent.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql = sql + assignments;
                }
				if (CalculationCodeDirty)
				{
					dirty = true;
					if (_CalculationCode == Constants.UNDEFINEDSTRING)
					{
						assignments = string.Format("{0}CalculationCode = NULL", delimiter, _CalculationCode);
					}
					else
					{
					// text
						string tempValue = CalculationCode;
						tempValue = tempValue?.Replace("'", "''");
						assignments = tempValue == null ? string.Format("{0}CalculationCode = NULL", delimiter) : string.Format("{0}CalculationCode = '{1}'", delimiter, tempValue);
					}
					
					delimiter = ",";
					sql = sql + assignments;
				}


				sql += " WHERE ";
				assignments = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
				sql = sql + assignments;
			}
			if (dirty == false)
			{
				sql = "";
			}
			return sql;
		}
		
		/// <summary>
		/// Returns true without a database call when CreateUpdate yields nothing. On at least one
		/// affected row, the snapshots take the current values and the flags clear. On zero rows it
		/// returns false and keeps the flags, so the next call builds the same UPDATE.
		/// </summary>
		public bool Update(Database database)
		{
			bool returnValue = true;
			string sql = CreateUpdate();
			if (sql.Length > 0)
			{
				returnValue = database.ExecuteUpdate(sql) > 0;
				if (returnValue)
				{
					dirty = false;
					_MetricTypeId_ORIG = _MetricTypeId;
					_RootTypeId_ORIG = _RootTypeId;
					_MetricTypeName_ORIG = _MetricTypeName;
					_ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
					_CalculationCode_ORIG = _CalculationCode;
					MetricTypeIdDirty = false;
					RootTypeIdDirty = false;
					MetricTypeNameDirty = false;
					ProjectedAmountPerSourceEventDirty = false;
					CalculationCodeDirty = false;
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
				throw new Exception("SQLObject is null");
			}
			return returnValue;
		}

		

		/// <summary>
		/// Writes each column whose current value differs from _ORIG and ignores the flags, so
		/// assigning a field its existing value writes nothing. where is appended after a space as
		/// given, so it must include the WHERE keyword. Returns true when nothing differs. Flags
		/// and _ORIG are left unchanged even after a write.
		/// </summary>
		public bool Update(Database database, String where)
		{
			bool returnValue = true;
			string delimiter = "";
			string assignments = "";
			string sql = "UPDATE MetricType SET ";
			if (_MetricTypeId != _MetricTypeId_ORIG)
			{
				assignments = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId); ;
				delimiter = ",";
				sql += assignments;
			}
			if (_RootTypeId != _RootTypeId_ORIG)
			{
				assignments = string.Format("{0}RootTypeId = {1}", delimiter, _RootTypeId); ;
				delimiter = ",";
				sql += assignments;
			}
			if (_MetricTypeName != _MetricTypeName_ORIG)
			{
				string tempValue = MetricTypeName;
				tempValue = tempValue?.Replace("'", "''");
				assignments = tempValue == null ? string.Format("{0}MetricTypeName = NULL", delimiter) : string.Format("{0}MetricTypeName = '{1}'", delimiter, tempValue);
				delimiter = ",";
				sql += assignments;
			}
			if (_ProjectedAmountPerSourceEvent != _ProjectedAmountPerSourceEvent_ORIG)
			{
				if (_ProjectedAmountPerSourceEvent is null)
				{
					assignments = string.Format("{0}ProjectedAmountPerSourceEvent = NULL", delimiter);
				}
				else
				{
					assignments = string.Format("{0}ProjectedAmountPerSourceEvent = {1}", delimiter, _ProjectedAmountPerSourceEvent.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)); ;
				}
				delimiter = ",";
				sql += assignments;
			}
			if (_CalculationCode != _CalculationCode_ORIG)
			{
				string tempValue = CalculationCode;
				tempValue = tempValue?.Replace("'", "''");
				assignments = tempValue == null ? string.Format("{0}CalculationCode = NULL", delimiter) : string.Format("{0}CalculationCode = '{1}'", delimiter, tempValue);
				delimiter = ",";
				sql += assignments;
			}


			sql += " ";
			sql += where;
			if (delimiter.Length > 0)
			{
				returnValue = database.ExecuteUpdate(sql) > 0;
			}
			return returnValue;
		}

		/// <summary>
		/// Counts rows with the current MetricTypeId, not the snapshot. A zero count, or an empty
		/// result, leads to Insert; a valid identity in the result then becomes both MetricTypeId
		/// and its snapshot. Otherwise Update(database) runs and its outcome is wrapped in a new
		/// InsertResults built with 1 or 0. An Update with nothing to write counts as 1.
		/// </summary>
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults insertResults = null;
			bool doInsert = true;
			string sql = string.Format("SELECT COUNT(*) FROM MetricType ");
			sql += " WHERE ";
				sql += string.Format(string.Format("MetricTypeId = {0} ", MetricTypeId));

			DataTable resultTable = database.ExecuteSelect(sql);
			if (resultTable.Rows.Count > 0)
			{
				doInsert = Convert.ToInt32(resultTable.Rows[0][0]) == 0;
			}
			if (doInsert)
			{
				insertResults = Insert(database);
				if (insertResults != null && insertResults.IdentityValid())
				{
					_MetricTypeId = insertResults.Identity32.Value;
					_MetricTypeId_ORIG = _MetricTypeId;
				}
				if (insertResults != null)
				{
					if (insertResults.RowCount > 0)
					{
						dirty = false;
					}
				}
			}
			else
			{
				if (Update(database))
				{
					insertResults = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					insertResults = new InsertResults(0, null, false);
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
	

		/// <summary>
		/// Uses the same key rule as CreateUpdate. Deleting leaves the object's fields and flags
		/// untouched.
		/// </summary>
		public string CreateDelete()
		{
			string retVal = "DELETE FROM MetricType ";
			string query = "";
			
			retVal += " WHERE ";
			query = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
			retVal += query;
			
			return retVal;
		}
		
		/// <summary>
		/// Returns true only when at least one row was removed.
		/// </summary>
		public bool Delete(Database database)
		{
			bool returnValue = true;
			string sql = CreateDelete();
			if (sql.Length > 0)
			{
				returnValue = database.ExecuteDelete(sql) > 0;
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
				throw new Exception("SQLObject is null");
			}
			return returnValue;
		}
		

		/// <summary>
		/// Removes every row matching where, which is a bare condition without the WHERE keyword,
		/// unlike the where passed to Update(database, where).
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool returnValue = true;
			string sql = String.Format("DELETE FROM MetricType WHERE {0}", where);
			if (sql.Length > 0)
			{
				returnValue = database.ExecuteDelete(sql) > 0;
			}
			return returnValue;
		}
		
		/// <summary>
		/// Calls the static Delete with the attached Database, and throws when none is attached.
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
				throw new Exception("SQLObject is null");
			}
			return returnValue;
		}
		
	}
}
