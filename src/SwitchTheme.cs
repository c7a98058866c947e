/*
 * Toggles between two tile sprite sets by writing Variables.SpriteCollectionName and showing the
 * matching one of two child icons. Start always resets to "ClassicSpriteList". getUnitSample maps
 * the current set name to a sample object name: "UnitSample" for "DefaultSpriteList" and
 * "ClassicUnitSample" otherwise.
 */
using UnityEngine;

public class SwitchTheme : MonoBehaviour {

    GameObject classicIcon;
    GameObject newIcon;

    public static string getUnitSample(){
        string spriteCollection = Variables.SpriteCollectionName;
        if (spriteCollection == "DefaultSpriteList")
        {
            return "UnitSample";
        }
        else { return "ClassicUnitSample"; }
    }


    void Awake()
    {
       // Both children must exist at these paths, or Find returns null and .gameObject throws.
       newIcon = this.transform.Find("Animation/Button sprite").gameObject;
       classicIcon = this.transform.Find("Animation/Button sprite c").gameObject;
    }
    // Use this for initialization

	void Start () {
        //set classic mode first
        Variables.SpriteCollectionName = "ClassicSpriteList";
        newIcon.SetActive(false);
        classicIcon.SetActive(true);
	}

    public void toggleTheme()
    {
        if (Variables.SpriteCollectionName == "DefaultSpriteList")
        {
            Variables.SpriteCollectionName = "ClassicSpriteList";
            newIcon.SetActive(false);
            classicIcon.SetActive(true);
        }
        else 
        {
            Variables.SpriteCollectionName = "DefaultSpriteList";
            newIcon.SetActive(true);
            classicIcon.SetActive(false);
        
        }

    }
}
