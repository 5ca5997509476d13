/*
 * A heated sauna stone that is cooled by water drops. When a "Water"-tagged object whose Vetehinen
 * has not yet hit arrives, the stone marks the drop as used and lowers its temperature by
 * WATER_COOL, never below MIN_TEMP. It then adds score, plays steam, updates its red glow and
 * passes the cooling amount to EffectManager. SaunaManager raises the temperature again elsewhere.
 */
using UnityEngine;

public class Kivi : MonoBehaviour {

    public float temperature;

    void Awake()
    {
        temperature = 0.4f;
    }

	void Update () {

	}
	
	void OnCollisionEnter (Collision hit) {
        if (hit.gameObject.tag == "Water" && !hit.gameObject.GetComponent<Vetehinen>().hasHit)
        {
            // The flag is set before anything else, so further contacts from the same drop before
            // it is destroyed are ignored.
            hit.gameObject.GetComponent<Vetehinen>().hasHit = true;
            // Clamped subtraction: with temperature 0.4, WATER_COOL 0.3 and MIN_TEMP 0.2, 0.1 is
            // below the floor, so the result is 0.2.
            temperature = (temperature - SaunaManager._instance.WATER_COOL < SaunaManager._instance.MIN_TEMP) ? SaunaManager._instance.MIN_TEMP : (temperature - SaunaManager._instance.WATER_COOL);

            SaunaManager._instance.CountScore(temperature);
            Steam(hit.gameObject);
            AffectStoneColor();
            EffectManager.Instance.IncreaseTemperature(SaunaManager._instance.WATER_COOL);
        }
	}

    public void AffectStoneColor()
    {
        // Temperature goes straight into the red channel, so 0.4 gives an emission colour of (0.4,
        // 0, 0).
        gameObject.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", new Color(temperature, 0f, 0f, 1f));
    }

    void Steam(GameObject go)
    {
        SoundEffect.se.Steam();

        GameObject water = Instantiate(SaunaManager._instance.waterPs, go.transform.position, Quaternion.identity);
        water.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        water.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
        Destroy(go);
    }
}
