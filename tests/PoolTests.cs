/*
 * Checks each pool by what callers see: a returned object is handed out again before a new one is
 * made, and despawning resets it and parks it out of view. The static pools are reset or cleared
 * at the start of each test that uses them, because their state is kept on the type and would
 * carry over from earlier tests.
 */
using FairyGUI;
using UnityEngine;
using Xunit;

public class PoolTests
{
    [Fact]
    public void ReturnedObjectIsLentAgainBeforeANewOneIsMade()
    {
        GameObject prefab = new GameObject("bullet");
        PoolOfGameObjects pool = new PoolOfGameObjects(prefab, 1);

        GameObject first = pool.Borrow();
        Assert.True(first.activeSelf);
        // Lend accepts an object this pool lent out and deactivates it; the prefab itself was
        // never lent, so Lend refuses it below.
        Assert.True(pool.Lend(first));
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.Borrow());
        Assert.False(pool.Lend(prefab));
    }

    [Fact]
    public void DespawnedPrefabComesOutAgainResetAndIsTakenBackOnlyOnce()
    {
        PrefabPoolingSystem.Reset();
        GameObject prefab = new GameObject("bullet");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<ResetPooledRigidbodyComponent>();

        GameObject bullet = PrefabPoolingSystem.Spawn(prefab);
        bullet.GetComponent<Rigidbody>().velocity = new Vector3(3, 4, 0);
        // On despawn the velocity set above goes back to zero and the object moves to HIDE_POS;
        // despawning it again returns false.
        Assert.True(PrefabPoolingSystem.Despawn(bullet));
        Assert.Equal(Vector3.zero, bullet.GetComponent<Rigidbody>().velocity);
        Assert.Equal(FishingBattleUI.HIDE_POS, bullet.transform.position);
        Assert.False(PrefabPoolingSystem.Despawn(bullet));

        GameObject next = PrefabPoolingSystem.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Same(bullet, next);
        Assert.Equal(new Vector3(1, 2, 3), next.transform.position);
        // The only pooled bullet is in use again, so this spawn has to make a new one.
        Assert.NotSame(next, PrefabPoolingSystem.Spawn(prefab));

        // Prefabs loaded by name share the pool of that name, a 2D and a 3D one apart.
        GameObject net = PrefabPoolingSystem.Spawn("net01", true);
        PrefabPoolingSystem.Despawn(net);
        Assert.NotSame(net, PrefabPoolingSystem.Spawn("net01", false));
        Assert.Same(net, PrefabPoolingSystem.Spawn("net01", true));
    }

    [Fact]
    public void TimedEffectGoesBackToItsPoolAndTheNextSpawnReusesIt()
    {
        FguiObjPoolingSystem.Clear();
        GComponent layer = new GComponent();
        PoolableFguiObjData effect = FguiObjPoolingSystem.Spawn("bomb", layer, new Vector3(10, 20), Vector3.zero);
        effect.autoRemove = effect.go.AddComponent<FguiObjAutoDespawn>();
        effect.autoRemove.data = effect;
        effect.autoRemove.duration = 0.5f;

        // Ten frames stay short of the 0.5 s duration and the effect is still at its spawn
        // position; twenty frames pass it, and the effect goes back to HIDE_POS.
        Player.Frames(10);
        Assert.Equal(new Vector3(10, 20, 0), effect.holder.position);
        Player.Frames(10);
        Assert.Equal(FishingBattleUI.HIDE_POS, effect.holder.position);

        PoolableFguiObjData again = FguiObjPoolingSystem.Spawn("bomb", layer, new Vector3(5, 5), new Vector3(2, 2, 2));
        Assert.Same(effect.holder, again.holder);
        Assert.Same(effect.autoRemove, again.autoRemove);
        Assert.Equal(new Vector3(2, 2, 2), again.go.transform.localScale);
        // Reusing the holder does not add a second child to the layer.
        Assert.Equal(1, layer.numChildren);
        Assert.NotSame(effect.holder, FguiObjPoolingSystem.Spawn("bomb", layer, Vector3.zero, Vector3.zero).holder);
    }

    [Fact]
    public void PooledComponentIsHiddenOnDespawnAndShownAgainOnlyForItsOwnName()
    {
        GComPoolingSystem.Clear();
        GComponent layer = new GComponent();
        GComponent prize = GComPoolingSystem.Spawn("GameuiPackage", "act_prize_fish", layer);
        GComPoolingSystem.Despawn("GameuiPackage", "act_prize_fish", prize);
        Assert.False(prize.visible);

        // Components are pooled per package and name, so asking for another name does not return
        // the hidden prize.
        Assert.NotSame(prize, GComPoolingSystem.Spawn("GameuiPackage", "other", layer));
        Assert.Same(prize, GComPoolingSystem.Spawn("GameuiPackage", "act_prize_fish", layer));
        Assert.True(prize.visible);
    }

    /// <summary>
    /// Counts the pool's calls to New and Respawn.
    /// </summary>
    class Counted : IPoolableObject
    {
        public int news, respawns;
        public void New() { news++; }
        public void Respawn() { respawns++; }
    }

    [Fact]
    public void ObjectPoolHandsOutItsObjectsAgainOnlyAfterReset()
    {
        HlwObjectPool<Counted> pool = new HlwObjectPool<Counted>(2);
        Counted a = pool.Spawn(), b = pool.Spawn(), c = pool.Spawn();
        Assert.Equal(3, pool.Count);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { a.news, b.news, c.news });
        // The first two spawns got Respawn and the third did not. After Reset, spawning hands back
        // c, and c now has one Respawn.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { a.respawns, b.respawns, c.respawns });

        pool.Reset();
        Assert.Same(c, pool.Spawn());
        Assert.Equal(1, c.respawns);
    }
}
