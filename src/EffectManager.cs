using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static EffectManager Instance;

    //used in this script:
    //
    //alcoholIncrease - how much alcohol increases
    //blackDecrease - how much coverup decreases
    //
    //maxBlur - when will the vision get too foggy
    //minBlur - when will the vision become clear again
    //maxBlackness - when will the coverup be too much
    public float alcoholIncrease, blackDecrease, maxBlur, minBlur, maxBlackness, minBlackness;

    private float blurAmount, blackAmount;

    Vector3 viisariRotation;
    public Transform tempViisari;
    public float minTemp, maxTemp, temperature, tempDecrease;

    //what components do we get:
    //
    //depthOfField - effect for making things out of focus
    //screenOverlay - effect for making the screen black
    DepthOfField depthOfField;
    ScreenOverlay screenOverlay;

    private bool endGame;

    void Awake ()
    {
        Instance = this;

        StartCoroutine(GetComponentsStart());
    }

    /// <summary>
    /// Polls once per frame until both image effects exist. Update skips all effect, gauge and
    /// game-over work until then.
    /// </summary>
    IEnumerator GetComponentsStart()
    {
        while (!depthOfField)
        {
            depthOfField = FindObjectOfType<DepthOfField>();
            yield return null;
        }

        while (!screenOverlay)
        {
            screenOverlay = FindObjectOfType<ScreenOverlay>();
            yield return null;
        }
    }

    void OnLevelWasLoaded(int level)
    {
        InitTemp();

        //after scene is loaded, return blur and black to starting level
        if (level == 0)
        {
            // Scene 0 is the one GameOver reloads, so a restart returns blur and black to their
            // minimums.
            blurAmount = minBlur;
            blackAmount = minBlackness;
            endGame = false;
        }
    }

    public void IncreaseTemperature(float amount)
    {
        // One unit of heat adds 0.01 to the overlay and 2 to the gauge. For example, an amount of
        // 5 adds 0.05 and 10. The gauge only grows while below maxTemp, so one call can overshoot
        // it.
        blackAmount += amount * 0.01f;
        if (temperature < maxTemp)
        {
            temperature += amount * 2f;
        }
    }

    void GameOver()
    {
        //restart scene
        SceneManager.LoadScene(0);
    }

    void InitTemp()
    {
        tempViisari = GameObject.Find("tempViisari").transform;
        viisariRotation = tempViisari.localEulerAngles;

        // The needle takes the current temperature before the reset to 60. Update moves it on the
        // next frame.
        viisariRotation.z = temperature;
        tempViisari.localEulerAngles = viisariRotation;
        temperature = 60;
    }

    void Update ()
    {

        if(tempViisari == null)
        {
            // The needle belongs to the loaded scene, so it is looked up again when missing.
            tempViisari = GameObject.Find("tempViisari").transform;
        }

        if(depthOfField == null || screenOverlay == null)
        {
            return;
        }

        //constantly change blur amount to the target
        depthOfField.maxBlurSize = Mathf.Lerp(depthOfField.maxBlurSize, blurAmount, Time.deltaTime);

        //constantly change black amount to the target
        screenOverlay.intensity = blackAmount;

        //drinking stuff
        if (isDrinking && blurAmount < maxBlur)
        {
            // The step is held between minBlur and maxBlur. If deltaTime * alcoholIncrease is
            // below minBlur, minBlur is added each frame.
            blurAmount += Mathf.Clamp(Time.deltaTime * alcoholIncrease, minBlur, maxBlur);

            if (blackAmount > minBlackness)
            {
                blackAmount -= blackDecrease;
            }
        }
        else if (!isDrinking && blurAmount > minBlur)
        {
            // Sobering uses a quarter of the drinking rate, under the same clamp.
            blurAmount -= Mathf.Clamp(Time.deltaTime * (alcoholIncrease * 0.25f), minBlur, maxBlur);
        }

        if(temperature > minTemp)
        {
            // Applied per frame, not scaled by deltaTime.
            temperature -= tempDecrease;
        }

        viisariRotation.z = temperature;
        tempViisari.localEulerAngles = viisariRotation;

        //if value is too high, end game
        if(endGame == false)
        {
            if (blurAmount >= maxBlur || blackAmount >= maxBlackness)
            {
                // Set before the reload so the restart is requested only once.
                endGame = true;
                GameOver();
            } 
        }
    }

    public bool isDrinking { get; set; }
}
