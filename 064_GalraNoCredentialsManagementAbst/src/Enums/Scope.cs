/*
 * Defines two permission areas a credential can request, alongside literal scope strings for Teams
 * chats and calls and Graph messaging.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Enums;

public enum Scope
{
    Calls,
    Messages
}

public static class ScopesValues
{
    public const string TeamsManageChats = "https://auth.msft.communication.azure.com/Teams.ManageChats";
    public const string TeamsManageCalls = "https://auth.msft.communication.azure.com/Teams.ManageCalls";
    
    public const string GraphApiSendMessages = "ChannelMessage.Send";
    
    /// <summary>
    /// Standard OAuth scope that asks for a refresh token.
    /// </summary>
    public const string OfflineAccess = "offline_access";
}
