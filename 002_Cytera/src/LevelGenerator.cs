using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Generates a level from a blueprint. Does not use warps because can't guarantee open/closed door behavior.
/// </summary>
public static class LevelGenerator
{
    /// <summary>
    /// Whether or not to use doors between connections. If false, the connections must match (i.e., door/door, window/window).
    /// </summary>
    public static bool useDoors = false;

    private static Dictionary<string, List<LevelPart>> PART_CACHE = new Dictionary<string, List<LevelPart>>();

    public static System.Random RANDOM = new System.Random();

    public static float furniDefaultChanceToFill = 0.4f;

    public static void Reset()
    {
        PART_CACHE.Clear();
    }

    public static void BuildBlueprint(Level level, GeneratorBlueprint blueprint, int attempts = 0)
    {
        // Ten attempts in all (0 through 9); the eleventh call throws instead of recursing again,
        // so a blueprint that can never fit ends in an exception rather than a stack overflow.
        if (attempts > 9) throw new OverflowException("Unable to generate blueprint.");

        level.Reset(level.parts.Count - 1);

        bool firstRun = true;

        // generates level parts and appends based on level blueprint
        foreach (GeneratorStep step in blueprint.steps)
        {
            // Upper bound is exclusive in System.Random.Next, hence the +1 so a step can yield
            // exactly maxParts pieces.
            int maxParts = RANDOM.Next(step.minParts, step.maxParts + 1);

            List<LevelPart> addedParts = new List<LevelPart>();
            for (int i = 0; i < maxParts; i++)
            {
                // The first piece of every step always leaves a door on the previous piece, even
                // when useDoors is false.
                if (!AddPart(level, step, useDoors || i == 0))
                {
                    addedParts.Clear();
                    // A single failed piece discards the whole level and restarts from scratch,
                    // not just this step.
                    level.Reset(0);
                    BuildBlueprint(level, blueprint, attempts + 1);
                    // The recursive call has already built the level, so this frame must stop here
                    // rather than continue the outer loop.
                    return;
                }
                addedParts.Add(level.GetLastPart());
            }

            //populate battle locations with randomness
            FlagBattleLocations(step, firstRun, addedParts);

            firstRun = false;

            //interactive items in the level like plants in random locations
            FlagObjectLocations(step, addedParts);
        }

        // Pieces only get furni once a later piece is attached to them, so the final piece needs
        // it here.
        if (level.GetLastPart() != null) AddFurni(level.GetLastPart());
    }

    private static int FlagBattleLocations(GeneratorStep step, bool firstRun, List<LevelPart> added)
    {
        int battlesBeingCreated = 0;
        if (step.maxBattles > 0)
        {
            // On the first step the first piece is excluded from battles, so at most Count - 1
            // spots are available; e.g. 3 added parts allow at most 2 battles.
            battlesBeingCreated = Mathf.Min(firstRun ? added.Count - 1 : added.Count, RANDOM.Next(step.suggestedMinBattles, step.maxBattles + 1));

            //remove a little bit of the predictabilty to battles starting corner of parts
            List<LevelPart> potentialLoc = new List<LevelPart>(added);
            // Matches the Count - 1 cap above; removing index 0 keeps battles away from the
            // starting piece.
            if (firstRun) potentialLoc.RemoveAt(0);

            for (int i = 0; i < battlesBeingCreated; i++)
            {
                int randomSpot = RANDOM.Next(potentialLoc.Count);
                potentialLoc.RemoveAt(randomSpot);

                if (potentialLoc.Count == 0)
                {
                    break;
                }
            }
        }

        return battlesBeingCreated;
    }

    private static int FlagObjectLocations(GeneratorStep step, List<LevelPart> added)
    {
        int spawnPointsBeingCreated = 0;
        if (step.maxInteractiveItems > 0)
        {
            // The returned count is the rolled number, not the number of locations actually drawn;
            // it can exceed added.Count.
            spawnPointsBeingCreated = RANDOM.Next(step.suggestedMinInteractiveItems, step.maxInteractiveItems + 1);

            List<LevelPart> potentialLoc = new List<LevelPart>(added);

            for (int i = 0; i < spawnPointsBeingCreated; i++)
            {
                if (potentialLoc.Count == 0) break;

                int randomSpot = RANDOM.Next(potentialLoc.Count);
                potentialLoc.RemoveAt(randomSpot);
            }
        }

        return spawnPointsBeingCreated;
    }

