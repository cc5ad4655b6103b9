/*
 * How an action set is advanced. Update_FPSIndependant: by the real time between frames, so an
 * animation lasts as long at any frame rate and also while Time.timeScale is 0.
 */
namespace TorlaDex.CAction
{
    public enum eActionUpdateMode
    {
        Update_FPSIndependant
    }
}
