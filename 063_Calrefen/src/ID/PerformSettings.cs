namespace Calrefen.ID
{
    /// <summary>
    /// Options of Document.Perform and StartAsync.
    /// </summary>
    public class PerformSettings : Map
    {
        public PerformSettings() : base(IDNativeGenerated.IDCreatePerformSettings(), false)
        {
        }

        public PerformType PerformFlags
        {
            get { return (PerformType)(uint)GetPropertyInt("PerformFlags", 0); }
            set { SetProperty("PerformFlags", (int)value); }
        }
    }
}
