/*
 * Checks that Health starts at its base value and keeps CurrentValue between 0 and Value.
 */
using UnityEngine;
using Xunit;

public class StatTests : SceneTest
{
    [Fact]
    public void HealthStartsFullAndStaysWithinItsValueAsTheBonusMoves()
    {
        var prefab = Engine.Prefab("character");
        Inspector.Set(prefab.AddComponent<Health>(), "baseValue", 10f);
        var health = Object.Instantiate(prefab).GetComponent<Health>();
        Assert.Equal(10, health.CurrentValue);

        health.CurrentValue = 8;
        health.BonusValue = 3;
        Assert.Equal(13, health.Value);
        // A bonus of 3 raises Value from 10 to 13 and CurrentValue from 8 to 11. Removing the
        // bonus clamps it to 10.
        Assert.Equal(11, health.CurrentValue);

        health.BonusValue = 0;
        Assert.Equal(10, health.CurrentValue);
        health.CurrentValue = 25;
        Assert.Equal(10, health.CurrentValue);
        health.CurrentValue = -4;
        Assert.Equal(0, health.CurrentValue);
    }
}
