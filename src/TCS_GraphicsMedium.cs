/*
 * Keeps a settings button's image in step with the quality level. Update shows onSprite at quality
 * level 1 and the image's starting sprite at any other level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GraphicsMedium : MonoBehaviour {
    Image sprite;
    public Sprite onSprite;
    Sprite offSprite;

	void Awake () {
        sprite = GetComponent<Image>();
        offSprite = sprite.sprite;
    }

    void Update () {
        if (QualitySettings.GetQualityLevel() == 1){
            if (sprite.sprite != onSprite)
                sprite.sprite = onSprite;
        }else{
            if (sprite.sprite != offSprite)
                sprite.sprite = offSprite;
        }
    }
}
