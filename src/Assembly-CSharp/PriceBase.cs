/// <summary>
/// Base for a price: subclasses report whether a purchase is affordable and implement TakePaid.
/// </summary>
public abstract class PriceBase
{
    public abstract bool EnoughForPurchase { get; }

    public abstract void TakePaid();
}
