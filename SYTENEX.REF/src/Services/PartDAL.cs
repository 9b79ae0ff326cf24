/*
 * Manages part records over the "REF" database connection opened in the constructor and released
 * by Dispose. AddPart trims the text fields and then checks four things in turn: the name is
 * present, the name is not taken, the component-type list is not blank, and every entry in the
 * list is numeric. It then inserts the part, writes its links through UpdatePartComponentTypes
 * and, if an arrival date was given, records it in PartRefurbishment. UpdatePart, DeletePart and
 * PutInService act on rows looked up by part id, and each outcome comes back as an ActionResponse.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;

using Serilog;
using System.Text.Json;



namespace SYTENEX.REF.Services
{
    public class PartDAL :IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public PartDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getParts()
        {
            // Same listing pattern as the other services, newest PartId first, but with 0 passed
            // as the last argument instead of 200.
            return Part.SelectMany(
                _db, "", "PartId DESC", 0);

        }

        public object GetPartById(int partId, string[] relationships)
        {
            var part = Part.SelectOne(_db, partId);
            // When SelectOne finds no row, the caller gets a failure naming the id instead of
            // null.
            if (part == null)
            {
                return new ActionResponse { Success = false, Result = $"partId = {partId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = part };
        }

        public ActionResponse UpdatePart(int partId,  UpdatePartModel model, string source)
        {
            var part = Part.SelectOne(_db, partId);
            if (part == null)
            {
                return new ActionResponse { Success = false, Result = $"partId {partId} not found" };
            }

            // Null text fields become empty strings and all of them are trimmed, so "  Bolt " is
            // stored as "Bolt".
            part.PartName = (model.partName ?? "").Trim();
            part.Description = (model.description ?? "").Trim();
            part.Sku = (model.sku ?? "").Trim();
            part.Unit = (model.unit ?? "").Trim();
            part.IsActive = model.isActive;
            part.VendorId = model.vendorId;

           // The name check runs after the fields are assigned but before Update, so a blank name
           // leaves the stored row unchanged.
           if (string.IsNullOrEmpty(part.PartName))
            {
                return new ActionResponse { Success = false, Result = $"Part name is required" };
            }

            part.Update();
            // The response echoes the request model, not the saved entity.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddPart(MES.Framework.API.REF.FormModels.CreatePartModel model, string source)
        {
            // Values are normalised first, so the required-name check, the duplicate lookup and
            // the insert all see the same trimmed text.
            var partName = (model.partName ?? "").Trim();
            var description = (model.description ?? "").Trim();
            var sku = (model.sku ?? "").Trim();
            var unit = (model.unit ?? "").Trim();

            if (string.IsNullOrEmpty(partName))
            {
                return new ActionResponse { Success = false, Result = $"Part name is required" };
            }

            // Single quotes are doubled, so O'Ring becomes O''Ring inside the SQL literal. Any
            // existing row with exactly that name blocks creation.
            var results = Part.SelectMany(_db, "PartName='" + partName.Replace("'", "''") + "'");
            if (results.Count > 0)
            {
                return new ActionResponse { Success = false, Result = $"Part {partName} already exists" };
            }
            if (string.IsNullOrWhiteSpace(model.componentTypeIds))
            {
                return new ActionResponse { Success = false, Result = $"Part {model.partName} needs at least one component type" };

            }
            // Checking the list here refuses a value such as "3,x" before any part row exists.
            if (!ComponentTypeIdsValid(model.componentTypeIds))
            {
                return new ActionResponse { Success = false, Result = $"Part {model.partName} has an invalid component type list" };
            }
            

            var newPart = new Part(_db)
            {
                PartName = partName,
                Description = description,
                Sku = sku,
                Unit = unit,
                IsActive = model.isActive,
                VendorId = model.vendorId
            };

            var NewIds = newPart.Insert();
            if (!NewIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"part {partName} can not be created (Identity)" };
            }

            // Identity32 is dereferenced only after IdentityValid has passed.
            int partId = NewIds.Identity32!.Value;

            // Links are written only after the insert because they need the new part id. The list
            // was validated above, so the same check inside this call passes.
            UpdatePartComponentTypes(partId, model.componentTypeIds, source);
            // An arrival date, when present, opens a refurbishment row for the new part.
            if (model.actualArrival != null)
            {
                var RefObject = new PartRefurbishment(_db);
                RefObject.PartId = partId;
                RefObject.ArrivalDate = model.actualArrival;
                RefObject.Insert();
            }

            // Result is an anonymous object carrying the new id and the trimmed name.
            return new ActionResponse { Success = true, Result =  new { partid= partId, partName= partName } };
        }

        /// <summary>
        /// Replaces the part's whole link set: it validates the list, deletes every existing link
        /// for the part, then inserts one row per entry. For "3,4" the part ends up linked to types
        /// 3 and 4, and "3,3" inserts two rows for type 3.
        /// </summary>
        public ActionResponse UpdatePartComponentTypes(int partId, string componentTypes, string username)
        {
            if (!ComponentTypeIdsValid(componentTypes))
            {
                return new ActionResponse { Success = false, Result = $"Component type list for partId {partId} is invalid" };
            }
            // Because the delete runs before the inserts, the new list replaces the old links
            // rather than merging with them.
            PartComponentType.Delete(_db, $"PartId = { partId }");

            // String.Split keeps empty pieces, but ComponentTypeIdsValid has already rejected any
            // list that contains one.
            string[] s2 = componentTypes.Split(",");

            string[] s3 = s2.ToArray();
            foreach (var s4 in s3)
            {
                PartComponentType pt = new  PartComponentType(_db);
                // Each comma-separated entry must parse as an integer. Surrounding spaces are
                // accepted, but an empty entry such as the one in "3,,4" rejects the whole list
                // before any link is removed.
                pt.ComponentTypeId = int.Parse(s4);
                pt.PartId = partId;
                pt.Insert();

            }
            return new ActionResponse { Success = true, Result = null };

        }

        /// <summary>
        /// Returns true only when every comma-separated piece parses as an int. An empty string
        /// splits into one empty piece and fails; a null string throws on Split, and AddPart
        /// screens out null with IsNullOrWhiteSpace before calling this.
        /// </summary>
        private static bool ComponentTypeIdsValid(string componentTypes)
        {
            foreach (var s in componentTypes.Split(","))
            {
                if (!int.TryParse(s, out _)) return false;
            }
            return true;
        }

        public ActionResponse DeletePart(int partId, string source)
        {
            var part = Part.SelectOne(_db, partId);
            PartComponentType.Delete(_db, $"PartId = {partId}");
            if (part == null)
            {
                return new ActionResponse { Success = false, Result = $"Part with Id {partId} does not exist" };
            }

           
             // Removes the part row itself; its link rows were deleted earlier in this method.
             part.Delete();
            
            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse PutInService(int partId, string source)
        {
            // Ordering by RefurbishRequiredDate descending with 1 as the count picks the part's
            // latest refurbishment row. FirstOrDefault yields null when the part has none.
            var refurb = PartRefurbishment.SelectMany(_db, $"PartId = {partId}", "RefurbishRequiredDate desc", 1)
                 .FirstOrDefault();
            if (refurb == null)
            {
                return new ActionResponse { Success = false, Result = $"Part Refurbishment with PartId {partId} does not exist" };
            }
            // The arrival is stamped with the server's local time from DateTime.Now.
            refurb.ArrivalDate = DateTime.Now;
            refurb.Update();

            return new ActionResponse { Success = true, Result = null };
        }

    }
}
