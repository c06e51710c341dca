/*
 * Edits the player name. OnEnable loads the stored name into the field and _curName, edits and the
 * random button update _curName, and confirm saves it, closes and refreshes the shown name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPopUp : PopupManager {
  public InputField nameInput;
  public Button     randomNameBtn;
  public Button     confirmBtn;

  // Start is called before the first frame update
  void Start() {
    nameInput.onEndEdit.AddListener(Input_End);
    confirmBtn.onClick.AddListener(_OnConfirmBtnClick);
    randomNameBtn.onClick.AddListener(_OnRandomNameBtnClick);
  }

  void OnEnable() {
    nameInput.text = Singleton<GlobaldataManager>.Instance.playerName;
    _curName = nameInput.text;
  }

  string _curName;

  /// <summary>
  /// Keeps only the first 6 characters, so an 8-letter entry keeps 6.
  /// </summary>
  public void Input_End(string arg) {
    nameInput.contentType = InputField.ContentType.Standard;

    if (nameInput.text.Length > 6) {
      nameInput.text = nameInput.text.Substring(0, 6);
    }

    _curName = nameInput.text;
  }

  void _OnConfirmBtnClick() {
    Singleton<GlobaldataManager>.Instance.playerName = _curName;
    gameObject.SetActive(false);

    NewGameManager.Instance.SetPlayerName();
  }

  void _OnRandomNameBtnClick() {
    _curName = Singleton<GetAINameCfg>.Instance.GetNames(1)[0];
    nameInput.text = _curName;
  }
}
