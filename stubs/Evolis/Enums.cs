// Stand-in for the Evolis SDK .NET binding: the enumerations the project calls. Where the drivers use
// two spellings of one value (067 and 114 were written against different SDK versions), both names
// are members with the same value.
namespace Evolis
{
    public enum ReturnCode
    {
        OK = 0,
        Ok = OK,
        E_OK = OK,
        KO_FAILED = -1,
        KO_CO = -2,
        KO_CS = -7,
        KO_NI = -60,
        KO_NF = -61,
        KO_TI = -64,
        KO_TO = -80,
        KO_NC = -81,
        KO_LIB = -500,
        KO_LCOMM = -501,
        KO_CU = -10000,
        KO_CC = -10001,
        KO_CD = -10002,
    }

    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR,
    }

    public enum OpenMode
    {
        Direct,
        Supervised,
    }

    public enum InputTray
    {
        Disabled = 0,
        FEEDER = 1,
        MANUAL = 2,
        BEZEL = 8,
        FRONT_BIN = 16,
    }

    public enum OutputTray
    {
        STANDARD = 16,
        MANUAL = 32,
        BEZEL = 64,
        ERR = 128,
    }

    public enum CardPos
    {
        CONTACT,
        CONTACTLESS,
        Contactless = CONTACTLESS,
        INSERT,
        INSERTBACK,
        Insertback = INSERTBACK,
    }

    public enum BezelBehavior
    {
        DONOTHING,
        Donothing = DONOTHING,
        ALLOW_OPERATING_WHILE_CARD_IN_BEZEL,
    }

    public enum CardFace
    {
        FRONT,
        Front = FRONT,
        FrontCard = FRONT,
        BACK,
    }

    public enum RwCardType
    {
        RwNone,
        RwEmbossing,
    }

    public enum SettingsKey
    {
        CompanyIdList,
        CustomOrderId,
    }
}
