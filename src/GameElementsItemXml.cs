/*
 * Describes one board item definition loaded from XML (numeric id, prefab path, symbol and
 * behaviour flags) and builds a display icon from its prefab. The id doubles as the item type
 * through a cast to en_ItemsTypes. GetIcon asks LevelsManager for the prefab that matches this
 * definition and adjusts the new instance for icon use.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

[Serializable]
[XmlTypeAttribute(TypeName = "Item")]
public class GameElementsItemXml
{
	[XmlAttributeAttribute("Id")]
	public int Id;

	[XmlAttributeAttribute("Path")]
    public string Path;

	/// <summary>
	/// Not serialized. The cast maps Id straight to the enum's underlying value, so ids in the data
	/// must follow that enum's numbering.
	/// </summary>
	[XmlIgnoreAttribute]
	public en_ItemsTypes Type
	{
		get { return (en_ItemsTypes) Id; }
	}

    [XmlAttributeAttribute("Symbol")]
	public string Symbol;

    [XmlAttributeAttribute("IsSlidable")]
    public bool IsSlidable { get; set; }

    /// <summary>
    /// Not among the ISerializable keys below, so only XML carries it; on every other path it keeps
    /// its default of false.
    /// </summary>
    [XmlAttributeAttribute("IsDestroyableInSuperSet")]
    public bool IsDestroyableInSuperSet = false;

    [XmlAttributeAttribute("IsDestroyableByTool")]
    public bool IsDestroyableByTool { get; set; }

    public GameElementsItemXml(){}

    public GameElementsItemXml(SerializationInfo info, StreamingContext ctxt)
    {
        Id = (int)info.GetValue("Id", typeof(int));
        Path = (string)info.GetValue("Path", typeof(string));
        Symbol = (string)info.GetValue("Symbol", typeof(string));

        // SerializationInfo.GetBoolean throws if the key is missing, so stored data must hold both
        // flags.
        IsSlidable = info.GetBoolean ("IsSlidable");
        IsDestroyableByTool = info.GetBoolean ("IsDestroyableByTool");
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Id", Id);
        info.AddValue("Path", Path);
        info.AddValue("Symbol", Symbol);

        info.AddValue ("IsSlidable", IsSlidable);
        info.AddValue ("IsDestroyableByTool", IsDestroyableByTool);
    }

    /// <summary>
    /// Creates a new instance at the origin on every call, posed with the icon animation and with
    /// its special tile hidden.
    /// </summary>
    public GameObject GetIcon()
    {
		GameObject icon = UnityEngine.Object.Instantiate(LevelsManager.GetLevelItemPrefab(this), Vector3.zero, Quaternion.identity) as GameObject;

        ItemBase item = icon.GetComponent<ItemBase>();

        // Unity's bool conversion is false when the prefab has no ItemBase, and the icon is then
        // returned unchanged.
        if (item)
		{
            item.PlayAnim(ItemConsts.Anim_Item_BeIcon);

			if (item.SpecialTile)
			{
				item.SpecialTile.SetActive(false);
			}
		}
		
		return icon;
	}
}
