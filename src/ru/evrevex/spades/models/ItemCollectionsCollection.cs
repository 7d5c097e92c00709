/*
 * Turns collection-related mail entries from JSON into CollectionsMail models, looks up each
 * collection's title through the player's item collections widget, and raises OnAdded for each
 * model added. It subscribes to each mail's read-flag changes. For types other than
 * COLLECTIONS_COMPLETED, a change queues an AckMailCmd on the controller's request queue.
 * GetSystemMailId joins the ids of SYSTEM models into a comma-separated string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ru.evrevex.spades.models
{
    public class ItemCollectionsCollection : MFGCollection
    {
        /// <summary>
        /// The controller is needed for the widget lookup in Add and for the request queue used by
        /// acknowledgements.
        /// </summary>
        private MainGameController controller;

        public override event MainGameController.DChanged OnAdded;

        public override event MainGameController.DChanged OnRemoved;

        public ItemCollectionsCollection(MainGameController controller)
            : base()
        {
            this.controller = controller;
        }

        public override void Add(LitJson.JsonData m)
        {
            CollectionsMail mail = null;
            int collectionIndex = -1;
            string collectionName = string.Empty;
            // Only msg_id values 2, 3 and 4 produce a model; any other value returns without
            // adding anything or raising an event.
            switch ((int)m["msg_id"])
            {
                case 2:
                    // The collection index is the part of the title before the first underscore,
                    // so a title of 3_7 gives index 3. A non-numeric prefix makes int.Parse throw
                    // FormatException.
                    collectionIndex = int.Parse(((string)m["title"]).Split('_')[0]);
                    // The title found here is the TextManager key that CollectionsMail localizes.
                    collectionName = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionIndex].title;
                    // The title field goes in as the item id and the text field as the banner url,
                    // matching the constructor's parameter order.
                    mail = new CollectionsMail((int)m["id"],
                        MFGTypes.COLLECTIONS_INCOMING_REQUEST,
                        (string)m["username"],
                        (string)m["avatar"],
                        (string)m["title"],
                        (string)m["text"],
                        collectionName,
                        (bool)m["new"]);
                    // The handler is subscribed before the model is published, so a NotRead change
                    // made by an OnAdded listener already reaches it.
                    mail.OnChangedNotRead += HandleOnChangedNotRead;
                    Models.Add(mail);
                    OnAdded.Invoke(new object[] { mail });
                    return;
                case 3:
                    collectionIndex = int.Parse(((string)m["title"]).Split('_')[0]);
                    collectionName = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionIndex].title;
                    mail = new CollectionsMail((int)m["id"],
                        MFGTypes.COLLECTIONS_INCOMING_ITEM,
                        (string)m["username"],
                        (string)m["avatar"],
                        (string)m["title"],
                        (string)m["text"],
                        collectionName,
                        (bool)m["new"]);
                    mail.OnChangedNotRead += HandleOnChangedNotRead;
                    Models.Add(mail);
                    OnAdded.Invoke(new object[] { mail });
                    return;
                case 4:
                    // Completed mails carry only the index in the title, so the whole string is
                    // parsed.
                    collectionIndex = int.Parse((string)m["title"]);
                    collectionName = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionIndex].title;
                    mail = new CollectionsMail((int)m["id"],
                        MFGTypes.COLLECTIONS_COMPLETED,
                        (string)m["username"],
                        (string)m["avatar"],
                        (string)m["title"],
                        (string)m["text"],
                        collectionName,
                        (bool)m["new"]);
                    mail.OnChangedNotRead += HandleOnChangedNotRead;
                    Models.Add(mail);
                    OnAdded.Invoke(new object[] { mail });
                    return;
            }
        }

        /// <summary>
        /// The args follow the NotRead setter's payload: args[1] is the mail id and args[2] its
        /// type. The acknowledgement is queued on every change of the flag, in either direction.
        /// </summary>
        private void HandleOnChangedNotRead(object[] args)
        {
            Debug.Log("OnChangedNotRead");
            if ((MFGTypes)args[2] != MFGTypes.COLLECTIONS_COMPLETED)
            {
                controller.photonRequestQueue.Enqueue(new AckMailCmd(controller, new int[] { (int)args[1] }, 1, false));
            }
        }

        public override void Remove(IMFGModel m)
        {
            Models.Remove(m);
            OnRemoved.Invoke(new object[] { m });
        }

        /// <summary>
        /// For SYSTEM mails with ids 5 and 9, the loop builds 5,9, and the trailing comma is cut
        /// off; with no SYSTEM mail the result is empty.
        /// </summary>
        public string GetSystemMailId()
        {
            string systemMailIds = string.Empty;
            int c = 0;
            foreach (IMFGModel mail in Models)
            {
                if (mail.Type == MFGTypes.SYSTEM)
                {
                    systemMailIds = systemMailIds + mail.Id + ",";
                    c++;
                }
            }
            if (c > 0)
            {
                return systemMailIds.Substring(0, systemMailIds.Length - 1);
            }
            return string.Empty;
        }
    }
}
