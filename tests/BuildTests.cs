/*
 * These tests check that the app's XAML and language resources load. The first finds every Element
 * type in the app assembly that carries a XAML file path, leaving out App. It builds each one
 * inside phone.Invoke and collects every failure, so one run reports all broken pages together.
 * The second reads the generated caption properties of the language resource class by reflection.
 * It checks that their count is as expected and that none is empty.
 */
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
                    // The constructor with the fewest parameters is used. Value-type parameters
                    // get their default and reference parameters get null, so a page whose
                    // constructor uses an injected service fails here with a null argument.
                    var constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                    constructor.Invoke(constructor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                }
                catch (Exception e)
                {
                    // Reflection wraps a constructor's exception in a TargetInvocationException,
                    // so the innermost exception is reported.
                    failures.Add($"{type.Name}: {e.GetBaseException()}");
                }
            });
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }

    /// <summary>
    /// Every caption of the language resources has a text.
    /// </summary>
    [Fact]
    public void EveryLanguageKeyHasAText()
    {
        // The resource class is looked up by name. Its captions are static non-public string
        // properties.
        var captions = typeof(App).Assembly.GetType("PrideTro.Resources.Localization.language")
            .GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(p => p.PropertyType == typeof(string)).ToList();
        // This pins the caption count: adding or removing a caption means changing 137.
        Assert.Equal(137, captions.Count);
        Assert.Empty(captions.Where(p => string.IsNullOrEmpty((string)p.GetValue(null))).Select(p => p.Name));
    }
}
