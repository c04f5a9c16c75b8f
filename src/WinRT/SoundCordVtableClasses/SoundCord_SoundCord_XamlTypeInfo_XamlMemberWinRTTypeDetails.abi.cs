/*
 * Describes the one COM interface, IXamlMember, exposed for the XamlMember type when native XAML
 * code calls into it. It pairs the interface id with the vtable that forwards those calls to the
 * managed object.
 */
namespace WinRT.SoundCordVtableClasses
{
    internal sealed class SoundCord_SoundCord_XamlTypeInfo_XamlMemberWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <inheritdoc/>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]
            {
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.Markup.IXamlMemberMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.Markup.IXamlMemberMethods.AbiToProjectionVftablePtr,
                },
            };
        }
    }
}
