using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


namespace com.calroRix.VkUnityPlugin
{
	/// <summary>
	/// need to attach this class to a gameObject to make it work
	/// </summary>
	public class Downloader : MonoBehaviour
	{
		public void download(DownloadRequest d)
		{
			// The coroutine lives on this object; destroying or disabling it stops the download,
			// and onFinished never runs.
			StartCoroutine(_download(d));
		}//end function
		/// <summary>
		/// download file from url &url
		/// </summary>
		/// <returns>The download.</returns>
		/// <param name="request">Request.</param>
		IEnumerator _download(DownloadRequest d)
		{
			WWW www = new WWW(Uri.EscapeUriString(d.url));
			yield return www;
			// Set before the callback so onFinished can read it. This also happens when the
			// request failed.
			d.DownloadResult = www;
			if (d.onFinished != null) d.onFinished(d);
		}// end funcion
	}//end class
}
