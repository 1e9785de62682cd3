/*
 * Fills a board item panel from enum values and item data. The brand setters look up a sprite name
 * and display text in fixed dictionaries and write them into NGUI widgets. The labels themselves
 * hold the model, description and brand text that the getters read back. The purchase setters
 * switch the panel between buy and play states.
 */
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;

public class BoardItemUI : MonoBehaviour {
	
	private BoardBrand _boardBrand;
	private int _boardPrice;
	public PlayMakerFSM exitMenuButton;
	public Vector3 objectOffset;
	public Vector3 objectReflectionOffset;
	public ItemMenu boardMenu;
	
	/********************
	 * Board Logo
	 */
	public UISprite boardLogoSprite;
	/// <summary>
	/// Maps each board brand to a sprite name in boardLogoSprite's atlas. A brand with no entry
	/// here makes the boardLogo setter throw KeyNotFoundException.
	/// </summary>
	private Dictionary<BoardBrand, string> boardBrandLogoDict = new Dictionary<BoardBrand, string>(){
		{BoardBrand.toymachine, "Small_Mono_skateboard-toy-machine-logo-sk-board-stickers-skate-63663"},
		{BoardBrand.girl, "Small_Mono_girlLogoRed"},
		{BoardBrand.real, "Small_Mono_real-skateboards-logo-1500x1500"},
		{BoardBrand.foundation, "Foundation_Logo"},
		{BoardBrand.zero, "Zero_Logo_Long"},
		{BoardBrand.baker, "Baker_Logo"},
		{BoardBrand.deathwish, "Deathwish_Logo"},
		{BoardBrand.dgk, "Logo-DGK@2x"},
		{BoardBrand.revive, "Logo-Revive@2x"}
	};
	
	public BoardBrand boardLogo {
		get {
			return _boardBrand;
		}
		
		set {
			// The lookup runs before _boardBrand is stored, so an unmapped value throws and leaves
			// the previous brand in place. MakePixelPerfect then resizes the sprite to the new
			// image's native size.
			boardLogoSprite.spriteName = boardBrandLogoDict[value];
			_boardBrand = value;
			boardLogoSprite.MakePixelPerfect();
		}
	}
	
	/*
	 * Board Logo
	 *********************/
	
	
	/********************
	 * Board Model and Description
	 */
	
	public string boardBrand {
		get {
			// Returns the logo sprite name, not a human-readable brand label.
			return boardBrandLogoDict[_boardBrand];
		}
	}
	
	public string modelFullText {
		get {
			// Joins the two labels with a single space, so an empty description leaves a trailing
			// space.
			return boardModelLabel.text + " " + boardDescriptionLabel.text;
		}
	}
	
	public UILabel boardModelLabel;
	
	/// <summary>
	/// The label is the only storage for the model text, so the getter returns whatever the label
	/// currently shows.
	/// </summary>
	public string boardModel {
		get {
			return boardModelLabel.text;
		}
		
		set {
			boardModelLabel.text = value;
		}
	}
	
	public UILabel boardDescriptionLabel;
	
	public string boardDescription {
		get {
			return boardDescriptionLabel.text;
		}
		
		set {
			boardDescriptionLabel.text = value;
		}
	}
	
	
	/*
	 * Board Model and Description
	 *********************/
	
	
	/********************
	 * Grip Logo
	 */
	
	public UISprite gripLogoSprite;
	public UILabel gripBrandLabel;
	
	/// <summary>
	/// Grip, wheel and truck tables each need a none entry. Their setters look it up even when
	/// hiding the widgets, and a missing key would throw.
	/// </summary>
	private Dictionary<GripBrand, string> gripBrandLogoDict = new Dictionary<GripBrand, string>(){
		{GripBrand.none, ""},
		{GripBrand.mob, "Logo-Mob@2x"},
		{GripBrand.shakejunt, "Logo-ShakeJunt2@2x"},
		{GripBrand.brostyle, "Logo-BroStyle@2x"},
		{GripBrand.amgrip, "Logo-Amgrip@2x"}
	};
	
