/*
 * Takes a screenshot through the sharing library, then after 0.75 seconds opens the native share
 * sheet with that screenshot and a link.
 */
using AppAdvisory.SharingSystem;
using JetBrains.Annotations;
using UnityEngine;

public class NativeShare : MonoBehaviour 
{

	[UsedImplicitly]
	public void Show()
	{
		TakeScreenShot();
	}

	void TakeScreenShot()
	{
		VSSHARE.DOTakeScreenShot();
		Invoke("ShowNativeShare", 0.75f);
	}

	void ShowNativeShare()
	{
		var shareLink = "https://www.game-share.example";
		VSSHARE.DOShareScreenshot(shareLink, ShareType.Native);
	}
}
