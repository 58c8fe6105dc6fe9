/*
 * Logs the UI click and drag events that its object receives.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public Test()
    {
    }

    void OnClick()
    {
        Debug.Log("OnClick");
    }

    void OnDrag()
    {
        Debug.Log("OnDrag");
    }

}
