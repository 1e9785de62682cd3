#region #Using directives

using System;
using System.Collections.Generic;
using UnityEngine;
#endregion #Using directives

[Serializable]
public class SkateSurface
{
    public float frictionStiffness;
    public float surfaceHardness;
    public float getSurfaceHardness { get { return surfaceHardness; } }

    public PhysicMaterial physicMaterial;
    public AudioClip rollingSoundSlow;
    public AudioClip rollingSoundFast;

    public bool hasClicks;
    public float clickSpacing;
    public AudioClip[] clicksSlowFront;
    public AudioClip[] clicksSlowBack;
    public AudioClip[] clicksFastFront;
    public AudioClip[] clicksFastBack;

    public AudioClip[] ollieScooped;
    public AudioClip[] ollieSlow;
    public AudioClip[] ollieFast;

    public AudioClip[] boardLand;
    public AudioClip[] boardImpacts;
    public AudioClip[] wheelImpacts;

}

[Serializable]
public class GrindSurface
{
    public float wheelFrictionMultiplier;
    public PhysicMaterial physicMaterial;
    public AudioClip[] grindGeneralStart;
    public AudioClip[] grindGeneralLoop;
    public AudioClip[] grindGeneralEnd;
}

/// <summary>
/// Maps physic materials to surface sound and friction sets. The lookups are static, so they work
/// from anywhere, but only after Start has run. Another instance's Start would rebuild them.
/// </summary>
public class SurfaceManager : MonoBehaviour
{
    public SkateSurface[] skateSurfaces;
    public GrindSurface[] grindSurfaces;

    private static SkateSurface defaultSkateSurface;
    private static GrindSurface defaultGrindSurface;

    private static Dictionary<PhysicMaterial, SkateSurface> skateDict;
    private static Dictionary<PhysicMaterial, GrindSurface> grindDict;

    public static PhysicMaterial currentWheelPhysicMaterial
    {
        get { return PlayerController.Instance.boardScript.wheels.currentPhysicMaterial; }
    }

    public static SkateSurface currentSkateSurface
    {
        get
        {
            return GetSkateSurface(currentWheelPhysicMaterial);
        }
    }

    #region #MonoBehaviour
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Set up defaults
        defaultSkateSurface = skateSurfaces[0];
        defaultGrindSurface = grindSurfaces[0];

        skateDict = new Dictionary<PhysicMaterial, SkateSurface>();

        for (int i = 0; i < skateSurfaces.Length; i++)
        {
            // Entries without a material are skipped and can only be reached as the default. A
            // duplicate material makes Add throw.
            if (skateSurfaces[i].physicMaterial != null) skateDict.Add(skateSurfaces[i].physicMaterial, skateSurfaces[i]);

        }

        grindDict = new Dictionary<PhysicMaterial, GrindSurface>();
        for (int i = 0; i < grindSurfaces.Length; i++)
        {
            if (grindSurfaces[i].physicMaterial != null) grindDict.Add(grindSurfaces[i].physicMaterial, grindSurfaces[i]);

        }


    }
    #endregion #MonoBehaviour
    #region #Methods

    public static SkateSurface GetSkateSurface(PhysicMaterial mat)
    {
        // Unity's bool conversion treats a null or destroyed material as missing, which falls back
        // to the default surface.
        if (mat && skateDict.ContainsKey(mat))
        {
            return skateDict[mat];

        }
        else
        {
            return defaultSkateSurface;
        }
    }

    private static GrindSurface GetGrindSurface(PhysicMaterial mat)
    {
        if (mat && grindDict.ContainsKey(mat))
        {
            return grindDict[mat];
        }
        else
        {
            return defaultGrindSurface;
        }
    }



    #endregion #Methods
}