	private Dictionary<GripBrand, string> gripBrandDict = new Dictionary<GripBrand, string>(){
		{GripBrand.none, ""},
		{GripBrand.mob, "MOB GRIP"},
		{GripBrand.shakejunt, "SHAKE JUNT GRIP"},
		{GripBrand.brostyle, "BRO STYLE GRIP"},
		{GripBrand.amgrip, "AMGRIP"}
	};
	
	public GripBrand gripLogo {
		
		set {
			
			// For none, the sprite and both labels are disabled, but the model label text is not
			// cleared. There is no getter, so the current grip can only be read back through the
			// gripBrand label text.
			bool state = value != GripBrand.none;
			
			gripModelLabel.enabled = state;
			gripBrandLabel.enabled = state;
			gripLogoSprite.enabled = state;
			
			// With none this sets an empty sprite name and empty brand text before
			// MakePixelPerfect.
			gripLogoSprite.spriteName = gripBrandLogoDict[value];
			gripBrandLabel.text = gripBrandDict[value];
			gripLogoSprite.MakePixelPerfect();
		}
	}
	
	public string gripBrand {
		get {
			return gripBrandLabel.text;
		}
	}
	
	public UILabel gripModelLabel;
	
	public string gripModel {
		get {
			return gripModelLabel.text;
		}
		
		set {
			gripModelLabel.text = value;
		}
	}
	
	/*
	 * Grip Logo
	 * ************************/
	
	/********************
	 * Wheel Logo
	 */
	
	public UISprite wheelLogoSprite;
	public UILabel wheelBrandLabel;
	
	private Dictionary<WheelBrand, string> wheelBrandLogoDict = new Dictionary<WheelBrand, string>(){
		{WheelBrand.none, ""},
		{WheelBrand.pig, "Logo-Pig@2x"},
		{WheelBrand.spitfire, "Logo-Spitfire@2x"},
		{WheelBrand.gold, "Logo-Gold@2x"},
		{WheelBrand.force, "Logo-Force@2x"}
	};
	
	private Dictionary<WheelBrand, string> wheelBrandDict = new Dictionary<WheelBrand, string>(){
		{WheelBrand.none, ""},
		{WheelBrand.pig, "PIG WHEELS"},
		{WheelBrand.spitfire, "SPITFIRE WHEELS"},
		{WheelBrand.gold, "GOLD WHEELS"},
		{WheelBrand.force, "FORCE WHEELS"}
	};
	
	public WheelBrand wheelLogo {
		
		set {
			
			// Same pattern as gripLogo: none disables the wheel sprite and labels but still
			// assigns the empty table entries.
			bool state = value != WheelBrand.none;
			
			wheelModelLabel.enabled = state;
			wheelBrandLabel.enabled = state;
			wheelLogoSprite.enabled = state;
			
			wheelLogoSprite.spriteName = wheelBrandLogoDict[value];
			wheelBrandLabel.text = wheelBrandDict[value];
			wheelLogoSprite.MakePixelPerfect();
		}
	}
	
	public string wheelBrand {
		get {
			return wheelBrandLabel.text;
		}
	}
	
	public UILabel wheelModelLabel;
	
	public string wheelModel {
		get {
			return wheelModelLabel.text;
		}
		
		set {
			wheelModelLabel.text = value;
		}
	}
	/*
	 * Wheel Logo
	 ***************/
	
	/********************
	 * Truck Logo
	 */
	
	public UISprite truckLogoSprite;
	public UILabel truckBrandLabel;
	
