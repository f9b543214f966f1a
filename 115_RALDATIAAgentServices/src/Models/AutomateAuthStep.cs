#pragma warning disable CA1717 // Only FlagsAttribute enums should have plural names
namespace RALDATIA.Agent.Services.Models
{
    /// <summary>
    /// Declared in pipeline order; Done ends the sequence and is also where resuming from
    /// DefineInitialStep falls back.
    /// </summary>
    public enum AutomateAuthStep
    {
        FillLogin,
        PressNext,
        VerifyLoginConfirmed,
        FillPassword,
        PressSignIn,
        VerifyPasswordConfirmed,
        PressDoNotShowCheckbox,
        PressStaySignedYes,
        Done
    }
}
