/*
 * Module initializer that starts Windows App SDK setup when the assembly loads, before any other
 * code in it runs.
 */
namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common;

internal class AutoInitialize
{
    [global::System.Runtime.CompilerServices.ModuleInitializer]
    internal static void InitializeWindowsAppSDK()
    {
        Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
    }
}
