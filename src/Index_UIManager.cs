/*
 * Runs in the first scene. Awake loads the saved player, or makes a new one when none comes back,
 * and publishes it through the static _inst so later scenes can read it. The collection and store
 * handlers set G_Communication.strFrom to "index" before loading their scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene: loads the player for every scene after it.
/// </summary>
public class Index_UIManager : MonoBehaviour
{
    public static Index_UIManager _inst;
    [HideInInspector] public Zalnonix_Player m_player;

    private void Awake()
    {
        _inst = this;
        m_player = Zalnonix_SaveManager.LoadPlayer();
        if (m_player == null)
        {
            m_player = new Zalnonix_Player();
        }
    }

    public void OnStart()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void OnCollect()
    {
        G_Communication.strFrom = "index";
        SceneManager.LoadScene("CollectScene");
    }

    public void OnStore()
    {
        G_Communication.strFrom = "index";
        SceneManager.LoadScene("StoreScene");
    }
}
