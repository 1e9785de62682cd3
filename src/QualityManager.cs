#region #Using directives

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion #Using directives

public class QualityManager : MonoBehaviour
{
    /// <summary>
    /// Used only as a swap target: materials whose shader is marmosetShadWithSpec get
    /// marmosetShadNoSpec on low-end devices.
    /// </summary>
    public Shader marmosetShadWithSpec;
    public Shader marmosetShadNoSpec;
    public Transform UINode;
    public UIRoot UIRootScript;
    public UIRoot blurRootScript;
    public UISprite skateScreenSizeRef;
    public UISprite menuScreenSizeRef;
    public UISprite vignette;
    public List<UITexture> screenSizeRefsUITex;
    public UIPanel leaderboardScrollPanel;
    public UITexture blurPlaneMenuForeground;
    public UIPanel m1MenuPanel;
    public UIPanel m12MenuPanel;
    public UIPanel m3MenuPanel;
    public UIPanel m4MenuPanel;
    public UIPanel m41MenuPanel;
    public UIPanel m42MenuPanel;

    public GameObject blurUnderlay_16_9;
    public GameObject blurUnderlay_4_3;
    public GameObject blurUnderlay_3_2;

    public int LODHigh;
    public int LODMed;
    public int LODLow;
    public Transform environmentNode;
    public Transform playerNode;
    /// <summary>
    /// Written by currentDevice through int.TryParse, so a failed parse leaves it at 0, not 18.
    /// </summary>
    public int testGenInEditor = 18;

    #region #Singleton

    private static QualityManager _instance = null;

    public static QualityManager Instance
    {
        get { return _instance; }
    }

    #endregion #Singleton

    #region #DeviceSpeed

    /// <summary>
    /// Takes the last two characters of SystemInfo.operatingSystem. Substring throws if that string
    /// is shorter than two characters. In the OSX editor the parse is skipped and the field keeps
    /// its value. Both branches return the same field, so the result only feeds the log line.
    /// </summary>
    private int currentDevice
    {
        get
        {
            string fullDeviceName = SystemInfo.operatingSystem;
            fullDeviceName = fullDeviceName.Substring(fullDeviceName.Length - 2, 2);
            if (Application.platform == RuntimePlatform.OSXEditor || int.TryParse(fullDeviceName, out testGenInEditor))
            {
                return testGenInEditor;
            }
            return testGenInEditor;
        }
    }

    private enum DeviceSpeed
    {
        slow,
        mediumiPad,
        medium,
        fast,
        androidFast,
        blazing
    }
    public bool canUseVideoExport
    {
        get
        {
            return false;
        }
    }
    public bool isUnknownDevice
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// True only for DeviceSpeed.slow (0), because the level function returns only 0, 2 or 4.
    /// </summary>
    public bool isSlowDevice
    {
        get
        {
            if (_getQUalityAndroidLevel() <= 1)
                return true;
            else return false;
        }
    }
    /// <summary>
    /// Recomputes the hardware level, and logs it, on every read. The if-chain in
    /// SetQualityLevelAndScreenSize reads it several times.
    /// </summary>
    private DeviceSpeed deviceSpeed
    {
        get
        {
            DeviceSpeed speed = (DeviceSpeed)_getQUalityAndroidLevel();
            if (Application.platform != RuntimePlatform.OSXEditor)
                Debug.Log("*************** android quality level " + Enum.GetName(typeof(DeviceSpeed), speed));
            return speed;
        }
    }
    private int newLeaderboardHeight
    {
        get
        {
            // Example: on a phone, 1136 - 308 = 828.
            return newScreenHeight - 308;
        }
    }
    private int newleaderboardPos
    {
        get
        {
            // Centres the panel below zero. For 828 this gives -414.
            return -(int)(newLeaderboardHeight / 2f);
        }
    }
    #endregion #DeviceSpeed

    #region #ResolutionConstants

    public Vector2 editorScreenRes
    {
        get
        {
            return new Vector2(750, 1136);
        }
    }

    private float aspect
    {
        get
        {
            // Height over width, so portrait 9:16 gives 1.78 and 3:4 gives 1.33. The thresholds
            // below compare against these values.
            return (((float)DHScreen.Instance.height) / ((float)DHScreen.Instance.width));
        }
    }

