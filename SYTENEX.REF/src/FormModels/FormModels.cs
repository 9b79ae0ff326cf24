/*
 * Declares request models as plain classes that hold only auto-properties, with no validation
 * attributes or logic, so any rule about required or ranged values lives in the code that consumes
 * them. Nullable value types mark fields a request may leave out; plain int, bool, decimal and
 * DateTime properties fall back to their defaults (0, false, default(DateTime)) when a request
 * omits them, and that cannot be told apart from an explicit value. Some types nest others:
 * UpdateTaskFromBuildLog holds TaskMetricValue entries, and AcknowledgeTundishReadyForUseAlarmsDTO
 * holds TundishReadyForUseAlarmKey entries.
 */
using System;
using System.Collections.Generic;

// The request models the controllers bind. The property names are the names in the HTTP
// requests (query string, form or JSON), so they stay as the controllers and DALs spell them.
namespace MES.Framework.API.REF.FormModels
{
    public class XmlMessageModel
    {
        public string message { get; set; }
        public string sourceId { get; set; }
    }

    /// <summary>
    /// isReadable and loopSeconds are non-nullable, so they read false and 0 when a request omits
    /// them.
    /// </summary>
    public class XmlSourceStatusModel
    {
        public string sourceId { get; set; }
        public string sourceName { get; set; }
        public bool isReadable { get; set; }
        public string lastError { get; set; }
        public int loopSeconds { get; set; }
    }

