/*
 * Wraps a list of Receipt objects with add, remove and lookup-by-transaction-id operations; the
 * list itself is also public and can be changed directly.
 */
using System.Collections.Generic;

public class ReceiptCollection
{
    public List<Receipt> receipts = new List<Receipt>();

    public Receipt this[int index]
    {
        get { return receipts[index]; }
        // Only this class and its subclasses can replace an entry through the indexer.
        protected set { receipts[index] = value; }
    }

    public void Add(Receipt receipt)
    {
        receipts.Add(receipt);
    }

    public void Remove(Receipt receipt)
    {
        receipts.Remove(receipt);
    }

    public void RemoveByTransactionId(string tId)
    {
        // Removes only the first receipt whose TransactionId equals tId as a string; if nothing
        // matches, nothing happens.
        Receipt receipt = FindReceipt(tId);
        if (receipt != null)
        {
            Remove(receipt);
        }
    }

    private Receipt FindReceipt(string tId)
    {
        foreach (Receipt receipt in receipts)
        {
            if (receipt.TransactionId == tId)
            {
                return receipt;
            }
        }
        return null;
    }

    public int Count
    {
        get
        {
            return receipts.Count;
        }
    }
}
