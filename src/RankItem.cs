/*
 * Fills one leaderboard row from a RankInfo and tints the rank and name by whether the row is the
 * player's own.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Text rank;
    public Text meter;
    public Text rankName;
    public GameObject whiteBg; //未使用
    private string playerTextColor = "#FFFFFF";
    private string otherTextColor = "#E9DDB4";

    public void SetInfo(RankInfo rInfo)
    {
        using (zstring.Block())
        {
            // Intern keeps each formatted string alive after the zstring block ends, because
            // temporaries made inside the block are released when it closes.
            rank.text = zstring.Format("{0}", (zstring)rInfo.rank).Intern();

            meter.text = zstring.Format("{0}", (zstring)Utility.GetNumString(rInfo.len)).Intern();
        }
        rankName.text = rInfo.name;

        Color c;
        if (rInfo.isPlayer)
        {
            ColorUtility.TryParseHtmlString(playerTextColor, out c);
            rank.color = c;
            rankName.color = c;
        }
        else
        {
            ColorUtility.TryParseHtmlString(otherTextColor, out c);
            rank.color = c;
            rankName.color = c;
        }
    }
}
