using System;

namespace Alrato.Core.Attribute
{
    /// <summary>
    /// Names the resource key (and a default text) that shows an enum member or a report column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LanguageDisplayAttribute : System.Attribute
    {
        public string Key { get; set; }
        public string Default { get; set; }
        public string Header { get; set; }
    }
}
