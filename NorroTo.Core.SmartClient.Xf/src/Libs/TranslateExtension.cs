/*
 * Provides XAML markup that turns the Text key into a localized string from the embedded
 * AppResources table, falling back to showing the key itself when no entry exists.
 */
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using System.Reflection;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "NorroTo.Core.SmartClient.Xf.Resx.AppResources";
        readonly CultureInfo ci;

        public TranslateExtension()
        {
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key yields an empty string rather than null, so bound labels never receive
            // null.
            if (Text == null)
                return "";

            // A new ResourceManager is built on every lookup, and GetString without a culture
            // argument resolves against the current UI culture.
            ResourceManager resourceManager = new ResourceManager(TranslateExtension.ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resourceManager.GetString(Text);
            if (translation == null)
            {
                translation = Text; // returns the key, which gets displayed to the user
            }

            return translation != null ? translation : string.Empty;
        }
    }
}
