/*
 * A three-card carousel moved by two buttons. Each press slides the visible cards one slot with
 * DOTween while a spare fourth card, carrying copies of the outgoing card's sprites, enters from
 * the far side. On completion the card references rotate, the card that slid off becomes the
 * hidden spare, the buttons re-enable, curRarity steps around 0 to 2, and RollEndCallback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


public class Roller : MonoBehaviour
{
    public Transform tempCard;
    public Button lBtn, rBtn;
    public Transform[] cards;
    /// <summary>
    /// Cycles through 0, 1 and 2 and wraps in both directions: MoveLeft increments it and MoveRight
    /// decrements it.
    /// </summary>
    public int curRarity = 1;

    /// <summary>
    /// 轉盤停止後callback
    /// </summary>
    public Action RollEndCallback;


    // Start is called before the first frame update
    void Start()
    {
        lBtn.onClick.AddListener(MoveLeft);
        rBtn.onClick.AddListener(MoveRight);
        RollEndCallback = () => { Debug.Log(curRarity); };
    }

    void SetMoveBtn(bool b)
    {
        lBtn.interactable = b;
        rBtn.interactable = b;
    }

    public void MoveLeft()
    {
        // The buttons stay disabled until the completion handler runs, so a second press cannot
        // start before cards has been reordered.
        SetMoveBtn(false);
        cards[1].DOLocalMoveX(-204, 0.3f);
        cards[1].DOScale(Vector3.one * 0.8f, 0.3f);
        cards[0].DOLocalMoveX(-408, 0.3f);
        cards[2].DOLocalMoveX(0, 0.3f);
        cards[2].DOScale(Vector3.one, 0.3f);
        tempCard.gameObject.SetActive(true);
        // The spare copies cards[0] because that card exits left while the spare enters at the
        // right edge, which makes the strip look endless. The zero-duration move places the spare
        // at 408 before it slides in.
        tempCard.GetComponent<Image>().sprite = cards[0].GetComponent<Image>().sprite;
        tempCard.GetChild(0).GetComponent<Image>().sprite = cards[0].GetChild(0).GetComponent<Image>().sprite;
        tempCard.DOLocalMoveX(408, 0f);

        tempCard.DOLocalMoveX(204, 0.3f).onComplete = () =>
        {
            // Shifting the references keeps cards[1] as the centre card, and the card that left
            // the view becomes the new spare.
            Transform temp = cards[0];
            cards[0] = cards[1];
            cards[1] = cards[2];
            cards[2] = tempCard;
            tempCard = temp;
            tempCard.gameObject.SetActive(false);
            SetMoveBtn(true);
            curRarity++;
            if (curRarity > 2)
            {
                curRarity = 0;
            }
            RollEndCallback?.Invoke();
        };
    }

    public void MoveRight()
    {
        SetMoveBtn(false);
        cards[1].DOLocalMoveX(204, 0.3f);
        cards[1].DOScale(Vector3.one * 0.8f, 0.3f);
        cards[0].DOLocalMoveX(0, 0.3f);
        cards[2].DOLocalMoveX(408, 0.3f);
        cards[0].DOScale(Vector3.one, 0.3f);
        // Mirror of MoveLeft: the spare copies cards[2] and enters from -408.
        tempCard.GetComponent<Image>().sprite = cards[2].GetComponent<Image>().sprite;
        tempCard.GetChild(0).GetComponent<Image>().sprite = cards[2].GetChild(0).GetComponent<Image>().sprite;
        tempCard.gameObject.SetActive(true);
        tempCard.DOLocalMoveX(-408, 0f);
        tempCard.DOLocalMoveX(-204, 0.3f).onComplete = () =>
        {
            Transform temp = cards[2];
            cards[2] = cards[1];
            cards[1] = cards[0];
            cards[0] = tempCard;
            tempCard = temp;
            tempCard.gameObject.SetActive(false);
            SetMoveBtn(true);
            curRarity--;
            if (curRarity < 0)
            {
                curRarity = 2;
            }
            RollEndCallback?.Invoke();
        };
    }

}
