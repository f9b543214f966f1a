/*
 * Drives a Microsoft sign-in page, shown in an embedded browser inside this process, through UI
 * Automation: it fills the stored credentials and clicks through the follow-up prompts.
 * TryAutoLogin first waits briefly for the start condition. It then finds the host window and the
 * browser window by native handle and the web control by automation id, and DefineInitialStep
 * picks the starting step from whichever input field is visible. A polling loop then calls
 * ProcessStep every tick. RunStep advances a step only when its action succeeds, so a step whose
 * element is not ready yet is retried on the next tick. One attempt counter is shared by all
 * phases and limits them in ticks computed by CalculateAttemptMaxNumber, while a loading window
 * stays up for the whole run.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using FlaUI.Core;
using FlaUI.Core.AutomationElements;
using FlaUI.Core.Conditions;
using FlaUI.UIA3;
using FlaUI.UIA3.Identifiers;
using RALDATIA.UI.Common;
using NLog;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using TaskExtensions = RALDATIA.Common.Extensions.TaskExtensions;

namespace RALDATIA.Agent.Services.Automation;

public class AutomateAuthService : IAutomateAuthService
{
    #region --- MS Auth page element ids ---
    /// <summary>
    /// Automation ids of elements on the sign-in page. One button id serves as Next, Sign in and
    /// the stay-signed-in Yes button.
    /// </summary>
    private const string LoginTextBoxId = "i0116";
    private const string PasswordTextBoxId = "i0118";
    private const string NextButtonId = "idSIButton9";
    private const string RememberActionCheckBoxId = "KmsiCheckboxField";
    private const string LoginErrorMessageId = "usernameError";
    private const string PasswordErrorMessageId = "passwordError";

    #endregion

    private readonly Logger _logger;

    private readonly ICredentialsManagementClient _credentialsManagementClient;
    private readonly IPopupWindowManager _popupWindowManager;

    /// <summary>
    /// Length of one polling tick. Every attempt limit is derived from it, so changing it rescales
    /// the tick counts and leaves the time limits in seconds the same.
    /// </summary>
    private readonly int _delayMilliseconds;

    public AutomateAuthService(ICredentialsManagementClient credentialsManagementClient, IPopupWindowManager popupWindowManager)
    {
        _credentialsManagementClient = credentialsManagementClient;
        _popupWindowManager = popupWindowManager;

        _logger = LogManager.GetCurrentClassLogger();

        _delayMilliseconds = 100;
    }

    public async Task<bool> TryAutoLogin(AutomationAuthDto authDto, int hostWindowHandle, int browserWindowHandle, IWindow? parent, Func<bool> canAutomationBeStarted,
        Func<bool> canAutomationBeEnded, CancellationToken cancellationToken)
    {
        // Returns before the loading window is shown, so nothing needs disposing on this path.
        if (authDto == null || authDto.AuthType != AutomationAuthType.MSAuthPage)
        {
            return false;
        }

        // Disposed in the finally block, so the loading window closes on every return and on any
        // exception that escapes.
        IDisposable? dialogHandle = _popupWindowManager.ShowLoadingWindow(parent);

        try
        {
            var attempt = 0;
            // 2 seconds at 100 ms per tick gives 1000 * 2 / 100 = 20 ticks. When the limit runs
            // out, the code goes on with the automation anyway.
            var maxAttemptCount = CalculateAttemptMaxNumber(2);

            while (!cancellationToken.IsCancellationRequested && !canAutomationBeStarted() && attempt < maxAttemptCount)
            {
                await TaskExtensions.DelayWithTry(_delayMilliseconds, cancellationToken);
                attempt++;
            }

            var automation = new UIA3Automation();
            // Only top-level windows of the current process are searched, because the browser is
            // hosted in this process.
            var app = Application.Attach(Process.GetCurrentProcess());

            var allWindows = app.GetAllTopLevelWindows(automation);
            // IsSupported is checked before Value so that windows which do not expose a native
            // handle are skipped rather than read.
            var chromeHostWindow = allWindows.FirstOrDefault(x => x.Properties.NativeWindowHandle.IsSupported && x.Properties.NativeWindowHandle.Value == hostWindowHandle);

            if (chromeHostWindow == null)
            {
                _logger.Error($"Automation login ended. ScreenFlow window not found for credential: '{authDto.CredentialId}'");
                return false;
            }

            var chromeBrowserWindow = chromeHostWindow.FindFirstDescendant(new PropertyCondition(AutomationObjectIds.NativeWindowHandleProperty, browserWindowHandle));

            if (chromeBrowserWindow == null)
            {
                _logger.Error($"Automation login ended. EmbeddedBrowserWindow not found for credential: '{authDto.CredentialId}'");
                return false;
            }

            var chromeWebControl = FindById("WebControl", chromeBrowserWindow);

            if (chromeWebControl == null)
            {
                _logger.Error($"Automation login ended. ChromeWebControl not found for credential: '{authDto.CredentialId}'");
                return false;
            }

            // The attempt count carries over into DefineInitialStep's 10-second limit, so time
            // spent waiting to start shortens it.
            var (automateAuthStep, dueAttempt) = await DefineInitialStep(chromeWebControl, attempt, canAutomationBeEnded, cancellationToken);

            var currentStep = automateAuthStep;
            attempt += dueAttempt;

            if (currentStep == AutomateAuthStep.Done)
            {
                // Neither input field appeared, so success depends only on whether the page has
                // already moved past sign-in.
                return canAutomationBeEnded();
            }

            // Credentials are fetched only once a fill step is known to be needed. ClientId is
            // typed as the login and Secret as the password.
            var authData = await _credentialsManagementClient.GetAuthData(authDto.CredentialId, cancellationToken);

            // Records the tick on which Done was reached, for the delayed re-press of the Yes
            // button below.
            var lastStepSetAttempt = 0;

            #region --- Auth pipeline ---
            // Keeps polling after Done until canAutomationBeEnded reports success, so a prompt
            // that reappears can be answered. The limit is 120 s, which is 1200 ticks.
            while (!cancellationToken.IsCancellationRequested && (currentStep != AutomateAuthStep.Done || !canAutomationBeEnded()) && attempt < CalculateAttemptMaxNumber(120))
            {
                attempt++;

                await TaskExtensions.DelayWithTry(_delayMilliseconds, cancellationToken);

                try
                {
                    // After final step completion MS page may refresh and show checkbox and SignedYes button few more times
                    // just before page redirect to URL which we need. This condition handle this behave case.

                    if (currentStep == AutomateAuthStep.Done && attempt - lastStepSetAttempt > 10 && FindById(NextButtonId, chromeWebControl) != null)
                    {
                        _logger.Warn($"Automation login attempt: {attempt}, step: {currentStep} press SignedYes one more time for credential: '{authDto.CredentialId}'");
                        RunStep(currentStep, AutomateAuthStep.Done, () => PressButtonById(chromeWebControl, NextButtonId));
                        await TaskExtensions.DelayWithTry(_delayMilliseconds, cancellationToken);
                    }
                    
                    // Runs as many steps as the page allows within one tick. It stops at the first
                    // step that makes no progress and leaves that step for the next tick.
                    while (!cancellationToken.IsCancellationRequested && currentStep != AutomateAuthStep.Done)
                    {
                        var nextStep = ProcessStep(currentStep, chromeWebControl, authData.ClientId, authData.Secret);

                        // Stop the pipeline if there's an interruption in processing
                        if (nextStep == currentStep)
                        {
                            break;
                        }

                        currentStep = nextStep;

                        if (currentStep == AutomateAuthStep.Done)
                        {
                            lastStepSetAttempt = attempt;
                        }
                    }
                }
                catch (AutomationException automationException)
                {
                    _logger.Error($"Automation TryAutoLogin failed on step {currentStep}, error message: '{automationException.Message}', credential: '{authDto.CredentialId}'");
                    // A sign-in error shown on the page ends the pipeline. The step is not Done at
                    // that point, so the method returns false.
                    break;
                }
                catch (InvalidOperationException)
                {
                    // Commonly thrown in FlaUI when an element becomes unavailable during automation (e.g. stale element reference).
                    // Intentionally suppressed: the retry loop handles element re-discovery on the next iteration.
                }
                catch (TimeoutException timeoutEx)
                {
                    // Timeouts and COM failures are logged, and the loop retries the same step on
                    // the next tick.
                    _logger.Error(timeoutEx, $"Automation TryAutoLogin failed on step {currentStep}, HResult: {timeoutEx.HResult} for credential: '{authDto.CredentialId}'");
                }
                catch (COMException comException)
                {
                    _logger.Error(comException, $"Automation TryAutoLogin failed on step {currentStep}, ErrorCode: {comException.ErrorCode} for credential: '{authDto.CredentialId}'");
                }
            }
            #endregion

            // Returns true once Done was reached, even if the loop stopped on cancellation or the
            // tick limit before the page left the sign-in host.
            return currentStep == AutomateAuthStep.Done;
        }
        finally
        {
            dialogHandle?.Dispose();
        }
    }

    /// <summary>
    /// Converts seconds into a tick count by integer division; for example, 10 seconds gives 1000 *
    /// 10 / 100 = 100 ticks.
    /// </summary>
    private int CalculateAttemptMaxNumber(int waitForSeconds)
    {
        return 1000 * waitForSeconds / _delayMilliseconds;
    }

    /// <summary>
    /// Checks the login field before the password field and returns whichever is usable first,
    /// together with the updated attempt count. It returns Done when the limit runs out, on
    /// cancellation, or as soon as canAutomationBeEnded holds.
    /// </summary>
    private async Task<(AutomateAuthStep step, int attempt)> DefineInitialStep(AutomationElement parent, int attempt, Func<bool> canAutomationBeEnded, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested && attempt < CalculateAttemptMaxNumber(10))
        {
            var textBox = FindById(LoginTextBoxId, parent).AsTextBox();

            if (textBox is { IsAvailable: true, IsEnabled: true })
            {
                return (AutomateAuthStep.FillLogin, attempt);
            }

            textBox = FindById(PasswordTextBoxId, parent).AsTextBox();

            if (textBox is { IsAvailable: true, IsEnabled: true })
            {
                return (AutomateAuthStep.FillPassword, attempt);
            }

            attempt++;

            if (canAutomationBeEnded())
            {
                break;
            }

            await TaskExtensions.DelayWithTry(_delayMilliseconds, cancellationToken);
        }

        return (AutomateAuthStep.Done, attempt);
    }

    /// <summary>
    /// Maps each step to its action and the step that follows it. Done has no entry and would throw
    /// here, which is why the caller never passes it in.
    /// </summary>
    private AutomateAuthStep ProcessStep(AutomateAuthStep currentStep, AutomationElement parent, string login, string password)
    {
        return currentStep switch
        {
            AutomateAuthStep.FillLogin => RunStep(currentStep, AutomateAuthStep.PressNext, () => FillTextBoxById(parent, LoginTextBoxId, login)),

            AutomateAuthStep.PressNext => RunStep(currentStep, AutomateAuthStep.VerifyLoginConfirmed, () => PressButtonById(parent, NextButtonId)),

            AutomateAuthStep.VerifyLoginConfirmed => RunStep(currentStep, AutomateAuthStep.FillPassword, () => VerifyErrorContentIsMissing(parent, LoginErrorMessageId, LoginTextBoxId, "Login was not confirmed.")),

            AutomateAuthStep.FillPassword => RunStep(currentStep, AutomateAuthStep.PressSignIn, () => FillTextBoxById(parent, PasswordTextBoxId, password)),

            AutomateAuthStep.PressSignIn => RunStep(currentStep, AutomateAuthStep.VerifyPasswordConfirmed, () => PressButtonById(parent, NextButtonId)),

            AutomateAuthStep.VerifyPasswordConfirmed => RunStep(currentStep, AutomateAuthStep.PressDoNotShowCheckbox, () => VerifyErrorContentIsMissing(parent, PasswordErrorMessageId, PasswordTextBoxId, "Password was not confirmed.")),

            AutomateAuthStep.PressDoNotShowCheckbox => ProcessLoginConfirmationRequest(currentStep, AutomateAuthStep.PressStaySignedYes, parent),

            AutomateAuthStep.PressStaySignedYes => RunStep(currentStep, AutomateAuthStep.Done, () => PressButtonById(parent, NextButtonId)),

            _ => throw new ArgumentOutOfRangeException(nameof(currentStep), currentStep, null),
        };
    }

    /// <summary>
    /// A failed action keeps the current step, which the caller reads as a signal to wait for the
    /// next tick.
    /// </summary>
    private AutomateAuthStep RunStep(AutomateAuthStep currentStep, AutomateAuthStep nextStep, Func<bool> stepAction)
    {
        return stepAction() ? nextStep : currentStep;
    }

    private AutomateAuthStep ProcessLoginConfirmationRequest(AutomateAuthStep currentStep, AutomateAuthStep nextStep, AutomationElement parent)
    {
        // If the Next button is missing, the stay-signed-in prompt is treated as absent and the
        // flow jumps straight to Done. If the checkbox is not ready, the step is retried.
        var button = FindById(NextButtonId, parent).AsButton();

        return button == null ? AutomateAuthStep.Done : RunStep(currentStep, nextStep, () => CheckCheckBoxById(parent, RememberActionCheckBoxId));
    }

    private bool FillTextBoxById(AutomationElement parent, string automationId, string text)
    {
        var textBox = FindById(automationId, parent).AsTextBox();

        // Elements that are missing, unavailable or disabled count as not ready; the method
        // returns false instead of throwing.
        if (textBox is not { IsAvailable: true } || !textBox.IsEnabled)
        {
            return false;
        }

        textBox.Text = text;

        return true;
    }

    private bool PressButtonById(AutomationElement parent, string automationId)
    {
        var button = FindById(automationId, parent).AsButton();

        if (button is not { IsAvailable: true } || !button.IsEnabled)
        {
            return false;
        }

        button.Invoke();
        
        return true;
    }

    private bool CheckCheckBoxById(AutomationElement parent, string automationId)
    {
        var checkBox = FindById(automationId, parent).AsCheckBox();

        if (checkBox is not { IsAvailable: true } || !checkBox.IsEnabled)
        {
            return false;
        }

        // The click may toggle the box either way, and setting IsChecked afterwards leaves it
        // checked whatever state it started in.
        checkBox.Click();
        checkBox.IsChecked = true;

        return true;
    }

    /// <summary>
    /// Throws when the page shows the error element, using the joined names of its children or the
    /// default message. Otherwise it succeeds only when the previous input field is gone, meaning
    /// the page has moved on.
    /// </summary>
    private bool VerifyErrorContentIsMissing(AutomationElement parent, string errorElementAutomationId, string prevElementAutomationId, string defaultMessage)
    {
        var element = FindById(errorElementAutomationId, parent);

        if (element != null)
        {
            var elements = element.FindAllChildren();
            var errorMessage = elements.Any() ? string.Join("", elements.Select(x => x.Name)) : defaultMessage;

            throw new AutomationException(errorMessage);
        }

        var prevElement = FindById(prevElementAutomationId, parent);

        return prevElement == null;
    }

    /// <summary>
    /// Searches the whole subtree on every call and returns null when no element has that
    /// automation id.
    /// </summary>
    private AutomationElement? FindById(string id, AutomationElement parent)
    {
        return parent.FindFirstDescendant(x => x.ByAutomationId(id));
    }
}
