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
        Assert.True(pool.Lend(first));
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.Borrow());
        Assert.False(pool.Lend(prefab));
    }
}
