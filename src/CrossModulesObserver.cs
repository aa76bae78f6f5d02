/*
 * Holds one shared CrossModulesObserver through which Relaunch notices are published to
 * subscribers, and GetInstance returns it.
 */
namespace MIRIVO.Cross.CommonLib
{

    /// <summary>
    /// used to transfer some events to Cross module only: no data included
    /// </summary>
    public class CrossModulesObserver : BaseObserver<CrossModulesObserver.CrossModulesObserverEvent>
    {
        private static CrossModulesObserver _observer;

        static CrossModulesObserver()
        {
            if (_observer == null)
            {
                _observer = new CrossModulesObserver();
            }
        }

        /// <summary>
        /// The static constructor runs before this method's first use, so the null check finds the
        /// instance already made.
        /// </summary>
        public static CrossModulesObserver GetInstance()
        {
            if (_observer == null)
            {
                _observer = new CrossModulesObserver();
            }
            return _observer;
        }

        public enum CrossModulesObserverEvent
        {
            Relaunch
        }
    }
}
