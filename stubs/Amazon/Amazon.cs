// Stand-in for the AWS Mobile SDK for Unity parts that AWSSDK.Core does not hold: the Unity
// initializer, the callback result types, Cognito credentials and the Kinesis Firehose client.
using System;
using System.IO;
using Amazon.KinesisFirehose.Model;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon
{
	public class UnityInitializer : MonoBehaviour
	{
		/// <summary>Nothing to set up: no main-thread dispatcher is needed here.</summary>
		public static void AttachToGameObject(GameObject gameObject)
		{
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
			IdentityPoolId = identityPoolId;
		}

		public string IdentityPoolId { get; private set; }

		public override ImmutableCredentials GetCredentials()
		{
			throw new NotImplementedException();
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

		public void PutRecordAsync(PutRecordRequest request, AmazonServiceCallback<PutRecordRequest, PutRecordResponse> callback)
		{
			throw new NotImplementedException();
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
