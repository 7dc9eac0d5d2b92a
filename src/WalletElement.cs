/*
 * Thin Unity wrapper around the Android WalletElementPlugin Java object. The constructor creates
 * that object with the element name, and each method forwards to the Java method of the same name.
 */
using UnityEngine;


public class WalletElement : MonoBehaviour {
	
	private AndroidJavaObject aObj;
	private string walletElement;
	/// <summary>
	/// Needs the Android Java runtime; the name passed here is also kept in a field.
	/// </summary>
	public  WalletElement(string walletElement)
	{
		aObj=new AndroidJavaObject("com.vmax.unity.plugin.android.WalletElementPlugin",walletElement);
		this.walletElement=walletElement;
	}

	public  void setWalletListener()
	{
		aObj.Call("setWalletListener");
	}
	public  void setCallbackHandlerName(string callbackHandlerName)
	{
		aObj.Call("setCallbackHandlerName",callbackHandlerName);
	}
	public void getTotalVirtualCurrency()
	{
		aObj.Call("getTotalVirtualCurrency");
	}
	public void awardVirtualCurrency(string currency)
	{
		aObj.Call("awardVirtualCurrency",currency);
	}
	public void spendVirtualCurrency(string currency)
	{
		aObj.Call("spendVirtualCurrency",currency);
	}
	public void setCurrencyIcon(string drawableIconName)
	{
		aObj.Call("setCurrencyIcon",drawableIconName);
	}
}
