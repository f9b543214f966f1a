// Stand-in for the Evolis SDK .NET binding: an entry of the device list (Evolis.GetDevices).
namespace Evolis
{
    public struct Device
    {
        public string name;
    }
}
