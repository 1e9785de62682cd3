#region #Using directives

using UnityEngine;

#endregion #Using directives

public class SetAndroidRes : MonoBehaviour
{
    #region #Methods

    void Awake()
    {
        // Logs the screen size before DHScreen applies the Android resolution, for comparison.
        Debug.Log("AndroidResolutionSingleton.Instance.dpi:" + AndroidResolutionSingleton.Instance.dpi);
        Debug.Log("xxx before width:" + Screen.width + " height:" + Screen.height);
        DHScreen.Instance.SetAndroidRes();
    }

    #endregion #Methods
}
