/*
 * Handles parts: listing, lookup by ID, create, update, delete, and stamping a refurbishment
 * arrival. AddPart first checks the name, whether the name is already taken, and a comma-separated
 * component type list. Only then does it insert the part, write its links through
 * UpdatePartComponentTypes, and possibly add a refurbishment row. In AddPart and UpdatePart, text
 * fields are trimmed and null becomes an empty string. Every method except getParts reports its
 * outcome in an ActionResponse.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using bravilor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYTENEX.REF.Services
{
    public class PartDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public PartDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getParts()
        {
            // Uses the same arguments as the link listing: an empty filter, "PartId DESC" and 200.
            // The list comes back unwrapped.
            List<Part> partList = Part.SelectMany(_db, "", "PartId DESC", 200);
            return partList;
        }

        public object GetPartById(int partId, string[] relationships)
        {
            var p = Part.SelectOne(_db, partId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partId = {partId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = p
            };
        }
        public ActionResponse UpdatePart(int partId, UpdatePartModel model, string source)
        {
            var p = Part.SelectOne(_db, partId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partId {partId} not found"
                };
            }
            // Trimming runs before the name check, so a name of "   " becomes "" and is rejected.
            p.PartName = model.partName?.Trim() ?? "";
            p.Description = model.description?.Trim() ?? "";
            p.Sku = model.sku?.Trim() ?? "";
            p.Unit = model.unit?.Trim() ?? "";
            p.IsActive = model.isActive;
            p.VendorId = model.vendorId;
            // The check comes after the fields are set on the loaded object, but the early return
            // skips Update, so nothing reaches the database.
            if (string.IsNullOrEmpty(p.PartName))
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "Part name is required"
                };
            }
            p.Update();
            // The Result is the request model, not the updated Part.
            return new ActionResponse()
            {
                Success = true,
                Result = model
            };
        }

        public ActionResponse AddPart(CreatePartModel model, string source)
        {
            var partName = model.partName?.Trim() ?? "";
            var description = model.description?.Trim() ?? "";
            var sku = model.sku?.Trim() ?? "";
            var unit = model.unit?.Trim() ?? "";
            // Checks run in this order: name, duplicate, non-blank list, parsable list. The first
            // one that fails returns.
            if (string.IsNullOrEmpty(partName))
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "Part name is required"
                };
            }
            // Single quotes are doubled for the SQL literal, so a name with an apostrophe still
            // forms one string literal. The match uses the trimmed name, so "  Seal " collides
            // with an existing "Seal".
            var existingParts = Part.SelectMany(_db, "PartName='" + partName.Replace("'", "''") + "'");
            if (existingParts.Count > 0)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "Part " + partName + " already exists"
                };
            }
            // This checks the raw model string, and the error text also uses the untrimmed
            // model.partName.
            if (string.IsNullOrWhiteSpace(model.componentTypeIds))
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "Part " + model.partName + " needs at least one component type"
                };
            }
            // int.TryParse accepts surrounding spaces, so "3, 7" passes, while "3;7" is one token
            // that fails.
            if (model.componentTypeIds.Split(",").Any(s => !int.TryParse(s, out _)))
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "Part " + model.partName + " has an invalid component type list"
                };
            }

            var p = new Part(_db);
            p.PartName = partName;
            p.Description = description;
            p.Sku = sku;
            p.Unit = unit;
            p.IsActive = model.isActive;
            p.VendorId = model.vendorId;
            var ir = p.Insert();
            // If the identity is not valid, the method stops here, before any link or
            // refurbishment row is written.
            if (!ir.IdentityValid())
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "part " + partName + " can not be created (Identity)"
                };
            }
            var id = ir.Identity32.Value;
            // The result is ignored; the list was checked before the part row was inserted.
            UpdatePartComponentTypes(id, model.componentTypeIds, source);
            // A refurbishment row is written only when an actual arrival is given. It gets the
            // part ID and that arrival date and nothing else here.
            if (model.actualArrival.HasValue)
            {
                var rf = new PartRefurbishment(_db);
                rf.PartId = id;
                rf.ArrivalDate = model.actualArrival;
                rf.Insert();
            }
            // An anonymous result carries the new identity and the trimmed name.
            return new ActionResponse() { Success = true, Result = new { PartId = id, PartName = partName } };
        }

        public ActionResponse UpdatePartComponentTypes(int partId, string componentTypes, string username)
        {
            // componentTypes must not be null, or Split throws. AddPart has already checked it is
            // non-blank.
            var componentTypeArray = componentTypes.Split(",").ToArray();
            // Blanks or non-numbers such as "3,,7" or "3, x" reject the whole list before any
            // link is removed.
            if (componentTypeArray.Any(s => !int.TryParse(s, out _)))
            {
                return new ActionResponse() { Success = false, Result = $"Component type list for partId {partId} is invalid" };
            }
            // All existing links for the part are removed, then one row is inserted per token. A
            // repeated ID such as "4,4" therefore gives two identical link rows.
            PartComponentType.Delete(_db, $"PartId = {partId}");
            foreach (var typeId in componentTypeArray)
            {
                var pct = new PartComponentType(_db);
                pct.ComponentTypeId = int.Parse(typeId);
                pct.PartId = partId;
                pct.Insert();
            }
            return new ActionResponse() { Success = true, Result = null };
        }

        public ActionResponse DeletePart(int partId, string source)
        {
            var part = Part.SelectOne(_db, partId);
            // The links are deleted before the existence check, so a call for a missing part still
            // runs this delete and then reports failure.
            PartComponentType.Delete(_db, $"PartId = {partId}");
           
            if (part == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Part with Id {partId} does not exist"
                };
            }
            // Removes only the part row itself. Refurbishment rows for the part are not touched
            // here.
            part.Delete();
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }
        public ActionResponse PutInService(int partId, string source)
        {
            // Asks for one refurbishment row for the part, ordered by RefurbishRequiredDate
            // descending, so the latest required date wins.
            var refurb = PartRefurbishment.SelectMany(_db, $"PartId = {partId}", "RefurbishRequiredDate desc", 1).FirstOrDefault();
            if (refurb == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Part Refurbishment with PartId {partId} does not exist"
                };
            }
            // Stamps local server time with DateTime.Now, unlike the UTC defaults in RootDAL's
            // date queries.
            refurb.ArrivalDate = DateTime.Now;
            refurb.Update();
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }
    }
}
