using UnityEngine;

/// <summary>
/// The offer popup, on its own object. It shows on every ShowEvery-th garage or shop visit, counted
/// in the shared "CG_IAP_SpecialOffer" key.
/// </summary>
public class CG_IAP_SpecialOffer : MonoBehaviour
{
    public int ShowEvery = 3;

    public void CheckSpecialOffer()
    {
        gameObject.SetActive(PlayerPrefs.GetInt("CG_IAP_SpecialOffer") % ShowEvery == 0);
    }
}
