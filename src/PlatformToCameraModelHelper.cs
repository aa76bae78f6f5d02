using MIRIVO.Cross.CommonLib.Device;
using MIRIVO.Cross.SmartCamera.Enums;
using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// Because we can not modify all the platform we support: so I add this Helper to get the CameraModelType with the Platform
    /// 
    /// </summary>
    public static class PlatformToCameraModelHelper
    {
        /// <summary>
        /// Each camera model lists the platforms that use it; a platform should appear under one
        /// model only, since the first match wins.
        /// </summary>
        private static readonly Dictionary<CameraModelType, List<Platform>> _camMap;
        /// <summary>
        /// Caches the first answer for the whole process.
        /// </summary>
        private static CameraModelType? _modelType;

        /// <summary>
        /// all the cameras we support
        /// </summary>
        static PlatformToCameraModelHelper()
        {
            _camMap = new Dictionary<CameraModelType, List<Platform>>
            {
                {CameraModelType.Innotech,new List<Platform>
                {
                    Platform.Frozone
                }},
                {CameraModelType.CarLingdu,new List<Platform>
                    {
                        //Due to signal leakage and mounting restrictions, Carlingdu + WML camera still use M.2 external definition
                        Platform.FrozoneADL,
                        Platform.FrozoneRPL
                    }
                },
                {
                    CameraModelType.KingSon,  //Used to be 0x29FE8086
                    new List<Platform>
                    {
                        Platform.Woodford,
                        Platform.Dashiell
                    }
                },
                { CameraModelType.ShenZhenKingSon,new List<Platform>
                    {
                        Platform.Edna,
                        Platform.Herbie,
                        Platform.Wille

                    }
                }
            };
        }

        /// <summary>
        /// GetCameraModelType
        /// <param name="platform"></param>
        /// <returns></returns>
        public static CameraModelType GetCameraModelType(Platform platform)
        {
            // After the first call the cached model is returned whatever platform is passed, so
            // this assumes one platform per process.
            if (_modelType.HasValue)
                return _modelType.Value;
            // Dictionary key order is not guaranteed, so a platform listed under two models could
            // resolve either way.
            foreach (var key in _camMap.Keys)
            {
                if (_camMap[key].Contains(platform))
                {
                    _modelType = key;
                    return _modelType.Value;
                }
            }
            // Unknown platforms are cached as NotSupport as well.
            _modelType = CameraModelType.NotSupport;
            return _modelType.Value;
        }
    }
}
