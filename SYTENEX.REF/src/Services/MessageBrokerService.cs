/*
 * Receives ladle-tracking events as XML text, deserializes them into a LadleTrackMessage and
 * applies each event through the heat, ladle and sequence data-access classes. ProcessXmlMessage
 * is the public entry point. It parses the text and hands the document to ProcessMessage, which
 * checks the header, rejects heat numbers beginning with "98", opens a dependency-injection scope
 * for the DALs and dispatches on the lowercased Event name. Handlers check their required header
 * attributes, often convert EventTime from Eastern time to UTC, run ProcessHeaderSection and/or
 * ProcessDataSection for side updates, then make one main DAL call whose ActionResponse they
 * return. Any exception raised along this path is caught at the entry point and returned as a
 * failed ActionResponse.
 */
using System.Globalization;
using System.IO.Compression;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Services;

public class MessageBrokerService
{
    private readonly ILogger<MessageBrokerService> _log;
    /// <summary>
    /// Creates a new scope for each message, so the DAL instances resolved in ProcessMessage live
    /// only for the handling of that one message.
    /// </summary>
    private readonly IServiceScopeFactory _serviceScopeFactory;


    /// <summary>
    /// Both dependencies come from dependency injection; the class keeps no other state between
    /// messages.
    /// </summary>
    public MessageBrokerService(ILogger<MessageBrokerService> logger, IServiceScopeFactory serviceScopeFactory)
    {
        _log = logger;
        _serviceScopeFactory = serviceScopeFactory;
    }

    /// <summary>
    /// Thin wrappers over the injected logger; each passes the given text as the whole log message
    /// at its level.
    /// </summary>
    private void LogInfo(string msg)
    {
        _log.LogInformation(msg);
    }

    private void LogWarning(string msg)
    {
        _log.LogWarning(msg);
    }

    private void LogError(string msg)
    {
        _log.LogError(msg);
    }
    
    private void LogDebug(string msg)
    {
        _log.LogDebug(msg);
    }

    /// <summary>
    /// Returns Success false with a reason for XML that will not load. Any later exception, from
    /// deserialization, time parsing, the time-zone lookup or a DAL call, is caught by the outer
    /// catch and returned with Success false and the exception message plus stack trace as Result.
    /// </summary>
    public ActionResponse ProcessXmlMessage(string xmlMessage)
    {
        try
        {
            // The full raw payload is logged only at debug level.
            LogDebug($"Incoming XML: {xmlMessage}");
            XDocument? doc = null;
                
            // Parse errors are swallowed here so that malformed text leaves doc null and gets the
            // specific "can not be loaded" reason instead of a stack trace from the outer catch.
            try
            {
                doc = XDocument.Parse(xmlMessage);
            }
            catch
            {
            }

            if (doc == null)
            {
                var reason = " Message can not be loaded as xml document";
                
                LogInfo(reason);
                return new ActionResponse()
                {
                    Success = false, 
                    Result = reason
                };
                
            }
            return ProcessMessage(doc);
        }
        catch (Exception e)
        {
            var msg = e.Message + " " + e.StackTrace;
            LogError(msg);
            return new ActionResponse()
            {
                Success = false, 
                Result = msg
            };
        }
    }

