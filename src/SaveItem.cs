/*
 * Defines queued account changes that can be stored with XmlSerializer and later written onto a
 * ParseUser. Each SaveItem subclass handles one user field or one per-key dictionary on the user.
 * Its Apply replays a single recorded change onto the user it is given and hands that same user
 * back. Its static Migrate copies the matching local value, from PlayerManager statics or
 * PlayerPrefs, onto the user. For counters and dictionary entries Migrate keeps whichever value is
 * higher, while for shoe, board and last-played-level selections it always writes the local value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MiniJSONJoey;
using UnityEngine;
using Parse;

/// <summary>
/// The XmlInclude attributes let XmlSerializer read and write a SaveItem-typed value as any of the
/// listed subclasses. A new subclass must be added here as well, or serializing it through a
/// SaveItem reference fails. The public fields and parameterless constructors on each subclass are
/// what XmlSerializer needs to rebuild them.
/// </summary>
[Serializable]
[XmlInclude (typeof(ShoeSelectionSaveItem))]
[XmlInclude (typeof(LastPlayedLevelSaveItem))]
[XmlInclude (typeof(PublicRunCompleteSaveItem))]
[XmlInclude (typeof(ChallengeListSaveItem))]
[XmlInclude (typeof(BoardSelectionSaveItem))]
[XmlInclude (typeof(GearPurchaseListSaveItem))]
[XmlInclude (typeof(StanceSaveItem))]
[XmlInclude (typeof(EloRankSaveItem))]
[XmlInclude (typeof(StarsSaveItem))]
[XmlInclude (typeof(TutorialCompleteSaveItem))]
[XmlInclude (typeof(FaveRunsStoredSaveItem))]
public abstract class SaveItem
{
    /// <summary>
    /// Implementations change the given user in place and return that same object, so calls can be
    /// chained over a list of items.
    /// </summary>
    public abstract ParseUser Apply ( ParseUser theUser );
}

[Serializable]
public class StanceSaveItem : SaveItem
{
    /// <summary>
    /// Apply writes this value directly; it is not compared with the stored stance.
    /// </summary>
    public int newStance;
    
    public StanceSaveItem()
    {
        this.newStance = 0;
    }
    
    public StanceSaveItem(int stanceIn)
    {
        this.newStance = stanceIn;
    }
    
    /// <summary>
    /// Adds the local stance if the account has none, and otherwise raises it only when the local
    /// value is larger. For example, account 1 and local 2 gives 2, while account 3 and local 2
    /// leaves 3.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("stance"))
        {
            theUser.Add("stance", PlayerManager.stance);
        } else if (Convert.ToInt32(theUser["stance"]) < PlayerManager.stance) {
            theUser["stance"] = PlayerManager.stance;
        }
    }
    
    /// <summary>
    /// Overwrites the stored stance whether it is higher or lower.
    /// </summary>
    public override ParseUser Apply(ParseUser theUser)
    {
        theUser["stance"] = this.newStance;
        return theUser;
    }
}

[Serializable]
public class EloRankSaveItem : SaveItem
{
    /// <summary>
    /// A change to add to the stored rank, not an absolute rank.
    /// </summary>
    public float eloDelta;
    
    public EloRankSaveItem()
    {
        this.eloDelta = 0;
    }
    
    public EloRankSaveItem(float eloDeltaIn)
    {
        this.eloDelta = eloDeltaIn;
    }
    
    /// <summary>
    /// Keeps the higher of the account's rank and the local rank, fractions included.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("eloRank"))
        {
            // Add is used only after ContainsKey reports the key missing; the other branch goes
            // through the indexer instead.
            theUser.Add("eloRank", PlayerManager.eloRank);
        } else if (Convert.ToSingle(theUser["eloRank"]) < PlayerManager.eloRank) {
            theUser["eloRank"] = PlayerManager.eloRank;
        }
    }
    
    /// <summary>
    /// Adds the delta to the rank already stored on the account. For example, 1200 plus a delta of
    /// 15.5 gives 1215.5. An account with no rank yet is left unchanged, as StarsSaveItem does.
    /// </summary>
    public override ParseUser Apply(ParseUser theUser)
    {
        if (theUser.ContainsKey("eloRank"))
        {
            theUser["eloRank"] = Convert.ToSingle(theUser["eloRank"]) + this.eloDelta;
        }
        return theUser;
    }
}

[Serializable]
public class StarsSaveItem : SaveItem
{
    /// <summary>
    /// A change added to the stored star count, and it may be negative.
    /// </summary>
    public int starsDelta;
    
    public StarsSaveItem()
    {
        this.starsDelta = 0;
    }
    
    public StarsSaveItem(int starsDeltaIn)
    {
        this.starsDelta = starsDeltaIn;
    }
    
    /// <summary>
    /// Keeps the higher of the account and local star counts. For example, account 40 and local 55
    /// gives 55, while account 60 and local 55 stays 60.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("stars"))
        {
            theUser.Add("stars", PlayerManager.stars);
        } else if (Convert.ToInt32(theUser["stars"]) < PlayerManager.stars) {
            theUser["stars"] = PlayerManager.stars;
        }
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        if (theUser.ContainsKey("stars"))
        {
            // Convert.ToInt32 accepts whatever numeric type the stored value holds before the
            // delta is added. For example, 12 stars plus a delta of 3 gives 15.
            theUser["stars"] = Convert.ToInt32(theUser["stars"]) + this.starsDelta;
        } else {
            // The delta is dropped and the user is returned unchanged.
            Debug.Log("user doesnt contain key stars : StarsSaveItem ");
        }
        
        return theUser;
    }
}

[Serializable]
public class TutorialCompleteSaveItem : SaveItem
{
    /// <summary>
    /// Stored as an int flag, and Migrate compares it numerically.
    /// </summary>
    public int tutorialComplete;
    
    public TutorialCompleteSaveItem()
    {
        this.tutorialComplete = 0;
    }
    
    public TutorialCompleteSaveItem(int tutorialCompleteIn)
    {
        this.tutorialComplete = tutorialCompleteIn;
    }
    
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("Tutorial_Complete"))
        {
            // Both branches use the indexer, which sets the key whether or not it is already
            // present.
            theUser["Tutorial_Complete"] = PlayerManager.tutorialComplete;
        } else if (Convert.ToInt32(theUser["Tutorial_Complete"]) < PlayerManager.tutorialComplete) {
            theUser["Tutorial_Complete"] = PlayerManager.tutorialComplete;
        }
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        // Overwrites the flag outright, so applying 0 can clear a stored 1.
        theUser["Tutorial_Complete"] = this.tutorialComplete;
        return theUser;
    }
}

[Serializable]
public class GearPurchaseListSaveItem : SaveItem
{
    /// <summary>
    /// The key of one gear entry inside the GearPurchaseList dictionary, and also the PlayerPrefs
    /// key Migrate reads.
    /// </summary>
    public string gearPath;
    
    public GearPurchaseListSaveItem()
    {
        this.gearPath = string.Empty;
    }
    
    public GearPurchaseListSaveItem(string gearPathIn)
    {
        this.gearPath = gearPathIn;
    }
    
    /// <summary>
    /// Merges one gear entry from PlayerPrefs into the account's GearPurchaseList. The entry keeps
    /// the higher of the stored and local values, and a missing entry takes the local value.
    /// PlayerPrefs.GetInt returns 0 for a key it does not have, so gear never saved locally is
    /// added as 0.
    /// </summary>
    public static void Migrate(string gearPath, ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("GearPurchaseList") ) {
            // A list that comes back from the server as Dictionary<string, object> is converted to
            // int values. A stored value of any other type leaves theDict empty, so the whole list
            // is replaced by the single entry below.
            if( theUser["GearPurchaseList"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["GearPurchaseList"] as Dictionary<string, object>);
            }
            
            // When the list is already Dictionary<string, int>, the 'as' cast returns the same
            // object, so the edits below change the dictionary the user already holds.
            if( theUser["GearPurchaseList"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["GearPurchaseList"] as Dictionary<string, int>; 
            }
        }
        
        // Both casts follow an exact type match and so cannot give null here; this guard covers
        // the conversion helper returning null.
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(gearPath) ) {
            if( theDict[gearPath] < PlayerPrefs.GetInt(gearPath) ) {
                theDict[gearPath] = PlayerPrefs.GetInt(gearPath);    
            }
        } else {
            theDict.Add(gearPath, PlayerPrefs.GetInt(gearPath));
        }
        
        // The key is written back even when the dictionary was edited in place, so that the user
        // sees the assignment.
        theUser["GearPurchaseList"] = theDict;
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("GearPurchaseList") )
        {
            if( theUser["GearPurchaseList"].GetType() == typeof(Dictionary<string, object>) ) {
                // This branch converts the server dictionary by serializing it to JSON and parsing
                // it back, not with the helper that Migrate uses.
                string theJSON = DHTools.FixUnicodeCommas(Json.Serialize(theUser["GearPurchaseList"]));
                theDict = DHTools.DictConvert(Json.Deserialize(theJSON) as Dictionary<string, object>);
            }
            
            if( theUser["GearPurchaseList"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["GearPurchaseList"] as Dictionary<string, int>; 
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        // An entry that already exists is marked 1 (purchased) no matter what it held before.
        if( theDict.ContainsKey(this.gearPath) ) {
            theDict[this.gearPath] = 1;
        } else {
            // A new entry takes the local purchase state, 1 or 0, so applying this item does not
            // mark gear as bought unless PlayerManager reports it purchased.
            theDict.Add(this.gearPath, PlayerManager.IsGearPurchased(this.gearPath) ? 1 : 0);
        }
        
        theUser["GearPurchaseList"] = theDict;
        return theUser;
    }
    
    /// <summary>
    /// Writes to the Unity console whether the dictionary is null, followed by each key/value pair.
    /// </summary>
    private void LogDict(Dictionary<string, int> theDict)
    {
        Debug.Log(theDict == null);
        foreach( KeyValuePair<string, int> thePair in theDict )
        {
            Debug.Log("thePair:" + thePair);
        }
    }
}

[Serializable]
public class ShoeSelectionSaveItem : SaveItem {
    public string shoeSelection;
    
    public ShoeSelectionSaveItem()
    {
        this.shoeSelection = string.Empty;
    }
    
    public ShoeSelectionSaveItem(string shoeSelectionIn)
    {
        this.shoeSelection = shoeSelectionIn;
    }
    
    /// <summary>
    /// Unlike the counters, the local shoe choice always replaces the account's value, with no
    /// comparison.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("shoeSelection"))
        {
            theUser.Add("shoeSelection", PlayerManager.shoeSelection);
        } else {
            theUser["shoeSelection"] = PlayerManager.shoeSelection;
        }
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        theUser["shoeSelection"] = this.shoeSelection;
        return theUser;
    }
}

[Serializable]
public class BoardSelectionSaveItem : SaveItem {
    public string boardSelection;
    
    public BoardSelectionSaveItem()
    {
        this.boardSelection = string.Empty;
    }
    
    public BoardSelectionSaveItem(string boardSelectionIn)
    {
        this.boardSelection = boardSelectionIn;
    }
    
    /// <summary>
    /// The local board choice always wins, in the same way as the shoe selection.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("boardSelection"))
        {
            theUser.Add("boardSelection", PlayerManager.boardSelection);
        } else {
            theUser["boardSelection"] = PlayerManager.boardSelection;
        }
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        theUser["boardSelection"] = this.boardSelection;
        return theUser;
    }
}

[Serializable]
public class LastPlayedLevelSaveItem : SaveItem {
    public string lastPlayedLevel;
    
    public LastPlayedLevelSaveItem()
    {
        this.lastPlayedLevel = string.Empty;
    }
    
    public LastPlayedLevelSaveItem(string lastPlayedLevelIn)
    {
        this.lastPlayedLevel = lastPlayedLevelIn;
    }
    
    /// <summary>
    /// The local last played level always overwrites the account's value.
    /// </summary>
    public static void Migrate(ParseUser theUser)
    {
        if (!theUser.ContainsKey("lastPlayedLevel"))
        {
            theUser.Add("lastPlayedLevel", PlayerManager.lastPlayedLevel);
        } else {
            theUser["lastPlayedLevel"] = PlayerManager.lastPlayedLevel;
        }
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        theUser["lastPlayedLevel"] = this.lastPlayedLevel;
        return theUser;
    }
}

[Serializable]
public class ChallengeListSaveItem : SaveItem
{
    /// <summary>
    /// The key of one challenge inside the ChallengeList dictionary, and also the PlayerPrefs key
    /// Migrate reads.
    /// </summary>
    public string challengeString;
    
    public ChallengeListSaveItem()
    {
        this.challengeString = string.Empty;
    }
    
    public ChallengeListSaveItem(string challengeStringIn)
    {
        this.challengeString = challengeStringIn;
    }
    
    /// <summary>
    /// Merges one challenge entry, keeping the higher of the stored value and PlayerPrefs. For
    /// example, stored 0 and local 1 gives 1. A key missing from PlayerPrefs reads as 0.
    /// </summary>
    public static void Migrate(string challengeString, ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("ChallengeList") ) {
            if( theUser["ChallengeList"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["ChallengeList"] as Dictionary<string, object>);
            }
            
            if( theUser["ChallengeList"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["ChallengeList"] as Dictionary<string, int>; 
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(challengeString) ) {
            if( theDict[challengeString] < PlayerPrefs.GetInt(challengeString) ) {
                theDict[challengeString] = PlayerPrefs.GetInt(challengeString);    
            }
        } else {
            theDict.Add(challengeString, PlayerPrefs.GetInt(challengeString));
        }
        
        theUser["ChallengeList"] = theDict;
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("ChallengeList") )
        {
            if( theUser["ChallengeList"].GetType() == typeof(Dictionary<string, object>) ) {
                // Unlike GearPurchaseListSaveItem.Apply, this path converts the server dictionary
                // with the same helper that Migrate uses.
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["ChallengeList"] as Dictionary<string, object>);
            }
            
            if( theUser["ChallengeList"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["ChallengeList"] as Dictionary<string, int>;
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        // An existing entry is set to 1 (completed) regardless of its previous value.
        if( theDict.ContainsKey(this.challengeString) ) {
            theDict[this.challengeString] = 1;
        } else {
            // A missing entry takes the local completion state, so an unfinished challenge is
            // recorded as 0.
            theDict.Add(this.challengeString, PlayerManager.IsChallengeCompleted(this.challengeString) ? 1 : 0);
        }
        
        theUser["ChallengeList"] = theDict;
        return theUser;
    }
}

[Serializable]
public class FaveRunsStoredSaveItem : SaveItem
{
    public string levelName;
    /// <summary>
    /// Added to the level's stored count in Apply, and it may be negative.
    /// </summary>
    public int faveRunsStoredDelta;
    
    public FaveRunsStoredSaveItem()
    {
        this.levelName = string.Empty;
        this.faveRunsStoredDelta = 0;
    }
    
    public FaveRunsStoredSaveItem(string levelNameIn, int faveRunsStoredDeltaIn)
    {
        this.levelName = levelNameIn;
        this.faveRunsStoredDelta = faveRunsStoredDeltaIn;
    }
    
    /// <summary>
    /// Merges one level's favourite-run count, read from PlayerPrefs under the level name plus
    /// "_faveRunsStored", into the FaveRunsStored dictionary keyed by the bare level name. The
    /// higher value wins.
    /// </summary>
    public static void Migrate(string levelName, ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("FaveRunsStored") ) {
            if( theUser["FaveRunsStored"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["FaveRunsStored"] as Dictionary<string, object>);
            }
            
            if( theUser["FaveRunsStored"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["FaveRunsStored"] as Dictionary<string, int>; 
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(levelName) ) {
            if( theDict[levelName] < PlayerPrefs.GetInt(levelName + "_faveRunsStored") ) {
                theDict[levelName] = PlayerPrefs.GetInt(levelName + "_faveRunsStored");    
            }
        } else {
            theDict.Add(levelName, PlayerPrefs.GetInt(levelName + "_faveRunsStored"));
        }
        
        theUser["FaveRunsStored"] = theDict;
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("FaveRunsStored") )
        {
            if( theUser["FaveRunsStored"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["FaveRunsStored"] as Dictionary<string, object>);
            }
            
            if( theUser["FaveRunsStored"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["FaveRunsStored"] as Dictionary<string, int>;
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(this.levelName) ) {
            // An existing count grows by the delta. For example, a stored 3 with a delta of 1
            // becomes 4.
            theDict[this.levelName] = theDict[this.levelName] + this.faveRunsStoredDelta;
        } else {
            // A missing level takes the full local count from PlayerManager instead of the delta.
            theDict.Add(this.levelName, PlayerManager.GetFaveRunsStored(this.levelName));
        }
        
        theUser["FaveRunsStored"] = theDict;
        
        return theUser;
    }
}

[Serializable]
public class PublicRunCompleteSaveItem : SaveItem
{
    /// <summary>
    /// Identifies the run that is passed to CloudManager.updateRun when the item is applied.
    /// </summary>
    public string runObjectId;
    public string levelName;
    public bool didSucceed;
    
    public PublicRunCompleteSaveItem()
    {
        this.runObjectId = string.Empty;
        this.levelName = string.Empty;
        this.didSucceed = false;
    }
    
    public PublicRunCompleteSaveItem(string runObjectIdIn, string levelNameIn, bool didSucceedIn)
    {
        this.runObjectId = runObjectIdIn;
        this.levelName = levelNameIn;
        this.didSucceed = didSucceedIn;
    }
    
    /// <summary>
    /// Merges one level's public-run count, read from PlayerPrefs under the level name plus
    /// "_publicRunsCompleted", into PublicRunsCompleted. The higher of the stored and local values
    /// is kept.
    /// </summary>
    public static void Migrate(string levelName, ParseUser theUser)
    {
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("PublicRunsCompleted") ) {
            if( theUser["PublicRunsCompleted"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["PublicRunsCompleted"] as Dictionary<string, object>);
            }
            
            if( theUser["PublicRunsCompleted"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["PublicRunsCompleted"] as Dictionary<string, int>; 
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(levelName) ) {
            if( theDict[levelName] < PlayerPrefs.GetInt(levelName + "_publicRunsCompleted") ) {
                theDict[levelName] = PlayerPrefs.GetInt(levelName + "_publicRunsCompleted");    
            }
        } else {
            theDict.Add(levelName, PlayerPrefs.GetInt(levelName + "_publicRunsCompleted"));
        }
        
        theUser["PublicRunsCompleted"] = theDict;
    }
    
    public override ParseUser Apply(ParseUser theUser)
    {
        // This cloud call is made before the user is touched, and it runs every time the item is
        // applied, including repeated applies of the same item.
        CloudManager.Instance.updateRun(this.runObjectId, this.didSucceed);
        
        // Only a successful run adds to the level's count; a failure adds 0.
        int successfulRun = didSucceed ? 1 : 0; 
        Dictionary<string, int> theDict = new Dictionary<string, int>();
        
        if( theUser.ContainsKey("PublicRunsCompleted") ) {
            if( theUser["PublicRunsCompleted"].GetType() == typeof(Dictionary<string, object>) ) {
                theDict = PlayerManager.DictStringIntFromParseObject(theUser["PublicRunsCompleted"] as Dictionary<string, object>);
            }
            
            if( theUser["PublicRunsCompleted"].GetType() == typeof(Dictionary<string, int>) ) {
                theDict = theUser["PublicRunsCompleted"] as Dictionary<string, int>;
            }
        }
        
        if( theDict == null ) {
            theDict = new Dictionary<string, int>();
        }
        
        if( theDict.ContainsKey(this.levelName) ) {
            // For example, a stored 5 becomes 6 after a success and stays 5 after a failure.
            theDict[this.levelName] = theDict[this.levelName] + successfulRun;
        } else {
            // A level not yet in the dictionary takes the full local count from PlayerManager
            // instead of the 0 or 1 increment.
            theDict.Add(this.levelName, PlayerManager.GetPublicRunsCompleted(this.levelName));
        }
        
        theUser["PublicRunsCompleted"] = theDict;
        
        return theUser;
    }
}
