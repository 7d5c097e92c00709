/*
 * Builds a leaderboard list from a LeaderboardItemCollection. Init stores the collection and
 * creates one item per record; Show also creates one item per record, after a 0.3-second delay;
 * Hide destroys and forgets every created item. isLeaders chooses between leader-style and
 * score-style items, and an avatar click on either raises mod_player_info with the player's Id and
 * sprite. Avatar images are downloaded per record and applied only if the item is still listed.
 */
using UnityEngine;
using ru.evrevex.logic;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardComponentView : GameComponentBase, IGameComponent
{
    /// <summary>
    /// Selects both the argument layout sent to each item's Init and the view type the item is cast
    /// to.
    /// </summary>
    public bool isLeaders;
    public GameObject content;
    public GameObject itemPrefab;
    public Downloader downloader;

    private LeaderboardItemCollection collection;

    /// <summary>
    /// Holds the items created so far; Hide empties it, and OnGotAvatarImage checks it before
    /// applying an avatar that arrives late.
    /// </summary>
    private List<IGameComponent> views = new List<IGameComponent>();

    public override event DLogicEvent OnResult;

    public void Show(params object[] args)
    {
        StartCoroutine(ShowViews());
    }

    IEnumerator ShowViews()
    {
        yield return new WaitForSeconds(0.3f);
        
        int a = 0;
        while(a < collection.Count)
        {
            CreateItem(collection[a]);
            a++;
        }
    }

    public void Hide(params object[] args)
    {
        while(views.Count > 0)
        {
            // Each item schedules its own delayed destroy before it is dropped from the list.
            views[0].Do("Destroy");
            views.Remove(views[0]);
        }
    }

    public void Init(params object[] args)
    {
        args = args[0] as object[];
        
        collection = (LeaderboardItemCollection)args[0];
		
        for (int a = 0; a < collection.Count; a++)
        {
            CreateItem(collection[a]);
        }  
    }

    private void CreateItem(LeaderboardItemModel record)
    {
        GameObject newItemGo = Instantiate(itemPrefab);
        newItemGo.name = "item_" + (collection.Count - 1);
        newItemGo.transform.SetParent(content.transform, false);

        IGameComponent newItem = newItemGo.GetComponent<IGameComponent>();
        if(isLeaders)
        {
            // Leader items receive score, nickname, itsMe and record; score items get place first,
            // so the record sits at index 4 or 5 of Do's arguments.
            newItem.Do("Init", record.Score, record.Nickname, record.ItsMe, record);
            ((LeaderboardLeaderItemView)newItem).OnAvatarClick += delegate(object[] args) {
                OnResult(this, new LogicEventArgs("mod_player_info", ((LeaderboardLeaderItemView)args[0]).model.Id, ((LeaderboardLeaderItemView)args[0]).avatarImage.sprite));
            };
        }
        else
        {
            newItem.Do("Init", record.Place, record.Score, record.Nickname, record.ItsMe, record);
            ((LeaderboardScoreItemView)newItem).OnAvatarClick += delegate(object[] args) {
                OnResult(this, new LogicEventArgs("mod_player_info", ((LeaderboardScoreItemView)args[0]).model.Id, ((LeaderboardScoreItemView)args[0]).avatarImage.sprite));
            };
        }
        views.Add(newItem);

        if(!string.IsNullOrEmpty(record.Url))
        {
            DownloadRequest request = new DownloadRequest();
            request.url = record.Url;
            request.onFinished = OnGotAvatarImage;
            // The item travels with the request so the callback knows which view receives the
            // avatar.
            request.CustomData = new object[]{ newItem };
            downloader.download(request);
        } 
    }

    //ACTION FOR UPDATING DYNAMIC AVATAR IMAGES
    
    void OnGotAvatarImage(DownloadRequest d)
    {
        // A failed download leaves the item's existing avatar in place.
        if (d.DownloadResult.error != null)
        {
            return;
        }

		Texture2D texture = d.DownloadResult.texture;

        Rect rect = new Rect(0, 0, texture.width, texture.height);

        // Items removed by Hide are no longer in views, so their late downloads are ignored.
        if(views.IndexOf((IGameComponent)d.CustomData[0]) > -1)
            ((IGameComponent)d.CustomData[0]).Do("SetAvatar", Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f)));
    }
}
