/*
 * Turns swipes and arrow keys into a move on the current Game through GameManager, and handles the
 * back key as press-twice-to-quit. Swipes are classified by angle, so diagonal ones do nothing,
 * and keys are polled every frame in Update.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    private GameManager _gameManager;
    /// <summary>
    /// Half-width in degrees of each direction's cone. 40 leaves a 10-degree dead zone between
    /// neighboring cones.
    /// </summary>
    static float swipeAngle = 40f;

    void Start()
    {
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnSwipe(SwipeGesture gesture)
    {
        bool isMove = false;
        GameDirection d = GameDirection.Down;
        // A move of (1, 0.5) is about 26.6 degrees from right, so it goes Right. A move of (1, 1)
        // is 45 degrees from both right and up and matches nothing.
        if (Vector2.Angle(gesture.Move, Vector2.right) < swipeAngle)
        {
            d = GameDirection.Right;
            isMove = true;
        }
        else if (Vector2.Angle(gesture.Move, Vector2.up) < swipeAngle)
        {
            d = GameDirection.Up;
            isMove = true;
        }
        else if (Vector2.Angle(gesture.Move, Vector2.right) > 180 - swipeAngle)
        {
            d = GameDirection.Left;
            isMove = true;
        }
        else if (Vector2.Angle(gesture.Move, Vector2.up) > 180 - swipeAngle)
        {
            d = GameDirection.Down;
            isMove = true;
        }
		
        if (isMove)
        {
            Move(d);
        }
    }

    private float lastTime;

    void Update()
    {
        bool isMove = false;

        GameDirection d = GameDirection.Down;
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            d = GameDirection.Right;
            isMove = true;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            d = GameDirection.Up;
            isMove = true;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            d = GameDirection.Left;
            isMove = true;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            d = GameDirection.Down;
            isMove = true;
        }

        if (isMove)
        {
            Move(d);
        }

		
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The first Escape release shows a tip and opens a 2-second window, and a second
            // release inside that window quits. lastTime starts at 0.
            if (Time.realtimeSinceStartup - lastTime > 2)
            {
                lastTime = Time.realtimeSinceStartup;
                AndroidHelper.ShowTip("再按一次返回键退出游戏");
            }
            else
            {
                Application.Quit();
            }
        }
    }

    void Move(GameDirection d)
    {

        _gameManager._game.Move(d);

    }
}
