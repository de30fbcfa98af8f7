/*
 * Sends game data to a server as JSON over HTTPS and passes the reply text back through a
 * callback. HttpsPost starts a coroutine that serializes the object with Json.NET and posts it
 * with a five-second timeout. The server's certificate is accepted only when its public key
 * matches a stored key. The remaining classes are message shapes whose fields, including a default
 * command code, form the request body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace GameHttps
{
    public class Https : SingletonBehaviour<Https>
    {
        /// <summary>
        /// Read on every access: the GAME_SERVER_URL environment variable is used when set,
        /// otherwise a built-in default.
        /// </summary>
        private static string severURL => Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://203.0.113.10/app/client";

        #region post传输方式（表单）

        //POST传输数据到服务器

        IEnumerator Upload()
        {
            // Posts a fixed three-field form and only logs the outcome; nothing is returned to a
            // caller.
            WWWForm form = new WWWForm();
            form.AddField("Content-Type", "application/json");
            form.AddField("cmd", "10015");
            form.AddField("message", "10015");

            using (UnityWebRequest www = UnityWebRequest.Post(severURL, form))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    Debug.Log("Form upload complete!");
                }
            }
        }

        #endregion

        #region//json数据传输方式

        /// <summary>
        /// Returns at once; OnBack runs later, when the request finishes, and is not called for
        /// network errors other than a timeout.
        /// </summary>
        public void HttpsPost<T>(T data, Action<string> Onback)
        {
            //使用协程传输
            StartCoroutine(SendRequest<T>(data, Onback));
        }

        private IEnumerator SendRequest<T>(T data, Action<string> OnBack)
        {
            //将发送的内容进行序列化
            string jsonData = JsonConvert.SerializeObject(data);
            Debug.Log("向服务器发送请求：" + jsonData);
            //编码
            byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(jsonData);
            //实例化一个http请求
            UnityWebRequest request = new UnityWebRequest(severURL, "POST");

            // In seconds; a request that runs longer is aborted as a network error.
            request.timeout = 5;
            request.uploadHandler = new UploadHandlerRaw(postBytes);
            request.downloadHandler = new DownloadHandlerBuffer();
            // Replaces Unity's default certificate check with the public-key comparison defined
            // below.
            request.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            //设置请求头
            request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            yield return request.SendWebRequest();
            // Only network errors land here; HTTP error statuses take the else branch, so their
            // response body is passed to OnBack as well.
            if (request.isNetworkError)
            {
                // The message must match exactly; any other network error is only logged, without
                // calling OnBack.
                if (request.error.Equals("Request timeout"))
                {
                    OnBack("Request timeout");
                }
                Debug.Log($"http 请求错误:" + request.error);
            }
            else
            {
                string result = request.downloadHandler.text;
                Debug.Log($"请求成功" + result);
                OnBack(result);
            }
        }

        #endregion


    }

    class AcceptAllCertificatesSignedWithASpecificKeyPublicKey : CertificateHandler
    {
        // Encoded RSAPublicKey
        private static string PUB_KEY = "30818902818100C4A06B7B52F8D17DC1CCB47362C64AB799AAE19E245A7559E9CEEC7D8AA4DF07CB0B21FDFD763C63A313A668FE9D764ED913C51A676788DB62AF624F422C2F112C1316922AA5D37823CD9F43D1FC54513D14B29E36991F08A042C42EAAEEE5FE8E2CB10167174A359CEBF6FACC2C9CA933AD403137EE2C3F4CBED9460129C72B0203010001";

        /// <summary>
        /// Accepts a certificate only when its public key, as a hex string, equals PUB_KEY exactly.
        /// Null data, or a certificate that fails to parse, is rejected.
        /// </summary>
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            if (certificateData == null)
                return false;

            try
            {
                X509Certificate2 certificate = new X509Certificate2(certificateData);
                return string.Equals(PUB_KEY, certificate.GetPublicKeyString());
            }
            catch (Exception)
            {
                return false;
            }
        }
    }



    public class LoginData
    {
        public int errCode = 0;
        public string err;
        public int cmd = 10000;
        /// <summary>
        /// A Hashtable lets the body hold arbitrary key-value pairs, which Json.NET writes as a
        /// JSON object.
        /// </summary>
        public Hashtable message = new Hashtable();
    }

    public class LoginUserData
    {
        public int chgName = 0;
    }

    public class UpUserNameData
    {
        public string token;
        public int errCode = 0;
        public string err;
        public int cmd = 10003;
        public Hashtable message = new Hashtable();
    }

    public class UpRankData
    {
        public string token;
        public int errCode = 0;
        public string err;
        public int cmd = 10060;
        public Hashtable message = new Hashtable();
    }

    public class SaveDataMsg
    {
        public string token;
        public int cmd = 10050;
        /// <summary>
        /// Left null by default, so it serializes as null unless the caller assigns a table.
        /// </summary>
        public Hashtable message;
        public int errCode = 0;
        public string err;
    }

    public class GetDataMsg
    {
        public string token;
        public int cmd = 10051;
        public Hashtable message;
        public int errCode = 0;
        public string err;
    }
}