    public static bool AddPart(Level level, GeneratorStep step, bool leaveDoor = true)
    {
        LevelPart lastPart = level.GetLastPart();
        string randomPiece = step.GetRandomPiece();
        // An empty level takes a random piece placed at the origin with no connection to match.
        if (lastPart == null) return FitPart(level, GetRandomLevelPart(randomPiece), null);

        //get the connections that can potentially be used
        List<Connection> potentialConn = GetUsableConnections(lastPart);

        //while we have potential connections, pick one
        while (potentialConn.Count > 0)
        {
            int partPieceIndex = RANDOM.Next(potentialConn.Count);
            Connection myConn = potentialConn[partPieceIndex];
            // Removing each tried connection guarantees the loop ends once every open doorway has
            // failed.
            potentialConn.RemoveAt(partPieceIndex);

            List<LevelPart> partsList = GetUsableParts(randomPiece, myConn);
            //while we have potential part pieces
            while (partsList.Count > 0)
            {
                partPieceIndex = RANDOM.Next(partsList.Count);
                LevelPart nextPart = partsList[partPieceIndex];
                partsList.RemoveAt(partPieceIndex);

                if (FitPart(level, nextPart, myConn, leaveDoor))
                {
                    // Fake doors and furni go onto the previous piece only after a successful fit,
                    // so a failed attempt leaves it untouched.
                    AddFakeDoors(lastPart);
                    AddFurni(lastPart);
                    return true;
                }
            }
        }

        Debug.LogWarning("Unable to add part!");
        return false;
    }

    public static void AddFakeDoors(LevelPart lastPart)
    {
        foreach (Connection conn in lastPart.GetConnections())
        {
            // Roughly a 20% chance per still-open doorway; doorways already used as door or window
            // are never turned fake.
            if (conn.fillMode == Connection.FillMode.Open && RANDOM.NextDouble() > 0.8)
            {
                conn.fillMode = Connection.FillMode.FakeDoor;
                conn.ApplyFillMode();
            }
        }
    }

    public static void AddFurni(LevelPart part)
    {
        AddFurni(part, LevelGenerator.furniDefaultChanceToFill);
    }

    /// <summary>
    /// Adds the furni (or other potential blocking object) to the level part, each non-blocking spawn with the given chance to fill.
    /// </summary>
    /// <param name="part">Part.</param>
    /// <param name="chanceToFill">Chance to fill.</param>
    public static void AddFurni(LevelPart part, float chanceToFill)
    {
        foreach (ObjectSpawn o in part.GetObjectSpawns())
        {
            if (!o.IsBlocking() && RANDOM.NextDouble() <= chanceToFill)
            {
            }
        }
    }

    /// <summary>
    /// Gets a random LevelPart based on the set of specified tags.
    /// </summary>
    /// <returns>The random level part.</returns>
    private static LevelPart GetRandomLevelPart(string partType)
    {
        List<LevelPart> partList = GetPartsList(partType);
        // Null means the part type was never cached; callers must handle a null part.
        if (partList == null || partList.Count == 0) return null;
        return partList[RANDOM.Next(partList.Count)];
    }

    /// <summary>
    /// List of level parts of the specified type that fit against the connection type.
    /// </summary>
    /// <returns>The usable parts.</returns>
    private static List<LevelPart> GetUsableParts(string partType, Connection connection)
    {
        List<LevelPart> partList = GetPartsList(partType);
        List<LevelPart> result = new List<LevelPart>();
        // An unknown part type yields an empty list, so AddPart simply tries the next connection.
        if (partList == null) return result;

        foreach (LevelPart p in partList)
        {
            if (p.HasMatchingConnection(connection)) result.Add(p);
        }

        return result;
    }

    /// <summary>
    /// The list of connections that are still open. Can optionally specify a match.
    /// </summary>
    /// <returns>The usable connections.</returns>
    /// <param name="part">Part.</param>
    /// <param name="matchType">Match type.</param>
    private static List<Connection> GetUsableConnections(LevelPart part, string matchType = null)
    {
        Connection[] connList = part.GetConnections();
        List<Connection> result = new List<Connection>();

        foreach (Connection conn in connList)
        {
            // Only doorways still Open may be used; filled ones are already linked or decorated.
            if (conn.fillMode != Connection.FillMode.Open) continue;
            if (matchType != null && matchType != conn.type) continue;
            result.Add(conn);
        }

        return result;
    }

