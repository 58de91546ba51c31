/*
 * Drives the lens-flare toggle. Check flips the LensFlares preference between 0 and 1, treating a
 * missing key as 1, and Update shows onSprite while the value is 1 and the starting sprite
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GraphicsLensFlares : MonoBehaviour {
    Image sprite;
    public Sprite onSprite;
    Sprite offSprite;

    void Awake(){
        sprite = GetComponent<Image>();
        offSprite = sprite.sprite;
    }

    public void Check(){
        if(PlayerPrefs.GetInt("LensFlares", 1) == 0){
            PlayerPrefs.SetInt("LensFlares", 1);
        }else{
            PlayerPrefs.SetInt("LensFlares", 0);
        }
    }

    void Update () {
        if (PlayerPrefs.GetInt("LensFlares", 1) == 1){
            if (sprite.sprite != onSprite)
                sprite.sprite = onSprite;
        }else{
            if (sprite.sprite != offSprite)
                sprite.sprite = offSprite;
        }
    }
}
