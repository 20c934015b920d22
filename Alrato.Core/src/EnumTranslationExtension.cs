/*
 * Looks up localized text for enum values in an EnumMessages resource found under the enum's
 * namespace. When no entry exists, it returns the lookup key instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Alrato.Core
{
    public static class EnumTranslationExtension
    {
        public static IList<Tuple<Enum, string>> CreateTranslatedTuples<T>()
        {
            var list = new List<Tuple<Enum, string>>();
            // T must be an enum type, because Enum.GetValues throws otherwise. Each value is
            // paired with its translated text.
            foreach (var eValue in Enum.GetValues(typeof(T)))
                list.Add(new Tuple<Enum, string>((Enum)eValue, ((Enum)eValue).Translate()));
            return list;
        }

        public static string Translate(this Enum value)
        {
            // The resource base name is the enum's namespace plus ".Resources.EnumMessages",
            // loaded from the enum's own assembly.
            var resourceManager = new ResourceManager(value.GetType().Namespace + ".Resources.EnumMessages",
                value.GetType().GetTypeInfo().Assembly);
            // The key is "TypeName_ValueName", so Priority.High gives "Priority_High".
            var resourceKey = value.GetType().Name + "_" + value;
            var translatedString = resourceManager.GetString(resourceKey);
            return translatedString ?? resourceKey;
        }
    }
}
