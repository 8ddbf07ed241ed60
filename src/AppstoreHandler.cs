using UnityEngine;
using Uniject;

#if UNITY_IOS || UNITY_TVOS
using UnityEngine.iOS;
using System.Runtime.InteropServices;
#endif

public class AppstoreHandler : MonoBehaviour {


	public void openAppInStore(string appID) {
		if (Application.isEditor) {
			Debug.Log("AppstoreHandler:: Cannot open Appstore in Editor.");
			return;
		}
		#if UNITY_IOS || UNITY_TVOS
			_openAppInStore (appID);
		#endif
	}

	public void appstoreClosed() {
		Debug.Log("AppstoreHandler:: Appstore closed.");
	}

    #if UNITY_IOS || UNITY_TVOS
	
		// App Store interface
		[DllImport("__Internal")]
		private static extern void _openAppInStore(string appId);
    #endif
}
