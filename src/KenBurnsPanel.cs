/*
 * Animates a slow pan and zoom over an atlas image and a matching blurred sprite by rewriting the
 * sprites' atlas rectangles each frame. Each cycle picks random start and end positions and sizes
 * and a length of 7 to 9 seconds. crossfadeDuration before the end, it activates nextPanel, starts
 * it on a fresh cycle and plays both alpha tweens. At the end it resets and deactivates itself,
 * leaving nextPanel running. A panel with no next panel restarts its own cycle, and timing uses
 * real time, independent of timeScale.
 */
using UnityEngine;

public class KenBurnsPanel : MonoBehaviour 
{
	public bool isStartingPanel;
	public KenBurnsPanel nextPanel;
	public UISprite imageSprite;
	public UISprite blurSprite;
	
	public Vector2 atlasStartPos;
	public Vector2 blurAtlasStartPos;
	
	private float _currentCycleTime;
	private float _currentCycleLength;
	
	private Vector2 _startRelativePos;
	private float _startRelativeSize;
	
	private Vector2 _endRelativePos;
	private float _endRelativeSize;
	
	private Vector2 _relativeArea;
	
	private Vector2 _topLeftPossible;
	private Vector2 _bottomRightPossible;
	private Vector2 _possibleArea;
	
	// Hard coded
	public Vector2 panelSize = new Vector2(640, 156);
	/// <summary>
	/// Assigned from a Vector2, so z is 0; only x and y are read.
	/// </summary>
	public Vector3 textureSize = new Vector2(895, 341);
	/// <summary>
	/// BeginNewCycle draws each cycle length uniformly from the range set by this field and the
	/// next.
	/// </summary>
	private float maxCycleTime = 9;
	private float minCycleTime = 7;
	public float crossfadeDuration = 1;
	public Vector2 atlasStartDimension = new Vector2(640, 156);
	public Vector2 blurAtlasStartDimension = new Vector2(640, 88);
	public float blurAtlasTextureScale = 1;

	/// <summary>
	/// Write-only: copies the sprite's atlas data, sets width and height truncated to int, and
	/// writes the data back. The three setters below follow the same pattern for position and for
	/// the blur sprite.
	/// </summary>
	Vector2 _currentDimensions 
	{
		set 
		{
			UISpriteData data = imageSprite.GetAtlasSprite();
			data.width = (int)value.x;
			data.height = (int)value.y;
			imageSprite.SetAtlasSprite (data);
		}
	}
	Vector2 _currentPosition 
	{
		set 
		{
			UISpriteData data = imageSprite.GetAtlasSprite();
			data.x = value.x;
			data.y = value.y;
			imageSprite.SetAtlasSprite (data);
		}
	}
	Vector2 _currentBlurDimensions 
	{
		set 
		{
			UISpriteData data = blurSprite.GetAtlasSprite();
			data.width = (int)value.x;
			data.height = (int)value.y;
			blurSprite.SetAtlasSprite (data);
		}
	}
	Vector2 _currentBlurPosition 
	{
		set 
		{
			UISpriteData data = blurSprite.GetAtlasSprite();
			data.x = value.x;
			data.y = value.y;
			blurSprite.SetAtlasSprite (data);
		}
	}
	Vector2 _currentRelativePos 
	{
		set 
		{
			// Maps a fraction onto the possible area: with an area width of 255 and a fraction of
			// 0.5, x becomes atlasStartPos.x plus 127.5.
			_currentPosition = new Vector2(_topLeftPossible.x+_possibleArea.x*value.x,_topLeftPossible.y+_possibleArea.y*value.y);
			// The blur sprite takes the same offsets from its own scaled start position, plus 156
			// in y.
			_currentBlurPosition = new Vector2(blurAtlasStartPos.x+_possibleArea.x*value.x,blurAtlasStartPos.y+_possibleArea.y*value.y +  156);
		}
	}
	
	float _lastRealTime;
	/// <summary>
	/// Each read also resets the reference time, so the property must be read once per frame; a
	/// second read in the same frame returns close to zero.
	/// </summary>
	float _timeDelta { get { float returnVal = Time.realtimeSinceStartup - _lastRealTime; _lastRealTime = Time.realtimeSinceStartup; return returnVal; } }
	
	public TweenAlpha _tweenAlpha;
	public TweenAlpha _blurTweenAlpha;

	void OnApplicationPause(bool state)
	{
	}

