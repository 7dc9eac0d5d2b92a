/*
 * Holds the settings for one ad network. These are its name and on/off switch, and for each of
 * four ad formats (interstitial, incentivized video, video and banner) a property id, a placement
 * id, a support flag and a priority rank, plus an availability flag per format. Marked
 * Serializable so that Unity can store it inside other objects' fields.
 */
using UnityEngine;
using System;

[Serializable]
public class AdNetworks
{
	public string networkName;
	public bool isEnabled;

	/// <summary>
	/// The ids are stored exactly as given and are not checked; each format's id pair goes with
	/// that format's support flag and priority rank below.
	/// </summary>
	public string propertyIDInterstial;
	public string placementIDInterstial;

	public string propertyIDIncentVideo;
	public string placementIDIncentVideo;

	public string propertyIDVideo;
	public string placementIDVideo;

	public string propertyIDBanner;
	public string placementIDBanner;

	public bool isInterstial;
	public bool isIncentVideo;
	public bool isBanner;
	public bool isVideo;

	/// <summary>
	/// There is one rank per format, each kept separately, so a network can rank differently for
	/// banners than for interstitials.
	/// </summary>
	public int priorityRankForInterstial;
	public int priorityRankForIncentVideo;
	public int priorityRankForVideo;
	public int priorityRankForBanner;

	/// <summary>
	/// The four availability flags are not constructor parameters, so a new instance starts with
	/// all of them false; they are separate from the per-format support flags the constructor sets.
	/// </summary>
	public bool isInterstialAvailable;
	public bool isIncentVideoAvailable;
	public bool isBannerAvailable;
	public bool isVideoAvailable;

	/// <summary>
	/// Copies each of the 18 arguments into the field of the same name, in the same order as the
	/// field declarations.
	/// </summary>
	public AdNetworks(string networkName, 
	                  bool isEnabled, 
	                  string propertyIDInterstial, 
	                  string placementIDInterstial, 
	                  string propertyIDIncentVideo, 
	                  string placementIDIncentVideo, 
	                  string propertyIDVideo, 
	                  string placementIDVideo, 
	                  string propertyIDBanner, 
	                  string placementIDBanner, 
	                  bool isInterstial, 
	                  bool isIncentVideo, 
	                  bool isBanner,
	                  bool isVideo,
	                  int priorityRankForInterstial,
	                  int priorityRankForIncentVideo,
	                  int priorityRankForVideo,
	                  int priorityRankForBanner){
		this.networkName = networkName;
		this.isEnabled = isEnabled;
		this.propertyIDInterstial = propertyIDInterstial;
		this.placementIDInterstial = placementIDInterstial;
		this.propertyIDIncentVideo = propertyIDIncentVideo;
		this.placementIDIncentVideo = placementIDIncentVideo;
		this.propertyIDVideo = propertyIDVideo;
		this.placementIDVideo = placementIDVideo;
		this.propertyIDBanner = propertyIDBanner;
		this.placementIDBanner = placementIDBanner;
		this.isInterstial = isInterstial;
		this.isIncentVideo = isIncentVideo;
		this.isBanner = isBanner;
		this.isVideo = isVideo;	
		this.priorityRankForInterstial = priorityRankForInterstial;
		this.priorityRankForIncentVideo = priorityRankForIncentVideo;
		this.priorityRankForVideo = priorityRankForVideo;
		this.priorityRankForBanner = priorityRankForBanner;
	}
}
