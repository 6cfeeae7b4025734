/// <summary>
/// Display strings for one purchase info row, including its item id key.
/// </summary>
public class PurchaseInfoData
{
    public string label;
    public string payCount;
    public string freeCount;
    public string item_ids;
}
