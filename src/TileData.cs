/// <summary>
/// Holds one tile's value and positions. The constructor marks the tile new, and Reset clears the
/// per-move state. MoveTo shifts newPosition into oldPosition. MakeUpFromBack doubles the value and
/// records the absorbed tile's cell in disPosition, which Grid checks to block a second merge in
/// the same move.
/// </summary>
public class TileData
{
    ///新的图块位置
    public GamePosition newPosition;
    ///老的图块位置
    public GamePosition oldPosition;
    ///弃置位置，要翻转的位置
    public GamePosition disPosition;

    ///图块的数值
    public int value;

    public bool isNew;

    public TileData(GamePosition p, int v)
    {
        newPosition = p;
        value = v;

        isNew = true;
    }

    public void Reset()
    {
        isNew = false;
        disPosition = null;
        oldPosition = null;
    }


    public void MoveTo(GamePosition target)
    {
        oldPosition = newPosition;
        newPosition = target;
    }

    public void MakeUpFromBack(TileData back)
    {
        disPosition = back.newPosition;
        value *= 2;
    }
}
