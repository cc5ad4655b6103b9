/*
 * Shows a timed popup that counts down from 30 on a text field, drains a fill bar and cycles one
 * to three loading dots. Each of these is a coroutine that waits and then restarts itself by name.
 * The popup registers itself on GameManager in Awake and keeps _IsPopUpActivated true while it is
 * open. When the countdown ends or the back key is pressed, it unloads itself, calls LoadNewScreen
 * for AIModeGamePlayScreen and MainMenu on the main screen manager, and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ir.alsavia.lib.Unity.Scripts;

public class InternetInfoPopup : GuiItemsManagerExtended {
	[SerializeField] Text countDownText;
	[SerializeField] Text LoadingText;
	[SerializeField] Image TimerFillBar;

	float mCountdownTimer;
	float mCountdownCurrentTimer;
	float timesss;

	void Awake() {
		GameManager._instance._InternetInfoPopup = this;
	}

	void Start() {
		BeginEntry();

		TimerFillBar.fillAmount = 1;
		LoadingText.text = string.Empty;
		GameManager._instance._IsPopUpActivated = true;
		mCountdownTimer = 30f;
		// Time.deltaTime is a small positive number here, so the countdown goes 30, 29 and on down
		// to 0 in one-second ticks. The tick after that closes the popup, about 31 seconds in all.
		mCountdownCurrentTimer = Time.deltaTime;
		countDownText.gameObject.SetActive(true);
		StartCoroutine("UpdateTime", 1);
		StartCoroutine("UpdateProgressBar", 0.125f);
		StartCoroutine("UploadngDots");
	}

	// Update is called once per frame
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnBackButtonPressed();
		}
	}

	IEnumerator UpdateTime(float pTime) {
		yield return new WaitForSeconds(pTime);
		if (mCountdownTimer > mCountdownCurrentTimer) {
			mCountdownTimer -= 1;
			countDownText.text = mCountdownTimer + string.Empty;
			StartCoroutine("UpdateTime", 1);
		} else {
			OnCloseButtonSelectedActions();
		}
	}

	IEnumerator UploadngDots() {
		LoadingText.text = ".";
		yield return new WaitForSeconds(0.5f);
		LoadingText.text = "..";
		yield return new WaitForSeconds(0.5f);
		LoadingText.text = "...";
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("UploadngDots");
	}

	IEnumerator UpdateProgressBar(float pTime) {
		yield return new WaitForSeconds(pTime);
		// At 0.00425 every 0.125 seconds the bar loses 0.034 per second, so it empties after about
		// 235 steps, roughly 29.4 seconds.
		TimerFillBar.fillAmount -= 0.00425f;
		StartCoroutine("UpdateProgressBar", 0.125f);
	}

	//Public
	public IEnumerator DestroyScreen(float pDelay) {
		// Unlike the parameterless overload, this one leaves _IsPopUpActivated as it is.
		yield return new WaitForSeconds(pDelay);
		LoadNewScreen(gameObject.name, null, _ScreenManager);
	}

	public void DestroyScreen() {
		print("Internet Screen Destroyed");
		LoadNewScreen(gameObject.name, null, _ScreenManager);
		GameManager._instance._IsPopUpActivated = false;
	}

	public override void OnBackButtonPressed() {
		print("BACK BUTTON PRESSED");
		OnCloseButtonSelectedActions();
	}

	private void OnCloseButtonSelectedActions() {
		print("BACK BUTTON PRESSED CALL BACK");
		LoadNewScreen(gameObject.name, null, _ScreenManager);
		LoadNewScreen("AIModeGamePlayScreen", "MainMenu", UIHandler.Instance.MainScreenManager);
		GameManager._instance._IsPopUpActivated = false;
	}
}
