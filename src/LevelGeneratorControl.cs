/*
 * Generates a board on an 8x6 grid of int codes at start. A final cube is dropped on a random
 * interior cell. Then each ExtendGraph pass adds at most one neighbour: first around an isolated
 * final cube, otherwise next to a default cube, otherwise next to a destroyer cube. The last pass
 * turns the added cell into the start. GenerateGameObjects then spawns prefabs for every non-empty
 * cell. A separate generator, generateRandomLevel with findRandomPath, walks a random
 * self-avoiding route up a width by height area and lays green cubes along it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGeneratorControl : MonoBehaviour {

    public static bool moveIn;
    public bool randomLevel;

    public GameObject cubeGreen;
    public GameObject cubeGreen_2;
    public GameObject cubeFinal;
    public GameObject player;

    public GameObject finalCube;
    public GameObject defaultCube;
    public GameObject cubeDestroyer;
    public GameObject startCube;

    /// <summary>
    /// Last tile of the route found by findRandomPath; following prev from it leads back toward the
    /// start.
    /// </summary>
    private Tile endPoint;
    private Vector2 playerStartPos;

    public GameObject currentLevel;

	/// <summary>
	/// Static, so it is shared by every instance and advanced by increaseLevelIndex.
	/// </summary>
	public static int levelIndex = 1;
	public bool isIntro;
    
	const int BOARD_WIDTH = 8;
	const int BOARD_HEIGHT = 6;
	/// <summary>
	/// DEFAULT_CUBE, CUBE_DESTROYER and START_CUBE are consecutive. Because of this,
	/// Random.Range(DEFAULT_CUBE, START_CUBE) yields only 1 or 2, a default or a destroyer cube.
	/// </summary>
	const int FINAL_CUBE = 100;
	const int DEFAULT_CUBE = 1;
	const int CUBE_DESTROYER = 2;
	const int START_CUBE = 3;
	/// <summary>
	/// EMPTY equals the default of a new int array, so every board cell starts empty.
	/// </summary>
	const int EMPTY = 0;

    private int extensions;
    /// <summary>
    /// Size of the area walked by findRandomPath; reaching row height - 1 ends a route.
    /// </summary>
    public int width = 3;
    public int height = 5;

    /// <summary>
    /// Indexed as [x, y], with x below 8 and y below 6.
    /// </summary>
    private int[,] board = new int[BOARD_WIDTH, BOARD_HEIGHT];

    /// <summary>
    /// The build loop runs while extensions is at most 15, and the pass with extensions at 15
    /// forces a start cube.
    /// </summary>
    int maxExtensions = 15;

    // Use this for initialization
    void Start() {
        Debug.Log("Test");
        StartLevelGeneration();
    }

    private void StartLevelGeneration()
    {
        // The int overload excludes the top, so x is 1 to 6 and y is 1 to 4. The final cube is
        // never on the border, so all four of its neighbours exist.
        int rndFinalX = Random.Range(1, 7);
        int rndFinalY = Random.Range(1, 5);
        board[rndFinalX, rndFinalY] = FINAL_CUBE;

        // Every ExtendGraph call raises extensions by exactly one, so this loop runs 16 times.
        while (extensions <= maxExtensions)
            ExtendGraph();

        Debug.Log("Test");
        GenerateGameObjects();
    }

    private void ExtendGraph()
    {
        // Steps are tried in order and the first that places a cube ends the pass. An isolated
        // final cube is therefore always given a neighbour before anything else grows.
        if (CheckCubeFinalSeperated())
            return;

        if (CheckDefaultCube(extensions == maxExtensions))
            return;

        if (CheckCubeDestroyer(extensions == maxExtensions))
            return;

        // Reached only when nothing was placed; counting the pass anyway keeps the build loop
        // finite.
        extensions += 1;
    }

    /// <summary>
    /// Returns true only after placing a cell, and places one only while all four neighbours of the
    /// final cube are empty. Once any neighbour is filled, this step always returns false.
    /// </summary>
    private bool CheckCubeFinalSeperated()
    {
        Vector2 finalCubeIndex = Vector2.zero;
        for (int x = 0; x < BOARD_WIDTH; ++x)
        {
            for (int y = 0; y < BOARD_HEIGHT; ++y)
            {
                int num = board[x, y];
                if (num == FINAL_CUBE)
                {
                    finalCubeIndex = new Vector2(x, y);
                    break;
                }
            }
        }

        bool leftEmpty = false;
        bool rightEmpty = false;
        bool upEmpty = false;
        bool downEmpty = false;

        // Each bounds guard keeps the neighbour read inside the array; a side past the edge stays
        // not empty.
        if (finalCubeIndex.x > 0)
            leftEmpty = board[(int)finalCubeIndex.x - 1, (int)finalCubeIndex.y] == EMPTY;

        if (finalCubeIndex.x < (BOARD_WIDTH - 1))
            rightEmpty = board[(int)finalCubeIndex.x + 1, (int)finalCubeIndex.y] == EMPTY;

        if (finalCubeIndex.y > 0)
            downEmpty = board[(int)finalCubeIndex.x, (int)finalCubeIndex.y - 1] == EMPTY;

        if (finalCubeIndex.y < (BOARD_HEIGHT - 1))
            upEmpty = board[(int)finalCubeIndex.x, (int)finalCubeIndex.y + 1] == EMPTY;

        List<Vector2> freeTiles = new List<Vector2>();
        if (leftEmpty)
            freeTiles.Add(new Vector2(-1, 0));
        if (rightEmpty)
            freeTiles.Add(new Vector2(1, 0));
        if (upEmpty)
            freeTiles.Add(new Vector2(0, 1));
        if (downEmpty)
            freeTiles.Add(new Vector2(0, -1));

        // The first neighbour is a default or destroyer cube on a random side; it is never a
        // forced start.
        if (freeTiles.Count == 4)
        {
            Vector2 randPos = freeTiles[Random.Range(0, freeTiles.Count)];
            int cube = Random.Range(DEFAULT_CUBE, START_CUBE);
            board[(int)(randPos.x + finalCubeIndex.x), (int)(randPos.y + finalCubeIndex.y)] = cube;
            extensions += 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Grows the board from a default cube found by the scan, filling a random empty side. On the
    /// last pass the new cell becomes the start cube instead. Returns false when there is no
    /// default cube or it has no empty side.
    /// </summary>
    private bool CheckDefaultCube(bool forceStartCube)
    {
        Vector2 defaultCubeIndex = new Vector2(-1, -1);
        for (int x = 0; x < BOARD_WIDTH; ++x)
        {
            for (int y = 0; y < BOARD_HEIGHT; ++y)
            {
                int num = board[x, y];
                if (num == DEFAULT_CUBE)
                {
                    defaultCubeIndex = new Vector2(x, y);
                    break;
                }
            }
        }
        // -1 means no default cube was found, so this step places nothing.
        if (defaultCubeIndex.x == -1)
            return false;

        bool leftEmpty = false;
        bool rightEmpty = false;
        bool upEmpty = false;
        bool downEmpty = false;

        if (defaultCubeIndex.x > 0)
            leftEmpty = board[(int)defaultCubeIndex.x - 1, (int)defaultCubeIndex.y] == EMPTY;

        if (defaultCubeIndex.x < (BOARD_WIDTH - 1))
            rightEmpty = board[(int)defaultCubeIndex.x + 1, (int)defaultCubeIndex.y] == EMPTY;

        if (defaultCubeIndex.y > 0)
            downEmpty = board[(int)defaultCubeIndex.x, (int)defaultCubeIndex.y - 1] == EMPTY;

        if (defaultCubeIndex.y < (BOARD_HEIGHT - 1))
            upEmpty = board[(int)defaultCubeIndex.x, (int)defaultCubeIndex.y + 1] == EMPTY;

        List<Vector2> freeTiles = new List<Vector2>();
        if (leftEmpty)
            freeTiles.Add(new Vector2(-1, 0));
        if (rightEmpty)
            freeTiles.Add(new Vector2(1, 0));
        if (upEmpty)
            freeTiles.Add(new Vector2(0, 1));
        if (downEmpty)
            freeTiles.Add(new Vector2(0, -1));

        // Any empty side may be chosen here, unlike the destroyer step, which also excludes some
        // sides.
        if (freeTiles.Count > 0)
        {
            Vector2 randPos = freeTiles[Random.Range(0, freeTiles.Count)];
            int cube = Random.Range(DEFAULT_CUBE, START_CUBE);
            if (forceStartCube)
                cube = START_CUBE;
            board[(int)(randPos.x + defaultCubeIndex.x), (int)(randPos.y + defaultCubeIndex.y)] = cube;
            extensions += 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Grows from a destroyer cube like CheckDefaultCube, but refuses a side whose opposite
    /// neighbour is the final cube. For example, with the final cube at (3,2) and the destroyer at
    /// (4,2), the right side (5,2) is refused while up, down and left stay allowed.
    /// </summary>
    private bool CheckCubeDestroyer(bool forceStartCube)
    {
        Vector2 cubeDestroyerIndex = new Vector2(-1, -1);
        for (int x = 0; x < BOARD_WIDTH; ++x)
        {
            for (int y = 0; y < BOARD_HEIGHT; ++y)
            {
                int num = board[x, y];
                if (num == CUBE_DESTROYER)
                {
                    cubeDestroyerIndex = new Vector2(x, y);
                    break;
                }
            }
        }
        if (cubeDestroyerIndex.x == -1)
            return false;

        bool leftEmpty = false;
        bool rightEmpty = false;
        bool upEmpty = false;
        bool downEmpty = false;

        // -1 marks a neighbour past the board edge. It never equals FINAL_CUBE, so an edge never
        // blocks the opposite side.
        int leftIndex = -1;
        int rightIndex = -1;
        int upIndex = -1;
        int downIndex = -1;

        if (cubeDestroyerIndex.x > 0)
        {
            leftIndex = board[(int)cubeDestroyerIndex.x - 1, (int)cubeDestroyerIndex.y];
            leftEmpty = leftIndex == EMPTY;
        }
            

        if (cubeDestroyerIndex.x < (BOARD_WIDTH - 1))
        {
            rightIndex = board[(int)cubeDestroyerIndex.x + 1, (int)cubeDestroyerIndex.y];
            rightEmpty = rightIndex == EMPTY;
        }
            

        if (cubeDestroyerIndex.y > 0)
        {
            downIndex = board[(int)cubeDestroyerIndex.x, (int)cubeDestroyerIndex.y - 1];
            downEmpty = downIndex == EMPTY;
        }
            

        if (cubeDestroyerIndex.y < (BOARD_HEIGHT - 1))
        {
            upIndex = board[(int)cubeDestroyerIndex.x, (int)cubeDestroyerIndex.y + 1];
            upEmpty = upIndex == EMPTY;
        }
            

        List<Vector2> freeTiles = new List<Vector2>();
        // Each side is kept only if empty and if the cell across the destroyer is not the final
        // cube.
        if (leftEmpty && rightIndex != FINAL_CUBE)
            freeTiles.Add(new Vector2(-1, 0));
        if (rightEmpty && leftIndex != FINAL_CUBE)
            freeTiles.Add(new Vector2(1, 0));
        if (upEmpty && downIndex != FINAL_CUBE)
            freeTiles.Add(new Vector2(0, 1));
        if (downEmpty && upIndex != FINAL_CUBE)
            freeTiles.Add(new Vector2(0, -1));

        if (freeTiles.Count > 0)
        {
            Vector2 randPos = freeTiles[Random.Range(0, freeTiles.Count)];
            int cube = Random.Range(DEFAULT_CUBE, START_CUBE);
            if (forceStartCube)
                cube = START_CUBE;
            board[(int)(randPos.x + cubeDestroyerIndex.x), (int)(randPos.y + cubeDestroyerIndex.y)] = cube;
            extensions += 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns one prefab per non-empty cell at (x, 0, y), with no parent. A start cell gets a
    /// default cube plus the start cube one unit above it.
    /// </summary>
    private void GenerateGameObjects()
    {
        for (int x = 0; x < BOARD_WIDTH; ++x)
        {
            for (int y = 0; y < BOARD_HEIGHT; ++y)
            {
                if (board[x, y] == FINAL_CUBE)
                {
                    GameObject go = Instantiate(finalCube);
                    go.transform.position = new Vector3(x, 0, y);
                }
                else if (board[x, y] == DEFAULT_CUBE)
                {
                    GameObject go = Instantiate(defaultCube);
                    go.transform.position = new Vector3(x, 0, y);
                }
                else if (board[x, y] == CUBE_DESTROYER)
                {
                    GameObject go = Instantiate(cubeDestroyer);
                    go.transform.position = new Vector3(x, 0, y);
                }
                else if (board[x, y] == START_CUBE)
                {
                    GameObject go = Instantiate(defaultCube);
                    go.transform.position = new Vector3(x, 0, y);
                    GameObject go2 = Instantiate(startCube);
                    go2.transform.position = new Vector3(x, 1, y);
                }
            }
        }
    }

    private void generateRandomLevel()
    {
        ArrayList movedTiles = new ArrayList();

        // The route starts on a random column of row 0.
        Tile startPoint = new Tile(Random.Range(0, width), 0);
        movedTiles.Add(startPoint.vec2Pos);
        playerStartPos = startPoint.vec2Pos;

        // On success endPoint holds the route's end. The final cube goes there, and each earlier
        // tile along prev gets one of two green cubes, chosen evenly.
        bool pathFound = findRandomPath(startPoint, movedTiles);
        if (pathFound)
        {
            Tile tile = endPoint;

            GameObject cube = Instantiate(cubeFinal);
            cube.transform.position = new Vector3(tile.x, 0, tile.y);
            tile = tile.prev;

            while (tile != null)
            {
                int rnd = Random.Range(0, 2);
                if (rnd == 0)
                {
                    GameObject greenCube = Instantiate(cubeGreen);
                    greenCube.transform.position = new Vector3(tile.x, 0, tile.y);
                }
                else
                {
                    GameObject greenCube = Instantiate(cubeGreen_2);
                    greenCube.transform.position = new Vector3(tile.x, 0, tile.y);
                }
                tile = tile.prev;
            }
        }

        // The player is placed above the start cell whether or not a route was found.
        player.transform.position = new Vector3(playerStartPos.x, 1, playerStartPos.y);
    }

    public static void increaseLevelIndex()
    {
        levelIndex++;
    }

    private void loadRegularLevel()
    {

    }

    /// <summary>
    /// Randomised depth-first search. Each call tries the four directions in random order, skipping
    /// tiles already on path or below row 0. A tile on row height - 1 is recorded in endPoint and
    /// succeeds at once. A tile outside 0 to width - 1 on x ends this call with false. Each
    /// recursion gets its own copy of path, so a failed branch leaves the caller's list unchanged.
    /// </summary>
    private bool findRandomPath(Tile pos, ArrayList path)
    {
        ArrayList direction = new ArrayList();
        direction.Add(0);
        direction.Add(1);
        direction.Add(2);
        direction.Add(3);
        bool soFarSoGood = false;

        while(!soFarSoGood)
        {
            if (direction.Count == 0)
                return false;

            int rand = Random.Range(0, direction.Count);
            int dir = (int)direction[rand];
            // Removing the picked direction means each is tried at most once per call; when none
            // remain the call fails.
            direction.RemoveAt(rand);

            switch (dir)
            {
                case 0://up
                    Tile up = new Tile(pos.x, pos.y + 1);
                   
                    // path holds boxed Vector2 positions; Contains compares them by value, so
                    // revisits are detected.
                    if (!path.Contains(up.vec2Pos) && up.y >= 0)
                    {
                        up.prev = pos;
                        // For example, with height 5 the route ends on row 4.
                        if (up.y == height - 1)
                        {
                            endPoint = up;
                            return true;
                        }
                            
                        if (up.x < 0 || up.x >= width)
                            return false;
                        ArrayList temp = new ArrayList(path);
                        temp.Add(up.vec2Pos);
                        // If the deeper search fails, the loop goes on with the remaining
                        // directions.
                        soFarSoGood = findRandomPath(up, temp);
                    }
                    break;
                // Same steps as the up case, one column to the right.
                case 1://right
                    Tile right = new Tile(pos.x + 1, pos.y);

                    if (!path.Contains(right.vec2Pos) && right.y >= 0)
                    {
                        right.prev = pos;
                        if (right.y == height - 1)
                        {
                            endPoint = right;
                            return true;
                        }
                            
                        if (right.x < 0 || right.x >= width)
                            return false;
                        ArrayList temp = new ArrayList(path);
                        temp.Add(right.vec2Pos);
                        soFarSoGood = findRandomPath(right, temp);
                    }
                    break;
                // Same steps one row down; the y >= 0 check stops it from leaving row 0.
                case 2://down
                    Tile down = new Tile(pos.x, pos.y - 1);

                    if (!path.Contains(down.vec2Pos) && down.y >= 0)
                    {
                        down.prev = pos;
                        if (down.y == height - 1)
                        {
                            endPoint = down;
                            return true;
                        }
                            
                        if (down.x < 0 || down.x >= width)
                            return false;
                        ArrayList temp = new ArrayList(path);
                        temp.Add(down.vec2Pos);
                        soFarSoGood = findRandomPath(down, temp);
                    }
                    break;
                // Same steps one column to the left.
                case 3://left
                    Tile left = new Tile(pos.x - 1, pos.y);

                    if (!path.Contains(left.vec2Pos) && left.y >= 0)
                    {
                        left.prev = pos;
                        if (left.y == height - 1)
                        {
                            endPoint = left;
                            return true;
                        }
                            
                        if (left.x < 0 || left.x >= width)
                            return false;
                        ArrayList temp = new ArrayList(path);
                        temp.Add(left.vec2Pos);
                        soFarSoGood = findRandomPath(left, temp);
                    }
                    break;
                default:
                    break;
            }
        }

        // Reached only after a recursive call returned true.
        return true;
    }

	void Update () {

	}

    public void levelFinished()
    {

    }

}
