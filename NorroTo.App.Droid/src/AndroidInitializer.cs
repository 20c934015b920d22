/*
 * Prism platform initializer that adds no Android-specific registrations to the container.
 */
using Prism;
using Prism.Ioc;
namespace NorroTo.App.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
