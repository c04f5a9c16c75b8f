/*
 * Gives ComWrappers the single interface exposed for MainWindow to native code,
 * IComponentConnector, as its interface id and vtable pointer. No other interface is listed.
 */
namespace WinRT.SoundCordVtableClasses
{
    internal sealed class SoundCord_MainWindowWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <inheritdoc/>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]
            {
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.Markup.IComponentConnectorMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.Markup.IComponentConnectorMethods.AbiToProjectionVftablePtr,
                },
            };
        }
    }
}
