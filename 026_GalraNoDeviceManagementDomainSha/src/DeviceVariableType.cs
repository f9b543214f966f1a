/*
 * Kinds of content a device variable holds, numbered from 1, so 0 matches no member.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum DeviceVariableType
    {
        Text=1,
        Image=2,
        Video=3,
        ImageList=4,
        ConfigurationFile=5,
        WayFinding=6,
        Application=7,
        DataSource = 8,
        ScreenFlow = 9,

        // Names the agent uses for the same kinds.
        String = Text,
        /// <summary>
        /// Aliases take their targets' numbers, so either spelling parses to one value.
        /// </summary>
        Wayfinding = WayFinding,
        ExternalApplication = Application
    }
}