    /// <summary>
    /// Deserializes the document, checks that a header and an event name exist, and then routes to
    /// one handler. Each handler's ActionResponse is returned unchanged.
    /// </summary>
    private ActionResponse ProcessMessage(XDocument doc)
    {
        var xmlDocumentSerializer = new XmlSerializer(typeof(LadleTrackMessage));
        var reader = doc.CreateReader();
        // Deserialize throws when the XML does not match the LadleTrackMessage shape; that
        // exception reaches the outer catch in ProcessXmlMessage.
        var ltm = (LadleTrackMessage)xmlDocumentSerializer.Deserialize(reader);
        if (ltm == null || ltm.Header==null)
        {
            LogInfo("File can not be parsed");
            return new ActionResponse()
            {
                Success = false, 
                Result = "File can not be parsed"
            };   
        }

        var msgType = ltm.Header.Event;
        if (msgType == null)
        {
            LogInfo("File No Event specified");
            return new ActionResponse()
            {
                Success = false, 
                Result = "File No Event specified"
            };  
        }

        // The scope is disposed when this method returns, after the chosen handler has finished
        // with the DALs.
        using var scope = _serviceScopeFactory.CreateScope();

        // GetService returns null for a type that is not registered; the handlers call the DALs
        // they receive without a null check.
        var heatDal = scope.ServiceProvider.GetService<HeatDAL>();
        var ladleDal = scope.ServiceProvider.GetService<LadleDAL>();
        var sequenceDal = scope.ServiceProvider.GetService<SequenceDAL>();

        var heatNo = ltm.Header.HeatNo;
        // Checked for every event type before dispatch, so no DAL is called for such a heat
        // number. A header with no HeatNo passes this check and is left to each handler's own
        // attribute check.
        if (heatNo != null && heatNo.StartsWith("98"))
        {
            LogInfo("Event had heat number starting with 98, skipping");
            return new ActionResponse()
            {
                Success = false,
                Result = "Event had heat number starting with 98, skipping"
            };
        }

        // ToLower makes the match case-insensitive, so an Event of "HeatStart" or "HEATSTART" both
        // reach the heat-start handler. "manual" and "update" share the stopper-rod-open handler,
        // and "reladle"/"reladled" share ProcessReladle.
        switch (msgType.ToLower())
        {
            case "heatstart":
                return ProcessHeatStartMessage(ltm, heatDal);
            case "heattap":
                return ProcessHeatTapMessage(ltm, heatDal);
            case "ladleopen":
                return ProcessLadleOpenMessage(ltm, heatDal);
            case "ladleclose":
                return ProcessLadleCloseMessage(ltm, heatDal);
            case "arrive":
                return ProcessArriveMessage(ltm, heatDal, ladleDal);
            case "depart":
                return ProcessDepart(ltm, heatDal, ladleDal);
            case "reladle":
            case "reladled":
                return ProcessReladle(ltm, heatDal);
            case "manual":
            case "update":
            case "stopperrodopen":
                return ProcessStopperRodOpenMessage(ltm, sequenceDal);
            case "stopperrodclose":
                return ProcessStopperRodCloseMessage(ltm, sequenceDal);
            // Event names that are not listed are still recorded through XMLLogUnknownEvent rather
            // than rejected.
            default:
                LogInfo("Message Type " + msgType + " unknown. Logging anyway ");
                return ProcessUnknownMessage(ltm, heatDal);
                
        }
    }

