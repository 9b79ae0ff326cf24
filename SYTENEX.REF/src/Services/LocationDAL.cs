/*
 * Reads and changes location and location type rows through one "REF" database connection, which
 * the constructor opens and Dispose releases, so each instance should be disposed after use.
 * Single-row reads, the update and the delete load the row by id first and wrap the outcome in an
 * ActionResponse, with a message string as Result on failure; the list methods return the data
 * directly. GetAvailableBuildStands maps a stored procedure's rows to objects with camelCase
 * names, and AddLocation refuses a name that already exists before inserting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibrary.Database;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using bravilor;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Services
{
    public class LocationDAL : IDisposable
    {
        readonly Database _db;
        readonly IConfiguration _cfg;
        readonly ILogger<RootDAL> _log;

        public void Dispose()
        {
            // Releasing the shared _db here leaves every other method of this instance without its
            // connection.
            _db.Dispose();
        }

        public LocationDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object GetLocations()
        {
            // The empty filter means no condition; the highest LocationId comes first, with 200
            // passed as the row limit.
            return Location.SelectMany(_db, "", "LocationId DESC", 200);
        }

        public object GetAvailableBuildStands()
        {
            // No parameters are sent, and each returned row becomes one anonymous object.
            DataTable dataTable = _db.ExecuteStoredProcedure("REF.GetAvailableBuildStands", new List<Parameter>());
            var result = new List<object>();
            foreach (DataRow row in dataTable.Rows)
            {
                result.Add(new
                {
                    locationId = Convert.ToInt32(row["LocationId"]),
                    locationName = row["LocationName"].ToString(),
                    rootTypeId = Convert.ToInt32(row["RootTypeId"]),
                    locationTypeId = row["LocationTypeId"] != DBNull.Value ? Convert.ToInt32(row["LocationTypeId"]) : (int?)null,
                    sortOrder = row["SortOrder"] != DBNull.Value ? Convert.ToInt32(row["SortOrder"]) : (int?)null,
                    isActive = Convert.ToBoolean(row["IsActive"])
                });
            }
            return result;
        }

        public object GetLocationTypes()
        {
            return LocationType.SelectMany(_db, "", "LocationTypeId DESC", 200);
        }

        public object GetLocationTypeById(int locationTypeId, string[] relationships)
        {
            var locationType = LocationType.SelectOne(_db, locationTypeId);
            // A missing id yields Success false with a message string as Result.
            if (locationType == null)
            {
                return new ActionResponse { Success = false, Result = $"locationTypeId = {locationTypeId} not found" };
            }
            return new ActionResponse { Success = true, Result = locationType };
        }

        public object GetLocationById(int locationId, string[] relationships)
        {
            Location location = Location.SelectOne(_db, locationId);
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = $"locationId = {locationId} not found" };
            }
            return new ActionResponse { Success = true, Result = location };
        }

        public ActionResponse UpdateLocation(int locationId, UpdateLocationModel model, string source)
        {
            var location = Location.SelectOne(_db, locationId);
            if (location == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"locationId {locationId} not found"
                };
            }
            // All fields are replaced from the model, and Result echoes the model rather than the
            // saved entity.
            location.LocationId = locationId;
            location.LocationName = model.locationName;
            location.RootTypeId = model.rootTypeId;
            location.IsActive = model.isActive;
            location.LocationTypeId = model.locationTypeId;
            location.SortOrder = model.sortOrder;
            location.Update();
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddLocation(CreateLocationModel model, string source)
        {
            // This is an exact-name duplicate check. Doubling single quotes turns Bay's 2 into
            // 'Bay''s 2', and a null name concatenates as an empty string, giving LocationName=''.
            List<Location> foundLocation = Location.SelectMany(_db, $"LocationName='" + model.locationName?.Replace("'", "''") + "'", "", 0);
            if (foundLocation.Count > 0)
            {
                return new ActionResponse { Success = false, Result = $"Location " + model.locationName + " already exists" };
            }
            var location = new Location(_db);
            location.LocationId = model.locationId;
            location.LocationName = model.locationName;
            location.RootTypeId = model.rootTypeId;
            location.IsActive = model.isActive;
            location.LocationTypeId = model.locationTypeId;
            location.SortOrder = model.sortOrder;
            // The row counts as created only when Insert yields a valid identity; the returned
            // Result is then the entity itself.
            InsertResults result = location.Insert();
            if (!result.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"location " + model.locationName + " can not be created (Identity)" };
            }
            return new ActionResponse { Success = true, Result = location };
        }

        public ActionResponse DeleteLocation(int locationId, string source)
        {
            // Loading first lets an unknown id return a failure message; on success Result is left
            // unset.
            Location foundLocation = Location.SelectOne(_db, locationId);
            if (foundLocation == null)
            {
                return new ActionResponse { Success = false, Result = $"Location with Id {locationId} does not exist" };
            }
            foundLocation.Delete();
            return new ActionResponse { Success = true };
        }
    }
}
