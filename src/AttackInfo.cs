/*
 * Shows an attack value in a UI text, formatted by Utility.GetNumString.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackInfo : MonoBehaviour {
    public Text AttackText;
    public void SetInfo(int attack)
    {
        AttackText.text = Utility.GetNumString(attack );
    }
}
