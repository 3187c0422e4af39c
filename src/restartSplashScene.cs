using UnityEngine;
using System.Collections;

public class restartSplashScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine( Restart() );
	}

	private IEnumerator Restart()
	{
		yield return new WaitForSeconds (3.5f);
		Application.LoadLevel ("UpdatedMenu");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
