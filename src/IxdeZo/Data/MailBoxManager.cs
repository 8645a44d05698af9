/*
 * Keeps the client's copy of the current hero's mailbox and turns server JSON replies into
 * MailData records. Requests go out through ServerManager.Send as "getMailList",
 * "receiveMailReward" and "batchReceive". Replies come back later through OnServerMessage, which
 * routes them by event name to the parsers, and the account's initial server data is parsed the
 * same way by DealInitMailList. A single claim stores its mail in WaitingMail before sending, and
 * ReceiveAMail grants rewards only when the reply's MailId matches that mail. Both list loaders
 * replace CurrentMailDataList and raise "RecieveAMail", then raise "ZeroMail" when the list is
 * empty.
 */
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;
using XLua;



namespace IxdeZo.Data
{
    /// <summary>
    /// One mail as parsed from a server JSON object; IsReceived records whether its rewards were
    /// claimed and is set after Initialize, not by it.
    /// </summary>
    public class MailData
    {
		public string MailID;
		public string MailTitle;
		public string MailText;
		public string SenderName;
		public string SendTime;
        public MailTag mailTag;

		public bool IsReceived;
		public MailData()
        {
        }

		/// <summary>
		/// The passed list itself becomes RewardInMailList, replacing the empty list created by the
		/// field initializer, which runs before the constructor.
		/// </summary>
		public void Initialize(string MailID, string title, string text, string name, string time, List<CommonRewardData> itemList,MailTag mailTag)
		{
			this.MailID = MailID;
			MailTitle = title;
			MailText = text;
			SenderName = name;
			SendTime = time;
			RewardInMailList = itemList;
            this.mailTag = mailTag;
		}

        public List<CommonRewardData> RewardInMailList = new List<CommonRewardData>();
    }

    [LuaCallCSharp(XLua.GenFlag.No), Hotfix(XLua.HotfixFlag.Stateless)]
    public class MailBoxManager : Singleton<MailBoxManager>
    {
		/// <summary>
		/// Mails from the last loaded list, in server order; it is cleared and refilled on every
		/// load and replaced by ResetMailBoxData.
		/// </summary>
		public List<MailData> CurrentMailDataList;
		/// <summary>
		/// Mail whose single claim was last sent; ReceiveAMail checks the reply against it.
		/// </summary>
		private MailData WaitingMail;
		private List<MailData> WaitingMailList;
		public MailData BeingReadingMail;
        public bool IsNewMailInBox;

        /// <summary>
        /// Minimum number of seconds, on the server clock, between two claim requests for the same
        /// mail; the constructor sets it to 5.
        /// </summary>
        private int timeDistance;
        /// <summary>
        /// Server time of the last claim request sent for each MailID; entries stay through list
        /// reloads and ResetMailBoxData.
        /// </summary>
        private Dictionary<string, DateTime> tryReceiveMailTime = new Dictionary<string, DateTime>();

		public MailBoxManager()
        {
            CurrentMailDataList = new List<MailData>();
            WaitingMailList = new List<MailData>();
            timeDistance = 5;

			InitClassData();
		}

		#region ClassData

		public override void InitClassData()
		{
		}

		#endregion

		#region API

		/// <summary>
		/// The reply arrives as "getMailList" in OnServerMessage and is parsed by DealJsonMailList.
		/// </summary>
		public void AskForServerData()
		{
			JsonData jsonData = new JsonData();
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			MonoSingleton<ServerManager>.Instance.Send("getMailList", jsonData, "getMailList");
		}


		void AskServerToReceiveAMail(MailData thisMail)
		{
			JsonData jsonData = new JsonData();
			jsonData["mailId"] = thisMail.MailID;
			jsonData["myUUID"]=User.Me.CurHero.HeroUUID;
			// Stored before sending so the reply can be matched; a second claim sent before the
			// first reply arrives overwrites it, and the earlier reply then fails the match in
			// ReceiveAMail.
			WaitingMail = thisMail;
			MonoSingleton<ServerManager>.Instance.Send("receiveMailReward", jsonData, "receiveMailReward");
		    UnityEngine.Debug.LogError("Ask Server To Receive Mail"+thisMail.MailID);
		}

		void AskServerToReceiveAllMail()
		{
			JsonData jsonData = new JsonData();
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			// The server decides which mails the batch covers; its reply carries a "MailList"
			// handled by ReceiveAllMails(JsonData).
			MonoSingleton<ServerManager>.Instance.Send("batchReceive", jsonData, "batchReceive");
		}


