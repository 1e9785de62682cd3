// Stand-in for the Parse SDK (Task API): objects, users, queries and cloud calls, answered in this
// process by the server stand-in (ParseServer.cs); nothing goes over a network. Each Task is done
// when it is handed back; a failure faults it with a ParseException, as the server's error would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		/// <summary>The keys set since the last save; a save sends only these.</summary>
		internal readonly HashSet<string> changed = new HashSet<string>();

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }
		public DateTime? CreatedAt { get; internal set; }

		public object this[string key]
		{
			get { lock (values) return values[key]; }
			set { lock (values) { values[key] = value; changed.Add(key); } }
		}

		public bool ContainsKey(string key)
		{
			lock (values) return values.ContainsKey(key);
		}

		public void Add(string key, object value)
		{
			if (ContainsKey(key)) throw new ArgumentException("Key already exists", key);
			this[key] = value;
		}

		public virtual Task SaveAsync()
		{
			return ParseServer.Answer(() => ParseServer.Save(this));
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}
	}

	public static class ParseExtensions
	{
		/// <summary>Every object the store hands out carries its data, so there is nothing to fetch.</summary>
		public static Task<T> FetchIfNeededAsync<T>(this T obj) where T : ParseObject
		{
			return Task.FromResult(obj);
		}
	}

	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User")
		{
		}

		/// <summary>The user signed in on this device, until LogOut.</summary>
		public static ParseUser CurrentUser { get; internal set; }
		public static ParseQuery<ParseUser> Query { get { return new ParseQuery<ParseUser>("_User"); } }

		public string Username
		{
			get { return ContainsKey("username") ? (string)this["username"] : null; }
			set { this["username"] = value; }
		}

		public string Password { internal get; set; }

		public string Email
		{
			get { return ContainsKey("email") ? (string)this["email"] : null; }
			set { this["email"] = value; }
		}

		public bool IsAuthenticated { get { return CurrentUser == this; } }

		public Task SignUpAsync()
		{
			return ParseServer.Answer(() => ParseServer.SignUp(this));
		}

		/// <summary>A user is made on the server by signing up, not by saving.</summary>
		public override Task SaveAsync()
		{
			if (ObjectId == null) return Task.FromException(new ParseException(-1, "You must call SignUpAsync before calling SaveAsync."));
			return base.SaveAsync();
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			return ParseServer.Answer(() => ParseServer.LogIn(username, password));
		}

		public static void LogOut()
		{
			CurrentUser = null;
		}

		public static Task LogOutAsync()
		{
			LogOut();
			return Task.CompletedTask;
		}
	}

	/// <summary>Each Where, order or limit gives a new query; FindAsync runs it on the store.</summary>
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<Func<ParseServer.Record, bool>> conditions;
		readonly string descendingKey;
		readonly int limit;

		internal ParseQuery(string className) : this(className, new List<Func<ParseServer.Record, bool>>(), null, 100)
		{
		}

		ParseQuery(string className, List<Func<ParseServer.Record, bool>> conditions, string descendingKey, int limit)
		{
			this.className = className;
			this.conditions = conditions;
			this.descendingKey = descendingKey;
			this.limit = limit;
		}

		ParseQuery<T> Where(Func<ParseServer.Record, bool> condition)
		{
			return new ParseQuery<T>(className, new List<Func<ParseServer.Record, bool>>(conditions) { condition }, descendingKey, limit);
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			List<object> wanted = values.Select(v => ParseServer.Encode(v)).ToList();
			return Where(r => wanted.Contains(r.Field(key)));
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			object wanted = ParseServer.Encode(value);
			return Where(r => Equals(r.Field(key), wanted));
		}

		public ParseQuery<T> WhereNotEqualTo(string key, object value)
		{
			object unwanted = ParseServer.Encode(value);
			return Where(r => !Equals(r.Field(key), unwanted));
		}

		public ParseQuery<T> OrderByDescending(string key)
		{
			return new ParseQuery<T>(className, conditions, key, limit);
		}

		public ParseQuery<T> Limit(int count)
		{
			return new ParseQuery<T>(className, conditions, descendingKey, count);
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			return ParseServer.Answer(() => ParseServer.Find(className, conditions, descendingKey, limit).Cast<T>());
		}

		public Task<T> GetAsync(string objectId)
		{
			return ParseServer.Answer(() =>
			{
				T found = ParseServer.Find(className, new List<Func<ParseServer.Record, bool>>(conditions) { r => r.id == objectId }, null, 1).Cast<T>().FirstOrDefault();
				if (found == null) throw new ParseException(101, "No results found for query.");
				return found;
			});
		}
	}

	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			return ParseServer.Answer(() => (T)ParseServer.Call(name, (Dictionary<string, object>)ParseServer.Encode(parameters ?? new Dictionary<string, object>())));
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
