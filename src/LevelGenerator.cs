/*
 * Builds one random level by brute force at start. NextLevelIteration fills a levelSize grid cell
 * by cell with each listed CubeType, bounded by the per-type limits in maxCubes, and stores every
 * finished grid that has a start and a target. One stored grid is picked at random and turned into
 * prefabs under a new LevelHolder. usedCubes, startPos and targetPos are shared by the whole
 * recursion; each change is undone after its branch returns, so sibling branches start from the
 * same state. GridPos walks the grid row by row and checks start and target spacing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LevelGenerator : MonoBehaviour 
{
    public Vector2 levelSize;
    public List<CubeType> cubeTypes;
    
    public GameObject StartPrefab;
    public GameObject TargetPrefab;
    public GameObject RedPrefab;
    public GameObject BluePrefab;
    public GameObject DefaultPrefab;

    private List<CubeType[,]> allLevels;

    // How many cubes of each may be set at most
    private Dictionary<CubeType, int> maxCubes;
    /// <summary>
    /// Counts placed on the current recursion path; a count is raised before descending and lowered
    /// after.
    /// </summary>
    private Dictionary<CubeType, int> usedCubes;

    /// <summary>
    /// Cells of the placed start and target, or (-10,-10) when none is placed. That value is far
    /// enough off-grid that ValidDistance passes for any real cell.
    /// </summary>
    private GridPos startPos;
    private GridPos targetPos;

    private GameObject LevelHolder;

	// Use this for initialization
	void Start () 
    {
        startPos = new GridPos(-10, -10, (int)levelSize.x, (int)levelSize.y);
        targetPos = new GridPos(-10, -10, (int)levelSize.x, (int)levelSize.y);

        maxCubes = new Dictionary<CubeType, int>();
        maxCubes.Add(CubeType.DEFAULT, 3);
        maxCubes.Add(CubeType.EMPTY, 5);
        maxCubes.Add(CubeType.RED, 3);
        maxCubes.Add(CubeType.BLUE, 1);
        maxCubes.Add(CubeType.START, 1);
        maxCubes.Add(CubeType.TARGET, 1);


        usedCubes = new Dictionary<CubeType, int>();
        usedCubes.Add(CubeType.DEFAULT, 0);
        usedCubes.Add(CubeType.EMPTY, 0);
        usedCubes.Add(CubeType.RED, 0);
        usedCubes.Add(CubeType.BLUE, 0);
        usedCubes.Add(CubeType.START, 0);
        usedCubes.Add(CubeType.TARGET, 0);
        
        GenerateLevel();
	}

    private void GenerateLevel()
    {
        allLevels = new List<CubeType[,]>();

        LevelHolder = new GameObject();
        LevelHolder.name = "LevelHolder";
        LevelHolder.transform.SetParent(this.transform);

        int tiles = (int)(levelSize.x * levelSize.y);
        // Counts combinations before limits and is only logged. For example, 3 types on a 2x2 grid
        // gives 3^4 = 81.
        int possibilities = (int)Mathf.Pow(cubeTypes.Count, tiles);

        Debug.Log("LevelGenerator: " + tiles + " tiles");
        Debug.Log("LevelGenerator: " + possibilities + " possibilities");
        Debug.Log(string.Empty);

        GridPos currentPos = new GridPos(0, 0, (int)levelSize.x, (int)levelSize.y);
        CubeType[,] nextLevel = new CubeType[(int)levelSize.x, (int)levelSize.y];

        // Recursively go throught all possibilities
        NextLevelIteration(currentPos, nextLevel);
        
        Debug.Log("LevelGenerator: " + allLevels.Count + " levels generated");

        // The int overload excludes the top, so any stored grid can be chosen. If no grid was
        // valid the list is empty and this index throws.
        int rnd = Random.Range(0, allLevels.Count);
        CubeType[,] newLevel = allLevels[rnd];

        // Convert 
        for (int y = 0; y < levelSize.y; ++y)
        {
            string s = string.Empty;

            for (int x = 0; x < levelSize.x; ++x)
            {
                // Builds a text row of the chosen grid for the log.
                s += " " + newLevel[x, y];
                if (newLevel[x, y] == CubeType.EMPTY)
                    continue;

                CreateGameObject(newLevel[x, y], x, y);

                // Add default cube under the start
                if (newLevel[x, y] == CubeType.START)
                    CreateGameObject(CubeType.DEFAULT, x, y);
            }
            
            Debug.Log(s);
        }

        Debug.Log("Generation complete");
    }

    // Recursivley go through all cube combinations in the level and check if it is valid
    private void NextLevelIteration(GridPos currentPos, CubeType[,] level)
    {
        for (int i = 0; i < cubeTypes.Count; ++i)
        {
            if (usedCubes[cubeTypes[i]] >= maxCubes[cubeTypes[i]])
                continue; // No more cubes of this type are allowed

            if (cubeTypes[i] == CubeType.START)
            {
                // A start is placed only when it is more than 2 cells from the target on some
                // axis. For example, a start at (0,0) with the target at (2,1) is skipped, while
                // (3,0) is allowed.
                if (!currentPos.ValidDistance(targetPos))
                    continue;

                startPos.x = currentPos.x;
                startPos.y = currentPos.y;
            }

            if (cubeTypes[i] == CubeType.TARGET)
            {
                if (!currentPos.ValidDistance(startPos))
                    continue;

                targetPos.x = currentPos.x;
                targetPos.y = currentPos.y;
            }
                

            usedCubes[cubeTypes[i]]++;
            // Each branch writes into its own copy, so its choice does not show up in sibling
            // branches.
            CubeType[,] nextLevel = level.Clone() as CubeType[,];

            nextLevel[currentPos.x, currentPos.y] = cubeTypes[i];

            // At the last cell the grid is complete, so it is validated instead of recursing
            // further.
            if (currentPos.HasNextPos())
                NextLevelIteration(currentPos.NextPos(), nextLevel);
            else
            {
                if (IsLevelValid(nextLevel))
                    allLevels.Add(nextLevel);
            }

            // Undo this branch's count and, below, its start or target cell, so the next type
            // tried sees the state as it was.
            usedCubes[cubeTypes[i]]--;

            if (cubeTypes[i] == CubeType.START)
                { startPos.x = -10; startPos.y = -10; }

            if (cubeTypes[i] == CubeType.TARGET)
                { targetPos.x = -10; targetPos.y = -10; }
        }
    }

    /// <summary>
    /// Only checks presence; the limits in maxCubes already cap START and TARGET at one each.
    /// </summary>
    private bool IsLevelValid(CubeType[,] level)
    {
        bool hasStart = false;
        bool hasTarget = false;

        for (int y = 0; y < levelSize.y; ++y)
        {
            for (int x = 0; x < levelSize.x; ++x)
            {
                if (level[x, y] == CubeType.START)
                    hasStart = true;
                if (level[x, y] == CubeType.TARGET)
                    hasTarget = true;
            }
        }

        return hasStart && hasTarget;
    }

    private void CreateGameObject(CubeType type, int x, int y)
    {
        GameObject go = null;

        switch (type)
        {
            case CubeType.DEFAULT:
                go = Instantiate(DefaultPrefab);
                break;
            case CubeType.RED:
                go = Instantiate(RedPrefab);
                break;
            case CubeType.BLUE:
                go = Instantiate(BluePrefab);
                break;
            case CubeType.START:
                go = Instantiate(StartPrefab);
                break;
            case CubeType.TARGET:
                go = Instantiate(TargetPrefab);
                break;
            default:
                return;
        }

        go.transform.SetParent(LevelHolder.transform);
        // Start cubes sit one unit up, on the default cube created at the same cell.
        go.transform.position = new Vector3(x, type == CubeType.START ? 1 : 0, y);
    }
}

/// <summary>
/// Cell cursor in a maxX by maxY grid that steps along x first, then wraps to the next row.
/// </summary>
public class GridPos
{
    public int x;
    public int y;

    private int maxX;
    private int maxY;

    public GridPos(int pX, int pY, int pMaxX, int pMaxY)
    {
        x = pX;
        y = pY;
        maxX = pMaxX;
        maxY = pMaxY;
    }

    /// <summary>
    /// Checks whether one more step stays inside. For example, on a 3x2 grid (2,0) steps to (0,1),
    /// but (2,1) has no next cell.
    /// </summary>
    public bool HasNextPos()
    {
        int my_x = x;
        int my_y = y;

        my_x += 1;
        if (my_x >= maxX)
        {
            my_x = 0;
            my_y += 1;
            if (my_y >= maxY)
                return false;
        }

        return true;
    }
    
    /// <summary>
    /// Returns a new cursor one step on and leaves this one unchanged. Past the last cell it would
    /// give y equal to maxY, so callers check HasNextPos first.
    /// </summary>
    public GridPos NextPos()
    {
        int my_x = x;
        int my_y = y;

        my_x += 1;
        if (my_x >= maxX)
        {
            my_x = 0;
            my_y += 1;
            if (my_y < maxY)
                return new GridPos(my_x, my_y, maxX, maxY);
        }

        return new GridPos(my_x, my_y, maxX, maxY);
    }

    /// <summary>
    /// True when the cells differ by more than 2 on x or on y. For example, (0,0) against (3,0) is
    /// true, but against (2,2) it is false.
    /// </summary>
    public bool ValidDistance(GridPos otherPos)
    {
        return otherPos.x > x + 2 || otherPos.x < x - 2 || otherPos.y > y + 2 || otherPos.y < y - 2;
    }

}
