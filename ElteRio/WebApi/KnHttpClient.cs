/*
 * Signs and sends account requests to a fund and bank-card web API, and turns the replies into
 * lists, objects or error texts. Each operation fills a parameter object, joins its values with
 * "|" after each one, appends the secret key and hashes that into SignMsg, then serializes the
 * object to JSON. Get sends those fields as a query string, while Post sends a PUT or DELETE body
 * or a bodiless GET. Replies are read as KnOperResult, whose Status code selects a message. The
 * ref error string is shared by every call: callers must pass it empty, the transport methods only
 * ever set it, and success requires a non-empty reply with the error still empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace ElteRio.WebApi
{
    public static class KnHttpClient
    {
        /// <summary> 数据解密密钥 </summary>
        private static string decryptStr = "DECRYPT_KEY_PLACEHOLDER"; 
        /// <summary> 获取分控服务器地址和每个账户的密钥 </summary>
         /// <returns>返回null表示失败</returns>
        public static DisposedServer GetDisposedServer(string url, ref string errorMessage)
        {
            // The bodiless Post overload is used with the GET verb and a 3000 ms timeout; it
            // returns "" on failure.
            string jsonoutGet = Post(url, 3000, "GET", ref errorMessage);
            // Both tests are needed: a non-200 reply gives "" with no error text, while an
            // exception sets the error text.
            if (jsonoutGet != "" && errorMessage == "")
            {
                DisposedServer disServer = JsonConvert.DeserializeObject<DisposedServer>(jsonoutGet);
                StringBuilder ds = new StringBuilder();
                // KN_Decrypt writes its output into ds; the encrypted key and decryptStr are each
                // passed with their lengths.
                KnEncryptInterface.KN_Decrypt(disServer.secretKey, disServer.secretKey.Length, decryptStr,
                    decryptStr.Length, ds);
                // The decrypted text replaces the encrypted key in place, minus its last
                // character; for example, 11 characters in ds give a 10-character key.
                disServer.secretKey = ds.ToString().Substring(0, ds.Length - 1);
                return disServer;
            }
            else return null;
        }


        /// <summary> 实盘转入黄金 </summary>
        public static void IntoGold(string url, string subAccountID, string timeStamp, string version, string secretKey, ref string errorMessage)
        {

            // The path is concatenated directly onto the base url given by the caller.
            url += "/api/paymenthost";

            IntoGold intoGold = new IntoGold();
            intoGold.SubAccountID = subAccountID;
            intoGold.TimeStamp = timeStamp;
            intoGold.Version = version;

            //用户字典排序
            string strparam = subAccountID + "|" + timeStamp + "|" + version + "|";
            // The signed text is each value followed by "|", in the order SubAccountID, TimeStamp,
            // Version, with the key appended after the last bar; for example, A1, 100 and 2.0 give
            // "A1|100|2.0|" + key.
            intoGold.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secretKey);

            string strJsonSend = JsonConvert.SerializeObject(intoGold, Newtonsoft.Json.Formatting.None);

            // Round-tripping through JSON turns the public fields into name/value pairs, which Get
            // appends to the url as SubAccountID=...&TimeStamp=....
            Dictionary<string, string> jsonobjGet = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJsonSend);
            // On a non-timeout web error Get returns "" and leaves errorMessage unchanged, so here
            // only the empty reply signals failure.
            string jsonoutGet = Get(url, 3000, jsonobjGet, ref errorMessage);

            Uri payUri;
            // The reply is taken as a bare address: surrounding whitespace and JSON quotes are
            // trimmed, and it must parse as an absolute http or https URI before it is opened.
            if (jsonoutGet != string.Empty
                && Uri.TryCreate(jsonoutGet.Trim(' ', '\t', '\r', '\n', '"'), UriKind.Absolute, out payUri)
                && (payUri.Scheme == Uri.UriSchemeHttp || payUri.Scheme == Uri.UriSchemeHttps))
            {
                // The address is wrapped in quotes so that the browser receives it as a single
                // command-line argument.
                System.Diagnostics.Process.Start("iexplore.exe", "\"" + payUri.AbsoluteUri + "\"");
            }
            else
            {
                // Any other reply, including an empty one from a failed request, shows a notice;
                // this branch does not set errorMessage.
                MessageBox.Show("该账户不能入金操作！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary> 发起实盘提取黄金操作 </summary>
        public static List<object> GoldRequest(string url, string bankName, string name, string bankAccount, 
                                                                                             string subAccountID, double amount, bool position, 
                                                                                             string timeStamp, string version, string secretKey,
                                                                                             ref string errorMessage)
        {
            url += "/api/subtransferaudits"; 

            GoldParam goldParam = new GoldParam();
            goldParam.BankName = bankName;
            goldParam.Name = name;
            goldParam.BankAccount = bankAccount;
            goldParam.SubAccountID = subAccountID;
            // Amount travels as text, and the same amount.ToString() is used in the signature so
            // the sent and signed values match; for example, 12.5 becomes "12.5" in both.
            goldParam.Amount = amount.ToString();
            goldParam.Position = position;
            goldParam.TimeStamp = timeStamp;
            goldParam.Version = version;

            //用户字典排序 
            string strparam = bankName  + "|" + name  + "|" + bankAccount  + "|" + subAccountID  + "|" + amount.ToString()  + "|" + position.ToString().ToLower()
                + "|" + timeStamp  + "|" + version  + "|";
            
            // The signed order is BankName, Name, BankAccount, SubAccountID, Amount, Position,
            // TimeStamp, Version, each followed by "|". Position is lowered so that true signs as
            // "true", the spelling JSON uses, and not as "True" from bool.ToString().
            goldParam.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secretKey);

            string strJsonSend = JsonConvert.SerializeObject(goldParam, Newtonsoft.Json.Formatting.None);
            // The signed JSON is sent as a PUT body with a 3000 ms timeout.
            string jsonoutPut = Post(url, 3000, strJsonSend, "PUT", ref errorMessage);

            if (jsonoutPut != "" && errorMessage == "")
            {
                KnOperResult knOperRsel = JsonConvert.DeserializeObject<KnOperResult>(jsonoutPut);
                // Listed status codes map to a message and a null result, checked in order. Any
                // code not listed, including success, falls through to the data return.
                if (knOperRsel.Status == "2001")
                {
                    errorMessage = "账户代码不存在";
                    return null;
                }
                else if (knOperRsel.Status == "2002")
                {
                    errorMessage = "没有找到CNY汇率";
                    return null;
                }
                else if (knOperRsel.Status == "1014")
                {
                    errorMessage = "银行名称不存在";
                    return null;
                }
                else if(knOperRsel.Status =="2003")
                {
                    // For 2003 and 2004 the message comes from the data payload instead of a fixed
                    // text.
                    errorMessage = knOperRsel.data.ToString();
                    return null;
                }
                else if (knOperRsel.Status == "2004")
                {
                    errorMessage = knOperRsel.data.ToString();
                    return null;
                }
                
                // A null payload returns null, which callers cannot tell apart from a failed
                // request; otherwise the payload items come back as a list.
                if (knOperRsel.data == null) return null;

                return knOperRsel.data.ToList();                
            }
            else 
                return null;
        }

        /// <summary> 获取该账户绑定的银行信息 </summary>
        public static List<object> GetAccountBanks(string url, string subAccountID, 
                                                                                         string timeStamp, string version, string secretKey,
                                                                                         ref string errorMessage)
        {
            // The same path is used for binding (PUT) and unbinding (DELETE); here it is read with
            // GET and query parameters.
            url += "/api/subaccounts/banks"; 
            AccountBanksParam param = new AccountBanksParam();
            param.SubAccountID = subAccountID;
            param.TimeStamp = timeStamp;
            param.Version = version;

            string strparam = subAccountID + "|" + timeStamp + "|" + version + "|";
            // Only SubAccountID, TimeStamp and Version are signed, each followed by "|", then the
            // key.
            param.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secretKey);

            string strJsonSend = JsonConvert.SerializeObject(param, Newtonsoft.Json.Formatting.None);

            Dictionary<string, string> jsonobjGet = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJsonSend);
            string jsonoutGet = Get(url, 3000, jsonobjGet, ref errorMessage);

            if (jsonoutGet != "" && errorMessage == "")
            {
                KnOperResult knOperRsel = JsonConvert.DeserializeObject<KnOperResult>(jsonoutGet);
                // Only 2001 is treated as an error; every other status counts as success and
                // clears errorMessage.
                if (knOperRsel.Status == "2001")
                {
                    errorMessage = "账户代码不存在";
                    return null;
                }
                else
                {
                    //操作正常
                    errorMessage = string.Empty;                 
                    List<object> accountBanks = new List<object>();
                    // The list is created before this check, so a null payload still returns null,
                    // not an empty list.
                    if (knOperRsel.data == null) return null;

                    foreach (var v in knOperRsel.data)
                    {
                        // Each payload item is turned back into JSON text and parsed again, so the
                        // list holds freshly parsed JSON values.
                        accountBanks.Add(JsonConvert.DeserializeObject<object>(v.ToString()));
                    }
                    return accountBanks;
                }
            }
            else 
                return null;
        }


        /// <summary> 获取系统所有银行列表 </summary>
        public static List<object> GetAvailableBanks(string url,  string timeStamp, string version, string secretKey,
                                                                                         ref string errorMessage)
        {
            url += "/api/banks";
            AvailableBankParam param = new AvailableBankParam ();
            param.TimeStamp = timeStamp;
            param.Version = version;

            // No account is involved, so only TimeStamp and Version are signed; for example, 100
            // and 2.0 give "100|2.0|" + key.
            string strparam = timeStamp + "|" + version + "|";
            param.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secretKey);

            string strJsonSend = JsonConvert.SerializeObject(param, Newtonsoft.Json.Formatting.None);

            Dictionary<string, string> jsonobjGet = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJsonSend);
            string jsonoutGet = Get(url, 3000, jsonobjGet, ref errorMessage);

            if (jsonoutGet != "" && errorMessage == "")
            {
                KnOperResult knOperRsel = JsonConvert.DeserializeObject<KnOperResult>(jsonoutGet);                
                // Status is not examined here: any reply that parses yields its data items, or
                // null when data is absent.
                if (knOperRsel.data == null) return null;

                return knOperRsel.data.ToList();               
            }
            else
                return null;
        }


        /// <summary> 发起实盘账户绑定银行操作 </summary>
        public static List<object> BindingBank(string url, string bankName, string name, string bankAccount,
                                                                                             string subAccountID,
                                                                                             string timeStamp, string version, string secretKey,
                                                                                             ref string errorMessage)
        {
            url += "/api/subaccounts/banks"; 

            BindingBankParam bindingBankParam = new BindingBankParam();
            bindingBankParam.BankName = bankName;
            bindingBankParam.Name = name;
            bindingBankParam.BankAccount = bankAccount;
            bindingBankParam.SubAccountID = subAccountID;
            bindingBankParam.TimeStamp = timeStamp;
            bindingBankParam.Version = version;

            //用户字典排序 
            string strparam = bankName + "|" + name + "|" + bankAccount + "|" + subAccountID  
                + "|"  + timeStamp  + "|"  + version + "|";

            // The signed values follow the field order of BindingBankParam: BankName, Name,
            // BankAccount, SubAccountID, TimeStamp, Version.
            bindingBankParam.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secretKey);

            string strJsonSend = JsonConvert.SerializeObject(bindingBankParam, Newtonsoft.Json.Formatting.None);
            // Sent as a PUT with a JSON body to the same path that GetAccountBanks reads.
            string jsonoutPut = Post(url, 3000, strJsonSend, "PUT", ref errorMessage );

            if (jsonoutPut != "" && errorMessage == "")
            {
                KnOperResult knOperRsel = JsonConvert.DeserializeObject<KnOperResult>(jsonoutPut);
                // Codes 2001, 1014, 3004 and 3005 map to fixed messages; any other status returns
                // the data items.
                if (knOperRsel.Status == "2001")
                {
                    errorMessage = "账户代码不存在";
                    return null;
                }
                else if (knOperRsel.Status == "1014")
                {
                    errorMessage = "银行名称不存在";
                    return null;
                }
                else if (knOperRsel.Status == "3004")
                {
                    errorMessage = "银行卡号格式错误";
                    return null;
                }
                else if (knOperRsel.Status == "3005")
                {
                    errorMessage = "该账户已绑定该银行卡";
                    return null;
                }

                if (knOperRsel.data == null) return null;

                return knOperRsel.data.ToList();
            }
            else 
                return null;
        } 


        /// <summary> 发起实盘账户解绑定银行操作 </summary>
        public static List<object> UnbundlingBank(string url, string bankAccount, string subAccount, 
                                                                                             string timeStamp, string version, string secrectKey, 
                                                                                             ref string errorMessage)
        {
            url += "/api/subaccounts/banks";

            UnbundlingBankParam param = new UnbundlingBankParam();
            param.BankAccount = bankAccount;
            param.SubAccountID = subAccount;
            param.TimeStamp = timeStamp;
            param.Version = version;

            //用户字典排序 
            string strparam = bankAccount + "|" + subAccount + "|" + timeStamp + "|" + version + "|";

            // The signed values are BankAccount, SubAccountID, TimeStamp and Version, in that
            // order, each followed by "|".
            param.SignMsg = DorriVik.KnFuncHelp.UserMd5(strparam + secrectKey);

            string strJsonSend = JsonConvert.SerializeObject(param, Newtonsoft.Json.Formatting.None);
            Dictionary<string, string> jsonobjGet = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJsonSend);
            // The JSON body goes out with the DELETE verb through the Post overload that carries a
            // body.
            string jsonoutGet = Post(url, 3000, strJsonSend, "DELETE", ref errorMessage );

            if (jsonoutGet != "" && errorMessage == "")
            {
                KnOperResult knOperRsel = JsonConvert.DeserializeObject<KnOperResult>(jsonoutGet);

                // Only 2001 and 3004 are mapped; other statuses return the data items, or null
                // when data is absent.
                if (knOperRsel.Status == "2001")
                {
                    errorMessage = "账户代码不存在";
                    return null;
                }
                else if (knOperRsel.Status == "3004")
                {
                    errorMessage = "银行卡号格式错误";
                    return null;
                }
                if (knOperRsel.data == null) return null;
                return knOperRsel.data.ToList();
            }
            else 
                return null;
        }

       
        /// <summary> post请求 </summary>
        public static string Post(string url, int timeOut, string requestMethod, ref string errorMsg)
        {
            // Sends a request with no body using the given verb (GET in this class) and returns
            // the UTF-8 reply. strJson starts as "", so every failure path returns "".
            string strJson = string.Empty;
            HttpWebRequest webReq = null;
            GC.Collect();
            try
            {
                webReq = (HttpWebRequest)HttpWebRequest.Create(url);

                webReq.Method = requestMethod;
                webReq.ContentType = "application/json";
                // With KeepAlive off, the connection is closed after each call.
                webReq.KeepAlive = false;

                //Time-out
                webReq.Timeout = timeOut;
                // GetResponse throws on HTTP error statuses and on timeouts, and the catch turns
                // these into errorMsg. timeOut is in milliseconds, so 3000 waits three seconds.
                HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse();

                // A response that does not throw but is not 200 returns "" and leaves errorMsg
                // untouched.
                if (webResp.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }

                using (StreamReader streamReader = new StreamReader(webResp.GetResponseStream(), Encoding.UTF8))
                {
                    strJson = streamReader.ReadToEnd();
                }
                webResp.Close();
            }
            catch (Exception ex)
            {
                // Only the exception text is kept, and strJson stays "".
                errorMsg = ex.Message;
            }
            finally
            {
                // Abort runs on every exit path, including the early non-200 return.
                if (webReq != null)
                    webReq.Abort();
            }
            return strJson;
        }


        /// <summary>
        /// Sends param as a UTF-8 JSON body with the given verb (PUT or DELETE in this class) and
        /// returns the reply text. On failure it returns "", and errorMsg is set only when an
        /// exception occurred.
        /// </summary>
        public static string Post(string url, int timeOut, string param, string requestMethod, ref string errorMsg)
        {
            string strJson = string.Empty;
            HttpWebRequest webReq = null;
            GC.Collect();
            try
            {
                webReq = (HttpWebRequest)HttpWebRequest.Create(url);

                webReq.Method = requestMethod;
                webReq.ContentType = "application/json";
                webReq.KeepAlive = false;


                //Time-out
                if (timeOut < 0)
                {
                    // Any negative timeout becomes -1, which HttpWebRequest treats as infinite;
                    // the Timeout setter rejects values below -1.
                    timeOut = -1;
                }

                webReq.Timeout = timeOut;
                UTF8Encoding encode = new UTF8Encoding();
                byte[] datas = encode.GetBytes(param);
                // ContentLength is set before the stream is opened and counts bytes, not
                // characters; for example, "中" is three UTF-8 bytes.
                webReq.ContentLength = datas.Length;
                Stream stram = webReq.GetRequestStream();

                if (datas.Length == 0)
                {
                    // An empty body is rejected only after the request stream is opened. The catch
                    // below turns this into errorMsg "data.Length == 0" and a "" return.
                    throw new Exception("data.Length == 0");
                }
                stram.Write(datas, 0, datas.Length);
                // The stream is closed before GetResponse, so the request body is complete before
                // the reply is awaited.
                stram.Close();
                HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse();


                if (webResp.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }

                using (StreamReader streamReader = new StreamReader(webResp.GetResponseStream(), Encoding.UTF8))
                {
                    strJson = streamReader.ReadToEnd();
                }
                webResp.Close();

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            finally
            {
                // Abort runs on every exit path, including the early non-200 return.
                if (webReq != null)
                    webReq.Abort();
            }
            return strJson;
        }
        /// <summary>
        /// Appends each dictionary entry as key=value after "?", joined by "&amp;", issues a GET
        /// and returns the reply body. For example, {A:1,B:2} gives url?A=1&amp;B=2; values are
        /// inserted as given, and an empty dictionary leaves the url unchanged.
        /// </summary>
        public static string Get(string url, int timeOut, Dictionary<string, string> param, ref string errorMessage)
        {
            try
            {
                string result = "";

                StringBuilder uri = new StringBuilder();
                uri.Append(url);

                // 添加参数 
                if (param.Count > 0)
                {
                    uri.Append("?");
                    int i = 0;
                    foreach (var p in param)
                    {
                        // The counter puts "&" between pairs but not before the first.
                        if (i > 0) uri.Append("&");
                        uri.AppendFormat("{0}={1}", p.Key, p.Value);
                        i++;
                    }
                }

                // 创建请求
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uri.ToString());
                // Timeout is in milliseconds; when it expires, a WebException is raised and
                // handled below.
                request.Timeout = timeOut;
                // 发送请求并获取相应回应数据
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream stream = response.GetResponseStream();
                try
                {
                    // A StreamReader with no encoding argument detects a byte-order mark and
                    // otherwise reads UTF-8.
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        result = sr.ReadToEnd();
                    }
                }
                finally
                {
                    // Closing the stream in finally releases it even if reading throws.
                    stream.Close();
                }
                return result;
            }
            catch (System.Net.WebException exc)
            {
                // Only a timeout sets errorMessage. Other web errors, such as HTTP error statuses,
                // return "" with the message left as it was, and exceptions that are not
                // WebException propagate to the caller.
                if (exc.Status == WebExceptionStatus.Timeout)
                {
                    errorMessage = exc.Message.ToString();
                }
                return string.Empty;
            }
        }


        /// <summary> 请求配置服务器地址 </summary>
        public static ConfigServerResult ConnectConfigServer(String configServerPath, ref string errorMsg)
        {
            // Fetched with GET and a 4000 ms timeout through the bodiless Post.
            string jsonDataString =Post(configServerPath, 4000, "GET", ref errorMsg);           
            // A transport failure or an empty reply returns null, while the parse failures below
            // return an empty result.
            if (errorMsg != "")
            {
                return null;
            }
            if (jsonDataString == "")
            {
                return null;
            }

            List<WebApiHostResult> webApiHostResults = null;
            ConfigServerResult configServerResult = new ConfigServerResult();
            try
            {
                // The reply must be a JSON array of host entries; a JSON null gives null and is
                // treated like an empty list.
                webApiHostResults = JsonConvert.DeserializeObject<List<WebApiHostResult>>(jsonDataString);
            }
            catch (Exception exc)
            {
                webApiHostResults = null;
                errorMsg = "配置服务器数据格式异常！";
                // The parse error is logged and reported through errorMsg, and execution continues
                // to the empty-list branch.
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "配置服务器数据格式异常：{0}", new object[]{exc.Message});
            }
                
              

            // Past this point a result object is always returned, so callers must check errorMsg:
            // an empty or unparsable list leaves webApiHostList at its empty default.
            if (webApiHostResults != null && webApiHostResults.Count != 0)
            {
                configServerResult.webApiHostList = webApiHostResults;
            }
            else
            {
                errorMsg = "服务器配置未响应结果！";
            }
            return configServerResult;
        }

        /// <summary> 获取请求支付地址的结果 </summary>
        public static WebPayHostResult GetPayHostResult(String url, String account, String secretKey, ref string errorMsg)
        {
            WebPayHostResult payHost = null;

            // The converted current time is cast to long and written as digits.
            String timestamp = ((long)DorriVik.KnTimeHelper.ConvertDateTimeInt(DateTime.Now)).ToString();

            // The signed text is the account, the timestamp and version 2.1 joined by "|", with
            // the key directly after, for example "A1|100|2.1|" + key. It is hashed with Get32MD5,
            // not UserMd5.
            String paramt = account + "|" + timestamp + "|2.1|" + secretKey;
            String signmsg = DorriVik.KnFuncHelp.Get32MD5(paramt);
           
            // The query is written by hand, so the server receives the same values and version
            // that were signed.
            url = url + "/api/paymenthost?SubAccountID=" + account + "&Version=2.1&TimeStamp=" + timestamp + "&SignMsg=" + signmsg;

            // Bodiless Post with GET and a 4000 ms timeout.
            string jsonoutPut = Post(url, 4000,"GET",ref errorMsg);


            if (errorMsg != "")
            {
                return payHost;
            }

            if (jsonoutPut == "")
            {
                return payHost;
            }

            Dictionary<string, Object> webPayHostResults = new Dictionary<string, Object>();
            try
            {
                // The reply is read as an envelope object with status, message and data keys.
                webPayHostResults = JsonConvert.DeserializeObject<Dictionary<string, Object>>(jsonoutPut);
            }
            catch (Exception exc)
            {
                errorMsg = "请求支付地址服务器数据格式异常！";
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "请求支付地址服务器数据格式异常：{0}", new object[] { exc.Message });
                return payHost;
            }

            // Checks run in order: missing status, non-zero status (with or without a message),
            // then data. Each failure returns null with errorMsg set.
            if (!webPayHostResults.ContainsKey("status"))
            {
                errorMsg = "服务器未知响应！";
                return payHost;
            }

            if (webPayHostResults["status"].ToString() != "0")
            {
                if (!webPayHostResults.ContainsKey("message"))
                {
                    errorMsg = "服务器未知响应！";
                }
                else
                {
                    // The raw status and message values are placed in errorMsg after fixed labels.
                    errorMsg = "错误码："+webPayHostResults["status"] +" 错误信息："+ webPayHostResults["message"];
                }
                return payHost;
            }


            if (webPayHostResults["status"].ToString() == "0" && webPayHostResults.ContainsKey("data"))
            {                
                List<WebPayHostResult> webPayHostResults2 = new List<WebPayHostResult>();
                try
                {
                    // The data value is turned back into JSON text with ToString and parsed as a
                    // list of WebPayHostResult.
                    webPayHostResults2 = JsonConvert.DeserializeObject < List<WebPayHostResult>>( webPayHostResults["data"].ToString());
                }
                catch (Exception exc)
                {
                    errorMsg = "请求支付地址服务器数据格式异常！";
                    IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "请求支付地址服务器数据格式异常：{0}", new object[] { exc.Message });
                    return payHost;
                }
                if (webPayHostResults2 == null || webPayHostResults2.Count == 0)
                {
                    errorMsg = "该账户不能进行银期转帐操作！";
                    return payHost;
                }
                // The first entry is returned, whatever its isDefault value.
                payHost = webPayHostResults2[0];
                return payHost;
            }

            // Reached only when status is "0" but the envelope has no data key.
            errorMsg = "未知错误！";
            return payHost;

        }
    }
}
