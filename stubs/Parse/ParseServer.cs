// Stand-in for the game's Parse server: an in-memory store of objects and users, and the cloud
// functions the game calls, computed from that store. It also holds the CurrentGameVersion record
// the game fetches by id. Values come back as the server gives them: whole numbers as long, others
// as double, maps as Dictionary<string,object>, lists as List<object>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseServer
	{
		/// <summary>Points a player wins or loses against a run, at most (Elo's K).</summary>
		const double K = 32;
		/// <summary>Rows of the high-score table, besides the player's own.</summary>
		const int TableSize = 10;

		internal class Record
		{
			public string className;
			public string id;
			public DateTime createdAt;
			public string password;
			public Dictionary<string, object> data = new Dictionary<string, object>();

			public object Field(string key)
			{
				if (key == "objectId") return id;
				if (key == "createdAt") return createdAt;
				object value;
				return data.TryGetValue(key, out value) ? value : null;
			}
		}

		static readonly object sync = new object();
		static readonly List<Record> records = new List<Record>();
		static int lastId;

		static ParseServer()
		{
			Reset();
		}

		/// <summary>Empties the store but for the live game-version record, and signs the user out.</summary>
		public static void Reset()
		{
			lock (sync)
			{
				records.Clear();
				lastId = 0;
				Insert("CurrentGameVersion", new Dictionary<string, object> { { "bundleVersion", "1.0" }, { "isCompulsory", false } }).id = "FK1D90huJZ";
			}
			ParseUser.LogOut();
		}

		internal static Task<T> Answer<T>(Func<T> work)
		{
			try
			{
				return Task.FromResult(work());
			}
			catch (ParseException e)
			{
				return Task.FromException<T>(e);
			}
		}

		/// <summary>A value as the server keeps it.</summary>
		internal static object Encode(object value)
		{
			if (value == null || value is string || value is bool || value is DateTime || value is ParseObject) return value;
			if (value is float) return Number(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
			if (value is double || value is decimal) return Number(Convert.ToDouble(value));
			if (value.GetType().IsPrimitive) return Convert.ToInt64(value);
			if (value is IDictionary)
			{
				Dictionary<string, object> map = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in (IDictionary)value) map[entry.Key.ToString()] = Encode(entry.Value);
				return map;
			}
			if (value is IEnumerable) return ((IEnumerable)value).Cast<object>().Select(Encode).ToList();
			throw new ArgumentException("Invalid type for value: " + value.GetType());
		}

		static object Number(double d)
		{
			return d == Math.Floor(d) && Math.Abs(d) < 9e18 ? (object)(long)d : d;
		}

		/// <summary>A copy of a stored value for the client.</summary>
		static object Decode(object value)
		{
			if (value is Dictionary<string, object>) return ((Dictionary<string, object>)value).ToDictionary(e => e.Key, e => Decode(e.Value));
			if (value is List<object>) return ((List<object>)value).Select(Decode).ToList();
			return value;
		}

		static ParseObject Materialize(Record r)
		{
			ParseObject o = r.className == "_User" ? new ParseUser() : new ParseObject(r.className);
			o.ObjectId = r.id;
			o.CreatedAt = r.createdAt;
			foreach (KeyValuePair<string, object> entry in r.data) o.values[entry.Key] = Decode(entry.Value);
			return o;
		}

		static Record Insert(string className, Dictionary<string, object> data)
		{
			Record r = new Record { className = className, id = "o" + (++lastId).ToString("D9"), createdAt = DateTime.UtcNow, data = data };
			records.Add(r);
			return r;
		}

		static Record Get(string className, string id)
		{
			Record r = records.FirstOrDefault(x => x.className == className && x.id == id);
			if (r == null) throw new ParseException(101, "Object not found.");
			return r;
		}

		/// <summary>Stores the keys set since the last save; a new object gets its id and creation time.</summary>
		internal static bool Save(ParseObject o)
		{
			Dictionary<string, object> changes;
			lock (o.values)
			{
				changes = o.changed.ToDictionary(k => k, k => Encode(o.values[k]));
				o.changed.Clear();
			}
			lock (sync)
			{
				if (o.ObjectId == null)
				{
					Record r = Insert(o.ClassName, changes);
					o.ObjectId = r.id;
					o.CreatedAt = r.createdAt;
				}
				else
				{
					Record r = Get(o.ClassName, o.ObjectId);
					foreach (KeyValuePair<string, object> change in changes) r.data[change.Key] = change.Value;
				}
			}
			return true;
		}

		internal static List<ParseObject> Find(string className, List<Func<Record, bool>> conditions, string descendingKey, int limit)
		{
			lock (sync)
			{
				IEnumerable<Record> found = records.Where(r => r.className == className && conditions.All(c => c(r)));
				if (descendingKey != null) found = found.OrderByDescending(r => r.Field(descendingKey), Comparer<object>.Create(CompareValues));
				return found.Take(limit).Select(Materialize).ToList();
			}
		}

		/// <summary>Numbers by value, anything else by its text; a missing value comes last.</summary>
		static int CompareValues(object a, object b)
		{
			if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
			if ((a is long || a is double) && (b is long || b is double)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			return string.CompareOrdinal(a.ToString(), b.ToString());
		}

		internal static bool SignUp(ParseUser user)
		{
			if (string.IsNullOrEmpty(user.Username)) throw new ParseException(200, "Cannot sign up user with an empty name.");
			if (string.IsNullOrEmpty(user.Password)) throw new ParseException(201, "Cannot sign up user with an empty password.");
			if (user.ObjectId != null) throw new ParseException(-1, "Cannot sign up a user that already exists.");
			lock (sync)
			{
				if (records.Any(r => r.className == "_User" && Equals(r.Field("username"), user.Username)))
					throw new ParseException(202, "Account already exists for this username.");
				if (user.Email != null && records.Any(r => r.className == "_User" && Equals(r.Field("email"), user.Email)))
					throw new ParseException(203, "The email address " + user.Email + " has already been taken.");
				Save(user);
				Get("_User", user.ObjectId).password = user.Password;
			}
			ParseUser.CurrentUser = user;
			return true;
		}

		internal static ParseUser LogIn(string username, string password)
		{
			ParseUser user;
			lock (sync)
			{
				Record r = records.FirstOrDefault(x => x.className == "_User" && Equals(x.Field("username"), username));
				if (r == null || r.password != password) throw new ParseException(101, "Invalid username/password.");
				user = (ParseUser)Materialize(r);
			}
			ParseUser.CurrentUser = user;
			return user;
		}

		/// <summary>Runs a cloud function for the signed-in user.</summary>
		internal static object Call(string name, Dictionary<string, object> parameters)
		{
			lock (sync)
			{
				switch (name)
				{
					case "getHighScoresTable": return HighScoresTable();
					case "getTopRunsOfTheDay": return TopRunsOfTheDay(parameters);
					case "submitRun": return SubmitRun(parameters);
					case "onRunCompleted": return RunCompleted(parameters);
					case "registerADevice": return Insert("_Installation", parameters).id;
				}
			}
			throw new ParseException(141, "Invalid function: \"" + name + "\"");
		}

		static object Param(Dictionary<string, object> parameters, string key)
		{
			object value;
			if (!parameters.TryGetValue(key, out value)) throw new ParseException(141, "Missing parameter: " + key);
			return value;
		}

		/// <summary>The players (users with an alias and an eloRank), highest first: the top rows and the player's own, each with its place.</summary>
		static Dictionary<string, object> HighScoresTable()
		{
			ParseUser current = ParseUser.CurrentUser;
			List<Record> ranked = records.Where(r => r.className == "_User" && r.data.ContainsKey("userAlias") && r.data.ContainsKey("eloRank"))
				.OrderByDescending(r => Convert.ToDouble(r.data["eloRank"])).ToList();
			List<object> result = new List<object>();
			List<object> ranks = new List<object>();
			for (int i = 0; i < ranked.Count; i++)
			{
				if (i >= TableSize && (current == null || ranked[i].id != current.ObjectId)) continue;
				result.Add(Materialize(ranked[i]));
				ranks.Add((long)(i + 1));
			}
			return new Dictionary<string, object> { { "result", result }, { "ranks", ranks } };
		}

		/// <summary>
		/// The level's runs of that mode nearest the player's eloRank, each with the points a copy wins
		/// or a failure loses (Elo against the run's rank) and its stars (more for a harder run).
		/// </summary>
		static List<object> TopRunsOfTheDay(Dictionary<string, object> parameters)
		{
			object levelName = Param(parameters, "levelName");
			object gameMode = Param(parameters, "gameMode");
			double eloRank = Convert.ToDouble(Param(parameters, "eloRank"));
			int limit = Convert.ToInt32(Param(parameters, "limit"));
			List<object> bundles = new List<object>();
			foreach (Record run in records.Where(r => r.className == "Run" && Equals(r.Field("levelName"), levelName) && Equals(r.Field("gameMode"), gameMode))
				.OrderBy(r => Math.Abs(Convert.ToDouble(r.Field("eloRank")) - eloRank)).Take(limit))
			{
				double expected = 1 / (1 + Math.Pow(10, (Convert.ToDouble(run.Field("eloRank")) - eloRank) / 400));
				bundles.Add(new Dictionary<string, object> {
					{ "theRun", Materialize(run) },
					{ "winPoints", Number(K * (1 - expected)) },
					{ "losePoints", Number(K * expected) },
					{ "stars", expected < 1 / 3.0 ? 3L : expected < 2 / 3.0 ? 2L : 1L }
				});
			}
			return bundles;
		}

		/// <summary>Stores a run made of the move data and its owner's name and rank.</summary>
		static ParseObject SubmitRun(Dictionary<string, object> parameters)
		{
			if (ParseUser.CurrentUser == null) throw new ParseException(209, "Invalid session token.");
			Record owner = Get("_User", ParseUser.CurrentUser.ObjectId);
			Dictionary<string, object> run = new Dictionary<string, object>((Dictionary<string, object>)Param(parameters, "moveDataObject"));
			run["ownerName"] = owner.Field("userAlias") ?? string.Empty;
			run["eloRank"] = owner.Field("eloRank") ?? 0L;
			run["plays"] = 0L;
			run["popularity"] = 0L;
			run["retrievals"] = 0L;
			return Materialize(Insert("Run", run));
		}

		static object RunCompleted(Dictionary<string, object> parameters)
		{
			Record run = Get("Run", (string)Param(parameters, "runId"));
			run.data["plays"] = Convert.ToInt64(run.Field("plays") ?? 0L) + 1;
			return null;
		}
	}
}
