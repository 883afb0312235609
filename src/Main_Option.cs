/*
 * Runs the options panel. Start draws the sound and vibration toggles from the flags on
 * G_SoundManager. Each toggle handler flips its flag, redraws its button and saves both flags
 * together in a new Zalnonix_Config. Redrawing loads an on or off sprite and sets the button label
 * and its alignment by looking the objects up with fixed Canvas paths. The panel itself is shown
 * and hidden through Main_UIManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main_Option : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ReflushSound();
        ReflushVibration();
    }

    public void OnBack()
    {
        Main_UIManager._inst.ShowOption(false);
    }

    public void EnableForOption()
    {
        Main_UIManager._inst.EnableForOption(true);
        // Re-enables the option controls and hides the mask object found by path.
        GameObject.Find("Canvas/Panel_Option_Mask").SetActive(false);
    }

    public void OnSound()
    {
        // The flag lives on G_SoundManager, so any code reading it sees the new value right away.
        G_SoundManager._Inst.m_bSound = !G_SoundManager._Inst.m_bSound;
        ReflushSound();
        // Both flags are written together, so the saved config always holds the current value of
        // the other toggle too.
        Zalnonix_SaveManager.SaveConfig(new Zalnonix_Config { bSound = G_SoundManager._Inst.m_bSound, bVibration = G_SoundManager._Inst.m_bVibration });
    }

    public void OnVibration()
    {
        G_SoundManager._Inst.m_bVibration = !G_SoundManager._Inst.m_bVibration;
        ReflushVibration();
        Zalnonix_SaveManager.SaveConfig(new Zalnonix_Config { bSound = G_SoundManager._Inst.m_bSound, bVibration = G_SoundManager._Inst.m_bVibration });
    }

    void ReflushSound()
    {
        string strImg = "off";
        if (G_SoundManager._Inst.m_bSound)
        {
            strImg = "on";
        }
        // Both toggles share the same on and off sprites.
        Sprite sp = Resources.Load<Sprite>("Imgs/Option/" + strImg);
        GameObject goImage = GameObject.Find("Canvas/Panel_Option/Frame/Sound/Btn");
        goImage.GetComponent<Image>().overrideSprite = sp;
        if (strImg == "on")
        {
            // The on state aligns the label to the right; the off state, below, aligns it to the
            // left.
            goImage.transform.Find("Text").GetComponent<Text>().text = "开";
            goImage.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        }
        else
        {
            goImage.transform.Find("Text").GetComponent<Text>().text = "关";
            goImage.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        }
    }

    void ReflushVibration()
    {
        string strImg = "off";
        if (G_SoundManager._Inst.m_bVibration)
        {
            strImg = "on";
        }
        Sprite sp = Resources.Load<Sprite>("Imgs/Option/" + strImg);
        GameObject goImage = GameObject.Find("Canvas/Panel_Option/Frame/Vibration/Btn");
        goImage.GetComponent<Image>().overrideSprite = sp;
        if (strImg == "on")
        {
            goImage.transform.Find("Text").GetComponent<Text>().text = "开";
            goImage.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        }
        else
        {
            goImage.transform.Find("Text").GetComponent<Text>().text = "关";
            goImage.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        }
    }
}
