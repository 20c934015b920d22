/*
 * Holds the category name string used for general application logging.
 */
namespace Alrato.Core.Logging
{
    public class ApplicationLogCategory
    {
        public static string General = "GeneralApplicationLog";
    }

}
