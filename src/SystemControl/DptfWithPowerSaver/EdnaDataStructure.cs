/*
 * Declares a public class with no fields, properties or methods.
 */
namespace MIRIVO.Cross.SystemControl.DptfWithPowerSaver
{
    public class EdnaDataStructure
    {
    }
}
