/*
 * Login asks Unity's Social API to authenticate the local user, and HandleLogin logs whether it
 * succeeded.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace
public class GameCenterLogin : MonoBehaviour {

	private void Start () {
	}

    private void Login()
    {
        Social.localUser.Authenticate(HandleLogin);
    }

    private void HandleLogin(bool didLogin)
    {
        Debug.Log(didLogin ? "GameCenter Login Successful" : "GameCenter Login Failed");
    }

}
