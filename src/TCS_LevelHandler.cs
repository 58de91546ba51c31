/*
 * Controls which mode buttons can be used. Ownership is stored as OwnedModeIndex keys in
 * PlayerPrefs, and modes 0 and 1 are granted on first run. Check enables each owned mode's
 * collider and hides its price label. Purchase records ownership, re-activates the mode object and
 * reruns Check.
 */
using UnityEngine;

public class TCS_LevelHandler : MonoBehaviour {
    public GameObject[] modes;
    public GameObject[] levels;

	// Use this for initialization
	void Awake () {
       if(!PlayerPrefs.HasKey("OwnedModeIndex" + 0)){
            PlayerPrefs.SetInt("OwnedModeIndex" + 0, 1);
       }

        if(!PlayerPrefs.HasKey("OwnedModeIndex" + 1)){
            PlayerPrefs.SetInt("OwnedModeIndex" + 1, 1);
        }
    }

    void Start(){
        Check();
    }

    void Update () {
	    
	}

    void Check(){
        for(int i = 0; i < modes.Length; i++){
            // Only the key's presence counts, not its stored value.
            if(PlayerPrefs.HasKey("OwnedModeIndex" + i)){
                modes[i].GetComponent<BoxCollider>().enabled = true;
                GameObject priceLabel = modes[i].transform.Find("Price Label").gameObject;
                priceLabel.SetActive(false);
            }else{
                modes[i].GetComponent<BoxCollider>().enabled = false;
                GameObject priceLabel = modes[i].transform.Find("Price Label").gameObject;
                priceLabel.SetActive(true);
            }
        }
    }

    public void Purchase(int index){
        PlayerPrefs.SetInt("OwnedModeIndex" + index, 1);
        modes[index].SetActive(false);
        modes[index].SetActive(true);
        Check();
    }
}
