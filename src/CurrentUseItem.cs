/*
 * Holds the state of one pending shop purchase: the kind of item, its cost, and any tool or avatar
 * details. A caller picks the kind with a SetItemAs method, where SetItemAsTool also stores the
 * tool's name, type and number. UpdateItemCost then asks ShopManager for the price of that kind,
 * and ResetItem clears the fields to sentinel values.
 */
using UnityEngine;

public class CurrentUseItem {

	public enum Item
	{
		None		= 0,
		Tool 		= 1,
		Life 		= 2,
		Moves 		= 3,
		Gold 		= 4,
		Avatar		= 5,
        SpecialOffer = 6
    }

	private Item itemToBuy;
	public Item ItemToBuy {
		get {
			return itemToBuy;
		}
		set {
			itemToBuy = value;
		}
	}

	private Item previousItemToBuy;
	public Item PreviousItemToBuy {
		get {
			return previousItemToBuy;
		}
		set {
			previousItemToBuy = value;
		}
	}
	private int itemCost;
	public int ItemCost {
		get {
			return itemCost;
		}
		set {
			itemCost = value;
		}
	}
	
	private string purchaseId = null;
	public string PurchaseId {
		get {
			return purchaseId;
		}
		set {
			purchaseId = value;
		}
	}

	private string toolName = string.Empty;
	public string ToolName {
		get {
			return toolName;
		}
		set {
			toolName = value;
		}
	}

	private int toolType;
	public int ToolType {
		get {
			return toolType;
		}
		set {
			toolType = value;
		}
	}

	private string avatarID;
	public string AvatarID {
		get {
			return avatarID;
		}
		set {
			avatarID = value;
		}
	}

	private bool duringUseTool;
	public bool DuringUseTool {
		get {
			return duringUseTool;
		}
		set {
			duringUseTool = value;
		}
	}

	private int toolNumberValue;
	public int ToolNumberValue {
		get {
			return toolNumberValue;
		}
		set {
			toolNumberValue = value;
		}
	}

	/// <summary>
	/// Starts with no item and -1 for the tool type and number. itemCost stays 0 and purchaseId
	/// stays null until they are set.
	/// </summary>
	public CurrentUseItem () {
		itemToBuy = Item.None;
		toolName = string.Empty;
		toolType = -1;
		toolNumberValue = -1;
	}

	public void SetItemAsTool(string _toolName, int _toolType, int _toolNumberValue)
	{
		toolName = _toolName;
		toolType = _toolType;
		toolNumberValue = _toolNumberValue;
		itemToBuy = Item.Tool;
	}

	public void SetItemAsLife()
	{
		itemToBuy = Item.Life;
	}

	public void SetItemAsMoves()
	{
		itemToBuy = Item.Moves;
	}

	public void SetItemAsGold()
	{
		itemToBuy = Item.Gold;
	}

	public void SetItemAsAvatar()
	{
		itemToBuy = Item.Avatar;
	}

    public void SetItemAsSpecialOffer()
    {
        itemToBuy = Item.SpecialOffer;
    }

	/// <summary>
	/// Uses -100 and "none" as the cleared values, not the constructor's -1 and empty string.
	/// avatarID, purchaseId and previousItemToBuy keep their values.
	/// </summary>
	public void ResetItem()
	{
		itemToBuy = Item.None;
		itemCost = -100;
		toolName = "none";
		toolType = -100;
		toolNumberValue = -100;
	}

	/// <summary>
	/// A Tool is priced by its type as a string key, so ToolType 3 looks up "3". An Avatar is
	/// priced by AvatarID, which must be set first. Gold, SpecialOffer and None match no case and
	/// leave ItemCost as it was.
	/// </summary>
	public void UpdateItemCost()
	{
		switch(itemToBuy){
		case Item.Tool :
			ItemCost = ShopManager.Instance.GetToolCost(string.Empty + ToolType);
			break;
		case Item.Life :
			ItemCost = ShopManager.Instance.GetOtherCost("Lifes");
			break;
		case Item.Moves :
			ItemCost = ShopManager.Instance.GetOtherCost("Moves");
			break;
		case Item.Avatar :
			ItemCost = ShopManager.Instance.GetAvatarPrice(AvatarID);
			break;
		}
	}
}
