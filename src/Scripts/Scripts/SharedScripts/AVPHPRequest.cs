using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DalvaTra
{
    public class AVPHPRequest
    {
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each key can be added only once per request.
        /// </summary>
        private Dictionary<string, string> m_KeyValues = new Dictionary<string, string>();
        private string m_BaseURL;
        private string m_Response;
        private string m_Error;
        private bool m_Downloading;
        public WWW DownloadData;

        public AVPHPRequest(string baseURL)
        {
            m_BaseURL = baseURL;
        }

        public AVPHPRequest(string baseURL, string functionName)
        {
            m_BaseURL = baseURL;
            // The function name travels as an ordinary "_f" pair.
            AddKeyValue("_f", functionName);
        }
        
        public bool DidErrorOccur 
        { 
            get
            {
                // Before any request has run, this reports an error and also records it in
                // m_Error.
                if(DownloadData == null)
                {
                    m_Error = "Download data was null";
                    return true;
                }
                return(!string.IsNullOrEmpty(m_Error));
            }
        }
        
        public string Error
        {
            get
            {
                return m_Error;
            }
        }
        
        public void AddKeyValue(string key, string value)
        {
            AVDebug.LogNetworkAction("Adding key value to php request: " + key + " / " + value);
            m_KeyValues.Add(key, value);
        }
        
        public IEnumerator PerformRequest(bool post)
        {
            // A call made while another is in flight returns at once without sending, and the
            // earlier DownloadData stays in place.
            if(m_Downloading)
            {
                 yield break;
            }
            
            m_Downloading = true;
            if(post)
            {
                DownloadData = new WWW(m_BaseURL + "?" + AVUtility.Md5Sum(ConstructGetData()), ConstructPostData());
            }
            else
            {
                DownloadData = new WWW(m_BaseURL + "?" + ConstructGetData());
            }
            yield return DownloadData;
            
            m_Downloading = false;
            if(DownloadData != null)
            {
                m_Error = DownloadData.error;
            }
            
            if(!DidErrorOccur && DownloadData != null)
            {
                AVDebug.LogNetworkAction("AVPHPRequest.PerformRequest Response: " + DownloadData.text);
            }
            else
            {
                AVDebug.LogNetworkAction("AVPHPRequest.PerformRequest Error: " + Error, true);
            }
            
            yield break;
        }
        
        private WWWForm ConstructPostData()
        {
            WWWForm form = new WWWForm();
            foreach(string key in m_KeyValues.Keys)
            {
                form.AddField(key, m_KeyValues[key]);
            }
            return form;
        }
        
        private string ConstructGetData()
        {
            StringBuilder data = new StringBuilder();
            foreach(string key in m_KeyValues.Keys)
            {
                // The "&" goes only between pairs, so {_f: a, t: b} becomes "_f=a&t=b". Values are
                // appended exactly as given.
                if(data.Length > 0)
                {
                    data.Append("&");
                }
                
                data.Append(key);
                data.Append("=");
                data.Append(m_KeyValues[key]);
            }
            Debug.Log("STRING DATA " + data.ToString());
            return data.ToString();
        }
    }
}
