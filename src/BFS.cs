/*
 * Precomputes three step-count maps from one source field by breadth-first search; the maps differ
 * only in which moves are allowed. Distance, path-shape and range queries are answered from these
 * maps. Distance picks a map by DistanceMeasureMethod and returns 999999 for fields it cannot
 * reach. GetExamplePath and FieldsWithinDistance are both built on Distance. The maps are filled
 * once in the constructor and are not refreshed afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BFS
{
    /// <summary>
    /// CLASSIC map: a move needs a clear path, and its target must be unblocked and free of
    /// characters.
    /// </summary>
    private Dictionary<Field, int> distances;
    /// <summary>
    /// IGNORE_OBSTACLES map: path clearance is not checked; the target only has to be unblocked and
    /// free of characters.
    /// </summary>
    private Dictionary<Field, int> distancesIgnoreObstacles;
    /// <summary>
    /// STRAIGHT_LINE map: every non-null neighbour is a valid move, so this map holds every field
    /// reachable at all and also backs AllFields.
    /// </summary>
    private Dictionary<Field, int> distancesStraightLine;
    private Field source;

    private delegate bool EdgeValidityDelegate(Field from, Field to);

    public BFS(Field source)
    {
        this.source = source;
        distances = GetDistances(
            source,
            delegate(Field from, Field to)
            {
                return from.IsPathClear(to) && !to.IsBlocked && to.Character == null;
            }
        );
        distancesIgnoreObstacles = GetDistances(
            source,
            delegate(Field from, Field to)
            {
                return !to.IsBlocked && to.Character == null;
            }
        );
        distancesStraightLine = GetDistances(
            source,
            delegate(Field from, Field to)
            {
                return true;
            }
        );
    }

    public ICollection<Field> AllFields
    {
        get
        {
            return distancesStraightLine.Keys;
        }
    }

    public int Distance(Field node, DistanceMeasureMethod method)
    {
        Dictionary<Field, int> dict;
        switch (method)
        {
            case DistanceMeasureMethod.CLASSIC:
                dict = distances;
                break;
            case DistanceMeasureMethod.IGNORE_OBSTACLES:
                dict = distancesIgnoreObstacles;
                break;
            case DistanceMeasureMethod.STRAIGHT_LINE:
                dict = distancesStraightLine;
                break;
            default:
                throw new Exception("UNKNOWN DISTANCE MEASURE METHOD: " + method);
        }

        if (dict.ContainsKey(node))
        {
            return dict[node];
        }
        else
        {
            // The first two searches never enter fields holding a character. For those fields, the
            // distance is taken as one more than the closest reached neighbour; for example,
            // neighbours at 3 and 5 give 4. Unoccupied fields missing from the map get 999999.
            if (node.Character != null)
            {
                int result = 999999;

                foreach (Field field in node.Neighbours)
                {
                    if (dict.ContainsKey(field))
                    {
                        // For CLASSIC, the step from the neighbour into the occupied field must
                        // itself have a clear path; the other methods accept any reached
                        // neighbour.
                        if (field.IsPathClear(node) || method != DistanceMeasureMethod.CLASSIC)
                        {
                            result = Mathf.Min(dict[field] + 1, result);
                        }
                    }
                }
                // Stays 999999 if no neighbour qualifies.
                return result;
            }
            else
            {
                return 999999;
            }
        }
    }

    /// <summary>
    /// Plain lookup in the straight-line map, with 999999 when the field is absent; unlike
    /// Distance, it has no neighbour-based case.
    /// </summary>
    public int DistanceInStraightLine(Field node)
    {
        if (distancesStraightLine.ContainsKey(node))
        {
            return distancesStraightLine[node];
        }
        return 999999;
    }

    /// <summary>
    /// Walks back from the destination, each time taking a neighbour one step closer. Each step is
    /// counted under the opposite direction, so the totals describe travel from the source to the
    /// destination. The walk stops where no neighbour is one step closer, as from an unreachable
    /// destination.
    /// </summary>
    public Dictionary<Direction, int> GetExamplePath(Field destination, DistanceMeasureMethod method)
    {
        Field current = destination;
        Dictionary<Direction, int> results = new Dictionary<Direction, int>();

        // All six directions start at zero, so callers can read any key.
        for (int i = 0; i < 6; i++)
        {
            results[(Direction)i] = 0;
        }

        while (Distance(current, method) > 0)
        {
            Field previous = current;
            for (int i = 0; i < 6; i++)
            {
                Direction direction = (Direction)i;
                Field field = current[direction];

                if (field == null) continue;

                // Distance is recomputed at each step. The first direction in enum order that is
                // one step closer wins, so ties follow that order.
                if (Distance(field, method) == Distance(current, method) - 1)
                {
                    current = field;
                    results[direction.Opposite()] += 1;
                    break;
                }
            }
            if (current == previous) break;
        }

        return results;
    }

    /// <summary>
    /// Floods outward from the source's neighbours and expands only fields within range. The result
    /// is therefore the set of in-range fields connected to the source through other in-range
    /// fields.
    /// </summary>
    public HashSet<Field> FieldsWithinDistance(int distance, DistanceMeasureMethod method)
    {
        HashSet<Field> visited = new HashSet<Field>();
        Queue<Field> queue = new Queue<Field>();

        foreach (Field neighbour in source.Neighbours)
        {
            queue.Enqueue(neighbour);
        }

        while (queue.Count > 0)
        {
            Field current = queue.Dequeue();

            if (visited.Contains(current) || Distance(current, method) > distance) continue;

            visited.Add(current);
            foreach (Field neighbour in current.Neighbours)
            {
                queue.Enqueue(neighbour);
            }
        }

        return visited;
    }

    /// <summary>
    /// Only the CLASSIC map is exposed, and it is the stored dictionary itself.
    /// </summary>
    public Dictionary<Field, int> Distances
    {
        get
        {
            return distances;
        }
    }

    /// <summary>
    /// Each field is recorded the first time it is reached, so its value is the fewest valid moves
    /// from the source, and the source itself is 0. For example, source → A → B with all moves
    /// valid gives A=1 and B=2.
    /// </summary>
    private Dictionary<Field, int> GetDistances(Field source, EdgeValidityDelegate validator)
    {
        Queue<Field> queue = new Queue<Field>();
        queue.Enqueue(source);
        Dictionary<Field, int> fieldsToDist = new Dictionary<Field, int>();
        fieldsToDist[source] = 0;

        while (queue.Count > 0)
        {
            Field currentField = queue.Dequeue();

            foreach (Field neighbour in currentField.Neighbours)
            {
                if (neighbour == null || fieldsToDist.ContainsKey(neighbour)) continue;
                // The validator is asked only about unseen neighbours; a neighbour rejected here
                // may still be reached later from another field.
                if (!validator(currentField, neighbour)) continue;

                fieldsToDist[neighbour] = fieldsToDist[currentField] + 1;
                queue.Enqueue(neighbour);
            }
        }

        return fieldsToDist;
    }
}
