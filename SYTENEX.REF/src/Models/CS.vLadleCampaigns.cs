using System;
using System.Collections.Generic;
using SYTENEX.REF.Models;
using System.Data;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Maps the SYTENEX.vLadleCampaigns Database View to a Class
    /// </summary>
    public class vLadleCampaigns
    {
		private Database mySQLObject;
		
		public int LadleCampaignId { get; set; }
		public int RootId { get; set; }
		public string RootName { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime? EndTime { get; set; }
		public bool IsOpen { get; set; }
		public decimal DurationDays { get; set; }
		public string BarrelPartName { get; set; }
		public string BarrelVendorName { get; set; }
		public string SlagLinePartName { get; set; }
		public string SlagLineVendorName { get; set; }
		public int? TaskGroupInstanceId { get; set; }
		public int HeatCount { get; set; }
		
		/// <summary>
        /// Maps the ColumnNames of the Expected Schema to the ColumnNames of the Actual Schema
        ///
        /// Note: the Actual Schema SqlDataReader sourceRow is populated from may be larger than the Expected Schema.
        /// An extra column could be included in the result and not impact the mapping.
        /// It is NOT valid to make it smaller.
        ///
        /// If no schema is provided - it just defaults ot the order of the SqlDataReader
        /// </summary>
		private string[] ColumnNames = new string[] { "LadleCampaignId", "RootId", "RootName", "StartTime", "EndTime", "IsOpen", "DurationDays", "BarrelPartName", "BarrelVendorName", "SlagLinePartName", "SlagLineVendorName", "TaskGroupInstanceId", "HeatCount" };
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
			string alias = "";
            Dictionary<string, string> mappings = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int expectedColumnIndex = 0;
                int expectedColumnCount = sourceRow.Table.Columns.Count;
                int actualColumnIndex = 0;
                int actualColumnCount = ColumnNames.Length;

                // When the actualColumns exceeds our expectations take the opportunity to resolve mappings
                while (expectedColumnIndex < expectedColumnCount && actualColumnIndex < actualColumnCount)
                {
                    alias = GetAlias(aliases, ColumnNames[actualColumnIndex]);
                    if (sourceRow.Table.Columns[expectedColumnIndex].ColumnName.StartsWith(alias))
                    {
                        mappings.Add(ColumnNames[actualColumnIndex], sourceRow.Table.Columns[expectedColumnIndex].ColumnName);
                        expectedColumnIndex++;
                        actualColumnIndex++;
                    }
                    else
                    {
                        // reset since we didn't find a match
                        if (actualColumnIndex == 0) expectedColumnIndex++;
                        actualColumnIndex = 0;
                        mappings.Clear();
                    }
                }

                // actualColumnIndex should be equal to the last index if all columns resolved
                if(actualColumnIndex != ColumnNames.Length)
                    mappings.Clear();
            }

            // If source is smaller or resolution failed - default to 1-1 expected->actual mappings
            if(mappings.Count == 0)
            {
                foreach (var column in ColumnNames)
                {
                    mappings.Add(column, GetAlias(aliases, column));
                }
            }

            return mappings;
        }

		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                var column = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = column != null ? column.Item2 : columnName;
            }
            return columnName;
        }

		public vLadleCampaigns() {}

		public vLadleCampaigns(Database database)
        {
			mySQLObject = database;
        }

        public vLadleCampaigns(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            Populate(sourceRow, aliases);
        }

        public vLadleCampaigns(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
			mySQLObject = database;
            Populate(sourceRow, aliases);
        }

        private void Populate(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
			string alias = "";
            Dictionary<string, string> mappedValues = ResolveColumns(sourceRow, aliases);
            if (mappedValues == null)
                return;

			mappedValues.TryGetValue("LadleCampaignId", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				LadleCampaignId = sourceRow.Field<int>(alias);;
			}

			mappedValues.TryGetValue("RootId", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				RootId = sourceRow.Field<int>(alias);;
			}

			mappedValues.TryGetValue("RootName", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				RootName = sourceRow.Field<string>(alias);;
			}

			mappedValues.TryGetValue("StartTime", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				StartTime = sourceRow.Field<DateTime>(alias);;
			}

			mappedValues.TryGetValue("EndTime", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				EndTime = sourceRow.Field<DateTime?>(alias);;
			}

			mappedValues.TryGetValue("IsOpen", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				IsOpen = sourceRow.Field<bool>(alias);;
			}

			mappedValues.TryGetValue("DurationDays", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				DurationDays = sourceRow.Field<decimal>(alias);;
			}

			mappedValues.TryGetValue("BarrelPartName", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				BarrelPartName = sourceRow.Field<string>(alias);;
			}

			mappedValues.TryGetValue("BarrelVendorName", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				BarrelVendorName = sourceRow.Field<string>(alias);;
			}

			mappedValues.TryGetValue("SlagLinePartName", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				SlagLinePartName = sourceRow.Field<string>(alias);;
			}

			mappedValues.TryGetValue("SlagLineVendorName", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				SlagLineVendorName = sourceRow.Field<string>(alias);;
			}

			mappedValues.TryGetValue("TaskGroupInstanceId", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				TaskGroupInstanceId = sourceRow.Field<int?>(alias);;
			}

			mappedValues.TryGetValue("HeatCount", out alias);
			if(sourceRow.Table.Columns[alias] != null)
			{
				HeatCount = sourceRow.Field<int>(alias);;
			}

		}

		///
		/// <summary>
		/// Gets one Object from the database for a given where clause, with the assumption that the result set given by the where is one.
		/// </summary>
        public static vLadleCampaigns? SelectOne(Database database, string where = "")
		{
            vLadleCampaigns? returnValue = null;
            string sql = "SELECT * FROM SYTENEX.vLadleCampaigns";

            if (where.Length > 0)
            {
                sql += string.Format(" WHERE {0}", where);
            }

            DataTable dt = database.ExecuteSelect(sql);
            if (dt.Rows.Count > 0)
            {
                returnValue = new vLadleCampaigns(dt.Rows[0]);
				returnValue.mySQLObject = database;
            }
            return returnValue;

        }
		///
		/// <summary>
		/// Gets a list of Objects from the database for a given where clause (or None or orderBy if desired.
		/// </summary>
        public static List<vLadleCampaigns> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vLadleCampaigns> returnValue = new List<vLadleCampaigns>();
            string sql = "";

            // SQL Server Syntax for Row Count Limits
            if(rowCount > 0)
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
            if (orderBy.Length > 0)
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }

            // Execute SQL Query
            DataTable dataTable = database.ExecuteSelect(sql);

            // Fill Return Values
            foreach (DataRow row in dataTable.Rows)
            {
                vLadleCampaigns toAdd = new vLadleCampaigns(row);
                toAdd.mySQLObject = database;
                returnValue.Add(toAdd);
            }

            return returnValue;
        }
		public static readonly int RootNameMaxLength = 50;

	}
}
