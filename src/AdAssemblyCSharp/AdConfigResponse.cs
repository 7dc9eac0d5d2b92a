/*
 * Receives the reply to an App42 storage request, caches the first JSON document it carries in a
 * text file under Application.persistentDataPath, and rebuilds the game's ad settings from that
 * file. OnSuccess passes the JSON to WriteAdDataIntoText, which overwrites the file and calls
 * ReadDataFromText. That method seeds the file from a bundled Resources asset when
 * ServerDataHandler reports it missing, reads it back and hands the text to ParseAdConfigData. The
 * parser writes only shared static state: limit fields on Global and six fixed slots of
 * AdManager.adNetworks. On failure OnException defers to ServerDataHandler, and getResult returns
 * the text of the latest outcome.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
namespace AdAssemblyCSharp
{
  /// <summary>
  /// Implements the App42 SDK callback, so the SDK calls OnSuccess or OnException once a request
  /// that was given this object completes. The instance keeps only the text of the latest outcome.
  /// Everything parsed goes into static fields of Global, AdManager and ServerDataHandler, so
  /// several instances share and overwrite the same settings.
  /// </summary>
  public class AdConfigResponse : App42CallBack
  {
    /// <summary>
    /// Text of the most recent outcome: response.ToString() after OnSuccess, the exception text
    /// after OnException, and the empty string until either has run.
    /// </summary>
    private string result = string.Empty;
    /// <summary>
    /// Needs no set-up, since no parsed data is stored on the instance.
    /// </summary>
    public AdConfigResponse ()
    {
    }
    /// <summary>
    /// Entry point for a successful request. Only a Storage response takes the cache-and-parse
    /// path. Any other response type updates result and leaves the file, the ad settings and the
    /// saved date untouched.
    /// </summary>
    public void OnSuccess (object response)
    {
      // Recorded before the type check, so getResult reports every reply, including those that are
      // not Storage.
      result = response.ToString ();
      // The is test guards the cast on the next line; without it a response of another type would
      // make the cast throw InvalidCastException.
      if (response is Storage) {
        Storage storage = (Storage)response;
        // The documents come back as a list, and nothing here checks how many there are.
        IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
        // Only the first document is used; any further ones are ignored. With an empty list, index
        // 0 throws ArgumentOutOfRangeException before anything is written or the date saved.
        // WriteAdDataIntoText runs the write, the read-back and the parse synchronously, so
        // parsing has finished by the time the next line runs.
        WriteAdDataIntoText (jsonDocList [0].GetJsonDoc ());
        // The next fetch of the set-up comes a day after this one.
        ServerDataHandler.savedDate = DateTime.Now;
        // ReadDataFromText catches and logs read and parse errors, so these two date lines still
        // run when the new JSON failed to apply. An IO error while writing in WriteAdDataIntoText
        // is not caught; it leaves OnSuccess and skips both of them.
        ServerDataHandler.SaveDay ();
      }
    }
    /// <summary>
    /// Replaces the cache file with fileData followed by a line terminator, then immediately calls
    /// ReadDataFromText. The settings are therefore parsed from what is read back from disk, not
    /// from the string in memory. Errors while opening or writing the file are not caught here and
    /// reach the caller.
    /// </summary>
    public void WriteAdDataIntoText (string fileData)
    {
      // Opening a StreamWriter on a path truncates any existing file instead of appending, so the
      // cache only ever holds the latest document. The same path expression appears in three
      // places in this class; renaming the file means changing each one, plus the names passed to
      // IsFileExists and Resources.Load.
      StreamWriter writer = new StreamWriter (Application.persistentDataPath + "/ServerDataForAd" + ".txt");
      writer.WriteLine (fileData);
      // Close flushes the buffered text to disk and releases the handle. Without it, the read that
      // follows might find the file empty or only partly written.
      writer.Close ();
      // Reading back right after the write keeps one parse path for both the downloaded and the
      // bundled set-up.
      ReadDataFromText ();
    }
    /// <summary>
    /// Applies whatever set-up is cached, and can be called on its own without a fresh download. If
    /// ServerDataHandler.instance.IsFileExists reports no cache, the bundled text asset is first
    /// copied to the persistent path, so a first run still has settings to parse. Read and parse
    /// errors are logged to the Unity console and swallowed.
    /// </summary>
    public void ReadDataFromText ()
    {
      // The check goes through the shared ServerDataHandler instance, which must already exist
      // when this runs, or the access throws NullReferenceException.
      if (ServerDataHandler.instance.IsFileExists ("ServerDataForAd") == false) {
        // Resources.Load takes a path relative to a Resources folder, without the file extension.
        // The as cast gives null if no asset of that name exists or if it is not a TextAsset.
        TextAsset textAsset = (Resources.Load ("ServerDataForAd") as TextAsset);
        if (textAsset == null) {
          textAsset = (Resources.Load ("ServerDataForAd") as TextAsset);
        }
        // Seeds the persistent file with the bundled text, so the reader below has one place to
        // read from whatever the source. This write sits outside the try, so its exceptions
        // propagate to the caller.
        StreamWriter writer = new StreamWriter (Application.persistentDataPath + "/ServerDataForAd" + ".txt");
        // The asset's whole text goes out in one WriteLine call, which adds a trailing line
        // terminator just like the downloaded copy gets.
        writer.WriteLine (textAsset.text);
        writer.Close ();
      }
      // Reading and parsing share one try block, so a malformed or incomplete document is logged
      // and dropped instead of stopping the caller. Any settings ParseAdConfigData had already
      // written before it threw stay in place.
      try {
        // Reads the same path the writers above use, whether it was just filled from the download
        // or from the bundled asset.
        StreamReader reader = new StreamReader (Application.persistentDataPath + "/ServerDataForAd" + ".txt");
        string data = reader.ReadToEnd ();
        reader.Close ();
        // Once this call starts, any exception jumps to the catch below and skips the
        // progressCounter line.
        ParseAdConfigData (data);
        // Reached only when the read and the entire parse completed without throwing; after a
        // failure progressCounter keeps its earlier value.
        ServerDataHandler.progressCounter = 10.0f;
      } catch (Exception ex) {
        // The exception is only logged, not rethrown, so OnSuccess carries on and still saves the
        // date.
        Debug.Log ("Error: " + ex);
      }
    }
    /// <summary>
    /// Maps the deserialized JSON onto static settings. The root must be a JSON object holding all
    /// seven keys inmobi, admob, pokkt, seventynine, vmax, zapr and adlimit, though any of them may
    /// be null. The six network keys hold arrays of network objects, and adlimit holds an array of
    /// limit objects. Sections are applied in a fixed order: limits first, then zapr, inmobi, vmax,
    /// admob, pokkt and seventynine, each network going to its own fixed slot of
    /// AdManager.adNetworks. The first exception stops the method and leaves the sections before it
    /// applied.
    /// </summary>
    public void ParseAdConfigData (string jsonString)
    {
      // MiniJSON returns a Dictionary<string,object> only for a JSON object root. For an array or
      // scalar root the as cast leaves config null, and the first lookup below throws;
      // ReadDataFromText then catches that.
      Dictionary<string,object> config = Json.Deserialize (jsonString) as Dictionary<string, object>;
      // Each list starts empty, so a section whose value is JSON null stays an empty list and its
      // loop does nothing.
      List<object> inmobiList = new List<object> ();
      List<object> admobList = new List<object> ();
      List<object> pokktList = new List<object> ();
      List<object> seventynineList = new List<object> ();
      List<object> vmaxList = new List<object> ();
      List<object> zaprList = new List<object> ();
      List<object> adLimitList = new List<object> ();
      // The Dictionary indexer throws KeyNotFoundException for an absent key, so all seven keys
      // must be present. These lookups all come before any assignment, so a missing key aborts the
      // parse with no setting changed.
      if (config ["inmobi"] != null) {
        // A present value that is not a JSON array makes the as cast return null, and the matching
        // foreach later throws NullReferenceException. For example, "inmobi": {} passes the null
        // check but fails in its loop.
        inmobiList = config ["inmobi"] as List<object>;
      }
      if (config ["admob"] != null) {
        admobList = config ["admob"] as List<object>;
      }
      if (config ["pokkt"] != null) {
        pokktList = config ["pokkt"] as List<object>;
      }
      if (config ["seventynine"] != null) {
        seventynineList = config ["seventynine"] as List<object>;
      }
      if (config ["vmax"] != null) {
        vmaxList = config ["vmax"] as List<object>;
      }
      if (config ["zapr"] != null) {
        zaprList = config ["zapr"] as List<object>;
      }
      if (config ["adlimit"] != null) {
        adLimitList = config ["adlimit"] as List<object>;
      }
      // Keys inside each limit object are matched exactly and case-sensitively, and unknown keys
      // are skipped. An absent key leaves the matching Global value as it was rather than
      // resetting it. When the array holds several objects, later ones overwrite earlier ones key
      // by key.
      if (config ["adlimit"] != null) {
        // An empty adlimit array is allowed and changes no limit.
        foreach (object limitItem in adLimitList) {
          // Every array element must be a JSON object; any other element becomes null here and the
          // inner foreach throws.
          Dictionary<string,object> limitData = limitItem as  Dictionary<string,object>;
          foreach (KeyValuePair<string,object> limitEntry in limitData) {
            switch (limitEntry.Key) {
            case "uppercap":
              {
                if (limitEntry.Value != null) {
                  // A whole number such as 3 turns into the text "3" through ToString, which
                  // int.Parse accepts, and a quoted "3" works the same way. A fractional 2.5 gives
                  // "2.5" and throws FormatException, and a number beyond the int range throws
                  // OverflowException; either one ends the whole parse. A null value is skipped
                  // and keeps the earlier cap.
                  Global.incentiveVideoCap = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            case "percent":
              {
                if (limitEntry.Value != null) {
                  // Stored as given with no range check, so a value of 150 is kept as 150.
                  Global.percentToCheckHighScore = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            case "slot1":
              {
                if (limitEntry.Value != null) {
                  // Stored unchecked; zero or negative values are kept as they are.
                  Global.interstitialShowOnAttemptNumberSlot1 = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            case "slot2":
              {
                if (limitEntry.Value != null) {
                  // slot2 follows the same parse and null rule as slot1 and writes its own Global
                  // field.
                  Global.interstitialShowOnAttemptNumberSlot2 = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            // The key for the third slot is matched exactly as written here, so a document that
            // spells it any other way leaves interstitialShowOnAttemptNumberSlot3 unchanged.
            case "slo3":
              {
                if (limitEntry.Value != null) {
                  Global.interstitialShowOnAttemptNumberSlot3 = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            case "attemptvalueslot1":
              {
                if (limitEntry.Value != null) {
                  // attemptvalueslot1 and attemptvalueslot2 are read independently of the slot
                  // keys above, so setting one group does not change the other.
                  Global.attemptValueForSlot1 = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            case "attemptvalueslot2":
              {
                if (limitEntry.Value != null) {
                  // This is the last limit key handled; any further key in the object falls
                  // through the switch with no effect.
                  Global.attemptValueForSlot2 = int.Parse (limitEntry.Value.ToString ());
                }
                break;
              }
            }
          }
        }
      }
      // Each object in the zapr array is parsed into locals that start from fixed defaults. A key
      // left out of the JSON therefore gives that default for this network, instead of keeping
      // what its slot held before. The five network sections that follow repeat this parse with
      // identical keys and defaults, differing only in source list and target slot.
      if (config ["zapr"] != null) {
        foreach (object networkItem in zaprList) {
          // These locals are declared inside the loop, so each zapr entry starts over from the
          // defaults and nothing carries over from a previous entry.
          string name = string.Empty;
          bool enable = false;
          string interstitialPropertyId = string.Empty;
          string interstitialPlacementId = string.Empty;
          string incentVideoPropertyId = string.Empty;
          string incentVideoPlacementId = string.Empty;
          string videoPropertyId = string.Empty;
          string videoPlacementId = string.Empty;
          string bannerPropertyId = string.Empty;
          string bannerPlacementId = string.Empty;
          bool interstitialEnable = false;
          bool incentVideoEnable = false;
          bool bannerEnable = false;
          bool videoEnable = false;
          // A priority of 100 is used whenever a unit list gives none. For example, an intertitial
          // array whose units carry only propertyID leaves interstitialPriority at 100.
          int interstitialPriority = 100;
          int incentVideoPriority = 100;
          int videoPriority = 100;
          int bannerPriority = 100;
          // A network entry that is not a JSON object becomes null and makes the following foreach
          // throw.
          Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
          // Each key writes its own locals, so the order in which the dictionary yields its
          // entries does not affect the result; unknown keys are ignored.
          foreach (KeyValuePair<string,object> entry in networkData) {
            switch (entry.Key) {
            case "name":
              {
                if (entry.Value != null) {
                  // A name that is not a string is still accepted through ToString, so 7 becomes
                  // "7" and true becomes "True".
                  name = entry.Value.ToString ();
                }
                break;
              }
            case "enable":
              {
                if (entry.Value != null) {
                  // Convert.ToBoolean on a string accepts only "true" or "false", in any letter
                  // case and ignoring surrounding white space. A JSON true arrives as a bool whose
                  // ToString is "True" and parses. A JSON 1 gives "1" and throws FormatException,
                  // ending the whole parse.
                  enable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "interstitialEnable":
              {
                if (entry.Value != null) {
                  // The four per-type flags are parsed independently of enable; nothing here turns
                  // them off when enable is false.
                  interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "incentVideoEnable":
              {
                if (entry.Value != null) {
                  incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "videoEnable":
              {
                if (entry.Value != null) {
                  videoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "bannerEnable":
              {
                if (entry.Value != null) {
                  // bannerEnable is passed before videoEnable in the AdNetworks call below even
                  // though it is parsed after it here; the parse order has no effect on the
                  // result.
                  bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "intertitial":
              {
                // The unit list is fetched again by key, which yields the same object as
                // entry.Value. Unlike the scalar keys there is no null check, so "intertitial":
                // null makes the cast give null and the foreach throw. The key is matched exactly
                // as spelled here.
                List<object> interstitialList = networkData ["intertitial"] as List<object>;
                // Several unit objects are allowed, but each field keeps the last non-null value
                // seen. For example, [{"priority":2},{"priority":7}] leaves interstitialPriority
                // at 7, so only one interstitial unit per network reaches AdNetworks.
                foreach (object unitItem in interstitialList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    // Only propertyID, priority and placementID are read from a unit. Other keys
                    // are ignored, and a null value keeps the previous value or the default.
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          // Same int.Parse rules as the limit values: 3 gives 3, while 3.5 throws
                          // FormatException.
                          interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          // Placement and property ids are kept as text, so a numeric id such as
                          // 12345 becomes "12345".
                          interstitialPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "incentvideo":
              {
                // The incentvideo key, all in lower case, is parsed exactly like the interstitial
                // list but fills the incentVideo locals. Its list value has no null check either.
                List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
                foreach (object unitItem in incentVideoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          // An incentvideo priority of 1 replaces the default 100 for this network
                          // only; the interstitial priority stays independent of it.
                          incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "video":
              {
                // The video locals are separate from the incentVideo ones, so a network can carry
                // different ids and priorities for the two.
                List<object> videoList = networkData ["video"] as List<object>;
                foreach (object unitItem in videoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          videoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          videoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          videoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "banner":
              {
                // Banner units follow the same pattern; a banner array without placementID leaves
                // bannerPlacementId as the empty string.
                List<object> bannerList = networkData ["banner"] as List<object>;
                foreach (object unitItem in bannerList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          bannerPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            }
          }
          // zapr is stored in slot 5, so AdManager.adNetworks must already have room for index 5.
          // Every element of the zapr array writes this same slot, so with two zapr objects only
          // the second survives, and an empty array leaves the slot as it was. The string ids go
          // interstitial, incentVideo, video, banner; the enable flags go interstitial,
          // incentVideo, banner, video; the priorities go interstitial, incentVideo, video,
          // banner. Keep that order when editing the call.
          AdManager.adNetworks [5] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
        }
      }
      // inmobi entries use the same keys, defaults and parse rules as zapr and are stored in slot
      // 0.
      if (config ["inmobi"] != null) {
        foreach (object networkItem in inmobiList) {
          string name = string.Empty;
          bool enable = false;
          string interstitialPropertyId = string.Empty;
          string interstitialPlacementId = string.Empty;
          string incentVideoPropertyId = string.Empty;
          string incentVideoPlacementId = string.Empty;
          string videoPropertyId = string.Empty;
          string videoPlacementId = string.Empty;
          string bannerPropertyId = string.Empty;
          string bannerPlacementId = string.Empty;
          bool interstitialEnable = false;
          bool incentVideoEnable = false;
          bool bannerEnable = false;
          bool videoEnable = false;
          int interstitialPriority = 100;
          int incentVideoPriority = 100;
          int videoPriority = 100;
          int bannerPriority = 100;
          // Same shape check as for zapr: a non-object entry throws in the next foreach.
          Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
          foreach (KeyValuePair<string,object> entry in networkData) {
            switch (entry.Key) {
            case "name":
              {
                if (entry.Value != null) {
                  // The name comes from the JSON and is not checked against the section key, so an
                  // inmobi entry can carry any name into slot 0.
                  name = entry.Value.ToString ();
                }
                break;
              }
            case "enable":
              {
                if (entry.Value != null) {
                  // A missing enable key leaves the network at its default of false.
                  enable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "interstitialEnable":
              {
                if (entry.Value != null) {
                  interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "incentVideoEnable":
              {
                if (entry.Value != null) {
                  incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "videoEnable":
              {
                if (entry.Value != null) {
                  videoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "bannerEnable":
              {
                if (entry.Value != null) {
                  bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "intertitial":
              {
                // As in the zapr section, a null intertitial value makes this foreach throw and
                // stops the parse, leaving zapr and the limits already applied.
                List<object> interstitialList = networkData ["intertitial"] as List<object>;
                foreach (object unitItem in interstitialList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          // Priorities are parsed per ad type, so inmobi can end with
                          // interstitialPriority 1 and bannerPriority 100 when its banner units
                          // give none.
                          interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "incentvideo":
              {
                List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
                foreach (object unitItem in incentVideoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "video":
              {
                List<object> videoList = networkData ["video"] as List<object>;
                foreach (object unitItem in videoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          videoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          videoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          videoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "banner":
              {
                List<object> bannerList = networkData ["banner"] as List<object>;
                // Several banner unit objects follow the same last-wins rule as the other unit
                // lists.
                foreach (object unitItem in bannerList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          bannerPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            }
          }
          // Slot 0 holds inmobi. Like slot 5, it is overwritten by each entry in turn, and the
          // last entry wins.
          AdManager.adNetworks [0] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
        }
      }
      // Unlike the other network sections, vmax has no null check around its loop. A JSON null
      // still works, because vmaxList then keeps its empty default and the loop runs zero times.
      foreach (object networkItem in vmaxList) {
        string name = string.Empty;
        bool enable = false;
        string interstitialPropertyId = string.Empty;
        string interstitialPlacementId = string.Empty;
        string incentVideoPropertyId = string.Empty;
        string incentVideoPlacementId = string.Empty;
        string videoPropertyId = string.Empty;
        string videoPlacementId = string.Empty;
        string bannerPropertyId = string.Empty;
        string bannerPlacementId = string.Empty;
        bool interstitialEnable = false;
        bool incentVideoEnable = false;
        bool bannerEnable = false;
        bool videoEnable = false;
        int interstitialPriority = 100;
        int incentVideoPriority = 100;
        int videoPriority = 100;
        int bannerPriority = 100;
        Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
        // The vmax dispatch matches the guarded sections; only the outer null check differs.
        foreach (KeyValuePair<string,object> entry in networkData) {
          switch (entry.Key) {
          case "name":
            {
              if (entry.Value != null) {
                name = entry.Value.ToString ();
              }
              break;
            }
          case "enable":
            {
              if (entry.Value != null) {
                enable = Convert.ToBoolean (entry.Value.ToString ());
              }
              break;
            }
          case "interstitialEnable":
            {
              if (entry.Value != null) {
                interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
              }
              break;
            }
          case "incentVideoEnable":
            {
              if (entry.Value != null) {
                incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
              }
              break;
            }
          case "videoEnable":
            {
              if (entry.Value != null) {
                videoEnable = Convert.ToBoolean (entry.Value.ToString ());
              }
              break;
            }
          case "bannerEnable":
            {
              if (entry.Value != null) {
                bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
              }
              break;
            }
          case "intertitial":
            {
              // A null intertitial value throws here exactly as in the other sections, because
              // vmaxList's empty default does not cover the nested lists.
              List<object> interstitialList = networkData ["intertitial"] as List<object>;
              foreach (object unitItem in interstitialList) {
                Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                foreach (KeyValuePair<string,object> unitEntry in unitData) {
                  switch (unitEntry.Key) {
                  case "propertyID":
                    {
                      if (unitEntry.Value != null) {
                        interstitialPropertyId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  case "priority":
                    {
                      if (unitEntry.Value != null) {
                        interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                      }
                      break;
                    }
                  case "placementID":
                    {
                      if (unitEntry.Value != null) {
                        interstitialPlacementId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  }
                }
              }
              break;
            }
          case "incentvideo":
            {
              List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
              foreach (object unitItem in incentVideoList) {
                Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                foreach (KeyValuePair<string,object> unitEntry in unitData) {
                  switch (unitEntry.Key) {
                  case "propertyID":
                    {
                      if (unitEntry.Value != null) {
                        incentVideoPropertyId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  case "priority":
                    {
                      if (unitEntry.Value != null) {
                        incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                      }
                      break;
                    }
                  case "placementID":
                    {
                      if (unitEntry.Value != null) {
                        incentVideoPlacementId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  }
                }
              }
              break;
            }
          case "video":
            {
              List<object> videoList = networkData ["video"] as List<object>;
              foreach (object unitItem in videoList) {
                Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                foreach (KeyValuePair<string,object> unitEntry in unitData) {
                  switch (unitEntry.Key) {
                  case "propertyID":
                    {
                      if (unitEntry.Value != null) {
                        videoPropertyId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  case "priority":
                    {
                      if (unitEntry.Value != null) {
                        videoPriority = int.Parse (unitEntry.Value.ToString ());
                      }
                      break;
                    }
                  case "placementID":
                    {
                      if (unitEntry.Value != null) {
                        videoPlacementId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  }
                }
              }
              break;
            }
          case "banner":
            {
              List<object> bannerList = networkData ["banner"] as List<object>;
              foreach (object unitItem in bannerList) {
                Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                foreach (KeyValuePair<string,object> unitEntry in unitData) {
                  switch (unitEntry.Key) {
                  case "propertyID":
                    {
                      if (unitEntry.Value != null) {
                        bannerPropertyId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  case "priority":
                    {
                      if (unitEntry.Value != null) {
                        bannerPriority = int.Parse (unitEntry.Value.ToString ());
                      }
                      break;
                    }
                  case "placementID":
                    {
                      if (unitEntry.Value != null) {
                        bannerPlacementId = unitEntry.Value.ToString ();
                      }
                      break;
                    }
                  }
                }
              }
              break;
            }
          }
        }
        // vmax goes to slot 4, after slots 5 and 0. If a later section throws, slots 5, 0 and 4
        // keep their new values while slots 1, 2 and 3 keep their old ones.
        AdManager.adNetworks [4] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
      }
      // admob entries are parsed the same way and stored in slot 1.
      if (config ["admob"] != null) {
        foreach (object networkItem in admobList) {
          string name = string.Empty;
          bool enable = false;
          string interstitialPropertyId = string.Empty;
          string interstitialPlacementId = string.Empty;
          string incentVideoPropertyId = string.Empty;
          string incentVideoPlacementId = string.Empty;
          string videoPropertyId = string.Empty;
          string videoPlacementId = string.Empty;
          string bannerPropertyId = string.Empty;
          string bannerPlacementId = string.Empty;
          bool interstitialEnable = false;
          bool incentVideoEnable = false;
          bool bannerEnable = false;
          bool videoEnable = false;
          int interstitialPriority = 100;
          int incentVideoPriority = 100;
          int videoPriority = 100;
          int bannerPriority = 100;
          Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
          foreach (KeyValuePair<string,object> entry in networkData) {
            switch (entry.Key) {
            case "name":
              {
                if (entry.Value != null) {
                  name = entry.Value.ToString ();
                }
                break;
              }
            case "enable":
              {
                if (entry.Value != null) {
                  // enable is passed second to AdNetworks, separate from the four per-type flags
                  // parsed below it.
                  enable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "interstitialEnable":
              {
                if (entry.Value != null) {
                  interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "incentVideoEnable":
              {
                if (entry.Value != null) {
                  incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "videoEnable":
              {
                if (entry.Value != null) {
                  videoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "bannerEnable":
              {
                if (entry.Value != null) {
                  bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "intertitial":
              {
                List<object> interstitialList = networkData ["intertitial"] as List<object>;
                foreach (object unitItem in interstitialList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          // As elsewhere, a null placementID keeps the previous value, so an
                          // earlier unit's id can survive into the result.
                          interstitialPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "incentvideo":
              {
                List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
                foreach (object unitItem in incentVideoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "video":
              {
                List<object> videoList = networkData ["video"] as List<object>;
                foreach (object unitItem in videoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          videoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          videoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          videoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "banner":
              {
                List<object> bannerList = networkData ["banner"] as List<object>;
                foreach (object unitItem in bannerList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          bannerPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            }
          }
          // Slot 1 receives the last admob entry.
          AdManager.adNetworks [1] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
        }
      }
      // pokkt entries are parsed the same way and stored in slot 2.
      if (config ["pokkt"] != null) {
        foreach (object networkItem in pokktList) {
          string name = string.Empty;
          bool enable = false;
          string interstitialPropertyId = string.Empty;
          string interstitialPlacementId = string.Empty;
          string incentVideoPropertyId = string.Empty;
          string incentVideoPlacementId = string.Empty;
          string videoPropertyId = string.Empty;
          string videoPlacementId = string.Empty;
          string bannerPropertyId = string.Empty;
          string bannerPlacementId = string.Empty;
          bool interstitialEnable = false;
          bool incentVideoEnable = false;
          bool bannerEnable = false;
          bool videoEnable = false;
          int interstitialPriority = 100;
          int incentVideoPriority = 100;
          int videoPriority = 100;
          int bannerPriority = 100;
          Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
          foreach (KeyValuePair<string,object> entry in networkData) {
            switch (entry.Key) {
            case "name":
              {
                if (entry.Value != null) {
                  name = entry.Value.ToString ();
                }
                break;
              }
            case "enable":
              {
                if (entry.Value != null) {
                  enable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "interstitialEnable":
              {
                if (entry.Value != null) {
                  interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "incentVideoEnable":
              {
                if (entry.Value != null) {
                  incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "videoEnable":
              {
                if (entry.Value != null) {
                  videoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "bannerEnable":
              {
                if (entry.Value != null) {
                  bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "intertitial":
              {
                List<object> interstitialList = networkData ["intertitial"] as List<object>;
                foreach (object unitItem in interstitialList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          // A priority outside the int range, such as 3000000000, throws
                          // OverflowException here. That stops the parse before this pokkt entry
                          // is stored and before seventynine is read.
                          interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "incentvideo":
              {
                List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
                foreach (object unitItem in incentVideoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "video":
              {
                List<object> videoList = networkData ["video"] as List<object>;
                foreach (object unitItem in videoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          videoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          videoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          videoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "banner":
              {
                List<object> bannerList = networkData ["banner"] as List<object>;
                foreach (object unitItem in bannerList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          bannerPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            }
          }
          // Slot 2 receives the last pokkt entry.
          AdManager.adNetworks [2] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
        }
      }
      // seventynine entries are parsed the same way and stored in slot 3; this is the last section
      // applied.
      if (config ["seventynine"] != null) {
        foreach (object networkItem in seventynineList) {
          string name = string.Empty;
          bool enable = false;
          string interstitialPropertyId = string.Empty;
          string interstitialPlacementId = string.Empty;
          string incentVideoPropertyId = string.Empty;
          string incentVideoPlacementId = string.Empty;
          string videoPropertyId = string.Empty;
          string videoPlacementId = string.Empty;
          string bannerPropertyId = string.Empty;
          string bannerPlacementId = string.Empty;
          bool interstitialEnable = false;
          bool incentVideoEnable = false;
          bool bannerEnable = false;
          bool videoEnable = false;
          int interstitialPriority = 100;
          int incentVideoPriority = 100;
          int videoPriority = 100;
          int bannerPriority = 100;
          Dictionary<string,object> networkData = networkItem as  Dictionary<string,object>;
          foreach (KeyValuePair<string,object> entry in networkData) {
            switch (entry.Key) {
            case "name":
              {
                if (entry.Value != null) {
                  name = entry.Value.ToString ();
                }
                break;
              }
            case "enable":
              {
                if (entry.Value != null) {
                  enable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "interstitialEnable":
              {
                if (entry.Value != null) {
                  interstitialEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "incentVideoEnable":
              {
                if (entry.Value != null) {
                  incentVideoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "videoEnable":
              {
                if (entry.Value != null) {
                  videoEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "bannerEnable":
              {
                if (entry.Value != null) {
                  bannerEnable = Convert.ToBoolean (entry.Value.ToString ());
                }
                break;
              }
            case "intertitial":
              {
                // As in each section, the values under intertitial, incentvideo, video and banner
                // must be arrays of objects. Any other shape throws and ends the parse with this
                // entry not stored.
                List<object> interstitialList = networkData ["intertitial"] as List<object>;
                foreach (object unitItem in interstitialList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          interstitialPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "incentvideo":
              {
                List<object> incentVideoList = networkData ["incentvideo"] as List<object>;
                foreach (object unitItem in incentVideoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          incentVideoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "video":
              {
                List<object> videoList = networkData ["video"] as List<object>;
                foreach (object unitItem in videoList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          videoPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          videoPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          videoPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            case "banner":
              {
                List<object> bannerList = networkData ["banner"] as List<object>;
                foreach (object unitItem in bannerList) {
                  Dictionary<string,object> unitData = unitItem as  Dictionary<string,object>;
                  foreach (KeyValuePair<string,object> unitEntry in unitData) {
                    switch (unitEntry.Key) {
                    case "propertyID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPropertyId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    case "priority":
                      {
                        if (unitEntry.Value != null) {
                          bannerPriority = int.Parse (unitEntry.Value.ToString ());
                        }
                        break;
                      }
                    case "placementID":
                      {
                        if (unitEntry.Value != null) {
                          bannerPlacementId = unitEntry.Value.ToString ();
                        }
                        break;
                      }
                    }
                  }
                }
                break;
              }
            }
          }
          // Once this slot is written the parse is complete, and ReadDataFromText goes on to set
          // progressCounter.
          AdManager.adNetworks [3] = new AdNetworks (name, enable, interstitialPropertyId, interstitialPlacementId, incentVideoPropertyId, incentVideoPlacementId, videoPropertyId, videoPlacementId, bannerPropertyId, bannerPlacementId, interstitialEnable, incentVideoEnable, bannerEnable, videoEnable, interstitialPriority, incentVideoPriority, videoPriority, bannerPriority);
        }
      }
    }
    /// <summary>
    /// Called by the SDK when the request fails. It stores the error text and then asks the shared
    /// ServerDataHandler instance to run CallLoadOfflineAdConfig. Unlike OnSuccess, it does not
    /// write the cache file, change savedDate or call SaveDay.
    /// </summary>
    public void OnException (Exception e)
    {
      // Stored first, so getResult shows the failure even if the call on the next line throws.
      this.result = e.ToString ();
      ServerDataHandler.instance.CallLoadOfflineAdConfig ();
    }
    /// <summary>
    /// Returns result as last set. It does not wait for a callback, so it returns the empty string
    /// if neither callback has run yet.
    /// </summary>
    public string getResult ()
    {
      return result;
    }
  }
}
