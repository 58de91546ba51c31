/*
 * Fades a full-screen Image's alpha up or down, only while the component is enabled. The start
 * methods set the direction and enable it, and Update disables it again once alpha reaches its
 * limit, leaving FadingInDone or FadingOutDone set for callers to poll.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;


public class ScreenFader : MonoBehaviour
{
    public Image Fader;

    public float FadeSpeed = 0.1f;

    public bool StartWithFadeOut = true;

    public bool StartFadedIn= false;

    public bool FadingInDone;

    public bool FadingOutDone;

    public bool FadingIn;

    public bool FadingOut;
    
    private Color FC;
    
    private void Start()
    {
        // The component stays idle until a fade is started; with neither start flag set the fader
        // begins fully transparent.
        base.enabled = false;
        FC = Fader.color;
        FC.a = 0;
        if (this.StartWithFadeOut)
        {
            FC.a = .99f;
            Fader.color = FC;
            StartFadeOut();
        }
        if (this.StartFadedIn)
        {
            FC.a = .99f;            
            Fader.color = FC;            
        }
        Fader.color = FC;
    }
    
    public void StartFadeIn()
    {
        this.FadingIn = true;
        this.FadingOut = false;
        this.FadingInDone = false;
        this.FadingOutDone = false;
        this.Fader.enabled = true;
        base.enabled = true;
    }
    
    public void StartFadeOut()
    {
        this.FadingIn = false;
        this.FadingOut = true;
        this.FadingInDone = false;
        this.FadingOutDone = false;
        this.Fader.enabled = true;
        base.enabled = true;
    }
    
    public void SetAlphaZero()
    {
        FC = Fader.color;
        FC.a = 0;
        Fader.color = FC;        
        this.FadingOutDone = true;
        this.FadingIn = false;
        this.FadingOut = false;
        this.Fader.enabled = false;
        base.enabled = false;        
    }
    
    private void Update()
    {        
        FC = Fader.color;

        if (this.FadingIn)
        {
            // Steps are per frame, not per second: with FadeSpeed 0.1, fading in adds 0.05 a
            // frame, taking 20 frames from 0 to 1, while fading out removes 0.2, taking 5 frames
            // from 0.99.
            FC.a += FadeSpeed/2;

        }
        if (this.FadingOut)
        {
            FC.a -= FadeSpeed*2;
        }
        this.Fader.color = FC;
        if (FC.a <= 0f && this.FadingOut)
        {
            this.FadingOutDone = true;
            this.FadingIn = false;
            this.FadingOut = false;
            // After a fade out the image is switched off, but after a fade in it stays enabled so
            // the screen remains covered.
            this.Fader.enabled = false;
            base.enabled = false;
        }
        if (FC.a >= 1f && this.FadingIn)
        {
            this.FadingInDone = true;
            this.FadingIn = false;
            this.FadingOut = false;
            base.enabled = false;
        }
    }

    public void ShowAdvertisement()
    {
        // Loads an ad through AdsHandler and records an analytics event for it.
        AdsHandler.Instance.LoadAd();
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Interstitital", "Level over"));
    }
}
