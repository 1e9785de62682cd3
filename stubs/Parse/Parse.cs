// Stand-in for the Parse SDK (Task API).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }
		public DateTime? CreatedAt { get; internal set; }

		public object this[string key]
		{
			get { return values[key]; }
			set { values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public void Add(string key, object value)
		{
			values.Add(key, value);
		}

		public Task SaveAsync()
		{
			throw new NotImplementedException();
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			throw new NotImplementedException();
		}
	}

	public static class ParseExtensions
	{
		public static Task<T> FetchIfNeededAsync<T>(this T obj) where T : ParseObject
		{
			throw new NotImplementedException();
		}
	}

	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User")
		{
		}

		public static ParseUser CurrentUser { get; private set; }
		public static ParseQuery<ParseUser> Query { get { throw new NotImplementedException(); } }
		public string Username { get; set; }
		public string Password { internal get; set; }
		public string Email { get; set; }
		public bool IsAuthenticated { get; private set; }

		public Task SignUpAsync()
		{
			throw new NotImplementedException();
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			throw new NotImplementedException();
		}

		public static void LogOut()
		{
			throw new NotImplementedException();
		}

		public static Task LogOutAsync()
		{
			throw new NotImplementedException();
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values) { throw new NotImplementedException(); }
		public ParseQuery<T> WhereEqualTo(string key, object value) { throw new NotImplementedException(); }
		public ParseQuery<T> WhereNotEqualTo(string key, object value) { throw new NotImplementedException(); }
		public ParseQuery<T> OrderByDescending(string key) { throw new NotImplementedException(); }
		public ParseQuery<T> Limit(int count) { throw new NotImplementedException(); }
		public Task<IEnumerable<T>> FindAsync() { throw new NotImplementedException(); }
		public Task<T> GetAsync(string objectId) { throw new NotImplementedException(); }
	}

	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			throw new NotImplementedException();
		}
	}

	public class ParseException : Exception
	{
		public ParseException(int code, string message) : base(message)
		{
			Code = code;
		}

		public int Code { get; private set; }
	}
}
