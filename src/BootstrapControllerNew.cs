/*
 * Bootstraps the app: on start it persists across scene loads, additively loads one UI scene,
 * parses an optional conditions text, then enables the front and back number plates after two
 * seconds. In the editor with a debug platform other than None, the switch picks the scene and may
 * raise anti-aliasing and set the static mobile flag. Otherwise the Android GL1 UI is loaded and
 * the flag is set. The number plate properties look their objects up by name on every read.
 */
using UnityEngine;
using System.Collections;

public class BootstrapControllerNew : MonoBehaviour {
    private NumberPlate m_numberPlateBack;
    private NumberPlate m_numberPlateFront;
    
    public TextAsset conditions;
    public static bool isIPhoneOrAndroid;
    public DebugPlatform m_DebugPlatform;

    public enum DebugPlatform
    {
        None,
        iPhone,
        iPad,
        Android,
        Web,
        Standalone
    }

    public NumberPlate cachedNumberPlateBack 
    { 
        get 
        {
            // The object is looked up by name on every access, so the backing field is overwritten
            // rather than used as a cache; with no object of this name, GetComponent is called on
            // null and throws.
            m_numberPlateBack = GameObject.Find("Number Plate Back").GetComponent<NumberPlate>();
            return m_numberPlateBack;
        } 
    }

    public NumberPlate cachedNumberPlateFront
    {
        get 
        {
            m_numberPlateFront = GameObject.Find("Number Plate Front").GetComponent<NumberPlate>();
            return m_numberPlateFront;
        }
    }

    IEnumerator Start()
    {
		DebugEx.Log("Game started!");
        Debug.Log("Start Bootstrap Controller");
        DontDestroyOnLoad(this);
        LoadUI();
        
        if (conditions != null)
            ConditionParser.Deserialize(conditions.text);
        
        // The plates are enabled only after a two-second wait, by which point the asynchronously
        // started UI load may have completed.
        yield return new WaitForSeconds(2);
           
        cachedNumberPlateFront.enabled = true;
        cachedNumberPlateBack.enabled = true;
    }

    private void LoadUI()
    {
        Debug.Log("Load UI");

        if (Application.isEditor && m_DebugPlatform != DebugPlatform.None)
        {
            switch (m_DebugPlatform)
            {
                case DebugPlatform.Android:
                    Debug.Log("Load UI_Android");
                    Application.LoadLevelAdditiveAsync("UI_AndroidGL1");
                    // isIPhoneOrAndroid is static so other scripts can read it; the iPad, Web and
                    // Standalone branches leave it unchanged.
                    isIPhoneOrAndroid = true;
                    break;
                case DebugPlatform.iPhone:
                    Debug.Log("Load UI_iPhone");
                    Application.LoadLevelAdditiveAsync("UI_iPhone");
                    isIPhoneOrAndroid = true;
                    QualitySettings.antiAliasing = 8;
                    break;
                case DebugPlatform.iPad:
                    Debug.Log("Load UI_iPad");
                    Application.LoadLevelAdditiveAsync("UI_iPad");
                    QualitySettings.antiAliasing = 8;
                    break;
                case DebugPlatform.Web:
                    Debug.Log("Load UI_WebPlayer");
                    Application.LoadLevelAdditiveAsync("UI_WebPlayer");
                    QualitySettings.antiAliasing = 8;
                    break;
                case DebugPlatform.Standalone:
                    Debug.Log("Load UI_WebPlayer_Offline");
                    Application.LoadLevelAdditiveAsync("UI_WebPlayer_Offline");
                    QualitySettings.antiAliasing = 8;
                    break;
            }
        }
        else
        {
            Debug.Log("Loading UI_Android");
			isIPhoneOrAndroid = true;
            Application.LoadLevelAdditiveAsync("UI_AndroidGL1");
        }
    }
}
