/*
 * Test script that shows a given message, after a fixed prefix, in a UI text.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;

public class testAD : MonoBehaviour
{
    public Text Info;
    public void CallJava()
    {
    }

    public void ShowText(string message)
    {
        Info.text="调用:"+ message;
    }

}
