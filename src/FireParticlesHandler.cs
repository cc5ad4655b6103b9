/*
 * Entry points for player fire effects; calling SetPlayer2FireParticleStatus forwards pStatus to
 * the opponent fire-mode text of the multiplayer gameplay UI.
 */
using UnityEngine;
using UnityEngine.UI;
public class FireParticlesHandler : MonoBehaviour
{
    private float mfScreenResolution;
    private float mAdjustFactor;


    public Transform _Player1FireParticles;
    public Transform _Player2FireParticles;
    public GameObject _PlayerFireParticles;




    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void SetPlayer1FireParticleStatus(bool pStatus)
    {
        
    }

    public void SetPlayer2FireParticleStatus(bool pStatus)
    {
        // Unity's bool conversion skips the call when the gameplay UI reference is missing or
        // destroyed.
        if (UIHandler.Instance._MultiPlayerGamePlayRef)
        {
            UIHandler.Instance._MultiPlayerGamePlayRef.EnableOpponentFireModeText(pStatus);
        }
    }

    private void SetFireParticleStatus(bool pState)
    {
    }

    public void StopAllFireEffects()
    {
    }
     
}
