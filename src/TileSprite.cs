/*
 * Draws one board tile. ChangeValue sets the background colour, text colour, font size and number
 * for a value, while Init, MoveTo and MakeUp animate appearing, sliding and merging with iTween.
 * MoveTo and MakeUp first call Reset, which stops running tweens and snaps the tile to the last
 * recorded position and value, so a new swipe never starts from a half-finished animation. A merge
 * updates the displayed number only when its slide completes, through MoveComplete.
 */
using UnityEngine;
using System.Collections;

public class TileSprite : MonoBehaviour
{
    public GameObject objLabel;

    private UILabel _label;
    private UISprite _sprite;


    /// <summary>
    /// These hold the last destination and value handed to MoveTo or MakeUp. In Reset, Vector3.zero
    /// and 0 stand for "none recorded".
    /// </summary>
    private Vector3 targetPostion;
    private int targetValue;

    public TileSprite()
    {
    }




    #region 创建颜色  值
    public static Color color2 = new Color(238f / 255, 228f / 255, 218f / 255);
    public static Color color4 = new Color(237f / 255, 224f / 255, 200f / 255);
    public static Color color8 = new Color(242f / 255, 177f / 255, 121f / 255);
    public static Color color16 = new Color(245f / 255, 149f / 255, 99f / 255);
    public static Color color32 = new Color(246f / 255, 124f / 255, 95f / 255);
    public static Color color64 = new Color(246f / 255, 94f / 255, 59f / 255);
    public static Color color128 = new Color(237f / 255, 207f / 255, 114f / 255);
    public static Color color256 = new Color(237f / 255, 204f / 255, 97f / 255);
    public static Color color512 = new Color(237f / 255, 200f / 255, 80f / 255);
    public static Color color1024 = new Color(237f / 255, 197f / 255, 63f / 255);
    public static Color color2048 = new Color(237f / 255, 194f / 255, 46f / 255);

    public static Color color4096 = new Color(94f / 255, 218f / 255, 146f / 255);

    public static Color color8192 = new Color(38f / 255, 186f / 255, 102f / 255);

    public static Color color16384 = new Color(36f / 255, 140f / 255, 81f / 255);

    /// <summary>
    /// Used for any value without its own case, such as numbers above 16384.
    /// </summary>
    public static Color colorOther = new Color(237f / 255, 194f / 255, 31f / 255);




    //-1相当于0

    public static Color color_1 = new Color(100 / 255f, 100 / 255f, 100 / 255f);

    /// <summary>
    /// Colour for value -2, the tiles that Grid never slides.
    /// </summary>
    public static Color color_2 = new Color(92 / 255f, 60 / 255f, 29 / 255f);
    #endregion


    void Awake()
    {
        _label = objLabel.GetComponent<UILabel>();
        _sprite = gameObject.GetComponent<UISprite>();
    }

    void Start()
    {
    }

    public void Init(int v)
    {
        // The tile starts at zero scale and grows to full size over 0.2 s after a 0.1 s delay. The
        // value is set at once, so the final look is ready as it appears.
        transform.localScale = Vector3.zero;

        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "delay", 0.1f, "easetype", "linear"));
        //change value
        ChangeValue(v);
    }

    public void Reset()
    {
        iTween.Stop(gameObject);

        // Snaps to the end state of the previous animation, but only when a target was recorded.
        if (targetPostion != Vector3.zero)
        {
            gameObject.transform.localPosition = targetPostion;
        }

        gameObject.transform.localScale = Vector3.one;

        // Catches a merge whose MoveComplete never ran because its tween was stopped, bringing the
        // label up to the merged value. int.Parse needs the label to hold a number.
        if (targetValue != 0 && int.Parse(_label.text) != targetValue)
        {
            ChangeValue(targetValue);
        }
    }

    public void MoveTo(Vector3 to)
    {
        Reset();

        targetPostion = to;
        // WaitForSeconds(0) defers the tween to a later frame, after Reset has snapped the tile.
        StartCoroutine(DelayMoveTo(to));

    }

    private IEnumerator DelayMoveTo(Vector3 to)
    {
        yield return new WaitForSeconds(0);

        transform.localScale = Vector3.one;
        // The tween is speed-based at 3000 local units per second, so a longer slide takes longer.
        iTween.MoveTo(gameObject, iTween.Hash("position", to, "speed", 3000, "islocal", true, "easetype", "linear"));
    }



    ///要合成的图块
    public void MakeUp(Vector3 to, int value)
    {
        Reset();

        targetPostion = to;
        targetValue = value;
        StartCoroutine(DelayMakeUp(to, value));
    }

    private IEnumerator DelayMakeUp(Vector3 to, int value)
    {
        yield return new WaitForSeconds(0);

        transform.localScale = Vector3.one;
        // When the slide ends, iTween calls MoveComplete with value.
        iTween.MoveTo(gameObject, iTween.Hash("position", to, "speed", 3000, "islocal", true, "oncomplete", "MoveComplete", "oncompleteparams", value, "easetype", "linear"));
    }


    public void MoveComplete(int v)
    {
        // The second tween starts after the first tween's 0.08 s, giving a short pop to 1.2x and
        // back to 1.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.08f, "islocal", true, "easetype", "linear"));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.08f, "islocal", true, "delay", 0.08f, "easetype", "linear"));

        ChangeValue(v);
    }

    ///修改显示数值
    public void ChangeValue(int v)
    {

        Color c;

        //设置字体颜色 为白色
        Color c2 = new Color(1, 1, 1);

        // Values not listed here, including 0, fall through to colorOther.
        switch (v)
        {
            case -1:
                c = color_1;
                break;

            case -2:
                c = color_2;
                break;

            case 2:
                c = color2;
                // The two lightest tiles get dark text; every other value keeps white.
                c2 = new Color(0.39f, 0.35f, 0.31f);
                break;

            case 4:
                c = color4;
                c2 = new Color(0.39f, 0.35f, 0.31f);

                break;

            case 8:
                c = color8;

                break;

            case 16:
                c = color16;
                break;

            case 32:
                c = color32;
                break;


            case 64:
                c = color64;

                break;

            case 128:
                c = color128;
                break;

            case 256:
                c = color256;

                break;

            case 512:
                c = color512;

                break;

            case 1024:
                c = color1024;


                break;

            case 2048:
                c = color2048;
                break;

            case 4096:
                c = color4096;
                break;

            case 8192:
                c = color8192;
                break;

            case 16384:
                c = color16384;
                break;


            default:
                c = colorOther;
                break;

        }
        _sprite.color = c;

        // Non-positive values show only the coloured background, with no text.
        if (v > 0)
        {

            _label.color = c2;
            //根据显示的字符大小来调整 变大招标
            string s = string.Empty + v;
            // The font shrinks with digit count: 8 gets 80, 64 gets 72, 512 gets 64, 2048 gets 48
            // and 16384 gets 40.
            if (s.Length == 1)
            {
                _label.fontSize = 80;
            }
            else if (s.Length == 2)
            {
                _label.fontSize = 72;
            }
            else if (s.Length == 3)
            {
                _label.fontSize = 64;
            }
            else if (s.Length == 4)
            {
                _label.fontSize = 48;
            }
            else
            {
                _label.fontSize = 40;
            }

            _label.text = s;
        }
        else
        {
            _label.text = string.Empty;

        }

    }
}
