namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// Just an abstrac about all the Mutex that we have in this solution.
    /// </summary>
    public enum MutexEnum
    {
        /// <summary>
        /// This is the critical section about reading / writing MIRIVO data.
        /// E.g. do not read storage object helper 1.
        /// (mind before)
        /// (mind after)
        /// do not write storage object helper 2.
        /// </summary>
        HpSysMgr,

        /// <summary>
        /// This is the lock while MIRIVO writes data into storage. This
        /// lock MUST NOT in the same level of the HpSysMgr. 
        /// </summary>
        MirivoStorageCritialSection
    }
}
