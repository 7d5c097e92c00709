/*
 * Friendship mail model that adds a read-only sender name to MFGModel. The avatar url goes to the
 * base class and is read through AvatarUrl.
 */
namespace ru.evrevex.spades.models
{
    public class FriendshipMail : MFGModel
    {
        private string username = string.Empty;

        private string avatarUrl = string.Empty;

        public string UserName
        {
            get
            {
                return username;
            }
        }

        public FriendshipMail(int mailId, MFGTypes mailType, string username, string avatarUrl, bool notRead = false)
            : base(mailId, mailType, notRead, avatarUrl)
        {
            this.username = username;
        }
    }
}