		/// <summary>
		/// "RecieveAMail" is raised even for an empty list, and then "ZeroMail" follows. For
		/// example, with 0 entries IsNewMailInBox ends false and both events fire.
		/// </summary>
		private void DealJsonMailList(JsonData dataList)
		{
			CurrentMailDataList.Clear();
			for (int i = 0; i < dataList.Count; i++)
			DealJsonArray(dataList[i]);

			Singleton<MessageManager>.Instance.CastEvent("Data","RecieveAMail");
            IsNewMailInBox = true;

		    if(dataList.Count == 0)
		    {
		        IsNewMailInBox = false;
		        Singleton<MessageManager>.Instance.CastEvent("Data", "ZeroMail");
		    }
		}


		/// <summary>
		/// Each reward entry must have Type and Value, while ID is optional and defaults to 0.
		/// Value is parsed as a float and truncated, so "2.9" gives 2. Type "Honor" is renamed to
		/// "Honour" before Enum.Parse. An unknown Type or Tag makes Enum.Parse throw, which stops
		/// the loop in the caller, so the remaining mails are not added.
		/// </summary>
		private void DealJsonArray(JsonData data)
		{
			List<CommonRewardData> ItemList = new List<CommonRewardData>();
			JsonData RewardInMailList = data["RewardInMailList"];
			for (int i = 0; i < RewardInMailList.Count; i++)
			{
				JsonData TheItemReward = RewardInMailList[i];

				string type = TheItemReward["Type"].ToString();
                if (type == "Honor")
                    type = "Honour";

				float Value = float.Parse(TheItemReward["Value"].ToString());

				int ID = 0;
				if (TheItemReward.Contains("ID"))
					ID = int.Parse(TheItemReward["ID"].ToString());

				if (type == "Honor")
                    type = "Honour";

				CommonRewardData commonRewardItem=RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType)
                    , type), ID, (int)Value);
				
