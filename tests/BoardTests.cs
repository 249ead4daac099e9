/*
 * Checks field links and BFS distance rules on a small two-row grid built by Grid. Links are set
 * on one side only, so the tests also show that the reverse link appears. One field is blocked and
 * another holds a character before a BFS from the corner field is measured under each
 * DistanceMeasureMethod. A separate thread guards against a path walk that does not end.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class BoardTests : SceneTest
{
    /// <summary>
    /// Two rows of four fields; the second row sits half a field to the right, so field [1,j] has
    /// [0,j] to its north-west and [0,j+1] to its north-east. Only one side of each link is set.
    /// </summary>
    private static Field[,] Grid()
    {
        var fields = new Field[2, 4];
        for (int r = 0; r < 2; r++)
            for (int c = 0; c < 4; c++)
                fields[r, c] = Make<Field>("Field" + r + c);
        for (int r = 0; r < 2; r++)
            for (int c = 0; c < 3; c++)
                fields[r, c][Direction.E] = fields[r, c + 1];
        for (int c = 0; c < 4; c++)
        {
            fields[1, c][Direction.NW] = fields[0, c];
            if (c < 3) fields[1, c][Direction.NE] = fields[0, c + 1];
        }
        return fields;
    }

    [Fact]
    public void NeighbourLinksGoBothWaysAndDistancesFollowEachRule()
    {
        var f = Grid();
        Assert.Same(f[0, 0], f[0, 1][Direction.W]);
        Assert.Same(f[1, 0], f[0, 0][Direction.SE]);
        // The neighbours of [0,1] are its W and E fields plus the two row-1 fields linked to it:
        // [1,0] through its NE link and [1,1] through its NW link.
        Assert.Equal(new[] { f[0, 0], f[0, 2], f[1, 0], f[1, 1] }.OrderBy(x => x.name), f[0, 1].Neighbours.OrderBy(x => x.name));

        f[0, 1].SetBlocked(true, false);
        var occupant = Make<CharacterData>("occupant");
        f[1, 2].Character = occupant;
        Assert.Same(f[1, 2], occupant.Field);

        var bfs = new BFS(f[0, 0]);
        Assert.Equal(0, bfs.Distance(f[0, 0], DistanceMeasureMethod.CLASSIC));
        // STRAIGHT_LINE gives 2 straight across the blocked [0,1], while CLASSIC has to detour
        // through [1,0], [1,1] and [0,2] for 3.
        Assert.Equal(2, bfs.Distance(f[0, 2], DistanceMeasureMethod.STRAIGHT_LINE));
        Assert.Equal(3, bfs.Distance(f[0, 2], DistanceMeasureMethod.CLASSIC));
        // The occupied [1,2] still measures 3 under CLASSIC, through [1,0] and [1,1].
        Assert.Equal(3, bfs.Distance(f[1, 2], DistanceMeasureMethod.CLASSIC));
        // The expected 4 is the detour [1,0], [1,1], [0,2], [0,3], so the blocked [0,1] is still
        // avoided under IGNORE_OBSTACLES.
        Assert.Equal(4, bfs.Distance(f[0, 3], DistanceMeasureMethod.IGNORE_OBSTACLES));
        // A blocked target gives 999999.
        Assert.Equal(999999, bfs.Distance(f[0, 1], DistanceMeasureMethod.CLASSIC));

        // The example path's values add up to the CLASSIC distance of 3.
        Assert.Equal(3, bfs.GetExamplePath(f[0, 2], DistanceMeasureMethod.CLASSIC).Values.Sum());
        // A background thread with a five-second join turns a walk that never returns into a
        // failure rather than a hang, and it cannot keep the test process alive.
        var unreachable = new Thread(() => bfs.GetExamplePath(f[0, 1], DistanceMeasureMethod.CLASSIC)) { IsBackground = true };
        unreachable.Start();
        Assert.True(unreachable.Join(5000), "the walk back from an unreachable field never ends");
    }

    [Fact]
    public void FieldsWithinDistanceReachesBackToTheSourceOnlyThroughANeighbour()
    {
        var f = Grid();
        var within = f[0, 0].BFS.FieldsWithinDistance(1, DistanceMeasureMethod.STRAIGHT_LINE);
        Assert.Equal(new[] { f[0, 0], f[0, 1], f[1, 0] }.OrderBy(x => x.name), within.OrderBy(x => x.name));
        // A field with no neighbours yields an empty result, without even itself.
        Assert.Empty(Make<Field>("alone").BFS.FieldsWithinDistance(3, DistanceMeasureMethod.STRAIGHT_LINE));
    }
}
