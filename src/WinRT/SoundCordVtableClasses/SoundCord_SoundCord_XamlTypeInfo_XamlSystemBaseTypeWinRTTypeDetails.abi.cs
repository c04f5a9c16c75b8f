/*
 * Exposes the XamlSystemBaseType object to native XAML code through one interface, IXamlType. It
 * is listed as an interface id with its vtable pointer for ComWrappers to use.
 */
namespace WinRT.SoundCordVtableClasses
{
    internal sealed class SoundCord_SoundCord_XamlTypeInfo_XamlSystemBaseTypeWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <inheritdoc/>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]
            {
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.Markup.IXamlTypeMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.Markup.IXamlTypeMethods.AbiToProjectionVftablePtr,
                },
            };
        }
    }
}
