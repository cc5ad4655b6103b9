using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class ScrollSnap : Selectable, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
    public PagingDelegate PagingDelegate;

    //allows you to set a string for the PlayerPrefs so you can have different paging for different scroll views. Leave empty for no saving
    [Tooltip("Save Paging Value(optional)")]
    public string _PlayerPrefString = string.Empty;

    //change the speed that the scroll bar settles onto the desired scroll value
    public float _SettleSpeed = 1;

    public CustomScrollItem[] _ScrollItems = new CustomScrollItem[0];


    private int mIPages;
    private int mICurrentPage;

    private ScrollRect mThisScrollRect;
    private RectTransform mContentRect;
    private Scrollbar mScrollbar;
    private bool mbLerp;
    private bool mbSettle = false;
    private float mfScrollValue = 0;
    private float mfDesiredScrollValue;

    //this is the value for each page that the scrollbar will snap to
    private float mfPageOffset;

    private bool isStartPaging;
    private float mCurrentScrollValue;
    private float mPreviousScrollVal;
    private float mDeltaScrollVal;
    private bool isScrollerStopped;

    protected override void Awake()
    {
        base.Awake();

        Init();
    }
    void Init()
    {

        //set up the saving for paging
        if (_PlayerPrefString != string.Empty)
        {
            if (PlayerPrefs.HasKey(_PlayerPrefString))
            {
                mICurrentPage = PlayerPrefs.GetInt(_PlayerPrefString);

            }
            else
            {
                PlayerPrefs.SetInt(_PlayerPrefString, 0);

            }
        }


        //get a reference to the Scroll Rect and its content.
        mThisScrollRect = transform.GetComponent<ScrollRect>();

        if (mThisScrollRect.horizontal)
        {
            mScrollbar = mThisScrollRect.horizontalScrollbar;

        }
        else
        {
            mScrollbar = mThisScrollRect.verticalScrollbar;
        }

        mContentRect = mThisScrollRect.content;

        mIPages = mContentRect.childCount;

        mfPageOffset = mIPages > 1 ? 1f / (mIPages - 1) : 0f;


        //ensure we are starting at the beginning and controls are updated
        mfScrollValue = mICurrentPage * mfPageOffset;
        mfDesiredScrollValue = mfScrollValue;


        ChangeBulletsInfo(mICurrentPage);
        mbLerp = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (mbLerp)
        {
            //smoothly interpolate to the targeted page with a desired speed		
            mfScrollValue = Mathf.MoveTowards(mfScrollValue, mfDesiredScrollValue, Time.deltaTime * _SettleSpeed);

            mScrollbar.value = mfScrollValue;

            if (mfScrollValue.Equals(mfDesiredScrollValue) == true && !isScrollerStopped)
            {
                //the bullets follow the page the scroll has settled on
                ChangeBulletsInfo(mICurrentPage);
                OnScrollerStopped();
                isScrollerStopped = true;
            }
        }

        for (int i = 0; i < _ScrollItems.Length; i++)
        {
            _ScrollItems[i].OnScrollValue(mScrollbar.value);
        }

        //set the current scroll value
        if (mbSettle)
        {
            mPreviousScrollVal = mScrollbar.value;
            mDeltaScrollVal = Mathf.Abs(mPreviousScrollVal - mCurrentScrollValue);
            mCurrentScrollValue = mScrollbar.value;

            if (mDeltaScrollVal <= 0.001f)
            {
                mbSettle = false;

                mfScrollValue = mScrollbar.value;
                mfDesiredScrollValue = 0;
                mICurrentPage = 0;
                isStartPaging = true;
                float fDistance = Mathf.Abs(mfScrollValue - (mfPageOffset * 0));
                float fTest = 0;
                for (int currentPage = 1; currentPage <= mIPages; currentPage++)
                {

                    fTest = Mathf.Abs(mfScrollValue - (mfPageOffset * currentPage));
                    if (fDistance > fTest)
                    {
                        fDistance = fTest;

                        mICurrentPage = currentPage;

                        mfDesiredScrollValue = (mfPageOffset * currentPage);
                    }
                }


                //change the saved current page
                if (_PlayerPrefString != string.Empty)
                    PlayerPrefs.SetInt(_PlayerPrefString, mICurrentPage);

                mbLerp = true;
                isScrollerStopped = false;
            }
        }
    }
    /// <summary>
    /// Used for dragging the scroll bar
    /// </summary>
    /// <param name="pEventData"></param>
    public void OnBeginDrag(PointerEventData pEventData)
    {
        //scroller has started scrolling

        _SettleSpeed = 0.05f;
        OnScrollerStarted();
        mbLerp = false;



    }

    /// <summary>
    /// Used for dragging the scroll bar
    /// </summary>
    /// <param name="pEventData"></param>
    public void OnEndDrag(PointerEventData pEventData)
    {
        mbSettle = true;


    }

    /// <summary>
    /// Used for dragging the scroll bar
    /// </summary>
    /// <param name="pEventData"></param>
    public void OnDrag(PointerEventData pEventData)
    {
        //scroller has started being scrolled
        OnScrollerStarted();
        mbLerp = false;


    }

    /// <summary>
    /// this changes the scroll bar to the next screen
    /// </summary>
    public void NextScreenCommand()
    {
        if (mICurrentPage < mIPages - 1)
        {
            _SettleSpeed = 0.25f;
            mICurrentPage++;
            mfDesiredScrollValue = mfPageOffset * mICurrentPage;

            mbLerp = true;
            isScrollerStopped = false;
        }


    }

    /// <summary>
    /// this changes the scroll bar to the previous screen
    /// </summary>
    public void PrevScreenCommand()
    {
        if (mICurrentPage > 0)
        {
            _SettleSpeed = 0.25f;
            mICurrentPage--;
            mfDesiredScrollValue = mfPageOffset * mICurrentPage;

            mbLerp = true;
            isScrollerStopped = false;
        }


    }

    public void GoTotargetPage(int pPage)
    {
        mICurrentPage = Mathf.Clamp(pPage, 0, mIPages - 1);
        mfDesiredScrollValue = mfPageOffset * mICurrentPage;

        mbLerp = true;
        isScrollerStopped = false;
    }
    void ChangeBulletsInfo(int pPage)
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWinCash:
                if (UIHandler.Instance.Challenges1UIManagerRef != null)
                {
                    UIHandler.Instance.Challenges1UIManagerRef.ChangeBulletInfo();
                }
                break;
            case eGameMode.Play1On1:
                if (UIHandler.Instance.Play1on1UIManagerRef != null)
                {
                    UIHandler.Instance.Play1on1UIManagerRef.ChangeBulletInfo();
                }
                break;

        }

        //change the bullet system to represent the change
        if (PagingDelegate != null)
        {
            PagingDelegate.SetPageIndex(pPage);
        }


    }

    public void SetInitialScrollPos(int pPageNo)
    {
        if (mIPages > 0)
        {
            _SettleSpeed = 100f;
            mICurrentPage = Mathf.Clamp(pPageNo, 0, mIPages - 1);
            mfDesiredScrollValue = mfPageOffset * mICurrentPage;

            mbLerp = true;
            isScrollerStopped = false;
        }
    }

    void OnScrollerStarted()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWinCash:
                if (UIHandler.Instance.Challenges1UIManagerRef != null)
                {

                    UIHandler.Instance.Challenges1UIManagerRef.OnScrollerValueChanged();
                }
                break;
            case eGameMode.Play1On1:
                if (UIHandler.Instance.Play1on1UIManagerRef != null)
                {

                    UIHandler.Instance.Play1on1UIManagerRef.OnScrollerValueChanged();
                }
                break;

        }


    }

    void OnScrollerStopped()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWinCash:
                if (UIHandler.Instance.Challenges1UIManagerRef != null)
                {
                    UIHandler.Instance.Challenges1UIManagerRef.OnScrollerStopped();
                }
                break;
            case eGameMode.Play1On1:
                if (UIHandler.Instance.Play1on1UIManagerRef != null)
                {
                    UIHandler.Instance.Play1on1UIManagerRef.OnScrollerStopped();
                }
                break;

        }
    }
}
