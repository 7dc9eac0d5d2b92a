/*
 * Holds six strings describing a stored bucket: app name, update date, collection, document ID,
 * bucket ID and analytics ID. The date stays a string, and the constructor copies its arguments in
 * order without checks.
 */
namespace ServerData
{
	public class BucketDetail {
		
		public string appName;
		
		public string updatedDate;
		
		public string collectionName;
		
		public string documentID;
		
		public string bucketID;
		
		public string flurryID;
		
		public BucketDetail(string appName, string updatedDate, string collectionName, string documentID, string bucketID, string flurryID) {
			this.appName = appName;
			this.updatedDate = updatedDate;
			this.collectionName = collectionName;
			this.documentID = documentID;
			this.bucketID = bucketID;
			this.flurryID = flurryID;
		}
			
	}
}
