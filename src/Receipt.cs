/// <summary>
/// Mutable holder for one purchase receipt: item id, payload and transaction id, all set by the
/// constructor and changeable through the properties. ReceiptCollection finds receipts by comparing
/// TransactionId.
/// </summary>
public class Receipt
{
    private string itemId;
    private string payload;
    private string transactionId;

    public Receipt(string _id, string _payload, string _transactionId)
    {
        itemId = _id;
        payload = _payload;
        transactionId = _transactionId;
    }

    public string ItemId
    {
        get
        {
            return itemId;
        }
        set
        {
            itemId = value;
        }
    }

    public string Payload
    {
        get
        {
            return payload;
        }
        set
        {
            payload = value;
        }
    }

    public string TransactionId
    {
        get
        {
            return transactionId;
        }
        set
        {
            transactionId = value;
        }
    }
}
