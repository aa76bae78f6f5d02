/*
 * Maps error codes 1 to 9 to message text and pushes messages onto a caller-supplied stack when
 * their raise level is high enough. The static code values are exposed through read-only
 * properties, and ErrorMessages keys each of them to its text. An instance keeps the stack passed
 * to its constructor and checks every RaiseError call against a threshold of 2. Only levels 3 and
 * above are pushed, so calls at the default level of 1 are dropped.
 */
using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi
{
    public class Errors
    {
        /// <summary>
        /// Firmware return codes; 0 means the command succeeded.
        /// </summary>
        public enum ErrorCode
        {
            NoError = 0
        }

        public static int NotSupportCoolSense { get { return notSupportCoolSense; } }
        public static int InvalidCoolSenseData { get { return invalidCoolSenseData; } }
        public static int NotSupportAccelerometer { get { return notSupportAccelerometer; } }
        public static int InvalidCoolSenseMode { get { return invalidCoolSenseMode; } }
        public static int CannotSetCoolSenseData { get { return cannotSetCoolSenseData; } }
        public static int NotSupportThermalControl { get { return notSupportThermalControl; } }
        public static int InvalidThermalControlData { get { return invalidThermalControlData; } }
        public static int CannotSetThermalControlData { get { return cannotSetThermalControlData; } }
        public static int NotSupportCoolSenseOnFanlessSystem { get { return notSupportCoolSenseOnFanlessSystem; } }
        public static Dictionary<int, string> ErrorMessages { get { return errorMessages; } }

        private static int notSupportCoolSense = 1;
        private static int invalidCoolSenseData = 2;
        private static int notSupportAccelerometer = 3;
        private static int invalidCoolSenseMode = 4;
        private static int cannotSetCoolSenseData = 5;
        private static int notSupportThermalControl = 6;
        private static int invalidThermalControlData = 7;
        private static int cannotSetThermalControlData = 8;
        private static int notSupportCoolSenseOnFanlessSystem = 9;
        /// <summary>
        /// Static fields initialise in textual order, so the code fields above already hold 1 to 9
        /// when this initializer reads them through the properties. Moved above them, every entry
        /// would be keyed 0, each one overwriting the last.
        /// </summary>
        private static Dictionary<int, string> errorMessages = new Dictionary<int, string>()
        { 
            [NotSupportCoolSense] = "This system does not support CoolSense", 
            [InvalidCoolSenseData] = "Cannot get CoolSense data", 
            [NotSupportAccelerometer] = "This system does not support accelerometer for CoolSense", 
            [InvalidCoolSenseMode] = "Invalid CoolSense mode", 
            [CannotSetCoolSenseData] = "Cannot set CoolSense data", 
            [NotSupportThermalControl] = "This system does not support Thermal Control", 
            [InvalidThermalControlData] = "Cannot get Thermal Control data", 
            [CannotSetThermalControlData] = "Cannot set Thermal Control data", 
            [NotSupportCoolSenseOnFanlessSystem] = "Fanless system does not support CoolSense" 
        };

        private Stack<string> errmsgs;
        /// <summary>
        /// A level must be strictly greater than this to be pushed: level 2 is dropped and level 3
        /// is kept.
        /// </summary>
        private int errorraisethreshold = 2;

        /// <summary>
        /// Keeps a reference to the caller's stack, so pushed messages appear in it directly.
        /// </summary>
        public Errors(ref Stack<string> touimsgs)
        {
            errmsgs = touimsgs;
        }

        public void RaiseError(string errstring, int raiselevel = 1)
        {
            if (raiselevel > errorraisethreshold)
            {
                errmsgs.Push(errstring);
            }
        }

        public void RaiseError(int errorcode, int raiselevel = 1)
        {
            if (raiselevel > errorraisethreshold)
            {
                // A code with no entry in ErrorMessages, such as 0, throws KeyNotFoundException,
                // but only once the level passes the threshold.
                errmsgs.Push(ErrorMessages[errorcode]);
            }
        }

        /// <summary>
        /// Builds "Return Data =  " followed by each element and two spaces, so {1, 2} gives
        /// "Return Data =  1  2  ". It then passes the text on at the same level, which the inner
        /// check also passes.
        /// </summary>
        public void RaiseErrorInArray<T>(T[] returnData, int raiselevel = 1)
        {
            if (raiselevel > errorraisethreshold)
            {
                string msg = "Return Data =  ";
                foreach (T item in returnData)
                {
                    msg += string.Format("{0}  ", item);
                }
                RaiseError(msg, raiselevel);
            }
        }
    }
}
