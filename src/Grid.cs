/*
 * Keeps a width-by-height sliding-tile board as a Hashtable from "x,y" keys to TileData, where an
 * absent key means an empty cell. Move scans the board starting from the edge the tiles slide
 * toward. For each tile it asks GetFarestPostion for a merge target or the farthest empty cell,
 * updates the table to match, and spawns a 2 or 4 when anything changed. CanMove and IsGameOver
 * read the same table to decide whether play can go on. Save and Load turn the table into a
 * comma-separated row-major string and back.
 */
using UnityEngine;
using System.Collections;


public class Grid
{
    public int width;
    public int height;
    /// Key:"x,y",Value = TileData
    [HideInInspector]
    public Hashtable tiles;

    public Grid(int w, int h)
    {
        width = w;
        height = h;

        tiles = new Hashtable();
    }

    /// <summary>
    /// These are the keys of the Hashtable that GetFarestPostion returns and Move reads. TileMake
    /// holds the cell of an equal tile to merge into, TileNext holds the farthest empty cell, and
    /// either may be null.
    /// </summary>
    private static string TileMake = "TileMake";
    private static string TileNext = "TileNext";

    ///是产生随机图块
    public void MakeSomeRandomTile(int count)
    {
        // count may exceed the number of free cells. Once the board is full, each further call
        // places nothing.
        for (int i = 0; i < count; i++)
        {
            MakeRandomTile();
        }
    }

    public void MakeRandomTile()
    {
        // 2 and 4 are equally likely, since Unity's integer Random.Range excludes its upper bound.
        int[] canArray = { 2, 4 };
        int value = canArray[Random.Range(0, canArray.Length)];

        MakeRandomTileWithValue(value);
    }

    public void MakeRandomTileWithMaxValue(int max)
    {
        // Builds every power of two from 2 up to max and picks one uniformly. For example, max 16
        // gives the list 2, 4, 8, 16.
        ArrayList valueList = new ArrayList();
        for (int i = 2; i <= max; i *= 2)
        {
            valueList.Add(i);
        }
        int value = (int)valueList[Random.Range(0, valueList.Count)];
        MakeRandomTileWithValue(value);
    }

    public void MakeRandomTileWithValue(int value)
    {
        // This is null when no cell is free, and then nothing is placed.
        GamePosition p = GetRandomNullTile();

        if (p != null)
        {
            MakeTile(value, p);
        }
    }

    /// <summary>
    /// The cell must be empty, because Hashtable.Add throws on a key that is already present.
    /// MakeRandomTileWithValue only passes cells taken from GetNullTiles.
    /// </summary>
    public void MakeTile(int v, GamePosition posi)
    {
        TileData data = new TileData(posi, v);

        tiles.Add(posi.GetKey(), data);
    }

