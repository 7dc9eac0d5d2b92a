/*
 * Receives the reply to the config-document request that ServerDataHandler.LoadData sends, and
 * chooses one bucket from it. OnSuccess takes the first JSON document of the returned storage
 * object and passes it to ParseConfigData. ParseConfigData reads the app name, collection and
 * date, plus the chosen bucket's document and Flurry IDs. It publishes the result through the
 * static ServerDataHandler.bucketDetail, which ServerDataHandler.Update polls to start the next
 * request. A failed request falls back to offline game data instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp;
using ServerData;

namespace AssemblyCSharp
{
    public class StorageResponse : App42CallBack
    {
        string result = string.Empty;
        public static float[] Speer_Speed;
        public static float[] Bomb_Speed;
        public static float[] FireBall_Speed;
        public static int[] Enemy;

        string random_ID = string.Empty;
        string bucket_ID = string.Empty;
        string doc_ID = string.Empty;
        string flurry_ID = string.Empty;
        string app_Name = string.Empty;
        string collection_Name = string.Empty;
        string updated_Date = string.Empty;
        public ServerDataHandler storagetest;
        Dictionary<string, object> bucketDictionaryForA;
        Dictionary<string, object> bucketDictionaryForB;

        /// <summary>
        /// Sets the shared loading stage to 2 before parsing; a reply that is not a Storage object
        /// only changes the stored result text.
        /// </summary>
        public void OnSuccess(System.Object obj)
        {
            ServerDataHandler.progressCounter = 2f;
            result = obj.ToString();
            if (obj is Storage)
            {
                Storage storage = (Storage)obj;
                IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList();
                ParseConfigData(jsonDocList[0].GetJsonDoc());
            }
        }

        /// <summary>
        /// Expects an object holding App_Name, Collection_Name, Updated_Date and a Config_Data list
        /// with at least one entry, each entry holding Bucket, Doc_ID and Flurry_ID.
        /// </summary>
        public void ParseConfigData(string jsonString)
        {

            var dictionary = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
            var configData = dictionary["Config_Data"] as List<object>;
            string[] buckets = new string[configData.Count];
            int count = 0;
            foreach (var bucket in configData)
            {
                var bucketDictionary = bucket as Dictionary<string, object>;
                buckets[count] = bucketDictionary["Bucket"].ToString();
                count++;
            }
            int index = 0;

            // Random.Range with integers excludes the upper bound, so any entry can be picked;
            // with energy off the last entry is used, for example index 2 of 3 buckets.
            if (Global.isEnergyEnabled)
            {
                index = Random.Range(0, configData.Count);
            }
            else
            {
                index = configData.Count - 1;
            }
            random_ID = buckets[Mathf.Abs(index)];
            
            app_Name = (string)dictionary["App_Name"];
            collection_Name = (string)dictionary["Collection_Name"];
            updated_Date = (string)dictionary["Updated_Date"];

            foreach (var bucket in configData)
            {
                var bucketDictionary = bucket as Dictionary<string, object>;

                // Entries are matched by bucket name, so if names repeat, the last matching entry
                // sets the IDs.
                if (bucketDictionary["Bucket"].ToString().Equals(random_ID))
                {                    
                    
                    bucket_ID = (string)bucketDictionary["Bucket"];
                    doc_ID = (string)bucketDictionary["Doc_ID"];
                    flurry_ID = (string)bucketDictionary["Flurry_ID"];

                    Global.flurryID = flurry_ID;
                }
            }
            ServerDataHandler.bucketDetail = new BucketDetail(app_Name, updated_Date, collection_Name, doc_ID, bucket_ID, flurry_ID);
        }



        public void OnException(System.Exception e)
        {
            ServerDataHandler.instance.CallLoadOfflineGameData();
            result = e.ToString();
        }

        public string getResult()
        {
            return result;
        }
    }
}
