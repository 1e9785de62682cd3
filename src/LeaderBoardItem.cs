/*
 * Shows one leaderboard entry through NGUI labels and keeps a serializable copy of the values
 * shown. The name, score and place properties are write-only: each setter formats its value into
 * its label and stores the raw value in serializableItem, so that struct mirrors what has been
 * assigned through them. The struct can also be built on its own from all six values, and it
 * carries the user name, picture link and id, which these setters never fill.
 */
using System;
using UnityEngine;

[Serializable]
public struct LeaderBoardItemSerializable
{
	public string name;
        
	public float score;
        
	public string profilePictureURL;
        
	public int place;
        
	public string userName;
        
	public string gcId;
        
	/// <summary>
	/// Assigns every field from its matching argument with no checks or conversion, so null strings
	/// and any place number pass through unchanged.
	/// </summary>
	public LeaderBoardItemSerializable(string nameIn,float scoreIn,string profilePictureURLIn,int placeIn,string userNameIn,string gcIdIn)
	{
		name = nameIn;
                
		score = scoreIn;
                
		profilePictureURL = profilePictureURLIn;
                
		place = placeIn;
                
		userName = userNameIn;
                
		gcId = gcIdIn;
	}
}

public class LeaderBoardItem : MonoBehaviour 
{
        /// <summary>
        /// These component fields are separate from the same-named fields inside serializableItem;
        /// no setter here copies one to the other.
        /// </summary>
        public string profilePictureURL;
        
        public string gcId;
                
        public UITexture playerPicTex;
        
        public bool destroyOnRefresh;
        
        public UILabel nameLabel;
        
        public UILabel scoreLabel;
        
        public UILabel placeLabel;
        
        public LeaderBoardItemSerializable serializableItem;
        
        /// <summary>
        /// Declaring name here hides the inherited Object.name, so assigning it through a
        /// LeaderBoardItem reference updates the label and the stored copy rather than renaming the
        /// GameObject.
        /// </summary>
        public string name
                        {
                                set
                                {
                                        nameLabel.text = value;
                                        
                                        serializableItem.name = value;
                                }
                        }
        
        public float score
                        {
                                set
                                {
                                        // The label shows the translated SCORE term, a colon and
                                        // the value rounded to a whole number, while the stored
                                        // score keeps the fraction; for example, 41.6 is shown as
                                        // 42 but kept as 41.6.
                                        scoreLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("SCORE") + ": " + Mathf.RoundToInt(value).ToString();
                                        
                                        serializableItem.score = value;
                                }
                        }
        
        /// <summary>
        /// The ordinal suffix is picked from the last digit: 1 and 21 take the "1st" term, 2 the
        /// "2nd" term, 3 the "3rd" term. 11, 12 and 13, and every other ending, take the "nth" term.
        /// </summary>
        public int place
                        {
                                set
                                {
                                        string number = value.ToString();
                                        
                                        // Read from the decimal text, so the suffix depends only
                                        // on the final digit; for example, 102 ends in '2' and
                                        // takes the 2nd term.
                                        char lastdigit = number[number.Length - 1];
                                        
                                        string NumberWithEnd;
                                        
                                        // Tens digit of the last two digits: 112 gives 12 / 10 =
                                        // 1, so any number whose last two digits lie in 10 to 19
                                        // takes the nth term before the last digit is checked.
                                        if(value % 100 / 10 == 1)
                                        {
                                                NumberWithEnd = I2.Loc.ScriptLocalization.Get("Result_nthPlace_ShortFilterMothod");
                                        }
                        
                                        else if(lastdigit == '1')
                                        {       
                                                NumberWithEnd = I2.Loc.ScriptLocalization.Get("Result_1stPlace_ShortFilterMothod");
                                        }
                        
                                        else if(lastdigit == '2')
                                        {
                                                NumberWithEnd = I2.Loc.ScriptLocalization.Get("Result_2ndPlace_ShortFilterMothod");
                                        }
                        
                                        else if(lastdigit == '3')
                                        {
                                                NumberWithEnd = I2.Loc.ScriptLocalization.Get("Result_3rdPlace_ShortFilterMothod");
                                        }
                        
                                        else
                                        {
                                                NumberWithEnd = I2.Loc.ScriptLocalization.Get("Result_nthPlace_ShortFilterMothod");
                                        }
                        
                                        // The number is written straight before the translated
                                        // suffix with no space, so any spacing has to come from
                                        // the translation itself.
                                        placeLabel.text = value + NumberWithEnd;
                
                                        serializableItem.place = value;
                                }
                        }
        
        public void SetLightBackGround()
                        {
                        }
}
