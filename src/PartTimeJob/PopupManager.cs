/*
 * Runs one overlay with two panels: the get panel shows a reward, and the double panel offers the
 * ad that starts a doubling. The caller that opens the get panel installs getPrizeCallBack. The
 * get button and the get panel's close button invoke it with 1, and the get-ad button with 2, each
 * after hiding the overlay. The double panel's ad button has partTimeJobManager pick a slot to
 * double and refresh the remaining-count text, while its close button only hides the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PartTimeJob
{
    public class PopupManager :MonoSingleton_OnlyGM<PopupManager>
    {
        
        /// <summary>
        /// One shared slot, replaced by each JobItem that opens the get panel; the int is the
        /// reward multiplier.
        /// </summary>
        public Action<int> getPrizeCallBack;
        public GameObject doublePopup;
        public GameObject getPopup;
        public Button doublePopup_closeBtn;
        public Button getPopup_closeBtn;
        public Button doubleAdBtn;
        public Button getAdBtn;
        public Button getBtn;
        public Text restAdTime;
        public Text coinText;
        public Text brickText;
        private long _getCoin;
        private int _getBrick;
        private int _curIndex;
        void Awake()
        {
            doublePopup_closeBtn.onClick.AddListener(_OnCloseBtnClick);
            getPopup_closeBtn.onClick.AddListener(_OnGetPopCloseBtnClick);
            getBtn.onClick.AddListener(OnGetBtnClick);
            getAdBtn.onClick.AddListener(OnGetAdBtnClick);
            doubleAdBtn.onClick.AddListener(OnDoubleAdBtnClick);
        }

        void _OnCloseBtnClick()
        {
            gameObject.SetActive(false);
        }

        void _OnGetPopCloseBtnClick()
        {
            gameObject.SetActive(false);
            OnGetBtnClick();
        }

        public void ShowGetPopup(string coinNum,string brickNum)
        {
            gameObject.SetActive(true);
            getPopup.SetActive(true);
            doublePopup.SetActive(false);
            coinText.text ="x"+ coinNum;
            // An empty brick string hides the whole brick row, which is how slot 1 shows a
            // coin-only reward.
            if (brickNum != "")
            {
                brickText.transform.parent.gameObject.SetActive(true);
                brickText.text = "x" + brickNum;
            }
            else
            {
                brickText.transform.parent.gameObject.SetActive(false);
            }
        }

        public void ShowDoublePopup(int restTime)
        {
            gameObject.SetActive(true);
            getPopup.SetActive(false);
            doublePopup.SetActive(true);
            restAdTime.text = "今日剩余" + restTime + "次观看机会";
        }

        public void OnGetBtnClick()
        {
            gameObject.SetActive(false);
            if (getPrizeCallBack != null)
            {
                getPrizeCallBack(1);
            }
        }

        public void OnGetAdBtnClick()
        {
            gameObject.SetActive(false);
            if (getPrizeCallBack != null)
            {
                getPrizeCallBack(2);
            }
        }

        public void OnDoubleAdBtnClick()
        {
            MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetDoubleGetJobItem();
            MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetDoubleAdTime();
            gameObject.SetActive(false);
        }
        
        
    }
}
