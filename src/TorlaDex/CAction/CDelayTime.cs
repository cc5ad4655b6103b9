/*
 * A wait action that holds nothing but a duration; its reverse is a new wait of the same length.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CDelayTime : CAction
    {
        public CDelayTime()
        {
        }

        public static CDelayTime Delay(float pDuration)
        {
            CDelayTime ret = new CDelayTime();
            ret.actionWith(pDuration);
            return ret;
        }

        protected void actionWith(float pDuration)
        {
            _Duration = pDuration;
        }

        public override CAction reverseAction()
        {
            // This is a new instance rather than this one, so both can run separately.
            return Delay(_Duration);
        }

    }
}
