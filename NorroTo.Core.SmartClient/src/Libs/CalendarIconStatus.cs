/*
 * Four icon states with explicit values 0 to 3, pairing EnabledB/DisEnabledB and
 * EnabledC/DisEnabledC.
 */
namespace NorroTo.Core.SmartClient.Libs
{
    public enum CalendarIconStatus
    {
        EnabledB = 0,
        DisEnabledB = 1,
        EnabledC = 2,
        DisEnabledC = 3
    }
}
