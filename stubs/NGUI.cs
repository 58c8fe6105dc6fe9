// Stand-in for the NGUI plug-in's widgets (UILabel, UISprite, UIButton, TweenAlpha): they keep
// the values the scripts set; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1);
    public int fontSize;
}

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1);
    public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
    // The notify target and method that the editor wires to the button.
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (target != null)
        {
            target.SendMessage(functionName);
        }
    }
}

public class TweenAlpha : MonoBehaviour
{
    public float alpha;

    public void Play(bool forward)
    {
        alpha = forward ? 1 : 0;
    }
}
