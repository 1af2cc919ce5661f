/*
 * Holds the player's main saved state as elements under a PlayerData root: coins, lives, extra
 * moves, tool slots, session timestamps and times. It can also pass through SerializationInfo. The
 * Add methods change counts and clamp gold, lives and extra moves at zero, and only gold changes
 * are announced through EventManager. The tool methods index Tools by the integer value of
 * en_ToolsTypes, so the array must exist, as the int constructor builds it, before any of them
 * runs.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

	
	[Serializable()]
	[XmlRoot("PlayerData")]
	public class PlayerDataXml : ISerializable 
	{
		#region ISerializable implementation

		[XmlElement("Gold")]
		public int Gold;
		[XmlElement("PrevGold")]
		public int PrevGold;
		[XmlElement("Lifes")]
		public int Lifes;
		[XmlElement("ExtraMoves")]
		public int ExtraMoves;

		[XmlArray("Tools"), XmlArrayItem("Tool")]
		public PlayerDataToolXml[] Tools;
		[XmlElement("BoughtToolNum")]
		public int BoughtToolNum;
		
		[XmlElement("Steps")]
		public int Steps;
		[XmlElement("DuringRenewLife")]
		public int DuringRenewLife;

        [XmlElement("FirstSessionTimestamp")]
        public double FirstSessionTimestamp;
        [XmlElement("CurrentSessionTimestamp")]
        public double CurrentSessionTimestamp;
        [XmlElement("PreviousSessionTimestamp")]
        public double PreviousSessionTimestamp;
		[XmlElement("NextAllowTimestampToShow")]
		public double NextAllowTimestampToShow;
		[XmlElement ("PlayedConsecutiveDays")]
		public int PlayedConsecutiveDays;

		[XmlElement("VisitShopCount")]
		public int VisitShopCount;
		
		[XmlArray("Times"), XmlArrayItem("Time")]
		public PlayerDataTimeXml[] Times;

		/// <summary>
		/// XmlSerializer needs this constructor to create the object before it fills the fields.
		/// Here Tools and Times stay null.
		/// </summary>
		public PlayerDataXml()
		{
		}

		/// <summary>
		/// Creates toolsNumber empty slots whose Id equals their index. For example,
		/// PlayerDataXml(8) gives Ids 0 to 7, each with Count 0, while Times stays null.
		/// </summary>
		public PlayerDataXml(int toolsNumber)
		{
			Tools = new PlayerDataToolXml[toolsNumber];
			for(int i = 0; i < Tools.Length; ++i)
			{
				Tools[i] = new PlayerDataToolXml();
				Tools[i].Id = i;
				Tools[i].Count = 0;
			}
		}

		public PlayerDataXml (SerializationInfo info, StreamingContext ctxt)
		{
			Gold = (int)info.GetValue ("Gold", typeof(int));
			PrevGold = (int)info.GetValue ("PrevGold", typeof(int));
			Lifes = (int)info.GetValue ("Lifes", typeof(int));
			ExtraMoves = (int)info.GetValue("ExtraMoves",typeof(int));
			
			Tools = (PlayerDataToolXml[])info.GetValue ("Tools", typeof(PlayerDataToolXml[]));
			BoughtToolNum = (int)info.GetValue ("BoughtToolNum", typeof(int));
			Steps = (int)info.GetValue ("Steps", typeof(int));
			DuringRenewLife = (int)info.GetValue ("DuringRenewLife", typeof(int));
			
			Times = (PlayerDataTimeXml[])info.GetValue ("Times", typeof(PlayerDataTimeXml[]));

			FirstSessionTimestamp = (double)info.GetValue ("FirstSessionTimestamp", typeof(double));
            CurrentSessionTimestamp = (double)info.GetValue ("CurrentSessionTimestamp", typeof(double));
            PreviousSessionTimestamp = (double)info.GetValue ("PreviousSessionTimestamp", typeof(double));
			NextAllowTimestampToShow = (double)info.GetValue("NextAllowTimestampToShow", typeof(double));

			PlayedConsecutiveDays = (int)info.GetValue ("PlayedConsecutiveDays", typeof(int));

			VisitShopCount = (int)info.GetValue ("VisitShopCount", typeof(int));
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Gold", Gold);
			info.AddValue ("PrevGold", PrevGold);
			info.AddValue ("Lifes", Lifes);
			info.AddValue ("ExtraMoves", ExtraMoves);

			info.AddValue ("Tools", Tools);
			info.AddValue ("BoughtToolNum", BoughtToolNum);
			info.AddValue ("Steps", Steps);
			info.AddValue ("DuringRenewLife", DuringRenewLife);

			info.AddValue ("Times", Times);

			info.AddValue ("FirstSessionTimestamp", FirstSessionTimestamp);
			info.AddValue ("CurrentSessionTimestamp", CurrentSessionTimestamp);
			info.AddValue ("PreviousSessionTimestamp", PreviousSessionTimestamp);
			info.AddValue ("NextAllowTimestampToShow", NextAllowTimestampToShow);

			info.AddValue ("PlayedConsecutiveDays", PlayedConsecutiveDays);

			info.AddValue ("VisitShopCount", VisitShopCount);
		}
		#endregion
		
		/// <summary>
		/// The amount is signed, so a negative value spends gold. The result never drops below 0;
		/// for example, Gold 30 plus -50 gives 0. Listeners are notified after every call, even
		/// when the value did not change.
		/// </summary>
		public void AddGold(int gold)
		{
			Gold+=gold;
			if(Gold < 0)
			{
				Gold = 0;
			}
			EventManager.Instance.OnGoldUpdated();
		}

		/// <summary>
		/// Uses the same clamp as AddGold but raises no event; for example, Lifes 2 plus -3 gives
		/// 0.
		/// </summary>
		public void AddLife(int life)
		{
			Lifes += life;
			if(Lifes < 0)
			{
				Lifes = 0;
			}
		}
		
		/// <summary>
		/// ExtraMoves is clamped at 0 in the same way.
		/// </summary>
		public void AddExtraMoves(int movesToAdd)
		{
			ExtraMoves += movesToAdd;
			if(ExtraMoves < 0)
			{
				ExtraMoves = 0;
			}
		}

		/// <summary>
		/// Sets only Count to 0 in every slot; Id, UsedCount and BoughtCount keep their values.
		/// </summary>
		public void ResetTools()
		{
			for(int i = 0; i < Tools.Length;++i)
			{
				Tools[i].Count = 0;
			}
		}

		/// <summary>
		/// The enum's integer value is the array index, so a value at or past Tools.Length throws.
		/// Count is not clamped here.
		/// </summary>
		public void AddTool(en_ToolsTypes toolType, int count)
		{
			Tools[(int)toolType].Count += count;
		}
        
        public void AddTool(en_ToolsTypes toolType, int count, string id)
		{
			Tools[(int)toolType].Count += count;
		}

		/// <summary>
		/// Uses the same index rule as AddTool.
		/// </summary>
		public int CheckTool(en_ToolsTypes toolType)
		{
			return Tools[(int)toolType].Count;
		}

		public void Save()
		{
			LORLEZADebug.Log("========================Save PlayerData - SAVE========================");
			// In debug mode nothing is written, so changes stay in memory only.
			if(!ProgressManager.Instance.DebugMode)
			{
				Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData",this);
			}
		}

	}
