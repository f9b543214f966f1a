/*
 * Wraps a DirectShow video input device, found through AForge, as a camera device. Initialization
 * picks the first video input whose name contains the configured Name, or simply the first one
 * when Name is empty. It stores that device's moniker and full name. The check later looks for
 * that exact full name again. StartCapture opens the device by the stored moniker, so
 * initialization must run first. Each captured frame is copied, encoded as JPEG into a memory
 * stream and passed to FireNewFrame.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using AForge.Video;
using AForge.Video.DirectShow;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Cameras.Generic
{
    public class GenericCamera : Camera<Options>
    {
        public override string ManufacturerName => "Camera";
        public override string ModelName => "Generic";
        public override string Name => _name;

        private string _monikerString;

        private string _name;

        protected override Task<DeviceOperationResult> InitializeImplementation()
        {
            var videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            // Both fields are reset so that a failed lookup leaves no device chosen by an earlier
            // initialization.
            _monikerString = string.Empty;
            _name = string.Empty;
            foreach (FilterInfo videoDevice in videoDevices)
            {
                // This is a case-sensitive substring test: with Name "Cam", a device called "USB
                // Cam HD" matches. The break keeps the first match in enumeration order.
                if (string.IsNullOrEmpty(Options.Name) || videoDevice.Name.Contains(Options.Name))
                {
                    _monikerString = videoDevice.MonikerString;
                    _name = videoDevice.Name;
                    break;
                }
            }

            // An empty _name means no device matched, which also covers having no video inputs at
            // all.
            if (string.IsNullOrEmpty(_name))
            {
                return Task.FromResult(new DeviceOperationResult(false, $"Device with name '{Options.Name}' not found"));
            }

            return Task.FromResult(new DeviceOperationResult(true, null));
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            if (string.IsNullOrEmpty(_name))
            {
                return Task.FromResult(new DeviceOperationResult(false, $"Device with name '{Options.Name}' not found"));
            }

            var videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            foreach (FilterInfo videoDevice in videoDevices)
            {
                // This uses exact equality with the stored full name, not the substring test used
                // during initialization.
                if (videoDevice.Name == _name)
                {
                    return Task.FromResult(new DeviceOperationResult(true, null));
                }
            }
            
            return Task.FromResult(new DeviceOperationResult(false, $"Device {_name} not found."));
        }
        
        private VideoCaptureDevice _videoCaptureDevice;
        
        public override DeviceOperationResult StartCapture()
        {
            // A new capture device is built on each start and replaces the field. The handler is
            // attached before Start so that the first frames reach it.
            _videoCaptureDevice = new VideoCaptureDevice(_monikerString);
            _videoCaptureDevice.NewFrame += OnCaptureNewFrame;
            try
            {
                _videoCaptureDevice.Start();
            }
            catch (System.Exception e)
            {
                return new DeviceOperationResult(false, $"Exception on start capture: {e.Message}");
            }
                
            return new DeviceOperationResult(true, null);
        }

        public override DeviceOperationResult StopCapture()
        {
            _videoCaptureDevice.Stop();
            return new DeviceOperationResult(true, null);
        }

        private void OnCaptureNewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            // The frame is cloned before encoding. The copy and the stream are both disposed once
            // FireNewFrame returns, so the stream is usable only during that call.
            using (var myBitmap = (System.Drawing.Bitmap)eventArgs.Frame.Clone())
            using (var stream = ImageToStream(myBitmap))
            {
                FireNewFrame(stream);   
            }
        }
        
        private static MemoryStream ImageToStream(System.Drawing.Image img)
        {
            var stream = new MemoryStream();
            img.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            return stream;
        }
    }
}
