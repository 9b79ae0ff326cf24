using System;
using System.Data;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class vSpecialComponent
	{

        #region Required Variables and Parameters ( _ORIG Variables Are Used For Updates )

		public static readonly int PartMaxLength = -1;
		public static readonly int PartMetricsMaxLength = -1;
		public static readonly int LastTaskMaxLength = -1;

		private Database mySQLObject;

		private int _ComponentTypeId = Constants.UNDEFINEDINT;
		private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
		private int? _RootId = null;
		private int? _RootId_ORIG = null;
		private int? _LocationId = null;
		private int? _LocationId_ORIG = null;
		private string _Part = null;
		private string _Part_ORIG = null;
		private string _PartMetrics = null;
		private string _PartMetrics_ORIG = null;
		private string _LastTask = null;
		private string _LastTask_ORIG = null;

		private bool dirty = false;
		private bool Dirty
		{
			get { return dirty; }
		}

		private bool ComponentTypeIdDirty = false;
		private bool RootIdDirty = false;
		private bool LocationIdDirty = false;
		private bool PartDirty = false;
		private bool PartMetricsDirty = false;
		private bool LastTaskDirty = false;

		private bool markForDelete = false;
		private bool MarkForDelete
		{
			get{ return markForDelete; }
			set{ markForDelete = value; }
		}


		#endregion

		public int ComponentTypeId
		{
			get { return _ComponentTypeId; }
			set
			{
				_ComponentTypeId = value;
				dirty = true;
				ComponentTypeIdDirty = true;
			}
		}
		public int? RootId
		{
			get { return _RootId; }
			set
			{
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}
		public int? LocationId
		{
			get { return _LocationId; }
			set
			{
				_LocationId = value;
				dirty = true;
				LocationIdDirty = true;
			}
		}
		public string Part
		{
			get
			{
				return _Part;
			}
			set
			{
				_Part = value.Left(-1);

				dirty = true;
				PartDirty = true;
			}
		}
		public string PartMetrics
		{
			get
			{
				return _PartMetrics;
			}
			set
			{
				_PartMetrics = value.Left(-1);

				dirty = true;
				PartMetricsDirty = true;
			}
		}
		public string LastTask
		{
			get
			{
				return _LastTask;
			}
			set
			{
				_LastTask = value.Left(-1);

				dirty = true;
				LastTaskDirty = true;
			}
		}

		#region Utility Functions

		/// <summary>
		/// This Will Reset(Undo) The Current Record( Back To Default value, including _ORIG Values )
		/// </summary>
		public void	ResetRecord()
		{
			this._ComponentTypeId = _ComponentTypeId_ORIG;
			this.ComponentTypeIdDirty = false;
			this._RootId = _RootId_ORIG;
			this.RootIdDirty = false;
			this._LocationId = _LocationId_ORIG;
			this.LocationIdDirty = false;
			this._Part = _Part_ORIG;
			this.PartDirty = false;
			this._PartMetrics = _PartMetrics_ORIG;
			this.PartMetricsDirty = false;
			this._LastTask = _LastTask_ORIG;
			this.LastTaskDirty = false;
			this.dirty = false;
			this.markForDelete = false;
		}

		#region ResolveColumns Private Variables
		string[] ColumnNames = new string[]
		{
			"ComponentTypeId",
			"RootId",
			"LocationId",
			"Part",
			"PartMetrics",
			"LastTask"
		};
		#endregion

		/// <summary>
		/// This Function Attempts To Match sourceRow Columns To This Object's ColumnNames
		/// The Function Will Check For An Exact Match Then Will Attempt To Determine Which Columns Match This Objects Columns
		/// The Dictionary <string, string> Returned Contains As The Key, The Column Name Of This Object, and The Column Name
		/// From The Source Table As The Dictionary Value.  If Not Enough Columns Match The Returned Dictionary Will Be Empty.
		/// </summary>
		/// <param name="sourceRow">The Data From This DataRow Will Be Added To This Object<param>
		/// <param name="aliases">String Arguments In A Column Name, Column Alias Pair.  The Following Would Be Used To Alias Id As vSpecialComponentId And Title As vSpecialComponentTitle : ( "Id", "vSpecialComponentId" ), ( "Title", "vSpecialComponentTitle" ).</param>
		/// <returns name="ResolvedColumns">Dictionary<string, string> Containing This Object's Column Name As The Key and The Source Table's
		/// Column Name As Value></param>
		public Dictionary<string, string> ResolveColumns( DataRow sourceRow, Tuple<string, string>[] aliases )
		{
			string tempColumnName = "";
			Dictionary<string, string> InternalMap = new Dictionary<string, string>();
			if( sourceRow.Table.Columns.Count > ColumnNames.Length )
			{
				int sourceColIndex = 0, sourceColCount = sourceRow.Table.Columns.Count;
				int colIndex = 0, colCount = ColumnNames.Length;
				while( sourceColIndex < sourceColCount && colIndex < colCount )
				{
					tempColumnName = GetAlias( aliases, ColumnNames[ colIndex ] );
					if( sourceRow.Table.Columns[ sourceColIndex ].ColumnName.StartsWith( tempColumnName ) )
					{
						InternalMap.Add( ColumnNames[ colIndex ], sourceRow.Table.Columns[ sourceColIndex ].ColumnName );
						sourceColIndex++;
						colIndex++;
					}
					else
					{
						if( colIndex == 0 ) sourceColIndex++;
						colIndex = 0;
						InternalMap.Clear();
					}
				}
				if( colIndex != ColumnNames.Length )
				{
					InternalMap.Clear();
				}
			}

			if( InternalMap.Count == 0 )
			{
				foreach( string dOMD in ColumnNames )
				{
					InternalMap.Add( dOMD, GetAlias( aliases, dOMD ) );
				}
			}
			return InternalMap;
		}

		/// <summary>
		/// This Function Returns The Alias Of A Column If Exists, else The Original Column Name Is Returned
		/// </summary>
		/// <param name="aliases">String Arguments In A Column Name, Column Alias Pair.  The Following Would Be Used To Alias Id As vSpecialComponentId And Title As vSpecialComponentTitle : ( "Id", "vSpecialComponentId" ), ( "Title", "vSpecialComponentTitle" ).</param>
		/// <returns alias>The Alias Of A Column If Exists, else The Original Column Name</returns>
		public static string GetAlias( Tuple<string, string>[] aliases, string columnName )
		{
			if( aliases != null )
			{
				Tuple<string, string> alias = Array.Find<Tuple<string, string>>( aliases, x => x.Item1 == columnName );
				columnName = alias != null ? alias.Item2 : columnName;
			}
			return columnName;
		}

		#endregion

		#region Constructors

		public vSpecialComponent()
		{
		}

		/// <summary>
		/// This Constructor Allows A CommonLibrary.Database.Database To Be Passed.  The CommonLibrary.Database.Database Is Then
		/// Used As Default If No CommonLibrary.Database.Database Is Passed To Any Function That Requires It.
		/// </summary>
		/// <param name="database">CommonLibrary.Database.Database Object</param>
		public vSpecialComponent(Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// This constructor allows an object of type vSpecialComponent to be used to initialize all fields of this instance.
		/// </summary>
		/// <param name="source">An object of type vSpecialComponent</param>
		public vSpecialComponent(vSpecialComponent source)
		{
			_ComponentTypeId = source.ComponentTypeId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_LocationId = source.LocationId;
			_LocationId_ORIG = _LocationId;
			_Part = source.Part;
			_Part_ORIG = _Part;
			_PartMetrics = source.PartMetrics;
			_PartMetrics_ORIG = _PartMetrics;
			_LastTask = source.LastTask;
			_LastTask_ORIG = _LastTask;

			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// This Construstor Takes A DataRow As A Parameter Which Will Be Used To Initialize This Objects Fields.  The Variable "aliases" Allows
		/// The User To Specify The Alias Of A Column If Required.  If aliases Are Provided ResolveColumns Will Use The Alias Over
		/// The Actual Column Name
		/// </summary>
		/// <param name="sourceRow">A DataRow From A DataTable.  This Will Most Commonly Be Called After Using mySQLObject.ExecuteSelect.</param>
		/// <param name="aliases">String Arguments In A Column Name, Column Alias Pair.  The Following Would Be Used To Alias Id As vSpecialComponentId And Title As vSpecialComponentTitle : ( "Id", "vSpecialComponentId" ), ( "Title", "vSpecialComponentTitle" ).</param>
		public vSpecialComponent( DataRow sourceRow, params Tuple<string, string>[] aliases )
		{
			string tempField = "";
			
			Dictionary<string, string> Map = ResolveColumns( sourceRow, aliases );
			
			if( Map != null )
			{

				Map.TryGetValue( "ComponentTypeId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_ComponentTypeId = sourceRow.Field<int>( tempField );}
				this._ComponentTypeId_ORIG = _ComponentTypeId;
				
				Map.TryGetValue( "RootId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_RootId = sourceRow.Field<int?>( tempField );}
				this._RootId_ORIG = _RootId;
				
				Map.TryGetValue( "LocationId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_LocationId = sourceRow.Field<int?>( tempField );}
				this._LocationId_ORIG = _LocationId;
				
				Map.TryGetValue( "Part", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_Part = sourceRow.Field<string>( tempField );}
				this._Part_ORIG = _Part;
				
				Map.TryGetValue( "PartMetrics", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_PartMetrics = sourceRow.Field<string>( tempField );}
				this._PartMetrics_ORIG = _PartMetrics;
				
				Map.TryGetValue( "LastTask", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_LastTask = sourceRow.Field<string>( tempField );}
				this._LastTask_ORIG = _LastTask;
			}
		}
		
		/// <summary>
		/// This Construstor Takes A CommonLibrary.Database.Database and A DataRow As Parameters.  The DataRow Will Be Used To Initialize This Objects Fields.
		/// The Variable "aliases" Allows The User To Specify The Alias Of A Column If Required.  If aliases Are Provided ResolveColumns 
		/// Will Use The Alias Over The Actual Column Name.  The CommonLibrary.Database.Database Objects Is Then Used As Default mySQLObject In All Functions
		/// That Require It.
		/// </summary>
		/// <param name="database">CommonLibrary.Database.Database Object </param>
		/// <param name="sourceRow">A DataRow From A DataTable.  This Will Most Commonly Be Called After Using mySQLObject.ExecuteSelect.</param>
		/// <param name="aliases">String Arguments In A Column Name, Column Alias Pair.  The Following Would Be Used To Alias Id As vSpecialComponentId And Title As vSpecialComponentTitle : ( "Id", "vSpecialComponentId" ), ( "Title", "vSpecialComponentTitle" ).</param>
		public vSpecialComponent( Database database, DataRow sourceRow, params Tuple<string, string>[] aliases )
		{
			string tempField = "";
			
			Dictionary<string, string> Map = ResolveColumns( sourceRow, aliases );

			if( Map != null )
			{
				mySQLObject = database;

				Map.TryGetValue( "ComponentTypeId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_ComponentTypeId = sourceRow.Field<int>( tempField );}
				this._ComponentTypeId_ORIG = _ComponentTypeId;
				
				Map.TryGetValue( "RootId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_RootId = sourceRow.Field<int?>( tempField );}
				this._RootId_ORIG = _RootId;
				
				Map.TryGetValue( "LocationId", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_LocationId = sourceRow.Field<int?>( tempField );}
				this._LocationId_ORIG = _LocationId;
				
				Map.TryGetValue( "Part", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_Part = sourceRow.Field<string>( tempField );}
				this._Part_ORIG = _Part;
				
				Map.TryGetValue( "PartMetrics", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_PartMetrics = sourceRow.Field<string>( tempField );}
				this._PartMetrics_ORIG = _PartMetrics;
				
				Map.TryGetValue( "LastTask", out tempField );
				if( sourceRow.Table.Columns[ tempField ] != null ) {_LastTask = sourceRow.Field<string>( tempField );}
				this._LastTask_ORIG = _LastTask;
			}
		}

		#endregion

		#region Database Functions

		public static vSpecialComponent SelectOne( Database database )
		{
			vSpecialComponent record = null;
			string query = "SELECT * FROM vSpecialComponent";
			DataTable dt = database.ExecuteSelect( query );
			if( dt.Rows.Count > 0 )
			{
				record = new vSpecialComponent( dt.Rows[0] );
				record.mySQLObject = database;
			}

			return record;
		}

		public static void SelectMax()
		{
		}


		public static List<vSpecialComponent> SelectMany( Database database, string where = "", string orderBy = "", int rowCount = 0  )
		{
			List<vSpecialComponent> list = new List<vSpecialComponent>();
			string query = "";

			if( rowCount > 0 )
			{
				if( where.Length > 0 )
				{
					query = String.Format( "SELECT TOP {0} * FROM vSpecialComponent WHERE {1}", rowCount, where );
				}
				else
				{
					query = String.Format( "SELECT TOP {0} * FROM vSpecialComponent", rowCount );
				}

			}
			else
			{
				if( where.Length > 0 )
				{
					query = String.Format( "SELECT * FROM vSpecialComponent WHERE {0}", where );
				}
				else
				{
					query = String.Format( "SELECT * FROM vSpecialComponent" );
				}
			}

			if( orderBy.Length > 0 )
			{
				query += String.Format( " ORDER BY {0}", orderBy );
			}

			DataTable dt = database.ExecuteSelect( query );
			foreach( DataRow dr in dt.Rows )
			{
				vSpecialComponent temp = new vSpecialComponent( dr );
				temp.mySQLObject = database;
				list.Add( temp );
			}

			return list;
		}

		/// <summary>
		/// This Method Creates An Insert String Using The Current DataRow
		/// </summary>
		/// <returns>Query</returns>
		public string CreateInsert()
		{
			string query = "INSERT INTO vSpecialComponent";
			string fieldList = "(";
			string valueList = " VALUES (";
			string comma = "";

			if( ComponentTypeIdDirty )
			{
				fieldList += String.Format( "{0}ComponentTypeId", comma );
				valueList += String.Format( "{0}{1}", comma, ComponentTypeId );
				comma = ",";
			}

			if( RootIdDirty )
			{
				fieldList += String.Format( "{0}RootId", comma );
				if( _RootId == null )
				{
					valueList += String.Format( "{0}null", comma );
				}
				else
				{
					valueList += String.Format( "{0}{1}", comma, RootId );
				}
				comma = ",";
			}

			if( LocationIdDirty )
			{
				fieldList += String.Format( "{0}LocationId", comma );
				if( _LocationId == null )
				{
					valueList += String.Format( "{0}null", comma );
				}
				else
				{
					valueList += String.Format( "{0}{1}", comma, LocationId );
				}
				comma = ",";
			}

			if( PartDirty )
			{
				fieldList += String.Format( "{0}Part", comma );
				string tempPart = Part;
				tempPart = tempPart?.Replace( "'", "''" );
				valueList += tempPart == null ? String.Format( "{0}null", comma ) : String.Format( "{0}'{1}'", comma, tempPart );
				comma = ",";
			}

			if( PartMetricsDirty )
			{
				fieldList += String.Format( "{0}PartMetrics", comma );
				string tempPartMetrics = PartMetrics;
				tempPartMetrics = tempPartMetrics?.Replace( "'", "''" );
				valueList += tempPartMetrics == null ? String.Format( "{0}null", comma ) : String.Format( "{0}'{1}'", comma, tempPartMetrics );
				comma = ",";
			}

			if( LastTaskDirty )
			{
				fieldList += String.Format( "{0}LastTask", comma );
				string tempLastTask = LastTask;
				tempLastTask = tempLastTask?.Replace( "'", "''" );
				valueList += tempLastTask == null ? String.Format( "{0}null", comma ) : String.Format( "{0}'{1}'", comma, tempLastTask );
				comma = ",";
			}

			query += fieldList + ")";
			query += valueList + ")";

			return comma.Length > 0 ? query : "";
		}
		/// <summary>
		/// This Method Attempts To Insert A New Row Using The Current DataRow
		/// </summary>
		/// <returns>Returns CommonLibrary.Database.InsertResults Indicating The Result Of The Operation</returns>
		public InsertResults Insert( Database database )
		{
			InsertResults retval = null;
			string insert = CreateInsert();
			if( insert.Length > 0 )
			{
				retval = database.ExecuteInsert( insert );
				if(  retval != null && retval.RowCount > 0 )
				{
					this.dirty = false;
					this.ComponentTypeIdDirty = false;
					this.RootIdDirty = false;
					this.LocationIdDirty = false;
					this.PartDirty = false;
					this.PartMetricsDirty = false;
					this.LastTaskDirty = false;
					this._ComponentTypeId_ORIG = _ComponentTypeId;
					this._RootId_ORIG = _RootId;
					this._LocationId_ORIG = _LocationId;
					this._Part_ORIG = _Part;
					this._PartMetrics_ORIG = _PartMetrics;
					this._LastTask_ORIG = _LastTask;
				}
			}
			return retval;
		}
		/// <summary>
		///  This Method Attempts To Insert A New Row Using The Current DataRow And The Default CommonLibrary.Database.Database
		/// </summary>
		/// <returns>CommonLibrary.Database.InsertResults</returns>
		public InsertResults Insert()
		{
			InsertResults retval =  null;
			if( mySQLObject != null )
			{
				retval = Insert( mySQLObject );
			}
			else
			{
				throw new Exception( "SQLObject is null" );
			}
			return retval;
		}
		/// <summary>
		/// This Method Creates An Update String Using The Current DataRow.  Only Modified Fields Are Used.
		/// </summary>
		/// <returns>Query</returns>
		public string CreateUpdate() 
		{
			string query = "";

			if ( this.dirty )
			{
				this.dirty = false;
				string comma = "";
				string updateClause = "";
				
				query = "UPDATE vSpecialComponent SET ";

				if ( ComponentTypeIdDirty )
				{
					this.dirty = true;
					updateClause = String.Format( "{0}ComponentTypeId = {1}", comma, ComponentTypeId );
					comma = ",";
					query += updateClause;
				}

				if ( RootIdDirty )
				{
					this.dirty = true;
					if( _RootId == null )
					{
						updateClause = String.Format( "{0}RootId = NULL", comma, RootId );
					}
					else
					{
						updateClause = String.Format( "{0}RootId = {1}", comma, RootId );
					}
					comma = ",";
					query += updateClause;
				}

				if ( LocationIdDirty )
				{
					this.dirty = true;
					if( _LocationId == null )
					{
						updateClause = String.Format( "{0}LocationId = NULL", comma, LocationId );
					}
					else
					{
						updateClause = String.Format( "{0}LocationId = {1}", comma, LocationId );
					}
					comma = ",";
					query += updateClause;
				}

				if ( PartDirty )
				{
					this.dirty = true;
					if( _Part == null )
					{
						updateClause = String.Format( "{0}Part = NULL", comma, _Part );
					}
					else
					{
						string tempPart = Part;
						tempPart = tempPart.Replace("'","''");
						updateClause = String.Format( "{0}Part = '{1}'", comma, tempPart );
					}
					comma = ",";
					query += updateClause;
				}

				if ( PartMetricsDirty )
				{
					this.dirty = true;
					if( _PartMetrics == null )
					{
						updateClause = String.Format( "{0}PartMetrics = NULL", comma, _PartMetrics );
					}
					else
					{
						string tempPartMetrics = PartMetrics;
						tempPartMetrics = tempPartMetrics.Replace("'","''");
						updateClause = String.Format( "{0}PartMetrics = '{1}'", comma, tempPartMetrics );
					}
					comma = ",";
					query += updateClause;
				}

				if ( LastTaskDirty )
				{
					this.dirty = true;
					if( _LastTask == null )
					{
						updateClause = String.Format( "{0}LastTask = NULL", comma, _LastTask );
					}
					else
					{
						string tempLastTask = LastTask;
						tempLastTask = tempLastTask.Replace("'","''");
						updateClause = String.Format( "{0}LastTask = '{1}'", comma, tempLastTask );
					}
					comma = ",";
					query += updateClause;
				}
			}

			if( !dirty )
			{
				query = "";
			}

			return query;
		}
		/// <summary>
		/// This Method Creates An Update String And Attempts To Update Using The Current DataRow ( WARNING : Query Will Update All Row's )
		/// </summary>
		/// <returns>Boolean Indicating Whether Or Not Update Succeeded</returns>
		public bool UpdateNoWhereClause( Database database )
		{
			bool retval = true;
			string query = CreateUpdate();
			if( query.Length > 0 )
			{
				retval = ( database.ExecuteUpdate( query ) > 0 );
				if( retval )
				{
					this.dirty = false;
					this.ComponentTypeIdDirty = false;
					this.RootIdDirty = false;
					this.LocationIdDirty = false;
					this.PartDirty = false;
					this.PartMetricsDirty = false;
					this.LastTaskDirty = false;
					this._ComponentTypeId_ORIG = _ComponentTypeId;
					this._RootId_ORIG = _RootId;
					this._LocationId_ORIG = _LocationId;
					this._Part_ORIG = _Part;
					this._PartMetrics_ORIG = _PartMetrics;
					this._LastTask_ORIG = _LastTask;
				}
			}
			return retval;
		}

	/// <summary>
		/// This Method Creates An Update String And Attempts To Update Using The Current DataRow And The Default CommonLibrary.Database.Database
		/// ( WARNING : Query Will Update All Row's )
		/// </summary>
		/// <returns>Returns Boolean Indicating Whether Or Not Update Succeeded</returns>
		public bool UpdateNoWhereClause()
		{
			bool retval = false;
			if( mySQLObject != null )
			{
				retval = UpdateNoWhereClause( mySQLObject );
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retval;
		}
		/// <summary>
		/// This Method Attempts To Update Using The Current DataRow And The where Clause Provided
		/// </summary>
		/// <param name="where">Where Clause, Appended As Given ( Include The Word WHERE ).  For Example WHERE UserName = 'ImaUser'.</param>
		/// <returns>Boolean Indicating Whether Or Not Update Succeeded</returns>
		public bool Update( Database database, string where)
		{
			bool retval = true;

			string comma = "";
			string updateClause = "";

			string query = "UPDATE vSpecialComponent SET ";
			if ( ComponentTypeId != this._ComponentTypeId_ORIG )
			{
				updateClause = String.Format( "{0}ComponentTypeId = {1}", comma, ComponentTypeId );
				comma = ",";
				query += updateClause;
			}
			if ( RootId != this._RootId_ORIG )
			{
				updateClause = String.Format( "{0}RootId = {1}", comma, RootId == null ? "NULL" : RootId.ToString() );
				comma = ",";
				query += updateClause;
			}
			if ( LocationId != this._LocationId_ORIG )
			{
				updateClause = String.Format( "{0}LocationId = {1}", comma, LocationId == null ? "NULL" : LocationId.ToString() );
				comma = ",";
				query += updateClause;
			}
			if ( Part != this._Part_ORIG )
			{
				string tempPart = Part;
				tempPart = tempPart?.Replace("'","''");
				updateClause = tempPart == null ? String.Format( "{0}Part = NULL", comma ) : String.Format( "{0}Part = '{1}'", comma, tempPart );
				comma = ",";
				query += updateClause;
			}
			if ( PartMetrics != this._PartMetrics_ORIG )
			{
				string tempPartMetrics = PartMetrics;
				tempPartMetrics = tempPartMetrics?.Replace("'","''");
				updateClause = tempPartMetrics == null ? String.Format( "{0}PartMetrics = NULL", comma ) : String.Format( "{0}PartMetrics = '{1}'", comma, tempPartMetrics );
				comma = ",";
				query += updateClause;
			}
			if ( LastTask != this._LastTask_ORIG )
			{
				string tempLastTask = LastTask;
				tempLastTask = tempLastTask?.Replace("'","''");
				updateClause = tempLastTask == null ? String.Format( "{0}LastTask = NULL", comma ) : String.Format( "{0}LastTask = '{1}'", comma, tempLastTask );
				comma = ",";
				query += updateClause;
			}
			query +=  " ";
			query += where;

			if ( comma.Length > 0 )
			{
				retval = ( database.ExecuteUpdate( query ) > 0 );
			}
			return retval;
		}
		/// <summary>
		/// This Method Creates An Insert ( If No Row Exists ) or Update String ( If A Row Exists ) Using The Current DataRow
		/// ( WARNING : Query Will Update All Row's )
		/// </summary>
		/// <returns>Returns CommonLibrary.Database.InsertResults Indicating The Result Of The Operation</returns>
		public InsertResults InsertOrUpdateNoWhereClause( Database database )
		{
			InsertResults results = null;
			bool tempCheck = true;
			string query = String.Format( "SELECT COUNT(*) FROM vSpecialComponent " );
			DataTable dt = database.ExecuteSelect( query );
			if( dt.Rows.Count > 0 )
			{
				tempCheck = ( Convert.ToInt32( dt.Rows[0][0] ) == 0 );
			}
			if( tempCheck )
			{
				results = Insert( database );
				results?.IdentityValid();

				if( results != null && results.RowCount > 0 )
				{
					this.dirty = false;
				}
			}
			else
			{
				if( UpdateNoWhereClause( database ) )
				{
					results = new InsertResults( 1, null, false );
					this.dirty = false;
				}
				else
				{
					results = new InsertResults( 0, null, false );
				}
			}
			return results;
		}
		/// <summary>
		/// This Method Creates An Insert ( If No Row Exists ) or Update String ( If A Row Exists ) Using The Current DataRow And The Default CommonLibrary.Database.Database
		/// ( WARNING : Query Will Update All Row's )
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults retval = null;
			if( mySQLObject != null )
			{
				retval = InsertOrUpdateNoWhereClause( mySQLObject );
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retval;
		}

		/// <summary>
		/// This Method Creates A Delete String Using The Current DataRow. Will Attempt To Use PrimaryKey And value.  
		/// If No PrimaryKey Exists Or If The Property value Is Invalid This Method Will Throw An Exception
		/// </summary>
		/// <returns>Query</returns> 
		public string CreateDelete()
		{
			string query = "DELETE FROM vSpecialComponent ";

			string primaryKeyClause = "";
			if( primaryKeyClause.Length == 0 )
			{
				throw new Exception( "No unique key exists for this table.  Cannot call CreateDelete" );
			}

			return query;
		}

		/// <summary>
		/// This Method Creates A Delete String Using The Current DataRow.  Will Attempt To Use PrimaryKey And value.  
		/// If No PrimaryKey Exists Or If The Property value Is Invalid This Method Will Throw An Exception
		/// </summary>
		/// <returns>Boolean Indicating Whether Or Not Delete Succeeded</returns>      
		public bool DeleteNoWhereClause( Database database )
		{
			bool retval = true;
			string query = CreateDelete();
			if( query.Length > 0 )
			{
				retval = ( database.ExecuteDelete( query ) > 0 );
			}
			return retval;
		}

		/// <summary>
		/// This Method Creates A Delete String Using The Current DataRow And Attempts To Delete Using The Default Conec
		/// Will Attempt To Use PrimaryKey And value.  If No PrimaryKey Exists Or If The Property value Is Invalid This Method Will Throw An Exception
		/// </summary>
		/// <returns>Returns Boolean Indicating Whether Or Not Delete Succeeded</returns>    
		public bool DeleteNoWhereClause()
		{
			bool retval = false;
			if( mySQLObject != null )
			{
				retval = DeleteNoWhereClause( mySQLObject );
			}
			else
			{
				throw new Exception( "SQLObject is null" );
			}
			return retval;
		}

		/// <summary>
		/// This Method Creates A Delete String Using The Default where Clause  (WARNING : Query Will Delete All Row's )
		/// </summary>
		/// <returns>Boolean Indicating Whether Or Not Delete Succeeded</returns>
		public static bool Delete( Database database, string where )
		{
			bool retval = true;
			string query = String.Format( "DELETE FROM vSpecialComponent WHERE {0}", where );
			if( query.Length > 0 )
			{
				retval = ( database.ExecuteDelete( query ) > 0 );
			}
			return retval;
		}
		/// <summary>
		/// This Method Creates A Delete String And Attempts To Delete Using The Current DataRow And The Default
		/// CommonLibrary.Database.Database Using The where Clause Provided
		/// </summary>
		/// <param name="where">Where Clause ( Do Not Use The Word WHERE ).  For Example UserName = 'ImaUser'.</param>
		/// <returns>Returns Boolean Indicating Whether Or Not Delete Succeeded</returns>
		public bool Delete( string where )
		{
			bool retval = false;
			if( mySQLObject != null )
			{
				retval = Delete( mySQLObject, where );
			}
			else
			{
				throw new Exception( "SQLObject is null" );
			}
			return retval;
		}


		#endregion
	}
}
