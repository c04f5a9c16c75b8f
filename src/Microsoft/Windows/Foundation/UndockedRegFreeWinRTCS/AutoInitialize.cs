/*
 * Sets the app's base directory and process id as environment variables of the current process,
 * then calls WindowsAppRuntime_EnsureIsLoaded. The variables are set first so that they already
 * exist when that call runs.
 */
namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{

    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            global::System.Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY", global::System.AppContext.BaseDirectory);
            global::System.Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY_PID", global::System.Environment.ProcessId.ToString(global::System.Globalization.CultureInfo.InvariantCulture));

            NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
        }
    }
}
