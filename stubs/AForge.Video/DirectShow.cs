// Stand-in for AForge.Video.DirectShow: the device list of a filter category and the capture device.
// The list holds one simulated camera (StandIn.CameraName); capturing starts and stops, and sends no frames.
using System;
using System.Collections;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; }

        public string MonikerString { get; }
    }

    public class FilterInfoCollection : CollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice && StandIn.Attached)
            {
                InnerList.Add(new FilterInfo(StandIn.CameraName, StandIn.MonikerString));
            }
        }

        public FilterInfo this[int index] => (FilterInfo)InnerList[index];
    }

    public class VideoCaptureDevice
    {
        private readonly string _moniker;

        public VideoCaptureDevice(string deviceMoniker) => _moniker = deviceMoniker;

        public event NewFrameEventHandler NewFrame;

        public bool IsRunning { get; private set; }

        public void Start()
        {
            if (_moniker != StandIn.MonikerString || !StandIn.Attached)
            {
                throw new ArgumentException("No video device at moniker '" + _moniker + "'.");
            }

            IsRunning = true;
        }

        public void Stop() => IsRunning = false;
    }

    /// <summary>The simulated camera; a test may unplug it.</summary>
    public static class StandIn
    {
        public const string CameraName = "USB2.0 HD UVC WebCam (stand-in)";
        public const string MonikerString = @"@device:pnp:\\?\usb#vid_0000&pid_0000#stand-in#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global";

        public static bool Attached { get; set; } = true;
    }
}
