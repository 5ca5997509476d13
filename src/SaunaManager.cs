/*
 * Central sauna state. It holds the tuning values, the stones, the splash prefab and the score,
 * and Kivi and Vetehinen read it through _instance. At startup every stone gets its own Standard
 * material with an emission map. Every 0.1 s each stone warms by HEATING_VAL, capped at MAX_TEMP,
 * and its glow is refreshed. Kivi calls CountScore whenever a drop cools a stone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaunaManager : MonoBehaviour {
    #region Singleton

    public static SaunaManager _instance;
    
    public float MAX_TEMP;
    public float MIN_TEMP;
    public float WATER_COOL;
    public float HEATING_VAL;
    public float BASESCORE;

    public GameObject[] kivet;
    public GameObject waterPs;

    public Texture kiviTexture;
    public Texture kiviEmission;

    public Text scoreBoard;
    public int sausageIndex;
    public int score;

    void Awake()
    {
        // Set in Awake so stones and drops can reach it from their collision handlers.
        _instance = this;
        score = 0;

    }

	void Start ()
	{
        GenerateMaterials();
        SetScore();
    }

    float elapsedTime;
    float interval = 0.1f;
	void Update () {
        elapsedTime += Time.deltaTime;
        // elapsedTime is reset to zero rather than reduced, so leftover time is dropped. With
        // HEATING_VAL 0.01 a stone gains at most about 0.1 per second.
        if (elapsedTime >= interval)
        {
            elapsedTime = 0f;
            HeatStones();
        }
    }

    void HeatStones()
    {
        foreach(GameObject go in kivet)
        {
            Kivi kivi = go.GetComponent<Kivi>();
            // Clamped addition: with MAX_TEMP 1, a temperature of 0.995 plus 0.01 becomes 1.
            kivi.temperature = (kivi.temperature + HEATING_VAL > MAX_TEMP) ? MAX_TEMP : kivi.temperature + HEATING_VAL;
            kivi.AffectStoneColor();
        }
    }

    void GenerateMaterials()
    {
        foreach(GameObject go in kivet)
        {
            // Each stone gets a new material, so the emission colour set by Kivi affects that
            // stone alone.
            Material mt = new Material(Shader.Find("Standard"));
            float temp = go.transform.GetComponent<Kivi>().temperature;
            Debug.Log(temp);
            
            mt.mainTexture = kiviTexture;

            mt.SetTexture("_EmissionMap", kiviEmission);

            // The initial glow comes from the stone's temperature at startup, set in Kivi's Awake.
            mt.SetColor("_EmissionColor", new Color(temp, 0, 0, 0f));

            mt.SetFloat("_Metallic", 0);

            mt.SetFloat("_Glossiness", 0);

            // The Standard shader shows the emission colour and map only with this keyword
            // enabled.
            mt.EnableKeyword("_EMISSION");
            
            go.GetComponent<MeshRenderer>().material = mt;
        }
    }

    public void CountScore(float temp)
    {
        // The product is truncated: BASESCORE 100 with temperature 0.257 adds 25. A cooler stone
        // therefore scores less.
        score += (int)(BASESCORE * temp);
        scoreBoard.text = score.ToString();
    }

    public void SetScore()
    {
        scoreBoard.text = score.ToString();
    }
}
#endregion
