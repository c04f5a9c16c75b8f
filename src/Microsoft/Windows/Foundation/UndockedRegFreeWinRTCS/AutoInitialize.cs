namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{

    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            // Both variables are set before EnsureIsLoaded so the base directory and owning
            // process ID are in place when it runs.
            System.Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY", System.AppContext.BaseDirectory);
            System.Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY_PID", System.Environment.ProcessId.ToString(System.Globalization.CultureInfo.InvariantCulture));

            NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
        }
    }
}
