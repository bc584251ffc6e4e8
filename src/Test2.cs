/*
 * Lists the device cameras, shows the chosen camera's live image on g's RawImage and its material,
 * and stops capture when disabled.
 */
using UnityEngine;

public class Test2 : MonoBehaviour {


	WebCamTexture camTexture;
	public GameObject g;
	public Quaternion baseRotation;
	void Start ()
	{

		WebCamDevice[] devices = WebCamTexture.devices;
		if ( devices.Length == 0 ){
			print ( "找不到實體攝影機" );
		}
		else{
			foreach ( WebCamDevice device  in devices ) {
				print ( "目前可用的攝影機有：" + device.name );
			}
			print( "----------------------------------------------------------------" );
			// Index 1 when there are at least two cameras; with only one, that one.
			print ( "目前使用的攝影機是：" + devices [ Mathf.Min ( 1, devices.Length - 1 ) ].name );
			camTexture = new WebCamTexture (devices [ Mathf.Min ( 1, devices.Length - 1 ) ].name );
			g.GetComponent<UnityEngine.UI.RawImage>().texture = camTexture;
			g.GetComponent<UnityEngine.UI.RawImage>().material.mainTexture  = camTexture ;

			camTexture.Play();

		}
	}
	
	void Update () {


	}
	void OnDisable (){
		// Null when no camera was found at start.
		if(camTexture != null)
		{
			camTexture.Stop();

		}
	}


}
