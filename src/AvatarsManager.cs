using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class AvatarsManager
{
    public const string AvatarsXMLFilePath = "XML/Avatars";

    public const string PKey_CurrentAvatarId = "Avatar";
    public const string PKey_AvatarIsBoughtFormat = "Avatar_IsBought_{0}";
    public const string PKey_AvatarIsSeenFormat = "Avatar_IsSeen_{0}";

    public static PlayerDataAvatarsXml AvatarsInfo //Player Permanent Data
    {
        get;
        private set;
    }

    public static PlayerDataAvatarXml CurrentAvatar
    {
        get;
        private set;
    }

    public static string CurrentAvatarId
    {
        get;
        private set;
    }

    public static void Init()
    {
        AvatarsInfo = Serializer.DeserializeResourceLoadXML<PlayerDataAvatarsXml>(AvatarsXMLFilePath);

        if (AvatarsInfo.DefaultAvatarId == null)
            Debug.LogError("AvatarsMaanger : Inccorect DefaultAvatarId");

        foreach(PlayerDataAvatarXml avatar in AvatarsInfo.Avatars)
        {
            bool isBought = bool.Parse(SecurePlayerPrefs.GetString(string.Format(PKey_AvatarIsBoughtFormat, avatar.Id), bool.FalseString, Serializer.PKey));
            int seen = int.Parse(SecurePlayerPrefs.GetString(string.Format(PKey_AvatarIsSeenFormat, avatar.Id), "0", Serializer.PKey));
            avatar.State = isBought ? (int)Avatar.AvatarStatus.OWNED : (int)Avatar.AvatarStatus.LOCKED;
            avatar.IsBought = isBought;
            avatar.SeenStatus = seen;
        }

        //Deprecated:
        if (SecurePlayerPrefs.HasKey("Avatars"))
        {
            PlayerDataAvatarsXml storedAvatars = Serializer.Crypto2DeserializeXML<PlayerDataAvatarsXml>("Avatars");
            foreach (PlayerDataAvatarXml avatar in storedAvatars.Avatars)
            {
                PlayerDataAvatarXml knownAvatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == avatar.Id);
                if (knownAvatar != null)
                {
                    knownAvatar.IsBought = knownAvatar.IsBought || avatar.State == (int)Avatar.AvatarStatus.OWNED;
                    knownAvatar.State = knownAvatar.IsBought ? (int)Avatar.AvatarStatus.OWNED : (int)Avatar.AvatarStatus.LOCKED;
                }
            }
            SecurePlayerPrefs.DeleteKey("Avatars");
        }
        //end Deprecated

        SetCurrentAvatar(SecurePlayerPrefs.GetString(PKey_CurrentAvatarId, AvatarsInfo.DefaultAvatarId, Serializer.PKey));
    }

    public static void Reset()
    {
        Debug.Log("Reset avatars");
        foreach(PlayerDataAvatarXml avatar in AvatarsInfo.Avatars)
        {
            if (avatar.Id == AvatarsInfo.DefaultAvatarId) continue;
            SetAvatarIsBought(avatar.Id, false);
        }
    }

    public static void SetAvatarIsBought(string avatarId, bool isBought = true, bool setAsCurrentAvatar = true)
    {
        if (avatarId == AvatarsInfo.DefaultAvatarId)
        {
            Debug.Log("AvatarsManager : SetAvatarIsBought : \"" + avatarId + "\" is default avatar so, cannot be processed.");
            return;
        }

        PlayerDataAvatarXml avatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == avatarId);
        if(avatar == null)
        {
            Debug.LogWarning("AvatarsManager : SetAvatarIsBought : Not found avatar with Id : " + avatarId);
        }
        else
        {
            avatar.IsBought = isBought;
            avatar.State = isBought ? (int)Avatar.AvatarStatus.OWNED : (int)Avatar.AvatarStatus.LOCKED;
            SecurePlayerPrefs.SetString(string.Format(PKey_AvatarIsBoughtFormat, avatar.Id), avatar.IsBought.ToString(), Serializer.PKey);
        }

        if(setAsCurrentAvatar && isBought)
        {
            SetCurrentAvatar(avatarId);
        }
        else
        {
            EventManager.Instance.OnAvatarUpdated();
        }

        PlayerPrefs.Save();
    }

    public static void SetAvatarSeenStatus(string avatarId, int status)
    {
        PlayerDataAvatarXml avatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == avatarId);
        if (avatar == null)
        {
            Debug.LogWarning("AvatarsManager : SetAvatarIsBought : Not found avatar with Id : " + avatarId);
        }
        else
        {
            if (avatar.SeenStatus < 2)
            {
                avatar.SeenStatus = status;
                SecurePlayerPrefs.SetString(string.Format(PKey_AvatarIsSeenFormat, avatar.Id), avatar.SeenStatus.ToString(), Serializer.PKey);
                PlayerPrefs.Save();
            }
        }
    }

    public static bool GetAvatarIsBought(string avatarId)
    {
        if (avatarId == AvatarsInfo.DefaultAvatarId)
            return true;

        PlayerDataAvatarXml avatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == avatarId);
        if (avatar == null)
        {
            Debug.LogWarning("AvatarsManager : GetAvatarIsBought : Not found avatar with Id : " + avatarId);
            return false;
        }

        return avatar.IsBought;
    }

    public static void SetCurrentAvatar(string avatarId)
    {
        CurrentAvatarId = avatarId;
        CurrentAvatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == CurrentAvatarId);

        if (CurrentAvatar == null)
        {
            Debug.Log("AvatarsManager : Unknown current avatar (\"" + CurrentAvatarId + "\")");
            CurrentAvatar = AvatarsInfo.Avatars.First(s => s.Id == AvatarsInfo.DefaultAvatarId);
            CurrentAvatarId = CurrentAvatar.Id;
        }

        EventManager.Instance.OnAvatarUpdated();

        SecurePlayerPrefs.SetString(PKey_CurrentAvatarId, CurrentAvatarId, Serializer.PKey);
        PlayerPrefs.Save();
    }

    //Return avatar asset path for loading
    public static string GetAvatarPath(string id)
    {
        return AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == id).PrefabPath;
    }

    //Return avatar ability for assign to gameobject using this class
    public static KeyValuePair<AvatarAbility, float> GetAvatarAbility(string id)
    {
        PlayerDataAvatarXml avatar = AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == id);
        return new KeyValuePair<AvatarAbility, float>(avatar.AvatarAbility, avatar.AbilityParameter);
    }

    //Return current avatar ability for assign to gameobject using this class
    public static KeyValuePair<AvatarAbility, float> GetCurrentAvatarAbility()
    {
        return new KeyValuePair<AvatarAbility, float>(CurrentAvatar.AvatarAbility, CurrentAvatar.AbilityParameter);
    }
}
