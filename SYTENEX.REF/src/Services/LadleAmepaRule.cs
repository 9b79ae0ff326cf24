using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Business rule: Ladles moved to a location flagged RequiresAmepaTest,
    /// or returned to Service after LG4 or with a pending test request, need an
    /// AMEPA test. Tests are recorded on REF.LadleAmepaTest. A location with NULL
    /// RequiresAmepaTest never requires a test.
    /// </summary>
    public static class LadleAmepaRule
    {
        /// <summary>
        /// Prefixes Result as "AMEPA_TEST_REQUIRED: message", which clients can match.
        /// </summary>
        public const string ErrorCode = "AMEPA_TEST_REQUIRED";
        public const string StageLg4 = "LG4";
        public const string StageReturnToService = "ReturnToService";

        private static readonly HashSet<string> ValidResults = new HashSet<string> { "GOOD", "BAD" };

        /// <summary>A move/transfer needs a test when the destination location requires one.</summary>
        public static bool MoveRequiresTest(Database db, Root root, int locationId)
        {
            // Staying at the current location needs no test, even when that location requires one.
            // A null current LocationId never matches, so the checks go on.
            if (root.LocationId == locationId)
                return false; // already there, not a real move

            if (!LocationRequiresTest(db, locationId))
                return false;

            // LG4 is a coming-from context (runs immediately before Return to Service),
            // not a destination.
            if (GetLastStage(db, root.RootId) == StageLg4)
                return false;

            return true;
        }

        /// <summary>A return to Service (RootState 204 = ReturnToServiceNow) requires a test when the last stage is LG4 or a test is pending.</summary>
        public static bool ReturnToServiceRequiresTest(Database db, Root root, RootState rootState)
        {
            // A null rootState compares unequal to 204 and returns false.
            if (rootState?.RootStateId != (int)RootStateEnum.ReturnToServiceNow)
                return false;

            if (root.RootStateId == (int)RootStateEnum.ReturnToServiceNow)
                return false; // already active, no real change pending

            // The pending-test query runs only when the last stage is not LG4.
            return GetLastStage(db, root.RootId) == StageLg4 || HasPendingTest(db, root.RootId);
        }

        /// <summary>True when the client explicitly chose to skip the test.</summary>
        public static bool IsSkipped(AmepaTestForm test)
        {
            // A null form is not a skip.
            return test?.Skip == true;
        }

        /// <summary>Returns null when a valid test is present, otherwise a failed ActionResponse.</summary>
        public static ActionResponse ValidateTest(Database db, AmepaTestForm test)
        {
            // Null means valid, so callers test for null rather than Success.
            string error = GetTestError(db, test);
            if (error == null)
                return null;

            return new ActionResponse
            {
                Success = false,
                Result = $"{ErrorCode}: {error}"
            };
        }

        /// <summary>All location ids whose RequiresAmepaTest flag = true (any other
        /// value, including NULL / TRUE on inactive locations, reads as "not required").</summary>
        public static List<int> GetLocationIdsRequiringTest(Database db)
        {
            List<int> ids = new List<int>();
            // Only active locations with the flag set to 1.
            foreach (DataRow row in db.Execute("SELECT LocationId FROM REF.Location WHERE RequiresAmepaTest = 1 AND IsActive = 1").Tables[0].Rows)
                ids.Add(Convert.ToInt32(row["LocationId"]));
            return ids;
        }

        /// <summary>Ladle roots currently in LG4 (latest activity = LG4) — they need an AMEPA test before returning to Service.</summary>
        public static List<int> GetRootIdsWithReturnTestDue(Database db)
        {
            List<int> ids = new List<int>();
            // Takes the latest row per root, ordered by Timestamp and then the higher id on ties.
            // This is the same ordering GetLastStage uses, so both agree on which stage is last.
            foreach (DataRow row in db.Execute(@"
                SELECT RootId
                FROM (
                    SELECT RootId, Stage,
                           ROW_NUMBER() OVER (PARTITION BY RootId ORDER BY Timestamp DESC, LadleAmepaTestId DESC) AS RowNumber
                    FROM REF.LadleAmepaTest
                ) t
                WHERE t.RowNumber = 1 AND t.Stage = 'LG4'").Tables[0].Rows)
                ids.Add(Convert.ToInt32(row["RootId"]));
            return ids;
        }

        /// <summary>Pending test requests awaiting an attestation (no LadleAmepaTest row yet).</summary>
        public static List<LadleAmepaPendingTestDTO> GetPendingTests(Database db)
        {
            List<LadleAmepaPendingTestDTO> list = new List<LadleAmepaPendingTestDTO>();
            foreach (DataRow row in db.Execute(@"
                SELECT LadleAmepaPendingTestId, RootId, CreatedBy, Timestamp
                FROM REF.LadleAmepaPendingTest
                WHERE LadleAmepaTestId IS NULL").Tables[0].Rows)
                list.Add(new LadleAmepaPendingTestDTO
                {
                    LadleAmepaPendingTestId = Convert.ToInt32(row["LadleAmepaPendingTestId"]),
                    RootId = Convert.ToInt32(row["RootId"]),
                    CreatedBy = row["CreatedBy"].ToString(),
                    Timestamp = DateTime.SpecifyKind(Convert.ToDateTime(row["Timestamp"]), DateTimeKind.Utc)
                });
            return list;
        }

        public static bool HasPendingTest(Database db, int rootId)
        {
            DataRowCollection rows = db.Execute($"SELECT 1 FROM REF.LadleAmepaPendingTest WHERE RootId = {rootId} AND LadleAmepaTestId IS NULL").Tables[0].Rows;
            return rows.Count > 0;
        }

        private static bool LocationRequiresTest(Database db, int locationId)
        {
            DataRowCollection rows = db.Execute($"SELECT RequiresAmepaTest FROM REF.Location WHERE LocationId = {locationId}").Tables[0].Rows;
            // An unknown location or a NULL flag reads as not required.
            return rows.Count > 0 && rows[0]["RequiresAmepaTest"] != DBNull.Value && Convert.ToBoolean(rows[0]["RequiresAmepaTest"]);
        }

        private static string GetLastStage(Database db, int rootId)
        {
            DataRowCollection rows = db.Execute(
                $"SELECT TOP 1 Stage FROM REF.LadleAmepaTest WHERE RootId = {rootId} " +
                $"ORDER BY Timestamp DESC, LadleAmepaTestId DESC").Tables[0].Rows;
            // Null when the root has no test rows.
            return rows.Count > 0 ? rows[0]["Stage"].ToString() : null;
        }

        private static string GetTestError(Database db, AmepaTestForm test)
        {
            if (test == null)
                return "An AMEPA test is required for this operation.";

            // Matching is case-sensitive, so "good" is rejected. Checks run in order and only the
            // first failure is reported.
            if (test.Result == null || !ValidResults.Contains(test.Result))
                return "The AMEPA result must be GOOD or BAD.";

            if (string.IsNullOrWhiteSpace(test.Comment))
                return "The AMEPA comment is required.";

            if (!test.WorkerId.HasValue)
                return "The AMEPA operator is required.";

            // The worker is looked up last, so the database is queried only after the form fields
            // pass.
            Worker worker = Worker.SelectOne(db, test.WorkerId.Value);
            if (worker == null || !worker.IsActive)
                return $"Operator {test.WorkerId} was not found or is inactive.";

            return null;
        }
    }
}
