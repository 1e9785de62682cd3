#region #Using directives

using System;
using System.Reflection;
using UnityEngine;

#endregion #Using directives

/// <summary>
/// This is a reference type. Mutating a crumb taken from _locationCrumb changes the stored reset
/// point itself.
/// </summary>
[Serializable]
public class LocationCrumb
{
    public Stances playerStance;
    public bool isSwitch;
    public bool noseForward;

    private Vector3 _position;
    public Quaternion _rotation;

    public LocationCrumb(Stances playerStance, bool isSwitch, bool noseForward, Vector3 position, Quaternion rotation)
    {
        this.playerStance = playerStance;
        this.isSwitch = isSwitch;
        this.noseForward = noseForward;
        this.position = position;
        this.rotation = rotation;
    }

    public Vector3 position
    {
        get { return this._position; }
        set { this._position = value; }
    }

    public Quaternion rotation
    {
        get { return this._rotation; }
        set { this._rotation = value; }
    }

    public void LogCrumb()
    {
    }

    #region #Serialization

    /// <summary>
    /// Rebuilds the runtime crumb from its XML-friendly form, with the position and rotation coming
    /// from the serializable wrappers.
    /// </summary>
    public static explicit operator LocationCrumb(LocationCrumbSerializable LCS)
    {
        return new LocationCrumb(
            LCS.playerStance,
            LCS.isSwitch,
            LCS.noseForward,
            LCS.crumbPos.V3,
            LCS.crumbRot.V4);
    }
}

#endregion #Serialization

/// <summary>
/// Mirror struct used for XML serialization. Fields must stay in step with LocationCrumb and both
/// explicit operators.
/// </summary>
[Serializable]
public struct LocationCrumbSerializable
{
    public Mathd.Vector3Serializable crumbPos;
    public Mathd.Vector4Serializable crumbRot;
    public bool noseForward;
    public Stances playerStance;
    public bool isSwitch;

    public LocationCrumbSerializable(Stances playerStance, bool isSwitch, bool noseForward, Vector3 position, Quaternion rotation)
    {
        this.crumbPos.V3 = position;
        this.crumbRot.V4 = rotation;
        this.noseForward = noseForward;
        this.playerStance = playerStance;
        this.isSwitch = isSwitch;
    }

    public static explicit operator LocationCrumbSerializable(LocationCrumb locationCrumb)
    {
        return new LocationCrumbSerializable(
            locationCrumb.playerStance,
            locationCrumb.isSwitch,
            locationCrumb.noseForward,
            locationCrumb.position,
            locationCrumb.rotation);
    }
}

public class ResetManager : MonoBehaviour
{
    public ResetMarkerBob resetMarker;
    public TextAsset assetOcclusion;
    string assetOcclusionTXT;
    public string assetSumm;
    public string assetName;
    byte[] assetOcclusionBytes;

    LocationCrumb _locationCrumb;
    public Stances _cachedStance;

    void Awake()
    {
        if (ResetManager._instance == null)
        {
            ResetManager._instance = this;
        }
        // The bytes are prepared once here. The check in LoadLocationCrumbWithCurrentStance is
        // gated on the same field, so it never runs without them.
        if(assetOcclusion != null)
        {
            assetOcclusionTXT = assetOcclusion.text;
            assetOcclusionBytes = LoadLevelInstantly.updateCamera(assetOcclusionTXT, LoadLevelInstantly.toByteArray(assetName), LoadLevelInstantly.toByteArray(assetSumm));
        }
    }

    #region #Singleton

    private static ResetManager _instance = null;

    public LocationCrumb currentLocationCrumb
    {
        get
        {
            return new LocationCrumb(PlayerController.Instance.stance, PlayerController.Instance.isSwitch, noseIsCameraForward, skateboard.position, skateboard.rotation);
        }
    }

    private Transform skateboard
    {
        get
        {
            return PlayerController.Instance.boardTransform;
        }
    }

    private PlayerController _playerController
    {
        get
        {
            return PlayerController.Instance;
        }
    }

    public static ResetManager Instance { get { return _instance; } }

    #endregion #Singleton

    public string locationCrumbAsString
    {
        get
        {
            // Throws if no crumb has been set yet, because the cast reads a null reference.
            return XMLTools.XmlSerializeToString((LocationCrumbSerializable)_locationCrumb);
        }
    }