    public int newScreenHeight
    {
        get
        {
            if (AndroidResolutionSingleton.Instance.isAndroidPhone)
                return 1136;
            else
                return 1536;
        }
    }

    public int newScreenWidth
    {
        get
        {
            // Example: 1136 / 1.775 = 640, plus 2 gives 642. The extra 2 pixels overshoot the edge
            // rather than leave a gap from truncation.
            return 2 + (int)((1f / aspect) * newScreenHeight);
        }
    }

    private float newBlurPlaneMenuForegroundPos
    {
        get
        {
            // UV offset as a fraction of the virtual height, e.g. -160 / 1136 ≈ -0.141.
            return -(160f / newScreenHeight);
        }
    }

    private float newMenuPanelHeight
    {
        get
        {
            return newScreenHeight - 160;
        }
    }
    #endregion #ResolutionConstants

    #region #Methods

    /// <summary>
    /// Fills the screen below a top strip of topBitsHeight. With H = 1536 and a strip of 160, the
    /// centre y is -688 and the height is 1376.
    /// </summary>
    private void SetMenuPanel(UIPanel thisPanel, float topBitsHeight)
    {
        thisPanel.SetRect(thisPanel.baseClipRegion.x, -(newScreenHeight / 2f) + (topBitsHeight / 2f), thisPanel.width, newScreenHeight - topBitsHeight);
    }

