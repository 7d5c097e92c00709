/*
 * System mail model that adds a title, body text, banner, an action id and action data to
 * MFGModel. All of these are set once in the constructor and read-only afterwards.
 */
using UnityEngine;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.models
{
	public class SystemMail: MFGModel
	{
		private int actionId;
		private string title = string.Empty;
		private string text = string.Empty;
		private string banner = string.Empty;
		private string actionData = string.Empty;

		/// <summary>
		/// Takes text before title, the order in which MailCollection passes them. The base
		/// receives string.Empty as its last argument, and a null argument replaces the
		/// empty-string field default.
		/// </summary>
		public SystemMail (int mailId, MFGTypes mailType, string text, string title, string banner, int actionId, string actionData, bool notRead)
			:base(mailId, mailType, notRead, string.Empty)
		{
			this.title = title;
			this.text = text;
			this.banner = banner;
			this.actionId = actionId;
			this.actionData = actionData;
		}

		public string Title
		{
			get {
				return title;
			}
		}

		public string Text
		{
			get {
				return text;
			}
		}

		public string Banner
		{
			get {
				return banner;
			}
		}

		public int ActionId {
			get {
				return actionId;
			}
		}

		public string ActionData {
			get {
				return actionData;
			}
		}
	}
}
