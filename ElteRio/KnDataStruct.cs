using System;

namespace ElteRio
{
    /// <summary> 转入黄金 </summary>
    public class IntoGold
    {
        public string SubAccountID; //账户   
        public string TimeStamp; // 时间戳
        public string Version; // 平台内部调用，填写2.0
        public string SignMsg; //所有参数按照字典排序之后全部加在一起md5校验
    }
    public class GoldField
    {
        /// <summary>
        /// Amounts are binary doubles, so values like 0.1 are not stored exactly; round them before
        /// comparing or turning them into text.
        /// </summary>
        public double WithdrawAmount; //预取金额
        public double AvailableFund; //可提资金
        public double MarginFund; //冻结保证金
        public string BaseCurrency; //币种
        public double ExecRate; //汇率
        public string RequestSequenceNo; //订单号
    }
    /// <summary> 提取黄金 </summary> 
    public class GoldParam
    {
        /// <summary> 银行名称 </summary>
        public string BankName;
        /// <summary> 开户行 </summary>
        public string Name;
        /// <summary> 银行账户 </summary>
        public string BankAccount;
        /// <summary> 账户 </summary>
        public string SubAccountID;
        /// <summary>
        /// Amount is text here, unlike the doubles in GoldField, so the caller decides its exact
        /// format.
        /// </summary>
        public string Amount;
        /// <summary> 方向 </summary>
        public bool Position;
        public string TimeStamp;
        public string Version;
        /// <summary>
        /// Under the sorted-MD5 rule stated on IntoGold.SignMsg, set this only after every other
        /// field; any later change leaves it stale.
        /// </summary>
        public string SignMsg;
    }

    /// <summary> 账户绑定银行请求 </summary> 
    public class AccountBanksParam
    {
        /// <summary> 账户 </summary>
        public string SubAccountID;
        public string TimeStamp;
        public string Version;
        public string SignMsg;
    }

    /// <summary> 账户绑定银行回复 </summary> 
    public class AccountBanksField
    {
        /// <summary> 银行名称 </summary>
        public string BankName { get; set; }
        /// <summary> 开户行 </summary>
        public string Name { get; set; }
        /// <summary> 银行账户 </summary>
        public string BankAccount { get; set; }
    }


    /// <summary> 银行列表搜索请求 </summary>
    public class AvailableBankParam
    {
        /// <summary>
        /// With no query fields, only TimeStamp and Version feed the signature under that rule.
        /// </summary>
        public string TimeStamp;
        public string Version;
        public string SignMsg;
    }

    /// <summary> 银行列表搜索回复 </summary> 
    public class AvaialeBankField
    {
        /// <summary> 银行名称 </summary>
        public string Name { get; set; }
    }


    /// <summary> 绑定银行请求 </summary>
    public class BindingBankParam
    {
        /// <summary> 银行名称 </summary>
        public string BankName;
        /// <summary> 开户行 </summary>
        public string Name;
        /// <summary> 银行账户 </summary>
        public string BankAccount;
        /// <summary> 账户 </summary>
        public string SubAccountID;
        /// <summary>
        /// Same trailer as the other requests: Version takes 2.0, and SignMsg is filled last.
        /// </summary>
        public string TimeStamp;
        public string Version;
        public string SignMsg;
    }



    /// <summary> 绑定银行回复 </summary>
    public class BindingBankRsp
    {
        /// <summary> 银行名称 </summary>
        public string BankName;
        /// <summary> 开户行 </summary>
        public string Name;
        /// <summary> 银行账户 </summary>
        public string BankAccount;
    }



    /// <summary> 账户解绑银行请求 </summary> 
    public class UnbundlingBankParam
    {
        /// <summary> 银行账户 </summary>
        public string BankAccount;
        /// <summary> 账户 </summary>
        public string SubAccountID;
        public string TimeStamp;
        public string Version;
        public string SignMsg;
    }


    /// <summary> 账户解绑银行回复 </summary> 
    public class UnbundlingBankData
    {
        /// <summary> 银行名称 </summary>
        public string BankName;
        /// <summary> 开户行 </summary>
        public string Name;
        /// <summary> 银行账户 </summary>
        public string BankAccount;
    }
}
