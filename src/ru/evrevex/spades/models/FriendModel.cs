/*
 * Friend or blacklist entry built on MFGModel. It adds a display name and an online status that
 * can be changed later through Status.
 */
namespace ru.evrevex.spades.models
{
    public class FriendModel : MFGModel
    {
        public enum OnlineStatus
        {
            empty,
            online,
            ingame
        }

        private string name;

        private OnlineStatus status;

        public string Name
        {
            get
            {
                return name;
            }
        }

        public OnlineStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public FriendModel(int friendId, MFGTypes friendType, string name, string avatarUrl, int status, bool notRead = false)
            : base(friendId, friendType, notRead, avatarUrl)
        {
            this.name = name;
            // Maps the numeric status: 0 gives online and 1 gives ingame. Any other value, such as
            // the -1 passed for offline friends, gives empty.
            switch (status)
            {
                case 0:
                    this.status = OnlineStatus.online;
                    break;
                case 1:
                    this.status = OnlineStatus.ingame;
                    break;
                default:
                    this.status = OnlineStatus.empty;
                    break;
            }
        }
    }
}
