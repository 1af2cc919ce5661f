/*
 * Loads ad placement settings, turns them into ad items, and grants rewards once an ad has been
 * watched. Start stores the bundled settings as an encrypted copy on first launch, then returns a
 * coroutine that downloads fresh settings. That coroutine uses the downloaded, bundled or stored
 * settings and fills the caller's list. Each placement adds at most one item, taken from its first
 * config whose filters match the app and the device. AfterAdShowAction then pays out by placement
 * type: gold is added and saved, while tool and move placements buy through TouchManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;

#pragma warning disable 219

public class AdsManager_LORLEZA : IAdsManagerImplementation
{
    private const string _SettingsUrl = "https://game-config.example/___gameconfig/AdsSettings.xml";
    private const string _SettingsKey = "XML/AdsSettings";
    private const int _GoldValue = 300;

    /// <summary>
    /// Holds the settings in use. CreateItems reads it, and DownloadSettings always assigns it on
    /// every path before calling CreateItems.
    /// </summary>
    private AdsSettingsXML _AdsSetting
    {
        get;
        set;
    }

    public double MaxTimeAds
    {
        get { return 600d; }
    }

    public int MovesFromAdsCount
    {
        get { return 3; }
    }

    /// <summary>
    /// Returns the download coroutine without running it, so the caller must start it before
    /// adsList gets any items.
    /// </summary>
    public IEnumerator Start(List<AdsItem> adsList)
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        // Store the bundled settings on first start so there is always a local copy
        if (!SecurePlayerPrefs.HasKey(_SettingsKey))
        {
            _AdsSetting = Serializer.DeserializeResourceLoadXML<AdsSettingsXML>(_SettingsKey);
            Serializer.Crypto2SerializeXML<AdsSettingsXML>(_SettingsKey, _AdsSetting);
        }

        return DownloadSettings(adsList);
    }

    public void AfterFailedShowAction()
    {
    }

    public void Destroy()
    {
    }

    public void Update()
    {
    }

    public void AfterAdShowAction(AdsItem adItem)
    {
        EventManager.Instance.OnCloudConnectionHide();

        // For gold placements the ad timer is reset and a 300-gold transaction is logged with a
        // UTC timestamp, then the gold is added and saved. Placements other than the three handled
        // here only get the cloud connection hidden.
        if (adItem.placement == en_AdPlacementType.ShopGold || adItem.placement == en_AdPlacementType.WorldMap)
        {
            AdsManager.Instance.ResetLastTimeAds(null);
            ProgressManager.Instance.ReportTransaction("GOLD", _GoldValue.ToString(), DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), "watchAds");
            ProgressManager.Instance.PlayerDataXml.AddGold(_GoldValue);
            // This class is not a MonoBehaviour, so the save coroutine runs on ProgressManager's
            // instance.
            ProgressManager.Instance.StartCoroutine(ProgressManager.Instance.SavePlayerData());
            EventManager.Instance.OnGoldUpdated();
        }
        else if (adItem.placement == en_AdPlacementType.ShopTool)
        {
            AdsManager.Instance.ResetLastTimeAds(null);
            TouchManager.Instance.Buy(true);
        }
        else if (adItem.placement == en_AdPlacementType.ShopMove)
        {
            AdsManager.Instance.ResetLastTimeAds(null);
            TouchManager.Instance.Buy(true);
            // Unlike the tool placement, the move placement also flags the ad moves as used.
            AdsManager.MovesFromAdsUsed = true;
        }
    }

    private IEnumerator DownloadSettings(List<AdsItem> adsList)
    {
        WWW www = new WWW(_SettingsUrl);
        yield return www;

        // A download is accepted only if it has no error and its text begins with an XML
        // declaration. Any other body falls through to the stored or bundled copy.
        if (www.error == null && www.text.StartsWith("<?xml"))
        {
            _AdsSetting = Serializer.DeserializeStringXML<AdsSettingsXML>(www.text);
            Serializer.Crypto2SerializeXML<AdsSettingsXML>(_SettingsKey, _AdsSetting);
        }
        else if (!SecurePlayerPrefs.HasKey(_SettingsKey))
        {
            _AdsSetting = Serializer.DeserializeResourceLoadXML<AdsSettingsXML>(_SettingsKey);
        }
        else
        {
            _AdsSetting = Serializer.Crypto2DeserializeXML<AdsSettingsXML>(_SettingsKey);
        }

        CreateItems(adsList);
    }

    private void CreateItems(List<AdsItem> adsList)
    {
        // A placement whose configs all fail the checks adds no item. Enum.Parse ignores case but
        // throws if a name matches no enum value.
        foreach (AdsSettingsPlacementXML placement in _AdsSetting.Placements)
        {
            // Only the first matching config of each placement is used
            foreach (AdsSettingsConfigXML config in placement.Configs)
            {
                if (!CheckConfigItem(config))
                {
                    continue;
                }

                AdsItem_LORLEZA item = new AdsItem_LORLEZA();
                item.placement = (en_AdPlacementType)Enum.Parse(typeof(en_AdPlacementType), placement.Name, true);
                item.provider = (en_AdProviderType)Enum.Parse(typeof(en_AdProviderType), config.Provider.provider, true);
                item.adsID = config.ID.id;
                // An empty CustomerPaying string becomes null, so empty and missing mean the same
                // thing.
                item.customerPaying = string.IsNullOrEmpty(config.CustomerPaying) ? null : config.CustomerPaying;
                item.place = config.Place;
                item.incentivized = config.Incentivized;
                adsList.Add(item);
                break;
            }
        }
    }

    private bool CheckConfigItem(AdsSettingsConfigXML config)
    {
        // A filter left null places no limit. A set filter is a case-insensitive regex that can
        // match anywhere in the value unless anchored, so "sam" matches "Samsung".
        if (config.GameName != null && !Regex.IsMatch(AppManager.Instance.appName, config.GameName, RegexOptions.IgnoreCase))
        {
            bool gameNameMismatch = !Regex.IsMatch(AppManager.Instance.appName, config.GameName, RegexOptions.IgnoreCase);
            LORLEZADebug.Log(config.GameName + " | " + (config.GameName != null).ToString() + "\t" + AppManager.Instance.appName + " " + gameNameMismatch);
            return false;
        }

        if (config.DeviceBrand != null && !Regex.IsMatch(LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BRAND, true), config.DeviceBrand, RegexOptions.IgnoreCase))
        {
            return false;
        }

        if (config.DeviceManufacturer != null && !Regex.IsMatch(LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MANUFACTURER, true), config.DeviceManufacturer, RegexOptions.IgnoreCase))
        {
            return false;
        }

        if (config.DeviceModel != null && !Regex.IsMatch(LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MODEL, true), config.DeviceModel, RegexOptions.IgnoreCase))
        {
            return false;
        }

        if (config.DeviceOS != null && !Regex.IsMatch(LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.RELEASE, true), config.DeviceOS, RegexOptions.IgnoreCase))
        {
            return false;
        }

        // The version bounds reject a config when CompareGameVersion returns below zero for the
        // minimum or above zero for the maximum.
        if (config.GameVersionMin != null && AppManager.CompareGameVersion(config.GameVersionMin) < 0)
        {
            return false;
        }

        if (config.GameVersionMax != null && AppManager.CompareGameVersion(config.GameVersionMax) > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Always reports false.
    /// </summary>
    public bool CheckAvailableDayAds()
    {
        return false;
    }
}
