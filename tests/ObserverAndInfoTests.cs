/*
 * Covers the observer types and several system-information helpers. BaseObserver and AdvObserver
 * keep subscriber delegates that Publish calls before returning, and CrossModulesObserver is a
 * single shared instance. The remaining tests pin down status text lookup, and parsing and
 * comparing the OS version. They also cover reading CPU and GPU models from the ROOT\CIMV2 classes
 * in host.json, virtualization flags, and Errors, which pushes messages onto a caller-owned stack
 * only from level 3 up.
 */
using System.Collections.Generic;
using MIRIVO.Cross.CommonLib.SysInfoHsaClient.Wmi;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class ObserverAndInfoTests
    {
        [Fact]
        public void BaseObserverDeliversOncePerListenerUntilUnsubscribedOrDisposed()
        {
            var observer = new BaseObserver<int>();
            var received = new List<int>();
            BaseObserver<int>.Subscriber listener = received.Add;

            observer.Subscribe(listener);
            // Subscribing the same delegate twice still delivers each value once.
            observer.Subscribe(listener);
            observer.Publish(1);
            observer.Unsubscribe(listener);
            observer.Publish(2);
            observer.Subscribe(listener);
            observer.Publish(3);
            // After Dispose, publishing delivers nothing, so 4 never arrives.
            observer.Dispose();
            observer.Publish(4);

            Assert.Equal(new[] { 1, 3 }, received);
        }

        [Fact]
        public void AdvObserverAndSharedCrossModulesObserverPublishToSubscribers()
        {
            var adv = new AdvObserver<string, int>();
            var received = new List<string>();
            AdvObserver<string, int>.Subscriber listener = (name, value) => received.Add(name + value);
            adv.Subscribe(listener);
            // The duplicate subscription and Dispose behave the same way in the two-argument
            // observer.
            adv.Subscribe(listener);
            adv.Publish("a", 1);
            adv.Dispose();
            adv.Publish("b", 2);
            Assert.Equal(new[] { "a1" }, received);

            var events = new List<CrossModulesObserver.CrossModulesObserverEvent>();
            CrossModulesObserver.GetInstance().Subscribe(events.Add);
            CrossModulesObserver.GetInstance().Publish(CrossModulesObserver.CrossModulesObserverEvent.Relaunch);
            // Unsubscribing with a new method-group delegate still removes the listener, because
            // delegate equality compares target and method. This matters since the instance is
            // shared by the whole process.
            CrossModulesObserver.GetInstance().Unsubscribe(events.Add);
            Assert.Same(CrossModulesObserver.GetInstance(), CrossModulesObserver.GetInstance());
            Assert.Equal(new[] { CrossModulesObserver.CrossModulesObserverEvent.Relaunch }, events);
        }

        [Fact]
        public void ServiceStatusHasFriendlyTextAndUnknownCodesGiveEmpty()
        {
            Assert.Equal("The service is running.", NTServiceStatus.GetFriendlyDescription(NTServiceStatus.SERVICE_RUNNING));
            Assert.Equal("The service is pausing.", NTServiceStatus.GetFriendlyDescription(NTServiceStatus.SERVICE_PAUSE_PENDING));
            // An unknown status code gives an empty string rather than null.
            Assert.Equal(string.Empty, NTServiceStatus.GetFriendlyDescription(42));
        }

        [Fact]
        public void OsVersionIsUnpackedFromDeviceFamilyVersionAndCompared()
        {
            var version = GetOsVersionHelper.GetCurrentOsVersionByOsVersionInfo();
            // The four parts are the 16-bit fields of the packed version value, highest first.
            Assert.Equal(new ulong[] { 10, 0, 19045, 5247 }, new[] { version.Major, version.Minor, version.Build, version.Revision });

            Assert.Equal(0, GetOsVersionHelper.VersionCompare(new OsVersionInfo { Major = 10, Build = 19045, Revision = 5247 }));
            // VersionCompare returns -1 when the given version is newer (build 22000 against
            // 19045). Fields left unset are 0, which matches Minor 0.
            Assert.Equal(-1, GetOsVersionHelper.VersionCompare(new OsVersionInfo { Major = 10, Build = 22000 }));
            // It returns 1 when the given version is older (revision 5000 against 5247).
            Assert.Equal(1, GetOsVersionHelper.VersionCompare(new OsVersionInfo { Major = 10, Build = 19045, Revision = 5000 }));
        }

        [Fact]
        public void HardwareInfoReadsCpuModelAndGpus()
        {
            // With the video controller class removed, GpuModels is empty rather than failing. The
            // host file is restored when the block ends.
            using (TestHost.Edit(json => TestHost.Cimv2(json).Remove("Win32_VideoController")))
            {
                Assert.Empty(HardwareInfo.GpuModels);
            }
            Assert.Equal("I7-1255U", HardwareInfo.CpuModel);
            // GpuModel gives the first of the listed controllers.
            Assert.Equal("Intel(R) Iris(R) Xe Graphics", HardwareInfo.GpuModel);
            Assert.Equal(new[] { "Intel(R) Iris(R) Xe Graphics", "NVIDIA GeForce MX550" }, HardwareInfo.GpuModels);
        }

        [Fact]
        public void VirtualizationSecurityStatusesFollowWmi()
        {
            // Each flag follows the values for this device in the host WMI data.
            Assert.False(VirtualizationBasedSecurityHelper.GetVbsStatus());
            Assert.True(VirtualizationBasedSecurityHelper.GetHVCIStatus());
            Assert.True(VirtualizationBasedSecurityHelper.GetVmpStatus());
            Assert.False(VirtualizationBasedSecurityHelper.GetWdagStatus());
            Assert.True(VirtualizationBasedSecurityHelper.GetHyperVStatus());
            Assert.False(VirtualizationBasedSecurityHelper.GetHypervisorStatus());
        }

        [Fact]
        public void ErrorsArePushedOnlyAboveTheThreshold()
        {
            var messages = new Stack<string>();
            // The stack is passed by reference and is filled by Errors itself.
            var errors = new Errors(ref messages);

            errors.RaiseError("quiet");
            // Both the default level and level 2 are below the threshold, so nothing is pushed,
            // arrays included.
            errors.RaiseError("quiet too", 2);
            errors.RaiseErrorInArray(new[] { 1, 2 });
            Assert.Empty(messages);

            errors.RaiseError("loud", 3);
            errors.RaiseError(Errors.NotSupportThermalControl, 3);
            errors.RaiseErrorInArray(new byte[] { 7, 9 }, 3);
            // A stack enumerates from the top, so the last message raised comes first. The byte
            // array is formatted as "Return Data = " followed by each value between spaces.
            Assert.Equal(new[] { "Return Data =  7  9  ", "This system does not support Thermal Control", "loud" }, messages);
        }
    }
}
