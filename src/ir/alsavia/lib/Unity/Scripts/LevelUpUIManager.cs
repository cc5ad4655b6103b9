/*
 * Level-up popup that plays its sound in Awake and shows the player's level in two text fields.
 * When Collect or back is pressed, it adds 100 to total earnings and to coins, plus two rebuttals
 * and two shuffles. It then saves the shuffle count to PlayerPrefs and closes itself.
 * _IsPopUpActivated is set while the popup is open and cleared on close.
 */
namespace ir.alsavia.lib.Unity.Scripts {
	using UnityEngine;
	using UnityEngine.UI;

	public class LevelUpUIManager : GuiItemsManagerExtended {
		[SerializeField]
		private Text LevelText;

		[SerializeField]
		private Text LevelShadowText;

		[SerializeField]
		private Text BonusCoinsText;

		[SerializeField]
		private Text BonusShuffleText;

		[SerializeField]
		private Text BonusRebuttalText;

		void Awake() {
			SoundManager.Instance.PlaySFX("level uppop up");
		}

		void Start() {
			GameManager._instance._IsPopUpActivated = true;
			BeginEntry();
			int lLevel = GameManager._instance._PlayerProfilerHandlerRef.PlayerLevelNo;
			LevelText.text = lLevel + string.Empty;
			LevelShadowText.text = lLevel + string.Empty;
		}

		public override void OnSelectedEvent(GUIItem pItem) {
			if (mbAnimating)
			{
				return;
			}
			SoundManager.Instance.PlaySFX("ButtonClick");
			switch (pItem.name) {
				case "CollectBut":
					BackButtonActions();
					break;
				default:
					break;
			}
		}

		public override void OnBackButtonPressed() {
			BackButtonActions();
		}

		private void BackButtonActions() {
			// Each call grants the reward again; the profile values are changed in place on the
			// shared handler.
			GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(100);
			GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += 100;
			GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += 2;
			GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += 2;
			// QuickPlayUIManager also writes this key every frame in the normal scene, so the
			// stored value follows PlayerShuffleCount.
			PlayerPrefs.SetInt("JShufflCount", GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount);
			LoadNewScreen(transform.name, null, _ScreenManager);
			GameManager._instance._IsPopUpActivated = false;
		}
	}
}
