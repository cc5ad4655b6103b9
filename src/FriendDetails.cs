/*
 * Holds references to a friend entry's image, name, level number and status text; nothing here
 * fills them.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendDetails : MonoBehaviour
{
    [SerializeField] Image _Image;
    [SerializeField] Text _Name;
    [SerializeField] Text _LevelNo;
    [SerializeField] Text _FriendStatusText;
	// Use this for initialization
	void Start ()
    {
	
	}
	
}
