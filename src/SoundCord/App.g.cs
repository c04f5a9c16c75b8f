using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.XamlTypeInfo;

namespace SoundCord;

/// <summary>
/// What the XAML compiler would generate for App.xaml, kept as source: the WinUI control resources,
/// the type lookups XAML asks the app for, and the program's start.
/// </summary>
public partial class App
{
    private readonly XamlControlsXamlMetaDataProvider _provider = new();

    private void InitializeComponent()
        => Resources = new ResourceDictionary { MergedDictionaries = { new XamlControlsResources() } };

    public IXamlType GetXamlType(Type type) => _provider.GetXamlType(type);
    public IXamlType GetXamlType(string fullName) => _provider.GetXamlType(fullName);
    public XmlnsDefinition[] GetXmlnsDefinitions() => _provider.GetXmlnsDefinitions();

    [STAThread]
    private static void Main()
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        Application.Start(_ =>
        {
            var context = new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread());
            SynchronizationContext.SetSynchronizationContext(context);
            new App();
        });
    }
}