    /// <summary>
    /// Scans column by column and returns a new GamePosition for every cell that has no table
    /// entry.
    /// </summary>
    public ArrayList GetNullTiles()
    {
        ArrayList list = new ArrayList();

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                TileData d = GetTile(x, y);

                if (d == null)
                {
                    list.Add(new GamePosition(x, y));
                }
            }
        }
        return list;
    }

    public GamePosition GetRandomNullTile()
    {
        ArrayList list = GetNullTiles();
        if (list.Count > 0)
            return list[Random.Range(0, list.Count)] as GamePosition;
        return null;
    }

    /// <summary>
    /// Every tiles key uses this exact format; (3,1) gives "3,1".
    /// </summary>
    public static string GetKey(int x, int y)
    {
        return string.Empty + x + "," + y;
    }

    /// <summary>
    /// Returns true as soon as any cell is empty or any tile equals its right or lower neighbour;
    /// checking those two directions covers every adjacent pair. Past the right or bottom edge
    /// GetTile gives null, so edge tiles compare with nothing. Negative tiles are skipped as the
    /// left or upper member of a pair.
    /// </summary>
    public bool CanMove()
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                TileData target = GetTile(i, j);
                if (target == null)
                    return true;
                if (target.value < 0)
                    continue;
                TileData tempRight = GetTile(i + 1, j);
                if (tempRight != null)
                {
                    if (target.value == tempRight.value)
                    {
                        return true;
                    }
                }

                TileData tempDown = GetTile(i, j + 1);
                if (tempDown != null)
                {
                    if (target.value == tempDown.value)
                    {
                        return true;
                    }
                }

            }
        }


        return false;
    }

    ///是否不能移动了
    public bool IsGameOver()
    {
        // The game is over only when the board is full and no neighbours are equal.
        // GetRandomNullTile serves here purely as a null check.
        if (GetRandomNullTile() == null && !CanMove())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A missing key, including any coordinate off the board, gives null, because the Hashtable
    /// indexer returns null for absent keys.
    /// </summary>
    public TileData GetTile(int x, int y)
    {
        return tiles[GetKey(x, y)] as TileData;
    }

    /// 按方向移动
    public bool Move(GameDirection d)
    {
        // These set the start corner and step direction. Up and Left scan from 0 upward, Down
        // starts at the bottom row and Right at the last column, both stepping backwards. Tiles
        // nearest the edge they slide toward are therefore settled before the tiles behind them
        // look for space.
        int firstX = 0;
        int cX = 1;

        int firstY = 0;
        int cY = 1;

        switch (d)
        {
            case GameDirection.Up:
                break;
            case GameDirection.Down:
                firstY = height - 1;
                cY = -1;
                break;
            case GameDirection.Left:
                break;
            case GameDirection.Right:
                firstX = width - 1;
                cX = -1;
                break;
        }

        bool moved = false;
        // Saved so that each new column restarts its rows from the same edge.
        int originalFirstY = firstY;
        //按移动方向依次遍历每行每个图块做移动
        while (IsPostionInRect(firstX, firstY))
        {
            while (IsPostionInRect(firstX, firstY))
            {
                TileData tile = GetTile(firstX, firstY);
                if (tile != null)
                {
                    //重置图块的前一个空间位置
                    tile.Reset();
                    //先获取该方向 离它最远的可用位置
                    Hashtable hash = GetFarestPostion(tile, d);
                    // When both a merge cell and an empty cell are found, the merge wins and the
                    // tile is absorbed rather than slid.
                    GamePosition farestPostion = hash[TileNext] as GamePosition;
                    GamePosition makePostion = hash[TileMake] as GamePosition;

                    if (makePostion != null)
                    {
                        // 如果可用位置的数值 等于图块的数值就 变动图块的值，并把图块重置为空
                        TileData dis = GetTile(makePostion.x, makePostion.y);
                        // The target doubles and records this tile's cell in disPosition, which
                        // stops it absorbing a second tile in the same move. Example, row 2,2,4
                        // moving left: the second 2 merges into the first to make 4. The old 4
                        // then slides into column 1 but cannot merge with that new 4, so the row
                        // ends as 4,4.
                        dis.MakeUpFromBack(tile);

                        //重置
                        tiles.Remove(tile.newPosition.GetKey());
                        moved = true;
                    }
                    else if (farestPostion != null)
                    {
                        //没有数值相等的了，并有了移动的位置
                        tiles.Remove(tile.newPosition.GetKey());

                        // 把图块的相关状态 属性设置为要移动到的位置，记录下离它最新的 空闲位置，并改变图块的索引
                        tile.MoveTo(farestPostion);

                        // The tile is re-inserted under its destination key. The removal just
                        // above had to happen before MoveTo, while newPosition still held the old
                        // cell.
                        tiles.Add(farestPostion.GetKey(), tile);

                        moved = true;
                    }
                    else
                    {
                        //不用移动，更新图块的位置属性
                        tile.MoveTo(tile.newPosition);
                    }

                }
                firstY += cY;
            }
            firstY = originalFirstY;
            firstX += cX;
        }
        //如果 有图块移动了，就随机产生一个新的图块
        if (moved)
        {
            // Only a move that changed the board spawns a new tile, so a blocked swipe leaves the
            // board as it was.
            MakeRandomTile();
        }

        return moved;
    }

    ///得到 图块 在某个方向 上的 离它最远、最近的可利用位置
    public Hashtable GetFarestPostion(TileData tile, GameDirection dir)
    {
        // A tile of value -2 gets an empty table. Both lookups in Move then give null, so the tile
        // never moves.
        Hashtable hash = new Hashtable();

        if (tile.value == -2)
        {
            return hash;
        }

        //可利用位置
        GamePosition dePos = null;
        GamePosition dis = null;

        //图块的 x，y索引
        int x = tile.newPosition.x;
        // cx and cy form the unit step toward the edge: Up decreases y, Down increases y, Left
        // decreases x and Right increases x.
        int cx = 0;

        int y = tile.newPosition.y;
        int cy = 0;

        //具体方向
        switch (dir)
        {
            case GameDirection.Up:
                cy = -1;
                break;
            case GameDirection.Down:
                cy = 1;
                break;
            case GameDirection.Left:
                cx = -1;
                break;
            case GameDirection.Right:
                cx = 1;
                break;
        }

        // Scanning starts at the neighbour, not at the tile's own cell.
        x += cx;
        y += cy;

        //遍历单个图块某个方向上 每个空间，哪个是可用的 并且离它较远
        while (IsPostionInRect(x, y))
        {
            // Each empty cell overwrites dePos, so it ends as the farthest empty cell before the
            // first tile or the board edge.
            TileData d = GetTile(x, y);//得到该位置的图块
            if (d == null)
            {
                //得到可用的位置
                dePos = new GamePosition(x, y);
            }
            else
            {
                // Only positive values merge, so -1 tiles slide but never combine. The disPosition
                // check keeps a tile that already grew this move from growing again.
                if (tile.value > 0 && tile.value == d.value && d.disPosition == null)
                {
                    //如果数值相等，并且 没有弃置位置 
                    dis = new GamePosition(x, y);
                }
                //没有可用位置了，直接返回
                break;
            }
            x += cx;
            y += cy;
        }

        // Both keys are always added, with null meaning that no such cell was found.
        hash.Add(TileNext, dePos);
        hash.Add(TileMake, dis);

        return hash;
    }
    public bool IsPostionInRect(int x, int y)
    {
        if (x < 0 || y < 0 || x >= width || y >= height)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Expects width*height comma-separated integers in row-major order, where index i maps to x =
    /// i % width and y = i / width. With width 4, index 5 is (1,1). Zeros mean empty and are
    /// skipped. Entries are added to the current table, so Add throws on a cell already filled, and
    /// int.Parse throws on anything that is not a number.
    /// </summary>
    public void Load(string s)
    {
        string[] array = s.Split(',');

        for (int i = 0; i < array.Length; i++)
        {
            int value = int.Parse(array[i]);
            if (value == 0)
                continue;
            int x = i % width;
            int y = i / width;
            TileData d = new TileData(new GamePosition(x, y), value);
            tiles.Add(GetKey(x, y), d);
        }
    }

    /// <summary>
    /// Writes in the same row-major order that Load reads, with 0 for empty cells and commas only
    /// between entries, so Load(Save()) rebuilds the values. A 2x2 board with a single 2 at (1,0)
    /// gives "0,2,0,0".
    /// </summary>
    public string Save()
    {
        string s = string.Empty;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                if (x != 0 || y != 0)
                {
                    s += ",";
                }

                TileData d = GetTile(x, y);
                if (d == null)
                {
                    s += 0;
                }
                else
                {
                    s += d.value;
                }

            }
        }
        return s;
    }

    /// <summary>
    /// Produces a readable grid text in which each row ends with a trailing comma and a newline,
    /// unlike Save.
    /// </summary>
    public string GetString()
    {
        string s = string.Empty;
        for (int y = 0; y < height; y++)
        {
            string l = string.Empty;
            for (int x = 0; x < width; x++)
            {
                TileData d = tiles[GetKey(x, y)] as TileData;
                if (d == null)
                {
                    l += 0;
                }
                else
                {
                    l += d.value;
                }
                l += ",";
            }
            l += "\n";
            s += l;
        }
        return s;
    }
}
