/*
 * Maps the eight trade-report values onto fixed form field names for the server's Trade endpoint.
 * CallJavaInterface fills them positionally, so the order of the Create arguments decides which
 * field each value lands in.
 */
using System.Collections.Generic;

public class Req20001 
{


	public Dictionary<string, string> Create(string OrderNo,string BillingNo,string TradeMoney,string TradeState,string TradeResult,string IMEI,string GUID,string Key)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("OrderNo", OrderNo);
		dic.Add("BillingNo", BillingNo);
		dic.Add("TradeMoney", TradeMoney);
		dic.Add("TradeState", TradeState);
		dic.Add("TradeResult", TradeResult);
		dic.Add("IMEI", IMEI);
		dic.Add("GUID",GUID);
		dic.Add("key", Key);

		return dic;
	}
}
