/*
 * Flattens a store purchase into the strings that ProgressManager's transaction report needs, and
 * adds the device's network codes and IP. A missing or empty signature is reported as "none".
 */
using UnityEngine;
using OnePF;
using System;
public class PurchaseInfo {
    public string ip;
    public string mmc;
    public string mnc;
    public string orderId;
    public string signature;
    public string time;
    public string sku;
    public string store;

    public PurchaseInfo(Purchase purchase) {
        signature = "none";

        if (!string.IsNullOrEmpty(purchase.Signature)) {
            signature = purchase.Signature;
        }
        time = MSToTime(purchase.PurchaseTime);
        store = purchase.AppstoreName;

        mnc = LORLEZAExternalPluginsWrapper.GetMNC();
        mmc = LORLEZAExternalPluginsWrapper.GetMMC();
        ip = UserSupportModule_SystemInfo.GetIP();
        orderId = purchase.OrderId;
        sku = purchase.Sku;
    }

    private string MSToTime(long milliseconds) {
        // Treats the value as milliseconds since 1970-01-01 with no time zone shift; for example,
        // 86400000 gives "1970-01-02 00:00:00".
        DateTime origin = new DateTime(1970, 1, 1);
        TimeSpan diff = TimeSpan.FromMilliseconds(milliseconds);
        return origin.Add(diff).ToString("yyyy-MM-dd HH:mm:ss");
    }
}
