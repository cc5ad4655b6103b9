/*
 * Animates an Image's colour from whatever colour it has when the action runs to a fixed end
 * colour. The ChangeColorTo factory stores the image, end colour and duration. runAction then
 * captures the start colour, the per-channel difference and the rate. setCompletion writes start
 * plus difference times a fraction, and skipAction writes fraction 1.0 and then signals
 * completion.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorlaDex.CAction
{
    /// <summary>
    /// 更改一个Image的Color
    /// </summary>
    public class CImageColorTo : CAction
    {
        private Image _TargetImage;

        /// <summary>
        /// Start, end and current colours; mCurColor is reused for every write to the image rather
        /// than built anew.
        /// </summary>
        private Color mStartColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private Color mEndColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private Color mCurColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Per-channel difference held as a Vector4 whose x, y, z and w carry r, g, b and a.
        /// </summary>
        private Vector4 mColorDiff = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        public CImageColorTo() { }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="pImage"></param>
        /// <param name="pEndColor"></param>
        /// <param name="pDuration"></param>
        /// <returns></returns>
        public static CImageColorTo ChangeColorTo(Image pImage,Color pEndColor,float pDuration)
        {
            CImageColorTo lAction = new CImageColorTo();
            lAction.actionWith(pImage, pEndColor, pDuration);

            return lAction;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="pImage"></param>
        /// <param name="pEndColor"></param>
        /// <param name="pDuration"></param>
        protected void actionWith(Image pImage,Color pEndColor,float pDuration)
        {
            _TargetImage = pImage;
            mEndColor = pEndColor;

            _Duration = pDuration;
        }

        /// <summary>
        /// run
        /// </summary>
        public override void runAction()
        {
            // Read at run time, not at construction, so the change begins from the colour the
            // image has when the action starts.
            mStartColor = _TargetImage.color;
            mColorDiff.Set(mEndColor.r - mStartColor.r, mEndColor.g - mStartColor.g, mEndColor.b - mStartColor.b, mEndColor.a - mStartColor.a);

            if (_Duration <= 0.0f)
            {
                skipAction();

                return;
            }

            meState = CAction.ActionState.ActionRun;

            mfCompletion = 0.0f;
            // Reciprocal of the duration: a duration of 0.5 seconds gives a rate of 2.0.
            mfRate = 1.0f / _Duration;
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        /// <param name="pfCompletion"></param>
        public override void setCompletion(float pfCompletion)
        {
            // Linear blend with no clamping. Start alpha 0.2 and end alpha 1.0 give a difference
            // of 0.8, so fraction 0.5 sets alpha 0.6; a fraction above 1 would overshoot.
            mCurColor.r = mStartColor.r + mColorDiff.x * pfCompletion;
            mCurColor.g = mStartColor.g + mColorDiff.y * pfCompletion;
            mCurColor.b = mStartColor.b + mColorDiff.z * pfCompletion;
            mCurColor.a = mStartColor.a + mColorDiff.w * pfCompletion;

            _TargetImage.color = mCurColor;
        }

        /// <summary>
        /// 跳过
        /// </summary>
        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
