namespace MIRIVO.Cross.SmartCamera
{
    /// <summary>
    /// Stored switches of the smart camera's human-presence features.
    /// </summary>
    public class SmartCameraDataStructure
    {
        public bool IsAdaptiveDimmingOn { get; set; }

        public bool IsWakeOnApproachOn { get; set; }

        public bool IsWalkAwayLockOn { get; set; }

        public bool IsShoulderSurfingOn { get; set; }

        public bool IsScreenTimeRecordOn { get; set; }

        public bool IsScreenDistanceReminderOn { get; set; }
    }
}
