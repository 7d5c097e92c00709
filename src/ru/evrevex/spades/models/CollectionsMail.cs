/*
 * Mail model for collection events. It adds a sender name, an item id, a banner url and a
 * collection name to the id, type, read flag and avatar kept by MFGModel. All four strings are
 * read-only after construction.
 */
namespace ru.evrevex.spades.models
{
    public class CollectionsMail : MFGModel
    {
        private string username = string.Empty;

        private string itemId = string.Empty;

        private string bannerUrl = string.Empty;

        private string collectionName = string.Empty;

        public string UserName
        {
            get
            {
                return username;
            }
        }

        public string ItemId
        {
            get
            {
                return itemId;
            }
        }

        public string BannerUrl
        {
            get
            {
                return bannerUrl;
            }
        }

        public string CollectionName
        {
            get
            {
                return collectionName;
            }
        }

        public CollectionsMail(int mailId, MFGTypes mailType, string username, string avatarUrl, string itemId, string bannerUrl, string collectionName, bool notRead)
            : base(mailId, mailType, notRead, avatarUrl)
        {
            this.username = username;
            this.itemId = itemId;
            this.bannerUrl = bannerUrl;
            // The name passed in is treated as a TextManager key, so CollectionName holds the
            // localized string rather than the raw argument.
            this.collectionName = TextManager.GetString(collectionName);
        }
    }
}
