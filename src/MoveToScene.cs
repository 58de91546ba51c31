/*
 * Loads a scene by build index in the background behind a loading screen. Activation is held back
 * until the scene has loaded, a screen fade has finished and the player has granted permission;
 * only then is the switch allowed. Loading can start on its own one second after Awake, or through
 * ChangeScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoveToScene : MonoBehaviour
{

    public static MoveToScene Instance;

    AsyncOperation sceneAO;

    [SerializeField]
    private Slider loadingProgbar;

    [SerializeField]
    private Text loadingText;
    /// <summary>
    /// Unity reports progress only up to 0.9 while activation is held back, so reaching 0.9 means
    /// loading has finished.
    /// </summary>
    const float LOAD_READY_PERCENTAGE = 0.9f;

    public GameObject PermissionPopUp;
    public int SceneID;
    public GameObject LoadingScreen;
    public bool LoadSceneOnAwake;

    void Awake()
    {
        //Singleton
        if(Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;

        if(LoadingScreen != null)
            LoadingScreen.SetActive(false);

        if (PermissionPopUp != null)
            PermissionPopUp.SetActive(false);
        
        if(LoadSceneOnAwake)
        {
            StartCoroutine(LoadSceneOnAwake_IE());

            
        }
    }

    IEnumerator LoadSceneOnAwake_IE()
    {
        yield return new WaitForSeconds(1);

        ChangeScene(SceneID);
    }


    public void ChangeScene(int ID)
    {
        if (LoadingScreen != null)
            LoadingScreen.SetActive(true);

        SceneID = ID;

        StartCoroutine(LoadScene_IE());
    }

    IEnumerator LoadScene_IE()
    {
        loadingText.text = "LOADING...";

        sceneAO = SceneManager.LoadSceneAsync(SceneID);
        // Holding back activation keeps the current scene running, so the fade and the permission
        // prompt can play first.
        sceneAO.allowSceneActivation = false;


        while (!sceneAO.isDone)
        {
            loadingProgbar.value = sceneAO.progress;
            
            // The allowSceneActivation check stops this block from running again in the frames
            // between allowing activation and isDone becoming true.
            if(sceneAO.progress >= LOAD_READY_PERCENTAGE && !sceneAO.allowSceneActivation)
            {
                loadingProgbar.value = 1;
                loadingText.text = "READY!!";

                ScreenFader Sf = FindObjectOfType<ScreenFader>();

                Sf.StartFadeIn();

                while (Sf.FadingInDone == false)
                {
                    yield return null;
                }



                // Waits until GivePermission stores the flag, keeping the popup shown meanwhile. A
                // missing key reads as 0, so the loop keeps waiting.
                while (PlayerPrefs.GetInt("UserHasGivenPermission") == 0)
                {
                    if (PermissionPopUp != null && !PermissionPopUp.activeSelf)
                    {
                        PermissionPopUp.SetActive(true);
                    }
                    yield return null;
                }

                sceneAO.allowSceneActivation = true;
            }

            Debug.Log(sceneAO.progress);

            yield return null;
        }
    }

    public void GivePermission()
    {
        PlayerPrefs.SetInt("UserHasGivenPermission" , 1);
    }




}