	private Dictionary<TruckBrand, string> truckBrandLogoDict = new Dictionary<TruckBrand, string>(){
		{TruckBrand.none, ""},
		{TruckBrand.venture, "Logo-Venture@2x"},
		{TruckBrand.independent, "Logo-Independent@2x"},
		{TruckBrand.theeve, "Logo-Theeve@2x"},
		{TruckBrand.thunder, "Logo-Thunder@2x"},
		{TruckBrand.orion, "Logo-Orion@2x"}
	};
	
	private Dictionary<TruckBrand, string> truckBrandDict = new Dictionary<TruckBrand, string>(){
		{TruckBrand.none, ""},
		{TruckBrand.venture, "VENTURE TRUCKS"},
		{TruckBrand.independent, "INDEPENDENT TRUCKS"},
		{TruckBrand.theeve, "THEEVE TRUCKS"},
		{TruckBrand.thunder, "THUNDER TRUCKS"},
		{TruckBrand.orion, "ORION TRUCKS"}
	};
	
	public TruckBrand truckLogo {
		
		set {
			
			// Same pattern as gripLogo, applied to the truck sprite, brand label and model label.
			bool state = value != TruckBrand.none;
			
			truckModelLabel.enabled = state;
			truckBrandLabel.enabled = state;
			truckLogoSprite.enabled = state;
			
			truckLogoSprite.spriteName = truckBrandLogoDict[value];
			truckBrandLabel.text = truckBrandDict[value];
			truckLogoSprite.MakePixelPerfect();
		}
	}
	
	public string truckBrand {
		get {
			return truckBrandLabel.text;
		}
	}
	
	public UILabel truckModelLabel;
	
	public string truckModel {
		get {
			return truckModelLabel.text;
		}
		
		set {
			truckModelLabel.text = value;
		}
	}
	/*
	 * Truck Logo
	 ***************/
	
	/********************
	 * Purchase
	 */
	
	public UILabel boardPriceLabel;
	
	public UILabel boardPriceLabelLerped;
	
	public GameObject priceItems;
	public UISprite star;
	
	public int boardPrice {
		get {
			return _boardPrice;
		}
		
		set {
			// The price is written to the label as a plain integer string. The lerped label is
			// optional and only mirrors the text when it is assigned.
			boardPriceLabel.text = value.ToString();
			_boardPrice = value;
		
			if(boardPriceLabelLerped != null){
				boardPriceLabelLerped.text = boardPriceLabel.text;
			}
		}
	}
	
	public UIButton boardPurchaseButton;
	public UIButton boardPlayButton;
	
	/// <summary>
	/// Write-only. True hides the purchase button, price items and star, shows play, and clears the
	/// price text. False restores visibility but not the price text, so boardPrice must be set
	/// again to show a number.
	/// </summary>
	public bool isPurchased {
		set {
			if(value){
				boardPurchaseButton.active = false;
				boardPlayButton.active = true;
				boardPriceLabel.text = string.Empty;
				priceItems.active = false;
				star.active = false;
			}else{
				boardPurchaseButton.active = true;
				boardPlayButton.active = false;
				priceItems.active = true;
				star.active = true;
			}
		}
	}
	
	/// <summary>
	/// Disabling the collider stops clicks from reaching the button. SetState only changes its
	/// appearance, so both steps are needed to block a purchase.
	/// </summary>
	public bool isAffordable {
		set {
			if(value){
				
				boardPurchaseButton.GetComponent<Collider>().enabled = true;
				boardPurchaseButton.SetState(UIButtonColor.State.Normal, true);
				
			}else{
				
				boardPurchaseButton.GetComponent<Collider>().enabled = false;
				boardPurchaseButton.SetState(UIButtonColor.State.Disabled, true);
				
			}
		}
	}
	
	public bool justPurchased {
		set {
			// Same as isPurchased = true except that priceItems stays active. False does nothing.
			if(value){
				boardPurchaseButton.active = false;
				boardPlayButton.active = true;
				boardPriceLabel.text = string.Empty;
				star.active = false;
			}
		}
	}
	
	/*
	 * Purchase
	 ****************************/

	
}
