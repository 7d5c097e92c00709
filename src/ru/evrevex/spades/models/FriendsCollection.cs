/*
 * Keeps online friend, offline friend and ignored player models in one list, filled from a JSON
 * response. Add appends models for ids not yet held and records every id it saw in tmpFriends.
 * RefreshFriends must run after Add; it drops models whose ids were missing from that response.
 * GetFriendsInfo flattens the list into FriendInfo objects.
 */
using ru.evrevex.spades;
using System.Collections.Generic;
using UnityEngine;
namespace ru.evrevex.spades.models
{
    public class FriendsCollection : MFGCollection
    {
        /// <summary>
        /// Ids seen in the last Add call. It stays null until Add runs, so calling RefreshFriends
        /// before any Add throws.
        /// </summary>
        public List<int> tmpFriends;

        public override event MainGameController.DChanged OnAdded;

        public override event MainGameController.DChanged OnRemoved;

        public FriendsCollection()
            : base()
        {
        }

        /// <summary>
        /// Appends every entry not already held, without clearing, so old models stay until
        /// RefreshFriends runs. tmpFriends is rebuilt from the ids in this response.
        /// </summary>
        public override void Add(LitJson.JsonData data)
        {
            tmpFriends = new List<int>();
            for (int i = 0; i < data["friends_online"].Count; i++)
            {
                FriendModel f = new FriendModel(
                    (int)data["friends_online"][i]["id"],
                    MFGTypes.FRIENDLIST_ITEM,
                    (string)data["friends_online"][i]["username"],
                    (string)data["friends_online"][i]["avatar"],
                    (int)data["friends_online"][i]["status"],
                    (bool)data["friends_online"][i]["new"]);
                // Deduplication is by Id alone. An existing model is kept as it is, so a changed
                // status, name or read flag in the response does not reach it.
                if (!Models.Exists(m => m.Id == f.Id))
                {
                    Models.Add(f);
                    OnAdded.Invoke(new object[] { f });
                }
                tmpFriends.Add((int)data["friends_online"][i]["id"]);
            }
            for (int j = 0; j < data["friends_offline"].Count; j++)
            {
                // Offline entries have no status field read; passing -1 makes FriendModel fall
                // back to empty.
                FriendModel f = new FriendModel(
                    (int)data["friends_offline"][j]["id"],
                    MFGTypes.FRIENDLIST_ITEM,
                    (string)data["friends_offline"][j]["username"],
                    (string)data["friends_offline"][j]["avatar"],
                    -1, (bool)data["friends_offline"][j]["new"]);
                if (!Models.Exists(m => m.Id == f.Id))
                {
                    Models.Add(f);
                    OnAdded.Invoke(new object[] { f });
                }
                tmpFriends.Add((int)data["friends_offline"][j]["id"]);
            }
            for (int k = 0; k < data["ignore"].Count; k++)
            {
                // Ignored players become BLACKLIST_ITEM models and always start as read.
                FriendModel f = new FriendModel(
                    (int)data["ignore"][k]["id"],
                    MFGTypes.BLACKLIST_ITEM,
                    (string)data["ignore"][k]["username"],
                    (string)data["ignore"][k]["avatar"],
                    (int)data["ignore"][k]["status"], false);
                if (!Models.Exists(m => m.Id == f.Id))
                {
                    Models.Add(f);
                    OnAdded.Invoke(new object[] { f });
                }
                // Ids from all three arrays go into tmpFriends, so RefreshFriends keeps ignored
                // players as well as friends.
                tmpFriends.Add((int)data["ignore"][k]["id"]);
            }
        }

        public override void Remove(IMFGModel model)
        {
            Models.Remove(model);
            OnRemoved.Invoke(new object[] { model });
        }

        public void RefreshFriends()
        {
            // Removals are collected first because removing from Models inside the foreach would
            // throw InvalidOperationException.
            List<IMFGModel> toDelete = new List<IMFGModel>();
            foreach (IMFGModel m in Models)
            {
                Debug.Log(m.Id + " " + this.tmpFriends.IndexOf(m.Id));
                if (this.tmpFriends.IndexOf(m.Id) == -1)
                {
                    toDelete.Add(m);
                }
            }
            // Each removal goes through Remove, so OnRemoved fires once per dropped model.
            while (toDelete.Count > 0)
            {
                this.Remove(toDelete[0]);
                toDelete.Remove(toDelete[0]);
            }
        }

        public List<FriendInfo> GetFriendsInfo()
        {
            List<FriendInfo> ids = new List<FriendInfo>();
            for (int i = 0; i < Models.Count; i++)
            {
                // The cast requires each model to be a FriendModel, which is what Add inserts.
                // Anything else placed in Models directly would throw InvalidCastException.
                ids.Add(new FriendInfo(Models[i].Id, ((FriendModel)Models[i]).Name, Models[i].AvatarUrl));
            }
            return ids;
        }
    }
}
