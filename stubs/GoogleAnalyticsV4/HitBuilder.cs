// Stand-in for Google Analytics v4 for Unity: hit builders with chained setters; a hit prints as "key=value" pairs.
using System.Collections.Generic;
using System.Linq;

public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    readonly Dictionary<string, string> fields = new Dictionary<string, string>();

    protected T Set(string key, object value)
    {
        fields[key] = value == null ? string.Empty : value.ToString();
        return (T)this;
    }

    public T SetCustomDimension(int index, string value) { return Set("cd" + index, value); }
    public T SetCustomMetric(int index, string value) { return Set("cm" + index, value); }
    public T SetCampaignName(string value) { return Set("campaignName", value); }
    public T SetCampaignSource(string value) { return Set("campaignSource", value); }
    public T SetCampaignContent(string value) { return Set("campaignContent", value); }
    public T SetCampaignKeyword(string value) { return Set("campaignKeyword", value); }

    public override string ToString() { return string.Join(" ", fields.Select(f => f.Key + "=" + f.Value)); }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string value) { return Set("category", value); }
    public EventHitBuilder SetEventAction(string value) { return Set("action", value); }
    public EventHitBuilder SetEventLabel(string value) { return Set("label", value); }
    public EventHitBuilder SetEventValue(long value) { return Set("value", value); }
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string value) { return Set("screen", value); }
}

public class ItemHitBuilder : HitBuilder<ItemHitBuilder>
{
    public ItemHitBuilder SetTransactionID(string value) { return Set("transaction", value); }
    public ItemHitBuilder SetName(string value) { return Set("name", value); }
    public ItemHitBuilder SetSKU(string value) { return Set("sku", value); }
    public ItemHitBuilder SetCategory(string value) { return Set("category", value); }
    public ItemHitBuilder SetPrice(double value) { return Set("price", value); }
    public ItemHitBuilder SetQuantity(long value) { return Set("quantity", value); }
    public ItemHitBuilder SetCurrencyCode(string value) { return Set("currency", value); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string value) { return Set("transaction", value); }
    public TransactionHitBuilder SetAffiliation(string value) { return Set("affiliation", value); }
    public TransactionHitBuilder SetRevenue(double value) { return Set("revenue", value); }
    public TransactionHitBuilder SetTax(double value) { return Set("tax", value); }
    public TransactionHitBuilder SetShipping(double value) { return Set("shipping", value); }
    public TransactionHitBuilder SetCurrencyCode(string value) { return Set("currency", value); }
}
