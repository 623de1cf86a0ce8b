/*
 * The kinds of field LevelGenerator places on a board. EMPTY is 0: a new board is all EMPTY and
 * the generator skips fields that are 0.
 */
public enum CubeType
{
    EMPTY = 0,
    DEFAULT,
    RED,
    BLUE,
    START,
    TARGET
}
