/*
 * Fills the game-over panel's title and score labels. The scene instance is found lazily, and Show
 * only sets text; it does not activate the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GameOverPanel : MonoBehaviour {
    static TCS_GameOverPanel _Instance;

    public Text titleText;
    public Text scoreText;

    public static TCS_GameOverPanel Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_GameOverPanel>();
            return _Instance;
        }
    }

	void Start () {
	
	}
	
	public void Show(string text, int score){
        titleText.text = text;
        scoreText.text = score.ToString();
    }
}
