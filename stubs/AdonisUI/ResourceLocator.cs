// Stand-in for the AdonisUI theme library (no registry serves it): the colour scheme switch that ImgTool calls.
namespace AdonisUI;

using System;
using System.Windows;

public static class ResourceLocator
{
    public static Uri LightColorScheme { get; } = new Uri("pack://application:,,,/AdonisUI;component/ColorSchemes/Light.xaml");

    public static Uri DarkColorScheme { get; } = new Uri("pack://application:,,,/AdonisUI;component/ColorSchemes/Dark.xaml");

    /// <summary>
    /// Puts the scheme's dictionary in place of the other scheme among the merged dictionaries of
    /// resources, or adds it when neither is there.
    /// </summary>
    public static void SetColorScheme(ResourceDictionary resources, Uri colorSchemeResourceUri)
    {
        ResourceDictionary scheme = new ResourceDictionary { Source = colorSchemeResourceUri };
        for (int i = 0; i < resources.MergedDictionaries.Count; i++)
        {
            Uri source = resources.MergedDictionaries[i].Source;
            if (source == LightColorScheme || source == DarkColorScheme)
            {
                resources.MergedDictionaries[i] = scheme;
                return;
            }
        }
        resources.MergedDictionaries.Add(scheme);
    }
}
