// Stand-in for the Evolis SDK .NET binding: the printer state (major and minor) read by Connection.GetState.
namespace Evolis
{
    public struct State
    {
        public enum MajorState
        {
            Off,
            Standby,
            Busy,
            Warning,
            Error,
        }

        public enum MinorState
        {
            Off,
            Lost,
            Application,
            Ready,
            MinorEjectEmpty,
            Printing,
        }

        private readonly MajorState _major;
        private readonly MinorState _minor;

        public State(MajorState major, MinorState minor)
        {
            _major = major;
            _minor = minor;
        }

        public MajorState GetMajorState() => _major;

        public MinorState GetMinorState() => _minor;
    }
}
