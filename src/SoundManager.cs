/*
 * Lazily creates one SoundManagerImplementation on a new GameObject the first time Instance is
 * read, and clears the reference when that object reports its destruction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager
{
    
    
    static private SoundManagerImplementation.DestroyCallBack df;
    
    
    static private SoundManagerImplementation mInstance=null;
    
    static public SoundManagerImplementation Instance
    {
        get
        {
            //  not created
            if(mInstance == null)
            {
                GameObject go = new GameObject();
                go.name = "SoundManagerImplementation";
                mInstance = go.AddComponent<SoundManagerImplementation>();
                // With this callback set, the next Instance read after a destruction builds a
                // fresh object.
                mInstance._DestroyCallBack = OnDestroyCallBack;
            }
            
            return mInstance;
        }
    }

    static void OnDestroyCallBack()
    {
        mInstance = null;
    }
}
