/*
 * Shows the vehicle, character, boost and weapon models saved in PlayerPrefs, or a single preview
 * element chosen by index.
 */
using UnityEngine;

public class CG_VehicleCustomization : MonoBehaviour
{

    public GameObject[] Vehicles, Characters, Boosts, Weapons;

    // Use this for initialization
    void Start ()
    {
        SetCustomizations();
    }

    public void PreviewCustomization(GameObject[] Array, int ID)
    {

        // Hides every element so that only the one at ID is left active; ID must be within the
        // array's bounds.
        for (int i = 0; i < Array.Length; i++)
        {
            Array[i].SetActive(false);
        }

        Array[ID].SetActive(true);
    }

    public void SetCustomizations()
    {
        for (int i = 0; i < Vehicles.Length; i++)
        {
            Vehicles[i].SetActive(false);
        }

        for (int i = 0; i < Characters.Length; i++)
        {
            Characters[i].SetActive(false);
        }

        for (int i = 0; i < Boosts.Length; i++)
        {
            Boosts[i].SetActive(false);
        }

        for (int i = 0; i < Weapons.Length; i++)
        {
            Weapons[i].SetActive(false);
        }

        // Missing keys read as 0, so element 0 of each array is shown until the player selects
        // another. Each saved index must fit its array.
        Vehicles[PlayerPrefs.GetInt("SelectedVehicleIndex")].SetActive(true);
        Characters[PlayerPrefs.GetInt("SelectedCharacter")].SetActive(true);
        Boosts[PlayerPrefs.GetInt("SelectedBoost")].SetActive(true);
        Weapons[PlayerPrefs.GetInt("SelectedWeapon")].SetActive(true);
    }



}
