/*
 * Animates emergency and flasher lights from Time.time alone. While sirenOn, the two light groups
 * alternate in bursts and the headlights pulse. While flashLightsOn, group 1 gives short flashes.
 * Lights rise fast (rate 50) and fade slower (rate 10).
 */
using UnityEngine;

public class TCS_LightsSiren : MonoBehaviour {
    public bool sirenOn;
    public bool flashLightsOn;

    public Light[] lightGroup1;
    public Light[] lightGroup2;
    public Light[] headLights;


	void Start () {
	
	}
	
	void Update () {
        if(sirenOn){
            // Both values are truncated to integers. For example, at 2.10 s (2 and 42) group 1
            // rises, while at 3.15 s (3 and 63) group 1 fades and group 2 rises.
            if(Mathf.Approximately((int)Time.time%2,0) && Mathf.Approximately((int)(Time.time*20f)%3,0)){
                foreach(Light lit in lightGroup1){
                    lit.intensity = Mathf.Lerp(lit.intensity, 3f, Time.deltaTime * 50f);
                }
            }else{
                foreach(Light lit in lightGroup1){
                    lit.intensity = Mathf.Lerp(lit.intensity, 0f, Time.deltaTime * 10f);
                }

                if(Mathf.Approximately((int)(Time.time*20f)%3,0)){
                    foreach(Light lit in lightGroup2){
                        lit.intensity = Mathf.Lerp(lit.intensity, 3f, Time.deltaTime * 50f);
                    }
                }else{
                    foreach(Light lit in lightGroup2){
                        lit.intensity = Mathf.Lerp(lit.intensity, 0f, Time.deltaTime * 10f);
                    }
                }
            }

            // Headlights rise only in the tenth of a second whose count is a multiple of 40, which
            // is once every 4 seconds.
            if(Mathf.Approximately((int)(Time.time * 10f)%40,0)){
                foreach(Light lit in headLights){
                    lit.intensity = Mathf.Lerp(lit.intensity, 3f, Time.deltaTime * 50f);
                }
            }else{
                foreach(Light lit in headLights){
                    lit.intensity = Mathf.Lerp(lit.intensity, 0f, Time.deltaTime * 10f);
                }
            }
        }

        if(flashLightsOn){
            if(Mathf.Approximately((int)(Time.time*20f)%2,0)){
                // Group 1 rises once per second, in the 1/20 s slot whose count is a multiple of
                // 20. Odd slots fade it, and other even slots leave it as it is.
                if(Mathf.Approximately((int)(Time.time*20f)%20,0)){
                    foreach(Light lit in lightGroup1){
                        lit.intensity = Mathf.Lerp(lit.intensity, 3f, Time.deltaTime * 50f);
                    }
                }
            }else{
                foreach(Light lit in lightGroup1){
                    lit.intensity = Mathf.Lerp(lit.intensity, 0f, Time.deltaTime * 10f);
                }
            }
        }

	}
}
