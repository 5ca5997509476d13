/*
 * Tests a sauna scene: a scoop held over the stove pours water drops, the drops aim at and cool
 * stones, the stones reheat, a water surface scrolls its textures, and particle objects clean
 * themselves up. Each test first calls Play.Sauna, then advances time with Engine.Frame or
 * Engine.Run and asserts on objects found by name or tag and on fields of SaunaManager._instance.
 * DropsOver and Fall are shared helpers that step frames. Some tests first set manager fields such
 * as HEATING_VAL or maxBlackness, so other effects stay out of the values being checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaunaTests
{
    // Every new drop seen over that time; each must first be seen at the spawn point.
    static HashSet<GameObject> DropsOver(float seconds)
    {
        var spawnPoint = GameObject.Find("SpawnPoint").transform.position;
        var before = GameObject.FindGameObjectsWithTag("Water");
        // Drops already present are seeded into the set so they are neither checked against the
        // spawn point nor counted. The ExceptWith below strips them from the result.
        var seen = new HashSet<GameObject>(before);
        // The frame count is seconds divided by the frame step; for example, 1 second at a 0.02
        // step runs 50 frames.
        for (int i = 0; i < seconds / Time.deltaTime; i++)
        {
            Engine.Frame();
            foreach (var drop in GameObject.FindGameObjectsWithTag("Water"))
                if (seen.Add(drop)) Play.Near(spawnPoint, drop.transform.position);
        }
        // A drop destroyed inside the window stays in the set, so the count is of drops spawned,
        // not drops still alive.
        seen.ExceptWith(before);
        return seen;
    }

    static void Fall(GameObject drop)
    {
        // Stops after 100 frames, or as soon as the drop is destroyed, because a destroyed Unity
        // object tests as false.
        for (int i = 0; i < 100 && drop; i++) Engine.Frame();
    }

    [Fact]
    public void ScoopOverTheStovePoursDropsEverySpawnRateUntilItLeaves()
    {
        Play.Sauna();
        EffectManager.Instance.maxBlackness = 1; // no restart from the heat while it pours
        // A kinematic collider placed at the stove that is not the scoop; it must not start any
        // pouring.
        var other = new GameObject("Ladle");
        other.transform.position = GameObject.Find("Stove").transform.position;
        other.AddComponent<BoxCollider>();
        other.AddComponent<Rigidbody>().isKinematic = true;
        Assert.Empty(DropsOver(1));
        GameObject.Destroy(other);

        Play.HandOverStove();
        // Between 7 and 9 drops in 2 seconds, which is roughly one drop per quarter second with a
        // frame's slack either way.
        Assert.InRange(DropsOver(2).Count, 7, 9);
        // Out and straight back in, within one wait: still one drop each spawnRate.
        var scoop = GameObject.Find("scoop").transform;
        var over = scoop.position;
        scoop.position = over + new Vector3(0, 20, 0);
        Engine.Frame();
        scoop.position = over;
        Assert.InRange(DropsOver(2).Count, 7, 9);
        Play.HandLow();
        // After the hand is lowered and one second passes, the next second must spawn nothing.
        Engine.Run(1);
        Assert.Empty(DropsOver(1));
    }

    [Fact]
    public void DropTargetsTheFarthestStoneAndSplashesOnTheFloor()
    {
        Play.Sauna();
        var stone = SaunaManager._instance.kivet[2].transform;
        var drop = Play.Drop(3.5f, 8, 5);
        // Kinematic, so the drop stays wherever the test places it instead of falling.
        drop.GetComponent<Rigidbody>().isKinematic = true;
        var water = drop.GetComponent<Vetehinen>();
        Engine.Run(0.04f);
        Assert.Same(stone, water.target);
        // The offset (0.7, 0, 0.7) is about 0.99 from the stone and must count as too close, while
        // (0, 0, 1.5) is 1.5 away and must not, so the threshold lies between those distances.
        foreach (var (offset, tooClose) in new[] { (new Vector3(0.7f, 0, 0.7f), true), (new Vector3(0, 0, 1.5f), false) })
        {
            drop.transform.position = stone.position + offset;
            Engine.Frame();
            Assert.Equal(tooClose, water.tooClose);
        }
        drop.transform.position = stone.position + new Vector3(0, 0, 9);
        Engine.Frame();
        Assert.Null(water.target);

        // Placed at floor height away from the stones, the drop must be destroyed and splash
        // without steaming.
        drop.transform.position = new Vector3(0, 0.6f, 0);
        Engine.Frame();
        Assert.False(drop);
        Assert.True(GameObject.Find("splash").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(GameObject.Find("steam").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void DropOnAStoneCoolsItScoresSteamsAndHeatsTheRoomOnce()
    {
        Play.Sauna();
        var sauna = SaunaManager._instance;
        // With no stove heating, only the drops change the stone's temperature between checks.
        sauna.HEATING_VAL = 0;
        var stone = sauna.kivet[0].GetComponent<Kivi>();
        var overlay = UnityEngine.Object.FindObjectOfType<UnityStandardAssets.ImageEffects.ScreenOverlay>();
        for (int i = 0; i < 3; i++)
        {
            float cooled = Math.Max(stone.temperature - sauna.WATER_COOL, sauna.MIN_TEMP);
            // The score grows by BASESCORE times the stone's new temperature, truncated by the int
            // cast; for example, BASESCORE 10 and a temperature of 0.55 add 5.
            int score = int.Parse(sauna.scoreBoard.text) + (int)(sauna.BASESCORE * cooled);
            Fall(Play.Drop(3, 6, 5));
            Assert.Equal(cooled, stone.temperature);
            Assert.Equal(score.ToString(), sauna.scoreBoard.text);
            // The emission colour's red channel tracks the temperature.
            Assert.Equal(cooled, stone.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r);
        }
        Assert.Equal(sauna.MIN_TEMP, stone.temperature);
        Assert.True(SoundEffect.se.steaming.isPlaying);
        Assert.True(GameObject.Find("steam").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("splash").GetComponent<ParticleSystem>().isPlaying);

        // A drop touching two stones at once counts on one of them only.
        var other = sauna.kivet[1].GetComponent<Kivi>();
        float before = other.temperature;
        var wide = Play.Drop(3.75f, 6, 5);
        // A unit-sized collider at x 3.75 lets this drop overlap stones 0 and 1 at once.
        wide.GetComponent<BoxCollider>().size = Vector3.one;
        Fall(wide);
        Assert.Equal(before, other.temperature);
        // Four drops in this test each add WATER_COOL / 100 to the overlay, so the wide drop
        // heated the room once, not twice.
        Assert.Equal(4 * sauna.WATER_COOL * 0.01f, overlay.intensity, 5);
    }

    [Fact]
    public void StoveGivesEachStoneItsOwnMaterialAndHeatsThemUpToMax()
    {
        Play.Sauna();
        var sauna = SaunaManager._instance;
        var materials = sauna.kivet.Select(k => k.GetComponent<MeshRenderer>().material).ToList();
        Assert.Equal(3, materials.Distinct().Count());
        Assert.All(materials, m => Assert.Same(sauna.kiviTexture, m.mainTexture));

        var stone = sauna.kivet[1].GetComponent<Kivi>();
        // Steps up to 20 frames until the temperature changes, then checks it rose by exactly
        // HEATING_VAL.
        int FramesToHeat()
        {
            float before = stone.temperature;
            int frames = 0;
            while (stone.temperature == before && frames < 20) { Engine.Frame(); frames++; }
            Assert.Equal(before + sauna.HEATING_VAL, stone.temperature, 5);
            return frames;
        }
        // The first call lines up with a heating tick, so the second call measures one full
        // interval of about 0.1 s.
        FramesToHeat();
        Assert.InRange(FramesToHeat() * Time.deltaTime, 0.099f, 0.121f);
        Engine.Run(7);
        Assert.All(sauna.kivet, k => Assert.Equal(sauna.MAX_TEMP, k.GetComponent<Kivi>().temperature));
    }

    [Fact]
    public void WaterSurfaceScrollsItsTexturesAndWraps()
    {
        Play.Sauna();
        var water = GameObject.Find("Water");
        var uv = water.GetComponent<UvOffSet_new>();
        var material = water.GetComponent<MeshRenderer>().material;
        // At speed 30, one frame shifts the bump map by -0.4 and the detail normals by four times
        // that.
        uv.offset = 0;
        uv.speed = 30;
        Engine.Frame();
        Assert.Equal(-0.4f, material.GetTextureOffset("_BumpMap").x, 4);
        Assert.Equal(-1.6f, material.GetTextureOffset("_DetailNormalMap").x, 4);
        Engine.Run(0.06f);
        // After 0.06 s the offset has wrapped back to 0, leaving the bump offset at -1.
        Assert.Equal(0, uv.offset);
        Assert.Equal(-1f, material.GetTextureOffset("_BumpMap").x);

        // A horizontal value of 1 moves the main texture along y, and reversed flips the sign to
        // positive.
        uv.horizontal = 1;
        uv.reversed = true;
        Engine.Frame();
        Assert.Equal(0.4f, material.GetTextureOffset("_MainTex").y, 4);
    }

    [Fact]
    public void ParticlesAreRemovedAfterFourSeconds()
    {
        Play.Sauna();
        var particles = GameObject.Instantiate(SaunaManager._instance.waterPs);
        // The copy still exists at 3.9 s and must be gone by 4.1 s.
        Engine.Run(3.9f);
        Assert.True(particles);
        Engine.Run(0.2f);
        Assert.False(particles);
    }
}
