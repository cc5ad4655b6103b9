/*
 * Changes a GUIItem's colour from the colour it reports when the action runs to a fixed end
 * colour, through GUIItem.GetColor and SetColor, so each item type decides what it tints. It
 * follows the usual sequence: factory, runAction, setCompletion with a fraction, and skipAction.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CUIChageColorTo : CAction
    {
        private GUIItem mItem;

        private Color mStartColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private Color mEndColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private Color mCurColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Per-channel difference held as a Vector4 whose x, y, z and w carry r, g, b and a.
        /// </summary>
        private Vector4 mColorDiff = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

        public CUIChageColorTo() { }

        public static CUIChageColorTo ChangeColorTo(GUIItem pItem, Color pEndColor, float pDuration)
        {
            CUIChageColorTo lAction = new CUIChageColorTo();
            lAction.actionWith(pItem, pEndColor, pDuration);

            return lAction;
        }

        protected void actionWith(GUIItem pItem, Color pEndColor, float pDuration)
        {
            mItem = pItem;
            mEndColor = pEndColor;

            _Duration = pDuration;
        }

        public override void runAction()
        {
            mStartColor = mItem.GetColor();
            // The difference comes before the duration check, so a zero-duration skip still lands
            // on the end colour.
            mColorDiff.Set(mEndColor.r - mStartColor.r, mEndColor.g - mStartColor.g, mEndColor.b - mStartColor.b, mEndColor.a - mStartColor.a);

            if (_Duration <= 0.0f)
            {
                skipAction();

                return;
            }

            meState = CAction.ActionState.ActionRun;

            mfCompletion = 0.0f;
            mfRate = 1.0f / _Duration;
        }

        public override void setCompletion(float pfCompletion)
        {
            mCurColor.r = mStartColor.r + mColorDiff.x * pfCompletion;
            mCurColor.g = mStartColor.g + mColorDiff.y * pfCompletion;
            mCurColor.b = mStartColor.b + mColorDiff.z * pfCompletion;
            mCurColor.a = mStartColor.a + mColorDiff.w * pfCompletion;

            mItem.SetColor(mCurColor);
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
