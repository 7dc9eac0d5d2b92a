// Replacement of App42's storage service (com.shephertz.app42.paas.sdk.csharp.storage): FindDocumentById
// answers the JSON document shipped as a seed file, App42/documents/<dbName>/<collectionName>/<docId>.json
// next to the Stubs assembly (copied from stubs/App42/documents/). An unknown document answers OnException.
using System;
using System.Collections.Generic;
using System.IO;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class StorageService
	{
		public static string DocumentsRoot
		{
			get { return Path.Combine(AppContext.BaseDirectory, "App42", "documents"); }
		}

		public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
		{
			string path = Path.Combine(DocumentsRoot, dbName ?? "", collectionName ?? "", (docId ?? "") + ".json");
			if (!File.Exists(path)) {
				App42Log.Console("FindDocumentById " + dbName + "/" + collectionName + "/" + docId + ": not found");
				UnityEngine.Engine.NextFrame(() => callBack.OnException(new App42Exception("Document by Id '" + docId + "' does not exist.", 404, 2601)));
				return;
			}
			App42Log.Console("FindDocumentById " + dbName + "/" + collectionName + "/" + docId);
			Storage storage = new Storage(dbName, collectionName);
			storage.GetJsonDocList().Add(new Storage.JSONDocument(docId, File.ReadAllText(path)));
			// The back end answers on a later frame: the caller's code after the request runs first.
			UnityEngine.Engine.NextFrame(() => callBack.OnSuccess(storage));
		}
	}

	public class Storage
	{
		string dbName;
		string collectionName;
		IList<JSONDocument> jsonDocList = new List<JSONDocument>();

		public Storage(string dbName, string collectionName)
		{
			this.dbName = dbName;
			this.collectionName = collectionName;
		}

		public IList<JSONDocument> GetJsonDocList() { return jsonDocList; }

		public override string ToString()
		{
			return "Storage " + dbName + "/" + collectionName + " (" + jsonDocList.Count + " documents)";
		}

		public class JSONDocument
		{
			string docId;
			string jsonDoc;

			public JSONDocument(string docId, string jsonDoc)
			{
				this.docId = docId;
				this.jsonDoc = jsonDoc;
			}

			public string GetJsonDoc() { return jsonDoc; }
		}
	}
}
