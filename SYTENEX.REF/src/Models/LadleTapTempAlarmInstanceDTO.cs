namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Represents a single ladle tap temp alarm instance to acknowledge: heat id only.
    /// Ack values are root-level on <see cref="AcknowledgeLadleTapTempAlertsDTO"/>.
    /// </summary>
    public class LadleTapTempAlarmInstanceDTO
    {
        /// <summary>
        /// Heat ID that identifies this ladle tap temp alarm instance.
        /// </summary>
        public int HeatId { get; set; }
    }
}
