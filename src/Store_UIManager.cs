/*
 * Back goes to IndexScene when the shop was opened from there; otherwise it destroys the
 * G_SoundManger object and loads MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Store_UIManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    // 处理点击BACK按钮
    public void OnBack()
    {
        if (G_Communication.strFrom == "index")
        {
            SceneManager.LoadScene("IndexScene");
            return;
        }
        Destroy(GameObject.Find("G_SoundManger"));
        SceneManager.LoadScene("MainScene");
    }
}
