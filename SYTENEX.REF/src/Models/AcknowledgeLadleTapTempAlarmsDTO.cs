using System.Collections.Generic;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Request body for acknowledging multiple ladle tap temp alarms at once.
    /// </summary>
    public class AcknowledgeLadleTapTempAlertsDTO
    {
        /// <summary>
        /// Starts as an empty list, so a body that omits Alerts gives an empty collection, not
        /// null.
        /// </summary>
        public List<LadleTapTempAlarmInstanceDTO> Alerts { get; set; } = new List<LadleTapTempAlarmInstanceDTO>();
        /// <summary>
        /// One optional worker id and comment apply to every listed alarm.
        /// </summary>
        public int? OperatorWorkerId { get; set; }
        public string? Comments { get; set; }
    }
}
