/*
 * Builds small worlds directly through EngineHooks and the Resources prefabs, then checks game
 * components frame by frame: pools that hand out and take back particle and kunai objects, timed
 * fades, a physics hit and an IMGUI menu. Prefab resets the world and registers the prefabs before
 * loading one, and Steps advances the world in 0.02 s frames. Pools and prefabs go into Memory's
 * static fields, which the game code under test shares.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's code that rests on the engine stand-in: objects, frames, coroutines, physics, IMGUI, web requests.</summary>
public class EngineTests
{
    /// <summary>A world holding only the Resources prefabs, as Interface0 finds them.</summary>
    static GameObject Prefab(string path)
    {
        // Reset comes first so that no object from an earlier test survives; Register then lets
        // Resources.Load find the prefabs.
        EngineHooks.Reset();
        Prefabs.Register();
        return (GameObject)Resources.Load(path, typeof(GameObject));
    }

    static void Steps(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f) EngineHooks.Step();
    }

    [Fact]
    public void SmokePoolPrePopulatesDistinctPuffsThatReturnThemselvesAndAreReused()
    {
        GameObject prefab = Prefab("Particule/Fumee");
        // Capacity 4; the action calls SendMessage("Init") on the puff it is given.
        GameObjectPool pool = Memory.FumeePool = new GameObjectPool(prefab, 4, new Action<GameObject>(g => g.SendMessage("Init")));
        pool.PrePopulate(2);
        Assert.Equal(2, pool.GetAvailableCount());
        Assert.Equal(0, pool.GetActiveCount());

        GameObject a = pool.Spawn(new Vector3(3, 0, 4), Quaternion.identity);
        GameObject b = pool.Spawn(Vector3.zero, Quaternion.identity);
        Assert.NotSame(a, b);
        Assert.Equal("Fumee(Clone)", a.name);
        Assert.True(a.activeSelf);
        Assert.Equal(new Vector3(3, 0, 4), a.transform.position);
        ParticleSystem emitter = a.GetComponent<Smoke>().thisEmitter;
        Assert.Same(a, emitter.gameObject);
        Assert.True(emitter.isEmitting);

        // After 12.2 s both puffs have gone back by themselves, so the pool has 2 available again.
        Steps(12.2f);
        Assert.False(a.activeSelf);
        Assert.Equal(2, pool.GetAvailableCount());
        // Unspawning an object that is already back in the pool returns false.
        Assert.False(pool.Unspawn(a));
        GameObject c = pool.Spawn(Vector3.one, Quaternion.identity);
        // The next spawn reuses one of the two puffs, which emits again.
        Assert.True(c == a || c == b);
        Assert.Equal(1, pool.GetAvailableCount());
        Assert.True(c.GetComponent<Smoke>().thisEmitter.isEmitting);
    }

    [Fact]
    public void GroundImpactPlaysThenShrinksSinksAndReturnsToItsPoolToPlayAgain()
    {
        GameObjectPool pool = Memory.GroundImpact = new GameObjectPool(Prefab("Particule/GroundImpact"), 4);
        GameObject g = pool.Spawn(new Vector3(0, 5, 0), Quaternion.identity);
        ParticleSystem dust = g.transform.Find("Dust").GetComponent<ParticleSystem>();
        EngineHooks.Step();
        // One frame after spawning, the impact has a y scale of 1.5 and its dust plays.
        Assert.Equal(1.5f, g.transform.localScale.y);
        Assert.True(dust.isPlaying);

        Steps(0.9f);
        Assert.Equal(1.5f, g.transform.localScale.y);
        // By about 2.2 s it is back in the pool, having sunk from y 5 to about 4.5.
        Steps(1.3f);
        Assert.False(g.activeSelf);
        Assert.Equal(1, pool.GetAvailableCount());
        Assert.InRange(g.transform.position.y, 4.4f, 4.6f);

        // The same object comes out again, and its scale is reset to 1.5 on the next frame.
        Assert.Same(g, pool.Spawn(Vector3.zero, Quaternion.identity));
        EngineHooks.Step();
        Assert.Equal(1.5f, g.transform.localScale.y);
    }

    [Fact]
    public void TeleportationFlashFadesThenDestroysItsParentAndTheNextStartsFull()
    {
        Memory.Teleportation = Prefab("Jutsu/Teleportation");
        GameObject flash = UnityEngine.Object.Instantiate(Memory.Teleportation, Vector3.zero, Quaternion.identity);
        Material mat = flash.transform.Find("effect").GetComponent<Renderer>().material;
        Steps(1);
        // Alpha is about 0.5 after 1 s; by 2.1 s the flash's parent is destroyed.
        Assert.InRange(mat.GetColor("_TintColor").a, 0.45f, 0.55f);
        Assert.True(flash);

        Steps(1.1f);
        Assert.False(flash);
        GameObject next = UnityEngine.Object.Instantiate(Memory.Teleportation, Vector3.zero, Quaternion.identity);
        EngineHooks.Step();
        // A new flash starts near full alpha, so the first flash's fade is not carried over.
        Assert.True(next.transform.Find("effect").GetComponent<Renderer>().material.GetColor("_TintColor").a > 0.9f);
    }

    /// <summary>A fighter's body as the prefabs have it: layer 16, a solid capsule, a rigidbody, FPSParams.</summary>
    static FPSParams Ninja(Vector3 at)
    {
        var go = new GameObject("ninja") { layer = 16 };
        go.transform.position = at;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<FPSParams>();
    }

    [Fact]
    public void KunaiThrownAtAWallInItsPathRaisesDustThereAndGoesBackToItsPool()
    {
        GameObject kunai = Prefab("Arme/Kunai");
        Memory.isSolo = true;
        Memory.WaterLevel = -1000;
        Memory.KunaiPool = new GameObjectPool(kunai, 10);
        Memory.DirtDust = new GameObjectPool((GameObject)Resources.Load("Particule/DirtAndDust", typeof(GameObject)), 10);
        // The wall is 1 thick and centred at z 10, so its faces sit at 9.5 and 10.5.
        var wall = new GameObject("wall") { layer = 8 };
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        wall.transform.position = new Vector3(0, 0, 10);
        FPSParams thrower = Ninja(Vector3.zero);
        thrower.forceFinal = 40;

        GameObject k = Memory.KunaiPool.Spawn(new Vector3(0, 0, 1), Quaternion.identity);
        k.GetComponent<Arme>().FPSParams = thrower;
        // Within 0.4 s the kunai reaches the wall and goes back to its pool, and one dust object
        // is spawned near the hit face.
        Steps(0.4f);
        Assert.False(k.activeSelf);
        Assert.Equal(1, Memory.KunaiPool.GetAvailableCount());
        GameObject dust = Assert.Single(Memory.DirtDust.GetActive());
        Assert.InRange(dust.transform.position.z, 9f, 10.6f);
    }

    /// <summary>
    /// Counts the IMGUI controls whose text matches exactly.
    /// </summary>
    static int Count(string text) => EngineHooks.Controls.Count(c => c.Text == text);

    [Fact]
    public void ChoosingCaptureTheFlagInTheDropDownLeavesOnlyTheFlagMapsToChoose()
    {
        Play.Start();
        Play.ToMainMenu();
        string[] t = Memory._TEXTES;
        Play.Click(t[261]);
        Play.Click(t[268]);
        Play.Click(t[238]);
        Play.Click(t[217]);
        Play.Click(t[396]);
        Play.Until(() => Play.Has(t[479]));
        Play.Click(t[479]);
        // Waits until text 481 appears as a single control, then checks the counts of texts 479
        // and 477.
        Play.Until(() => Count(t[481]) == 1);
        Assert.Equal(2, Count(t[479]));
        Assert.Equal(0, Count(t[477]));

        Play.Click(t[481]);
        Play.Click(t[396]);
        Play.Click(t[217]);
        Play.Until(() => !Play.Has(t[396]));
        // Once text 396 is gone, choosing 481 again brings back text 477, with one control of text
        // 475.
        Play.Click(t[481]);
        Play.Until(() => Play.Has(t[477]));
        Assert.Equal(1, Count(t[475]));
    }
}
