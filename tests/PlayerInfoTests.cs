/*
 * Checks how setting the ranked rating changes the tier: one tier up at most per change, and a
 * buffer before dropping down.
 */
using UnityEngine;
using Xunit;

public class PlayerInfoTests : SceneTest
{
    [Fact]
    public void RankedRatingMovesOneTierAtATimeWithABufferBelow()
    {
        var info = Make<PlayerInfo>("PlayerInfo");
        info.Tier = 2;

        info.RatingRanked = 600;
        Assert.Equal(2, info.Tier);
        info.RatingRanked = 1500;
        // 1500 moves the tier from 2 only to 3, with 1000 counted within the new tier.
        Assert.Equal(3, info.Tier);
        Assert.Equal(1000, info.RatingWithinTier);

        info.RatingRanked = 520;
        // 520 doesn't drop tier 3, but 100 does.
        Assert.Equal(3, info.Tier);
        info.RatingRanked = 100;
        Assert.Equal(2, info.Tier);

        info.Tier = 5;
        info.RatingRanked = 5000;
        Assert.Equal(5, info.Tier);
    }
}
