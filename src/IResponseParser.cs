/*
 * Declares one callback that takes a plugin, a native ad and a response string.
 */
using UnityEngine;

public interface IResponseParser {
	void OnResponseParse(VMAXPlugin adref, VmaxNativeAd nativeAd, string response);
}
