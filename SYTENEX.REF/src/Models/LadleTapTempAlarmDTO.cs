/*
 * Carries one heat's ladle tap temperature alarm: the tap temperature beside its threshold, tap
 * start and first-trigger times, and flags for requiring an operator or enabling comments.
 */
using System;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Represents a single ladle tap temperature alarm for a heat.
    /// </summary>
    public class LadleTapTempAlertDTO
    {
        public int HeatId { get; set; }
        public int RootId { get; set; }
        public string? RootName { get; set; }
        public string? HeatName { get; set; }
        public decimal TapTemperature { get; set; }
        public decimal Threshold { get; set; }
        /// <summary>
        /// May be null, unlike FirstTriggeredAt.
        /// </summary>
        public DateTime? TapStartTime { get; set; }
        public DateTime FirstTriggeredAt { get; set; }
        public bool OperatorRequired { get; set; }
        public bool CommentsEnabled { get; set; }
    }
}
