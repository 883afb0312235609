using UnityEngine;

/// <summary>
/// Lives on "G_SoundManger" and is kept across loads; a scene's own copy gives way to a kept one.
/// </summary>
public class G_SoundManager : MonoBehaviour
{
    public static G_SoundManager _Inst;
    [HideInInspector] public bool m_bSound = true;
    [HideInInspector] public bool m_bVibration = true;

    private void Awake()
    {
        if (_Inst)
        {
            Destroy(gameObject);
            return;
        }
        _Inst = this;
        DontDestroyOnLoad(gameObject);
        // Both switches stay on until a config is saved.
        Zalnonix_Config config = Zalnonix_SaveManager.LoadConfig();
        if (config != null)
        {
            m_bSound = config.bSound;
            m_bVibration = config.bVibration;
        }
    }

    public void PlaySound(string strName)
    {
        if (m_bSound)
        {
            GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/" + strName));
        }
    }

    public void Vibrate()
    {
        if (m_bVibration)
        {
            Handheld.Vibrate();
        }
    }
}
