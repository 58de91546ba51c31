/*
 * Slowly cycles the showroom lighting. Every three seconds ChangeColors picks a random target
 * colour. Each frame, Update eases the shared material, its emissive lighting and every child
 * light of lightsMain toward that colour.
 */
using UnityEngine;

public class TCS_LightsShowroom : MonoBehaviour {
    public Material illuminMaterial;
    public GameObject lightsMain;
    Light[] parentLights;

    float red;
    float green;
    float blue;

    void Start () {
       parentLights = lightsMain.GetComponentsInChildren<Light>();
       InvokeRepeating("ChangeColors",3f,3f);
    }

    void ChangeColors(){
        red = Random.Range(0f,1f);
        green = Random.Range(0f,1f);
        blue = Random.Range(0f,1f);
    } 

    void Update () {
        // At 60 fps the lerp factor is 1/180, so each frame closes about 0.56% of the gap to the
        // target and colours drift rather than jump.
        Color color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime/3),Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime/3),Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime/3), 1);
        illuminMaterial.color =  color;
        DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), color);
        if(parentLights.Length > 0){
            foreach(Light lit in parentLights){
                lit.color =  new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime/3),Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime/3),Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime/3), 1);
            }
        }
	}
}