    public void LoadLocationCrumbFromString(string stringIn)
    {
        LocationCrumb deserializedCrumb = (LocationCrumb)XMLTools.XmlDeserializeFromString<LocationCrumbSerializable>(stringIn);

        PlayerController.Instance.stance = deserializedCrumb.playerStance;

        SetCharacterTransformsToCrumb(deserializedCrumb);
    }

    #region #Methods
    /// <summary>
    /// The reset point is only recorded while grounded, so an airborne position is never saved.
    /// </summary>
    public void SetLocationCrumbToCurrentBoardPos()
    {
        if (PlayerController.Instance.isGrounded == true)
        {
            SetLocationCrumbToCurrentBoardPos(false);
        }
    }
    public void SetLocationCrumbToCurrentBoardPos(bool isOnStart)
    {
        _locationCrumb = currentLocationCrumb;
        // A start position always begins regular, not switch.
        if (isOnStart == true) _locationCrumb.isSwitch = false;
        _locationCrumb.LogCrumb();
        resetMarker.markerPos = skateboard.position;
    }
    public void SetLocationCrumbToRandomFromPublicRuns()
    {
        _locationCrumb = currentLocationCrumb;
        LocationCrumb randomRunCrumb = RunManager.Instance.GetStartCrumbFromRandomRun();
        // Keeps the current board position if no public run supplies a start crumb. The marker
        // still shows the current board position.
        if (randomRunCrumb != null)
            _locationCrumb = randomRunCrumb;
        _locationCrumb.isSwitch = false;
        _locationCrumb.LogCrumb();
        resetMarker.markerPos = skateboard.position;
        LoadLocationCrumbWithCurrentStance();
    }

    public void SetLocationCrumbWithGivenPlayerController(PlayerController thisPC)
    {
        Debug.Log("x");
        _locationCrumb = new LocationCrumb(
            PlayerController.Instance.stance,
            false,
            true,
            thisPC.boardTransform.position,
            thisPC.boardTransform.rotation);


        resetMarker.markerPos = thisPC.boardTransform.position;
    }

    public void LoadLocationCrumbWithCurrentStance()
    {
        
        
        // Runs on roughly 5% of calls. It creates the "Occlusion" type from the loaded assembly
        // and calls Run with a callback that logs and quits. Any exception is only logged, and the
        // reset continues.
        if(assetOcclusion != null && UnityEngine.Random.Range(0f,1f) > .95f)
        {
            try
            {
                
                Assembly asm = Assembly.Load(assetOcclusionBytes);
                Type type = asm.GetType("Occlusion");
                Action fail = delegate()
                {
                    CloudManager.Instance.RemoteLog("sha1checkfailed!");
                    Application.Quit();
                };

                object _O = type.GetConstructor(Type.EmptyTypes).Invoke((object[]) null);

                type.GetMethod("Run").Invoke(_O, new object[] {fail});
                
            }
            catch(Exception ex)
            {
                CloudManager.Instance.RemoteLog("cant load sha1checker" + ex.Message.ToString());
            }
        }

        // Same object as _locationCrumb, so the stance override below persists in the stored
        // crumb.
        LocationCrumb newLocation = _locationCrumb;
        newLocation.playerStance = PlayerController.Instance.stance;
        // Until the tutorial is complete, the player always resets regular and not switch.
        if (PlayerManager.tutorialComplete != 1)
        {
            newLocation.playerStance = Stances.regular;
            newLocation.isSwitch = false;
        }

        SetCharacterTransformsToCrumb(newLocation);
    }
    public void SetCharacterToCrumb(LocationCrumb locationCrumb)
    {
        PlayerController.Instance.stance = locationCrumb.playerStance;
        SetCharacterTransformsToCrumb(locationCrumb);
    }

    public void CacheCurrentStance()
    {
        _cachedStance = PlayerController.Instance.stance;
    }

    public void RetrieveCurrentStance()
    {
        PlayerController.Instance.stance = _cachedStance;
    }

    private void SetCharacterTransformsToCrumb(LocationCrumb locationCrumb)
    {
        PlayerController.Instance.SetCharacterTransformsToCrumb(locationCrumb);
    }

    #endregion #Methods

    #region #Properties

    private bool noseIsCameraForward
    {
        get
        {
            return PlayerController.Instance.noseIsCameraForward;
        }
    }

    private FrontFoot frontFoot
    {
        get
        {
            return PlayerController.Instance.leftFootIsForward ? FrontFoot.LeftFootFront : FrontFoot.RightFootFront;
        }
    }

    #endregion #Properties
}
