using UnityEngine;
using System.Collections;

public class restartSplashScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine( Restrart() );
	}

	private IEnumerator Restrart()
	{
		yield return new WaitForSeconds (3.5f);
		Application.LoadLevel ("UpdatedMenu");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
