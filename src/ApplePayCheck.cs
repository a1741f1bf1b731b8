/*
 * Declares an empty MonoBehaviour and two plain data classes shaped for JSON deserialization of a
 * purchase-receipt reply. ApplePayJsonData pairs an integer status with a receipt object whose
 * fields are all kept as strings, including millisecond timestamps and quantity.
 */
using Newtonsoft.Json;
using UnityEngine;
using PGDebug = PG.PGDebug;

public class ApplePayCheck : MonoBehaviour {
	
}


public class ApplePayResultJsonMemberData
{
	public string original_purchase_date_pst;
	public string purchase_date_ms;
	public string unique_identifier;
	public string original_transaction_id;
	public string bvrs;
	public string transaction_id;
	public string quantity;
	public string unique_vendor_identifier;
	public string item_id;
	public string product_id;
	public string purchase_date;
	public string original_purchase_date;
	public string purchase_date_pst;
	public string bid;
	public string original_purchase_date_ms;
}

public class ApplePayJsonData
{
	public ApplePayResultJsonMemberData receipt;
	public int status;

}
