using System.Reflection;
using Microsoft.Maui.Controls.Xaml;
using PrideTro;

namespace Tests;

public class BuildTests
{
    /// <summary>
    /// Every page and view that src/ declares in XAML loads, with its resources and types resolved.
    /// </summary>
    [Fact]
    public void EveryXamlPageAndViewConstructs()
    {
        var phone = TestApp.Start(TestApp.Machine());
        var xamlTypes = typeof(App).Assembly.GetTypes()
            .Where(t => t.GetCustomAttribute<XamlFilePathAttribute>() != null && typeof(Element).IsAssignableFrom(t) && t != typeof(App))
            .ToList();
        Assert.True(xamlTypes.Count > 30);
        var failures = new List<string>();
        foreach (var type in xamlTypes)
        {
            phone.Invoke(() =>
            {
                try
                {
                    var constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                    constructor.Invoke(constructor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                }
                catch (Exception e)
                {
                    failures.Add($"{type.Name}: {e.GetBaseException()}");
                }
            });
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }
}
