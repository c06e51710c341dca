using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references for the rank panel. SetRank changes nothing yet.
/// </summary>
public class PlayerInfoMgr : MonoBehaviour {
  public Image        rankIcon;
  public Text         level;
  public Text         levelName;
  public List<GameObject> starsList;

  // Start is called before the first frame update
  void Start() {
  }

  public void SetRank() {
  }
}
