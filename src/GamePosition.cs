/// <summary>
/// A mutable grid coordinate that converts to and from the "x,y" string used as a sprite-table key,
/// so (2,3) gives "2,3". Parsing throws on strings that lack two comma-separated integers.
/// </summary>
public class GamePosition
{
    public int x;
    public int y;
    public GamePosition(int tx, int ty)
    {
        x = tx;
        y = ty;
    }

    public GamePosition(string posi)
    {
        string[] strs = posi.Split(',');
        x = int.Parse(strs[0]);
        y = int.Parse(strs[1]);
    }

    public void UpdatePostion(int tx, int ty)
    {
        x = tx;
        y = ty;
    }

    public void UpdatePostion(string posi)
    {
        string[] strs = posi.Split(',');
        x = int.Parse(strs[0]);
        y = int.Parse(strs[1]);
    }

    public string GetKey()
    {
        return string.Empty + x + "," + y;
    }

    public string GetString()
    {
        return "x:" + x + ",y:" + y;
    }
}
