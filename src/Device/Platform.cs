/*
 * Lists hardware platforms as an int-backed enum. Only Debug has an explicit value (0), and each
 * later member is one more than the one before, so inserting or reordering a member renumbers
 * everything after it.
 */
namespace MIRIVO.Cross.CommonLib.Device
{
    public enum Platform
    {
        Debug = 0,
        KerbalN18P,
        KerbalN18E,
        KerbalN20P,
        KerbalN20E,
        Rainer, // 5
        Godzilla20C1,
        StarcraftDiscrete,
        StarcraftUMA,
        StarcraftN20P,
        Wikus,
        Baffin,
        Firstman,
        Rainer20C2,
        Baffin20C2,
        Lovell20C2,
        Borman20C2, // 16
        Irwin20C2,
        Okinawa20C2,   
        Cernan20C2,
        /// <summary>
        /// Unknown is not last: it is 20, and the platforms listed after it, such as Gidget21C1 at
        /// 21, take higher values.
        /// </summary>
        Unknown,
        Gidget21C1,
        Mel21C1,
        Tiberius21C1,
        Anders21C1,
        Frozone,
        ServiceNotAvaliable,
        Unico,
        MontesRKL,
        MontesADL,
        Aldrin,
        Dashiell,
        FrozoneADL,
        Woodford,
        Pappy,
        Hayden,
        Weller,
        Bulleit,
        Duckhorn,
        Riesling,
        Edna,
        FrozoneRPL,
        Sparty,
        Goldy,
        Nittany,
        Bucky,
        Wille,
        Herbie,
    }
}