    /// <summary>
    /// Fits the level part to another, using the connection as orientation. Returns true if sucessful.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="partBlueprint">Part blueprint.</param>
    /// <param name="toConn">To connection.</param>
    public static bool FitPart(Level level, LevelPart partBlueprint, Connection toConn = null, bool leaveDoor = true)
    {
        // Compacting before the clone so parts.Count below reflects the real number of parts for
        // naming.
        level.CompactParts();
        GameObject partClone = GameObject.Instantiate(partBlueprint.gameObject) as GameObject;
        LevelPart part = partClone.GetComponent<LevelPart>();

        if (toConn == null)
        {
            // With no target connection the clone is taken as the level's first piece, skipping
            // the overlap test.
            level.parts.Add(part);
            part.ApplyConnections();
            LevelLoader.RenamePart(level.GetLastPart().gameObject, level.parts.Count);
            part.transform.localPosition = Vector3.zero;
            return true;
        }

        List<Connection> potentialConn = GetUsableConnections(part, toConn.type);

        //try to fit
        while (potentialConn.Count > 0)
        {
            //get a random index and make sure it won't be chosen again
            int connIndex = RANDOM.Next(potentialConn.Count);
            Connection partConn = potentialConn[connIndex];
            potentialConn.RemoveAt(connIndex);

            // LineUp resets the transform each time, so earlier failed orientations do not
            // accumulate.
            LineUp(part, partConn, toConn);

            //if we don't intersect anything, we're done
            if (!level.IntersectsLevel(part))
            {
                level.parts.Add(part);

                // The new piece's side of the joint always opens as a door or window, never left
                // Open.
                partConn.fillMode = (useDoors ? Connection.FillMode.DoorToRoom : Connection.FillMode.Wall);
                part.ApplyConnections();

                toConn.fillMode = leaveDoor ? Connection.FillMode.DoorToRoom : Connection.FillMode.Wall;
                toConn.ApplyFillMode();

                level.AddPointsOfInterest(part);
                LevelLoader.RenamePart(level.GetLastPart().gameObject, level.parts.Count);
                // Links are set both ways so either side can find its partner.
                partConn.linkedConnection = toConn;
                toConn.linkedConnection = partConn;
                return true;
            }
        }

        // The clone is destroyed when no orientation fits, so failed attempts leave no stray
        // objects in the scene.
        GameObject.DestroyImmediate(partClone);
        return false;
    }

    /// <summary>
    /// Lines up the two pieces, given their connections.
    /// </summary>
    /// <param name="part">Part.</param>
    /// <param name="partConn">Part conn.</param>
    /// <param name="toConn">To conn.</param>
    public static void LineUp(LevelPart part, Connection partConn, Connection toConn)
    {
        part.transform.localPosition = Vector3.zero;
        part.transform.localRotation = Quaternion.identity;

        // lines up so that the two doors are on top of each other and facing opposite directions on their fronts
        part.transform.localPosition = -partConn.doorNode.transform.position;
        // Undoes the door node's yaw so the door faces a fixed reference direction.
        part.transform.RotateAround(partConn.doorNode.transform.position, Vector3.up, -partConn.doorNode.transform.eulerAngles[1]);
        part.transform.localPosition += toConn.doorNode.transform.position;
        // The extra 180 degrees turns the new door to face the target door, front to front.
        part.transform.RotateAround(toConn.doorNode.transform.position, Vector3.up, 180.0f + toConn.doorNode.transform.eulerAngles[1]);
    }

    /// <summary>
    /// Returns the list of parts of the specified type (currently only using tag)
    /// </summary>
    /// <returns>The parts list.</returns>
    /// <param name="partType">Part type.</param>
    private static List<LevelPart> GetPartsList(string partType)
    {
        // Only reads the cache; nothing shown here fills it, and Reset empties it.
        if (PART_CACHE.ContainsKey(partType)) return PART_CACHE[partType];
        return null;
    }
}
