/*
 * Holds one pattern's cups and the local positions they take when 1, 2, 3, 4 or 6 remain.
 * RearrangeCups snaps the cups into the formation for the current count. Start trims the pattern
 * to three cups in OverTime and records the starting positions. RemoveCups prunes destroyed cups
 * and may trigger racking. StartRacking offers the local player a rearrange button. StartAIRacking
 * rearranges directly, within a per-pattern budget.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatternRearrangeController : MonoBehaviour {

	[SerializeField]
	public Vector3[] _InitPos;

	[SerializeField]
	public Vector3[] _SixCupFormations;

	[SerializeField]
	public Vector3[] _FourCupFormations;

	[SerializeField]
	public Vector3[] _ThreeCupsFormations;

	[SerializeField]
	public Vector3[] _TwoCupsFormations;

	[SerializeField]
	public Vector3 _OneCupsFormations;

	public List<GameObject> _Cups = new List<GameObject> ();

	public int GetCurrentCupsCount
	{
		get { return _Cups.Count; }
	}

	void Start () 
	{
		// The AI may rearrange at most twice per pattern, and not at all in overtime.
		mAIRackingCount = 2;
		GameManager _Manager = GameManager._instance;
		if (_Manager._GameRunningType == eGameRunningType.OverTime) 
		{
			for (int i = 3; i < _Cups.Count; i++) 
			{
				Destroy( _Cups[ i ].gameObject );
			}
			// Removes seven entries from index 3, so the list must hold at least ten cups or
			// RemoveRange throws.
			_Cups.RemoveRange(3,7);
			mAIRackingCount = 0; //For AI not to re arrange
			// The three remaining cups move into _ThreeCupsFormations.
			RearrangeCups();		
		}

		// Recorded after any trim, so _InitPos always matches the cups actually present.
		_InitPos = new Vector3[_Cups.Count];
		for (int k = 0; k < _Cups.Count; k++) 
		{
			_InitPos[k] = _Cups[k].transform.localPosition;
		}

		// The rearrange button starts hidden for each new pattern.
		SetReArrangeButtonStatus (false, 0);
	}

	#region Cups Racking
	public void RemoveCups(bool pIsArcadeMode)
	{
		// Destroyed cups compare equal to null in Unity. Walking backward keeps RemoveAt from
		// skipping entries.
		for (int i = _Cups.Count - 1; i >= 0; i--) 
		{
			if( _Cups[i] == null )
			{
				_Cups.RemoveAt(i);
			}			
		}
		if (_Cups.Count < 7) 
		{
			if(GameManager._instance._PlayersDataRef.GetCurrentPlayerID.Equals( 0 ))
			{
				// Only on the local player's turn, and only at 5 or 1 cups, does this call
				// StartRacking, which then disables the button or centres the last cup.
				if( (_Cups.Count == 5 ) || (_Cups.Count == 1 ) )
				{
					StartRacking();
				}
			}
		}
	}

	public void StartRacking()
	{		
		// The button is enabled for 2, 3, 4 or 6 cups and disabled at 5 or 1. At 0 or 7 and more
		// it is left unchanged. For example, 6 cups enables it.
		if ( _Cups.Count < 7 && _Cups.Count != 0) 
		{
			if( ( _Cups.Count != 5 ) && ( _Cups.Count != 1 ))
			{
			SetReArrangeButtonStatus( true , _Cups.Count);
			}
			else
			{
				SetReArrangeButtonStatus(false , _Cups.Count);
			}
		}
	
		// A single cup is always moved to the centre formation, with no button.
		if ( _Cups.Count.Equals(1) )
		{
			//Palyer Stright shot
			RearrangeCups ();
		}
	}

	public void StartAIRacking()
	{
		// The AI rearranges for 2, 3, 4 or 6 cups while its budget lasts, and each use spends one.
		if (_Cups.Count < 7 && _Cups.Count != 0 && _Cups.Count != 5 && _Cups.Count != 1 && mAIRackingCount > 0) 
		{
			RearrangeCups();
			mAIRackingCount--;
		}

		if ( _Cups.Count.Equals(1) )
		{
			//AI Straight shot
			RearrangeCups ();
		}
	}

	void SetReArrangeButtonStatus(bool pStatus , int pCupsCount)
	{
		GameManager _Manager = GameManager._instance;

		// Nothing changes on player one's turn, so AI racking never touches the local player's
		// buttons.
		if (GameManager._instance._PlayersDataRef.GetCurrentPlayerID.Equals (1))
			return;
		
		switch (_Manager._GameMode) 
		{
			case eGameMode.Arcade:
			if(UIHandler.Instance._QuickPlayUIManagerRef)
				UIHandler.Instance._QuickPlayUIManagerRef.SetRearrangeCupsButtonStatus(pStatus);
				break;
			case eGameMode.PlayWinCash:
			UIHandler.Instance._MultiPlayerGamePlayRef.ResetPatternsButtonStatus(pStatus,pCupsCount);
				break;
			case eGameMode.Play1On1:
			UIHandler.Instance._MultiPlayerGamePlayRef.ResetPatternsButtonStatus(pStatus,pCupsCount);
				break;
			// PlayWithFriends has no rearrange button handling.
			case eGameMode.PlayWithFriends:
				break;
		}
	}
	#endregion
	int mAIRackingCount;

	#region Patterns culster generation
	public void RearrangeCups( )
	{
		// Counts with no formation (5, or 7 and more) leave the cups where they are. Each
		// formation array must be at least as long as its count, because cup i takes entry i. Null
		// entries are skipped.
		switch (_Cups.Count) 
		{
			case 1:
				for( int i = 0; i < _Cups.Count; i++)
				{
					if( _Cups[ i ] != null )
					{
						_Cups[ i ].transform.localPosition = _OneCupsFormations;
					}
				}
				break;
			case 2:
				for( int i = 0; i < _Cups.Count; i++)
				{
					if( _Cups[ i ] != null )
					{
						_Cups[ i ].transform.localPosition = _TwoCupsFormations[i];
					}
				}

				break;
			case 3:
				for( int i = 0; i < _Cups.Count; i++)
				{
					if( _Cups[ i ] != null )
					{
						_Cups[ i ].transform.localPosition = _ThreeCupsFormations[i];
					}
				}
				break;
			case 4:
				for( int i = 0; i < _Cups.Count; i++)
				{
					if( _Cups[ i ] != null )
					{
						_Cups[ i ].transform.localPosition = _FourCupFormations[i];
					}
				}
				break;
			case 6:
				for( int i = 0; i < _Cups.Count; i++)
				{
					if( _Cups[ i ] != null )
					{
						_Cups[ i ].transform.localPosition = _SixCupFormations[i];
					}
				}
				break;			
		}
    }

	#endregion

}
