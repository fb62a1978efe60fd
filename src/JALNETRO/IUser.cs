/*
 * Base class that the platform account classes extend. Subclasses supply every abstract member,
 * and the protected helpers turn the server's JSON answers into reward lists and dynamic charge
 * settings. The static parseRewardItems is also used by SDKCallbackInf, so both callback routes
 * read an answer the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALNETRO
{
    /// <summary>
    /// Base of the platform account classes (User_GP for Google Play): sign-in, social, mail, ranks, CD keys,
    /// remote config and analytics. GMGSDK holds one.
    /// </summary>
    public abstract class IUser
    {
        public abstract void doInit(SDKCallbackInf callback);

        public abstract string getNickName();
        public abstract string getChannelId();
        public abstract void updateUserInfo(string nickname, string phone);
        public abstract string getUid();
        /// <summary>
        /// This overload takes no callback; its answer comes back through
        /// SDKCallbackInf.OnGotServerData.
        /// </summary>
        public abstract void getCDKey(string cdkey);
        public abstract void getCDKey(string cdkey, Action<string, List<GRewardItem>> callback);
        public abstract void getAdPage();
        public abstract void showMailDialog();
        public abstract int getNeverReadMailNum();
        public abstract void getMailList(Action<string> callback);
        public abstract string getHelp();
        public abstract string getAbout();
        public abstract void jumpToFBPage(string url);
        public abstract void sendGameRequest(string message, Action<int> callbacks);
        public abstract void shareFackbook(Action<bool> result, string imagePath);
        public abstract void showActivityDialog();
        public abstract void jumpToGP();
        public abstract void sendJoinGroupPageShow();
        public abstract bool isInstallFB();
        public abstract void exitGame();

        public abstract void uploadRankScore(int score, Action<string> callback);
        public abstract void getRankData(Action<string> callback);

        public abstract string getRemoteStringParam(string key, string defaultVal);
        public abstract bool getRemoteBooleanParam(string key, bool defaultVal);
        /// <summary>
        /// GMGSDK.GetServerParamI casts this long straight to int.
        /// </summary>
        public abstract long getRemoteLongParam(string key, long defaultVal);
        public abstract double getRemoteDoubleParam(string key, double defaultVal);

        public abstract void getDynamicChargeConfig(Action<DynamicCharge> callback);

        public abstract void sendFBEvent(string eventName);
        public abstract void sendFBEvent(string eventName, Dictionary<string, string> datas);
        public abstract void sendFBEvent(string eventName, double value);

        public abstract string getCountry();

        internal abstract void showToast(string msg);
        internal abstract void showTestToast(string msg);
        internal abstract void showTipsDialog(string msg);

        /// <summary>
        /// Hands a CD-key answer ({"result":bool,"msg":..,"items":[{"id":..,"count":..}]}) to callback: the
        /// answer as it came, and the rewarded items (null when the code was refused).
        /// </summary>
        protected void callCDKeyCallback(string result, Action<string, List<GRewardItem>> callback)
        {
            // With a null callback the answer is not parsed at all.
            if (callback != null)
                callback(result, parseRewardItems(result));
        }

        internal static List<GRewardItem> parseRewardItems(string result)
        {
            Dictionary<string, object> dict = UCommonModule.Json.Deserialize(result) as Dictionary<string, object>;
            // Only a real boolean true counts as accepted. A string "true" or the number 1 fails
            // true.Equals, so the code is treated as refused and the result is null.
            if (dict == null || !dict.ContainsKey("result") || !true.Equals(dict["result"]))
                return null;
            List<GRewardItem> items = new List<GRewardItem>();
            // An accepted answer without an "items" array gives an empty list, not null. This lets
            // callers such as GameCenter tell acceptance (non-null) from refusal (null).
            List<object> list = dict.ContainsKey("items") ? dict["items"] as List<object> : null;
            if (list == null)
                return items;
            for (int i = 0; i < list.Count; ++i)
            {
                // Entries that are not JSON objects are skipped rather than failing the whole
                // list.
                Dictionary<string, object> one = list[i] as Dictionary<string, object>;
                if (one == null)
                    continue;
                GRewardItem item = new GRewardItem();
                // A missing id or count becomes 0, so {"id":3} gives id 3 and count 0. JSON
                // numbers arrive boxed, and Convert.ToInt32 narrows them.
                item.id = one.ContainsKey("id") ? Convert.ToInt32(one["id"]) : 0;
                item.count = one.ContainsKey("count") ? Convert.ToInt32(one["count"]) : 0;
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The server's dynamic charge settings; an empty answer gives an empty DynamicCharge.
        /// </summary>
        protected DynamicCharge parseDynamicChargeInfo(string result)
        {
            DynamicCharge charge = new DynamicCharge();
            Dictionary<string, object> dict = UCommonModule.Json.Deserialize(result) as Dictionary<string, object>;
            // An unparsable or non-object answer keeps the empty dictionary, so data is never
            // null.
            if (dict != null)
                charge.data = dict;
            return charge;
        }

        protected void updateUserInfoResultCallback(string data)
        {
            Debug.Log("updateUserInfo result: " + data);
        }
    }
}
