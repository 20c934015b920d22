/*
 * Lets platform code report whether the device is portrait or landscape.
 */
namespace NorroTo.Core.SmartClient.Xf.Services
{
    public enum DeviceOrientations
    {
        Portrait,
        Landscape
    }

    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
    }
}
