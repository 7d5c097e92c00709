/*
 * Plain id, name and avatar url for one friend; the parameterless constructor leaves id at 0 and
 * both strings null.
 */
namespace ru.evrevex.spades.models
{
    public class FriendInfo
    {
        public int id;

        public string name;

        public string avatarUrl;

        public FriendInfo()
            : base()
        {
        }

        public FriendInfo(int id, string name, string avatarUrl)
            : base()
        {
            this.id = id;
            this.name = name;
            this.avatarUrl = avatarUrl;
        }
    }
}
