/*
 * Maps rows of the SYTENEX.vLadleCampaigns view onto typed properties. SelectOne and SelectMany
 * build a SELECT string, run it through database.ExecuteSelect and build one object per returned
 * DataRow. Populate asks ResolveColumns which real column backs each property, then copies every
 * column it finds. ResolveColumns either finds an unbroken run of columns matching ColumnNames in
 * order or falls back to the plain names or their aliases. The database reference is attached to
 * each object after construction and is not used by the mapping itself.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SYTENEX.REF.Models
{
	public class vLadleCampaigns
	{
		/// <summary>
		/// Only ever assigned in this class; the mapping and the static selects never read it.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;

		public int LadleCampaignId { get; set; }

		public int RootId { get; set; }

		public string RootName { get; set; }

		/// <summary>
		/// Nothing in this class checks RootName against this limit; it is only exposed for
		/// callers.
		/// </summary>
		public static readonly int RootNameMaxLength = 50;

		public System.DateTime StartTime { get; set; }

		public Nullable<System.DateTime> EndTime { get; set; }

		public bool IsOpen { get; set; }

		public decimal DurationDays { get; set; }

		public string BarrelPartName { get; set; }

		public string BarrelVendorName { get; set; }

		public string SlagLinePartName { get; set; }

		public string SlagLineVendorName { get; set; }

		public Nullable<int> TaskGroupInstanceId { get; set; }

		public int HeatCount { get; set; }

		/// <summary>
		/// The order here must match the view's column order, because ResolveColumns looks for
		/// these names as one consecutive run. The length (13) is also the column count above which
		/// that run search is tried.
		/// </summary>
		private string[] ColumnNames = new string[] {
				"LadleCampaignId",
				"RootId",
				"RootName",
				"StartTime",
				"EndTime",
				"IsOpen",
				"DurationDays",
				"BarrelPartName",
				"BarrelVendorName",
				"SlagLinePartName",
				"SlagLineVendorName",
				"TaskGroupInstanceId",
				"HeatCount"};

		/// <summary>
		/// Constructs a new database object
		/// </summary>
		public vLadleCampaigns() { }

		/// <summary>
		/// Constructs a new database object using an existing database connection
		/// </summary>
		/// <param name="database">the database object</param>
		public vLadleCampaigns(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Constructs a new database object using an existing DataRow
		/// </summary>
		/// <param name="sourceRow">source dataRow to populate this object</param>
		public vLadleCampaigns(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			// Each alias pairs a property name (Item1) with the column name to read from the row
			// (Item2); with no aliases, columns are looked up by property name.
			Populate(sourceRow, aliases);
		}

		/// <summary>
		/// Constructs a new database object using an existing DataRow
		/// </summary>
		/// <param name="database">the database object</param>
		/// <param name="sourceRow">source dataRow to populate this object</param>
		public vLadleCampaigns(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			mySQLObject = database;
			Populate(sourceRow, aliases);
		}

		/// <summary>
		/// Populates this object using a datarow
		/// </summary>
		/// <param name="sourceRow">the datarow to populate from</param>
		private void Populate(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string columnName = "";
			// ResolveColumns always returns a dictionary holding all 13 keys, so every TryGetValue
			// below finds an entry.
			Dictionary<string, string> resolved = ResolveColumns(sourceRow, aliases);
			if (resolved == null)
			{
				return;
			}

			// Columns[name] yields null for a column the row lacks, so an absent column leaves the
			// property at its default. A DBNull in a non-nullable Field<T> call (int, bool,
			// decimal, DateTime, string aside) throws InvalidCastException.
			resolved.TryGetValue("LadleCampaignId", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.LadleCampaignId = sourceRow.Field<int>(columnName);
			}

			resolved.TryGetValue("RootId", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.RootId = sourceRow.Field<int>(columnName);
			}

			resolved.TryGetValue("RootName", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.RootName = sourceRow.Field<string>(columnName);
			}

			resolved.TryGetValue("StartTime", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.StartTime = sourceRow.Field<System.DateTime>(columnName);
			}

			resolved.TryGetValue("EndTime", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				// EndTime and TaskGroupInstanceId read as nullable types, so a DBNull here becomes
				// null instead of throwing.
				this.EndTime = sourceRow.Field<Nullable<System.DateTime>>(columnName);
			}

			resolved.TryGetValue("IsOpen", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.IsOpen = sourceRow.Field<bool>(columnName);
			}

			resolved.TryGetValue("DurationDays", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.DurationDays = sourceRow.Field<decimal>(columnName);
			}

			resolved.TryGetValue("BarrelPartName", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.BarrelPartName = sourceRow.Field<string>(columnName);
			}

			resolved.TryGetValue("BarrelVendorName", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.BarrelVendorName = sourceRow.Field<string>(columnName);
			}

			resolved.TryGetValue("SlagLinePartName", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.SlagLinePartName = sourceRow.Field<string>(columnName);
			}

			resolved.TryGetValue("SlagLineVendorName", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.SlagLineVendorName = sourceRow.Field<string>(columnName);
			}

			resolved.TryGetValue("TaskGroupInstanceId", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.TaskGroupInstanceId = sourceRow.Field<Nullable<int>>(columnName);
			}

			resolved.TryGetValue("HeatCount", out columnName);
			if (sourceRow.Table.Columns[columnName] != null)
			{
				this.HeatCount = sourceRow.Field<int>(columnName);
			}
		}

		/// <summary>
		/// Resolves the column names of each column of this table as they actually exist from a DataRow
		/// </summary>
		/// <param name="sourceRow">the DataRow used to resolve column names</param>
		/// <returns>a dictionary of resolved column names. null if this table does not match </returns>
		public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string columnName = "";
			Dictionary<string, string> resolved = new Dictionary<string, string>();
			// The run search is tried only when the row has more columns than ColumnNames, as in a
			// result joining this view with other columns; with 13 or fewer it goes straight to
			// the name-based fallback.
			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
			{
				int colCounter = 0;
				int expectedCounter = sourceRow.Table.Columns.Count;
				int actualCounter = 0;
				int actualCount = this.ColumnNames.Length;
				while (colCounter < expectedCounter && actualCounter < actualCount)
				{
					columnName = GetAlias(aliases, this.ColumnNames[actualCounter]);
					// StartsWith lets a suffixed column such as "RootId1" stand for RootId, after
					// any alias has replaced the expected name.
					if (sourceRow.Table.Columns[colCounter].ColumnName.StartsWith(columnName))
					{
						resolved.Add(this.ColumnNames[actualCounter], sourceRow.Table.Columns[colCounter].ColumnName);
						colCounter++;
						actualCounter++;
					}
					else
					{
						// On a mismatch the run restarts from the first expected name; a column that
						// breaks a partial run is retried as a run start.
						if (actualCounter == 0) colCounter++;
						actualCounter = 0;
						resolved.Clear();
					}
				}

				// A partial run, for example 10 of 13 names matched before the columns ran out, is
				// discarded so that the fallback below is used.
				if (actualCounter != this.ColumnNames.Length)
				{
					resolved.Clear();
				}
			}

			if (resolved.Count == 0)
			{
				// Fallback mapping: each property maps to its alias or its own name, whether or
				// not such a column exists.
				foreach (string item in this.ColumnNames)
				{
					resolved.Add(item, GetAlias(aliases, item));
				}
			}

			return resolved;
		}

		/// <summary>
		/// Returns the alias given for a column name, or the column name itself if none is given
		/// </summary>
		/// <param name="aliases">pairs of column name and alias</param>
		/// <param name="columnName">the column name to look up</param>
		/// <returns>the alias or the column name</returns>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find returns the first pair whose Item1 equals the name (case-sensitive)
				// or null; with aliases ("RootName","Root") the result is "Root".
				Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = alias != null ? alias.Item2 : columnName;
			}

			return columnName;
		}

		/// <summary>
		/// Populates an object from the first matching database record
		/// </summary>
		/// <param name="database">the database instance</param>
		/// <param name="where">(optional) where clause</param>
		/// <returns>the matching database object, or null if none matches</returns>
		public static SYTENEX.REF.Models.vLadleCampaigns SelectOne(CommonLibrary.Database.Database database, string where = "")
		{
			SYTENEX.REF.Models.vLadleCampaigns rtnObject = null;
			string sql = "SELECT * FROM SYTENEX.vLadleCampaigns";

			// where must not be null; an empty string means no filter.
			if (where.Length > 0)
			{
				sql += string.Format(" WHERE {0}", where);
			}

			System.Data.DataTable dt = database.ExecuteSelect(sql);

			if (dt.Rows.Count > 0)
			{
				// Only the first returned row is used, and the query has no ORDER BY, so with
				// several matches the row chosen is whatever the database returns first. No
				// aliases are passed.
				rtnObject = new SYTENEX.REF.Models.vLadleCampaigns(dt.Rows[0]);
				rtnObject.mySQLObject = database;
			}

			return rtnObject;
		}

		/// <summary>
		/// Populates an array of objects from matching database records
		/// </summary>
		/// <param name="database">the database instance</param>
		/// <param name="where">(optional) where clause</param>
		/// <param name="orderBy">(optional) order by clause</param>
		/// <param name="rowCount">(optional) int. number of rows to return</param>
		/// <returns>Array of matching database objects</returns>
		public static System.Collections.Generic.List<SYTENEX.REF.Models.vLadleCampaigns> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			System.Collections.Generic.List<SYTENEX.REF.Models.vLadleCampaigns> rtnArray = new System.Collections.Generic.List<SYTENEX.REF.Models.vLadleCampaigns>();

			string sql = "";
			// A rowCount of zero or less returns all rows. For example, rowCount 5, where "IsOpen
			// = 1" and orderBy "StartTime DESC" give "SELECT TOP 5 * FROM SYTENEX.vLadleCampaigns
			// WHERE IsOpen = 1 ORDER BY StartTime DESC", the five latest open campaigns.
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sql = string.Format("SELECT TOP {0} * FROM SYTENEX.vLadleCampaigns WHERE {1}", rowCount, where);
				}
				else
				{
					sql = string.Format("SELECT TOP {0} * FROM SYTENEX.vLadleCampaigns", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sql = string.Format("SELECT * FROM SYTENEX.vLadleCampaigns WHERE {0}", where);
				}
				else
				{
					sql = string.Format("SELECT * FROM SYTENEX.vLadleCampaigns");
				}
			}

			// ORDER BY is appended last so it follows any WHERE clause. With TOP, it decides which
			// rows are kept; where and orderBy must not be null.
			if (orderBy.Length > 0)
			{
				sql += string.Format(" ORDER BY {0}", orderBy);
			}

			System.Data.DataTable dt = database.ExecuteSelect(sql);

			// An empty result yields an empty list, never null.
			foreach (System.Data.DataRow dr in dt.Rows)
			{
				SYTENEX.REF.Models.vLadleCampaigns tmpObject = new SYTENEX.REF.Models.vLadleCampaigns(dr);
				tmpObject.mySQLObject = database;
				rtnArray.Add(tmpObject);
			}

			return rtnArray;
		}
	}
}
