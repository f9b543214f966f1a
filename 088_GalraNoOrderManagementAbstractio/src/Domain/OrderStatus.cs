namespace GalraNo.OrderManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Where an order stands: created, its boxes opened, or declined.
    /// </summary>
    public enum OrderStatus
    {
        Created,
        Opened,
        Declined
    }
}
