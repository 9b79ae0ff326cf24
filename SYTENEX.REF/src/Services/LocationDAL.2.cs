/*
 * Gives access to location and location type rows over one "REF" database connection, which each
 * instance opens in its constructor and keeps in _db for all its methods. Lookups, updates and
 * deletes first load the row by id and answer with an ActionResponse whose Result is either the
 * entity or a not-found message, while the list methods return the data directly. Adding a
 * location checks for an existing row with the same name before inserting.
 */
namespace SYTENEX.REF.Services {
    using CommonLibrary.Database;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Logging;
    using bravilor;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class LocationDAL {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        /// <summary>
        /// The connection is opened here, before any method runs, and every method below shares
        /// this same _db.
        /// </summary>
        public LocationDAL(ILogger<RootDAL> logger, IConfiguration configuration) {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }


        public object GetLocations() {
            // The empty filter means no condition; rows come back with the highest LocationId
            // first, and 200 is passed as the row limit.
            var model = SYTENEX.REF.Models.Location.SelectMany(_db, "", "LocationId DESC", 200);
            return model;
        }

        public object GetAvailableBuildStands() {
            // The stored procedure gets no parameters, and each result row becomes one anonymous
            // object.
            DataTable dtStands = _db.ExecuteStoredProcedure("REF.GetAvailableBuildStands", new List<Parameter>());
            
            var stands = new List<object>();

            foreach (DataRow row in dtStands.Rows)
            {
                stands.Add(new {
                    LocationId = Convert.ToInt32(row["LocationId"]),
                    LocationName = row["LocationName"].ToString(),
                    RootTypeId = Convert.ToInt32(row["RootTypeId"]),
                    LocationTypeId = row["LocationTypeId"] != DBNull.Value ? Convert.ToInt32(row["LocationTypeId"]) : (int?)null,
                    SortOrder = row["SortOrder"] != DBNull.Value ? Convert.ToInt32(row["SortOrder"]) : (int?)null,
                    IsActive = Convert.ToBoolean(row["IsActive"])
                });
            }

            return stands;
        }

        public object GetLocationTypes() {
            var model = SYTENEX.REF.Models.LocationType.SelectMany(_db, "", "LocationTypeId DESC", 200);
            return model;
        }

        public object GetLocationTypeById(int locationTypeId, string[] relationships) {
            var model = SYTENEX.REF.Models.LocationType.SelectOne(_db, locationTypeId);
            // A missing row gives Success false with the id in a message string, so callers must
            // check Success before treating Result as an entity.
            if (model == null) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"locationTypeId = {locationTypeId} not found" };
            }
            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = model };;
        }


        public object GetLocationById(int locationId, string[] relationships) {
            var model = SYTENEX.REF.Models.Location.SelectOne(_db, locationId);
            if (model == null) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"locationId = {locationId} not found" };
            }
            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = model };;
        }

        public WELSAVAN.Core.API.Models.ActionResponse UpdateLocation(int locationId, MES.Framework.API.REF.FormModels.UpdateLocationModel model, string source) {
            var location = SYTENEX.REF.Models.Location.SelectOne(_db, locationId);
            if (location == null) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"locationId {locationId} not found" };
            }
            // Every editable field is overwritten from the model, so whatever the model carries
            // replaces the stored value, even where the caller meant to leave a field alone.
            location.LocationId = locationId;
            location.LocationName = model.locationName;
            location.RootTypeId = model.rootTypeId;
            location.IsActive = model.isActive;
            location.LocationTypeId = model.locationTypeId;
            location.SortOrder = model.sortOrder;

            location.Update();
            // Result is the incoming model, not the updated location.
            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = model };
        }

        public WELSAVAN.Core.API.Models.ActionResponse AddLocation(MES.Framework.API.REF.FormModels.CreateLocationModel model, string source) {
            // The name must match exactly. Single quotes are doubled so that Bay's 2 becomes
            // 'Bay''s 2' inside the SQL literal, and a null name interpolates as empty, giving
            // LocationName=''. An empty sort order and 0 are passed as ordering and limit.
            var locationsExisting = SYTENEX.REF.Models.Location.SelectMany(_db, $"LocationName='{model.locationName?.Replace("'", "''")}'", "", 0);
            if (locationsExisting.Count > 0) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"Location {model.locationName} already exists" };
            }

            var location = new SYTENEX.REF.Models.Location(_db);
            location.LocationId = model.locationId;
            location.LocationName = model.locationName;
            location.RootTypeId = model.rootTypeId;
            location.IsActive = model.isActive;
            location.LocationTypeId = model.locationTypeId;
            location.SortOrder = model.sortOrder;

            InsertResults results = location.Insert();
            // Success is reported only when Insert yields a valid identity; on success Result is
            // the new entity itself.
            if (results.IdentityValid() == false) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"location {model.locationName} can not be created (Identity)" };
            }

            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = location };

        }

        public WELSAVAN.Core.API.Models.ActionResponse DeleteLocation(int locationId, string source) {
            var location = SYTENEX.REF.Models.Location.SelectOne(_db, locationId);
            if (location == null) {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = $"Location with Id {locationId} does not exist" };
            }
            // Loading first means an unknown id gets a failure message instead of a delete that
            // matches nothing.
            location.Delete();
            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = null };

        }


    }
}
