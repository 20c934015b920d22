/*
 * Defines three priority levels, with underlying values 0 for Low up to 2 for High.
 */
namespace Alrato.Core.Logging
{
    public enum Priority
    {
        Low,
        Medium,
        High
    }
}
