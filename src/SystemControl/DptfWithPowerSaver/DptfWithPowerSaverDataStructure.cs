/*
 * Declares a public class in this namespace that has no members.
 */
namespace MIRIVO.Cross.SystemControl.DptfWithPowerSaver
{
    public class DptfWithPowerSaverDataStructure
    {
    }
}
