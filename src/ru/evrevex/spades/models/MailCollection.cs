/*
 * Keeps the mail list in step with server batches of system mails and friendship requests. Add
 * turns each JSON message into a SystemMail or FriendshipMail, skips ids already present, and
 * records every id it sees in tmpSystemMails or tmpRequestMails. RefreshSystemMail and
 * RefreshRequestMail then drop any model of their kind whose id was not recorded. When a mail's
 * read state changes, an AckMailCmd for that id is queued on the controller's Photon request
 * queue.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.models
{
	public class MailCollection: MFGCollection
	{
		private MainGameController controller;
		/// <summary>
		/// Ids seen by Add. Both lists must be assigned before Add runs, since this class never
		/// creates them, and the Refresh methods compare against whatever the lists hold.
		/// </summary>
		public List<int> tmpSystemMails;
		public List<int> tmpRequestMails;
		public MailCollection(MainGameController controller)
		{
			this.controller = controller;
		}

		/// <summary>
		/// No default handler is attached here, so each event needs a subscriber before Add or
		/// Remove raises it.
		/// </summary>
		public override event MainGameController.DChanged OnAdded;
		public override event MainGameController.DChanged OnRemoved;

		public override void Add(LitJson.JsonData m)
		{
			// msg_id 0 is a system mail and 1 a friendship request; any other value adds nothing
			// and records no id.
			switch((int)m ["msg_id"])
			{
			//System Mail
			case 0:
				if(!IsAdded((int)m ["id"]))
				{
					SystemMail sm = new SystemMail((int)m ["id"], MFGTypes.SYSTEM, (string)m ["text"], (string)m ["title"], (string)m ["banner"], (int)m ["action"], (string)m ["action_data"], (bool)m ["new"]);
					Models.Add(sm);
					OnAdded(sm);
					sm.OnChangedNotRead += HandleOnChangedNotRead;
				}
				// The id is recorded even for a duplicate, so RefreshSystemMail keeps the existing
				// model.
				tmpSystemMails.Add((int)m ["id"]);
				break;
			//Friendship Request
			case 1:
				if(!IsAdded((int)m ["id"]))
				{
					if((bool)m ["self"])
					{
						// Outgoing requests are created as read; only incoming ones take their new
						// flag from the message.
						FriendshipMail f = new FriendshipMail((int)m ["id"], MFGTypes.FRIENDSHIP_OUTGOING_REQUEST, (string)m ["username"], (string)m ["avatar"], false);
						Models.Add(f);
						OnAdded(f);
						f.OnChangedNotRead += HandleOnChangedNotRead;
					}else
					{
						FriendshipMail f = new FriendshipMail((int)m ["id"], MFGTypes.FRIENDSHIP_INCOMING_REQUEST, (string)m ["username"], (string)m ["avatar"], (bool)m ["new"]);
						Models.Add(f);
						OnAdded(f);
						f.OnChangedNotRead += HandleOnChangedNotRead;
					}
				}
				tmpRequestMails.Add((int)m ["id"]);
				break;
			}
		}

		/// <summary>
		/// args[0] is the not-read flag and args[1] the mail id; a mail read is acked with 1.
		/// </summary>
		void HandleOnChangedNotRead (object[] args)
		{
			Debug.Log("OnChangedNotRead");
			int val = 0;
			if(!(bool)args[0])
			{
				val = 1;
			}
			controller.photonRequestQueue.Enqueue(new AckMailCmd(controller, new int[]{(int)args[1]}, val, false));
		}

		public void RefreshSystemMail()
		{
			// Matches are collected first and removed afterwards, so Models is not changed while
			// it is being enumerated.
			List<IMFGModel> mList = new List<IMFGModel>();

			foreach(IMFGModel m in Models)
			{
				Debug.Log(m.Id + " " + tmpSystemMails.IndexOf(m.Id));

				// Example: Models holds system mails 3 and 5, and tmpSystemMails holds only 5.
				// Mail 3 is removed, and request mails are untouched.
				if(m.Type == MFGTypes.SYSTEM && tmpSystemMails.IndexOf(m.Id) == -1)
				{
					mList.Add(m);
				}
			}

			while(mList.Count > 0)
			{
				Remove(mList[0]);
				mList.Remove(mList[0]);
			}
		}

		public void RefreshRequestMail()
		{
			List<IMFGModel> mList = new List<IMFGModel>();

			foreach(IMFGModel m in Models)
			{
				Debug.Log(m.Id + " " + tmpRequestMails.IndexOf(m.Id));

				// Incoming and outgoing requests are both checked against tmpRequestMails; system
				// mails are left alone.
				if(m.Type == MFGTypes.FRIENDSHIP_INCOMING_REQUEST || m.Type == MFGTypes.FRIENDSHIP_OUTGOING_REQUEST)
				{
					if(tmpRequestMails.IndexOf(m.Id) == -1)
					{
						mList.Add(m);
					}
				}
			}

			while(mList.Count > 0)
			{
				Remove(mList[0]);
				mList.Remove(mList[0]);
			}
		}

		/// <summary>
		/// Raises OnRemoved even when m was not in Models.
		/// </summary>
		public override void Remove(IMFGModel m)
		{
			Models.Remove(m);
			OnRemoved(m);
		}

		/// <summary>
		/// Linear search by id across every model type, so a system mail and a request with the
		/// same id count as duplicates.
		/// </summary>
		private bool IsAdded(int id)
		{
			foreach(IMFGModel m in Models)
			{
				if(m.Id == id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
