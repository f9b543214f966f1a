// Stand-in for the Office PowerPoint interop assemblies (not served here): the COM interfaces the player drives.
// Plain stand-in: PowerPoint is never installed here, so creating ApplicationClass fails with "class not registered".
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }

    public interface Assistant
    {
        bool AssistWithAlerts { get; set; }
        bool AssistWithHelp { get; set; }
        bool AssistWithWizards { get; set; }
        bool Visible { get; set; }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAlertLevel
    {
        ppAlertsNone = 1,
        ppAlertsAll = 2
    }

    public enum PpSlideShowType
    {
        ppShowTypeSpeaker = 1,
        ppShowTypeWindow = 2,
        ppShowTypeKiosk = 3
    }

    public enum PpSlideShowRangeType
    {
        ppShowAll = 1
    }

    public enum PpSlideShowAdvanceMode
    {
        ppSlideShowManualAdvance = 1,
        ppSlideShowUseSlideTimings = 2
    }

    public enum PpSlideShowPointerType
    {
        ppSlideShowPointerAlwaysHidden = 3
    }

    public enum PpSlideShowState
    {
        ppSlideShowRunning = 1,
        ppSlideShowPaused = 2
    }

    public interface Application
    {
        Presentations Presentations { get; }
        PpAlertLevel DisplayAlerts { get; set; }
        MsoTriState ShowWindowsInTaskbar { get; set; }
        Assistant Assistant { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            throw new COMException("Class not registered: PowerPoint is not installed (stand-in).", unchecked((int)0x80040154));
        }

        public Presentations Presentations => null;
        public PpAlertLevel DisplayAlerts { get; set; }
        public MsoTriState ShowWindowsInTaskbar { get; set; }
        public Assistant Assistant => null;
        public void Quit() { }
    }

    public interface Presentations
    {
        int Count { get; }
        Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow);
        Presentation OpenOld(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow);
    }

    public interface Presentation
    {
        Slides Slides { get; }
        Master SlideMaster { get; }
        SlideShowSettings SlideShowSettings { get; }
        void Close();
    }

    public interface Slides
    {
        int Count { get; }
        Slide _Index(int index);
    }

    public interface Slide
    {
        void Export(string fileName, string filterName, int scaleWidth, int scaleHeight);
    }

    public interface Master
    {
        float Width { get; }
        float Height { get; }
    }

    public interface SlideShowSettings
    {
        MsoTriState LoopUntilStopped { get; set; }
        PpSlideShowType ShowType { get; set; }
        PpSlideShowRangeType RangeType { get; set; }
        MsoTriState ShowScrollbar { get; set; }
        PpSlideShowAdvanceMode AdvanceMode { get; set; }
        SlideShowWindow Run();
    }

    public interface SlideShowWindow
    {
        SlideShowView View { get; }
        int HWND { get; }
    }

    public interface SlideShowView
    {
        PpSlideShowPointerType PointerType { get; set; }
        MsoTriState AcceleratorsEnabled { get; set; }
        PpSlideShowState State { get; set; }
        void Exit();
    }
}
