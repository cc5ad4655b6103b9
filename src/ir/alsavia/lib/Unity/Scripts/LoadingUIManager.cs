/*
 * Loading screen with two paths chosen by isLaunchScreen, both of which first ask
 * ExternalInterfaceHandler to initialise the external SDK. On launch it waits 0.1 seconds, cancels
 * notifications, initialises and signs in, then loads MainMenuScene from the sign-in callback.
 * Otherwise it sets the environment for non-Arcade modes and, after two seconds, loads the screen
 * that matches GameManager's game mode.
 */
namespace ir.alsavia.lib.Unity.Scripts
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	public class LoadingUIManager : GuiItemsManagerExtended
	{
		[SerializeField]
		private bool isLaunchScreen;

		void Start()
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InitExternalSDK, string.Empty, null); //External Service AD, Facebook
			if (isLaunchScreen)
			{
				// Invoke finds the method by its name string, so renaming Initialize or
				// LoadGamePlay stops the call without a compile error.
				Invoke("Initialize", 0.1f);
			}
			else
			{
				if (GameManager._instance._GameMode != eGameMode.Arcade)
					GameManager._instance._EnvironmentSelectionRef.SetEnvironment();
	
				Invoke("LoadGamePlay", 2);
			}
		}

		private void Initialize()
		{
			ExternalInterfaceHandler.Instance.CancelNotification(-1);
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize, string.Empty, null);
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.SignIn, string.Empty, GooglePlus);
		}

		private void GooglePlus(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
		{
			// The callback ignores its request type, id and status, so the main menu scene loads
			// whatever status is passed in.
			SceneManager.LoadScene("MainMenuScene");
		}

		private void LoadGamePlay()
		{
			GameManager _mRef = GameManager._instance;

			switch (_mRef._GameMode)
			{
				case eGameMode.None: LoadNewScreen(transform.name, "MainMenu", _ScreenManager); 
					break;
				// Arcade goes to TutorialGameplay while PlayerTutorialStatus is true and to
				// QuickPlayGameplay otherwise; both paths then call GamePlayInit.
				case eGameMode.Arcade: if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
						LoadNewScreen(transform.name, "TutorialGameplay", _ScreenManager);
					else
						LoadNewScreen(transform.name, "QuickPlayGameplay", _ScreenManager);

					GameManager._instance.GamePlayInit(); 
					break;
				// PlayWinCash and Play1On1 take the same steps: offline multiplayer, start the AI
				// controller when it is in edit mode, load the AI gameplay screen and call
				// GamePlayInit.
				case eGameMode.PlayWinCash: UIHandler.Instance.GamePlayType = eGameplayScreenType.OfflineMultiplayer;
					if (_mRef._AIControllerRef.isEditMode)
						_mRef._AIControllerRef.OnStart();
					LoadNewScreen(transform.name, "AIModeGamePlayScreen", _ScreenManager); 
					_mRef.GamePlayInit();
					break;
				case eGameMode.Play1On1: UIHandler.Instance.GamePlayType = eGameplayScreenType.OfflineMultiplayer; 
					if (_mRef._AIControllerRef.isEditMode)
						_mRef._AIControllerRef.OnStart();
					LoadNewScreen(transform.name, "AIModeGamePlayScreen", _ScreenManager); 
					_mRef.GamePlayInit();
					break;
				// PlayWithFriends sets online multiplayer and opens match details without calling
				// GamePlayInit.
				case eGameMode.PlayWithFriends: UIHandler.Instance.GamePlayType = eGameplayScreenType.OnlineMultiplayer; 
					LoadNewScreen(transform.name, "MatchDetailsScreen", _ScreenManager); 
					break;
				default: break;
			}
		}

		private void LoadGameplayWithCustomWithQuit()
		{
			// Uses the same two-second delay as the non-launch path in Start.
			Invoke("LoadGamePlay", 2.0f);
		}
	}
}
