/*
 * Maps one row of the RootState table to an object that tracks edits per column and writes its own
 * SELECT, INSERT, UPDATE and DELETE text. Objects come from a DataRow, where ResolveColumns picks
 * the source column that feeds each field, or from the static Select methods, which run a query
 * and wrap each returned row. Each property setter flags its column and the whole record as dirty.
 * Each _ORIG field keeps the value last read or saved, and CreateUpdate writes only the flagged
 * columns while finding the row by the _ORIG key. Overloads without a database argument use the
 * Database given at construction and throw when there is none.
 */
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models
{
		public class RootState
		{
				/// <summary>
				/// Public limit for names; the RootStateName setter passes the same number, 50, to
				/// Left.
				/// </summary>
				public static readonly int RootStateNameMaxLength = 50;
				/// <summary>
				/// Logical column names, in the order ResolveColumns expects to find them as one
				/// unbroken run of source columns.
				/// </summary>
				private string[] ColumnNames = new[] { "RootStateId", "RootStateName", "RootTypeId" };
				/// <summary>
				/// Set by every property setter. Insert and a successful Update clear it, and
				/// CreateUpdate recomputes it from the column flags.
				/// </summary>
				private bool dirty = false;
				private bool markForDelete = false;
				/// <summary>
				/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete
				/// overloads. It stays null unless a constructor receives one or copies it from a
				/// source object.
				/// </summary>
				private CommonLibrary.Database.Database mySQLObject;
				private bool RootStateIdDirty = false;
				private int _RootStateId = Constants.UNDEFINEDINT;
				/// <summary>
				/// Key as it was last read or saved. CreateUpdate's WHERE uses it, so a row can
				/// still be found after RootStateId is changed in memory.
				/// </summary>
				private int _RootStateId_ORIG = Constants.UNDEFINEDINT;

				public int RootStateId
				{
						get { return _RootStateId; }
						// Setting the key flags it like any other column, so CreateUpdate also
						// writes the new key into the row.
						set { _RootStateId = value; dirty = true; RootStateIdDirty = true; }
				}

				private bool RootStateNameDirty = false;
				private string _RootStateName;
				private string _RootStateName_ORIG;

				public string RootStateName
				{
						get { return _RootStateName; }
						set { _RootStateName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; RootStateNameDirty = true; }
				}

				private bool RootTypeIdDirty = false;
				private int _RootTypeId = Constants.UNDEFINEDINT;
				private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;

				public int RootTypeId
				{
						get { return _RootTypeId; }
						set { _RootTypeId = value; dirty = true; RootTypeIdDirty = true; }
				}


				private bool Dirty
				{
						get { return dirty; }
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
				/// Discards edits by restoring each field from its _ORIG copy and clearing every
				/// flag. A field that was never read or saved goes back to its initial default.
				/// </summary>
				public void ResetRecord()
				{
						_RootStateId = _RootStateId_ORIG;
						RootStateIdDirty = false;
						_RootStateName = _RootStateName_ORIG;
						RootStateNameDirty = false;
						_RootTypeId = _RootTypeId_ORIG;
						RootTypeIdDirty = false;
						dirty = false;
						markForDelete = false;
				}

				/// <summary>
				/// Returns a map from each logical column name to the source column that holds it.
				/// When the source table has more columns than ColumnNames, the method scans for
				/// consecutive columns whose names start with each expected name or alias, in
				/// order. Example: for columns [Extra, RootStateId, RootStateName, RootTypeId], the
				/// scan skips Extra and maps each logical name to the column of the same name. If
				/// no full run is found, each logical name maps to its alias, or to itself.
				/// </summary>
				public System.Collections.Generic.Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
				{
						string columnName = "";

						System.Collections.Generic.Dictionary<string, string> resultingColumns = new System.Collections.Generic.Dictionary<string, string>();

						// With three or fewer source columns the prefix scan is skipped, and the
						// plain name-or-alias mapping below is used instead.
						if (sourceRow.Table.Columns.Count > ColumnNames.Length)
						{
								int columnIndex = 0;
								int sourceColumns = sourceRow.Table.Columns.Count;
								int columnNameIndex = 0;
								int columnNameCount = ColumnNames.Length;
								while (columnIndex < sourceColumns && columnNameIndex < columnNameCount)
								{
										columnName = GetAlias(aliases, ColumnNames[columnNameIndex]);
										if (sourceRow.Table.Columns[columnIndex].ColumnName.StartsWith(columnName))
										{
												resultingColumns.Add(ColumnNames[columnNameIndex], sourceRow.Table.Columns[columnIndex].ColumnName);
												columnIndex++;
												columnNameIndex++;
										}
										else
										{
												// A mismatch drops the partial run and moves the
												// scan to the next source column, so all three
												// columns must sit side by side.
												columnIndex++;
												columnNameIndex = 0;
												resultingColumns.Clear();
										}
								}

								// A run that is cut short by the end of the source columns counts
								// as no match.
								if (columnNameIndex != ColumnNames.Length)
								{
										resultingColumns.Clear();
								}
						}

						// This fallback also runs after a failed scan, so the result always holds
						// one entry for each logical name.
						if (resultingColumns.Count == 0)
						{
								foreach (string columnNameTmp in ColumnNames)
								{
										resultingColumns.Add(columnNameTmp, GetAlias(aliases, columnNameTmp));
								}
						}

						return resultingColumns;
				}

				/// <summary>
				/// Returns Item2 of the first tuple whose Item1 equals columnName; otherwise
				/// columnName comes back unchanged. A null array means there are no aliases.
				/// </summary>
				public static string GetAlias(System.Tuple<string, string>[] aliases, string columnName)
				{
						if (aliases != null)
						{
								System.Tuple<string, string> foundAlias = System.Array.Find(aliases,
										x => x.Item1 == columnName);
								columnName = foundAlias != null ? foundAlias.Item2 : columnName;
						}

						return columnName;
				}


				public RootState()
				{
				}

				public RootState(CommonLibrary.Database.Database database)
				{
						this.mySQLObject = database;
				}

				/// <summary>
				/// The copy uses the source's current values as its own baseline. It therefore
				/// starts with no dirty flags, and its _ORIG fields equal the source's current
				/// values, not the source's _ORIG values.
				/// </summary>
				public RootState(RootState source)
				{
						_RootStateId = source.RootStateId;
						_RootStateId_ORIG = this._RootStateId;
						_RootStateName = source.RootStateName;
						_RootStateName_ORIG = this._RootStateName;
						_RootTypeId = source.RootTypeId;
						_RootTypeId_ORIG = this._RootTypeId;

						this.mySQLObject = source.mySQLObject;
				}

				/// <summary>
				/// Reads each field from the column chosen by ResolveColumns. The
				/// DataColumnCollection indexer returns null for a name that is not present, so a
				/// missing column leaves the field at its default. Field&lt;int&gt; throws on a
				/// DBNull value, while Field&lt;string&gt; gives null. Each _ORIG field is set to
				/// the value read, so a freshly loaded object starts clean.
				/// </summary>
				public RootState(System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
				{
						System.Collections.Generic.Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
						if (columns != null)
						{
								string columnName = string.Empty;

								columns.TryGetValue("RootStateId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootStateId = sourceRow.Field<int>(columnName);
								}
								_RootStateId_ORIG = this._RootStateId;

								columns.TryGetValue("RootStateName", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootStateName = sourceRow.Field<string>(columnName);
								}
								_RootStateName_ORIG = this._RootStateName;

								columns.TryGetValue("RootTypeId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeId = sourceRow.Field<int>(columnName);
								}
								_RootTypeId_ORIG = this._RootTypeId;

						}
				}

				/// <summary>
				/// Reads the row the same way as the DataRow constructor and also keeps the
				/// database for the parameterless persistence methods.
				/// </summary>
				public RootState(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
				{
						System.Collections.Generic.Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
						if (columns != null)
						{
								this.mySQLObject = database;
								string columnName = string.Empty;

								columns.TryGetValue("RootStateId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootStateId = sourceRow.Field<int>(columnName);
								}
								_RootStateId_ORIG = this._RootStateId;

								columns.TryGetValue("RootStateName", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootStateName = sourceRow.Field<string>(columnName);
								}
								_RootStateName_ORIG = this._RootStateName;

								columns.TryGetValue("RootTypeId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeId = sourceRow.Field<int>(columnName);
								}
								_RootTypeId_ORIG = this._RootTypeId;

						}
				}

				/// <summary>
				/// Returns null when no row has this key; if several rows match, only the first is
				/// used.
				/// </summary>
				public static RootState SelectOne(CommonLibrary.Database.Database database, int RootStateId)
				{
						RootState rootstate = null;

						string query = "SELECT * FROM RootState WHERE ";
						query += string.Format("RootStateId = {0}", RootStateId);


						System.Data.DataTable results = database.ExecuteSelect(query);

						if (results.Rows.Count > 0)
						{
								System.Data.DataRow row = results.Rows[0];

								rootstate = new RootState(database, row);
						}

						return rootstate;
				}

				/// <summary>
				/// Loads the row that holds the highest RootStateId, or returns null for an empty
				/// table.
				/// </summary>
				public static RootState SelectMax(CommonLibrary.Database.Database database)
				{
						RootState rootstate = null;

						string query = "SELECT * FROM RootState WHERE RootStateId = (SELECT MAX(RootStateId) FROM RootState) ";

						System.Data.DataTable results = database.ExecuteSelect(query);

						if (results.Rows.Count > 0)
						{
								System.Data.DataRow row = results.Rows[0];

								rootstate = new RootState(database, row);
						}

						return rootstate;
				}
				/// <summary>
				/// where goes in verbatim after WHERE, and orderBy goes in after ORDER BY, so
				/// callers pass them without those keywords. A rowCount above zero adds TOP n.
				/// Example: rowCount 5 with where "RootTypeId = 2" gives SELECT TOP 5 * FROM
				/// RootState WHERE RootTypeId = 2.
				/// </summary>
				public static System.Collections.Generic.List<RootState> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
				{
						System.Collections.Generic.List<RootState> rootstateList = new System.Collections.Generic.List<RootState>();

						string query = "";

						if (rowCount > 0)
						{
							if (where.Length > 0)
							{
								query = string.Format("SELECT TOP {0} * FROM RootState WHERE {1}", rowCount, where);
							}
							else
							{
								query = string.Format("SELECT TOP {0} * FROM RootState", rowCount);
							}
						}
						else
						{
							if (where.Length > 0)
							{
								query = string.Format("SELECT * FROM RootState WHERE {0}", where);
							}
							else
							{
								query = string.Format("SELECT * FROM RootState");
							}
						}

						if (orderBy.Length > 0)
						{
								query = query + string.Format(" ORDER BY {0}", orderBy);
						}

						System.Data.DataTable results = database.ExecuteSelect(query);

						foreach (System.Data.DataRow row in results.Rows)
						{
								RootState rootstate = new RootState(database, row);

								rootstateList.Add(rootstate);
						}

						return rootstateList;
				}

				/// <summary>
				/// Keys the results by RootStateId; ToDictionary throws ArgumentException if two
				/// rows share an id.
				/// </summary>
				public static System.Collections.Generic.Dictionary<int, RootState> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
				{
						System.Collections.Generic.List<RootState> rootstateList = RootState.SelectMany(database, where, orderBy, rowCount);

						return rootstateList.ToDictionary(z => z.RootStateId, z => z);
				}

				/// <summary>
				/// Lists only the flagged columns, so any unset column is left to the table's own
				/// default. Single quotes in the name are doubled to keep the string literal
				/// intact. Example: with only RootStateName "A'B" flagged, the result is INSERT
				/// INTO RootState(RootStateName) VALUES ('A''B').
				/// </summary>
				public string CreateInsert()
				{
						string query = "INSERT INTO RootState";
						string columns = "(";
						string values = " VALUES (";
						string comma = "";

						if (RootStateIdDirty == true)
						{
							columns += string.Format("{0}RootStateId", comma);
							values += string.Format("{0}{1}", comma, _RootStateId);
							comma = ",";
						}

						if (RootStateNameDirty == true)
						{
							columns += string.Format("{0}RootStateName", comma);
							string escapedRootStateName = RootStateName;
							escapedRootStateName = escapedRootStateName.Replace("'", "''");
							values += string.Format("{0}'{1}'", comma, escapedRootStateName);
							comma = ",";
						}

						if (RootTypeIdDirty == true)
						{
							columns += string.Format("{0}RootTypeId", comma);
							values += string.Format("{0}{1}", comma, _RootTypeId);
							comma = ",";
						}

						query = query + columns + ")";
						query = query + values + ")";

						return query;
				}

				/// <summary>
				/// Clears the dirty flags only when the insert reports at least one row; the _ORIG
				/// fields keep their earlier values.
				/// </summary>
				public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
				{
						CommonLibrary.Database.InsertResults results = null;

						string query = CreateInsert();

						if (query.Length > 0)
						{
								results = database.ExecuteInsert(query);
								if ((results != null) && (results.RowCount > 0))
								{
										dirty = false;

										RootStateIdDirty = false;
										RootStateNameDirty = false;
										RootTypeIdDirty = false;
								}
						}

						return results;
				}

				public CommonLibrary.Database.InsertResults Insert()
				{
						CommonLibrary.Database.InsertResults results = null;

						if (mySQLObject != null)
						{
								results = Insert(mySQLObject);
						}
						else
						{
								throw new System.Exception("SQLObject is null");
						}

						return results;
				}


				/// <summary>
				/// Builds the SET list from flagged columns only. dirty is cleared first and set
				/// again by each flagged column, so a record marked dirty with no flagged column
				/// gives an empty string and stays clean. The WHERE uses the _ORIG key when it is
				/// defined. Example: a row loaded with id 5 and then set to 7 gives UPDATE
				/// RootState SET RootStateId = 7 WHERE RootStateId = 5.
				/// </summary>
				public string CreateUpdate()
				{
						string query = "";

						if (dirty)
						{
								dirty = false;

								string comma = "";
								string columns = "";

								query = "UPDATE RootState SET ";

								if (RootStateIdDirty)
								{
									dirty = true;
									columns = string.Format("{0}RootStateId = {1}", comma, _RootStateId);
									comma = ",";
									query += columns;
								}

								if (RootStateNameDirty)
								{
										dirty = true;
										// A null name is written as SQL NULL instead of a quoted
										// string.
										if (_RootStateName == null)
										{
												columns = string.Format("{0}RootStateName = NULL", comma, _RootStateName);
										}
										else
										{
												string escapedRootStateName = RootStateName;
												escapedRootStateName = escapedRootStateName.Replace("'", "''");
												columns = string.Format("{0}RootStateName = '{1}'", comma, escapedRootStateName);
										}
										comma = ",";
										query += columns;
								}

								if (RootTypeIdDirty)
								{
									dirty = true;
									columns = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
									comma = ",";
									query += columns;
								}


								query += " WHERE ";
								columns = string.Format("RootStateId = {0}", _RootStateId_ORIG != Constants.UNDEFINEDINT ? _RootStateId_ORIG : _RootStateId);
								query += columns;
						}

						// If there is nothing to save just return an empty string
						if (!dirty)
						{
								query = "";
						}

						return query;
				}

				/// <summary>
				/// Returns true without touching the database when nothing is flagged. When rows
				/// change, the flags are cleared and the _ORIG fields take the current values, so
				/// the next CreateUpdate finds the row by its new key.
				/// </summary>
				public bool Update(CommonLibrary.Database.Database database)
				{
						bool results = true;

						string query = CreateUpdate();
						if (query.Length > 0)
						{
								results = (database.ExecuteUpdate(query) > 0);
								if (results == true)
								{
										dirty = false;
										
										RootStateIdDirty = false;
										RootStateNameDirty = false;
										RootTypeIdDirty = false;

										_RootStateId_ORIG = _RootStateId;
										_RootStateName_ORIG = _RootStateName;
										_RootTypeId_ORIG = _RootTypeId;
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
								throw new System.Exception("SQLObject is null");
						}

						return results;
				}


				/// <summary>
				/// Compares each field with its _ORIG copy instead of checking the dirty flags, and
				/// appends where after a space, so the caller supplies the WHERE keyword. Because
				/// the text is never empty, the statement always runs. Flags and _ORIG values stay
				/// unchanged.
				/// </summary>
				public bool Update(CommonLibrary.Database.Database database, string where)
				{
						bool results = true;
						string comma = "";
						string columns = "";

						string query = "UPDATE RootState SET ";

						if (_RootStateId != _RootStateId_ORIG)
						{
								columns = string.Format("{0}RootStateId = {1}", comma, _RootStateId);
								comma = ",";
								query += columns;
						}

						if (_RootStateName != _RootStateName_ORIG)
						{
								string escapedRootStateName = RootStateName;
								escapedRootStateName = escapedRootStateName.Replace("'", "''");
								columns = string.Format("{0}RootStateName = '{1}'", comma, escapedRootStateName);
								comma = ",";
								query += columns;
						}

						if (_RootTypeId != _RootTypeId_ORIG)
						{
								columns = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
								comma = ",";
								query += columns;
						}

						query += " ";
						query += where;
						if (query.Length > 0)
						{
								results = (database.ExecuteUpdate(query) > 0);
						}

						return results;
				}

				/// <summary>
				/// Counts the rows that have the current RootStateId: zero leads to Insert, and any
				/// other count leads to Update. After an insert that reports an identity, that
				/// identity becomes both the key and its _ORIG copy. The update branch wraps its
				/// bool in an InsertResults built with 1 or 0, so both branches return the same
				/// type.
				/// </summary>
				public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
				{
						CommonLibrary.Database.InsertResults results = null;
						bool isInsert = true;

						string query = string.Format("SELECT COUNT(*) FROM RootState ");
						query += " WHERE ";
						query += string.Format(string.Format("RootStateId = {0} ", RootStateId));

						System.Data.DataTable sqlresults = database.ExecuteSelect(query);

						if (sqlresults.Rows.Count > 0)
						{
							isInsert = System.Convert.ToInt32(sqlresults.Rows[0][0]) == 0;
						}

						if (isInsert == true)
						{
								results = Insert(database);
								if (results.IdentityValid() == true)
								{
										this._RootStateId = (int) results.Identity32;
										this._RootStateId_ORIG = this._RootStateId;
								}
								
								if ((results != null) && (results.RowCount > 0))
								{
										dirty = false;
								}
						}
						else
						{
								if (Update(database) == true)
								{
										results = new CommonLibrary.Database.InsertResults(1, null, false);
										dirty = false;
								}
								else
								{
										results = new CommonLibrary.Database.InsertResults(0, null, false);
								}
						}

						return results;
				}

				public CommonLibrary.Database.InsertResults InsertOrUpdate()
				{
						CommonLibrary.Database.InsertResults results = null;
						if (mySQLObject != null)
						{
								results = InsertOrUpdate(mySQLObject);
						}
						else
						{
								throw new System.Exception("SQLObject is null");
						}

						return results;
				}


				/// <summary>
				/// Finds the row by the current RootStateId, not the _ORIG copy. A key changed in
				/// memory but not saved therefore targets the row with the new key.
				/// </summary>
				public string CreateDelete()
				{
						string query = "DELETE FROM RootState ";
						string columns = "";

						query += " WHERE ";

						columns = string.Format("RootStateId = {0}", _RootStateId);
						query += columns;

						return query;

				}

				/// <summary>
				/// Returns true only when the database reports at least one deleted row.
				/// </summary>
				public bool Delete(CommonLibrary.Database.Database database)
				{
						bool results = true;

						string query = CreateDelete();
						if (query.Length > 0)
						{
								results = (database.ExecuteDelete(query) > 0);
						}

						return results;
				}

				public bool Delete()
				{
						bool results = false;
						if (mySQLObject != null)
						{
								results = Delete(mySQLObject);
						}
						else
						{
								throw new System.Exception("SQLObject is null");
						}

						return results;
				}

				/// <summary>
				/// where is placed after WHERE, so, unlike Update(database, where), the caller
				/// passes only the condition.
				/// </summary>
				public static bool Delete(CommonLibrary.Database.Database database, string where)
				{
						bool results = true;

						string query = string.Format("DELETE FROM RootState WHERE {0}", where);
						if (query.Length > 0)
						{
								results = (database.ExecuteDelete(query) > 0);
						}

						return results;
				}

				/// <summary>
				/// Uses the stored Database and throws when the object was built without one.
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
								throw new System.Exception("SQLObject is null");
						}

						return results;
				}


		} //Class RootState
} //Namespace SYTENEX.REF.Models
