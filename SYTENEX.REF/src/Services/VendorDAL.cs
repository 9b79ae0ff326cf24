/*
 * Serves vendor reads and edits through the Vendor model. The list read returns the model's result
 * as is, while each single-row call answers with an ActionResponse whose Success flag says whether
 * it worked and whose Result holds the row, the echoed input, the new id or a message naming the
 * failing id or name. Every method runs on the one connection opened in the constructor, and each
 * write logs the caller-given source.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Data access for vendors over its own "REF" connection. Dispose the instance to close it.
    /// </summary>
    public class VendorDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<VendorDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public VendorDAL(ILogger<VendorDAL> logger, IConfiguration configuration)
        {
            // Opening here, not per call, means every later method shares this one connection
            // until Dispose.
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getVendors()
        {
            // Unlike the other reads this is not wrapped in an ActionResponse; the order text puts
            // the highest VendorId first.
            return Vendor.SelectMany(_db, "", "VendorId DESC", 200);
        }

        public ActionResponse GetVendorById(int vendorId, string[] relationships)
        {
            var vendor = Vendor.SelectOne(_db, vendorId);
            if (vendor == null)
            {
                return new ActionResponse { Success = false, Result = $"vendorId = {vendorId} not found" };
            }
            return new ActionResponse { Success = true, Result = vendor };
        }

        public ActionResponse UpdateVendor(int vendorId, UpdateVendorModel model, string source)
        {
            var vendor = Vendor.SelectOne(_db, vendorId);
            if (vendor == null)
            {
                return new ActionResponse { Success = false, Result = $"vendorId {vendorId} not found" };
            }

            // All three fields are overwritten, so a null name or false flag in the model replaces
            // the stored value.
            vendor.VendorName = model.vendorName;
            vendor.NSBLVendorId = model.nsblVendorId;
            vendor.IsActive = model.isActive;
            vendor.Update();
            _log.LogInformation($"Vendor {vendorId} updated by {source}");
            // Result echoes the submitted model, not the row as read back after Update.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddVendor(CreateVendorModel model, string source)
        {
            // The name is compared here, not spliced into the SQL.
            if (Vendor.SelectMany(_db).Any(x => string.Equals(x.VendorName, model.vendorName, StringComparison.OrdinalIgnoreCase)))
            {
                // The comparison ignores case, so adding "ACME" fails when "Acme" exists.
                return new ActionResponse { Success = false, Result = $"vendor {model.vendorName} already exists" };
            }

            var vendor = new Vendor(_db);
            vendor.VendorName = model.vendorName;
            vendor.NSBLVendorId = model.nsblVendorId;
            vendor.IsActive = model.isActive;
            // A null result or an invalid identity means no usable key came back; the call then
            // fails without logging.
            var newIds = vendor.Insert();
            if (newIds == null || !newIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"vendor {model.vendorName} can not be created (Identity)" };
            }
            _log.LogInformation($"Vendor {model.vendorName} created by {source}");
            // On success Result is the new key as an int, taken from Identity32.
            return new ActionResponse { Success = true, Result = newIds.Identity32.Value };
        }

        public ActionResponse DeleteVendor(int vendorId, string source)
        {
            var vendor = Vendor.SelectOne(_db, vendorId);
            if (vendor == null)
            {
                return new ActionResponse { Success = false, Result = $"vendor with Id {vendorId} does not exist" };
            }
            // The row is loaded first so a missing id gets its own message; on success Result is
            // null.
            vendor.Delete();
            _log.LogInformation($"Vendor {vendorId} deleted by {source}");
            return new ActionResponse { Success = true, Result = null };
        }
    }
}
