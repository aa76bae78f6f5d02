using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// Service state codes with readable text for showing the state.
    /// </summary>
    public static class NTServiceStatus
    {
        /// <summary>
        /// SERVICE_CONTINUE_PENDING The service continue is pending.
        /// </summary>
        public const ulong SERVICE_CONTINUE_PENDING = 0x00000005;

        /// <summary>
        /// SERVICE_PAUSE_PENDING The service pause is pending.
        /// </summary>
        public const ulong SERVICE_PAUSE_PENDING = 0x00000006;
        /// <summary>
        /// SERVICE_PAUSED The service is paused.
        /// </summary>
        public const ulong SERVICE_PAUSED = 0x00000007;
        /// <summary>
        /// SERVICE_RUNNING The service is running.
        /// </summary>
        public const ulong SERVICE_RUNNING = 0x00000004;
        /// <summary>
        /// SERVICE_START_PENDING The service is starting.
        /// </summary>
        public const ulong SERVICE_START_PENDING = 0x00000002;
        /// <summary>
        /// SERVICE_STOP_PENDING The service is stopping.
        /// </summary>
        public const ulong SERVICE_STOP_PENDING = 0x00000003;
        /// <summary>
        /// SERVICE_STOPPED The service is not running.
        /// </summary>
        public const ulong SERVICE_STOPPED = 0x00000001;

        /// <summary>
        /// Built on first use; the build is not locked, so concurrent first calls may each create
        /// it.
        /// </summary>
        private static Dictionary<ulong, string> _lazyFriendlyDescription;

        /// <summary>
        /// GetFriendlyDescription
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public static string GetFriendlyDescription(ulong statusCode)
        {
            if (null == _lazyFriendlyDescription)
            {
                _lazyFriendlyDescription = new Dictionary<ulong, string>()
                {
                    {SERVICE_CONTINUE_PENDING,"The service is about to continue." },
                    {SERVICE_PAUSE_PENDING,"The service is pausing." },
                    {SERVICE_PAUSED,"The service is paused." },
                    {SERVICE_RUNNING,"The service is running." },
                    {SERVICE_START_PENDING,"The service is starting." },
                    {SERVICE_STOP_PENDING,"The service is stopping." },
                    {SERVICE_STOPPED,"The service has stopped." }

                };
            }
            // Unknown codes give an empty string, not an exception.
            if (_lazyFriendlyDescription.ContainsKey(statusCode))
            {
                return _lazyFriendlyDescription[statusCode];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
