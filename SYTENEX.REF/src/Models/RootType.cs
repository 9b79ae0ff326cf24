/*
 * Maps one row of the RootType table to an object that tracks its own changes, and builds the SQL
 * text to read, insert, update and delete that row. Each setter stores the new value and raises
 * both a record flag and a column flag. The _ORIG fields keep the values last loaded or copied, so
 * ResetRecord can roll back and CreateUpdate can find the row by its former key. Rows come in
 * through ResolveColumns and the DataRow constructors; changes go out through the Create methods,
 * which Insert, Update, InsertOrUpdate and Delete run. Overloads without a database argument use
 * the stored one and throw when there is none.
 */
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models
{
		public class RootType
		{
				/// <summary>
				/// Matches the 50 written literally in the RootTypeName setter; the setter does not
				/// read this field, so changing it alone changes no behaviour.
				/// </summary>
				public static readonly int RootTypeNameMaxLength = 50;
				/// <summary>
				/// Expected columns, in the order ResolveColumns looks for them among a row's
				/// columns; the DataRow constructors read values only through the names this list
				/// resolves to.
				/// </summary>
				private string[] ColumnNames = new[] { "RootTypeId", "RootTypeName" };
				/// <summary>
				/// Record-level change flag: raised by each setter, cleared by ResetRecord and by
				/// successful saves; CreateUpdate returns no statement while it is false.
				/// </summary>
				private bool dirty = false;
				private bool markForDelete = false;
				private CommonLibrary.Database.Database mySQLObject;
				/// <summary>
				/// The column flag decides whether the column goes into CreateInsert and
				/// CreateUpdate. The _ORIG copy is what ResetRecord restores, and the update WHERE
				/// clause uses it as the key.
				/// </summary>
				private bool RootTypeIdDirty = false;
				private int _RootTypeId = Constants.UNDEFINEDINT;
				private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;

				public int RootTypeId
				{
						get { return _RootTypeId; }
						set { _RootTypeId = value; dirty = true; RootTypeIdDirty = true; }
				}

				private bool RootTypeNameDirty = false;
				private string _RootTypeName = Constants.UNDEFINEDSTRING;
				private string _RootTypeName_ORIG = Constants.UNDEFINEDSTRING;

				public string RootTypeName
				{
						get { return _RootTypeName; }
						// Stores Left(value, 50) rather than value itself, and marks the column
						// dirty even when the value is unchanged.
						set { _RootTypeName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; RootTypeNameDirty = true; }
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
				/// Rolls each field back to its last loaded or copied value and clears all change
				/// flags, so CreateUpdate emits nothing until a setter runs again.
				/// </summary>
				public void ResetRecord()
				{
						_RootTypeId = _RootTypeId_ORIG;
						RootTypeIdDirty = false;
						_RootTypeName = _RootTypeName_ORIG;
						RootTypeNameDirty = false;
						dirty = false;
						markForDelete = false;
				}

				/// <summary>
				/// Maps each entry of ColumnNames to the actual column name in sourceRow's table.
				/// Only when the table has more columns than expected does it search for
				/// consecutive columns whose names start with each expected name or alias, in
				/// order. Example: columns X, RootTypeId, RootTypeName: X is skipped, the next two
				/// match, and the run completes with both names mapped to themselves.
				/// </summary>
				public System.Collections.Generic.Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
				{
						string columnName = "";

						System.Collections.Generic.Dictionary<string, string> resultingColumns = new System.Collections.Generic.Dictionary<string, string>();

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
												// On a mismatch the run restarts from the first
												// expected name at the next source column, so the
												// column that broke a partial run is not itself
												// tried as the start of a new run.
												columnIndex++;
												columnNameIndex = 0;
												resultingColumns.Clear();
										}
								}

								if (columnNameIndex != ColumnNames.Length)
								{
										resultingColumns.Clear();
								}
						}

						// Fallback, also taken when the table has no extra columns: each expected
						// name maps to its alias if one is given, otherwise to itself.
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
				/// Returns Item2 of the first pair whose Item1 equals columnName exactly (ordinal,
				/// case-sensitive), or columnName itself when aliases is null or holds no such
				/// pair.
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


				public RootType()
				{
				}

				public RootType(CommonLibrary.Database.Database database)
				{
						this.mySQLObject = database;
				}

				/// <summary>
				/// Takes the source's current values as both current and original, with every flag
				/// false, so the copy starts clean even if the source had unsaved changes.
				/// </summary>
				public RootType(RootType source)
				{
						_RootTypeId = source.RootTypeId;
						_RootTypeId_ORIG = this._RootTypeId;
						_RootTypeName = source.RootTypeName;
						_RootTypeName_ORIG = this._RootTypeName;

						this.mySQLObject = source.mySQLObject;
				}

				/// <summary>
				/// ResolveColumns always returns a dictionary with every expected key, so the null
				/// check and TryGetValue always succeed. A mapped name absent from the table makes
				/// the column indexer return null, and the field keeps its default.
				/// Field&lt;int&gt; throws on a DBNull id. No database is stored here, so the
				/// parameterless save and delete overloads throw on this object.
				/// </summary>
				public RootType(System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
				{
						System.Collections.Generic.Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
						if (columns != null)
						{
								string columnName = string.Empty;

								columns.TryGetValue("RootTypeId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeId = sourceRow.Field<int>(columnName);
								}
								_RootTypeId_ORIG = this._RootTypeId;

								columns.TryGetValue("RootTypeName", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeName = sourceRow.Field<string>(columnName);
								}
								_RootTypeName_ORIG = this._RootTypeName;

						}
				}

				public RootType(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
				{
						System.Collections.Generic.Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
						if (columns != null)
						{
								this.mySQLObject = database;
								string columnName = string.Empty;

								columns.TryGetValue("RootTypeId", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeId = sourceRow.Field<int>(columnName);
								}
								_RootTypeId_ORIG = this._RootTypeId;

								columns.TryGetValue("RootTypeName", out columnName);
								if (sourceRow.Table.Columns[columnName] != null)
								{
										this._RootTypeName = sourceRow.Field<string>(columnName);
								}
								_RootTypeName_ORIG = this._RootTypeName;

						}
				}

				/// <summary>
				/// Formats the int id into the WHERE clause and builds the object from the first
				/// row only; returns null when no row matches.
				/// </summary>
				public static RootType SelectOne(CommonLibrary.Database.Database database, int RootTypeId)
				{
						RootType roottype = null;

						string query = "SELECT * FROM RootType WHERE ";
						query += string.Format("RootTypeId = {0}", RootTypeId);


						System.Data.DataTable results = database.ExecuteSelect(query);

						if (results.Rows.Count > 0)
						{
								System.Data.DataRow row = results.Rows[0];

								roottype = new RootType(database, row);
						}

						return roottype;
				}

				public static RootType SelectMax(CommonLibrary.Database.Database database)
				{
						RootType roottype = null;

						string query = "SELECT * FROM RootType WHERE RootTypeId = (SELECT MAX(RootTypeId) FROM RootType) ";

						System.Data.DataTable results = database.ExecuteSelect(query);

						if (results.Rows.Count > 0)
						{
								System.Data.DataRow row = results.Rows[0];

								roottype = new RootType(database, row);
						}

						return roottype;
				}
				/// <summary>
				/// where and orderBy are pasted into the SQL as written, so where is a bare
				/// condition without WHERE. A null argument throws at its Length check. Example:
				/// where "RootTypeName = 'A'", orderBy "RootTypeId", rowCount 5 gives SELECT TOP 5
				/// * FROM RootType WHERE RootTypeName = 'A' ORDER BY RootTypeId. A rowCount of zero
				/// or less leaves out TOP.
				/// </summary>
				public static System.Collections.Generic.List<RootType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
				{
						System.Collections.Generic.List<RootType> roottypeList = new System.Collections.Generic.List<RootType>();

						string query = "";

						if (rowCount > 0)
						{
							if (where.Length > 0)
							{
								query = string.Format("SELECT TOP {0} * FROM RootType WHERE {1}", rowCount, where);
							}
							else
							{
								query = string.Format("SELECT TOP {0} * FROM RootType", rowCount);
							}
						}
						else
						{
							if (where.Length > 0)
							{
								query = string.Format("SELECT * FROM RootType WHERE {0}", where);
							}
							else
							{
								query = string.Format("SELECT * FROM RootType");
							}
						}

						if (orderBy.Length > 0)
						{
								query = query + string.Format(" ORDER BY {0}", orderBy);
						}

						System.Data.DataTable results = database.ExecuteSelect(query);

						foreach (System.Data.DataRow row in results.Rows)
						{
								RootType roottype = new RootType(database, row);

								roottypeList.Add(roottype);
						}

						return roottypeList;
				}

				/// <summary>
				/// ToDictionary throws ArgumentException if two loaded rows share a RootTypeId.
				/// </summary>
				public static System.Collections.Generic.Dictionary<int, RootType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
				{
						System.Collections.Generic.List<RootType> roottypeList = RootType.SelectMany(database, where, orderBy, rowCount);

						return roottypeList.ToDictionary(z => z.RootTypeId, z => z);
				}

				/// <summary>
				/// Lists only flagged columns; the name is quoted with each single quote doubled,
				/// so A'B becomes 'A''B'. The prefix and parentheses are always added, so the
				/// returned text is never empty.
				/// </summary>
				public string CreateInsert()
				{
						string query = "INSERT INTO RootType";
						string columns = "(";
						string values = " VALUES (";
						string comma = "";

						if (RootTypeIdDirty == true)
						{
							columns += string.Format("{0}RootTypeId", comma);
							values += string.Format("{0}{1}", comma, _RootTypeId);
							comma = ",";
						}

						if (RootTypeNameDirty == true)
						{
							columns += string.Format("{0}RootTypeName", comma);
							string escapedRootTypeName = RootTypeName;
							escapedRootTypeName = escapedRootTypeName.Replace("'", "''");
							values += string.Format("{0}'{1}'", comma, escapedRootTypeName);
							comma = ",";
						}

						query = query + columns + ")";
						query = query + values + ")";

						return query;
				}

				/// <summary>
				/// Clears the flags only when the reported row count is above zero; the _ORIG
				/// values are left as they were.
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

										RootTypeIdDirty = false;
										RootTypeNameDirty = false;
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
				/// dirty is cleared first and raised again only by a flagged column, so this call
				/// also recomputes the record flag. The row is found by the original id when one
				/// was loaded, else by the current id. Example: loaded id 7, RootTypeId set to 9
				/// gives UPDATE RootType SET RootTypeId = 9 WHERE RootTypeId = 7.
				/// </summary>
				public string CreateUpdate()
				{
						string query = "";

						if (dirty)
						{
								dirty = false;

								string comma = "";
								string columns = "";

								query = "UPDATE RootType SET ";

								if (RootTypeIdDirty)
								{
									dirty = true;
									columns = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
									comma = ",";
									query += columns;
								}

								if (RootTypeNameDirty)
								{
										dirty = true;
										// A name still equal to Constants.UNDEFINEDSTRING is
										// written as SQL NULL rather than as a quoted value.
										if (_RootTypeName == Constants.UNDEFINEDSTRING)
										{
												columns = string.Format("{0}RootTypeName = NULL", comma, _RootTypeName);
										}
										else
										{
												string escapedRootTypeName = RootTypeName;
												escapedRootTypeName = escapedRootTypeName.Replace("'", "''");
												columns = string.Format("{0}RootTypeName = '{1}'", comma, escapedRootTypeName);
										}
										comma = ",";
										query += columns;
								}


								query += " WHERE ";
								columns = string.Format("RootTypeId = {0}", (_RootTypeId_ORIG != Constants.UNDEFINEDINT) ? _RootTypeId_ORIG : _RootTypeId);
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
				/// Returns true without touching the database when CreateUpdate has nothing to
				/// save. After a successful update only the id's original is refreshed, so the next
				/// WHERE clause uses the new key.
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
										_RootTypeId_ORIG = _RootTypeId;
										
										RootTypeIdDirty = false;
										RootTypeNameDirty = false;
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
				/// Compares each value with its _ORIG copy instead of reading the flags, and runs
				/// only if one differs; otherwise it returns true. where may start with its own
				/// WHERE keyword (any case, leading spaces allowed), or be a bare condition that
				/// gets WHERE added. Flags and originals stay unchanged.
				/// </summary>
				public bool Update(CommonLibrary.Database.Database database, string where)
				{
						bool results = true;
						string comma = "";
						string columns = "";

						string query = "UPDATE RootType SET ";

						if (_RootTypeId != _RootTypeId_ORIG)
						{
								columns = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
								comma = ",";
								query += columns;
						}

						if (_RootTypeName != _RootTypeName_ORIG)
						{
								string escapedRootTypeName = RootTypeName;
								escapedRootTypeName = escapedRootTypeName.Replace("'", "''");
								columns = string.Format("{0}RootTypeName = '{1}'", comma, escapedRootTypeName);
								comma = ",";
								query += columns;
						}

						query += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
						query += where;
						if (comma.Length > 0)
						{
								results = (database.ExecuteUpdate(query) > 0);
						}

						return results;
				}

				/// <summary>
				/// Counts rows with the current RootTypeId; a count of zero, or no result row,
				/// leads to Insert, anything else to Update. After an insert with a valid identity,
				/// that value becomes both current and original id. The update path reports success
				/// or failure as an InsertResults built with 1 or 0.
				/// </summary>
				public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
				{
						CommonLibrary.Database.InsertResults results = null;
						bool isInsert = true;

						string query = string.Format("SELECT COUNT(*) FROM RootType ");
						query += " WHERE ";
						query += string.Format(string.Format("RootTypeId = {0} ", RootTypeId));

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
										this._RootTypeId = (int) results.Identity32;
										this._RootTypeId_ORIG = this._RootTypeId;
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
				/// Targets the row by the current id rather than the original, so an unsaved change
				/// to RootTypeId changes which row is deleted.
				/// </summary>
				public string CreateDelete()
				{
						string query = "DELETE FROM RootType ";
						string columns = "";

						query += " WHERE ";

						columns = string.Format("RootTypeId = {0}", _RootTypeId);
						query += columns;

						return query;

				}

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
				/// where follows the WHERE keyword unchanged, so it must be a bare condition.
				/// </summary>
				public static bool Delete(CommonLibrary.Database.Database database, string where)
				{
						bool results = true;

						string query = string.Format("DELETE FROM RootType WHERE {0}", where);
						if (query.Length > 0)
						{
								results = (database.ExecuteDelete(query) > 0);
						}

						return results;
				}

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


		} //Class RootType
} //Namespace SYTENEX.REF.Models