    /// <summary>
    /// Needs HeatNo, Location and EventTime. Data items are applied before the heat-start call, and
    /// the DAL response is returned on both success and failure; a failure is only logged in
    /// addition.
    /// </summary>
    private ActionResponse ProcessHeatStartMessage(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };    
        }
        var heatNo = ltm.Header.HeatNo;
        var store = ltm.Header.Location;
        // EventTime must be exactly twelve digits: two-digit year, month, day, hour, minute and
        // second. Any other text makes ParseExact throw.
        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        // "Eastern Standard Time" is a Windows zone id. ParseExact gives an unspecified-kind
        // value, so ConvertTimeToUtc treats it as local time in that zone, including its
        // daylight-saving offset.
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);
        
        ProcessDataSection(ltm, heatDal);

        var result = heatDal.XMLHeatStart(heatNo, store, dtTime);
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
            return result;
        }

        return result;
    }

    /// <summary>
    /// Same checks and time conversion as heat start, but the DAL call records the tap. A failed
    /// result is replaced by a new response whose Result text is prefixed with "Event not
    /// received".
    /// </summary>
    private ActionResponse ProcessHeatTapMessage(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };
        }
        
        var heatNo = ltm.Header.HeatNo;
        var facility = ltm.Header.Location ?? "";
        var ladleNo = ltm.Header.ComponentName ?? "00";

        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        ProcessDataSection(ltm, heatDal);
        
        var result = heatDal.XMLUpdateEafTap(heatNo, facility, dtTime, "", "xml");
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
            return new ActionResponse()
            {
                Success = false, 
                Result = $"Event not received {result.Result}"
            };
        }
        
        return result;
    }

    /// <summary>
    /// Runs the header check, which may correct the reported ladle, before the data items, then
    /// records the ladle opening at the Location station with the converted UTC time.
    /// </summary>
    private ActionResponse ProcessLadleOpenMessage(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };   
        }
        
        var heatNo = ltm.Header.HeatNo;
        var station = ltm.Header.Location;
        var ladle = ltm.Header.ComponentName;

        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);
        
        var result = heatDal.XMLUpdateLadleOpen(heatNo, station, dtTime, "", "xml");
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
            return result;
        }
        
        return result;
    }

    /// <summary>
    /// Mirrors ProcessLadleOpenMessage for the close event. A failure is logged, and the DAL
    /// response is returned either way.
    /// </summary>
    private ActionResponse ProcessLadleCloseMessage(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime)
            )
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };
        }
        
        var heatNo = ltm.Header.HeatNo;
        var station = ltm.Header.Location;
        var ladle = ltm.Header.ComponentName ?? "";

        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);
        var result = heatDal.XMLUpdateLadleClose(heatNo, station, dtTime, "", "xml");
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
            
        }
        return result;
    }

    /// <summary>
    /// Needs HeatNo, Location and EventTime, but does not parse EventTime. The heat's location
    /// change must succeed before any ladle assignment is tried.
    /// </summary>
    private ActionResponse ProcessArriveMessage(LadleTrackMessage ltm, HeatDAL heatDal, LadleDAL ladleDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime)
        )
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };
            
        }
        
        var heatNo = ltm.Header.HeatNo;
        var station = ltm.Header.Location;
        var ladle = ltm.Header.ComponentName;
        
        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);

        
        // A failure here ends the handler and its result is returned, so the ladle assignment
        // below is not attempted.
        var result = ladleDal.XMLChangeHeatLocation(heatNo, station, "xml");
        if (!result.Success)
        {
            LogInfo($"Error changing heat location : {result.Result}");
            return result;
        }

        // The ladle assignment runs only when LadleTrackConstants.IsUnreportedLadle is false for
        // the component name. Its failure is only a warning; the returned result is still the
        // location change result.
        if (!LadleTrackConstants.IsUnreportedLadle(ladle))
        {
            var ladleAssignment = ladleDal.XMLChangeLadleAssignment(heatNo, ladle, "xml");
            if (!ladleAssignment.Success)
            {
                LogWarning($"Error changing heat ladle assignment : {ladleAssignment.Result}");
            }
        }

        return result;
    }

    /// <summary>
    /// Only HeatNo and EventTime are required, so Location may be null and is passed on as the
    /// station. With no Location, ProcessHeaderSection stops at its own attribute check while the
    /// data items are still applied.
    /// </summary>
    private ActionResponse ProcessDepart(LadleTrackMessage ltm, HeatDAL heatDal, LadleDAL ladleDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.EventTime)
           )
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };  
        }

        var heatNo = ltm.Header.HeatNo;
        var station = ltm.Header.Location;

        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);

        var result = ladleDal.XMLDepartHeat(heatNo, station, "xml");
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
        }
        
        return result;
    }

    /// <summary>
    /// Needs HeatNo, ComponentName, EventTime and a data section holding both a "HeatNo" and a
    /// "LadleNo" item. Data items are not run through ProcessDataSection here; only these two
    /// values are used.
    /// </summary>
    private ActionResponse ProcessReladle(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.ComponentName) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };  
        }

        if (ltm.Data == null)
        {
            LogInfo("No data section");
            return new ActionResponse()
            {
                Success = false, 
                Result = "No data section"
            };  
        }
       
        
        //Locate the HeatNo data section
        var heatData = ltm.Data.Where( z => z.Name == "HeatNo").FirstOrDefault();
        // Item names are matched exactly and case-sensitively, and the first matching item is used
        // if several share a name.
        if (heatData == null)
        {
            LogInfo("No HeatNo in data section");
            return new ActionResponse()
            {
                Success = false, 
                Result = "No HeatNo in data section"
            };
        }

        var ladleData =ltm.Data.Where( z => z.Name == "LadleNo").FirstOrDefault();
        if (ladleData == null)
        {
            LogInfo("No LadleNo in data section");
            return new ActionResponse()
            {
                Success = false, 
                Result = "No LadleNo in data section"
            };
        }
        
        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        // Called before the reladle update, with the heat number from the header.
        heatDal.CreateOrFirst(ltm.Header.HeatNo, "XML");

        var result = heatDal.XMLReladle(ltm.Header.HeatNo, ltm.Header.ComponentName, heatData.Value, ladleData.Value, dtTime, "", "xml");
        
        // Logs Result only when it is a string; any other type is logged as null by the as cast.
        LogInfo(result.Result as string);
        return result;
    }


    /// <summary>
    /// Needs the same three header attributes as most handlers but returns without effect when one
    /// is missing, so callers go on regardless. A missing ComponentName is passed as "00".
    /// </summary>
    private void ProcessHeaderSection(LadleTrackMessage ltm, HeatDAL heatDAL)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return ;    
        }

        var heatNo = ltm.Header.HeatNo;
        var station = ltm.Header.Location ?? "";
        var ladle = ltm.Header.ComponentName ?? "00";

        heatDAL.XMLCheckBadReportedLadle(heatNo, ladle, "xml");
    }
    
    /// <summary>
    /// Applies each data item in order with a DAL update chosen by its exact Name. It stops at the
    /// first item that has no Name or Value, or whose update fails, so later items are not applied.
    /// The caller is not told and continues with its main DAL call. Data is enumerated directly, so
    /// a null list throws, and that exception reaches the catch in ProcessXmlMessage.
    /// </summary>
    private void ProcessDataSection(LadleTrackMessage ltm, HeatDAL heatDAL)
    {
        var heatNo = ltm.Header.HeatNo;
        
        // Only checks that EventTime parses in the twelve-digit format; a bad value throws before
        // any item is applied.
        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);

        foreach (var dataItem in ltm.Data)
        {
            if (string.IsNullOrEmpty(dataItem.Name) ||
                string.IsNullOrEmpty(dataItem.Value))
            {
                LogInfo("Event Data lacks attributes");
                return ;    
            }

            var dataName = dataItem.Name;
            var dataValue = dataItem.Value;
            var dataValueString = dataValue;
            // A null or empty Comment becomes "", so every update receives a non-null comment.
            var comment = string.IsNullOrEmpty(dataItem.Comment)?"":dataItem.Comment;
            LogInfo($"XML event {dataName} =  {dataValueString}. {comment}");

            ActionResponse updateResult;
            switch (dataName)
            {
                case "ArgonBubbleMinutes":
                    // The same value string is passed twice to the stir-minutes update.
                    updateResult = heatDAL.XMLUpdateStirMinutes(heatNo,dataValueString,dataValueString,comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;

                case "DrainHeat":
                    updateResult = heatDAL.XmlUpdateDrainHeat(heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;
                case "DrainLadle":
                    updateResult = heatDAL.XmlUpdateDrainLadle(heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;     

                case "LanceUsed":
                    updateResult = heatDAL.XMLUpdateLanceUsed(heatNo,dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;
                case "LanceMinutes":
                    updateResult = heatDAL.XMLUpdateLanceMinutes(heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;
                
                case "StirPerformance":
                    updateResult = heatDAL.XMLUpdateStirPerformance(heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;   

                case "PowerOnMinutes":
                    updateResult = heatDAL.XMLUpdateArcMinutes(heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }
                   
                    break;   
                
                case "TapTemperature":
                    updateResult = heatDAL.XMLUpdateTapTemperature(heatNo,dataValueString,comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;   

                case "SandingOperator":
                    updateResult = heatDAL.XMLUpdateSandingOperator(heatNo,dataValueString,comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;   
                
                case "FreeOpen":
                    updateResult = heatDAL.XMLUpdateLadleOpenType(heatNo, dataValueString, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;

                case "FirstHeatSequence":
                    // bool.TryParse accepts "true" or "false" in any letter case and ignores
                    // surrounding whitespace. Any other value skips the item without logging and
                    // moves on to the next one.
                    var parseResult = bool.TryParse(dataValueString, out var firstInSequence);
                    if (parseResult)
                    {
                        // The comment is used as the caster name only when it is exactly "CAS1" or
                        // "CAS2"; any other comment becomes "". For example, Comment "CAS2" with
                        // Value "True" marks the heat first in sequence on CAS2.
                        var caster = new[] { "CAS1", "CAS2" }.Contains(comment) ? comment : "";
                        updateResult = heatDAL.XMLUpdatePositionInSequence(heatNo, firstInSequence,caster);
                        if (!updateResult.Success)
                        {
                            LogInfo($"FirstHeatSequence not received {updateResult.Result}");
                            return;
                        }
                    }
                    break;
                    
                // Unknown item names are still recorded as unknown events under the item name, so
                // nothing in the data section is dropped silently.
                default:
                    LogInfo("Event Data " + dataItem.Name + " unknown ");
                    updateResult = heatDAL.XMLLogUnknownEvent(dataItem.Name,heatNo, dataValueString, comment, "xml");
                    if (!updateResult.Success)
                    {
                        LogInfo($"Event not received {updateResult.Result}");
                        return ;
                    }

                    break;
            }
        }
    }
    
    
    /// <summary>
    /// Handles event names not known to ProcessMessage. It needs only HeatNo and EventTime, applies
    /// the header and data sections, then records the event under its own Event name.
    /// </summary>
    private ActionResponse ProcessUnknownMessage( LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lacks attributes"
            };       
        }

        
        var heatNo = ltm.Header.HeatNo;
        
        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);

        // Only the first data item builds the description; an item named "Level" with value "3"
        // gives "Level=3". With no usable first item, both value and description are empty
        // strings.
        var data1 = ltm.Data.FirstOrDefault();
        var description ="";
        
        if (data1 == null || data1.Name == null  || data1.Value==null)
            LogInfo("Event lacks Data section");
        else
        {
            description = data1.Name + "=" + data1.Value;
        }

        var updateResult = heatDal.XMLLogUnknownEvent(ltm.Header.Event,heatNo, data1?.Value ??"", description, "xml");
        if (!updateResult.Success)
        {
            LogInfo($"Event not received {updateResult.Result}");
        }

        // The logging call's response is returned even on failure, after logging its reason.
        return updateResult;
    }

    /// <summary>
    /// Reports Success true in every branch, including missing attributes or data, and returns a
    /// fixed "No response generated" result after the header and data sections have run.
    /// </summary>
    private ActionResponse ProcessManualMessage(LadleTrackMessage ltm, HeatDAL heatDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.ComponentName) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = true, 
                Result = "Event lacks attributes"
            };  
        }

        if (ltm.Data == null)
        {
            LogInfo("No data section");
            return new ActionResponse()
            {
                Success = true, 
                Result = "No data section"
            };   
        }

        ProcessHeaderSection(ltm, heatDal);
        ProcessDataSection(ltm, heatDal);

        return new ActionResponse()
        {
            Success = true, 
            Result = "No response generated"
        };   

    }

    /// <summary>
    /// Needs HeatNo, ComponentName, Location and EventTime. Sequence name and tundish car number
    /// come from the data section and are null when absent; the failure Result text differs
    /// slightly from the message that is logged.
    /// </summary>
    private ActionResponse ProcessStopperRodOpenMessage(LadleTrackMessage ltm, SequenceDAL sequenceDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.ComponentName) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event lack of attributes"
            };   
        }
        
        // Data is queried directly here, so a null list throws and is reported by the catch in
        // ProcessXmlMessage.
        var seqName = ltm.Data
            .Where(d => d.Name == "SequenceName")
            .Select(d => d.Value).FirstOrDefault();
        var store = ltm.Header.Location;
        var ladleNo = ltm.Header.ComponentName;
        var heatNo = ltm.Header.HeatNo;
        var tcNum = ltm.Data
            .Where(d => d.Name == "TundishCarNumber")
            .Select(d => d.Value).FirstOrDefault();
        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        var result = sequenceDal.XmlStopperRodOpen( ladleNo, store, heatNo, seqName,tcNum, dtTime);
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
        }

        return result;
        
    }
    
    /// <summary>
    /// Same header requirements as stopper-rod open. This handler adds an optional skull weight
    /// read from the data section, and passes the sequence name, ladle, UTC time, weight and heat
    /// number to the close call.
    /// </summary>
    private ActionResponse ProcessStopperRodCloseMessage(LadleTrackMessage ltm, SequenceDAL sequenceDal)
    {
        if (string.IsNullOrEmpty(ltm.Header.HeatNo) ||
            string.IsNullOrEmpty(ltm.Header.ComponentName) ||
            string.IsNullOrEmpty(ltm.Header.Location) ||
            string.IsNullOrEmpty(ltm.Header.EventTime))
        {
            LogInfo("Event StopperRodClose lacks attributes");
            return new ActionResponse()
            {
                Success = false, 
                Result = "Event StopperRodClose lacks attributes"
            };   
        }
        
        var seqName = ltm.Data
            .Where(d => d.Name == "SequenceName")
            .Select(d => d.Value).FirstOrDefault();
        var store = ltm.Header.Location;
        var ladleNo = ltm.Header.ComponentName;
        var heatNo = ltm.Header.HeatNo;
        var tcNum = ltm.Data
            .Where(d => d.Name == "TundishCarNumber")
            .Select(d => d.Value).FirstOrDefault();
        // Uses the first "SkullWeight" item. decimal.TryParse uses the current culture's number
        // format, and a missing or unparsable value leaves the weight null instead of failing the
        // event.
        var skullWt = ltm.Data.FirstOrDefault( z => z.Name == "SkullWeight");
        decimal? skullWt2=null;
            
        if (skullWt!=null && decimal.TryParse(skullWt.Value,out var result1))
        {
            skullWt2=result1;
        }

        var slagDepth = ltm.Data.FirstOrDefault(z => z.Name == "SlagDepth");
        decimal? slagDepth2 = null;

        if (slagDepth != null && decimal.TryParse(slagDepth.Value, out var result2))
        {
            slagDepth2 = result2;
        }

        var dt = DateTime.ParseExact(ltm.Header.EventTime, "yyMMddHHmmss", CultureInfo.InvariantCulture);
        var ct = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        var dtTime = TimeZoneInfo.ConvertTimeToUtc(dt, ct);

        var result = sequenceDal.XmlStopperRodClose( seqName, ltm.Header.ComponentName, dtTime, skullWt2, heatNo, "xml");
        if (!result.Success)
        {
            LogInfo($"Event not received {result.Result}");
            return result;
        }

        return result;
        
    }

}