	void BeginNewCycle()
	{
		// y is drawn from 2.8 to 3.5 while x stays within 0 to 1.
		_startRelativePos = new Vector2(Random.Range(0f,1f), Random.Range(2.8f, 3.5f));
		_startRelativeSize = Random.Range(.7f,1f);
		
		_endRelativePos = new Vector2(Random.Range(0f,1f), Random.Range(2.8f, 3.5f));
		_endRelativeSize = Random.Range(.7f,1);
		
		// The difference between the size-scaled end and start positions; Update moves the
		// position along it.
		_relativeArea = _endRelativePos*_endRelativeSize-_startRelativePos*_startRelativeSize;
		
		_currentCycleTime = 0;
		_currentCycleLength = Random.Range(minCycleTime, maxCycleTime);
		// Resets the real-time reference so the cycle's first delta is measured from now.
		_lastRealTime = Time.realtimeSinceStartup;
	}

	void Update () 
	{
		_currentCycleTime += _timeDelta;
		// Progress is time divided by twice the cycle length, so by the end of the cycle half of
		// _relativeArea has been covered.
		_currentRelativePos = _startRelativePos+_relativeArea*(_currentCycleTime/(_currentCycleLength*2));
		// Size moves linearly over the full cycle: from 0.7 to 1, the halfway point gives 0.85.
		float currentSize = _startRelativeSize + (_endRelativeSize - _startRelativeSize)*(_currentCycleTime/_currentCycleLength);
		// With size 0.85, the 640x156 default becomes 544x132 after int truncation.
		_currentDimensions = atlasStartDimension*currentSize;
		_currentBlurDimensions = blurAtlasStartDimension*currentSize;
		
		// Start loading and fading next panel
		if (_currentCycleTime >= _currentCycleLength-crossfadeDuration && nextPanel != null && !fadingOut)
		{
			// fadingOut limits this block to one run per cycle, until SwitchToNextPanel clears it.
			nextPanel.gameObject.active = true;
			nextPanel.blurSprite.gameObject.active = true;
			nextPanel.BeginNewCycle();
			// Raises this panel's sprites to depth 1 while they fade; SwitchToNextPanel puts them
			// back to 0.
			imageSprite.depth = 1;
			blurSprite.depth = 1;
			_tweenAlpha.enabled = true;
			_blurTweenAlpha.enabled = true;
			_tweenAlpha.Play();
			_blurTweenAlpha.Play();
			fadingOut = true;
		}
		
		// Active/switch to next panel
		if (_currentCycleTime >= _currentCycleLength)
		{
			// With no next panel, the crossfade never starts and the cycle restarts in place.
			if (nextPanel != null)
			{
				SwitchToNextPanel();
			}
			else
			{
				BeginNewCycle();
			}
		}
	}

	bool fadingOut;

	void SwitchToNextPanel()
	{
		fadingOut = false;
		nextPanel.gameObject.active = true;
		nextPanel.blurSprite.gameObject.active = true;
		// The tweens are rewound and disabled so they play from the beginning the next time this
		// panel fades out.
		_tweenAlpha.ResetToBeginning();
		_blurTweenAlpha.ResetToBeginning();
		_tweenAlpha.enabled = false;
		_blurTweenAlpha.enabled = false;
		imageSprite.depth = 0;
		blurSprite.depth = 0;
		_currentCycleTime = 0;
		// Deactivating runs OnDisable, which moves the image sprite back to atlasStartPos.
		gameObject.active = false;
		blurSprite.gameObject.active = false;
	}
	void Start () 
	{
		// Applies blurAtlasTextureScale to the blur start size and position before anything reads
		// them.
		blurAtlasStartDimension = new Vector2(blurAtlasStartDimension.x*blurAtlasTextureScale, blurAtlasStartDimension.y*blurAtlasTextureScale);
		blurAtlasStartPos = new Vector2(blurAtlasStartPos.x*blurAtlasTextureScale, blurAtlasStartPos.y*blurAtlasTextureScale);
		if (imageSprite == null)
		{
			imageSprite = GetComponent<UISprite>();
		}
		if (_tweenAlpha == null)
		{
			_tweenAlpha = GetComponent<TweenAlpha>();
		}
		// blurSprite has no fallback here and must already be assigned.
		_blurTweenAlpha = blurSprite.GetComponent<TweenAlpha>();
		_topLeftPossible = atlasStartPos;
		// With the defaults, the possible area is 255 by 29: 895-640 wide and 341-(156+156) high.
		_bottomRightPossible = new Vector2(_topLeftPossible.x+textureSize.x-panelSize.x,_topLeftPossible.y+textureSize.y-(panelSize.y+156));
		_possibleArea = _bottomRightPossible-_topLeftPossible;
		BeginNewCycle();
		if (isStartingPanel)
		{
			BeginNewCycle();
		}
		else
		{
			// A non-starting panel stays off until a previous panel activates it.
			gameObject.active = false;
			blurSprite.gameObject.active = false;
		}
	}

	void OnEnable()
	{
		// Resets the reference time so the first delta after reactivation leaves out the time
		// spent inactive.
		_lastRealTime = Time.realtimeSinceStartup;
	}

	void OnDisable()
	{
		_currentPosition = atlasStartPos;
	}
}
