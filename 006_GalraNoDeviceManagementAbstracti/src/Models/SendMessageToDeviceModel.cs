/*
 * A method name plus untyped object parameters, with no company target.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class SendMessageToDeviceModel
    {
        public string Method { get; set; }
        public object[] Parameters { get; set; }
    }
}
