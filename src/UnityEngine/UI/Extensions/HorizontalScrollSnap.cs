/*
 * Snaps a horizontal ScrollRect to evenly spaced pages. On the first LateUpdate it lays the
 * content's children out _PageSize apart, records the content position for each page, and restores
 * a page saved under _PlayerPrefString. Dragging cancels any snap, and releasing snaps to the
 * nearest recorded position. Left/right navigation steps one page. Every frame a 0..1 scroll value
 * is pushed to each CustomScrollItem.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : Selectable, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [Tooltip("Paging Size. (optional)")]
        public int _PageSize = 100;
        [Tooltip("Paging Size. (optional)")]
        public int _Pages = 1;
        [Tooltip("Save Paging Value(optional)")]
        public string _PlayerPrefString = string.Empty;
        public CustomScrollItem[] _ScrollItems = new CustomScrollItem[0];
        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public PagingDelegate PagingDelegate;

        private Transform mScreensContainer;
        /// <summary>
        /// Content localPosition for each page, index-aligned with pages; filled once in Init.
        /// </summary>
        private List<Vector3> mPositions;
        private ScrollRect mScrollRect;
        private Vector3 mLerpTarget;
        private bool mblerp;

        /// <summary>
        /// Content width from offsetMax.x after DistributePages; ScrollValue divides by it.
        /// </summary>
        private int mContainerSize;
        private int miCurrentPage = 0;
        private bool mbCanStartDrag = true;

        private bool tbInitialize = false;

        // Initialization
        void Init()
        {
            miCurrentPage = 0;
            if (_PlayerPrefString != string.Empty)
            {
                if (PlayerPrefs.HasKey(_PlayerPrefString))
                {
                    miCurrentPage = PlayerPrefs.GetInt(_PlayerPrefString);
                }
                else
                {
                    PlayerPrefs.SetInt(_PlayerPrefString, 0);
                }
            }
            mScrollRect = gameObject.GetComponent<ScrollRect>();
            mScreensContainer = mScrollRect.content;
            DistributePages();
            _Pages = mScreensContainer.childCount;
            mblerp = false;

            // get all the scroll positions by setting the initial position of the content
            mPositions = new List<Vector3>();
            if (_Pages > 0)
            {
                for (int i = 0; i < _Pages; i++)
                {
                    //setting content position to i'th tab so we can fetch the local coordinates
                    mScrollRect.horizontalNormalizedPosition = _Pages > 1 ? (float)i / (float)(_Pages - 1) : 0f;
                    mPositions.Add(mScreensContainer.localPosition);
                }
            }

            // inital position
            mScrollRect.horizontalNormalizedPosition = _Pages > 1 ? (float)(miCurrentPage) / (float)(_Pages - 1) : 0f;

            mContainerSize = (int)mScreensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x;
            ChangeBulletsInfo(miCurrentPage);
        }

        void LateUpdate()
        {
            if (!tbInitialize)
            {
                Init();
                tbInitialize = true;
            }

            // lerp to target
            if (mblerp)
            {
                // Moves 7.5 * deltaTime of the remaining gap each frame, an easing that ends only
                // through the 0.0005 distance check.
                mScreensContainer.localPosition = Vector3.Lerp(mScreensContainer.localPosition, mLerpTarget, 7.5f * Time.deltaTime);
                if (Vector3.Distance(mScreensContainer.localPosition, mLerpTarget) < 0.0005f)
                {
                    mblerp = false;
                }

            }

            // Runs every frame, lerping or not, so items also track manual drags.
            float fScrollValue = ScrollValue();
            for (int i = 0; i < _ScrollItems.Length; i++)
            {
                _ScrollItems[i].OnScrollValue(fScrollValue);
            }
        }
        //next screen command
        void NextScreenCommand()
        {
            // Does nothing on the last page; otherwise it sets the lerp target to the next sampled
            // position and updates the bullets at once, before the content arrives.
            if (miCurrentPage < _Pages - 1)
            {
                mblerp = true;
                miCurrentPage++;
                mLerpTarget = mPositions[miCurrentPage];
                ChangeBulletsInfo(miCurrentPage);
            }
        }

        //previous screen command
        void PrevScreenCommand()
        {
            if (miCurrentPage > 0)
            {
                mblerp = true;
                miCurrentPage--;
                mLerpTarget = mPositions[miCurrentPage];
                ChangeBulletsInfo(miCurrentPage);

            }
        }


        int FindClosestTo(Vector3 start, List<Vector3> positions)
        {
            int closestIndex = 0;
            float distance = Mathf.Infinity;
            // Only a strictly smaller distance wins, so ties keep the lower index; with no
            // positions it returns 0.
            for (int i = 0; i < mPositions.Count; i++)
            {
                float curDistance = Vector3.Distance(start, mPositions[i]);
                if (curDistance < distance)
                {
                    distance = curDistance;
                    closestIndex = i;
                }
            }
            return closestIndex;
        }

        public float ScrollValue()
        {
            // E.g. width 200 and offsetMin.x -100 give 100 / 200 = 0.5; the clamp to 1..width-1
            // keeps the result strictly between 0 and 1.
            float fCurVal = Math.Abs(mScreensContainer.gameObject.GetComponent<RectTransform>().offsetMin.x);
            fCurVal = Mathf.Clamp(fCurVal, 1, mContainerSize - 1);
            float fScrollVal = mContainerSize > 0 ? fCurVal / (mContainerSize) : 0f;

            return fScrollVal;
        }


        void ChangeBulletsInfo(int pPage)
        {
            if (PagingDelegate != null)
            {
                PagingDelegate.SetPageIndex(pPage);
            }
        }

        /// <summary>
        /// Spreads the pages along the X axis, centered around the content's origin,
        /// and sets the content width to match the spread.
        /// </summary>

        void DistributePages()
        {
            // E.g. 3 children with _PageSize 100: start = -150 + 50 = -100, positions -100, 0 and
            // 100, and width = 100 + 100 = 200. Integer division truncates odd sizes.
            int tiOffset = (_PageSize / 2);
            int tiStart = -1 * (mScreensContainer.transform.childCount * _PageSize / 2) + tiOffset;
            int tiWidth = 0;
            int tiCurPosition = 0;
            for (int i = 0; i < mScreensContainer.transform.childCount; i++)
            {
                RectTransform tChild = mScreensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                tiCurPosition = tiStart + (i * _PageSize);
                tChild.anchoredPosition = new Vector2(tiCurPosition, 0);
            }

            // update the scrol width
            tiWidth = tiCurPosition + tiStart * -1;
            mScreensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(tiWidth, 0);
        }


        #region Interfaces
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Derives the page from the scroll value, e.g. 0.5 * 3 pages = 1.5, truncated to page
            // 1.
            int iPage = (int)(ScrollValue() * _Pages);
            if (miCurrentPage != iPage)
            {
                miCurrentPage = iPage;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Re-arms OnDrag so the next drag again calls OnBeginDrag once.
            mbCanStartDrag = true;
            if (mScrollRect.horizontal)
            {
                mblerp = true;
                // Snaps to whichever sampled page position is nearest where the drag ended, not to
                // the page the drag began on.
                var closestIndex = FindClosestTo(mScreensContainer.localPosition, mPositions);
                miCurrentPage = closestIndex;
                mLerpTarget = mPositions[miCurrentPage];
                ChangeBulletsInfo(miCurrentPage);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Any drag movement cancels a running snap; the first OnDrag of a gesture also replays
            // OnBeginDrag.
            mblerp = false;
            if (mbCanStartDrag)
            {
                OnBeginDrag(eventData);
                mbCanStartDrag = false;
            }
        }

        #endregion

        #region override

        public override Selectable FindSelectableOnLeft()
        {
            // Left navigation turns back a page; returning null keeps selection on this control.
            PrevScreenCommand();
            return null;

        }

        public override Selectable FindSelectableOnRight()
        {
            // Right navigation turns forward a page, likewise keeping selection here.
            NextScreenCommand();
            return null;
        }

        #endregion
    }
}
