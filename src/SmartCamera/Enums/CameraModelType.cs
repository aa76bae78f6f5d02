/*
 * Enumerates camera model types; NotSupport is the first, zero value.
 */
namespace MIRIVO.Cross.SmartCamera.Enums
{
    public enum CameraModelType
    {
        NotSupport,
        Innotech,
        CarLingdu,
        KingSon,
        ShenZhenKingSon
    }
}