				ItemList.Add(commonRewardItem);
			}

			string MailID = data["MailId"].ToString();
			string Title = data["MailTitle"].ToString();
			string Text = data["MailText"].ToString();
			string SenderName = data["SenderName"].ToString();
			string SendTime = data["SendTime"].ToString();
            // bool.Parse accepts "True" or "false" in any letter case, so the server may send the
            // flag as either text or a JSON boolean.
            bool isReceived = bool.Parse(data["IsReceived"].ToString());
            MailTag mailtag = (MailTag)Enum.Parse(typeof(MailTag), data["Tag"].ToString());

            MailData mailDataItem = new MailData();
            mailDataItem.Initialize(MailID, Title, Text, SenderName, SendTime, ItemList, mailtag);
            mailDataItem.IsReceived = isReceived;
		    CurrentMailDataList.Add(mailDataItem);
		}

		#endregion

		#region EventListener

		[SingletonDataAttribute("InitEventListener", new string[]{})]
        public override void InitEventListener()
        {
            // C# events add a handler each time += runs, so calling this twice would handle every
            // reply twice.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.ServerDataEvent += DealInitMailList;
        }

        /// <summary>
        /// Every branch acts only when isSuccess is true, so failed replies are ignored. "newMail"
        /// does not reload the list; it only sets the flag and asks NewLogicManager to update.
        /// </summary>
        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "getMailList")
            {
                if ((bool)data["isSuccess"])
                {
                    DealJsonMailList(data["emailData"]);
                }
            }
            if (eventName == "receiveMailReward")
            {
                if ((bool)data["isSuccess"])
                {
                    ReceiveAMail(data["mail"]);
                }
            }
            if (eventName == "batchReceive")
            {
                if ((bool)data["isSuccess"])
                {
                    ReceiveAllMails(data);
                }
            }
            if (eventName == "newMail")
            {
                if ((bool) data["isSuccess"])
                {
                    IsNewMailInBox = true;
                    Singleton<NewLogicManager>.Instance.UpdateMailLogicData();
                }
            }
        }

		#endregion

		public void RefreshMailBoxDataList()
		{
		}

		/// <summary>
		/// The first claim for a mail is sent at once. Later claims are sent only when more than
		/// timeDistance seconds have passed since the last one was sent. For example, with a send
		/// at 0s, a retry at 5s is skipped because 5 ≤ 5, and a retry at 6s is sent and moves the
		/// stamp to 6s.
		/// </summary>
		public void TryReceiveAMail(MailData thisMail)
		{
		   
			if (!tryReceiveMailTime.ContainsKey(thisMail.MailID))
			{
				tryReceiveMailTime.Add(thisMail.MailID,MonoSingleton<ServerManager>.Instance.CurrentServerTime);
				AskServerToReceiveAMail(thisMail);
				return;
			}

			TimeSpan span = MonoSingleton<ServerManager>.Instance.CurrentServerTime - tryReceiveMailTime[thisMail.MailID];
			if(span.TotalSeconds <= timeDistance)
			    return;

			tryReceiveMailTime[thisMail.MailID]= MonoSingleton<ServerManager>.Instance.CurrentServerTime;
			AskServerToReceiveAMail(thisMail);
		   
		   
		}

		/// <summary>
		/// Handles the server's reply to a single claim. It does nothing unless the reply names
		/// WaitingMail and that mail is not yet received, so a repeated reply cannot grant the
		/// rewards twice. The rewards come from the reply's list, not the local copy.
		/// </summary>
		public void ReceiveAMail(JsonData data)
		{
			List<CommonRewardData> ItemList = new List<IxdeZo.Data.CommonRewardData>();

			string title = data["MailTitle"].ToString();
			string mailText = data["MailText"].ToString();
			string tag = data["Tag"].ToString();

			string TheReceiveMailID = data["MailId"].ToString();
			if (WaitingMail.MailID != TheReceiveMailID || WaitingMail.IsReceived)
				return;

			JsonData RewardInMailList = data["RewardInMailList"];
			for (int i = 0; i < RewardInMailList.Count; i++)
			{
				JsonData TheItemReward = RewardInMailList[i];

				string type = TheItemReward["Type"].ToString();
				if (type == "Honor")
				    type = "Honour";

				float Value = float.Parse(TheItemReward["Value"].ToString());

				int ID = 0;
				if (TheItemReward.Contains("ID"))
				    ID = int.Parse(TheItemReward["ID"].ToString());

				if (type == "Honor")
				    type = "Honour";

				CommonRewardData commonRewardItem=RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType)
                    , type), ID, (int)Value);
				
				ItemList.Add(commonRewardItem);
			}

			RewardHelper.ShowCommonRewardPopup(ItemList,0f,0f);
			RewardHelper.GetReward(ItemList, RewardSourceType.Mail);
			WaitingMail.IsReceived = true;
		    Singleton<MessageManager>.Instance.CastEvent("Data","RecieveAMail");
		    // The tag is compared as text. "Normal" logs as MailReceive, while Purchase and
		    // Compensate also raise an event carrying the mail text. Any other tag still grants
		    // rewards but logs nothing.
		    if (tag == "Normal")
		        RewardHelper.RewardFigureOut(ItemList,IxviVexDataLog.ChangeType.MailReceive);
            if (tag == MailTag.Purchase.ToString())
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", null, mailText, "ReceivePurchaseMail");
                RewardHelper.RewardFigureOut(ItemList, IxviVexDataLog.ChangeType.PurchaseMail);
            }
            if (tag == MailTag.Compensate.ToString())
            {
                var text = mailText;
                Singleton<MessageManager>.Instance.CastEvent("Data", null, text , "ReceiveCompensateMail");
                RewardHelper.RewardFigureOut(ItemList, IxviVexDataLog.ChangeType.CompensateMail);
            }
		}

		/// <summary>
		/// Purchase and Compensate mails are left out of the batch count. If any of them is
		/// unclaimed, a message is shown. The batch request goes out only when at least one other
		/// mail is unclaimed. For example, with one unclaimed Purchase mail and nothing else, the
		/// message shows and nothing is sent.
		/// </summary>
		public void TryReceiveAllMails()
		{
            var hasCompenMail = false;
            var length = 0;
            foreach (var mail in CurrentMailDataList)
            {
                if (mail.mailTag != MailTag.Purchase && mail.mailTag != MailTag.Compensate && !mail.IsReceived)
                    length++;
            }
            foreach (var mail in CurrentMailDataList)
            {
                if (mail.mailTag == MailTag.Purchase || mail.mailTag == MailTag.Compensate)
                {
                    if (mail.IsReceived == false)
                    {
                        hasCompenMail = true;
                        break;
                    }
                }
            }
		    if (hasCompenMail)
		    {
		        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_305"));
		    }
		    if (length == 0)
		        return;
			AskServerToReceiveAllMail();
		}

		public void TryReceiveSomeMails(List<MailData> list)
		{
			WaitingMailList = list;
		}

		/// <summary>
		/// Works only from local data, without a server reply. Every mail that is not Purchase or
		/// Compensate ends marked received, including mails already received, and the popup and
		/// event happen only if some reward was gathered.
		/// </summary>
		public void ReceiveAllMails()		
		{
			List<CommonRewardData> ItemList = new List<CommonRewardData>();

		    var datas = CurrentMailDataList.FindAll((t) => t.mailTag != MailTag.Purchase && t.mailTag != MailTag.Compensate);
		    foreach (var data in datas)
		    {
		        if (!data.IsReceived)
		        {
		            RewardHelper.GetReward(data.RewardInMailList, RewardSourceType.Mail);
                    RewardHelper.RewardFigureOut(data.RewardInMailList, IxviVexDataLog.ChangeType.MailReceive);
                    foreach (var item in data.RewardInMailList)
		            {
		                ItemList.Add(item);
		            }
		        }
                data.IsReceived = true;
            }
			if (ItemList.Count > 0 )
			{
				RewardHelper.ShowCommonRewardPopup(ItemList, 0f, 0f);
				Singleton<MessageManager>.Instance.CastEvent("Data","RecieveAMail");
			}
		}

		/// <summary>
		/// A reply mail grants rewards only if a local mail with the same ID exists and is not yet
		/// received; a mail missing from CurrentMailDataList adds nothing. The popup and event need
		/// at least one reward, but GetReward and RewardFigureOut run even when the list is empty.
		/// </summary>
		public void ReceiveAllMails(JsonData data)
		{
			JsonData mailList = data["MailList"];
			List<CommonRewardData> ItemList = new List<CommonRewardData>();
			for (int j = 0; j < mailList.Count; j++)
			{
				JsonData postMail = mailList[j];
				string title = postMail["MailTitle"].ToString();
				string text = postMail["MailText"].ToString();
				string tag = postMail["Tag"].ToString();

				string TheReceiveMailID = postMail["MailId"].ToString();
				foreach (MailData currentMail in CurrentMailDataList)
				{
					if (currentMail.MailID != TheReceiveMailID)
						continue;
				    if (currentMail.IsReceived)
				        continue;

					JsonData RewardInMailList = postMail["RewardInMailList"];
					for (int i = 0; i < RewardInMailList.Count; i++)
					{
						JsonData TheItemReward = RewardInMailList[i];

						string type = TheItemReward["Type"].ToString();
						if (type == "Honor")
						    type = "Honour";

						float Value = float.Parse(TheItemReward["Value"].ToString());

						int ID = 0;
						if (TheItemReward.Contains("ID"))
						    ID = int.Parse(TheItemReward["ID"].ToString());

						if (type == "Honor")
                            type = "Honour";

						CommonRewardData commonRewardItem=RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType)
                            , type), ID, (int)Value);
						
						ItemList.Add(commonRewardItem);
					}
					currentMail.IsReceived = true;					
				}
			}
			if (ItemList.Count > 0)
			{
				RewardHelper.ShowCommonRewardPopup(ItemList, 0f, 0f);
				Singleton<MessageManager>.Instance.CastEvent("Data","RecieveAMail");
			}
			RewardHelper.GetReward(ItemList, RewardSourceType.Mail);
			RewardHelper.RewardFigureOut(ItemList,IxviVexDataLog.ChangeType.MailReceive);
		}


		/// <summary>
		/// Same steps as DealJsonMailList, but it reads "emailData" from the account's server data
		/// event.
		/// </summary>
		private void DealInitMailList(JsonData data)
		{
			JsonData dataList = data["emailData"];
			CurrentMailDataList.Clear();

			for (int i = 0; i < dataList.Count; i++)
				DealJsonArray(dataList[i]);

			Singleton<MessageManager>.Instance.CastEvent("Data","RecieveAMail");
            IsNewMailInBox = true;

		    if(dataList.Count == 0)
		    {
		        IsNewMailInBox = false;
		        Singleton<MessageManager>.Instance.CastEvent("Data", "ZeroMail");
		    }
		}

		
		/// <summary>
		/// 退出游戏前重置Data
		/// </summary>
		public void ResetMailBoxData()
		{
			// A new list is assigned instead of calling Clear, so any code still holding the old
			// list keeps the old mails. WaitingMail and tryReceiveMailTime are left as they are.
			CurrentMailDataList = new List<MailData>();
            IsNewMailInBox = false;
		}

		/// <summary>
		/// Linear search that returns the first mail whose ID matches, or null if none does.
		/// </summary>
		public MailData GetMailDataByID(string ID)
		{
		foreach (MailData data in CurrentMailDataList)
		{
			if (data.MailID==ID)
			return data;
		}
		return null;
		}

    }
}
