/// <summary>
/// Plain data for one received gift: name, sender, in and out dates kept as strings, a byte gift
/// type, and a numeric id that MyGiftsWidget uses to match, skip and delete gifts.
/// </summary>
public class MyGiftsItem
{
    public MyGiftsItem(string name, string sender, string date_in, string date_out, byte gift_type, int id)
    {
        this.name = name;
        this.sender = sender;
        this.dateIn = date_in;
        this.dateOut = date_out;
        this.giftType = gift_type;
        this.id = id;
    }

    public string name { get; set; }
    public string sender { get; set; }
    public string dateIn { get; set; }
    public string dateOut { get; set; }
    public byte giftType { get; set; }
    public int id { get; set; }
}
