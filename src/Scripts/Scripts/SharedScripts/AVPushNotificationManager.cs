/*
 * Registers this device's push token with a remote service and remembers in PlayerPrefs what was
 * last sent. A token arriving through OnPushNotificationIDRecieved starts InitializeUserToken.
 * That coroutine first removes a previously registered token if one is on record. It then POSTs
 * the token, platform code, hour offset, version and user id, and saves those values only on
 * success. Initialize starts Android push setup and resends only when RequiresResend finds current
 * values differing from saved ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;
using PushNotification;
using DalvaTra;

namespace DalvaTra
{
    public class AVPushNotificationManager : MonoBehaviour
    {
        /// <summary>
        /// Platform codes are sent as "p", and GetCurrentPlatformParameter returns the Android one.
        /// </summary>
        const string KEY_PLATFORM_IOS = "I";
        const string KEY_PLATFORM_ANDROID = "D";
        /// <summary>
        /// Its presence in PlayerPrefs marks a token as registered before, which makes
        /// InitializeUserToken remove the old token first.
        /// </summary>
        const string KEY_VERSION_SAVE = "push_versionKey";
        const string KEY_TOKEN = "push_token";
        const string UID = "user_id_push";
        const string VERSION = "version_number_push";
        
		static string LocalNotificationText = "BMX TIME";
        const string LocalNotificationTitle  = "Open";
        const string LocalNotificationSound = "objective_complete_short.mp3";
        
        private static AVPushNotificationManager _Instance = null;
        
        private bool m_InitializingToken = false;
        
        private string m_PushToken = string.Empty;
        private string m_Version = string.Empty;
        private string m_Uid = string.Empty;

        
        public static AVPushNotificationManager Instance
        {
            get
            {
                // _Instance is assigned only here, so the first access always creates a new object
                // carrying this component rather than reusing one already in the scene.
                if(_Instance == null)
                {
                    _Instance = new GameObject().AddComponent<AVPushNotificationManager>();
                    _Instance.gameObject.name = "AVPushNotificationManager";
                }
                return _Instance;
            }
        }
        
        public void OnApplicationFocus(bool focus)
        {
            if(focus)
            {
            }
        }
        
        void Update()
        {
		}

        public void IPhoneInitialize()
        {

        }

        public void Initialize()
        {
            // Exceptions from the Android setup are swallowed so the resend check below still
            // runs.
            try
            {
                AVAndroidInterface.PushNotifications.Initialize();
            }
            catch (Exception e)
            { }
                        
            if(RequiresResend())
            {
                StartCoroutine(InitializeUserToken());
            }
        }
	    
        public void Start()
		{
        }
        
        public void ExternalInitialize(string uid, string version)
        {
        }

        private IEnumerator InitializeUserToken()
        {
            // Without a token nothing is sent, and a later OnPushNotificationIDRecieved call
            // starts this again.
            if(string.IsNullOrEmpty(m_PushToken))
            {
                yield break;
            }
            
            // m_InitializingToken keeps registrations from overlapping, so a call made while one
            // is running ends here without sending.
            if(!m_InitializingToken)
            {
                m_InitializingToken = true;
                
                if(HasPreviousToken())
                {
                    yield return StartCoroutine(RemovePreviousToken());
                }
            
                AVPHPRequest request = new AVPHPRequest("https://push.example/api", "user/pushToken");
                
                request.AddKeyValue("t", GetCurrentUserPushToken());
                request.AddKeyValue("p", GetCurrentPlatformParameter());
                request.AddKeyValue("c", GetCurrentTimezoneOffset());
                request.AddKeyValue("v", m_Version);
                request.AddKeyValue("u", m_Uid);
                
                yield return StartCoroutine(request.PerformRequest(true));
                
                // Nothing is saved on failure, so RequiresResend keeps reporting the change and
                // the next Initialize tries again.
                if(request.DidErrorOccur)
                {
                    m_InitializingToken = false;
                    yield break;
                }
                SaveVersionKey();
                m_InitializingToken = false;
            }
        }
        
	    private IEnumerator RemovePreviousToken()
        {
            AVPHPRequest request = new AVPHPRequest("https://push.example/api", "user/removePushToken");
                
            request.AddKeyValue("t", PlayerPrefs.GetString(KEY_TOKEN));
                        
            // Yielding the enumerator runs it nested inside this coroutine. A failure is only
            // logged, and registration continues either way.
            yield return request.PerformRequest(true);
                
            if(request.DidErrorOccur)
            {
                AVDebug.LogNetworkAction("AVPushNotificationManager._RemovePreviousToken Error Occured: " + request.Error, true);
                yield break;
            }
        }
        
        public void OnPushNotificationIDRecieved(string PushNotificationID)
        {
            m_PushToken = PushNotificationID;
            StartCoroutine(InitializeUserToken());
        }
        
        public void CheckForToken()
        {
            // Asks the Android side again only while no token is known.
            if(m_PushToken == null || m_PushToken.Length <= 0)
            {
                AVAndroidInterface.PushNotifications.Initialize();
            }
        }
        
        private void OnIOSPushNotificationTokenRecieved()
        {
            Initialize();
        }
        
        private void CheckForNewIOSPushToken()
        {
        }
        
        private string GetCurrentTimezoneOffset()
        {
            // Counts whole hours only, so an offset of +5:30 gives "5" and -5:00 gives "-5".
            return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours.ToString();
        }
        
        public string GetCurrentUserPushToken()
        {
            return m_PushToken;
        }
        
        private string GetCurrentPlatformParameter()
        {

            return KEY_PLATFORM_ANDROID;
        }
        
        private bool HasPreviousToken()
        {
            // The "null" default separates a missing key from any saved string.
            return (PlayerPrefs.GetString(KEY_VERSION_SAVE, "null") != "null");
        }
        
        private bool RequiresResend()
        {
            // Empty uid and version are skipped. Example: saved token "abc", current "abc" and an
            // empty uid and version give false, while a current token "xyz" gives true.
            return(PlayerPrefs.GetString(KEY_TOKEN) != m_PushToken || 
                    (PlayerPrefs.GetString(UID) != m_Uid && m_Uid != string.Empty) ||
                    (PlayerPrefs.GetString(VERSION) != m_Version && m_Version != string.Empty));
        }    
        
        private void SaveVersionKey()
        {
            // Stores the bundle version under its own key, separate from m_Version, which goes
            // under VERSION.
            PlayerPrefs.SetString(KEY_VERSION_SAVE, CurrentBundleVersion.version);
            PlayerPrefs.SetString(KEY_TOKEN, m_PushToken);
            // Empty values are not saved, matching RequiresResend, which ignores them.
            if(m_Version != string.Empty)
            {
            	PlayerPrefs.SetString(VERSION, m_Version);   
            }
            if(m_Uid != string.Empty)
            {
            	PlayerPrefs.SetString(UID, m_Uid);   
            }
            PlayerPrefs.Save();
        }
    }
}
