/*
 * Wraps a static Java SDK class through AndroidJavaClass so that Unity code can reach account,
 * mail, sharing, ranking, remote-config and event features on Android. doInit must run first,
 * because it creates mJava; until then each method returns a fallback value (empty string, 0,
 * false or the caller's default) or does nothing. Calls that finish later create a GameObject
 * carrying an OnStringResult or OnShareResult component and pass that object's name to Java, and
 * the component's callback then receives the result. Rank calls instead store the callback on
 * SDKLinkUI.Instance and pass a fixed receiver name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace JALNETRO
{
    public class User_GP : IUser
    {
        /// <summary>
        /// Java类
        /// </summary>
        private AndroidJavaClass mJava = null;

        /// <summary>
        /// Set by doInit; its callback member is overwritten there, and its gameObject name is the
        /// receiver that initAPI is given.
        /// </summary>
        private SDKCallbackInf callback = null;
        /// <summary>
        /// Fetches the current activity from UnityPlayer and passes it to initAPI with the screen
        /// orientation, a new SDKGetterInf and the callback object's name; the using blocks release
        /// both Java references once initAPI returns.
        /// </summary>
        public override void doInit(SDKCallbackInf callback)
        {
            this.callback = callback;

            mJava = new AndroidJavaClass("com.games.gp.sdks.account.GPSDK");

            // 传入activity
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The callback target is replaced before initAPI runs, so results from the
                    // Java side reach JALDELIX.mInf.
                    this.callback.callback = JALDELIX.mInf;

					// Orientation comes from the current screen size: 1920x1080 gives true and
					// 1080x1920 gives false, and a square screen also counts as not horizontal.
					bool isHorizontal = (Screen.width > Screen.height);

					Debug.LogError ("width=" + Screen.width);
					Debug.LogError ("height=" + Screen.height);
					Debug.LogError ("isHorizontal=" + isHorizontal);

                    mJava.CallStatic("initAPI", 
										activity, isHorizontal,
										new SDKGetterInf(),
										callback.gameObject.name);
                }
            }
        }


        public override string getNickName()
        {
            if (mJava == null)
                return "";
            return mJava.CallStatic<string>("getNickName");
        }

		/// <summary>
		/// Unlike the other string getters, the fallback before doInit is the fixed id 9999999
		/// instead of an empty string.
		/// </summary>
		public override string getChannelId()
		{
            if (mJava == null)
                return "9999999";
			return mJava.CallStatic<string>("getChannelId");
		}

		public override void updateUserInfo(string nickname, string phone)
		{
			if (mJava == null)
				return;

            // This needs an object named SDKLinkUI in the scene. Its one listener is reused, so an
            // answer reaches only the latest call's callback.
            var go = GameObject.Find("SDKLinkUI");
            var callObj = go.GetComponent<OnStringResult>();
            if (callObj == null)
                callObj = go.AddComponent<OnStringResult>();
            // The reply string goes on to updateUserInfoResultCallback; Java receives phone before
            // nickname, the reverse of this method's parameter order, plus the method name
            // OnResult.
            callObj.callback = (data) => 
            {
                updateUserInfoResultCallback(data);
            };

            mJava.CallStatic("updateUserInfo", phone, nickname, "OnResult");
		}
        public override string getUid() {
            if (mJava == null)
                return "";
            return mJava.CallStatic<string>("getUid"); 
        }
        /// <summary>
        /// This overload has no result path on the C# side; the overload below returns the outcome
        /// through a callback.
        /// </summary>
        public override void getCDKey(string cdkey) {
            if (mJava == null)
                return;
            mJava.CallStatic("getCDKey" , cdkey);
        }

        /// <summary>
        /// Each call makes its own receiver named with the current tick count, so requests in
        /// flight get separate names; for example, 1000 ticks gives SDK_CDKEY_RESULT__1000. The
        /// reply and the caller's delegate go to callCDKeyCallback.
        /// </summary>
        public override void getCDKey(string cdkey, Action<string, List<GRewardItem>> callback)
        {
            if (mJava == null)
                return;

            var callbackName = "SDK_CDKEY_RESULT__" + DateTime.Now.Ticks;
            var go = new GameObject(callbackName);
            var onStrResult = go.AddComponent<OnStringResult>();
            onStrResult.callback = (result) =>
            {
                Debug.LogError("getCDKeyWithCallback>>> " + result);

                callCDKeyCallback(result, callback);
            };

            mJava.CallStatic("getCDKeyWithCallback", cdkey, callbackName);
        }

        public override void getAdPage() {
            if (mJava == null)
                return;
            mJava.CallStatic("getAdPage");
        }

        public override void showMailDialog() {
            if (mJava == null)
                return;
            mJava.CallStatic("showMailDialog", null);
        }

        public override int getNeverReadMailNum() {
            if (mJava == null)
                return 0;
            return mJava.CallStatic<int>("getNeverReadMailNum");
        }

        /// <summary>
        /// Before doInit the callback still runs, with an empty string, where most methods here
        /// return silently.
        /// </summary>
        public override void getMailList(System.Action<string> callback)
        {
            if (mJava == null)
            {
                if (callback != null)
                    callback("");
                return;
            }

            //调用java
            var go = new GameObject("getMailList_Callback_");
            var onStringResult = go.AddComponent<OnStringResult>();
            onStringResult.callback = (data) => {
                if (callback == null)
                    return;
                callback(data);
            };

            // Java gets the receiver's name for its reply; a null callback is only checked when
            // the reply arrives.
            mJava.CallStatic("getAllMailListT", go.name);
        }

        public override string getHelp() {
            if (mJava == null)
                return "";
            return mJava.CallStatic<string>("gethelpstr");
        }

        public override string getAbout() {
            if (mJava == null)
                return "";
            return mJava.CallStatic<string>("getaboutstr");
        }

        public override void jumpToFBPage(string url)
        {
            if (mJava == null)
                return;
            mJava.CallStatic("jumpToFBPage", url);
        }

        /// <summary>
        /// The reply is parsed as an integer and passed on, so "3" gives 3; nothing is invoked if
        /// callbacks is null.
        /// </summary>
        public override void sendGameRequest(string message, System.Action<int> callbacks) {
            if (mJava == null)
                return;
            var callGo = new GameObject("App_Request_Facebook_Callback_");
            var callObj = callGo.AddComponent<OnStringResult>();
            callObj.callback = (data) => {

                if (callbacks == null)
                    return;

                // A result that is not a number is reported as -1.
                int type = -1;
                if (!int.TryParse(data,out type)) type = -1;
                callbacks(type);
            };

            mJava.CallStatic("sendGameRequest", callGo.name, message);
        }

        public override void shareFackbook(System.Action<bool> result,string imagePath)
        {
			if (mJava == null)
				return;
			
            var callGo = new GameObject("Share_Facebook_Callback_");
			// The caller's bool delegate is attached directly with no wrapping; false fills the
			// isAutoCallback slot named in the signature note below.
			var callObj = callGo.AddComponent<OnShareResult>();
			callObj.callback = result;

			//shareFBWithCallback(String callbackName, boolean isAutoCallback, String sharePath) 
			mJava.CallStatic("shareFBWithCallback", callGo.name, false,imagePath);
        }


        public override void showActivityDialog()
        {
            if (mJava == null)
                return;
            mJava.CallStatic("showActivityDialog");
        }

		public override void jumpToGP()
		{
			if (mJava == null)
				return;
			mJava.CallStatic("jumpToGP");
		}

		public override void sendJoinGroupPageShow()
		{
			if (mJava == null)
				return;
			mJava.CallStatic("sendJoinGroupPageShow");
		}

        public override bool isInstallFB() {
            if (mJava == null)
                return false;
            return mJava.CallStatic<bool>("isInstallFB");
        }


        /// <summary>
        /// 退出游戏
        /// </summary>
        public override void exitGame()
        {
            if (mJava == null)
                return;
            mJava.CallStatic("exitGame");
        }




		#region ranks

		/// <summary>
		/// The callback is stored on the SDKLinkUI singleton rather than on a new object, so a
		/// second upload before the reply replaces the first callback.
		/// </summary>
		public override void uploadRankScore(int score, Action<string> callback)
		{
			if (mJava == null)
				return;
			
            SDKLinkUI.Instance.uploadRankCB = callback;
			mJava.CallStatic("uploadRankScoreT", score, "OnUploadRankScoreResultReceiver");
		}

		public override void getRankData(Action<string> callback)
		{
			if (mJava == null)
				return;
			
            // Same pattern as the upload: one shared slot and a fixed receiver name, so only the
            // latest caller is answered.
            SDKLinkUI.Instance.getRanksDataCB = callback;
			mJava.CallStatic("getRanksDataT", "OnGetRankDataResultReceiver");
		}

		#endregion

		#region  FireBase


		/// <summary>
		/// All four remote getters return defaultVal before doInit and also pass it to Java along
		/// with the key.
		/// </summary>
		public override string getRemoteStringParam(string key,string defaultVal)
		{
			if (mJava == null)
				return defaultVal;
			return mJava.CallStatic<string>("getRemoteStringParam",key,defaultVal);
		}

		public override bool getRemoteBooleanParam(string key, bool defaultVal)
		{
			if (mJava == null)
				return defaultVal;
			return mJava.CallStatic<bool>("getRemoteBooleanParam",key,defaultVal);
		}

		public override long getRemoteLongParam(string key, long defaultVal)
		{
			if (mJava == null)
				return defaultVal;
			return mJava.CallStatic<long>("getRemoteLongParam",key,defaultVal);
		}

		public override double getRemoteDoubleParam(string key, double defaultVal)
		{
			if (mJava == null)
				return defaultVal;
			return mJava.CallStatic<double>("getRemoteDoubleParam",key,defaultVal);
		}

		#endregion

		#region  DynamicCharge
		public override void getDynamicChargeConfig(Action<DynamicCharge> callback)
		{
			if (mJava == null)
				return;

			// With a null callback no receiver is created and Java gets an empty callback name;
			// otherwise the reply is turned into a DynamicCharge by parseDynamicChargeInfo before
			// delivery.
			var callbackStr = "";
			if (callback != null) {
				var callName = "getDynamicChargeConfig_Result_" + DateTime.Now.Ticks;
				var callObj = new GameObject (callName).AddComponent<OnStringResult> ();
				callObj.callback = (result) => {
					DynamicCharge dynamicCharge = parseDynamicChargeInfo(result);
					callback(dynamicCharge);
				};
				callbackStr = callObj.name;
			}

			mJava.CallStatic("getDynamicChargeConfig",callbackStr);
		}
		#endregion

		#region CA
		/// <summary>
		/// All three event senders catch and discard any exception from the Java call, so a failed
		/// report does not reach the caller; this overload sends an empty string as the data.
		/// </summary>
		public override void sendFBEvent(string eventName)
		{
			if (mJava == null)
				return;
			try{
			mJava.CallStatic("sendFBEvent",eventName,"");
			}
			catch(Exception e){
			}
		}

		public override void sendFBEvent(string eventName, Dictionary<string, string> datas)
		{
			if (mJava == null)
				return;
			try{
				// Serializing happens inside the try, so an exception while turning the dictionary
				// into JSON is dropped too.
				mJava.CallStatic ("sendFBEvent", eventName, UCommonModule.Json.Serialize(datas));
			}
			catch(Exception e){
			}
		}

		public override void sendFBEvent(string eventName, double value)
		{
			if (mJava == null)
				return;
			try{
				// Numeric events go to a separate Java method, sendFBValueEvent, with the double
				// value instead of a data string.
				mJava.CallStatic ("sendFBValueEvent", eventName, value);
			}
			catch(Exception e){
			}
		}
		
		#endregion

        /// <summary>
        /// Returns an empty string both before doInit and when the Java call throws.
        /// </summary>
        public override string getCountry()
        {
            if (mJava == null)
                return "";
            
			try{
                return mJava.CallStatic<string> ("getCountryCode");
			}
			catch(Exception e){
                return "";
			}
        }



		/// <summary>
		/// This method and the two below it are internal, show text through Java, and discard any
		/// exception.
		/// </summary>
		internal override void showToast(string msg){
			if(mJava==null) return;
			try{
				mJava.CallStatic ("showToastT", msg);
			}catch(Exception e){
			}
		}

		internal override void showTestToast(string msg){
			if(mJava==null) return;
			try{
				mJava.CallStatic ("showTestToast", msg);
			}catch(Exception e){
			}
		}

		internal override void showTipsDialog(string msg){
			if(mJava==null) return;
			try{
				mJava.CallStatic ("showDialog", msg);
			}catch(Exception e){
			}
		}

    }
}
