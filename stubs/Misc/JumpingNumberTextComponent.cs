// Stand-in for the JumpingNumberTextComponent plugin script (a number that counts up or down in a UI Text), not the real script: only what src/ calls.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the Text on its own object from one number to another over half a second of frame steps
/// (in Update, so only while active), ending exactly on the target number.
/// </summary>
public class JumpingNumberTextComponent : MonoBehaviour
{
    const float Duration = 0.5f;
    int from, to;
    float elapsed;
    bool running;

    /// <summary>Shows <paramref name="fromNum"/> at once, then counts towards <paramref name="toNum"/>.</summary>
    public void Change(int fromNum, int toNum)
    {
        from = fromNum;
        to = toNum;
        elapsed = 0f;
        running = true;
        Show(from);
    }

    void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        if (elapsed >= Duration - 1e-5f)
        {
            running = false;
            Show(to);
            return;
        }
        Show((int)System.Math.Round(from + (to - from) * (double)(elapsed / Duration)));
    }

    void Show(int value)
    {
        Text text = GetComponent<Text>();
        if (text != null) text.text = value.ToString();
    }
}
