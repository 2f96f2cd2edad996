/*
 * Wraps a native trading library through P/Invoke, giving each cdecl entry point a public static
 * wrapper that calls it, turns the int result into a bool with Convert.ToBoolean (nonzero is true,
 * zero is false) and writes an INFO log line. InitTradeApi fills a struct of delegates pointing at
 * KnTradeCallBack handlers, keeps it in a static field, copies it into unmanaged memory and passes
 * that pointer to SetMsgCallBack so the native side can call those handlers. Order insertion
 * splits a volume into chunks no larger than the native per-order maximum. The auto variant picks
 * close-yesterday and close offsets from position counts read from KnDataCenter. Login, the
 * settlement query and settlement confirmation also write the address or flags into KnDataCenter.
 */
using System;
using System.Collections.Generic;
using DorriVik;
using System.Data.SQLite;
using System.Collections.Concurrent;
using IxveZa;
using System.Runtime.InteropServices;
using DorriVik.BravaTor;

namespace ElteRio.TradeApi
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// All members are static, and the only state this class keeps itself is tradeApiCallback.
    /// </summary>
    public class KnTradeApi
    {
        #region API方法

        /// <summary>
        /// Receives a pointer to the unmanaged copy of the callback struct built in InitTradeApi.
        /// </summary>
        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern void SetMsgCallBack(IntPtr pCallback);

        /// <summary>
        /// With CharSet.Ansi, each string is marshalled as a null-terminated ANSI char pointer. The
        /// int result is read by the wrapper as a success flag.
        /// </summary>
        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int Login(string address, string subAccountID, string password);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int Logout();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern void Close();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqModifyPassword(string oldPassword, string newPassword);

        /// <summary>
        /// requestID is an out pointer that the native call writes an int through. The caller
        /// allocates the memory behind it and frees it.
        /// </summary>
        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqOrderInsert(string instrumentID, char direction, char offsetFlag, char hedgeFlag, int volume, char priceType, double price, int overTick, IntPtr requestID);

        /// <summary>
        /// Returns the largest volume a single order may carry for this instrument and price type.
        /// KNReqOrderInsert uses it as the chunk size.
        /// </summary>
        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int GetMaxInsertOrderVolume(string instrumentID, char priceType);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqCancelOrderAction(int orderIndex);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqQryAvailableOpenVolume(string instrumentID, char hedgeFlag);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqQrySubAccountFund();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqQryTradeRate();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqQryConfirmSettlementInfo();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqQrySettlementInfo(string queryDate);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ReqConfirmSettlementInfo();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ClearPosition(char priceType, int overTick);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int ClearAllPosition(char priceType, int overTick);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int CancelAllOrder();

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int BankHandPosition(string instrumentID, char direction, char hedgeFlag, char priceType, int overTick);

        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int LockPosition(string instrumentID, char direction, char hedgeFlag, char priceType, int overTick);

        /// <summary>
        /// Takes a pointer to a KNDtSrvMarketDataField that has been marshalled into unmanaged
        /// memory.
        /// </summary>
        [DllImport("KNTradeApi.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        static extern int PushDepthMarketData(IntPtr marketData);
        #endregion [外部方法]

        #region 处理外部方法


        /// <summary>
        /// 登陆api交易连接成功
        /// </summary>
        /// <param name="address">交易连接地址</param>
        /// <param name="subAccountID">交易账户</param>
        /// <param name="password">交易密码</param>
        /// <returns></returns>
        public static bool KNTradeLogin(string address, string subAccountID, string password)
        {
            // Convert.ToBoolean on an int maps zero to false and any other value to true.
            var result = Convert.ToBoolean(Login(address, subAccountID, password));
            // The address is stored in KnDataCenter whether or not the login succeeded.
            KnDataCenter.TradeConnectAdress = address;
            // Only the address, the account and the result are logged. The password is not.
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登陆交易 地址:{0},账号:{1},返回结果:{2}",
                address, subAccountID, result);
            return result;
        }

        /// <summary>
        /// 登出api交易连接成功
        /// </summary>
        /// <returns></returns>
        public static bool KNTradeLogout()
        {
            var result = Convert.ToBoolean(Logout());
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登出交易 返回结果:{0}", result);
            return result;
        }

        /// <summary>
        /// 彻底关闭trade api；只能在调用Logout后调用
        /// </summary>
        /// <returns></returns>
        public static void KNTradeClose()
        {
            // The native Close returns nothing, so this wrapper has no result to report and only
            // logs.
            Close();
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "取消交易");
        }

        /// <summary>
        /// 修改交易密码
        /// </summary>
        /// <param name="oldPassword">旧密码</param>
        /// <param name="newPassword">新密码</param>
        /// <returns></returns>
        public static bool KNReqModifyPassword(string oldPassword, string newPassword)
        {
            // Both passwords go to the native call as ANSI strings. The log line records only the
            // result.
            var result = Convert.ToBoolean(ReqModifyPassword(oldPassword, newPassword));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "修改交易密码 返回结果:{0}",
                result);
            return result;
        }

        /// <summary>
        /// 报单录入
        /// </summary>
        /// <param name="instrumentID">合约id</param>
        /// <param name="direction">方向</param>
        /// <param name="offsetFlag">开平</param>
        /// <param name="hedgeFlag">投保</param>
        /// <param name="volume">手数</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="price">价格</param>
        /// <param name="overTick">超价点数</param>
        /// <param name="requestIDs">请求唯一id</param>
        /// <returns></returns>
        public static bool KNReqOrderInsert(string instrumentID, KNTDirection direction, KNTOffset offsetFlag, KNTHedgeFlag hedgeFlag, int volume, KNTPriceType priceType, double price, int overTick, out List<int> requestIDs)
        {
            // Assigned first so the out list is never null, even when volume is zero and the loop
            // does not run.
            requestIDs = new List<int>();
            // Queried once per call. The enum is cast to char, so its underlying code goes to the
            // native side as a single character.
            int maxInsertOrderVolume = GetMaxInsertOrderVolume(instrumentID, (char)priceType); // 单笔最大报单手数
            bool allSent = true;
            // With volume 25 and a maximum of 10, the chunks are 10, 10 and 5, and volume then
            // reaches 0 and ends the loop.
            while (volume != 0)
            {
                // Takes the smaller of the per-order maximum and the remaining volume.
                var sendVolume = maxInsertOrderVolume > volume ? volume : maxInsertOrderVolume;
                // This guard is the only way out of the loop when the maximum is zero, since
                // volume would otherwise never shrink. The remaining volume is then dropped,
                // and the method returns false.
                if (sendVolume == 0)    // 最大报单手数为0，不再报单
                {
                    allSent = false;
                    break;
                }
                volume -= sendVolume;
                // A new four-byte unmanaged int is allocated for each chunk to receive that
                // chunk's request id.
                IntPtr ptrRequestID = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                // Buy keeps the tick offset as given and sell negates it, so overTick 2 is sent as
                // 2 for a buy and as -2 for a sell. The log below records the unsigned value.
                int unsignedOverTick = direction == KNTDirection.Buy ? overTick : -overTick;  // 买是+，卖是-
                // Every chunk carries the same instrument, flags, price type and price. Only the
                // volume differs.
                var result = ReqOrderInsert(instrumentID, (char)direction, (char)offsetFlag, (char)hedgeFlag, sendVolume, (char)priceType, price, unsignedOverTick, ptrRequestID);
                // A failed chunk does not stop the loop, so later chunks are still sent.
                if (!Convert.ToBoolean(result)) allSent = false;

                // The id must be read before the memory is freed on the next line.
                int requestID = Marshal.ReadInt32(ptrRequestID);
                Marshal.FreeHGlobal(ptrRequestID);
                // The id is collected even when the native call reports failure. Callers therefore
                // get one id per chunk sent, and the result of each chunk shows up in the log
                // and in the return value.
                requestIDs.Add(requestID);
                // Each chunk gets its own log line showing sendVolume, not the total requested
                // volume.
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "报单动作 合约id:{0},方向:{1},开平:{2},投保:{3},手数:{4},价格类型:{5},价格:{6},超价点数:{7},requestID:{8},返回结果:{9}",
                    instrumentID, KnEnumReflection.ReflectionDirection(direction), KnEnumReflection.ReflectionOffset(offsetFlag), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag), sendVolume,
                    KnEnumReflection.ReflectionPriceType(priceType), price, overTick, requestID, result);
            }
            // This returns false if any native call failed or some volume was left unsent.
            return allSent;
        }

        /// <summary>
        /// 报单录入 自动选择开平仓方式
        /// </summary>
        /// <param name="instrumentID">合约id</param>
        /// <param name="direction">方向</param>
        /// <param name="offsetFlag">开平</param>
        /// <param name="hedgeFlag">投保</param>
        /// <param name="volume">手数</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="price">价格</param>
        /// <param name="overTick">超价点数</param>
        /// <param name="requestIDs">请求唯一id</param>
        /// <returns></returns>
        public static bool KNReqOrderInsertAuto(string instrumentID, KNTDirection direction, KNTOffset offsetFlag, KNTHedgeFlag hedgeFlag, int volume, KNTPriceType priceType, double price, int overTick, out List<int> requestIDs)
        {
            // Gives the out parameter a value up front. The calls below replace it with their own
            // lists.
            requestIDs = new List<int>();
            bool result = true;
            // 若选择开仓，直接报单开仓
            if (offsetFlag == KNTOffset.Open)
            {
                // An Open order goes straight through with the caller's offset.
                result = KNReqOrderInsert(instrumentID, direction, offsetFlag, hedgeFlag, volume, priceType, price, overTick, out requestIDs);
            }
            else   // 优先平昨仓
            {
                // The key is the first login info key, the instrument, a side and the hedge flag
                // joined as strings. A Buy order looks up the Bear side and a Sell order looks up
                // the Bull side. Any offset other than Open lands in this branch, where the
                // caller's offset is replaced by CloseYesterday, Close or both.
                var key = KnDataCenter.GetFirstTradeLoginInfoKey() + instrumentID + (direction == KNTDirection.Buy ? KNTSide.Bear : KNTSide.Bull).ToString() + hedgeFlag.ToString();
                int yesNetPosition = 0;
                int currentNetPosition = 0;
                // Fills both counts for the key. This method uses only the yesterday count to
                // split the order.
                KnDataCenter.GetPositionCloseVolume(key, out currentNetPosition, out yesNetPosition);  //获取对应方向平仓手数
                // With volume 5 and a yesterday count of 8, one CloseYesterday order for 5 is
                // sent.
                if (yesNetPosition >= volume)                                                          // 有昨仓且昨仓大于平仓手数直接报昨平仓
                {
                    result = KNReqOrderInsert(instrumentID, direction, KNTOffset.CloseYesterday, hedgeFlag, volume, priceType, price, overTick, out requestIDs);
                }
                else
                {
                    // With volume 5 and a yesterday count of 3, this sends CloseYesterday for 3,
                    // and the next call sends Close for 2. With a yesterday count of 0 or less,
                    // this step is skipped and requestIDs stays the empty list from above.
                    if (yesNetPosition > 0)                                                            // 报有昨仓部分
                    {
                        result = KNReqOrderInsert(instrumentID, direction, KNTOffset.CloseYesterday, hedgeFlag, yesNetPosition, priceType, price, overTick, out requestIDs);
                    }
                    // 剩余部分报平仓
                    List<int> ids;
                    // The Close leg is sent even if the CloseYesterday leg failed. The &= makes
                    // the result false if either leg fails.
                    result &= KNReqOrderInsert(instrumentID, direction, KNTOffset.Close, hedgeFlag, volume - yesNetPosition, priceType, price, overTick, out ids);
                    // Close ids follow the CloseYesterday ids, so the list is in send order.
                    requestIDs.AddRange(ids);
                }
            }
            return result;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="orderIndex">请求唯一id</param>
        /// <returns></returns>
        public static bool KNReqCancelOrderAction(int orderIndex)
        {
            // orderIndex goes to the native side unchanged. Only the native return code decides
            // the result.
            var result = Convert.ToBoolean(ReqCancelOrderAction(orderIndex));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "撤单动作 orderIndex:{0},返回结果:{1}",
                orderIndex, result);
            return result;
        }

        /// <summary>
        /// 查询可开手数
        /// </summary>
        /// <param name="instrumentID">合约id</param>
        /// <param name="hedgeFlag">投保</param>
        /// <returns></returns>
        public static bool KNReqQryAvailableOpenVolume(string instrumentID, KNTHedgeFlag hedgeFlag)
        {
            // The bool shows only the native return code. No volume is returned here, and
            // InitTradeApi registers an onRspAvailableOpenVolume handler.
            var result = Convert.ToBoolean(ReqQryAvailableOpenVolume(instrumentID, (char)hedgeFlag));
            // Unlike the other wrappers, this logs the hedge flag as the raw enum rather than
            // through KnEnumReflection.
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询可开手数 合约id:{0},投保:{1},返回结果:{2}",
                instrumentID, hedgeFlag, result);
            return result;
        }

        /// <summary>
        /// 查询服务器资金
        /// </summary>
        /// <returns></returns>
        public static bool KNReqQrySubAccountFund()
        {
            // Same pattern as the other query wrappers: the native code becomes a bool and is
            // logged.
            var result = Convert.ToBoolean(ReqQrySubAccountFund());
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询服务器资金 返回结果:{0}", result);
            return result;
        }

        /// <summary>
        /// 查询交易汇率
        /// </summary>
        /// <returns></returns>
        public static bool KNReqQryTradeRate()
        {
            // The native return code is turned into the bool result and logged.
            var result = Convert.ToBoolean(ReqQryTradeRate());
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询交易汇率 返回结果:{0}", result);
            return result;
        }

        /// <summary>
        /// 查询结算确认信息
        /// </summary>
        /// <returns></returns>
        public static bool KNRspQryConfirmSelementInfo()
        {
            var result = Convert.ToBoolean(ReqQryConfirmSettlementInfo());
            // The flag is set whether or not the native query succeeded.
            KnDataCenter.isQrySettlementConfirm = true;
            // This log line leaves out the result, unlike most wrappers.
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算确认信息 ");
            return result;
        }

        /// <summary>
        /// 查询结算单信息
        /// </summary>
        /// <param name="queryDate">查询日期，为空默认当前</param>
        /// <returns></returns>
        public static bool KNReqQrySettlementInfo(string queryDate)
        {
            // queryDate is passed as given. The summary says an empty value means the current
            // date.
            var result = Convert.ToBoolean(ReqQrySettlementInfo(queryDate));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算单信息 查询日期:{0},返回结果:{1}",
                queryDate, result);
            return result;
        }

        /// <summary>
        /// 结算确认
        /// </summary>
        /// <returns></returns>
        public static bool KNReqConfirmSettlementInfo()
        {
            // The native confirmation code becomes the returned bool.
            var result = Convert.ToBoolean(ReqConfirmSettlementInfo());
            // The flag is set whether or not the native confirmation succeeded.
            KnDataCenter.isConfirmSettlement = true;
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "确认结算单");
            return result;
        }

        /// <summary>
        /// 账户清仓（清可平量）
        /// </summary>
        /// <param name="priceType">价格类型</param>
        /// <param name="overTick">超价点数</param>
        /// <returns></returns>
        public static bool KNClearPosition(KNTPriceType priceType, int overTick)
        {
            // overTick is passed unchanged here. There is no direction-based sign flip as in
            // KNReqOrderInsert.
            var result = Convert.ToBoolean(ClearPosition((char)priceType, overTick));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "账户清仓（清可平量） 价格类型:{0},超价点数:{1},返回结果:{2}",
                KnEnumReflection.ReflectionPriceType(priceType), overTick, result);
            return result;
        }

        /// <summary>
        /// 账户清仓（撤单全清）
        /// </summary>
        /// <param name="priceType">价格类型</param>
        /// <param name="overTick">超价点数</param>
        /// <returns></returns>
        public static bool KNClearAllPosition(KNTPriceType priceType, int overTick)
        {
            // Same shape as KNClearPosition but calls ClearAllPosition. The tick offset is again
            // passed unsigned.
            var result = Convert.ToBoolean(ClearAllPosition((char)priceType, overTick));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "账户清仓（撤单全清） 价格类型:{0},超价点数:{1},返回结果:{2}",
                KnEnumReflection.ReflectionPriceType(priceType), overTick, result);
            return result;
        }

        /// <summary>
        /// 撤账户所有挂单
        /// </summary>
        /// <returns></returns>
        public static bool KNCancelAllOrder()
        {
            // Takes no arguments. The native return code becomes the result.
            var result = Convert.ToBoolean(CancelAllOrder());
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "撤账户所有挂单 返回结果:{0}", result);
            return result;
        }


        /// <summary>
        /// 仓位反手
        /// </summary>
        /// <param name="instrumentID">合约id</param>
        /// <param name="direction">方向 原仓方向</param>
        /// <param name="hedgeFlag">投保</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="overTick">超价点数</param>
        /// <returns></returns>
        public static bool KNBankHandPosition(string instrumentID, KNTDirection direction, KNTHedgeFlag hedgeFlag, KNTPriceType priceType, int overTick)
        {
            // direction is passed unchanged and, per the summary, names the side of the position
            // being held.
            var result = Convert.ToBoolean(BankHandPosition(instrumentID, (char)direction, (char)hedgeFlag, (char)priceType, overTick));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "仓位反手 合约id:{0},持仓 方向:{1},投保:{2},价格类型:{3},超价点数:{4} 返回结果:{5}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag), KnEnumReflection.ReflectionPriceType(priceType), overTick, result);
            return result;
        }

        /// <summary>
        /// 锁仓
        /// </summary>
        /// <param name="instrumentID">合约id</param>
        /// <param name="direction">方向 原仓方向</param>
        /// <param name="hedgeFlag">投保标志</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="overTick">超价点数</param>
        /// <returns></returns>
        public static bool KNLockPosition(string instrumentID, KNTDirection direction, KNTHedgeFlag hedgeFlag, KNTPriceType priceType, int overTick)
        {
            // All four enum arguments are cast to char. overTick goes through without a sign
            // change.
            var result = Convert.ToBoolean(LockPosition(instrumentID, (char)direction, (char)hedgeFlag, (char)priceType, overTick));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "锁仓 合约id:{0},方向:{1},投保:{2},价格类型:{3},超价点数:{4} 返回结果:{5}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag), KnEnumReflection.ReflectionPriceType(priceType), overTick, result);
            return result;
        }

        /// <summary>
        /// 推送深度行情
        /// </summary>
        /// <param name="marketData"></param>
        /// <returns></returns>
        public static bool KNPushDepthMarketData(KNDtSrvMarketDataField marketData)
        {
            // The buffer is sized to the marshalled size of the struct, which can differ from its
            // managed size.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(marketData));
            // fDeleteOld is false because the freshly allocated block holds no earlier structure
            // to release.
            Marshal.StructureToPtr(marketData, ptr, false);
            var result = Convert.ToBoolean(PushDepthMarketData(ptr));
            // The block is freed as soon as the call returns, so the pointer is valid only for the
            // duration of PushDepthMarketData.
            Marshal.FreeHGlobal(ptr);
            // This wrapper returns the result without writing a log line.
            return result;
        }
        #endregion [处理外部方法]

        /// <summary>
        /// Holding the managed struct keeps its delegates reachable, so the garbage collector does
        /// not reclaim them while native code holds their function pointers.
        /// </summary>
        private static KnTradeCallBack.KnTradeApiCallback tradeApiCallback;

        /// <summary>
        /// 交易api初始化
        /// </summary>
        public static void InitTradeApi()
        {
            // The 22 assignments below each bind one struct field to the KnTradeCallBack handler
            // with the matching role.
            KnTradeCallBack.KnTradeApiCallback callback = new KnTradeCallBack.KnTradeApiCallback();
            callback.onConnected = KnTradeCallBack.OnConnected;
            callback.onDisconnected = KnTradeCallBack.OnDisconnected;
            callback.onRspLogin = KnTradeCallBack.OnRspLogin;
            callback.onRspLogout = KnTradeCallBack.OnRspLogout;
            callback.onQryRspConfirmSettlementInfo = KnTradeCallBack.OnRspQryConfirmSettlementInfo;
            callback.onRspSettlementInfo = KnTradeCallBack.OnRspSettlementInfo;
            callback.onRspConfirmSettlementInfo = KnTradeCallBack.OnRspConfirmSettlementInfo;
            callback.onRspModifyPassword = KnTradeCallBack.OnRspModifyPassword;
            callback.onRtnLoadStatus = KnTradeCallBack.OnRtnLoadStatus;
            callback.onRtnMonitorLine = KnTradeCallBack.OnRtnMonitorLine;
            callback.onRtnOrder = KnTradeCallBack.OnRtnOrder;
            callback.onRtnTrade = KnTradeCallBack.OnRtnTrade;
            callback.onRtnPositionTotal = KnTradeCallBack.OnRtnPositionTotal;
            callback.onRtnSubaccountFund = KnTradeCallBack.OnRtnSubaccountFund;
            callback.onRtnNotice = KnTradeCallBack.OnRtnNotice;
            callback.onRtnAccountInfo = KnTradeCallBack.OnRtnAccountInfo;
            callback.onRspSubAccountFund = KnTradeCallBack.OnRspSubAccountFund;
            callback.onRspOrderInsert = KnTradeCallBack.OnRspOrderInsert;
            callback.onRspOrderAction = KnTradeCallBack.OnRspOrderAction;
            callback.onRspExchangeRate = KnTradeCallBack.OnRspExchangeRate;
            callback.onRtnExchangeStatus = KnTradeCallBack.OnRspRtnExchangeStatus;
            callback.onRspAvailableOpenVolume = KnTradeCallBack.OnRspAvailableOpenVolume;
            // Stored before marshalling, so the delegates whose pointers go into unmanaged memory
            // remain referenced.
            tradeApiCallback = callback;
            // 将结构体转化为内存块，为了传递给C++做准备
            byte[] data = DorriVik.KnMemHelper.StructToBytes(callback, Marshal.SizeOf(callback));

            // The unmanaged block is allocated at the same marshalled size that was used when the
            // struct was converted to bytes.
            IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(callback));
            // Copies the whole byte array into the block, which is then handed to the native side.
            Marshal.Copy(data, 0, intPtr, data.Length);
            // 将交易回调指针传给C++
            SetMsgCallBack(intPtr);
        }
    }
}
