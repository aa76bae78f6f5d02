using System;
using Windows.System.Profile;

namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// Version parts as unpacked from the 64-bit packed value; each part holds 16 bits.
    /// </summary>
    public class OsVersionInfo
    {
        /// <summary>
        /// Major:	Notice	on	Windows	OS	build	19043	or	higher	this	value	should	be	10
        /// </summary>
        public UInt64 Major { get; set; }

        /// <summary>
        /// Minor:      Notice	on	Windows	OS	build	19043	or	higher	this	value	should	be	0
        /// </summary>
        public UInt64 Minor { get; set; }

        /// <summary>
        /// Build:	Windows	OS	build	number	like	19042	for	Win10	20H2	or	21H1	and	19043	for	Win10	21H2
        /// </summary>
        public UInt64 Build { get; set; }

        /// <summary>
        /// Revision:	Runtime	version	of	Windows	OS	like	1415	for	Win10	20H2	or	1645	for	Win10	21H2
        /// </summary>
        public UInt64 Revision { get; set; }
    }

    /// <summary>
    /// //https://docs.microsoft.com/en-us/windows/win32/sysinfo/targeting-your-application-at-windows-8-1
    /// Determining	the	OS	version	by	the	unsigned	64	bit	value
    /// we	need	some	manual	conversion	Convert	64-bit	hex	values	to	OS	version
    /// Major  =	(Ver	&	0xFFFF000000000000L)	>>	48
    ///Minor  =	(Ver	&	0x0000FFFF00000000L)	>>	32
    ///Build  =	(Ver	&	0x00000000FFFF0000L)	>>	16
    ///Revision =	Ver & 0x000000000000FFFFL
    ///System.Profile.SystemIdentification System.Profile.AnalyticsInfo.VersionInfo class
    ///System.Runtime.InteropServices.RuntimeInformation.OSDescription
    /// </summary>
    public static class GetOsVersionHelper
    {
        #region Fields

        private static readonly OsVersionInfo _osVerInfo;

        /// <summary>
        ///  major   minor    build     revision
        ///  0xA     0x0      0x47D8    0x58F      (18392 Win10 insider preview)
        /// </summary>
        private static readonly UInt64 _osVersion;

        #endregion Fields

        /// <summary>
        /// ulong.MaxValue = 18446744073709551615UL;
        /// </summary>
        static GetOsVersionHelper()
        {
            // DeviceFamilyVersion is a decimal string of a packed 64-bit value; Parse throws if it
            // is not numeric, which fails the type initializer.
            _osVersion = UInt64.Parse(AnalyticsInfo.VersionInfo.DeviceFamilyVersion);

            // Each part is 16 bits; for 0x000A000047D8058F this gives Major 10, Minor 0, Build
            // 18392, Revision 1423.
            _osVerInfo = new OsVersionInfo
            {
                Major = (_osVersion & 0xFFFF000000000000) >> 48,
                Minor = (_osVersion & 0x0000FFFF00000000) >> 32,
                Build = (_osVersion & 0x00000000FFFF0000) >> 16,
                Revision = _osVersion & 0x000000000000FFFF
            };
        }

        /// <summary>
        /// GetCurrentOsVersionByOsVersionInfo
        /// </summary>
        /// <returns>OsVersionInfo</returns>
        public static OsVersionInfo GetCurrentOsVersionByOsVersionInfo()
        {
            return _osVerInfo;
        }

        /// <summary>
        /// compare with current OS version with the specific OS version
        /// </summary>
        /// <param name="specificOsVersion"></param>
        /// <returns>
        /// 1 means current OS version is greater than  specificOsVersion's OS version
        /// 0 means current OS version is equal  specificOsVersion's OS version
        /// -1 means current OS version is less than  specificOsVersion's OS version
        /// </returns>
        public static int VersionCompare(OsVersionInfo specificOsVersion)
        {
            // Parts are repacked the same way the constructor unpacks them, so the comparison is
            // major first, then minor, build and revision. A part above 0xFFFF spills into the
            // next field.
            UInt64 comparedOsVer = (
                       (specificOsVersion.Major << 48) +
                       (specificOsVersion.Minor << 32) +
                       (specificOsVersion.Build << 16) +
                       specificOsVersion.Revision);

            // Comparing the packed values orders versions correctly because higher parts sit in
            // higher bits.
            if (_osVersion > comparedOsVer)
                return 1;
            else if (_osVersion == comparedOsVer)
                return 0;
            else
                return -1;
        }
    }
}