    /// <summary>
    /// Returns only slow (0), medium (2) or androidFast (4). The first tier is met if any one of
    /// core count, RAM or VRAM is high. The third tier needs all three.
    /// </summary>
    private int _getQUalityAndroidLevel()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            Debug.Log("SystemInfo.processorCount:" + SystemInfo.processorCount);
            Debug.Log("SystemInfo.systemMemorySize:" + SystemInfo.systemMemorySize);
            Debug.Log("SystemInfo.graphicsMemorySize:" + SystemInfo.graphicsMemorySize);
        }
        int quality = (int)DeviceSpeed.slow;
        if (SystemInfo.processorCount > 8 || SystemInfo.systemMemorySize > 4095 || SystemInfo.graphicsMemorySize > 250)
        {
            quality = (int)DeviceSpeed.androidFast;
        }
        else if (SystemInfo.processorCount == 8 || SystemInfo.systemMemorySize > 2047 || SystemInfo.graphicsMemorySize > 192)
        {
            quality = (int)DeviceSpeed.medium;
        }
        else if (SystemInfo.processorCount >= 4 && SystemInfo.systemMemorySize >= 1024 && SystemInfo.graphicsMemorySize > 94)
        {
            quality = (int)DeviceSpeed.medium;
        }
        else
        {
            quality = (int)DeviceSpeed.slow;
        }
        Debug.Log("_getQUalityAndroidLevel " + quality);
        return quality;
    }

    private void SetTexToFullScreenDimensions(Transform theTransform)
    {
        // Width follows the real screen ratio, scaled to the virtual height, so the texture covers
        // the full screen.
        theTransform.GetComponent<UITexture>().width = (int)((((float)DHScreen.Instance.width) / ((float)DHScreen.Instance.height)) * newScreenHeight);
        theTransform.GetComponent<UITexture>().height = newScreenHeight;
    }
    /// <summary>
    /// Needs objects tagged "Environment" and "PlayerController" in the scene, otherwise transform
    /// access throws. Menu sizing comes before the quality branch, so it applies on every tier.
    /// </summary>
    public void SetQualityLevelAndScreenSize()
    {
        environmentNode = GameObject.FindWithTag("Environment").transform;
        playerNode = GameObject.FindWithTag("PlayerController").transform;
        PlayerController PlayerControllerScript = GameObject.FindWithTag("PlayerController").GetComponent<PlayerController>();
        // Global cap set high here. Per-node LOD calls below then lower individual shaders.
        Shader.globalMaximumLOD = LODHigh;
        UIRootScript.manualHeight = newScreenHeight;
        blurRootScript.manualHeight = newScreenHeight;
        skateScreenSizeRef.height = newScreenHeight;
        skateScreenSizeRef.width = newScreenWidth;
        menuScreenSizeRef.height = newScreenHeight;
        menuScreenSizeRef.width = newScreenWidth;
        // 5 pixels of overdraw keep the vignette past the screen edges after rounding.
        vignette.height = newScreenHeight + 5;
        vignette.width = newScreenWidth + 5;
        // aspect ≤ 1.4 enables the 3_2 object, ≥ 1.6 enables 16_9, and anything between enables
        // 4_3.
        if (aspect <= 1.4f)//4:3
        {
            blurUnderlay_16_9.active = false;
            blurUnderlay_4_3.active = false;
            blurUnderlay_3_2.active = true;
        }
        else if (aspect >= 1.6f)//16:9
        {
            blurUnderlay_16_9.active = true;
            blurUnderlay_4_3.active = false;
            blurUnderlay_3_2.active = false;
        }
        else
        {
            blurUnderlay_16_9.active = false;
            blurUnderlay_4_3.active = true;
            blurUnderlay_3_2.active = false;
        }
        // All three are sized, not just the active one, so each fits the current screen whenever
        // it is shown.
        SetTexToFullScreenDimensions(blurUnderlay_16_9.transform);
        SetTexToFullScreenDimensions(blurUnderlay_4_3.transform);
        SetTexToFullScreenDimensions(blurUnderlay_3_2.transform);


        //new for mobile app: hack for whitescreen on iOS7, since adjusting uiroot makesBlurPlane not cover whole screen
        Rect newUVRect = blurPlaneMenuForeground.uvRect;
        newUVRect.y = newBlurPlaneMenuForegroundPos;
        blurPlaneMenuForeground.uvRect = newUVRect;
        //new for mobile app: hack for whitescreen on iOS7


        SetMenuPanel(m1MenuPanel, 892);
        SetMenuPanel(m12MenuPanel, 282);
        SetMenuPanel(m3MenuPanel, 160);
        SetMenuPanel(m4MenuPanel, 160);
        SetMenuPanel(m41MenuPanel, 282);
        SetMenuPanel(m42MenuPanel, 282);
        leaderboardScrollPanel.SetRect(0, newleaderboardPos, leaderboardScrollPanel.width, newLeaderboardHeight);
        Debug.Log("Detected " + currentDevice + ", setting quality for a " + deviceSpeed + " device");
        if (deviceSpeed == DeviceSpeed.slow)
        {
            QualitySettings.SetQualityLevel(0, false);
            // Gear meshes may not exist yet, so spec is stripped once assets finish loading.
            AssetManager.Instance.onAssetsLoaded += this.TurnOffGearSpec;
            this.TurnOffBoardShadow(PlayerControllerScript);
            this.TurnOffShoeShadow(PlayerControllerScript);
            SetTreeLod(environmentNode, LODLow);
            SetTreeLod(playerNode, LODLow);
            if (Application.loadedLevelName == "Tutorial_Final")

            {

                // Light grey ambient for the tutorial scene; plain white elsewhere.
                RenderSettings.ambientLight = new Color(0xF4 / 255f, 0xF4 / 255f, 0xF4 / 255f);

            }
            else
            {
                RenderSettings.ambientLight = Color.white;

            }
            // All lights under the environment are switched off on the slowest tier only.
            Light[] environmentLights = environmentNode.GetComponentsInChildren<Light>();

            foreach (Light L in environmentLights)
            {

                L.enabled = false;

            }
        }
        else if (deviceSpeed == DeviceSpeed.mediumiPad){

            QualitySettings.SetQualityLevel(0, false);
            this.TurnOffBoardShadow(PlayerControllerScript);
            this.TurnOffShoeShadow(PlayerControllerScript);
            // maximumLOD is set on the shared Shader object, so every material using that shader
            // takes the value of the last call.
            SetTreeLod(playerNode, LODMed);
            SetTreeLod(environmentNode, LODMed);
        }
        else if (deviceSpeed == DeviceSpeed.medium)
        {
            Debug.Log("medium");
            QualitySettings.SetQualityLevel(3, false);
            this.TurnOffBoardShadow(PlayerControllerScript);
            this.TurnOffShoeShadow(PlayerControllerScript);
            SetTreeLod(playerNode, LODMed);
            SetTreeLod(environmentNode, LODMed);
        }
        else if (deviceSpeed == DeviceSpeed.fast)
        {
            Debug.Log("fast");
            QualitySettings.SetQualityLevel(3, false);

            SetTreeLod(environmentNode, LODHigh);
            SetTreeLod(playerNode, LODHigh);
        }
        else if (deviceSpeed == DeviceSpeed.androidFast)
        {
            Debug.Log("android fast");
            QualitySettings.SetQualityLevel(4, false);
            this.TurnOffBoardShadow(PlayerControllerScript);
            this.TurnOffShoeShadow(PlayerControllerScript);
            SetTreeLod(environmentNode, LODHigh);
            SetTreeLod(playerNode, LODHigh);
        }
        else if (deviceSpeed == DeviceSpeed.blazing)
        {
            Debug.Log("blazing");
            // The only tier that passes true, applying expensive quality changes immediately.
            QualitySettings.SetQualityLevel(5, true);
            SetTreeLod(environmentNode, LODHigh);
            SetTreeLod(playerNode, LODHigh);

        }
        Debug.Log("device speed:" + deviceSpeed);
        // Runs after the LOD and quality changes, and only if an InfinityPlane exists under the
        // environment.
        SetTutInfinityPlane();
    }
    private void SetTutInfinityPlane()
    {
        InfinityPlane infinityPlaneScript = GameObject.FindWithTag("Environment").GetComponentInChildren<InfinityPlane>();
        if (infinityPlaneScript != null)
        {
            infinityPlaneScript.Initialize();
        }
    }
    private void TurnOffBoardShadow(PlayerController PlayerControllerScript)
    {
        // The object is activated briefly because GetComponentsInChildren skips inactive children
        // by default. The projector is then disabled and the object hidden again. Index 0 throws
        // if no projector exists.
        PlayerControllerScript.boardBlobShadow.active = true;
        PlayerControllerScript.boardBlobShadow.GetComponentsInChildren<Projector>()[0].enabled = false;
        PlayerControllerScript.boardBlobShadow.active = false;
    }

    private void TurnOffShoeShadow(PlayerController PlayerControllerScript)
    {
        PlayerControllerScript.leftShoeBlobShadow.GetComponent<Projector>().enabled = false;
        PlayerControllerScript.rightShoeBlobShadow.GetComponent<Projector>().enabled = false;

    }

    /// <summary>
    /// keepFirst is never set to true, so every matching material is swapped.
    /// </summary>
    private void TurnOffEnvSpec()
    {
        bool keepFirst = false;
        MeshRenderer[] loadedMeshRenders;
        loadedMeshRenders = this.environmentNode.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer thisMesh in loadedMeshRenders)
        {
            foreach (Material mat in thisMesh.materials)
            {

                if (keepFirst == false)
                {
                    if (mat.shader == this.marmosetShadWithSpec)
                    {
                        mat.shader = marmosetShadNoSpec;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Signature matches the onAssetsLoaded event; its argument is ignored. Reading
    /// renderer.materials creates per-renderer material instances.
    /// </summary>
    private void TurnOffGearSpec(bool unused)
    {
        MeshRenderer[] loadedMeshRenders;
        loadedMeshRenders = this.playerNode.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer thisMesh in loadedMeshRenders)
        {
            foreach (Material mat in thisMesh.materials)
            {

                if (mat.shader == this.marmosetShadWithSpec)
                {
                    mat.shader = marmosetShadNoSpec;
                }
            }
        }

    }
    #endregion #Methods

    private void SetUILod()
    {
        MeshRenderer[] loadedMeshRenders = UINode.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer thisMesh in loadedMeshRenders)
        {

            foreach (Material mat in thisMesh.materials)
            {

                mat.shader.maximumLOD = LODHigh;
            }
        }
    }
    private void SetTreeLod(Transform node, int LODin)
    {
        MeshRenderer[] loadedMeshRenders = node.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer thisMesh in loadedMeshRenders)
        {

            foreach (Material mat in thisMesh.materials)
            {

                mat.shader.maximumLOD = LODin;
            }
        }
    }


    void Awake()
    {
        // The first instance stays the singleton; later ones never replace it.
        if (QualityManager._instance == null)
        {
            QualityManager._instance = this;
        }
    }


}
