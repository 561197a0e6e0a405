using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using DeviceConfig;
using DriverLibrary;
using SimulatedMouse;
using Xunit;

// The tests share the simulated receiver and mouse, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DriverLibrary.Tests
{
    internal static class Setup
    {
        // XVIHIDLib and XVIHIDMonitor capture DeviceList.Local in their static fields, so the
        // simulated devices go in before any test touches them.
        [ModuleInitializer]
        internal static void InstallSimulatedDevices()
        {
            Simulator.Install();
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, 5000);
        }

        // MouseConfigurator keeps its library in a private field; the program opens it in RunDeviceTest.
        internal static XVIHIDLib ConfiguratorLib()
        {
            return (XVIHIDLib)typeof(MouseConfigurator)
                .GetField("hidLib", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }
    }

    /// <summary>Each test gets the receiver opened through XVIHIDLib, and closed after it.</summary>
    public abstract class OpenDeviceTest : IDisposable
    {
        protected readonly XVIHIDLib lib = new XVIHIDLib();
        protected readonly MouseFirmware firmware = Simulator.Firmware;

        protected OpenDeviceTest()
        {
            Assert.True(lib.OpenDevice(Simulator.ReceiverInstanceId));
        }

        public void Dispose()
        {
            firmware.BusyReplies = 0;
            firmware.RefusedReplies = 0;
            lib.CloseDevice();
        }
    }
}
