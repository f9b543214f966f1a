/*
 * Reads two order-station settings by key from the app settings provider: the first line printed
 * on the buyer's receipt and the receipt font size. When a setting is unset, the built-in default
 * is used instead.
 */
using RALDATIA.Common;

namespace RALDATIA.Plugin.OrderStation.Extensions;

public static class AppSettingsProviderExtensions
{
    public static string BuyerReceiptFirstLineKey = "OrderStation.BuyerReceiptFirstLine";
    /// <summary>
    /// Holds the settings key, not the font size itself.
    /// </summary>
    public static string PrintReceiptFontSize = "OrderStation.PrintReceiptFontSize";

    public static string GetBuyerReceiptFirstLine(this IAppSettingsProvider appSettingsProvider)
    {
        return appSettingsProvider.GetValueOrDefault(BuyerReceiptFirstLineKey, "K-U-N-D-E-N-B-E-L-E-G");
    }
    
    public static int GetPrintReceiptFontSize(this IAppSettingsProvider appSettingsProvider)
    {
        return appSettingsProvider.GetValueOrDefault(PrintReceiptFontSize, 35);
    }
}
