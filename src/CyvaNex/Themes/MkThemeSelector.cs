/*
 * An attached property holds the Uri of a theme resource dictionary. Setting it on a
 * FrameworkElement removes the merged dictionary loaded from the old Uri and merges one loaded
 * from the new Uri.
 */
using System;
using System.Linq;
using System.Windows;

namespace Promotion.Themes
{
    public static class MkThemeSelector
    {
        public static readonly DependencyProperty CurrentThemeDictionaryProperty =
            DependencyProperty.RegisterAttached("CurrentThemeDictionary", typeof(Uri), typeof(MkThemeSelector),
                new PropertyMetadata(null, OnCurrentThemeDictionaryChanged));

        public static void SetCurrentThemeDictionary(DependencyObject element, Uri value)
        {
            element.SetValue(CurrentThemeDictionaryProperty, value);
        }

        //Replace the theme dictionary put in before, so that switching themes never stacks them
        private static void OnCurrentThemeDictionaryChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var dictionaries = ((FrameworkElement)element).Resources.MergedDictionaries;
            // On the first set, OldValue is null, so a merged dictionary with no Source would
            // match. Switching from a Light.xaml Uri to a Dark.xaml Uri removes the Light.xaml
            // dictionary before adding Dark.xaml.
            ResourceDictionary previous = dictionaries.FirstOrDefault(dictionary => dictionary.Source == (Uri)e.OldValue);
            if (previous != null)
            {
                dictionaries.Remove(previous);
            }
            dictionaries.Add(new ResourceDictionary { Source = (Uri)e.NewValue });
        }
    }
}
