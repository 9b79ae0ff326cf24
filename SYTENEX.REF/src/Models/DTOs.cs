/*
 * Most classes here wrap one view type and add a few settable fields. A constructor that takes a
 * view other than its base goes through ViewCopy.Into, which matches columns by property name and
 * type at run time, not at compile time. In those constructors, a renamed or retyped view column
 * is silently no longer copied rather than causing a build error. The remaining classes are plain
 * containers: keyed dictionaries with separate id arrays, overview responses, task group change
 * previews and results, alarm settings and the lookup table set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYTENEX.REF.Models
{
    // The shapes the controllers return. A DTO built from a view carries the view's columns
    // (through the view's copy constructor) plus the fields the DALs fill in.

    internal static class ViewCopy
    {
        /// <summary>Copies the public properties that the target has under the same name and type
        /// (a nullable view column fills a non-nullable field when it holds a value).</summary>
        public static void Into(object source, object target)
        {
            // Only the target's writable properties are visited, which covers both the inherited
            // view columns and the DTO's own extra fields. A target property with no same-named
            // source property keeps the value it had after the base constructor ran.
            foreach (var p in target.GetType().GetProperties().Where(p => p.CanWrite))
            {
                var s = source.GetType().GetProperty(p.Name);
                // The value is read before the type check so that it can be used in the instance
                // test below. It stays null when the source has no readable property of that name.
                var v = s != null && s.CanRead ? s.GetValue(source) : null;
                // A copy is allowed in two ways. IsAssignableFrom covers compatible declared types
                // and also copies nulls. IsInstanceOfType covers a nullable source feeding a plain
                // target. For example, an int? holding 5 boxes to an int, which an int property
                // accepts. An int? holding null gives a null v, fails the test, and leaves the
                // target unchanged.
                if (s != null && s.CanRead && (p.PropertyType.IsAssignableFrom(s.PropertyType) || p.PropertyType.IsInstanceOfType(v)))
                    p.SetValue(target, v);
            }
        }
    }

    /// <summary>
    /// Adds nothing beyond the view's columns, but gives LadleDTO.CurrentHeat and the heat log
    /// dictionaries a DTO type to refer to.
    /// </summary>
    public class HeatDTO : vHeat
    {
        public HeatDTO(vHeat source) : base(source) { }
    }

    public class LadleDTO : vLadle
    {
        public LadleDTO(vLadle source) : base(source) { }
        /// <summary>
        /// The implicit parameterless vLadle constructor runs first, and then reflection fills the
        /// columns the two views share. vLadle columns that vLadleWOComponents lacks keep their
        /// defaults.
        /// </summary>
        public LadleDTO(vLadleWOComponents source) { ViewCopy.Into(source, this); }
        /// <summary>
        /// Neither constructor fills Location or CurrentHeat, except through a same-named,
        /// type-matching property in the second one. Callers fill them and must otherwise expect
        /// null.
        /// </summary>
        public vLadleLocation Location { get; set; }
        public HeatDTO CurrentHeat { get; set; }
    }

    public class TundishDTO : vTundish
    {
        public TundishDTO(vTundish source) : base(source) { }
        public bool HasOpenRefurbishment { get; set; }
        public bool CanUndoRefurbishment { get; set; }
    }

    public class PartDTO : vPart
    {
        public PartDTO(vPart source) : base(source) { }
        /// <summary>
        /// Like the second LadleDTO constructor, this fills vPart's columns from a different view
        /// by name, and sets nothing else.
        /// </summary>
        public PartDTO(vPartComponentType source) { ViewCopy.Into(source, this); }
    }

    public class LocationDTO : vLadleLocation
    {
        public LocationDTO(vLadleLocation source) : base(source) { }
        /// <summary>
        /// The tundish view fills both the inherited ladle-location columns and the extra fields
        /// below wherever names and types match. This lets one Locations dictionary type serve both
        /// plant overviews.
        /// </summary>
        public LocationDTO(vTundishLocation source) { ViewCopy.Into(source, this); }
        // The tundish plant overview's columns beyond the ladle ones (null for a ladle location)
        public int? SequenceId { get; set; }
        public string SequenceName { get; set; }
        public string LocationStateName { get; set; }
        public DateTime? TundishFinalSince { get; set; }
        public DateTime? ReadyForUseSince { get; set; }
        public DateTime? AimDeskullTime { get; set; }
        public string SupervisorComments { get; set; }
        public string OperatorComments { get; set; }
        public DateTime? RefurbishRequiredDate { get; set; }
        public string RefurbishRequiredByWorkerName { get; set; }
        public string RefurbishVendorName { get; set; }
        public DateTime? DepartureDate { get; set; }
        public DateTime? EstimatedArrivalDate { get; set; }
        public DateTime? ArrivalDate { get; set; }
        public int? VendorStatusId { get; set; }
    }

    public class SequenceDTO : vSequence
    {
        public SequenceDTO(vSequence source) : base(source) { }
        /// <summary>
        /// None of the unused-sequence fields, nor CanUndoUnused, come from the vSequence copy.
        /// They stay null or false until something sets them.
        /// </summary>
        public DateTime? UnusedTime { get; set; }
        public int? UnusedReasonId { get; set; }
        public string UnusedReasonName { get; set; }
        public string UnusedComment { get; set; }
        public string UnusedBy { get; set; }
        public bool CanUndoUnused { get; set; }
    }

    public class SpecialComponentDTO : vSpecialComponent
    {
        public SpecialComponentDTO(vSpecialComponent source) : base(source) { }
    }

    public class PermanentLiningStatusDTO : vPLStatus
    {
        /// <summary>
        /// LastTask is assigned after the base copy, so it is the one field here not taken from
        /// vPLStatus.
        /// </summary>
        public PermanentLiningStatusDTO(vPLStatus source, string lastTask) : base(source) { LastTask = lastTask; }
        public string LastTask { get; set; }
    }

    public class TaskDTO : vTask
    {
        public TaskDTO(vTask source) : base(source) { }
    }

    public class TaskGroupDTO : vTaskGroup
    {
        public TaskGroupDTO(vTaskGroup source) : base(source) { }
    }

    public class TaskGroupInstanceDTO : TaskGroupInstance
    {
        /// <summary>
        /// The list reference is stored as passed, so later changes the caller makes to that list
        /// show up in the DTO. Identifier is left null.
        /// </summary>
        public TaskGroupInstanceDTO(TaskGroupInstance source, List<vTGIWithMetrics> tasks) : base(source) { Tasks = tasks; }
        public List<vTGIWithMetrics> Tasks { get; set; }
        public int? Identifier { get; set; }
    }

    public class LadleHeatsFor24HLogDTO
    {
        /// <summary>
        /// Dictionary enumeration order is not guaranteed, so any order a consumer needs has to
        /// come from these int arrays, not from the heats dictionaries.
        /// </summary>
        public int[] order { get; set; }
        public Dictionary<int, HeatDTO> heats { get; set; }
        public int[] historicalOrder { get; set; }
        public Dictionary<int, HeatDTO> historicalHeats { get; set; }
    }

    public class SequenceListDTO
    {
        public int[] order { get; set; }
        public Dictionary<int, SequenceDTO> sequences { get; set; }
    }

    public class LadlePlantOverviewResponse
    {
        public Dictionary<int, LocationDTO> Locations { get; set; }
        /// <summary>
        /// EAF statuses are keyed by string, while locations are keyed by int.
        /// </summary>
        public Dictionary<string, vEAFStatus> EAFs { get; set; }
    }

    public class TundishPlantOverviewResponse
    {
        public Dictionary<int, LocationDTO> Locations { get; set; }
        public PartsRequiringAttention PartsRequiringAttention { get; set; }
    }

    public class PartsRequiringAttention
    {
        public int Tundishes { get; set; }
        public int Lids { get; set; }
        public int SERT { get; set; }
        public int NQC { get; set; }
    }

    public class TGICreationResult
    {
        /// <summary>
        /// The shown code does not tie result to created, so a caller should check both rather than
        /// infer one from the other.
        /// </summary>
        public int? result { get; set; }
        public bool created { get; set; }
        public string message { get; set; }
    }

    public class TaskActionDTO
    {
        public int TaskId { get; set; }
        public int ComponentTypeId { get; set; }
        public string ComponentTypeName { get; set; }
        public DateTime? PerformTime { get; set; }
        public bool IsPerformed { get; set; }
        public string Action { get; set; }
    }

    public class ComponentTypeActionDTO
    {
        public int ComponentTypeId { get; set; }
        public string ComponentTypeName { get; set; }
        public string Action { get; set; }
    }

    public class TaskGroupChangePreviewDTO
    {
        public int CurrentTaskGroupId { get; set; }
        public string CurrentTaskGroupName { get; set; }
        public int NewTaskGroupId { get; set; }
        public string NewTaskGroupName { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
        /// <summary>
        /// The three lists start empty, so a preview that is never filled holds empty lists rather
        /// than nulls.
        /// </summary>
        public List<TaskActionDTO> TasksToKeep { get; set; } = new List<TaskActionDTO>();
        public List<TaskActionDTO> TasksToOrphan { get; set; } = new List<TaskActionDTO>();
        public List<ComponentTypeActionDTO> TasksToCreate { get; set; } = new List<ComponentTypeActionDTO>();
    }

    public class TaskGroupChangeResultDTO
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public int TasksKept { get; set; }
        public int TasksOrphaned { get; set; }
        public int TasksCreated { get; set; }
        /// <summary>
        /// Unlike the preview's lists, NewTaskIds has no initializer and is null until assigned.
        /// </summary>
        public List<int> NewTaskIds { get; set; }
    }

    public class LadleTapTempAlertConfigurationDTO
    {
        public int LadleTapTempAlertConfigurationId { get; set; }
        public string AlertCode { get; set; }
        public decimal Threshold { get; set; }
        public bool IsActive { get; set; }
        public bool SendEmailNotifications { get; set; }
        public string NotificationEmails { get; set; }
        public bool OperatorRequired { get; set; }
        public bool CommentsEnabled { get; set; }
        public DateTime? UpdateTimestamp { get; set; }
        public string UpdatedBy { get; set; }
    }

    public class TundishAlarmConfigurationDTO
    {
        public int TundishAlarmConfigurationId { get; set; }
        public string AlarmCode { get; set; }
        public string AlarmName { get; set; }
        public int TriggerAfterDays { get; set; }
        public int RepeatPopupAfterHours { get; set; }
        public int ExpiresAfterDays { get; set; }
        public bool OperatorRequired { get; set; }
        public bool CommentsEnabled { get; set; }
        public bool IsActive { get; set; }
        public DateTime? UpdateTimestamp { get; set; }
        public string UpdatedBy { get; set; }
    }

    public class TundishReadyForUseAlarmDTO
    {
        public int RootId { get; set; }
        public string RootName { get; set; }
        public DateTime ReadyForUseSince { get; set; }
        public bool TundishReadyForUseAlarmActive { get; set; }
        public bool TundishReadyForUsePopupDue { get; set; }
        /// <summary>
        /// The remaining time is carried as text, so whoever fills it decides its format.
        /// </summary>
        public string TundishReadyForUseRemainingTime { get; set; }
        public bool TundishReadyForUseOperatorRequired { get; set; }
        public bool TundishReadyForUseCommentsEnabled { get; set; }
    }

    public class LadleAmepaPendingTestDTO
    {
        public int LadleAmepaPendingTestId { get; set; }
        public int RootId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class LookupTables
    {
        /// <summary>
        /// Every table here except AmepaTestLocationIds is an int-keyed dictionary.
        /// </summary>
        public Dictionary<int, Root> Roots { get; set; }
        public Dictionary<int, Location> Locations { get; set; }
        public Dictionary<int, ComponentType> ComponentTypes { get; set; }
        public Dictionary<int, Part> Parts { get; set; }
        public Dictionary<int, RootState> RootStates { get; set; }
        public Dictionary<int, WorkerType> WorkerTypes { get; set; }
        public Dictionary<int, Worker> Workers { get; set; }
        public Dictionary<int, LadleOpenType> LadleOpenTypes { get; set; }
        public Dictionary<int, StirPerformance> StirPerformance { get; set; }
        public Dictionary<int, TaskGroup> TaskGroups { get; set; }
        public Dictionary<int, MetricType> MetricTypes { get; set; }
        /// <summary>
        /// This is a plain list of ids, so checking whether it contains an id scans the list rather
        /// than looking up a key.
        /// </summary>
        public List<int> AmepaTestLocationIds { get; set; }
        public Dictionary<int, HeatState> HeatStates { get; set; }
        public Dictionary<int, HeatEventType> HeatEventTypes { get; set; }
        public Dictionary<int, RootEventType> RootEventTypes { get; set; }
        public Dictionary<int, LocationType> LocationTypes { get; set; }
        public Dictionary<int, PartState> PartStates { get; set; }
        public Dictionary<int, PartLifeState> PartLifeStates { get; set; }
        public Dictionary<int, RootType> RootTypes { get; set; }
        /// <summary>
        /// MetricStates and LocationStates map ids straight to strings, not to entity objects as
        /// the other tables do.
        /// </summary>
        public Dictionary<int, string> MetricStates { get; set; }
        public Dictionary<int, string> LocationStates { get; set; }
    }
}
