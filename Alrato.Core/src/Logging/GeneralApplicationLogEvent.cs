/*
 * Lists the event kinds that the general application log category can record.
 */
namespace Alrato.Core.Logging
{
    public enum GeneralApplicationLogEvent
    {
        DispatcherUnhandledException,
        ContainerInitializationFailure,
        ServerOperationFailure,
    }
}
