/*
 * Tells ComWrappers which interface to expose when the XAML metadata provider object passes to
 * native code. That interface is IXamlMetadataProvider, given as its interface id and the vtable
 * that turns native calls into calls on the managed object.
 */
namespace WinRT.SoundCordVtableClasses
{
    /// <summary>
    /// SoundCord_SoundCord_XamlTypeInfo_XamlMetaDataProviderWinRTTypeDetails
    /// </summary>
    internal sealed class SoundCord_SoundCord_XamlTypeInfo_XamlMetaDataProviderWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <inheritdoc/>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[]
            {
                new()
                {
                    IID = ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.IID,
                    Vtable = ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.AbiToProjectionVftablePtr,
                },
            };
        }
    }
}
