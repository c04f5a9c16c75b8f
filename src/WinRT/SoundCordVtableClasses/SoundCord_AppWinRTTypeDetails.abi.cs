/*
 * Lists the COM interfaces that ComWrappers exposes for the App object when it is handed to native
 * WinRT code. These are the application overrides and the XAML metadata provider, each given as an
 * interface id paired with its vtable pointer. A new array is built on every call.
 */
namespace WinRT.SoundCordVtableClasses
{
    internal sealed class SoundCord_AppWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <inheritdoc/>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]
            {
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.IApplicationOverridesMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.IApplicationOverridesMethods.AbiToProjectionVftablePtr,
                },
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.AbiToProjectionVftablePtr,
                },
            };
        }
    }
}
