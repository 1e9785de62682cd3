// Stand-in for the AWS Mobile SDK for Unity parts that AWSSDK.Core does not hold: the Unity
// initializer (the SDK's main-thread dispatcher), the callback result types, Cognito credentials
// and the Kinesis Firehose client, which appends each record to a file per delivery stream under
// persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Amazon.KinesisFirehose.Model;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon
{
	/// <summary>Runs the SDK's requests and their callbacks on the main thread, in its next Update.</summary>
	public class UnityInitializer : MonoBehaviour
	{
		static readonly Queue<Action> requests = new Queue<Action>();

		public static void AttachToGameObject(GameObject gameObject)
		{
			if (gameObject.GetComponent<UnityInitializer>() == null) gameObject.AddComponent<UnityInitializer>();
		}

		internal static void Enqueue(Action request)
		{
			lock (requests) requests.Enqueue(request);
		}

		void Update()
		{
			Action[] due;
			lock (requests)
			{
				due = requests.ToArray();
				requests.Clear();
			}
			foreach (Action request in due) request();
		}
	}
}

namespace Amazon.Runtime
{
	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; internal set; }
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : AWSCredentials
	{
		public CognitoAWSCredentials(string accountId, string identityPoolId, string unAuthRoleArn, string authRoleArn, RegionEndpoint region)
		{
		}

		/// <summary>Cognito's keys come from its service, which is not here; the Firehose stand-in needs none.</summary>
		public override ImmutableCredentials GetCredentials()
		{
			throw new NotSupportedException();
		}
	}
}

namespace Amazon.KinesisFirehose
{
	public interface IAmazonKinesisFirehose
	{
		void PutRecordAsync(PutRecordRequest request, AmazonServiceCallback<PutRecordRequest, PutRecordResponse> callback);
	}

	public class AmazonKinesisFirehoseClient : IAmazonKinesisFirehose
	{
		public AmazonKinesisFirehoseClient(AWSCredentials credentials, RegionEndpoint region)
		{
		}

		/// <summary>
		/// The record is read when the request runs, as the SDK reads it off the caller's thread: from
		/// the stream's position to its end. A stream disposed by then fails the request, and the callback
		/// gets the failure.
		/// </summary>
		public void PutRecordAsync(PutRecordRequest request, AmazonServiceCallback<PutRecordRequest, PutRecordResponse> callback)
		{
			string folder = Path.Combine(Application.persistentDataPath, "Firehose");
			UnityInitializer.Enqueue(() =>
			{
				AmazonServiceResult<PutRecordRequest, PutRecordResponse> result = new AmazonServiceResult<PutRecordRequest, PutRecordResponse> { Request = request };
				try
				{
					string record = new StreamReader(request.Record.Data, Encoding.UTF8).ReadToEnd();
					Directory.CreateDirectory(folder);
					File.AppendAllText(Path.Combine(folder, request.DeliveryStreamName + ".txt"), record);
					result.Response = new PutRecordResponse { RecordId = Guid.NewGuid().ToString("N") };
				}
				catch (Exception e)
				{
					result.Exception = e;
				}
				callback(result);
			});
		}
	}
}

namespace Amazon.KinesisFirehose.Model
{
	public class PutRecordRequest
	{
		public string DeliveryStreamName { get; set; }
		public Record Record { get; set; }
	}

	public class PutRecordResponse
	{
		public string RecordId { get; set; }
	}

	public class Record
	{
		public MemoryStream Data { get; set; }
	}
}
