using UnityEngine;
using System;
using System.IO;
using Amazon.KinesisFirehose;
using Amazon.KinesisFirehose.Model;
using Amazon;
using LitJson;
using System.Globalization;
using System.Threading;
using Parse;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
public class AnalyticsManager : MonoBehaviour
{
	public static String identityPoolID;
	public string poolid;

	public static string regionEndPoint = "us-east-1";
	public static string streamname = "skatertest";
	public static string AWSDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
	public static RegionEndpoint _regionEndPoint
	{
		get { return RegionEndpoint.GetBySystemName(regionEndPoint); }
	} 
	// Firehose client and credentials
	private static IAmazonKinesisFirehose _firehoseClient;
	private static AWSCredentials _credentials;

	private void Awake()
	{
		// This static copy lets the static methods read the inspector value, so Awake must run
		// before the first LogKinesisEvent.
		identityPoolID = poolid;
		// This keeps the single instance alive across scene loads.
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(this.gameObject);
		Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
	}

	// get the credentials for this Firehose account from the identity pool.
	private static AWSCredentials Credentials
	{
		get
		{
			if (_credentials == null)
			{
				// Nothing is cached when this fails, so every access logs again and returns null
				// until identityPoolID is set.
				if (identityPoolID == null)
				{
					Debug.LogError("Place AnalyticsManager componentn on any gameobject on the scene and type in identitypool ID!");

				}


				else
				{
					_credentials = new CognitoAWSCredentials(null, identityPoolID, null, null, _regionEndPoint);
				}
			}

			return _credentials;
		}
	}

	// Client for accessing the Firehose firehose.
	private static IAmazonKinesisFirehose FirehoseClient
	{
		get
		{
			if (_firehoseClient == null)
			{
				// The client is built once with whatever Credentials returns at that moment and is
				// reused afterwards.
				_firehoseClient = new AmazonKinesisFirehoseClient(Credentials, _regionEndPoint);
			}

			return _firehoseClient;
		}
	}
	// get the current time in a spcific format.
	private static DateTime getUTCNowInFormat(string format)
	{
		CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
		culture.DateTimeFormat.ShortDatePattern = format;
		culture.DateTimeFormat.LongTimePattern = string.Empty;
		// This changes the culture of the calling thread for all later formatting, not just for
		// this call. The DateTime writes below use the thread culture, so they come out as
		// AWSDateTimeFormat with an empty long-time part. This call must therefore come before the
		// first sw.Write of a DateTime.
		Thread.CurrentThread.CurrentCulture = culture;
		return DateTime.UtcNow;

	}
	
	// function used to add a logging event to the stream to be 
	// processed and uploaded to redshift. 
	public static void LogKinesisEvent(string eventtype, int r1 = -1, int r2 = -1, int r3 = -1, int r4 = -1,
		                               string R1 = "_", string R2 = "_", string R3 = "_", string R4 = "_", int stars = 0, int starsChange = 0)
	{
		Debug.Log("Putting record with data to Kinesis stream " + streamname);
		// mock data for testing, can be imported later.
		string userid = "mockId";
		string locationname = "mockId";
		string regionname = "mockId";
		string channel = "dev_channel";
		// Null strings become "_" to match the defaults, so no field is ever empty.
		if (R1==null) {
		     R1 = "_";
		}
		if (R2==null) {
			R2 = "_";
		}
		if (R3==null) {
			R3 = "_";
		}
		if (R4==null) {
			R4 = "_";
		}
		// If no authenticated user is found below, the join date falls back to the current time.
		DateTime jd = getUTCNowInFormat(AWSDateTimeFormat);
		string jdgp = "_";

		String os = SystemInfo.deviceModel;
		os = "android";

		if (ParseUser.CurrentUser != null&&ParseUser.CurrentUser.IsAuthenticated)
		{
			Debug.Log (" ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated ");
			jd = (DateTime) ParseUser.CurrentUser.CreatedAt;
			jdgp = ParseUser.CurrentUser.ObjectId;
		}

		// call the network and add the event to the stream, the event follows a fixed template.
		using (MemoryStream ms = new MemoryStream())
		using (StreamWriter sw = new StreamWriter(ms))
		{
			//OS

			sw.Write(os);
			sw.Write("|");

			// time of entry to database
			DateTime timenow = KinesisExample.GetInFormat(DateTime.UtcNow);
			Debug.Log("datetimenow" + timenow);
			sw.Write(timenow);
			sw.Write("|");
 
			sw.Write(eventtype);
			// Event Type - see list of event types
			sw.Write("|");
			sw.Write(userid);//temp
			// DEV Device ID - A unique anonymised identifier for the user
			sw.Write("|");
			sw.Write(r1);
			// R1 Related ID - used for the primary relation to the event
			sw.Write("|");
			sw.Write(r2);
			// R2 Related ID - used for the secondary relation to the event
			sw.Write("|");
			sw.Write(r3);
			sw.Write("|");
			sw.Write(r4);
			sw.Write("|");
			sw.Write(locationname);//temp
			// Location Name - The name of the location
			sw.Write("|");
			DateTime jddn = KinesisExample.GetInFormat(jd);
			sw.Write(jddn);
			// JD Join Date - The date the user signed up
			sw.Write("|");
			sw.Write(regionname);//temp
			sw.Write("|");
			sw.Write(R1);
			// Related string - used for the primary relation to the event
			sw.Write("|");
			sw.Write(R2);
			// Related string - used for the secondary relation to the event
			sw.Write("|");
			sw.Write(R3);
			sw.Write("|");
			sw.Write(R4);
			sw.Write("|");
			sw.Write(jdgp);
			// JD Game Play - the parse id of the user;
			sw.Write("|");
			sw.Write(channel);
			//temp
			sw.Write("|");
			sw.Write(stars);
			sw.Write("|");
			sw.Write(starsChange);
			sw.Write("|");
			// Every field, including the last, is followed by "|", and the newline ends the
			// record. That gives 19 fields per line, in the fixed order the stream consumer
			// expects, so fields can't be reordered or dropped.
			sw.Write("\n");
			sw.Flush();


			var request = new PutRecordRequest();
		
			request.DeliveryStreamName = streamname;
			// The send runs after these streams are disposed, so it gets its own copy, read from the start.
			request.Record = new Amazon.KinesisFirehose.Model.Record
			{
				Data = new MemoryStream(ms.ToArray())
			};



			Debug.Log("put record" + streamname);
			FirehoseClient.PutRecordAsync(request, (AmazonServiceResult<PutRecordRequest, PutRecordResponse> responseObject) =>
			{
				if (responseObject.Exception == null)
				{

					Debug.Log("put record" + string.Format("Successfully put record with record ID '{0}'.",
						responseObject.Response.RecordId));
				}
				else
				{
					Debug.Log(responseObject.Exception+ "\n");

				} });;
		}
		     
		

	}
}
