/*
 * Reads and updates ladle data in the REF database: the plant overview, heat and task group
 * histories, campaign lists, ladle DTOs with their location and current heat, and the tap
 * temperature alert configuration and alerts. Queries in this class run on one connection that the
 * constructor opens and Dispose releases. Ladle moves go through ChangeLadleLocation, which
 * XMLChangeHeatLocation calls for a heat in a ladle, ChangeLadleCurrentStatus calls before saving
 * state and comments, and XMLDepartHeat reaches through XMLChangeHeatLocation. Heat-side writes
 * are passed to HeatDAL. Arrival at a turnaround location creates or reuses a task group instance
 * through TaskGroupInstanceDAL.
 */
using CommonLibrary.Database;
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using bravilor;
using SYTENEX.REF.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Services
{

    public class LadleDAL : IDisposable
    {
        /// <summary>
        /// Releases only the connection this instance opened; the injected HeatDAL and
        /// TaskGroupInstanceDAL are left for their owner to dispose.
        /// </summary>
        public void Dispose() { _db.Dispose(); }
        /// <summary>
        /// Owned by this instance: created and opened in the constructor, used by every query
        /// method here, and disposed in Dispose.
        /// </summary>
        private readonly CommonLibrary.Database.Database _db;
        private readonly Microsoft.Extensions.Configuration.IConfiguration _cfg;
        private readonly ILogger<LadleDAL> _log;
        /// <summary>
        /// Receives the heat-side writes (ladle open and close times, open type, ladle assignment,
        /// orphan heat moves, finish time) and supplies the current heats used when building ladle
        /// DTOs.
        /// </summary>
        private readonly HeatDAL _heatDal;
        /// <summary>
        /// Used only when a ladle arrives at a LadleTD location, to create or reuse the turnaround
        /// task group instance.
        /// </summary>
        private readonly TaskGroupInstanceDAL _tgiDAL;

        public LadleDAL(ILogger<LadleDAL> logger, Microsoft.Extensions.Configuration.IConfiguration configuration, RootDAL rootDal, HeatDAL heatDal, TaskGroupInstanceDAL tgiDal)
        {
            _db = new CommonLibrary.Database.Database();
            _cfg = configuration;
            _log = logger;
            _heatDal = heatDal;
            _tgiDAL = tgiDal;


            // The connection is opened during construction with the REF connection string, so the
            // methods below use _db without opening it first.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example A'B
        /// becomes A''B. A null input returns null, and string concatenation then treats it as
        /// empty, giving a comparison with ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Builds two keyed lookups: every vLadleLocation row as a LocationDTO keyed by LocationId,
        /// and EAF status rows keyed by EAFName. ToDictionary throws ArgumentException if two rows
        /// share a key.
        /// </summary>
        public LadlePlantOverviewResponse GetPlantOverview()
        {
            LadlePlantOverviewResponse response = new LadlePlantOverviewResponse();

            var locations = vLadleLocation.SelectMany(_db, "", "", 0).Select(z => { return new LocationDTO(z); });
            response.Locations = locations.ToDictionary(x => x.LocationId, x => x);
            response.EAFs = vEAFStatus.SelectMany(_db, "", "", 10).ToDictionary(x => x.EAFName, x => x);


            return response;
        }

        /// <summary>
        /// Returns a root's task group instances, newest CreationTimestamp first. Each date bound
        /// is optional: a bound that is missing or fails to parse adds no condition.
        /// </summary>
        public List<vShortTaskGroupInstance> GetTGIsForRoot(int rootId, DateRangeParams dateRangeParams)
        {

            // AssumeUniversal reads a string without an offset as UTC, and TryParse then returns
            // it as local time, so ToUniversalTime below converts it back to UTC before it is
            // formatted.
            bool fromDate = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime from);

            bool toDate = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime to);

            string extra = "";

            if (fromDate)
            {
                // The leading AND joins this condition onto the RootId condition in the final
                // filter, so the text must keep starting with a space and AND.
                extra += " AND CreationTimestamp >= '" + from.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
            
            }
            if (toDate)
            {
                extra += " AND CreationTimestamp <= '" + to.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";

            }


            // The filter text is RootId=<id> followed by any date conditions. With no valid dates
            // it is just RootId=<id> and a trailing space.
            return vShortTaskGroupInstance.SelectMany(_db, $"RootId={rootId} {extra}", "CreationTimestamp desc", 100);
        }

        /// <summary>
        /// Uses the same date handling as GetTGIsForRoot, but it filters heats on TapStartTime, and
        /// the root id is matched against the heat's LadleId column.
        /// </summary>
        public List<vHeat> GetHeatList(int rootId, DateRangeParams dateRangeParams)
        {
            bool fromDate = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime from);

            bool toDate = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime to);

            string extra = "";

            if (fromDate)
            {
                extra += " AND TapStartTime >= '" + from.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";

            }
            if (toDate)
            {
                extra += " AND TapStartTime <= '" + to.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";

            }


            return vHeat.SelectMany(_db, $"LadleId={rootId} {extra}", "TapStartTime desc", 100);
        }

        /// <summary>
        /// Collects conditions in a list and joins them with AND, so each one is optional. With no
        /// rootId and no parseable dates the filter is an empty string, as GetPlantOverview also
        /// passes.
        /// </summary>
        public List<vLadleCampaigns> GetLadleCampaigns(int? rootId, DateRangeParams dateRangeParams)
        {
            var whereClauses = new List<string>();

            if (rootId.HasValue)
            {
                whereClauses.Add($"RootId={rootId.Value}");
            }

            bool fromDate = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime from);

            bool toDate = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeUniversal, out DateTime to);

            if (fromDate)
            {
                whereClauses.Add($"StartTime >= '" + from.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
            }
            if (toDate)
            {
                whereClauses.Add($"StartTime <= '" + to.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
            }


            string where = string.Join(" AND ", whereClauses);
            return vLadleCampaigns.SelectMany(_db, where, "StartTime desc", 0);
        }



        /// <summary>
        /// Change the ladle location. If in the new location another ladle is present, it is moved to a free
        /// slot in the Queue. if there is no free spot, return an error
        /// </summary>
        /// <param name="rootId">Ladle</param>
        /// <param name="locationId">Location</param>
        /// <param name="source">Origin of the move</param>
        /// <returns>Success/OK</returns>
        public ActionResponse ChangeLadleLocation(int rootId, int locationId, string source)
        {
            // The ladle, the target location and the ladle already there are all loaded before any
            // check. The occupant is found by the target's LocationId, and FirstOrDefault takes
            // only one row if several share it.
            Root newLadle = Root.SelectMany(_db, $"RootId={rootId}", "", 0).FirstOrDefault();

            Location newLocation = Location.SelectMany(_db, $"LocationId={locationId}", "", 0).FirstOrDefault();
            Root prevLadle = newLocation == null ? null : Root.SelectMany(_db, $"LocationId={newLocation.LocationId}", "", 0).FirstOrDefault();


            // The carried heat is read once, before the move, and later drives both the wording of
            // the move log and whether a heat event is written.
            Heat heatInLadle = newLadle == null ? null : Helpers.GetHeatInLadle(_db, newLadle.RootId);


            if (newLadle == null)
            {
                return new ActionResponse() { Success = false, Result = "Root not found " };
            }

            if (newLadle.RootTypeId != (int)RootTypeEnum.Ladle)
            {
                return new ActionResponse() { Success = false, Result = "Root " + newLadle.RootName + " is not a Ladle" };
            }



            if (newLadle.RootTypeId != (int)RootTypeEnum.Ladle)
            {
                return new ActionResponse() { Success = false, Result = "Root " + newLadle.RootName + " is not a Ladle" };
            }

            if (newLocation == null)
            {
                return new ActionResponse() { Success = false, Result = "location not found " };
            }

            // The slide gate flag is read from vLadleWOComponents. If the ladle has no row there,
            // the check is skipped and the move goes on.
            var ladleStatus = vLadleWOComponents.SelectMany(_db, $"RootId={rootId}", "", 0).FirstOrDefault();

            if (ladleStatus != null)
            {
                if (ladleStatus.SlideGateLeftOpenForPreheat == 1)
                {
                    // CAS areas, Caster, TD2, TD3, RH moves, Heatfettle - prevent the bump
                    int[] disablePreheatMoves = { 8, 7, 48, 44, 10, 11, 9, 330, 331 };
                        
                    // A ladle whose SlideGateLeftOpenForPreheat is 1 is refused for any location
                    // id in the list above. Any other flag value, or any location id not in the
                    // list, passes.
                    if (disablePreheatMoves.Contains(locationId))
                    {
                        return new ActionResponse() { Success = false, Result = $"Cannot move ladle {newLadle.RootName} with open slide gate to target location" };
                    }

                }
            }
            
            // A move to the ladle's current location reports success at once. No bump, event,
            // TemporaryHeatId clearing or turnaround task group step happens.
            if (newLadle.LocationId == newLocation.LocationId)
            {
                return new ActionResponse() { Success = true, Result = $"Root {newLadle.RootName} already in Location {newLocation.LocationName} " };

            }

            // THERE IS ANOTHER ROOT IN THE NEW LOCATION
            if (prevLadle != null)
            {
                // Bump path: the occupant goes to the slot returned by GetAvailableLocationInQueue
                // before the incoming ladle is written. When no slot comes back, the move is
                // refused, and this method has written nothing to the database yet.
                Location secondLocationInQueue = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);
                // THERE IS NOT SPOT GET AN ERROR
                if (prevLadle != null && secondLocationInQueue == null)
                {
                    return new ActionResponse() { Success = false, Result = $"Location {newLocation.LocationName} Taken by {prevLadle.RootName} and not Queue left" };
                }

                else // THERE IS SPOT MOVE THE OTHER LADLE
                {
                    prevLadle.LocationId = secondLocationInQueue.LocationId;
                    prevLadle.Update();

                    // The bump event is recorded against the incoming ladle, not the ladle that
                    // was moved, and the same text goes to the application log.
                    Helpers.LogRootEvent(_db, newLadle, RootEventTypeEnum.Bump, $" Root {prevLadle.RootName} bumped from {newLocation.LocationName} to {secondLocationInQueue.LocationName} by {newLadle.RootName} ", "");
                    this._log.LogInformation($" Root {prevLadle.RootName} bumped from {newLocation.LocationName} to {secondLocationInQueue.LocationName} by {newLadle.RootName} ");
                }
            }

            // MOVE THE LADLE IF THERE WAS A VACANT PLACE
            newLadle.LocationId = newLocation.LocationId;
            // Written after the occupant has been moved out, so the two ladle rows are updated in
            // that order.
            newLadle.Update();

            // A TemporaryHeatId on the target is cleared whether or not the arriving ladle carries
            // a heat. Only the heatless case also writes the extra log line.
            if (newLocation.TemporaryHeatId != null)
            {
                // THIS HAPPENS WHEN NOT CONNECTED TO V1, AND THE HEAT IS DELETED
                if (heatInLadle == null)
                {
                    this._log.LogInformation($" Root {newLadle.RootName} arrived to Location {newLocation.LocationName} that has a TemporaryHeatId ");
                }

                // NULLIFY THE TEMPORARY HEAT WHEN IT ARRIVES
                newLocation.TemporaryHeatId = null;
                newLocation.Update();
                this._log.LogInformation(" Location " + newLocation.LocationName + " TemporaryHeatId cleared");
            }

            // With no heat, only a root Move event is written. With a heat, the same message goes
            // to both the root event log and the heat event log.
            if (heatInLadle == null)
            {
                Helpers.LogRootEvent(_db, newLadle, RootEventTypeEnum.Move, $" Root {newLadle.RootName} moved to {newLocation.LocationName} by {source} ", "");
                this._log.LogInformation($" Root {newLadle.RootName} moved to {newLocation.LocationName} by {source} ");
            }
            else
            {
                Helpers.LogRootEvent(_db, newLadle, RootEventTypeEnum.Move, $" Ladle {newLadle.RootName} with Heat {heatInLadle.HeatName} moved to {newLocation.LocationName} by {source} ", "");
                Helpers.LogHeatEvent(_db, heatInLadle, HeatEventTypeEnum.Moved, $" Ladle {newLadle.RootName} with Heat {heatInLadle.HeatName} moved to {newLocation.LocationName} by {source} ", "", "", null);
                this._log.LogInformation($" Root {newLadle.RootName} with Heat {heatInLadle.HeatName} moved to {newLocation.LocationName} by {source} ");

            }

            if (newLadle.RootTypeId == (int)RootTypeEnum.Ladle)
            {
                // Only a LadleTD target triggers the turnaround step. If no task group is named
                // 'Ladle Turnaround', the method falls through to the plain success response with
                // a null Result.
                if (newLocation.LocationTypeId == (int)LocationTypeEnum.LadleTD)
                {
                    // If the task group exists already, return the same task group
                    // if a ladle moves first to a _TD location before the created hooks, the creation can fail.
                    var tgTD = TaskGroup.SelectMany(_db, "TaskGroupName='Ladle Turnaround'", "", 0).FirstOrDefault();
                    if (tgTD != null)
                    {
                        // .Result blocks until the creation task finishes. The response holds the
                        // task group instance and the ladle id as an anonymous object, while the
                        // other success paths return a string or null.
                        var tgiResult = _tgiDAL.CreateOrFirstTGI(tgTD.TaskGroupId, newLadle.RootId, newLocation.LocationId, DateTime.UtcNow).Result;

                        var tuple = new { tgiResult, rootId };
                        return new ActionResponse() { Success = true, Result = tuple };

                    }

                }
            }

            return new ActionResponse() { Success = true, Result = null };
        }



        /// <summary>
        /// Applies a state received from any building. Updates the ladle open/close data of the heat, reassigns the
        /// heat to the ladle when needed, moves the ladle to the new location if it exists, and updates the
        /// root state, slide gate status and comments.
        /// </summary>
        /// <param name="model">Requested root status</param>
        /// <param name="source">Origin of the update</param>
        /// <returns></returns>
        public ActionResponse ChangeLadleCurrentStatus(ChangeRootStatusForm model, string source)
        {

            Location newLocation;
            Root ladle;
            Heat heat;
            RootState newStateId;
            bool areNamesRequest = false;

            // A non-null stateName switches every lookup to names. Otherwise ids are used, and a
            // missing id becomes 0 through GetValueOrDefault. In both branches the heat is found
            // by name.
            if (model.stateName != null)
            {
                newLocation = Location.SelectMany(_db, "LocationName = '" + SqlEscape(model.locationName) + "'", "", 0).FirstOrDefault();
                ladle = Root.SelectMany(_db, "RootName = '" + SqlEscape(model.rootName) + "' ", "", 0).FirstOrDefault();
                heat = Heat.SelectMany(_db, "HeatName = '" + SqlEscape(model.heatName) + "' ", "", 0).FirstOrDefault();
                newStateId = RootState.SelectMany(_db, "RootStateName = '" + SqlEscape(model.stateName) + "'", "", 0).FirstOrDefault();
                areNamesRequest = true;
            }
            else
            {
                newLocation = Location.SelectOne(_db, model.locationId.GetValueOrDefault());
                ladle = Root.SelectOne(_db, model.rootId.GetValueOrDefault());
                heat = Heat.SelectMany(_db, "HeatName = '" + SqlEscape(model.heatName) + "' ", "", 0).FirstOrDefault();
                newStateId = RootState.SelectOne(_db, model.rootStateId.GetValueOrDefault());
                areNamesRequest = false;
            }

            // Heat orphan & not in the data base
            if (ladle == null)
            {
                if (heat == null)
                {
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = " Heat and Root were not found. RootName " + model.rootName + " | heat " + model.heatName
                    };
                }
                else
                {
                    if (areNamesRequest)
                    {
                        if (newLocation != null)
                        {
                            _heatDal.UpdateOrphanHeatLocation(heat.HeatId, newLocation.LocationId, source);
                            return new ActionResponse() { Success = true, Result = " Heat " + heat.HeatName + " moved to " + newLocation.LocationName };
                        }
                        return new ActionResponse() { Success = true, Result = $" Nothing to do with Heat {model.heatName} (Root {model.rootId} - {model.rootName})" };
                    }
                    
                    return new ActionResponse()
                    {
                        Success = false,
                        Result = " Heat and Root were not found. RootName " + model.rootName + " | heat " + model.heatName
                    };
                }
            }

            // Open and close times and the open type are copied only for name-based requests, and
            // only into heat fields that are still null. This method never overwrites a value the
            // heat already has.
            if (areNamesRequest)
            {
                if (heat != null && heat.LadleOpenTime == null && model.LadleOpenTime != null)
                {
                    if (heat.LadleOpenTime != model.LadleOpenTime)
                    {
                        // The location argument is fixed to CAS2 and the source label to V1
                        // RootStatus, whatever the source parameter says.
                        _heatDal.UpdateLadleOpen(heat.HeatId, "CAS2", model.LadleOpenTime, "", "V1 RootStatus");
                    }
                }

                if (heat != null && heat.LadleCloseTime == null && model.LadleCloseTime != null)
                {
                    if (heat.LadleCloseTime != model.LadleCloseTime)
                    {
                        _heatDal.UpdateLadleClose(heat.HeatId, "CAS2", model.LadleCloseTime, "", "V1 RootStatus");
                    }
                }

                if (heat != null && heat.LadleOpenTypeId == null && model.FreeOpen != null)
                {
                    // FreeOpen text Yes maps to Free and Slow maps to Slow. Any other non-null
                    // text maps to Casted.
                    _heatDal.UpdateLadleOpenType(heat.HeatId, model.FreeOpen == "Yes" ?
                                                 (int)LadleOpenTypeEnum.Free
                                                 : model.FreeOpen == "Slow" ? (int)LadleOpenTypeEnum.Slow : (int)LadleOpenTypeEnum.Casted, "", "V1 RootStatus");
                }
            }

            // The heat is moved to this ladle only when it points at another ladle and its state
            // is LD4, INCAS or CAS2COMPLETE. In any other state the mismatch is left as it is.
            if (heat != null)
            {
                if (ladle.RootId != heat.LadleId)
                {
                    if (heat.HeatStateId == (int)HeatStateEnum.LD4 ||
                    heat.HeatStateId == (int)HeatStateEnum.INCAS ||
                    heat.HeatStateId == (int)HeatStateEnum.CAS2COMPLETE)
                    {
                        _heatDal.UpdateLadleAssignment(heat.HeatId, ladle.RootId, source);
                    }
                }
            }


            if (newLocation != null)
            {
                // The move keeps all of ChangeLadleLocation's rules (bump, slide gate refusal,
                // turnaround task group). Its response is not inspected, so a refused move still
                // lets the state update continue.
                this.ChangeLadleLocation(ladle.RootId, newLocation.LocationId, source);
                ladle.LocationId = Root.SelectOne(_db, ladle.RootId).LocationId;
            }

            if (newStateId != null)
            {

                // A state that belongs to another root type is ignored entirely: the root state,
                // the slide gate flag and the heat finish time are all left alone.
                if (newStateId.RootTypeId == (int)RootTypeEnum.Ladle)
                {
                    ladle.RootStateId = newStateId.RootStateId;
                    ladle.Update();
                    string msg = $"Root {ladle.RootName} Changed Status to {newStateId.RootStateName} by {source} ";
                    Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.Move, msg, "");


                    // The slide gate flag has its own LadleStatus row, keyed by LadleId. That row
                    // is created here the first time a ladle state is applied for that ladle.
                    var ladleStatus = LadleStatus.SelectMany(_db, $"LadleId = {ladle.RootId}", "", 0).FirstOrDefault();

                    if (ladleStatus != null)
                    {
                        // A null flag in the request counts as 0; only a different value is written.
                        if (ladleStatus.SlideGateLeftOpenForPreheat != model.slideGateLeftOpenForPreheat.GetValueOrDefault())
                        {
                            ladleStatus.SlideGateLeftOpenForPreheat = model.slideGateLeftOpenForPreheat.GetValueOrDefault();
                            ladleStatus.Update(_db, $"WHERE LadleId = {ladle.RootId}");
                        }
                    }
                    else
                    {
                        LadleStatus lstatus = new LadleStatus() { LadleId = ladle.RootId, SlideGateLeftOpenForPreheat = model.slideGateLeftOpenForPreheat.GetValueOrDefault() };
                        lstatus.Insert(_db);
                    }



                    // Setting one of these out-of-service states marks the carried heat finished
                    // at the current UTC time, with the state change message as the note.
                    if (heat != null &&
                        new HashSet<RootStateEnum>
                        { RootStateEnum.OOSComplete, RootStateEnum.OOSCompleteComplete, RootStateEnum.OOSDrain
                        , RootStateEnum.OOSOther, RootStateEnum.OOSSlagLine, RootStateEnum.OutOfService }.Contains((RootStateEnum)ladle.RootStateId.Value))
                    {
                        _heatDal.UpdateFinishedTime(heat.HeatId, DateTime.UtcNow, msg, source);
                    }

                }
            }

            // Each text or flag field is compared with the request and, when it differs, copied
            // and logged with its new value. A null in the request clears a field that had a
            // value. All of these changes are saved by the single Update after the last
            // comparison.
            if (ladle.SupervisorInstructions != model.supervisorInstructions)
            {
                ladle.SupervisorInstructions = model.supervisorInstructions;
                Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.ChangeState, "Supervisor Instructions [" + ladle.SupervisorInstructions + "] changed by " + source, "");
            }

            if (ladle.StateComments != model.stateComments)
            {
                ladle.StateComments = model.stateComments;
                Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.ChangeState, "State Comments [" + ladle.StateComments + "] changed by " + source, "");
            }


            if (ladle.WorkerComments != model.operatorComments)
            {
                ladle.WorkerComments = model.operatorComments;
                Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.ChangeState, "Worker Comments [" + ladle.WorkerComments + "] changed by " + source, "");
            }

            if (ladle.NeedsAttention != model.needsAttention)
            {
                ladle.NeedsAttention = model.needsAttention;
                Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.ChangeState, $"Needs Attention [{ladle.NeedsAttention}] changed by {source}", "");
            }

            if (ladle.AttentionComments != model.attentionComments)
            {
                ladle.AttentionComments = model.attentionComments;
                Helpers.LogRootEvent(_db, ladle, RootEventTypeEnum.ChangeState, "Attention Comments [" + ladle.AttentionComments + "] changed by " + source, "");
            }

            // This write replaces the ladle fields loaded before ChangeLadleLocation ran. The
            // location was reloaded after that call, so the save keeps the ladle where it moved.
            ladle.Update();

            return new ActionResponse()
            {
                Success = true,
                Result = "State updated"
            };

        }



        /// <summary>
        /// This Method is only used by XML or V1
        /// handles the depart of a heat from a location. When a heat with an open ladle departs from a caster,
        /// the ladle is closed and the heat is moved to a free location in the Queue
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="locationName"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public ActionResponse XMLDepartHeat(string heatName, string locationName, string source)
        {
            // Only a heat with an open ladle, departing to a location whose upper-cased name
            // contains CAS, causes any writes. Every other case where both heat and location exist
            // returns the same success message.
            Heat heatInDb = Heat.SelectMany(_db, "HeatName = '" + SqlEscape(heatName) + "'").FirstOrDefault();

            if (heatInDb == null)
            {
                return new ActionResponse() { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            Location nextLocationInDb = Location.SelectMany(_db, "LocationName='" + SqlEscape(locationName) + "'").FirstOrDefault();

            if (nextLocationInDb == null)
            {
                return new ActionResponse() { Success = false, Result = "LocationName " + locationName + " does not exist" };
            }

            // The ladle is marked as closed when the casting machine is manipulating the ladle. We believe that in the depart 
            // event the ladle was removed from the arm, so he most confident moment is depart to "complete" the process
            // for the heat.
            if (heatInDb.LadleOpenTime != null && locationName.ToUpper().Contains("CAS"))
            {
                // The free queue slot is fetched before the ladle is closed. The close is recorded
                // only while LadleCloseTime is still empty, so a repeated depart does not close it
                // twice.
                var freeLocationInQueue = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Ladle);

                if (heatInDb.LadleCloseTime == null)
                {
                    _heatDal.XMLUpdateLadleClose(heatInDb.HeatName, nextLocationInDb.LocationName, DateTime.UtcNow, "Heat Closed by depart from caster", "XMLDepartHeat");
                }
                // The queue lookup can come back empty when every slot is taken. The heat is
                // then not moved, and the reported result does not depend on it.
                if (freeLocationInQueue != null)
                {
                    // The follow-up move is labelled XML and goes through XMLChangeHeatLocation,
                    // which moves either the ladle carrying the heat or the heat alone. Its
                    // response is not used.
                    this.XMLChangeHeatLocation(heatName, freeLocationInQueue.LocationName, "XML");
                }
            }
            return new ActionResponse() { Success = true, Result = "Depart does not move roots or heats" };


        }








        /// <summary>
        /// This Method is only used by XML or V1
        /// updates a Heat Location. If the heat is in a ladle, the ladle is moved,
        /// otherwise the heat without ladle is moved
        /// </summary>
        /// <param name="heatName"></param>
        /// <param name="locationName"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public ActionResponse XMLChangeHeatLocation(string heatName, string locationName, string source)
        {

            // The location is checked before the heat, so an unknown location is reported even
            // when the heat is unknown too.
            Location nextLocationInDb = Location.SelectMany(_db, "LocationName='" + SqlEscape(locationName) + "'", "", 0).FirstOrDefault();

            if (nextLocationInDb == null)
            {
                return new ActionResponse() { Success = false, Result = "LocationName " + locationName + " does not exist" };
            }

            Heat heatInDb = Heat.SelectMany(_db, "HeatName = '" + SqlEscape(heatName) + "'").FirstOrDefault();

            if (heatInDb == null)
            {
                return new ActionResponse() { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            // Ladle change
            Root rootInDb = Root.SelectMany(_db, $"RootId='{heatInDb.LadleId}'").FirstOrDefault();


            // InPlant heats are refused before any write. When the lookup by the heat's LadleId
            // finds no root, rootInDb stays null and the heat is moved alone at the end.
            if (heatInDb.HeatStateId == (int)HeatStateEnum.InPlant)
            {
                return new ActionResponse() { Success = false, Result = $"Heat {heatName} can not be moved because is in state {(HeatStateEnum)heatInDb.HeatStateId}" };
            }

            // A target whose name begins with LMF is also stored on the heat as LMFName. This
            // write happens before the move and stays even if the move is then refused.
            if (nextLocationInDb.LocationName.StartsWith("LMF") && heatInDb != null)
            {
                heatInDb.LMFName = nextLocationInDb.LocationName;
                heatInDb.Update();
            }


            if (rootInDb != null)
            {
                // The ladle path returns ChangeLadleLocation's own response, so its bump, slide
                // gate and turnaround rules apply to XML moves as well.
                return ChangeLadleLocation(rootInDb.RootId, nextLocationInDb.LocationId, source);
            }

            return _heatDal.UpdateOrphanHeatLocation(heatInDb.HeatId, nextLocationInDb.LocationId, source);


        }

        public ActionResponse XMLChangeLadleAssignment(string heatName, string ladleName, string source)
        {

            // The ladle must exist under this name and have the ladle root type; a root with the
            // same name but another type is reported as not existing.
            Root ladleDb = Root.SelectMany(_db, $"RootName='{SqlEscape(ladleName)}' and RootTypeId={(int)RootTypeEnum.Ladle}", "", 0).FirstOrDefault();

            if (ladleDb == null)
            {
                return new ActionResponse() { Success = false, Result = "RootName " + ladleName + " does not exist" };
            }

            Heat heatInDb = Heat.SelectMany(_db, "HeatName = '" + SqlEscape(heatName) + "'").FirstOrDefault();

            if (heatInDb == null)
            {
                return new ActionResponse() { Success = false, Result = "Heat " + heatName + " does not exist" };
            }

            // Ladle change
            Root rootInDb = Root.SelectMany(_db, $"RootId='{heatInDb.LadleId}'").FirstOrDefault();


            // InPlant heats cannot be reassigned, and they are checked before the current ladle is
            // compared.
            if (heatInDb.HeatStateId == (int)HeatStateEnum.InPlant)
            {
                return new ActionResponse() { Success = false, Result = $"Heat {heatName} can not be changed because is in state {(HeatStateEnum)heatInDb.HeatStateId}" };
            }


            // This method never moves a heat from one ladle to another. The same ladle succeeds
            // with a null Result and no write, and a different ladle fails. Only when the heat's
            // LadleId finds no root does the assignment reach HeatDAL.
            if (rootInDb != null)
            {
                if (rootInDb.RootId == ladleDb.RootId)
                {
                    return new ActionResponse() { Success = true, Result = null };
                }

                return new ActionResponse() { Success = false, Result = $"Heat {heatName} can not be moved to {ladleDb.RootName} because it already has a ladle {rootInDb.RootName}" };


            }



            // The arguments are given here as heat id then ladle id, as everywhere else.
            return _heatDal.UpdateLadleAssignment(heatInDb.HeatId, ladleDb.RootId, source);


        }



        public List<vLadleCampaign> GetComponentCampaigns(int rootId, int componentTypeId)
        {
            // Campaigns for one root and component type, newest InstallTime first.
            return vLadleCampaign.SelectMany(_db, $"RootId={rootId} and componentTypeId={componentTypeId}", "InstallTime desc", 100);
        }

        public List<vLadleCampaign> GetCampaigns()
        {

            // Builds an IN list from every ladle root id; for example ids 3 and 5 give RootId in
            // (3 , 5). With no ladle roots the text becomes RootId in ().
            List<int> ladleIds = Root.SelectMany(_db, $"RootTypeId={(int)RootTypeEnum.Ladle}").ConvertAll(root => root.RootId);

            return vLadleCampaign.SelectMany(_db, "RootId in (" + string.Join(" , ", ladleIds.ToArray()) + ")", "InstallTime desc", 100);
        }



        public LadleDTO GetLadleById(int rootId)
        {
            // Returns null when no vLadle row has this id, so callers must check the result before
            // using it.
            var vladle = vLadle.SelectMany(_db, $"RootId={rootId}", "").FirstOrDefault();
            if (vladle == null)
            {
                return null;
            }
            return new LadleDTO(vladle);
        }

        /// <summary>
        /// Locations and current heats are loaded once and matched in memory. First throws
        /// InvalidOperationException when no vLadle row matches ladleId, unlike GetLadleById, which
        /// returns null.
        /// </summary>
        public LadleDTO GetLadleWithComponents(int ladleId)
        {
            var locations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);

            var currentHeats = _heatDal.GetCurrentHeats();

            LadleDTO ret = vLadle.SelectMany(_db, $"RootId = {ladleId}", "").ConvertAll(ladle =>
            {
                LadleDTO dto = new LadleDTO(ladle);
                if (ladle.LocationId != null && locations.ContainsKey(ladle.LocationId.GetValueOrDefault()))
                {
                    // Only active locations are in the dictionary. A ladle sitting at an inactive
                    // location is shown without one.
                    dto.Location = locations[ladle.LocationId.GetValueOrDefault()];
                }

                // The current heat is the first current heat whose LadleId matches, or null when
                // the ladle carries none.
                dto.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);

                return dto;
            }).First();


            return ret;
        }
        /// <summary>
        /// Uses the same location and current heat mapping as GetLadleWithComponents, applied to
        /// every vLadle row.
        /// </summary>
        public List<LadleDTO> GetLadlesWithComponents()
        {
            var locations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);

            var currentHeats = _heatDal.GetCurrentHeats();

            List<LadleDTO> ret = vLadle.SelectMany(_db, "").ConvertAll(ladle =>
            {
                LadleDTO dto = new LadleDTO(ladle);
                if (ladle.LocationId != null && locations.ContainsKey(ladle.LocationId.GetValueOrDefault()))
                {
                    dto.Location = locations[ladle.LocationId.GetValueOrDefault()];
                }

                dto.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);

                return dto;
            });


            return ret;
        }

        /// <summary>
        /// Reads vLadleWOComponents rows with IsActive = 1 instead of vLadle, with the same
        /// active-location and current heat mapping.
        /// </summary>
        public List<LadleDTO> GetLadles()
        {
            var locations = vLadleLocation.SelectManyDictionary(_db, "IsActive=1", "", 0);

            var currentHeats = _heatDal.GetCurrentHeats();

            List<LadleDTO> ret = vLadleWOComponents.SelectMany(_db, "IsActive = 1", "", 0).ConvertAll(ladle =>
            {
                LadleDTO dto = new LadleDTO(ladle);
                if (ladle.LocationId != null && locations.ContainsKey(ladle.LocationId.GetValueOrDefault()))
                {
                    dto.Location = locations[ladle.LocationId.GetValueOrDefault()];
                }

                dto.CurrentHeat = currentHeats.Values.FirstOrDefault(z => z.LadleId == ladle.RootId);

                return dto;
            });
            return ret;
        }

        /// <summary>
        /// Get the current Ladle Tap Temp alert configuration.
        /// </summary>
        /// <returns>LadleTapTempAlertConfigurationDTO or null if no configuration exists.</returns>
        public LadleTapTempAlertConfigurationDTO GetTapTempAlertConfiguration()
        {
            // The procedure gets no parameters. Only the first row is mapped, and an empty result
            // gives null.
            var dt = _db.ExecuteStoredProcedure("REF.GetLadleTapTempAlertConfiguration", new List<Parameter>
            {
            });

            if (dt.Rows.Count == 0)
            {
                return null;
            }

            return MapTapTempAlertConfiguration(dt.Rows[0]);
        }

        /// <summary>
        /// Update the Ladle Tap Temp alert configuration.
        /// </summary>
        /// <param name="model">Update model.</param>
        /// <param name="source">The source of the update.</param>
        /// <returns>Updated LadleTapTempAlertConfigurationDTO.</returns>
        public LadleTapTempAlertConfigurationDTO UpdateTapTempAlertConfiguration(UpdateLadleTapTempAlertConfigurationDTO model, string source)
        {
            // NotificationEmails is the one parameter in this list that becomes DBNull when it is
            // null. If the procedure returns no row, the configuration is read again with a
            // separate call, which can itself return null.
            var dt = _db.ExecuteStoredProcedure("REF.UpdateLadleTapTempAlertConfiguration", new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "Threshold", value = model.Threshold },
                new Parameter { InputDirection = true, Name = "IsActive", value = model.IsActive },
                new Parameter { InputDirection = true, Name = "SendEmailNotifications", value = model.SendEmailNotifications },
                new Parameter { InputDirection = true, Name = "NotificationEmails", value = (object)model.NotificationEmails ?? DBNull.Value },
                new Parameter { InputDirection = true, Name = "OperatorRequired", value = model.OperatorRequired },
                new Parameter { InputDirection = true, Name = "CommentsEnabled", value = model.CommentsEnabled },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            });

            if (dt.Rows.Count > 0)
            {
                return MapTapTempAlertConfiguration(dt.Rows[0]);
            }

            return GetTapTempAlertConfiguration();
        }

        /// <summary>
        /// Maps a database row to a LadleTapTempAlertConfigurationDTO.
        /// </summary>
        private static LadleTapTempAlertConfigurationDTO MapTapTempAlertConfiguration(DataRow row)
        {
            // OperatorRequired and CommentsEnabled default to true when the column is missing from
            // the result or is NULL, so an older result shape still maps. The id, Threshold and
            // the other two flags have no null check, and Convert throws on DBNull there.
            return new LadleTapTempAlertConfigurationDTO
            {
                LadleTapTempAlertConfigurationId = Convert.ToInt32(row["LadleTapTempAlertConfigurationId"]),
                AlertCode = row["AlertCode"].ToString(),
                Threshold = Convert.ToDecimal(row["Threshold"]),
                IsActive = Convert.ToBoolean(row["IsActive"]),
                SendEmailNotifications = Convert.ToBoolean(row["SendEmailNotifications"]),
                NotificationEmails = row["NotificationEmails"] == DBNull.Value ? null : row["NotificationEmails"].ToString(),
                OperatorRequired = row.Table.Columns.Contains("OperatorRequired") && row["OperatorRequired"] != DBNull.Value 
                    ? Convert.ToBoolean(row["OperatorRequired"]) : true,
                CommentsEnabled = row.Table.Columns.Contains("CommentsEnabled") && row["CommentsEnabled"] != DBNull.Value 
                    ? Convert.ToBoolean(row["CommentsEnabled"]) : true,
                UpdateTimestamp = row["UpdateTimestamp"] == DBNull.Value ? null : Convert.ToDateTime(row["UpdateTimestamp"]),
                UpdatedBy = row["UpdatedBy"] == DBNull.Value ? null : row["UpdatedBy"].ToString()
            };
        }

        /// <summary>
        /// Get all active Ladle Tap Temp alerts.
        /// </summary>
        /// <returns>List of LadleTapTempAlertDTO.</returns>
        public List<LadleTapTempAlertDTO> GetTapTempAlerts()
        {
            // Sync alerts before fetching
            _db.ExecuteStoredProcedure("REF.SyncLadleTapTempAlerts", new List<Parameter>());

            // Fetch configuration once to avoid N+1 query problem
            var config = GetTapTempAlertConfiguration();

            // Runs after the sync procedure and the single configuration read above. Only active
            // alerts are read, joined to Root for the ladle name and ordered by when each first
            // fired.
            var result = _db.ExecuteSelect(@"
                SELECT a.HeatId, a.RootId, r.RootName, a.HeatName, a.TapTemperature, a.Threshold, a.TapStartTime, a.FirstTriggeredAt
                FROM REF.LadleTapTempAlert a
                INNER JOIN REF.Root r ON r.RootId = a.RootId
                WHERE a.IsActive = 1
                ORDER BY a.FirstTriggeredAt");

            var alerts = new List<LadleTapTempAlertDTO>();
            foreach (System.Data.DataRow row in result.Rows)
            {
                // RootName, HeatName and TapStartTime may be NULL. The operator and comments flags
                // come from the one configuration read and default to true when there is no
                // configuration.
                alerts.Add(new LadleTapTempAlertDTO
                {
                    HeatId = Convert.ToInt32(row["HeatId"]),
                    RootId = Convert.ToInt32(row["RootId"]),
                    RootName = row["RootName"] == DBNull.Value ? null : row["RootName"].ToString(),
                    HeatName = row["HeatName"] == DBNull.Value ? null : row["HeatName"].ToString(),
                    TapTemperature = Convert.ToDecimal(row["TapTemperature"]),
                    Threshold = Convert.ToDecimal(row["Threshold"]),
                    TapStartTime = row["TapStartTime"] == DBNull.Value ? null : Convert.ToDateTime(row["TapStartTime"]),
                    FirstTriggeredAt = Convert.ToDateTime(row["FirstTriggeredAt"]),
                    OperatorRequired = config?.OperatorRequired ?? true,
                    CommentsEnabled = config?.CommentsEnabled ?? true
                });
            }

            return alerts;
        }

        /// <summary>
        /// Acknowledge multiple Ladle Tap Temp alerts with optional operator and comments.
        /// </summary>
        /// <param name="model">The acknowledgment model containing alerts and operator info.</param>
        /// <param name="source">The source of the acknowledgment.</param>
        /// <returns>Success/failure result.</returns>
        public ActionResponse AcknowledgeTapTempAlerts(AcknowledgeLadleTapTempAlertsDTO model, string source)
        {
            // A null model or an empty alert list is rejected before any database call.
            if (model?.Alerts == null || model.Alerts.Count == 0)
            {
                return new ActionResponse() { Success = false, Result = "No alerts were provided." };
            }

            var config = GetTapTempAlertConfiguration();
            // With no configuration, an operator is treated as required, the same default
            // GetTapTempAlerts reports to clients.
            if (config?.OperatorRequired ?? true)
            {
                if (model.OperatorWorkerId == null)
                {
                    return new ActionResponse() { Success = false, Result = "Operator is required to acknowledge this alert." };
                }
            }

            // Only heat ids are sent, serialized as a JSON array such as
            // [{"HeatId":12},{"HeatId":15}] in AlertsJson. A null OperatorWorkerId is passed as
            // DBNull and null comments as an empty string.
            var heatIds = model.Alerts.Select(x => new { HeatId = x.HeatId }).ToList();

            // Call the batch stored procedure
            var result = _db.ExecuteStoredProcedure("REF.AcknowledgeLadleTapTempAlerts", new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "AlertsJson", value = JsonConvert.SerializeObject(heatIds) },
                new Parameter { InputDirection = true, Name = "OperatorWorkerId", value = model.OperatorWorkerId ?? (object)DBNull.Value },
                new Parameter { InputDirection = true, Name = "Comments", value = model.Comments ?? string.Empty },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            });

            // Success is reported once the procedure call returns. Its result table is not
            // examined for which alerts were acknowledged.
            return new ActionResponse() { Success = true, Result = "Success" };
        }

    }

}
