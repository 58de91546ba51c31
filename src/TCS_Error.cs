/*
 * Shows a timed error popup: ShowError activates the content object and writes the message into
 * infoText, then starts a coroutine that hides the content after three seconds. The scene instance
 * is found lazily through Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TCS_Error : MonoBehaviour {
    static TCS_Error _Instance;

    public ErrorType errorType;

    public GameObject content;
    public Text infoText;
 
    public static TCS_Error Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_Error>();
            return _Instance;
        }
    }

	void Awake () {

    }

    public void ShowError(string info, ErrorType type){
        content.SetActive(true);
        infoText.text = info;
        StartCoroutine(Close());
    }

    IEnumerator Close(){
        yield return new WaitForSeconds(3f);
        content.SetActive(false);
    }

    public enum ErrorType{
        NotEnoughCoins,
        FreeCoins
    }
}