    public class XmlSettingModel
    {
        public string settingName { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// from and to are strings, not DateTime, so binding accepts any text and parsing to dates is
    /// left to the code that reads them.
    /// </summary>
    public class DateRangeParams
    {
        public string from { get; set; }
        public string to { get; set; }
    }

    /// <summary>
    /// Root, location and state each appear as a nullable id beside a name, so a form can arrive
    /// with only names, only ids, or both. slideGateLeftOpenForPreheat is bool?, so an omitted
    /// value stays null, while needsAttention is plain bool and reads false when omitted.
    /// </summary>
    public class ChangeRootStatusForm
    {
        public int? rootId { get; set; }
        public string rootName { get; set; }
        public int? locationId { get; set; }
        public string locationName { get; set; }
        public int? rootStateId { get; set; }
        public string stateName { get; set; }
        public string heatName { get; set; }
        public int? workerId { get; set; }
        public string sequenceName { get; set; }
        public string stateComments { get; set; }
        public string operatorComments { get; set; }
        public string supervisorInstructions { get; set; }
        public bool needsAttention { get; set; }
        public string attentionComments { get; set; }
        public bool? slideGateLeftOpenForPreheat { get; set; }
        public DateTime? LadleOpenTime { get; set; }
        public DateTime? LadleCloseTime { get; set; }
        public string FreeOpen { get; set; }
    }

    public class AmepaTestForm
    {
        public string Result { get; set; }
        public string Comment { get; set; }
        public int? WorkerId { get; set; }
        public bool Skip { get; set; }
    }

    /// <summary>
    /// Alarms is null, not an empty list, when the request omits it.
    /// </summary>
    public class AcknowledgeTundishReadyForUseAlarmsDTO
    {
        public List<TundishReadyForUseAlarmKey> Alarms { get; set; }
        public int? OperatorWorkerId { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>
    /// Each entry is the pair RootId and ReadyForUseSince. Both are non-nullable, so a missing
    /// member binds to 0 or default(DateTime) instead of null.
    /// </summary>
    public class TundishReadyForUseAlarmKey
    {
        public int RootId { get; set; }
        public DateTime ReadyForUseSince { get; set; }
    }

    /// <summary>
    /// NotificationEmails is a single string; no list type or format is enforced here.
    /// </summary>
    public class UpdateLadleTapTempAlertConfigurationDTO
    {
        public decimal Threshold { get; set; }
        public bool IsActive { get; set; }
        public bool SendEmailNotifications { get; set; }
        public string NotificationEmails { get; set; }
        public bool OperatorRequired { get; set; }
        public bool CommentsEnabled { get; set; }
    }

    /// <summary>
    /// The three periods are plain ints, so an omitted value binds to 0 and cannot be told apart
    /// from an explicit 0.
    /// </summary>
    public class UpdateTundishAlarmConfigurationDTO
    {
        public int TriggerAfterDays { get; set; }
        public int ExpiresAfterDays { get; set; }
        public int RepeatPopupAfterHours { get; set; }
        public bool OperatorRequired { get; set; }
        public bool CommentsEnabled { get; set; }
    }

    public class ChangePLRefurbishment
    {
        public int? RefurbishVendorId { get; set; }
        public DateTime? RefurbishRequiredDate { get; set; }
        public int? RefurbishRequiredByWorkerId { get; set; }
        public DateTime? DepartureDate { get; set; }
        public DateTime? EstimatedArrivalDate { get; set; }
        public DateTime? ArrivalDate { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>
    /// Same seven properties as ChangePLRefurbishment; the two are separate types, so changing one
    /// does not change the other.
    /// </summary>
    public class ChangePartRefurbishment
    {
        public int? RefurbishVendorId { get; set; }
        public DateTime? RefurbishRequiredDate { get; set; }
        public int? RefurbishRequiredByWorkerId { get; set; }
        public DateTime? DepartureDate { get; set; }
        public DateTime? EstimatedArrivalDate { get; set; }
        public DateTime? ArrivalDate { get; set; }
        public string Comments { get; set; }
    }

    public class ReceivePermanentLiningModel
    {
        public DateTime? ArrivalDate { get; set; }
    }

    /// <summary>
    /// ChangePermanentLining is a non-nullable bool that reads false when omitted; every other
    /// property here is nullable.
    /// </summary>
    public class InsertReliningModel
    {
        public bool ChangePermanentLining { get; set; }
        public int? PartId { get; set; }
        public int? InstallerWorkerId { get; set; }
        public int? RefurbishVendorId { get; set; }
        public DateTime? RefurbishRequiredDate { get; set; }
        public DateTime? DepartureDate { get; set; }
        public DateTime? EstimatedArrivalDate { get; set; }
        public DateTime? ArrivalDate { get; set; }
        public string Comments { get; set; }
    }

    public class CreateComponentTypeModel
    {
        public int componentTypeId { get; set; }
        public string componentTypeName { get; set; }
        public int rootTypeId { get; set; }
        public bool isRepair { get; set; }
        public bool isTracked { get; set; }
    }

    /// <summary>
    /// Same shape as CreateComponentTypeModel, including componentTypeId, so the id can arrive in
    /// the body as well as wherever the consumer takes it from.
    /// </summary>
    public class UpdateComponentTypeModel
    {
        public int componentTypeId { get; set; }
        public string componentTypeName { get; set; }
        public int rootTypeId { get; set; }
        public bool isRepair { get; set; }
        public bool isTracked { get; set; }
    }

    public class CreateLocationModel
    {
        public int locationId { get; set; }
        public string locationName { get; set; }
        public int rootTypeId { get; set; }
        public bool isActive { get; set; }
        public int locationTypeId { get; set; }
        public int? sortOrder { get; set; }
    }

    public class UpdateLocationModel
    {
        public int locationId { get; set; }
        public string locationName { get; set; }
        public int rootTypeId { get; set; }
        public bool isActive { get; set; }
        public int locationTypeId { get; set; }
        public int? sortOrder { get; set; }
    }

    public class CreatePartComponentTypeModel
    {
        public int partId { get; set; }
        public int componentTypeId { get; set; }
    }

    /// <summary>
    /// componentTypeIds is a single string, unlike the int[] Operators in the task models, so
    /// whatever it holds reaches its consumer as text to parse.
    /// </summary>
    public class CreatePartModel
    {
        public string partName { get; set; }
        public string description { get; set; }
        public string sku { get; set; }
        public string unit { get; set; }
        public bool isActive { get; set; }
        public int? vendorId { get; set; }
        public string componentTypeIds { get; set; }
        public DateTime? actualArrival { get; set; }
    }

    public class UpdatePartModel
    {
        public string partName { get; set; }
        public string description { get; set; }
        public string sku { get; set; }
        public string unit { get; set; }
        public bool isActive { get; set; }
        public int? vendorId { get; set; }
    }

    public class CreateRootModel
    {
        public int rootId { get; set; }
        public string rootName { get; set; }
        public int rootTypeId { get; set; }
        public bool isActive { get; set; }
        public string stateComments { get; set; }
        public bool needsAttention { get; set; }
        public string attentionComments { get; set; }
        public string supervisorInstructions { get; set; }
        public string workerComments { get; set; }
    }

    public class UpdateRootModel
    {
        public int rootId { get; set; }
        public string rootName { get; set; }
        public int rootTypeId { get; set; }
        public bool isActive { get; set; }
        public string stateComments { get; set; }
        public bool needsAttention { get; set; }
        public string attentionComments { get; set; }
        public string supervisorInstructions { get; set; }
        public string workerComments { get; set; }
    }

    public class CreateRootTypeModel
    {
        public int rootTypeId { get; set; }
        public string rootTypeName { get; set; }
    }

    public class UpdateRootTypeModel
    {
        public int rootTypeId { get; set; }
        public string rootTypeName { get; set; }
    }

    public class CreateTaskModel
    {
        public int tgiId { get; set; }
        public int rootId { get; set; }
        public int componentTypeId { get; set; }
    }

    /// <summary>
    /// installComments and RemoveComments differ in casing. ASP.NET Core's JSON binding matches
    /// property names case-insensitively by default, so either spelling in a request body binds.
    /// </summary>
    public class UpdateTaskModel
    {
        public int TaskId { get; set; }
        public DateTime? PerformTime { get; set; }
        public int[] Operators { get; set; }
        public int? Part { get; set; }
        public double? Quantity { get; set; }
        public string installComments { get; set; }
        public string RemoveComments { get; set; }
    }

    /// <summary>
    /// Operators carries worker ids while OperatorsNames and PartName carry text beside PartId;
    /// TaskMetrics is null when omitted.
    /// </summary>
    public class UpdateTaskFromBuildLog
    {
        public DateTime? PerformTime { get; set; }
        public string Comments { get; set; }
        public int[] Operators { get; set; }
        public string OperatorsNames { get; set; }
        public int? PartId { get; set; }
        public string PartName { get; set; }
        public List<TaskMetricValue> TaskMetrics { get; set; }
    }

    /// <summary>
    /// MetricValue is decimal and non-nullable, so a metric entry without a value binds as 0.
    /// </summary>
    public class TaskMetricValue
    {
        public int MetricTypeId { get; set; }
        public decimal MetricValue { get; set; }
    }

    /// <summary>
    /// timestamp is a non-nullable DateTime, so an omitted value binds as default(DateTime) rather
    /// than failing.
    /// </summary>
    public class InsertTaskGroupInstanceModel
    {
        public int taskGroupId { get; set; }
        public int rootId { get; set; }
        public int locationId { get; set; }
        public DateTime timestamp { get; set; }
    }

    /// <summary>
    /// Takes names instead of ids and a string timestamp, unlike InsertTaskGroupInstanceModel, so
    /// nothing is resolved or parsed when the model binds.
    /// </summary>
    public class InsertTGIByNamesModel
    {
        public string taskGroup { get; set; }
        public string rootName { get; set; }
        public string locationName { get; set; }
        public string timestamp { get; set; }
    }

    /// <summary>
    /// TaskIdsToDelete is null when the request omits it.
    /// </summary>
    public class ChangeTaskGroupModel
    {
        public int NewTaskGroupId { get; set; }
        public List<int> TaskIdsToDelete { get; set; }
        public string Reason { get; set; }
    }

    public class CreateVendorModel
    {
        public string vendorName { get; set; }
        public int? nsblVendorId { get; set; }
        public bool isActive { get; set; }
    }

    public class UpdateVendorModel
    {
        public string vendorName { get; set; }
        public int? nsblVendorId { get; set; }
        public bool isActive { get; set; }
    }

    public class CreateWorkerModel
    {
        public string workerName { get; set; }
        public int workerTypeId { get; set; }
        public bool isActive { get; set; }
    }

    public class UpdateWorkerModel
    {
        public string workerName { get; set; }
        public int workerTypeId { get; set; }
        public bool isActive { get; set; }
    }

    public class CreateWorkerTypeModel
    {
        public string workerTypeName { get; set; }
    }

    public class UpdateWorkerTypeModel
    {
        public string workerTypeName { get; set; }
    }
}
