/*
 * Keeps one persistent GiftManager that grants gold or tools at most once per gift id. Claimed
 * gifts are tracked in the encrypted "Gifts" record, which reuses the Avatars list of
 * PlayerDataAvatarsXml. In that list, State 1 marks a claimed entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

public class GiftManager: MonoBehaviour
{
	public List<GiftMessage> giftMessageList;
	
	public enum Gift
	{
		None,
		Gold,
		Shovel,
		Spyglass,
		Whip,
		Dynamite,
		MagicScroll,
		Compass
	
	}
	
	#region Instance
	
	private static GiftManager instance = null;
	public static GiftManager Instance
	{
		get { return instance; }
	}
	
	private void Awake()
	{
		// A later duplicate destroys its own GameObject. The first instance survives scene loads.
		if (instance != null & instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
	}
	
	#endregion
	
	public void MakeGift(Gift gift, int amount, int id)
	{
		// The id indexes the Avatars list of the "Gifts" record.
		if (!CheckIfGifted(id))
		{
			// Gift.None matches no case, so nothing is added, but the id is still marked as
			// claimed.
			switch (gift)
			{
			case Gift.Gold:
				CurrencyManager.AddGold(TransactionType.GIFT, amount);
				break;
			case Gift.Shovel:
				CurrencyManager.AddTool(en_ToolsTypes.Shovel, amount);
				break;
			case Gift.Spyglass:
				CurrencyManager.AddTool(en_ToolsTypes.Spyglass, amount);
				break;
			case Gift.Whip:
				CurrencyManager.AddTool(en_ToolsTypes.Whip, amount);
				break;
			case Gift.Dynamite:
				CurrencyManager.AddTool(en_ToolsTypes.Dynamite, amount);
				break;
			case Gift.MagicScroll:
				CurrencyManager.AddTool(en_ToolsTypes.MagicScroll, amount);
				break;
			case Gift.Compass:
				CurrencyManager.AddTool(en_ToolsTypes.Compass, amount);
				break;
			}
			
			StartCoroutine(ProgressManager.Instance.SavePlayerData());
			
			// The record is read again here, updated and written back under the same key.
			PlayerDataAvatarsXml giftsList = Serializer.Crypto2DeserializeXML<PlayerDataAvatarsXml>("Gifts");
			giftsList.Avatars[id].State = 1;
			
			Serializer.Crypto2SerializeXML<PlayerDataAvatarsXml>("Gifts", giftsList);
		}
	}
	
	private bool CheckIfGifted(int id)
	{
		PlayerDataAvatarsXml giftsList = Serializer.Crypto2DeserializeXML<PlayerDataAvatarsXml>("Gifts");
		// Only State 0 counts as unclaimed. Any other value counts as gifted.
		if (giftsList.Avatars[id].State == 0)
		{
			return false;
		}
		else
			return true;
	}
}
